/*
 * Builds one table of events from several model databases. RunReport builds the query text once
 * from the filter flags and the form's text filter. For each name in Models it opens a new
 * connection to the database of that name on owner.ServerName and reads the matching events. Each
 * event becomes a row of ten string columns, with the alarms summarized by Alarms. A model whose
 * connection fails is logged and skipped. Any other error ends the whole report with false and
 * Results partly filled.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Xml;

namespace DetectorThinClient.Reports
{
    /// <summary>
    /// One row per event (status 4 and up) of each selected model between the dates, with its alarms.
    /// With the form's text filter ticked, only events whose details hold the text are listed.
    /// </summary>
    public class DetailedEventsperModel
    {
        Program owner;
        frmServerReports server_owner;
        public List<string> Models = new List<string>();
        private SqlConnection con;
        /// <summary>
        /// FromDate and ToDate take effect only when the matching filter flag is true; the
        /// parameters are always added, but the query refers to them only in that case.
        /// </summary>
        public DateTime FromDate;
        public DateTime ToDate;
        public Boolean FilterFromDate;
        public Boolean FilterToDate;
        /// <summary>
        /// Replaced on every RunReport call; every column holds strings.
        /// </summary>
        public DataTable Results;

        public DetailedEventsperModel(Program obj, frmServerReports rpt)
        {
            owner = obj;
            server_owner = rpt;
        }
        private bool buildConnectionStrings(string modelName)
        {
            try
            {
                // The database name is the model name. The user name and password go through
                // SqlConnectionStringBuilder, which quotes values that contain characters such as
                // ';'. The server and catalog are joined in as plain text.
                con = new SqlConnection("Server = " + owner.ServerName.Trim() + "; Initial Catalog =" + modelName.Trim() +
                    ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=60");
                // The open connection is kept in con and closed by RunReport after that model's
                // rows are read; con is replaced for each model.
                con.Open();
                return true;
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        public Boolean RunReport()
        {
            string cmd = "select * from ModelEvents with(nolock) where EventStatus >=4";
            if (FilterFromDate)
                cmd += " and PendingTimeStamp >= @FromDate";
            if (FilterToDate)
                cmd += " and PendingTimeStamp <= @ToDate";
            // EventDetails is cast to nvarchar(max) so that LIKE can be applied to it.
            if (server_owner.cbtextfilter.Checked)
                cmd += " and CAST(EventDetails as nvarchar(max)) LIKE @Text";
            cmd += " order by PendingTimeStamp";
            try
            {
                Results = new DataTable();
                foreach (string col in new string[] { "SiteName", "Id", "Pending", "Trigger", "Close", "Status", "Severity", "User Classification", "Group Classification", "Alarms" })
                    Results.Columns.Add(col);
                foreach (string model in Models)
                {
                    if (!buildConnectionStrings(model))
                        continue;
                    SqlCommand com = new SqlCommand(cmd, con);
                    com.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = FromDate;
                    com.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = ToDate;
                    // The filter text is wrapped in %, so it matches anywhere; any % or _ the user
                    // types keeps its LIKE meaning.
                    com.Parameters.Add("@Text", SqlDbType.NVarChar).Value = "%" + server_owner.txtfilterbytext.Text + "%";
                    SqlDataReader dr = com.ExecuteReader();
                    // Rows are in PendingTimeStamp order within each model and models follow the
                    // list order, so the table is not sorted across models.
                    while (dr.Read())
                        Results.Rows.Add(model, dr["Id"].ToString(), Stamp(dr["PendingTimeStamp"]), Stamp(dr["TriggerTimeStamp"]), Stamp(dr["CloseTimeStamp"]),
                            dr["EventStatus"].ToString(), dr["EventSeverity"].ToString(), dr["UserClassification"].ToString(),
                            dr["EventGroupClassification"].ToString(), Alarms(dr["EventDetails"].ToString()));
                    dr.Close();
                    con.Close();
                }
                return true;
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        private string Stamp(object val)
        {
            // A NULL stamp (DBNull) gives an empty string.
            return val is DateTime ? ((DateTime)val).ToString("yyyy/MM/dd HH:mm:ss") : "";
        }

        // "AlarmTypeKey|Key" of each Alarm in the event's details, separated by "; ".
        private string Alarms(string xml)
        {
            // Example: two Alarm elements with AlarmTypeKey T1, Key K1 and T2, K2 give "T1|K1;
            // T2|K2". Details that aren't valid XML, including an empty string, or an Alarm
            // missing either child, are logged. Those alarms are left out, and the alarms found
            // before the error are kept.
            List<string> alarms = new List<string>();
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xml);
                foreach (XmlNode alarm in xmlDoc.GetElementsByTagName("Alarm"))
                    alarms.Add(alarm.SelectSingleNode("AlarmTypeKey").InnerText + "|" + alarm.SelectSingleNode("Key").InnerText);
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
            return string.Join("; ", alarms);
        }
    }
}
