/*
 * Builds an HTML history report of detector events for one model and opens it in a viewer window.
 * RunReport first takes the group summary HTML from EventsGroups. It then opens the output file
 * and writes the page head, using the date range narrowed by getMinMaxDates. Next it reads the
 * matching ModelEvents rows through the reader that getDataReader leaves in the dr field, along
 * with the connection index it hands back. Each row's EventDetails XML is parsed up to three
 * times: EventFilter decides whether the event is included, getQualityTime finds the density-alarm
 * window, and RunReport lists every alarm. The per-event HTML builds up in the _shtml field, is
 * placed after the group summary and is written in one call at the end, so dr, the connection
 * index and _shtml are shared state that RunReport sets up and releases.
 */
using System.Globalization;
namespace DetectorThinClient
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;

    using DetectorThinClient.Reports;

    /// <summary>
    /// An instance is bound to one model by its name and by its index into the repository's Models.
    /// The index drives IsDensityVar, while the name picks the database connection and is shown as
    /// the site on the page.
    /// </summary>
    public class EventsHistory
    {
        private Program owner;

        private string htmlfileName;
        private string ModelName;
        private int ModelIndex;
        /// <summary>
        /// Holds the connection taken by the most recent getMinMaxDates or getDataReader call;
        /// RunReport tracks the reader's connection separately through its local httpconidx.
        /// </summary>
        int connidx = -1;
        StreamWriter htmlfile;
        /// <summary>
        /// Open reader set by getDataReader and consumed by RunReport's loop; RunReport closes it
        /// on both the success path and the failure path.
        /// </summary>
        SqlDataReader dr;
        private List<string> detectorsTypeList;
        private List<string> variablesList;
        private EventsGroups myEventsGroups;
        /// <summary>
        /// Body HTML built up event by event; RunReport resets it to the section heading before the
        /// loop, and getQualityTime appends to it as well.
        /// </summary>
        private string _shtml = "";
        /// <summary>
        /// Event duration bounds in minutes, from pending to close, applied inclusively by
        /// getDataReader's DateDiff clauses and also passed to EventsGroups; the defaults 0 and
        /// 99999 admit any event up to about 69 days long.
        /// </summary>
        public int LowLimitTime = 0;
        public int UpperLimitTime = 99999;

        /// <summary>
        /// Only stores its arguments; no file or connection is touched until RunReport is called.
        /// </summary>
        public EventsHistory(Program obj, string filename ,string ModelN, int ModelInx)
        {
            this.owner = obj;
            this.ModelName = ModelN;
            this.ModelIndex = ModelInx;
            this.htmlfileName = filename;
           
        }

        /// <summary>
        /// Returns true once the file is written and shown. Any exception closes the writer and the
        /// reader, frees the connection if one was handed back, logs the error and returns false,
        /// leaving whatever was already written in the file.
        /// </summary>
        public bool RunReport(DateTime fromDate, DateTime toDate, List<string> FiltersList, string userClassification,string groups)
        {
            string xml = "";
            XmlDocument x = new XmlDocument();
            string key;
            string alarmtypekey = "";
            string startTimestamp = "";
            string endTimestamp = "";
            string triggerTimeStamp = "";
            string triggeringItem = "";
            string mininum = "";
            string maximum = "";
            string description = "";
            // Running tallies by user classification, group classification and severity; the group
            // array has 20 slots, so an EventGroupClassification outside 0 to 19 throws and ends
            // the report through the catch.
            int[] classificationArray = new int[5];
            int[] classificationNeedInvestigateArray = new int[5];
            int[] classificationNeedClosureArray = new int[20];
            int[] classificationSeverityArray = new int[4];
            int count = 0;
            int sevirity;
            DateTime minDate = new DateTime();
            DateTime maxDate = new DateTime();
            string _shtmlhead ;
            // Earliest start and latest end of the density alarms for the current event, filled by
            // getQualityTime.
            DateTime dataQualityTime_trigger63 = new DateTime(), dataQualityTime_clear63 = new DateTime();
            // Stays -1 until getDataReader has produced a reader, so the catch frees a connection
            // only when one is actually held.
            int httpconidx = -1;

            try
            {
                // The group summary runs first with the same filters and duration limits, and its
                // HTML is later placed ahead of the event details.
                myEventsGroups = new EventsGroups(owner, htmlfileName, ModelName);
                myEventsGroups.RunReport(fromDate, toDate,FiltersList, LowLimitTime, UpperLimitTime,userClassification,groups);
                _shtmlhead = myEventsGroups._shtml;

              
                // Creates or overwrites the report file; the page head goes straight to it while
                // the body waits in _shtml.
                htmlfile = new StreamWriter(htmlfileName);
               // Prefers the actual first and last pending times found in the range; when none are
               // found or the query fails, the requested bounds are shown instead.
               if (getMinMaxDates(fromDate, toDate, ref minDate, ref maxDate) == true)
                {
                    writePageHeader(minDate, maxDate);
                }
                else
                {
                    writePageHeader(fromDate, toDate);
                }

                // Leaves the open reader in dr and, once a reader exists, its connection index in
                // httpconidx; the user classification and group strings are passed through to
                // become SQL IN lists.
                getDataReader(fromDate, toDate, LowLimitTime, UpperLimitTime, ref httpconidx,userClassification,groups);
                _shtml = "<H1>Events details section</H1>";

               // The query already excludes rows whose EventDetails is null or at most 5 bytes
               // long, so xml is refreshed for every row read here.
               while (dr.Read())
                {
                   TimeSpan length1 = (DateTime)dr["TriggerTimeStamp"] - (DateTime)dr["PendingTimeStamp"];

                    if (dr["EventDetails"] != DBNull.Value)
                    {
                        xml = (string)dr["EventDetails"];
                    }

                    // An event is kept only when every filter is matched by at least one of its
                    // alarms; an empty filter list keeps all events.
                    if (EventFilter(xml, FiltersList))
                    {

                        // The quality window is reset for each event, so an event with no density
                        // alarm shows the default times.
                        dataQualityTime_trigger63 = new DateTime();
                        dataQualityTime_clear63 = new DateTime();
                        getQualityTime(xml, ref dataQualityTime_trigger63, ref dataQualityTime_clear63);
                        // count numbers only the events that pass the filter, so the Index shown
                        // runs 1, 2, 3 even when rows in between are skipped.
                        count++;
                        _shtml = _shtml + "<hr>";
                        _shtml = _shtml + "<H2>*****  Event Item *****</H2>";
                        _shtml = _shtml + "<H3>Event header</H3>";
                        _shtml = _shtml + "Index:" + count.ToString() + "<p>Event Id:" + ((Int32)dr["Id"]).ToString();

                        // A severity outside the four listed values adds no label and no tally.
                        sevirity = (int)dr["EventSeverity"];
                        switch (sevirity)
                        {
                            case (int)Program.eventSeverity.none:
                                _shtml += "<p>Severity:None";
                                classificationSeverityArray[0] += 1;
                                break;
                            case (int)Program.eventSeverity.Low:
                                _shtml += "<p>Severity:Low";
                                classificationSeverityArray[1] += 1;
                                break;
                            case (int)Program.eventSeverity.Medium:
                                _shtml += "<p>Severity:Medium";
                                classificationSeverityArray[2] += 1;
                                break;
                            case (int)Program.eventSeverity.High:
                                _shtml += "<p>Severity:High";
                                classificationSeverityArray[3] += 1;
                                break;
                        }
                 
                        // getEventHeader opens the table with eight headers; the eight cells below
                        // must stay in the same order.
                        _shtml = _shtml + "</P>" + getEventHeader();
                       
                        _shtml = _shtml + "<tr>";
                        _shtml = _shtml + "<td align='left'>" + ((DateTime)dr["PendingTimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss") + " </td>";
                        _shtml = _shtml + "<td align='left'>" + ((DateTime)dr["TriggerTimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss") + " </td>";
                        _shtml = _shtml + "<td align='left'>" + ((DateTime)dr["CloseTimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss") + " </td>";

                       
                        // Delay runs from pending to trigger and Length from pending to close,
                        // both in minutes. The "###" format rounds the value and prints nothing
                        // for zero, so 90.6 minutes shows 91 and 0.3 minutes shows an empty cell.
                        TimeSpan length = ((DateTime)dr["TriggerTimeStamp"] - (DateTime)dr["PendingTimeStamp"]);
                        _shtml = _shtml + "<td align='center'>" + length.TotalMinutes.ToString("###") + " </td>";

                        length = (DateTime)dr["CloseTimeStamp"] - (DateTime)dr["PendingTimeStamp"];
                        _shtml = _shtml + "<td align='center'>" + length.TotalMinutes.ToString("###") + " </td>";
                        double totalMinutes = length.TotalMinutes;

                        _shtml = _shtml + "<td align='center'>" + dataQualityTime_trigger63.ToString("yyyy/MM/dd HH:mm:ss") + "</td>";
                        _shtml = _shtml + "<td align='center'>" + dataQualityTime_clear63.ToString("yyyy/MM/dd HH:mm:ss") + "</td>";
                        // The total is the clear time minus the trigger time in minutes, without a
                        // format: 10:00 to 10:45 gives 45, and the default pair gives 0.
                        length = dataQualityTime_clear63 - dataQualityTime_trigger63;
                        _shtml = _shtml + "<td align='center'>" + length.TotalMinutes.ToString() + "</td>";
                        _shtml = _shtml + "<tr>";

                       // Closes the timing table opened by getEventHeader before the
                       // classification table begins.
                       _shtml = _shtml +"</table>";
                        _shtml = _shtml + "<H3>Event classification</H3>";
                        _shtml = _shtml + "</P>" + getEventClassification();
                        _shtml = _shtml + "<tr>";

                        // A null or notClassified value gives "Not classified". Any other value
                        // gets its matching cell, and a value matching none of the listed types
                        // adds no cell, which shifts the columns after it.
                        if (dr["UserClassification"] == DBNull.Value || (int)dr["UserClassification"] == (int)Program.userEventClassificationType.notClassified)
                        {
                          _shtml = _shtml + "<td align='left'> Not classified</td>";
                         classificationArray[0] += 1;
                        }
                        if (dr["UserClassification"] != DBNull.Value)
                        {
                            if ((int)dr["UserClassification"] == (int)Program.userEventClassificationType.False)
                            {
                                _shtml = _shtml + "<td align='center'>False</td>";
                                classificationArray[1] += 1;
                            }
                            if ((int)dr["UserClassification"] == (int)Program.userEventClassificationType.Ignore)
                            {
                                _shtml = _shtml + "<td align='center'>Ignor</td>";
                                classificationArray[2] += 1;
                            }
                            if ((int)dr["UserClassification"] == (int)Program.userEventClassificationType.Other)
                            {
                                _shtml = _shtml + "<td align='center'>Other</td>";
                                classificationArray[3] += 1;
                            }
                        if ((int)dr["UserClassification"] == (int)Program.userEventClassificationType.True)
                        {
                            _shtml = _shtml + "<td align='center'>True</td>";
                            classificationArray[4] += 1;
                        }

                    }

                        // A null group classification counts as 0. The number is shown with its
                        // enum name, and Enum.GetName yields null for an undefined value, which
                        // prints as nothing.
                        int eventClassification;
                        if (dr["EventGroupClassification"] != DBNull.Value)
                        {
                            eventClassification = (int)dr["EventGroupClassification"];
                        }
                        else
                        {
                            eventClassification = 0;
                        }
                        classificationNeedClosureArray[eventClassification] += 1;
                        _shtml = _shtml + "<td align='center'>" + eventClassification.ToString() + "  " + Enum.GetName(typeof(Definitions.EventGroupClassification), eventClassification) + "</td>";
                        if (dr["CLassificationTimeStamp"] != DBNull.Value)  _shtml = _shtml + "<td align='center'>" + ((DateTime)dr["CLassificationTimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss") + "</td>";
                        else { _shtml = _shtml + "<td align='center'>*</td>"; }

                        // The fourth column, System classification, is always written as "*".
                        _shtml = _shtml + "<td align='center'>*</td>";
                        _shtml = _shtml + "</tr>";
                        _shtml = _shtml + "</table>";
                        _shtml = _shtml + "<H3>Detectors activated during the event</H3>";
                        // getDetectorsDetails opens the alarm table; each alarm below adds one row
                        // of eight cells, and the table is closed after the alarm loop.
                        _shtml = _shtml + getDetectorsDetails();

                        if (dr["EventDetails"] != DBNull.Value)
                        {
                            xml = (string)dr["EventDetails"];
                            if (!xml.Equals(""))
                            {
                                // LoadXml replaces the document's earlier contents, so one
                                // XmlDocument serves every event.
                                x.LoadXml(xml);
                                foreach (XmlNode node in x.SelectNodes("EventDetails/Alarm"))
                                {
                                    key = "";
                                    alarmtypekey = "";
                                    startTimestamp = "";
                                    triggerTimeStamp = "";
                                    endTimestamp = "";
                                    description = "";


                                    _shtml = _shtml + "<tr>";

                                    // Key, AlarmTypeKey, StartTimeStamp and EndTimeStamp are read
                                    // without a null check, so an Alarm missing any of them throws
                                    // and ends the whole report. The other elements fall back to
                                    // "", "N/A" or "" as shown.
                                    XmlNode alarm = node.SelectSingleNode("Key");
                                    key = alarm.InnerText;


                                    alarm = node.SelectSingleNode("AlarmTypeKey");
                                    alarmtypekey = alarm.InnerText;

                                    alarm = node.SelectSingleNode("StartTimeStamp");
                                    startTimestamp = alarm.InnerText;

                                    alarm = node.SelectSingleNode("TriggerTimeStamp");
                                    if (alarm != null)
                                    {
                                        triggerTimeStamp = alarm.InnerText;
                                    }
                                    else { triggerTimeStamp = ""; }



                                    alarm = node.SelectSingleNode("EndTimeStamp");
                                    endTimestamp = alarm.InnerText;


                                    alarm = node.SelectSingleNode("MinValue");
                                    if (alarm != null)
                                    {
                                        mininum = alarm.InnerText;

                                    }
                                    else { mininum = "N/A"; }


                                    alarm = node.SelectSingleNode("MaxValue");
                                    if (alarm != null)
                                    {
                                        maximum = alarm.InnerText;
                                    }
                                    else { maximum = "N/A"; }




                                    // get description

                                    alarm = node.SelectSingleNode("Description");
                                    if (alarm != null)
                                    {
                                        description = alarm.InnerText;

                                    }
                                    else { description = ""; }

                                    //get triggering item

                                    alarm = node.SelectSingleNode("TriggeringItem");
                                    if (alarm != null)
                                    {
                                        triggeringItem = alarm.InnerText.ToLower();
                                    }

                                    // A trigger time containing "0001", the year of
                                    // DateTime.MinValue, gets a white type cell; any other value,
                                    // including a missing one, gets a red cell.
                                    if (triggerTimeStamp.Contains("0001"))
                                    {
                                        _shtml = _shtml + "<td bgcolor='#FFFFFF' align='left'>" + alarmtypekey + "</td>";
                                    }
                                    else
                                    {
                                        _shtml = _shtml + "<td bgcolor='#FF0000' align='left'>" + alarmtypekey + "</td>";
                                    }

                                    _shtml = _shtml + "<td align='left'>" + key + "</td>";
                                    _shtml = _shtml + "<td align='left'>" + startTimestamp + "</td>";
                                    _shtml = _shtml + "<td align='left'>" + triggerTimeStamp + "</td>";
                                    _shtml = _shtml + "<td align='left'>" + endTimestamp + "</td>";
                                    _shtml = _shtml + "<td align='left'>" + mininum + "</td>";
                                    _shtml = _shtml + "<td align='left'>" + maximum + "</td>";
                                    _shtml = _shtml + "<td align='left'>" + description + "</td>";
                                    _shtml = _shtml + "</tr>";
                                }
                            }
                        }

                        _shtml = _shtml + "</table>";
                    }
                }




                // The group summary from EventsGroups goes first and the details follow it, both
                // written in one call after the page head.
                _shtml =  _shtmlhead+_shtml;
                htmlfile.WriteLine(_shtml);
                htmlfile.Flush();

                htmlfile.WriteLine("</body>");
                htmlfile.WriteLine("</html>");

                htmlfile.Flush();

                // The writer is closed before the viewer below is given the file name.
                htmlfile.Close();

                dr.Close();
                // Reset so that an exception from the viewer below does not make the catch free
                // this connection a second time.
                owner.myDBManager.FreeDBConn(httpconidx);
                httpconidx = -1;

                // Show opens the finished file in a non-modal window, so RunReport returns while
                // the window stays open.
                frmXMLDisplay dlg = new frmXMLDisplay(htmlfileName, true, owner);
                dlg.Show();
                dlg.Text = htmlfileName;
                dlg.StartPosition = FormStartPosition.CenterScreen;
                dlg.BringToFront();
               
                return true;
            }
            catch (Exception ex)
            {
                // Releases whatever was acquired: the writer if it was created, the reader if it
                // is still open, and the connection only when getDataReader handed one back.
                if (htmlfile != null)
                {
                    htmlfile.Close();
                }
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                }
                if (httpconidx != -1)
                {
                    owner.myDBManager.FreeDBConn(httpconidx);
                }
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name,
                                     MethodBase.GetCurrentMethod().Name, (int)Definitions.eLogType.CRITICAL, Thread.CurrentThread.Name);
                return false;
            }

        }


        /// <summary>
        /// Searches the variables of the model at ModelIndex for a density variable whose name
        /// equals fieldName exactly, case included, and returns its position through index. A name
        /// that exists only as a non-density variable gives false and -1. On an exception, such as
        /// a bad ModelIndex, it logs and returns false with index unchanged.
        /// </summary>
        public bool IsDensityVar(string fieldName, ref int index)
        {
            try
            {
                for (int i = 0; i < owner.myDataRepository.Models[this.ModelIndex].Variables.Length; i++)
                {
                  
                    if (owner.myDataRepository.Models[this.ModelIndex].Variables[i].DensityVariable)
                    {
                      
                        if (owner.myDataRepository.Models[this.ModelIndex].Variables[i].Name.Equals(fieldName))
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
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name,
                                     MethodBase.GetCurrentMethod().Name, (int)Definitions.eLogType.FORCED, Thread.CurrentThread.Name);
                return false;
            }
        }

        // Get the earliest start and latest end of the density alarms
        void getQualityTime(string _xml, ref DateTime StartQuality, ref DateTime EndQuality)
        {

            XmlDocument x = new XmlDocument();
            string key;

            string startTimestamp = "" ;
            string endTimestamp = "" ;
            int index = -1;
            
            DateTime tmpTime;
            string firstStartTimestamp = "";
            string firstEndTimestamp = "";

            
            try
            {


                x.LoadXml(_xml);
                foreach (XmlNode node in x.SelectNodes("EventDetails/Alarm"))
                {
                    _shtml = _shtml + "<tr>";

                    XmlNode alarm = node.SelectSingleNode("Key");
                    key = alarm.InnerText;

                    alarm = node.SelectSingleNode("StartTimeStamp");
                    startTimestamp = alarm.InnerText;

                    alarm = node.SelectSingleNode("EndTimeStamp");
                    endTimestamp = alarm.InnerText;

                    // Only alarms on density variables, or with the "*" key, widen the window; all
                    // other alarms are read but ignored.
                    if (IsDensityVar(key, ref index)  || key.Equals("*"))
                    {
                                               
                        // get min time
                        if (firstStartTimestamp.Equals(""))
                        {
                            // The first matching alarm seeds both ends of the window; a string
                            // that fails to parse makes TryParse write the default DateTime, year
                            // 0001.
                            DateTime.TryParse(startTimestamp, out StartQuality);
                            firstStartTimestamp = startTimestamp;
                            
                        }
                        else
                        {
                            
                            // Later alarms can only move the start earlier, so an unparsable later
                            // start, being year 0001, always wins. For starts of 10:05 and then
                            // 10:02, the result is 10:02.
                            DateTime.TryParse(startTimestamp, out tmpTime);
                            if (tmpTime.CompareTo(StartQuality) < 0)
                            {
                                StartQuality = tmpTime;
                            }

                        }

                        // get max time
                        
                        if (firstEndTimestamp.Equals(""))
                        {
                            DateTime.TryParse(endTimestamp, out EndQuality);
                            firstEndTimestamp = endTimestamp;
                            

                        }
                        else
                        {

                            // The end can only move later, so an unparsable later end, being year
                            // 0001, is ignored; ends of 10:30 and then 10:50 give 10:50.
                            DateTime.TryParse(endTimestamp, out tmpTime);
                            if (tmpTime.CompareTo(EndQuality) > 0)
                            {
                                EndQuality = tmpTime;
                            }

                        }
                        
                    }
                }
            }
            catch (Exception ex)
            {
                // On a failure, such as malformed XML or an Alarm without Key, StartTimeStamp or
                // EndTimeStamp, both times keep whatever was set before the exception.
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name,
                                    MethodBase.GetCurrentMethod().Name, (int)Definitions.eLogType.CRITICAL, Thread.CurrentThread.Name);

            }
        }


        /// <summary>
        /// Each filter is "key|alarmTypeKey", with both sides trimmed and either side allowed to be
        /// "*". A filter is satisfied when any alarm matches both parts, and the event passes only
        /// when all filters are satisfied. For the filters "Flow|*" and "*|Spike", an event needs
        /// some alarm keyed Flow and some alarm of type Spike, not necessarily the same one. A
        /// "*|*" filter matches only an alarm whose key is itself "*" or whose type is itself "*".
        /// </summary>
        bool EventFilter(string xml, List<string> filtersList)
        {
            string key;
            string alarmtypekey = "";
            string[] strParams;
            bool[] _FilterChecked;
            int i = 0;

            try
            {
                // An empty list accepts the event without parsing its XML.
                if (filtersList.Count == 0) return true;
                _FilterChecked = new bool[filtersList.Count];
                XmlDocument x = new XmlDocument();

               
                
                x.LoadXml(xml);
                foreach (XmlNode node in x.SelectNodes("EventDetails/Alarm"))
                {
                  

                    XmlNode alarm = node.SelectSingleNode("Key");
                    key = alarm.InnerText;

                   
                    alarm = node.SelectSingleNode("AlarmTypeKey");
                    alarmtypekey = alarm.InnerText;

                    i = 0;
                    foreach (string filter in filtersList)
                    {
                        // A filter without "|" makes strParams[1] throw, and the catch below then
                        // accepts the event.
                        strParams = filter.Split('|');


                        if (strParams[0].ToString().Trim().Equals(key) && strParams[1].ToString().Trim().Equals(alarmtypekey))
                            _FilterChecked[i] = true;

                        if (strParams[0].ToString().Trim().Equals("*") && strParams[1].ToString().Trim().Equals(alarmtypekey))
                            _FilterChecked[i] = true;

                        if (strParams[0].ToString().Trim().Equals(key) && strParams[1].ToString().Trim().Equals("*"))
                            _FilterChecked[i] = true;
                        i++;
                    }

               
                }
                for (int j = 0; j < _FilterChecked.Length; j++)
                {
                    if (_FilterChecked[j] == false) return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name,
                                   MethodBase.GetCurrentMethod().Name, (int)Definitions.eLogType.CRITICAL, Thread.CurrentThread.Name);
                // Any failure, including unparsable XML, lets the event through rather than
                // dropping it.
                return true;

            }
        }

   

        /// <summary>
        /// Writes the document start, title, site and server, generation time and date range
        /// straight to the open writer, so htmlfile must already exist; the body and closing tags
        /// are left for RunReport.
        /// </summary>
        private bool writePageHeader(DateTime fromDate, DateTime toDate)
        {
            try
            {
                htmlfile.WriteLine("<!DOCTYPE html>");
                htmlfile.WriteLine("<html>");
                htmlfile.WriteLine("<head>");
                htmlfile.WriteLine("<title>  Report 4 : EDS - Events History</title>");
                htmlfile.WriteLine("</head>");
                htmlfile.WriteLine("<body>");
                htmlfile.WriteLine("<h1> Report 4 : EDS - Events History</h1>");
                htmlfile.WriteLine("<h4>Site:" + ModelName + "     [ Server:" + owner.myDBManager.ServerName + "]</h4>");
                htmlfile.WriteLine("<h4>Report date:" + System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");

                // A from date in 1950 or earlier, such as DateTime.MinValue, is taken to mean no
                // lower bound and prints "All history".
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
               
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name,
                                     MethodBase.GetCurrentMethod().Name, (int)Definitions.eLogType.CRITICAL, Thread.CurrentThread.Name);
                return false;
            }
        }


        private void writeTableHeader()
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
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name,
                                     MethodBase.GetCurrentMethod().Name, (int)Definitions.eLogType.CRITICAL, Thread.CurrentThread.Name);
            }
        }


        /// <summary>
        /// Returns the opening of the per-event timing table with eight headers, ending in an open
        /// row that the caller's cells complete. An exception yields "" instead of failing the
        /// report.
        /// </summary>
        private string getEventHeader()
        {
            string _s = "";
            try
            {
                _s = _s + "<table border='1'  BORDERCOLOR=GRAY>";
                _s = _s + "<tr>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Pending</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Trigger</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Close</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Delay(Min)</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Length(Min)</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Quality Start Time</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Quality End Time</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Quality total time</th>";
                _s = _s + "<tr>";
                return _s;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name,
                                     MethodBase.GetCurrentMethod().Name, (int)Definitions.eLogType.CRITICAL, Thread.CurrentThread.Name);
                return "";
            }
        }


        /// <summary>
        /// Returns four headers matching the four cells RunReport writes: user classification,
        /// group classification with its enum name, classification date, and a "*" placeholder.
        /// </summary>
        private string getEventClassification()
        {
            string _s = "";
            try
            {
                _s = _s + "<table border='1'  BORDERCOLOR=GRAY>";
                _s = _s + "<tr>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>User classification</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Sub classification</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Classification Date</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>System classification(Min)</th>";
                _s = _s + "<tr>";

                return _s;
            }
            catch (Exception ex)
            {
              
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name,
                                     MethodBase.GetCurrentMethod().Name, (int)Definitions.eLogType.CRITICAL, Thread.CurrentThread.Name);
                return "";
            }
        }
        /// <summary>
        /// The alarm table is left open; RunReport adds one row per Alarm and closes the table
        /// after the loop.
        /// </summary>
        private string getDetectorsDetails()
        {
            string _s = "";
            try
            {
                _s = _s + "<table border='1'  BORDERCOLOR=GRAY>";
                _s = _s + "<tr>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Detector type</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Detector key</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Start time</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Trigger time</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>End time</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Minimum</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Maximum</th>";
                _s = _s + "<th bgcolor='#EEEEEE' style='width: 30%;'>Details</th>";
                _s = _s + "</tr>";

                return _s;
            }
            catch (Exception ex)
            {
           
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name,
                                     MethodBase.GetCurrentMethod().Name, (int)Definitions.eLogType.CRITICAL, Thread.CurrentThread.Name);
                return "";
            }
        }
        /// <summary>
        /// Returns through minDate and maxDate the earliest and latest PendingTimeStamp strictly
        /// inside the range. It counts only status 4 events whose EventDetails is over 5 bytes, a
        /// narrower set than the statuses 4 to 7 that getDataReader lists. It takes and frees its
        /// own connection, and returns false if no connection is free or the query fails.
        /// </summary>
        bool getMinMaxDates(DateTime fromDate, DateTime toDate, ref DateTime minDate, ref DateTime maxDate)
        {
            string cmd = "";
            SqlDataReader drr = null;
            try
            {
                cmd = "Select Min(PendingTimeStamp) as MinDate, Max(PendingTimeStamp) as MaxDate from [dbo].[ModelEvents] with(nolock) where Eventstatus = 4 ";
                // InvariantCulture keeps "/" as the date separator; in a custom format, "/"
                // otherwise becomes the current culture's separator, and the SQL literal would
                // change with regional settings.
                cmd = cmd + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                cmd = cmd + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                cmd = cmd + " and EventDetails is not null ";
                cmd = cmd + " and DATALENGTH(EventDetails) > 5";

                connidx = owner.myDBManager.GetFreeDBConn("getMinMaxDates", ModelName);

             
                if (connidx == -1)
                {
                    return false;
                }


                 if (!owner.myDBManager.GetDataReader(cmd, connidx, ref drr))
                 {
                     owner.myDBManager.FreeDBConn(connidx);
                     return false;
                 }

                // When no rows match, MIN and MAX return NULL, and the caller falls back to the
                // requested range.
                drr.Read();
                if (drr["MinDate"] == DBNull.Value || drr["MaxDate"] == DBNull.Value)
                {
                    drr.Close();
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }
                minDate = (DateTime)drr["MinDate"];
                maxDate = (DateTime)drr["MaxDate"];


                drr.Close();
                owner.myDBManager.FreeDBConn(connidx);
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name,
                                     MethodBase.GetCurrentMethod().Name, (int)Definitions.eLogType.CRITICAL, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Builds the event query and leaves its open reader in dr. conIdx is set only after the
        /// reader exists, so a false return means the caller holds no connection to free.
        /// </summary>
        bool getDataReader(DateTime fromDate, DateTime toDate, int fromTimeSpan, int toTimeSpan, ref int conIdx ,string userClassification,string groups)
        {
            string cmd = "";
            try
            {
                conIdx = -1;
                // The range bounds are exclusive and the duration bounds inclusive. With
                // fromTimeSpan 5 and toTimeSpan 60, an event pending at 10:00 and closed at 10:30
                // is kept, while one closed at 11:01 counts as 61 minutes and is dropped.
                cmd = "Select * from [dbo].[ModelEvents] with(nolock) where (Eventstatus = 4 OR Eventstatus = 5 OR Eventstatus = 6 OR Eventstatus = 7)";
                cmd = cmd + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                cmd = cmd + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

                cmd = cmd + " and DateDiff(mi,PendingTimeStamp, CloseTimeStamp) >=" + fromTimeSpan.ToString();
                cmd = cmd + " and DateDiff(mi,PendingTimeStamp, CloseTimeStamp) <=" + toTimeSpan.ToString();
                cmd = cmd + " and EventDetails is not null ";
                cmd = cmd + " and DATALENGTH(EventDetails) > 5 ";

  
             
                // An empty string adds no clause. Otherwise the text goes into the SQL as written
                // once IsNumberList accepts it, and since only characters are checked, the caller
                // must supply the parentheses, as in "(1,2)".
                if (!userClassification.Equals(""))
                {
                    if (!IsNumberList(userClassification))
                    {
                        return false;
                    }
                    cmd = cmd + " and UserClassification In " + userClassification;
                }
                if (!groups.Equals(""))
                {
                    if (!IsNumberList(groups))
                    {
                        return false;
                    }
                    cmd = cmd + " and EventGroupClassification In " + groups;
                }

              
                connidx = owner.myDBManager.GetFreeDBConn("getDataReader", ModelName);

               
                if (connidx == -1)
                {
                    return false;
                }

                if (!owner.myDBManager.GetDataReader(cmd, connidx, ref dr))
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }
                conIdx = connidx;


               
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name,
                                     MethodBase.GetCurrentMethod().Name, (int)Definitions.eLogType.CRITICAL, Thread.CurrentThread.Name);
                return false;
            }
        }

        // Accepts only a list such as "(1,2,3)" so it can be placed into the query safely
        private bool IsNumberList(string list)
        {
            // A null list fails and an empty one passes, though the caller skips empty strings
            // before calling.
            if (list == null) return false;
            foreach (char ch in list)
            {
                if (!(ch >= '0' && ch <= '9') && ch != ',' && ch != '(' && ch != ')' && ch != ' ')
                    return false;
            }
            return true;
        }
    }
}
