/*
 * Produces per-variable event counts for chosen model databases over an inclusive PendingTimeStamp
 * range, as string rows in the Results DataTable. RunReport opens its own connection per matching
 * model and pulls candidate ModelEvents rows with a LIKE match on the variable's Key element. It
 * classifies each row by parsing its EventDetails XML, then adds No Data, No Comm and Total rows
 * for the model. RunReport1 instead borrows connections from the owner's DB manager and gets
 * total, user-limit and no-data counts per variable from one SQL statement. Both take model and
 * variable names from the owner's data repository, loading variables on demand.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Xml;
using System.Threading;
using System.Globalization;

namespace DetectorThinClient.Reports
{
    public class SelectedDetectorsCountbyEvent
    {
        /// <summary>
        /// Supplies the server name, the credentials, the model and variable repository, the DB
        /// connection manager and the log manager.
        /// </summary>
        Program owner;
        frmServerReports server_owner;
        string htmlfileName;
        string ModelName;
        int ModelIndex;
        /// <summary>
        /// Names of the models to report. RunReport visits them in list order, so a name listed
        /// twice is reported twice. RunReport1 visits the repository in its own order and tests
        /// membership, so a duplicate name adds nothing.
        /// </summary>
        public List<string> Models = new List<string>();
        private StreamWriter htmlfile;
        /// <summary>
        /// RunReport uses the com and con fields; its reader is a local variable that hides this dr
        /// field.
        /// </summary>
        private SqlDataReader dr;
        private SqlCommand com;
        private SqlConnection con;
        private string connStr;
        /// <summary>
        /// Both report methods compare PendingTimeStamp inclusively against these dates. They
        /// format them with the invariant culture, so the slashes and colons stay literal whatever
        /// the machine culture.
        /// </summary>
        public DateTime FromDate;
        public DateTime ToDate;
        public Boolean FilterFromDate;
        public Boolean FilterToDate;
        /// <summary>
        /// Rebuilt at the start of each report run. Every cell holds a string, and "_" fills cells
        /// that carry no value in that row.
        /// </summary>
        public DataTable Results;
        int connidx = -1;
        public SelectedDetectorsCountbyEvent(Program obj, frmServerReports rpt)
        {
            owner = obj;
            server_owner = rpt;
        }
        /// <summary>
        /// Opens a new connection to the named catalog into con, with a 60-second open timeout, and
        /// returns whether it succeeded. On failure it logs and returns false, which makes
        /// RunReport skip that model.
        /// </summary>
        private bool buildConnectionStrings(string modelName)
        {
            try
            {
                connStr = "Server = " + owner.ServerName.Trim();
                connStr = connStr + "; Initial Catalog =" + modelName.Trim();
                connStr = connStr + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=60";
                con = new SqlConnection(connStr);
                con.Open();
                return true;
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
                return false;
            }
        }
        private string _shtml = "";


        /// <summary>
        /// For each requested name, finds the repository entries with that name and connects to the
        /// model's database. It adds one row per named variable, then a No Data row, a No Comm row
        /// and a Total row. Returns true when the loops finish; after logging an exception it
        /// returns false, and Results keeps the rows added so far.
        /// </summary>
        public Boolean RunReport()
        {
            // The query is split around the variable name, so fromquerycmd + name + tsquerycmd
            // gives LIKE '%<Key>name</Key>%'. This is only a text prefilter; the XML check below
            // decides how each row counts. All three event queries also require EventStatus >= 4.
            string fromquerycmd = "select * from ModelEvents with(nolock) where CAST(EventDetails as nvarchar(max)) LIKE '%<Key>";
            string tsquerycmd = "</Key>%' and PendingTimeStamp >= '" + FromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and PendingTimeStamp <= '" + ToDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and EventStatus >=4 ";
            // Counts every in-range model row whose EventDetails text contains NO_DATA anywhere,
            // with no variable restriction.
            string nodatafromquerycmd = "select * from ModelEvents with(nolock) where CAST(EventDetails as nvarchar(max)) LIKE '%NO_DATA%' and PendingTimeStamp >= '" + FromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and PendingTimeStamp <= '" + ToDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and EventStatus >=4 ";
            // Selects in-range rows where either classification column equals 6, whatever
            // EventDetails holds.
            string nocommfromquerycmd = "select * from ModelEvents with(nolock) where PendingTimeStamp >= '" + FromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and PendingTimeStamp <= '" + ToDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and (EventGroupClassification = 6 or SystemEventGroupClassification = 6) and EventStatus >=4 ";
            string cmd;
            SqlDataReader dr = null;
            string[] row = new string[7];
            // events and userlimits count rows for the current variable. The *_total_total sums
            // accumulate over one model's variables and are reset after its Total row.
            int events=0, userlimits=0, nodata=0, nocomm = 0;
            int events_total = 0;
            int events_total_total = 0, userlimits_total_total = 0, nodata_total_total = 0;
            try
            {
                Results = new System.Data.DataTable();
                Results.Columns.Add("SiteName");
                Results.Columns.Add("Variable");
                Results.Columns.Add("Events Total");
                Results.Columns.Add("User Limits Total");
                Results.Columns.Add("Other");
                Results.Columns.Add("No Data");
                Results.Columns.Add("Communication");

                for (int j = 0; j < Models.Count; j++)
                {
                    for (int i = 0; i < owner.myDataRepository.Models.Length; i++)
                    {
                        // Because && short-circuits, buildConnectionStrings runs only after the
                        // name matches, so only requested models get connections. A failed
                        // connection skips the model without adding any rows.
                        if (owner.myDataRepository.Models[i].Name != null && owner.myDataRepository.Models[i].Name != null && Models[j].Equals(owner.myDataRepository.Models[i].Name)
                            && buildConnectionStrings(Models[j]))//builds the connection to model
                        {
                            events_total = 0;
                            events = 0;
                            nodata = 0;
                            nocomm = 0;
                            userlimits = 0;
                            // Variables are loaded on demand; the loop below relies on
                            // getVarScemanticName having filled the array.
                            if (owner.myDataRepository.Models[i].Variables == null)
                                owner.myDataRepository.getVarScemanticName(i, " ");
                            for (int k = 0; k < owner.myDataRepository.Models[i].Variables.Length; k++)
                            {
                                
                                if (owner.myDataRepository.Models[i].Variables[k].Name != null)
                                {
                                    events = 0;
                                    nodata = 0;
                                    nocomm = 0;
                                    userlimits = 0;
                                    // Single quotes in the name are doubled so it stays inside the
                                    // SQL string literal; T'1 becomes T''1.
                                    cmd = fromquerycmd + owner.myDataRepository.Models[i].Variables[k].Name.Replace("'", "''") + tsquerycmd;
                                    com = new SqlCommand(cmd, con);
                                    dr = null;
                                    dr = com.ExecuteReader();
                                    if (dr!=null)
                                    { 
                                        while (dr.Read())
                                        {
                                            // One row can count toward both totals. The first call
                                            // looks for a triggered USER_LIMITS alarm on this
                                            // variable; the second looks for a triggered alarm of
                                            // any other type on it. A row with both kinds adds one
                                            // to each counter.
                                            if (Contain_event_with_variable(dr["EventDetails"].ToString(), owner.myDataRepository.Models[i].Variables[k].Name, "USER_LIMITS", true))
                                                userlimits++;
                                            if (Contain_event_with_variable(dr["EventDetails"].ToString(), owner.myDataRepository.Models[i].Variables[k].Name, "USER_LIMITS", false))
                                                events++;
                                        }
                                        // events_total sums per-type hits, not distinct rows. With
                                        // 3 rows holding only USER_LIMITS and 2 holding both
                                        // kinds, userlimits is 5, events is 2 and events_total is
                                        // 7.
                                        events_total = events + userlimits;
                                        row = new string[7];
                                        row[0] = owner.myDataRepository.Models[i].Name;
                                        row[1] = owner.myDataRepository.Models[i].Variables[k].Name;
                                        row[2] = events_total.ToString();
                                        row[3] = userlimits.ToString();
                                        // The Other cell equals events, since userlimits is
                                        // subtracted back out: 7 - 5 = 2.
                                        row[4] = (Convert.ToInt32(events_total) - Convert.ToInt32(userlimits)).ToString();
                                        row[5] = "_";
                                        row[6] = "_";
                                        Results.Rows.Add(row);
                                        events_total_total += events_total;
                                        userlimits_total_total += userlimits;
                                        // The Other value accumulates in nodata_total_total, which
                                        // fills the Total row's Other column (index 4), not its No
                                        // Data column.
                                        nodata_total_total += (Convert.ToInt32(events_total) - Convert.ToInt32(userlimits));
                                        userlimits = 0;
                                        dr.Close();
                                    }
                                }
                            }
                            // The No Data and No Comm rows are model-wide: their queries ignore
                            // the variable, and each count comes from reading every returned row.
                            cmd = nodatafromquerycmd;
                            com = new SqlCommand(cmd, con);
                            dr = null;
                            dr = com.ExecuteReader();
                            if (dr!=null)
                            {
                                while (dr.Read())
                                {
                                    nodata++;
                                }
                            }
                            dr.Close();
                            row = new string[7];
                            row[0] = owner.myDataRepository.Models[i].Name;
                            row[1] = "No Data";
                            row[2] = "_";
                            row[3] = "_";
                            row[4] = "_";
                            row[5] = nodata.ToString();
                            row[6] = "_";
                            nodata = 0;
                            Results.Rows.Add(row);

                            cmd = nocommfromquerycmd;
                            com = new SqlCommand(cmd, con);
                            dr = null;
                            dr = com.ExecuteReader();
                            if (dr != null)
                            {
                                while (dr.Read())
                                {
                                    nocomm++;
                                }
                            }
                            row = new string[7];
                            row[0] = owner.myDataRepository.Models[i].Name;
                            row[1] = "No Comm";
                            row[2] = "_";
                            row[3] = "_";
                            row[4] = "_";
                            row[5] = "_";
                            row[6] = nocomm.ToString();
                            nocomm = 0;
                            Results.Rows.Add(row);
                            dr.Close();
                            // The Total row sums only the per-variable rows; the No Data and No
                            // Comm counts are not part of it.
                            row = new string[7];
                            row[0] = owner.myDataRepository.Models[i].Name;
                            row[1] = "Total";
                            row[2] = events_total_total.ToString();
                            row[3] = userlimits_total_total.ToString();
                            row[4] = nodata_total_total.ToString();
                            row[5] = "_";
                            row[6] = "_";
                            Results.Rows.Add(row);
                            events_total_total = 0;
                            userlimits_total_total = 0;
                            nodata_total_total = 0;

                        }
                        // Runs for every repository entry scanned, matched or not, so a model's
                        // connection is closed before the next entry is checked. Calling Close on
                        // an already closed SqlConnection has no effect.
                        if (con != null)
                            con.Close();
                    }
                }
                return true;
            }
            catch(Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
                return false;
            }
        }
        /// <summary>
        /// Parses EventDetails and returns true at the first Alarm whose Key text contains var and
        /// whose TriggerTimeStamp text is not 0001/01/01 00:00:00. Its AlarmTypeKey text must
        /// contain detector when include is true and must not contain it when include is false.
        /// Matching is by substring, so var T1 also matches Key T10. Malformed XML, or an Alarm
        /// missing any of the three children, throws; the exception is logged and false is
        /// returned, so that row counts toward neither total.
        /// </summary>
        private bool Contain_event_with_variable(string xml, string var, string detector, bool include)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xml);
                XmlNodeList alarms = xmlDoc.GetElementsByTagName("Alarm");
                XmlNode typename;
                XmlNode varname;
                XmlNode trigts;
                for (int i = 0; i < alarms.Count; i++)
                {
                    typename = alarms[i].SelectSingleNode("AlarmTypeKey");
                    varname = alarms[i].SelectSingleNode("Key");
                    trigts = alarms[i].SelectSingleNode("TriggerTimeStamp");
                    if (include)
                    {
                        if (varname.InnerText.Contains(var) && typename.InnerText.Contains(detector) && !(trigts.InnerText.Equals("0001/01/01 00:00:00")))
                            return true;
                    }
                    else
                    {
                        if (varname.InnerText.Contains(var) && !typename.InnerText.Contains(detector) && !(trigts.InnerText.Equals("0001/01/01 00:00:00")))
                            return true;
                    }
                }
                return false;
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
                return false;
            }
        }
        /// <summary>
        /// Applies the same test as Contain_event_with_variable with include fixed to true; its log
        /// call also passes the current thread's name.
        /// </summary>
        private bool Contain_event_with_variable1(string xml, string var, string detector)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xml);
                XmlNodeList alarms = xmlDoc.GetElementsByTagName("Alarm");
                XmlNode typename;
                XmlNode varname;
                XmlNode trigts;
                for (int i = 0; i < alarms.Count; i++)
                {
                    typename = alarms[i].SelectSingleNode("AlarmTypeKey");
                    varname = alarms[i].SelectSingleNode("Key");
                    trigts = alarms[i].SelectSingleNode("TriggerTimeStamp");
                    if (varname.InnerText.Contains(var) && typename.InnerText.Contains(detector) && !(trigts.InnerText.Equals("0001/01/01 00:00:00")))
                        return true;
                }
                return false;
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Visits requested models in repository order and runs one three-subquery statement per
        /// variable, on a connection index obtained from the DB manager. Each variable gets a row,
        /// and the model ends with a Total row. Only the first variable row shows the model name;
        /// later rows show "_". Returns false after logging any exception, otherwise true.
        /// </summary>
        public Boolean RunReport1()
        {
            // The four parts are joined with the escaped name inserted three times, giving one
            // result row with columns total, userlimits and nodata. Unlike RunReport, no subquery
            // filters on EventStatus. The user-limit and no-data counts are plain text matches
            // anywhere in EventDetails, not per-alarm checks.
            string cmdfirstpart = "select(select count(*) from ModelEvents with(nolock) where CAST(EventDetails as nvarchar(max)) LIKE '%<Key>";
            string cmdsecondpart = "</Key>%' and PendingTimeStamp >= '" + FromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and PendingTimeStamp <= '" + ToDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ) as total,(select count(*) from ModelEvents with(nolock) where CAST(EventDetails as nvarchar(max)) LIKE '%<Key>";
            string cmdthirdpart = "</Key>%' and CAST(EventDetails as nvarchar(max)) LIKE '%USER_LIMITS%' and PendingTimeStamp>= '" + FromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and PendingTimeStamp<='" + ToDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "') as userlimits,(select count(*) from ModelEvents with(nolock) where CAST(EventDetails as nvarchar(max)) LIKE '%<Key>";
            string cmdfourthpart = "</Key>%' and CAST(EventDetails as nvarchar(max)) LIKE '%NO_DATA%' and PendingTimeStamp>= '" + FromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and PendingTimeStamp<='" + ToDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "') as nodata";
            string cmd;
            SqlDataReader dr = null;
            string[] row = new string[5];
            int dbconnidx = -1;
            int Counter= -1;
            int events_total = 0, userlimits_total = 0, nodata_total=0;
            try
            {
                Results = new System.Data.DataTable();
                Results.Columns.Add("SiteName");
                Results.Columns.Add("Variable");
                Results.Columns.Add("Events Total");
                Results.Columns.Add("User Limits Total");
                Results.Columns.Add("No Data Total");
                for (int i = 0; i < owner.myDataRepository.Models.Length; i++)
                {
                    if (Models.Contains(owner.myDataRepository.Models[i].Name))
                    {
                        Counter = 0;
                        events_total = 0;
                        userlimits_total = 0;
                        nodata_total = 0;
                        if (owner.myDataRepository.Models[i].Variables == null)
                            owner.myDataRepository.getVarScemanticName(i, " ");
                        for (int k = 0; k < owner.myDataRepository.Models[i].Variables.Length; k++)
                        {
                            if (owner.myDataRepository.Models[i].Variables[k].Name != null)
                            {
                                string varName = owner.myDataRepository.Models[i].Variables[k].Name.Replace("'", "''");
                                cmd = cmdfirstpart + varName + cmdsecondpart + varName + cmdthirdpart + varName + cmdfourthpart ;
                                // Requests a connection index from the DB manager with a tag
                                // naming this report and the model, then opens it for this
                                // variable's statement.
                                dbconnidx = owner.myDBManager.GetFreeDBConn("SelectedDetectorsCountbyEvent" + owner.myDataRepository.Models[i].Name, owner.myDataRepository.Models[i].Name);
                                if (owner.myDBManager.OpenDBConn(dbconnidx, "SelectedDetectorsCountbyEvent" + owner.myDataRepository.Models[i].Name))
                                {
                                    if (owner.myDBManager.GetDataReader(cmd, dbconnidx, ref dr))
                                    {
                                        if (dr != null)
                                        {

                                            // Scalar subqueries in a select list yield exactly one
                                            // row, so this body runs once per variable.
                                            while (dr.Read())
                                            {
                                                row = new string[5];
                                                if (Counter == 0)
                                                    row[0] = owner.myDataRepository.Models[i].Name;
                                                else
                                                    row[0] = "_";
                                                row[1] = owner.myDataRepository.Models[i].Variables[k].Name;
                                                row[2] = dr["total"].ToString();
                                                row[3] = dr["userlimits"].ToString();
                                                row[4] = dr["nodata"].ToString();
                                                // The cell text is parsed back to int to build the
                                                // model totals.
                                                events_total += Convert.ToInt32(row[2]);
                                                userlimits_total += Convert.ToInt32(row[3]);
                                                nodata_total += Convert.ToInt32(row[4]);
                                                Counter++;
                                            }
                                            Results.Rows.Add(row);
                                        }
                                    }
                                    // The connection is freed after each variable, so a model with
                                    // many variables borrows and releases one per variable.
                                    dr.Close();
                                    owner.myDBManager.FreeDBConn(dbconnidx);
                                }
                            }
                        }
                        // Sums this model's per-variable counts; the first cell is "_" rather than
                        // the model name.
                        row = new string[5];
                        row[0] = "_";
                        row[1] = "Total";
                        row[2] = events_total.ToString();
                        row[3] = userlimits_total.ToString();
                        row[4] = nodata_total.ToString();
                        Results.Rows.Add(row);
                    }
                }
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
            return true;
        }
    }
}
