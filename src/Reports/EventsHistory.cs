/*
 * Builds an HTML events-history report for one model from the ModelEvents table and opens it in a
 * viewer form. RunReport first runs EventsGroups with the same filters and keeps its HTML. It then
 * opens the output file and writes the page header. Next it streams matching rows through the
 * shared SqlDataReader field dr, filtering each by the alarms in its EventDetails XML. Each
 * event's markup is built up in the _shtml field, which getQualityTime also appends to. The result
 * is written after the EventsGroups HTML. Database connections are taken from owner.myDBManager by
 * index and handed back with FreeDBConn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ChartDirector;
using System.Data.SqlClient;

namespace DetectorThinClient.Reports
{
    public class EventsHistory
    {
        /// <summary>
        /// Supplies the database manager, the log manager and the data repository that every method
        /// here goes through.
        /// </summary>
        Program owner;
        /// <summary>
        /// Output path. It is also handed to EventsGroups and to the viewer form, which opens the
        /// finished file.
        /// </summary>
        string htmlfileName;
        string ModelName;
        /// <summary>
        /// Position of this model in owner.myDataRepository.Models. IsDensityVar looks up variable
        /// flags there.
        /// </summary>
        int ModelIndex;
        /// <summary>
        /// Connection index shared by getMinMaxDates and getDataReader. Each of them overwrites it
        /// when it asks for a connection.
        /// </summary>
        int connidx = -1;
        /// <summary>
        /// Created in RunReport before writePageHeader runs, because writePageHeader writes
        /// straight to it.
        /// </summary>
        StreamWriter htmlfile;
        /// <summary>
        /// Set by getDataReader, read row by row in RunReport and closed there before the
        /// connection is freed.
        /// </summary>
        SqlDataReader dr;
        List<string> detectorsTypeList;
        List<string> variablesList;
        EventsGroups myEventsGroups;
        /// <summary>
        /// Inclusive bounds, in minutes, on the time from PendingTimeStamp to CloseTimeStamp. They
        /// default to 0 and 99999 and must be set before RunReport. Both EventsGroups and
        /// getDataReader use them.
        /// </summary>
        public int LowLimitTime;
        public int UpperLimitTime = 99999;

     

        /// <summary>
        /// Accumulates the events section. RunReport resets it to the section heading, and only at
        /// the end is it joined with the EventsGroups HTML and written.
        /// </summary>
        string _shtml = "";

            /// <summary>
            /// Only stores its arguments. No file or database work happens until RunReport.
            /// </summary>
            public EventsHistory(Program obj, string filename, string ModelN, int indx)
        {
            owner = obj;
            ModelName = ModelN;
            ModelIndex = indx;
            htmlfileName = filename;
        }
        /// <summary>
        /// Returns true once the file is written and the viewer is shown. Any exception closes the
        /// file, logs at level 4 and returns false. FiltersList entries take the form
        /// "key|alarmType", with "*" as a wildcard on either side. userClassification and groups
        /// are either empty or parenthesised number lists that IsNumericList accepts.
        /// </summary>
        public Boolean RunReport(DateTime fromDate, DateTime toDate, List<string> FiltersList, string userClassification, string groups)
        {

            string xml = "";
            XmlDocument myXmlDocument = new XmlDocument();
            string skey = "";
            string Alarmtypekey = "";
            string startTimeStamp = "";
            string TriggerTimeStamp = "";
            string EndTimeStamp = "";
            string minValue = "";
            string maxValue = "";
            string Description = "";
            XmlNode xnode;
            // Per-report tallies, indexed directly by database values: user classification 0–4,
            // group classification 0–19 and severity 0–3.
            int[] UserClassifications = new int[5];
            int[] EventsGroups = new int[20];
            int[] EventsSevirities = new int[4];
            TimeSpan diffTimes;
            int classification = 0;
            int severity = 0;
            int indx = 0;
            DateTime datex;
            datex = new DateTime();
            DateTime dt_OtherStart;
            dt_OtherStart = new DateTime();
            string otherTemplate;
            DateTime QTOTALSTART;
            QTOTALSTART = new DateTime();
            DateTime QTOTALEND;
            QTOTALEND = new DateTime();
            int conidx = -1;

            try
            {
                // EventsGroups runs with the same date, filter, duration, classification and group
                // arguments, so its summary covers the same event set. Its _shtml is read out
                // afterwards.
                myEventsGroups = new Reports.EventsGroups(owner, htmlfileName, ModelName, ModelIndex);
                myEventsGroups.RunReport(fromDate, toDate, FiltersList,LowLimitTime,UpperLimitTime,userClassification,groups);
                otherTemplate = myEventsGroups._shtml;
                // Creates or overwrites the output file. Nothing from EventsGroups is written to
                // the file here; its HTML only goes in at the end.
                htmlfile = new StreamWriter(htmlfileName);
                // When matching events exist, the header shows the earliest and latest actual
                // pending times instead of the requested range. getMinMaxDates ignores the
                // duration, classification and group filters, so this range can cover events that
                // are not listed.
                if (getMinMaxDates(fromDate,toDate,ref dt_OtherStart,ref datex))
                {
                    writePageHeader(dt_OtherStart, datex);
                }
                else
                {
                    writePageHeader(fromDate, toDate);
                }
               
                // The return value is not checked. conidx stays -1 unless a reader was opened, and
                // is released after the loop.
                getDataReader( fromDate, toDate,LowLimitTime,UpperLimitTime,ref conidx,userClassification,groups);
                // Overwrites whatever _shtml held, so the events section always starts from this
                // heading.
                _shtml = "<H1>Events details section</H1>";


                while (dr.Read())
                {
                    if (dr["EventDetails"] != DBNull.Value)
                    {
                        xml = (string)dr["EventDetails"];
                    }
                    // With an empty filter list every row passes. Otherwise all filter entries
                    // must be matched by the alarms in this row's XML.
                    if (EventFilter(xml, FiltersList) == true)
                    {
                        // Get Quality total begin and end
                        QTOTALSTART = new DateTime();
                        // Reset per event. An event without density or "*" alarms keeps default
                        // DateTime values, so it prints 0001/01/01 00:00:00 twice and a total of 0
                        // minutes.
                        QTOTALEND = new DateTime();
                        getQualityTime(xml, ref QTOTALSTART, ref QTOTALEND); 
                        // Write event header
                        indx++;
                        _shtml = _shtml + "<hr>";
                        _shtml = _shtml + "<H2>*****  Event Item *****</H2>";
                        // Event header
                        _shtml = _shtml + "<H3>Event header</H3>";
                        _shtml = _shtml + "Index:" + indx.ToString() + "<p>";
                        _shtml = _shtml + "Event Id:" + ((int)dr["Id"]).ToString() ;
                       
                        severity = (int)dr["EventSeverity"];
                        // Severities outside 0–3 print no severity line and are not counted.
                        switch (severity)
                        {
                            case 0:
                                _shtml = _shtml + "<p>Severity:None";
                                EventsSevirities[0]++;
                                break;
                            case 1:
                                _shtml = _shtml + "<p>Severity:Low";
                                EventsSevirities[1]++;
                                break;
                            case 2:
                                _shtml = _shtml + "<p>Severity:Medium";
                                EventsSevirities[2]++;
                                break;
                            case 3:
                                _shtml = _shtml + "<p>Severity:High";
                                EventsSevirities[3]++;
                                break;
                        }
                        // getEventHeader opens the table and its header row. The data cells follow
                        // in the same column order.
                        _shtml = _shtml + "</P>" + getEventHeader();
                        _shtml = _shtml + "<tr>";
                        _shtml = _shtml + "<td align='left'>" + ((DateTime)dr["PendingTimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss") + " </td>";
                        _shtml = _shtml + "<td align='left'>" + ((DateTime)dr["TriggerTimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss") + " </td>";
                        _shtml = _shtml + "<td align='left'>" + ((DateTime)dr["CloseTimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss") + " </td>";
                        // Delay is trigger minus pending. The "###" format rounds to a whole
                        // number and prints nothing for zero: 4.6 minutes shows "5", and 0.3
                        // minutes shows an empty cell.
                        diffTimes = (DateTime)dr["TriggerTimeStamp"] - (DateTime)dr["PendingTimeStamp"];
                        _shtml = _shtml + "<td align='center'>" + diffTimes.TotalMinutes.ToString("###") + " </td>";
                        // Length is close minus pending, in the same rounded format.
                        diffTimes = (DateTime)dr["CloseTimeStamp"] - (DateTime)dr["PendingTimeStamp"];
                        _shtml = _shtml + "<td align='center'>" + diffTimes.TotalMinutes.ToString("###") + " </td>";
                        _shtml = _shtml + "<td align='center'>" + QTOTALSTART.ToString("yyyy/MM/dd HH:mm:ss") + "</td>";
                        _shtml = _shtml + "<td align='center'>" + QTOTALEND.ToString("yyyy/MM/dd HH:mm:ss") + "</td>";
                        // Quality total uses the default number format, so fractions stay visible.
                        // For example, 90 seconds between quality start and end prints "1.5".
                        diffTimes = QTOTALEND - QTOTALSTART;
                        _shtml = _shtml + "<td align='center'>" + diffTimes.TotalMinutes.ToString() + "</td>";
                        
                        _shtml = _shtml + "<tr>";
                        _shtml = _shtml + "</table>";
                        _shtml = _shtml + "<H3>Event classification</H3>";
                        _shtml = _shtml + "</P>" + getEventClassification();
                        _shtml = _shtml + "<tr>";
                        // A null or 0 value writes "Not classified". Values 1 to 4 each write
                        // their own cell, and any other value writes no cell, which shifts the
                        // rest of the row left by one column.
                        if (dr["UserClassification"] == DBNull.Value || (int)dr["UserClassification"] == 0)
                        {
                          
                            _shtml = _shtml + "<td align='left'> Not classified</td>";
                            UserClassifications[0]++;
                        }
                        if (dr["UserClassification"] != DBNull.Value)
                        {
                            if ((int)dr["UserClassification"] == 1)
                            {
                              
                                _shtml = _shtml + "<td align='center'>False</td>";
                                UserClassifications[1]++;
                            }

                            if ((int)dr["UserClassification"] == 2)
                            {
                            
                                _shtml = _shtml + "<td align='center'>Ignor</td>";
                                UserClassifications[2]++;
                            }

                            if ((int)dr["UserClassification"] == 3)
                            {
                               
                                _shtml = _shtml + "<td align='center'>Other</td>";
                                UserClassifications[3]++;
                            }
                            if ((int)dr["UserClassification"] == 4)
                            {
                           
                                _shtml = _shtml + "<td align='center'>True</td>";
                                UserClassifications[4]++;
                            }
                        }
                        // A null group classification counts as group 0.
                        if (dr["EventGroupClassification"] != DBNull.Value)
                        {
                            classification = (int)dr["EventGroupClassification"];
                        }
                        else
                        {
                            classification = 0;
                        }
                        // The value indexes the 20-slot array directly. A value below 0 or above
                        // 19 throws, and the outer catch ends the whole report with false.
                        EventsGroups[classification]++;
                        // Prints the number and the matching Definitions.EventGroupClassification
                        // name. Enum.GetName returns null for an undefined value, so only the
                        // number then appears.
                        _shtml = _shtml + "<td align='center'>" + classification.ToString() + "  " + Enum.GetName(typeof(Definitions.EventGroupClassification), classification) + "</td>";
                        
                        // Shows "*" when no classification time is stored.
                        if (dr["CLassificationTimeStamp"] != DBNull.Value)
                        {
                            _shtml = _shtml + "<td align='center'>" + ((DateTime)dr["CLassificationTimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss") + "</td>";
                        }
                        else
                        {
                            _shtml = _shtml + "<td align='center'>*</td>";
                        }
                        // The system classification column is always "*".
                        _shtml = _shtml + "<td align='center'>*</td>";
                        _shtml = _shtml + "</tr>";
                        _shtml = _shtml + "</table>";
                        // Event details
                        _shtml = _shtml + "<H3>Detectors activated during the event</H3>";
                        // getDetectorsDetails opens the per-alarm table with its header row. This
                        // event's table is closed after the alarm loop.
                        _shtml = _shtml + getDetectorsDetails();

                        if (dr["EventDetails"] != DBNull.Value)
                        {
                            // Re-reads the details, because the filter and quality steps parsed
                            // their own copies. LoadXml replaces any content left in the shared
                            // XmlDocument from the previous event.
                            xml = (string)dr["EventDetails"];
                            if (!xml.Equals(""))
                            {
                                myXmlDocument.LoadXml(xml);
                                foreach (XmlNode x in myXmlDocument.SelectNodes("EventDetails/Alarm"))
                                {

                                    // Cleared per alarm so no value carries over from the previous
                                    // alarm. minValue and maxValue are always set below.
                                    skey = "";
                                    Alarmtypekey = "";
                                    startTimeStamp = "";
                                    TriggerTimeStamp = "";
                                    EndTimeStamp = "";
                                    Description = "";
                                    _shtml = _shtml + "<tr>";
                                    // Key, AlarmTypeKey, StartTimeStamp and EndTimeStamp are read
                                    // without a null check. An alarm missing any of them throws,
                                    // and the report fails.
                                    xnode = x.SelectSingleNode("Key");
                                    skey = xnode.InnerText;
                                    xnode = x.SelectSingleNode("AlarmTypeKey");
                                    Alarmtypekey = xnode.InnerText;
                                    xnode = x.SelectSingleNode("StartTimeStamp");
                                    startTimeStamp = xnode.InnerText;
                                    xnode = x.SelectSingleNode("TriggerTimeStamp");
                                    // TriggerTimeStamp, MinValue, MaxValue and Description are
                                    // optional. They fall back to empty text or "N/A".
                                    if (xnode != null)
                                    {
                                        TriggerTimeStamp = xnode.InnerText;
                                    }
                                    else
                                    {
                                        TriggerTimeStamp = "";
                                    }
                                    xnode = x.SelectSingleNode("EndTimeStamp");
                                    EndTimeStamp = xnode.InnerText;
                                    xnode = x.SelectSingleNode("MinValue");
                                    if (xnode != null)
                                    {
                                        minValue = xnode.InnerText;
                                    }
                                    else
                                    {
                                        minValue = "N/A";
                                    }
                                    xnode = x.SelectSingleNode("MaxValue");
                                    if (xnode != null)
                                    {
                                        maxValue = xnode.InnerText;
                                    }
                                    else
                                    {
                                        maxValue = "N/A";
                                    }
                                    xnode = x.SelectSingleNode("Description");
                                    if (xnode != null)
                                    {
                                        Description = xnode.InnerText;
                                    }
                                    else
                                    {
                                        Description = "";
                                    }


                                    // The alarm-type cell gets a white background when the trigger
                                    // text contains "0001" and a red one otherwise, including when
                                    // the trigger text is empty.
                                    if (TriggerTimeStamp.Contains("0001"))
                                    {
                                        _shtml = _shtml + "<td bgcolor='#FFFFFF' align='left'>" + Alarmtypekey + "</td>";
                                    }
                                    else
                                    {
                                        _shtml = _shtml + "<td bgcolor='#FF0000' align='left'>" + Alarmtypekey + "</td>";
                                    }
                                    _shtml = _shtml + "<td align='left'>" + skey + "</td>";
                                    _shtml = _shtml + "<td align='left'>" + startTimeStamp + "</td>";
                                    _shtml = _shtml + "<td align='left'>" + TriggerTimeStamp + "</td>";
                                    _shtml = _shtml + "<td align='left'>" + EndTimeStamp + "</td>";
                                    _shtml = _shtml + "<td align='left'>" + minValue + "</td>";
                                    _shtml = _shtml + "<td align='left'>" + maxValue + "</td>";
                                    _shtml = _shtml + "<td align='left'>" + Description + "</td>";
                                    _shtml = _shtml + "</tr>";
                                }
                            }
                        }
                        // Closes this event's detectors table.
                        _shtml = _shtml + "</table>";
                    }
                }
                // The EventsGroups HTML goes first, so the summary appears between the page header
                // and the events section.
                _shtml = otherTemplate + _shtml;
                htmlfile.WriteLine(_shtml);
                htmlfile.Flush();
                // The closing tags are written after the body content. writePageHeader opened
                // them.
                htmlfile.WriteLine("</body>");
                htmlfile.WriteLine("</html>");
                htmlfile.Flush();
                htmlfile.Close();
                // The reader is closed before its connection index is returned to the pool.
                dr.Close();
                owner.myDBManager.FreeDBConn(conidx);
                // Shown non-modally, so RunReport returns while the viewer stays open. The viewer
                // loads the file just written.
                frmXMLDisplay frmXMLviewer = new frmXMLDisplay(htmlfileName, true, owner);
                frmXMLviewer.Show();
                frmXMLviewer.Text = htmlfileName;
                frmXMLviewer.StartPosition = FormStartPosition.CenterScreen;
                frmXMLviewer.BringToFront();
                return true;
            }
            catch (Exception ex)
            {
                // htmlfile may be null if the failure came before the writer was created, for
                // example inside EventsGroups.
                if (htmlfile != null)
                {
                    htmlfile.Close();
                }
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    4, Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// A linear search over the model's variables. It returns true with index set to the
        /// position of the first variable that has DensityVariable set and a name exactly equal to
        /// fieldName (case-sensitive). A miss sets index to -1. An exception is logged at level 5
        /// and returns false, leaving index unchanged.
        /// </summary>
        public bool IsDensityVar(string fieldName, ref int index)
        {

            try
            {
                for (int i = 0; i < owner.myDataRepository.Models[ModelIndex].Variables.Length; i++)
                {
                    if (owner.myDataRepository.Models[ModelIndex].Variables[i].DensityVariable)
                    {
                        if (owner.myDataRepository.Models[ModelIndex].Variables[i].Name.Equals(fieldName))
                        {
                            index = i;
                            return true;
                        }
                    }
                }
                index = -1;
                return false;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                   MethodBase.GetCurrentMethod().Name,
                   5, Thread.CurrentThread.Name);
                return false;
            }

        }
        /// <summary>
        /// Finds the earliest StartTimeStamp and the latest EndTimeStamp among the event's alarms
        /// whose Key is a density variable or "*". Alarms 10:00–10:20 and 09:50–10:10 give 09:50
        /// and 10:20. The ref arguments keep their incoming values when nothing matches, and keep
        /// partial results if parsing throws, because the error is only logged.
        /// </summary>
        private void getQualityTime(string _xml,ref DateTime StartQuality, ref DateTime EndQuality)
        {
            XmlDocument myXmlDocument = new XmlDocument();
            string variable = "";
            string startime = "";
            string endtime = "";
            int idx = -1;
            string qstartime ="";
            DateTime dttemp;
            string qendtime = "";
            try
            {
                myXmlDocument.LoadXml(_xml);
                // Every Alarm node must have Key, StartTimeStamp and EndTimeStamp children. A
                // missing one throws, and the catch stops the scan with the values found so far.
                foreach (XmlNode x in myXmlDocument.SelectNodes("EventDetails/Alarm"))
                {

                    // This appends to the shared report markup, not to a local buffer, so it lands
                    // in the events section being built by RunReport.
                    _shtml = _shtml + "<tr>";
                    variable = x.SelectSingleNode("Key").InnerText;
                    startime = x.SelectSingleNode("StartTimeStamp").InnerText;
                    endtime = x.SelectSingleNode("EndTimeStamp").InnerText;
                    if (IsDensityVar(variable, ref idx) || (variable.Equals("*")))
                    {
                        // qstartime marks whether a start has been taken yet. The first matching
                        // alarm sets StartQuality outright. Later alarms replace it only when they
                        // are earlier.
                        if (qstartime.Equals(""))
                        {
                            // TryParse leaves a default DateTime on unparseable text. That value
                            // is earlier than any real time, so it wins the minimum.
                            DateTime.TryParse(startime, out StartQuality);
                            qstartime = startime;
                        }
                        else
                        {
                            DateTime.TryParse(startime, out dttemp);
                            if (dttemp.CompareTo(StartQuality) < 0)
                            {
                                StartQuality = dttemp;
                            }

                        }
                        // Mirrors the start logic. The first matching end is taken as is, and
                        // later ends replace it only when they are later.
                        if (qendtime.Equals(""))
                        {
                            DateTime.TryParse(endtime, out EndQuality);
                            qendtime = endtime;
                        }

                        else
                        {
                            DateTime EndTemp;
                            DateTime.TryParse(endtime, out EndTemp);
                            if (EndTemp.CompareTo(EndQuality) > 0)
                            {
                                EndQuality = EndTemp;
                            }

                        }
                    }

                  
                }
            }

                  
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Combines the filters with AND and the alarms with OR. Each filter entry must be matched
        /// by at least one alarm. For example, with filters "A|T1" and "*|T2", an event with alarms
        /// (A,T1) and (B,T2) passes, while one with only (A,T1) fails.
        /// </summary>
        private Boolean EventFilter(string xml, List<string> filtersList)
        {
            string key = "";
            string Alarmtypekey = "";
            string[] splitString;
            bool[] FilterMatch;
            int indx=0;

            try
            {
                // No filters means every event is accepted, without parsing the XML.
                if (filtersList.Count == 0)
                {
                    return true;
                }
                // One flag per filter entry, in list order. A flag is never cleared once set by
                // any alarm.
                FilterMatch = new bool[filtersList.Count];
               
                XmlDocument myXmlDocument = new XmlDocument();
                myXmlDocument.LoadXml(xml);
                foreach (XmlNode x in myXmlDocument.SelectNodes("EventDetails/Alarm"))
                {
                    key = x.SelectSingleNode("Key").InnerText;
                    Alarmtypekey = x.SelectSingleNode("AlarmTypeKey").InnerText;
                    indx = 0;
                    foreach (string s in filtersList)
                    {
                        // Both halves are trimmed. An entry without '|' makes the index [1] throw,
                        // and the catch then accepts the event.
                        splitString = s.Split('|');
                        // Three ways to match: exact key and type, "*" key with exact type, or
                        // exact key with "*" type. An entry "*|*" matches only alarms whose key or
                        // type is literally "*".
                        if (splitString[0].ToString().Trim().Equals(key) && splitString[1].ToString().Trim().Equals(Alarmtypekey))
                        {
                            FilterMatch[indx] = true;
                        }
                        if (splitString[0].ToString().Trim().Equals("*") && splitString[1].ToString().Trim().Equals(Alarmtypekey))
                        {
                            FilterMatch[indx] = true;
                        }
                        if (splitString[0].ToString().Trim().Equals(key) && splitString[1].ToString().Trim().Equals("*"))
                        {
                            FilterMatch[indx] = true;
                        }
                        indx++;
                    }
                }
                for (int i = 0; i < FilterMatch.Length; i++)
                {
                    if (!FilterMatch[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    4, Thread.CurrentThread.Name);
                // Any parsing or format error lets the event through instead of dropping it.
                return true;
            }
           
        }
        /// <summary>
        /// Writes everything from the doctype through the opening body tag and the title lines. The
        /// server name comes from owner.myDBManager. Returns false after logging a write error.
        /// </summary>
        Boolean  writePageHeader(DateTime fromDate, DateTime toDate)
        {
            try
            {
                // Write page header
                htmlfile.WriteLine("<!DOCTYPE html>");
                htmlfile.WriteLine("<html>");
                htmlfile.WriteLine("<head>");
                htmlfile.WriteLine("<title>  Report 4 : EDS - Events History</title>");
                htmlfile.WriteLine("</head>");
                htmlfile.WriteLine("<body>");
                htmlfile.WriteLine("<h1> Report 4 : EDS - Events History</h1>");
                htmlfile.WriteLine("<h4>Site:" + ModelName + "     [ Server:" + owner.myDBManager.ServerName + "]</h4>");
                htmlfile.WriteLine("<h4>Report date:" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                // A fromDate in or before 1950, such as a default DateTime, prints "All history"
                // instead of a date range.
                if (fromDate.Year > 1950)
                {
                    htmlfile.WriteLine("<h4>From date:" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "     to date:" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                }
                else
                {
                    htmlfile.WriteLine("<h4>All history</h4>");
                }
                return true;
            }
            catch (Exception ex)
            {

                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    4, Thread.CurrentThread.Name);
                return false;
            }
      
           
        }

        /// <summary>
        /// Appends a rule and a fifteen-column summary table header to _shtml. The table and the
        /// header row are left open, so any rows and closing tags must come afterwards.
        /// </summary>
        void writeTableHeader()
        {
            try
            {
                _shtml = _shtml + "<hr width = '100%' >";
                _shtml = _shtml + "<p>";

                _shtml = _shtml + "<table border='1'  BORDERCOLOR=GRAY>";
                _shtml = _shtml + "<tr>";
                _shtml = _shtml + "<th bgcolor='#EEEEEE' style='width: 10%;'>Pending</th>";
                _shtml = _shtml + "<th bgcolor='#EEEEEE' style='width: 10%;'>Trigger</th>";
                _shtml = _shtml + "<th bgcolor='#EEEEEE' style='width: 10%;'>Close</th>";
                _shtml = _shtml + "<th bgcolor='#EEEEEE' style='width: 10%;'>Delay(Min)</th>";
                _shtml = _shtml + "<th bgcolor='#EEEEEE' style='width: 10%;'>Length(Min)</th>";
                _shtml = _shtml + "<th bgcolor='#EEEEEE' style='width: 3%;'>NC</th>";
                _shtml = _shtml + "<th bgcolor='#EEEEEE' style='width: 3%;'>FA</th>";
                _shtml = _shtml + "<th bgcolor='#EEEEEE' style='width: 3%;'>IG</th>";
                _shtml = _shtml + "<th bgcolor='#EEEEEE' style='width: 3%;'>OT</th>";
                _shtml = _shtml + "<th bgcolor='#EEEEEE' style='width: 3%;'>TR</th>";
                _shtml = _shtml + "<th bgcolor='#EEEEEE' style='width: 3%;'>NC</th>";
                _shtml = _shtml + "<th bgcolor='#EEEEEE' style='width: 3%;'>OPE</th>";
                _shtml = _shtml + "<th bgcolor='#EEEEEE' style='width: 3%;'>O2Q</th>";
                _shtml = _shtml + "<th bgcolor='#EEEEEE' style='width: 3%;'>QUA</th>";
                _shtml = _shtml + "<th bgcolor='#EEEEEE' style='width: 55%;'>Variable - Detector</th>";
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    4, Thread.CurrentThread.Name);
            }

               
                
        }
        /// <summary>
        /// Returns the event-header table opening and its eight column titles. The trailing
        /// "&lt;tr&gt;" opens the row that RunReport fills with pending, trigger, close, delay,
        /// length and the three quality values in this order.
        /// </summary>
        string getEventHeader()
        {
            string _body = "";
            try
            {
               

                _body = _body + "<table border='1'  BORDERCOLOR=GRAY>";
                _body = _body + "<tr>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Pending</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Trigger</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Close</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Delay(Min)</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Length(Min)</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Quality Start Time</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Quality End Time</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Quality total time</th>";
                
                _body = _body + "<tr>";

                return _body;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    4, Thread.CurrentThread.Name);
                return "";
            }
        }
        /// <summary>
        /// Returns the classification table opening with four column titles. RunReport fills them
        /// in order: user classification, group number and name, classification date, and "*".
        /// </summary>
        string getEventClassification()
        {
            string _body = "";
            try
            {
                _body = _body + "<table border='1'  BORDERCOLOR=GRAY>";
                _body = _body + "<tr>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>User classification</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Sub classification</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Classification Date</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>System classification(Min)</th>";
                _body = _body + "<tr>";
                return _body;
            }
            catch (Exception ex)
            {

                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    4, Thread.CurrentThread.Name);
                return "";
            }
        }
        /// <summary>
        /// Returns the detectors table opening with eight titles in the same order as the alarm
        /// cells RunReport writes. RunReport closes the table after the last alarm.
        /// </summary>
        string getDetectorsDetails()
        {
            string _body = "";
            try
            {
                _body = _body + "<table border='1'  BORDERCOLOR=GRAY>";
                _body = _body + "<tr>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Detector type</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Detector key</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Start time</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Trigger time</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>End time</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Minimum</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 10%;'>Maximum</th>";
                _body = _body + "<th bgcolor='#EEEEEE' style='width: 30%;'>Details</th>";
               
                _body = _body + "</tr>";
                return _body;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    4, Thread.CurrentThread.Name);
                return "";
            }

        }

        /// <summary>
        /// Queries the earliest and latest PendingTimeStamp of status-4 events with non-trivial
        /// details strictly inside the range. It returns true with both refs set. It takes its own
        /// connection and frees it on every return path after one was obtained.
        /// </summary>
        private bool getMinMaxDates(DateTime fromDate, DateTime toDate, ref DateTime minDate, ref DateTime maxDate)
        {
            string sql = "";
            SqlDataReader sqldr = null;
            connidx = -1;
                try
                {
                sql = "Select Min(PendingTimeStamp) as MinDate, Max(PendingTimeStamp) as MaxDate from [dbo].[ModelEvents] with(nolock) where Eventstatus = 4 ";
                // Dates are sent as "yyyy/MM/dd HH:mm:ss" text, so sub-second parts are dropped.
                // The strict comparisons exclude events pending exactly at either bound.
                sql = sql + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                sql = sql + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                  
                sql= sql + " and EventDetails is not null ";
                // Excludes details of five bytes or less, as well as nulls. The main query repeats
                // this condition, so both queries see the same base set of events.
                sql= sql + " and DATALENGTH(EventDetails) > 5";
                connidx = owner.myDBManager.GetFreeDBConn("getMinMaxDates", ModelName);
                if (connidx == -1)
                {
                    return false;
                }
                // On failure the connection is returned before reporting false, so no index is
                // left held.
                if (!owner.myDBManager.GetDataReader(sql, connidx, ref sqldr))
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }
                sqldr.Read();
                // Min and Max are null when no event matches; the cast then throws, the catch logs
                // it, frees the connection and returns false.
                minDate = (DateTime)sqldr["MinDate"];
                maxDate = (DateTime)sqldr["MaxDate"];
                owner.myDBManager.FreeDBConn(connidx);
                return true;
            }
                catch (Exception ex)
                {
                    owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                        MethodBase.GetCurrentMethod().Name,
                        4, Thread.CurrentThread.Name);
                    if (connidx != -1)
                    {
                        owner.myDBManager.FreeDBConn(connidx);
                        connidx = -1;
                    }
                    return false;
                }
            
            }
    

        
        /// <summary>
        /// Opens the main event query on dr. The conditions are status 4, a pending time strictly
        /// inside the range, a whole-minute duration within [fromTimeSpan, toTimeSpan], and
        /// non-trivial details, plus optional classification and group lists. On success conIdx
        /// holds the connection, and the caller must close dr and free that index.
        /// </summary>
        Boolean  getDataReader(DateTime fromDate, DateTime toDate,int fromTimeSpan,int toTimeSpan,ref int conIdx, string userClassification,string groups)
        {
            string sql = "";
            try
            {
                // Set first so that every failure path leaves the caller with -1.
                conIdx = -1;
                sql = "Select * from [dbo].[ModelEvents] with(nolock) where (Eventstatus = 4)";
                sql = sql + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                sql = sql + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                // DateDiff(mi, ...) in SQL Server counts minute boundaries crossed, not elapsed
                // minutes. With bounds 5 and 60, an event is kept when that count is between 5 and
                // 60 inclusive.
                sql = sql + " and DateDiff(mi,PendingTimeStamp, CloseTimeStamp) >=" + fromTimeSpan.ToString();
                sql = sql + " and DateDiff(mi,PendingTimeStamp, CloseTimeStamp) <=" + toTimeSpan.ToString();
                sql = sql + " and EventDetails is not null ";
                sql = sql + " and DATALENGTH(EventDetails) > 5 ";
                // The lists are spliced into the SQL text, so each is checked by IsNumericList
                // first. A rejected list returns false before any connection is taken.
                if (!userClassification.Equals(""))
                {
                    if (!IsNumericList(userClassification))
                    {
                        return false;
                    }
                    // The list must already carry its parentheses, as in "(1,4)", because the text
                    // is appended directly after "In".
                    sql = sql + " and UserClassification In " + userClassification;
                }
                if (!groups.Equals(""))
                {
                    if (!IsNumericList(groups))
                    {
                        return false;
                    }
                    sql = sql + " and EventGroupClassification In " + groups;
                }
              
                connidx = owner.myDBManager.GetFreeDBConn("getDataReader", ModelName);
                if (connidx == -1)
                {
                    return false;
                }          
                // GetDataReader fills the dr field, which RunReport then iterates. If it fails,
                // the connection is freed here.
                if (!owner.myDBManager.GetDataReader(sql, connidx, ref dr))
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }
                conIdx =connidx;
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    4, Thread.CurrentThread.Name);
                return false;
            }

        }

        // Accepts only lists such as "(1,2,3)"
        bool IsNumericList(string list)
        {
            // Only the characters are checked, not their arrangement. Digits, commas, parentheses
            // and spaces pass in any order. An empty string also passes, but both callers skip
            // empty lists first.
            foreach (char ch in list)
            {
                if ((ch < '0' || ch > '9') && ch != ',' && ch != '(' && ch != ')' && ch != ' ')
                {
                    return false;
                }
            }
            return true;
        }
      
                      
    }
}
