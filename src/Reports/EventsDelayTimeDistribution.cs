/*
 * Produces an HTML report of how long alarms last, per alarm type and detector key, for one model
 * database, and then opens it in a display form. RunReport first calls getDetectorDetailedResults,
 * which reads events with status 4, 6 or 7 in the date range. It parses the Alarm elements in each
 * event's EventDetails XML and fills two shared structures: a list of delay minutes per
 * (AlarmTypeKey, Key) pair, and a 72-bucket histogram of 5-minute bins. RunReport then writes the
 * header, one percentile row per pair and, through displayHistogram, the histogram table before
 * closing the file. Database connections are borrowed from the owner's DB manager by index and
 * returned on each path.
 */
using DSA;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace DetectorThinClient.Reports
{

    public class EventsDElayTimeDistribution
    {
        Program owner;
        string htmlfileName, ModelName;
        StreamWriter htmlfile;
        /// <summary>
        /// One entry per distinct (AlarmTypeKey, Key) pair, holding every delay in whole minutes;
        /// entry 0 is created empty and its Delays stays null.
        /// </summary>
        Definitions.AlarmDelayTimeStatistics[] alarmDelayTimeStatistics;
        /// <summary>
        /// Index i counts delays from i*5 up to i*5+4 minutes; index 71 also takes everything
        /// longer.
        /// </summary>
        Definitions.AlarmDelayTimeHistogram[] alarmDelayTimeHistogram;
        /// <summary>
        /// Connection index borrowed from the DB manager, or -1 when none is held; used by
        /// getMinMaxDates.
        /// </summary>
        int connidx = -1;
        /// <summary>
        /// The histogram is allocated only here, so one instance keeps adding counts across
        /// RunReport calls, while the statistics list is recreated by each query.
        /// </summary>
        public EventsDElayTimeDistribution(Program obj, string filename, string Modeln)
        {
            try
            {
                owner = obj;
                htmlfileName = filename;
                initHistogram();
                ModelName = Modeln;
            }
            catch (Exception Ex)
            {
                owner.myLogManager.AddLine2LogFile(Ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        public void initHistogram()
        {
            try
            {
                // 72 columns of 5 minutes from 0 minutes till 6 hours (360 minutes), last column more than 6 hours
                alarmDelayTimeHistogram = new Definitions.AlarmDelayTimeHistogram[72];
            }
            catch (Exception Ex)
            {
                owner.myLogManager.AddLine2LogFile(Ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Returns true after the file is written and shown; any exception is logged and gives
        /// false.
        /// </summary>
        public bool RunReport(DateTime fromDate, DateTime toDate, List<string> DetectorsTypeList, string userClassification, string groups)
        {
            DateTime minDate = default(DateTime);
            DateTime maxDate = default(DateTime);
            try
            {               
                getDetectorDetailedResults(fromDate, toDate,  userClassification, groups);
                // Creates the file at htmlfileName, or overwrites it if it exists.
                htmlfile = new StreamWriter(htmlfileName);
                // The header shows the first and last matching event times when the database has
                // any, and otherwise falls back to the requested range.
                if (getMinMaxDates(fromDate, toDate, ref minDate, ref maxDate))
                {
                    writeHeader(minDate, maxDate);
                }
                else
                {
                    writeHeader(fromDate, toDate);
                }
                writeTableHeader();
                int percentile;
                string res;
                TimeSpan ts;
                for (int alarmIndex = 0; alarmIndex < alarmDelayTimeStatistics.Length; alarmIndex++)
                {
                    // Skips entry 0, whose Delays is never set, and any other pair without delays.
                    if(alarmDelayTimeStatistics[alarmIndex].Delays != null)
                    {
                        // Ascending order lets each percentile be read directly by index.
                        Array.Sort(alarmDelayTimeStatistics[alarmIndex].Delays);

                        res = "<tr>";
                        res = res + "<td align='left'>" + alarmDelayTimeStatistics[alarmIndex].AlarmTypeKey + "</td>";
                        res = res + "<td align='left'>" + alarmDelayTimeStatistics[alarmIndex].Key + "</td>";

                        res = res + "<td align='center'>" + alarmDelayTimeStatistics[alarmIndex].Delays.Length.ToString("###,###") + "</td>";

                        // Percentile p takes index floor(p * n) of the sorted delays. Example:
                        // with n = 10 the median is element 5, 60% is element 6, and 90%, 95%,
                        // 99%, 99.5% and 99.9% all land on element 9, the maximum.
                        percentile = (int)(0.5 * alarmDelayTimeStatistics[alarmIndex].Delays.Length);
                        // Delays are in minutes; the TimeSpan turns them into Days.Hours:Minutes,
                        // so 1500 minutes prints as 01.01:00.
                        ts = new TimeSpan(0, alarmDelayTimeStatistics[alarmIndex].Delays[percentile], 0);
                        res = res + "<td align='right'>" + ts.Days.ToString("00") + "." + ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + "</td>";
                        percentile = (int)(0.6 * alarmDelayTimeStatistics[alarmIndex].Delays.Length);
                        ts = new TimeSpan(0, alarmDelayTimeStatistics[alarmIndex].Delays[percentile], 0);
                        res = res + "<td align='right'>" + ts.Days.ToString("00") + "." + ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + "</td>";
                        percentile = (int)(0.7 * alarmDelayTimeStatistics[alarmIndex].Delays.Length);
                        ts = new TimeSpan(0, alarmDelayTimeStatistics[alarmIndex].Delays[percentile], 0);
                        res = res + "<td align='right'>" + ts.Days.ToString("00") + "." + ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + "</td>";
                        percentile = (int)(0.8 * alarmDelayTimeStatistics[alarmIndex].Delays.Length);
                        ts = new TimeSpan(0, alarmDelayTimeStatistics[alarmIndex].Delays[percentile], 0);
                        res = res + "<td align='right'>" + ts.Days.ToString("00") + "." + ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + "</td>";
                        percentile = (int)(0.90 * alarmDelayTimeStatistics[alarmIndex].Delays.Length);
                        ts = new TimeSpan(0, alarmDelayTimeStatistics[alarmIndex].Delays[percentile], 0);
                        res = res + "<td align='right'>" + ts.Days.ToString("00") + "." + ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + "</td>";
                        percentile = (int)(0.95 * alarmDelayTimeStatistics[alarmIndex].Delays.Length);
                        ts = new TimeSpan(0, alarmDelayTimeStatistics[alarmIndex].Delays[percentile], 0);
                        res = res + "<td align='right'>" + ts.Days.ToString("00") + "." + ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + "</td>";
                        percentile = (int)(0.99 * alarmDelayTimeStatistics[alarmIndex].Delays.Length);
                        ts = new TimeSpan(0, alarmDelayTimeStatistics[alarmIndex].Delays[percentile], 0);
                        res = res + "<td align='right'>" + ts.Days.ToString("00") + "." + ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + "</td>";
                        percentile = (int)(0.995 * alarmDelayTimeStatistics[alarmIndex].Delays.Length);
                        ts = new TimeSpan(0, alarmDelayTimeStatistics[alarmIndex].Delays[percentile], 0);
                        res = res + "<td align='right'>" + ts.Days.ToString("00") + "." + ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + "</td>";
                        percentile = (int)(0.999 * alarmDelayTimeStatistics[alarmIndex].Delays.Length);
                        ts = new TimeSpan(0, alarmDelayTimeStatistics[alarmIndex].Delays[percentile], 0);
                        res = res + "<td align='right'>" + ts.Days.ToString("00") + "." + ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + "</td>";

                        // After sorting, the last element is the largest delay.
                        percentile = alarmDelayTimeStatistics[alarmIndex].Delays.Length - 1;
                        ts = new TimeSpan(0, alarmDelayTimeStatistics[alarmIndex].Delays[percentile], 0);
                        res = res + "<td align='right'>" + ts.Days.ToString("00") + "." + ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + "</td>";
                        res += "</tr>";
                        // Each row is flushed as soon as it is written.
                        htmlfile.WriteLine(res);
                        htmlfile.Flush();
                    }
                }
                htmlfile.WriteLine("</table>");
                // The histogram goes after the detector table but before the body is closed.
                displayHistogram();
                htmlfile.WriteLine("</body>");
                htmlfile.WriteLine("</html>");
                htmlfile.Flush();
                htmlfile.Close();
                // The form is given the file only after it has been fully written and closed.
                frmXMLDisplay dm = new frmXMLDisplay(htmlfileName, true, owner);
                dm.Show();
                dm.Text = htmlfileName;
                dm.StartPosition = FormStartPosition.CenterScreen;
                dm.BringToFront();
                
              
                return true;
            }
            catch (Exception Ex)
            {
                owner.myLogManager.AddLine2LogFile(Ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Finds the earliest and latest PendingTimeStamp among status-4 events strictly inside the
        /// range whose EventDetails is longer than 5 bytes. Returns false, leaving minDate and
        /// maxDate untouched, when no connection is free, the query fails or no row matches; the
        /// borrowed connection is returned on every path.
        /// </summary>
        private bool getMinMaxDates(DateTime fromDate, DateTime toDate, ref DateTime minDate, ref DateTime maxDate)
        {
            string sqlcmd = "";
            System.Data.SqlClient.SqlDataReader dr = null;
            try
            {
                sqlcmd = "Select Min(PendingTimeStamp) as MinDate, Max(PendingTimeStamp) as MaxDate from [dbo].[ModelEvents] with(nolock) where Eventstatus = 4 ";
                sqlcmd = sqlcmd + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                sqlcmd = sqlcmd + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                sqlcmd = sqlcmd + " and EventDetails is not null ";
                sqlcmd = sqlcmd + " and DATALENGTH(EventDetails) > 5 ";
                connidx = owner.myDBManager.GetFreeDBConn("getMinMaxDates", ModelName);
                if (connidx == -1)
                {
                    return false;
                }
                if (!owner.myDBManager.GetDataReader(sqlcmd, connidx, ref dr))
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }
                // MIN and MAX over no matching rows still return one row of NULLs, so both columns
                // are checked as well as the read.
                if (!dr.Read() || dr["MinDate"] == DBNull.Value || dr["MaxDate"] == DBNull.Value)
                {
                    dr.Close();
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }
                minDate = (DateTime)dr["MinDate"];
                maxDate = (DateTime)dr["MaxDate"];
                dr.Close();
                owner.myDBManager.FreeDBConn(connidx);
                return true;
            }
            catch (Exception Ex)
            {
                owner.myLogManager.AddLine2LogFile(Ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                if (dr != null)
                {
                    dr.Close();
                }
                if (connidx != -1)
                {
                    owner.myDBManager.FreeDBConn(connidx);
                }
                return false;
            }
        }
        /// <summary>
        /// Reads every event with status 4, 6 or 7 strictly inside the range and turns each Alarm
        /// element of its EventDetails XML into one delay sample. userClassification and groups are
        /// appended after "In" exactly as given, so a non-empty value must be a full parenthesized
        /// SQL list such as (1,2). Returns false if no connection is free, the query fails or a row
        /// throws; in the last case the samples gathered so far stay in both fields.
        /// </summary>
        private bool getDetectorDetailedResults(DateTime fromDate, DateTime toDate, string userClassification, string groups)
        {
            string    sqlcmd = "";
            System.Data.SqlClient.SqlDataReader dr = null;
            int connidx = -1;
            string xmldetails;
            XmlDocument xmlDeatails = new XmlDocument();
            // Recreated here so the statistics reflect only this query; it starts with one empty
            // leading slot.
            alarmDelayTimeStatistics = new Definitions.AlarmDelayTimeStatistics[1];
            string al = "";

            string detectorKey = "";
            // Declared outside the row loop, so an Alarm element that lacks one of these children
            // reuses the value from the previous alarm.
            DateTime startTimeStamp = default(DateTime), endTimeStamp = default(DateTime);
            TimeSpan timeSpend;
            bool found;
            int timeIndex=0;
            string strKeyPair="";
            int count = 0;
            try
            {
                sqlcmd = "Select * from [dbo].[ModelEvents] with(nolock) where (Eventstatus = 4 or Eventstatus = 6 or Eventstatus = 7 )";
                sqlcmd = sqlcmd + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                sqlcmd = sqlcmd + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";

                if (!userClassification.Equals(""))
                {
                    sqlcmd = sqlcmd + " and UserClassification In " +userClassification;
                }
                if(!groups.Equals(""))
                {
                    sqlcmd = sqlcmd + " and EventGroupClassification In " + groups;
                }
                connidx = owner.myDBManager.GetFreeDBConn("getDetectorResults", ModelName);
                if (connidx == -1)
                {
                    return false;
                }
                if (!owner.myDBManager.GetDataReader(sqlcmd, connidx, ref dr))
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }
                while (dr.Read())
                {
                    string id = ((Int32)dr["Id"]).ToString();
                    if (dr["EventDetails"] != DBNull.Value)
                    {
                        xmldetails = (string)dr["EventDetails"];
                        if (!xmldetails.Equals(""))
                        {
                            // The same XmlDocument is reloaded for each row.
                            xmlDeatails.LoadXml(xmldetails);
                            foreach (XmlNode detail in xmlDeatails.SelectNodes("EventDetails/Alarm"))
                            {
                                foreach (XmlNode att in detail.ChildNodes)
                                {
                                    if (att.Name.Equals("AlarmTypeKey"))
                                    {
                                        al = att.InnerText.Trim();
                                    }
                                    if (att.Name.Equals("Key"))
                                    {
                                        detectorKey = att.InnerText.Trim();
                                    }
                                    if (att.Name.Equals("StartTimeStamp"))
                                    {
                                        startTimeStamp = DateTime.Parse(att.InnerText.Trim());
                                    }
                                    if (att.Name.Equals("EndTimeStamp"))
                                    {
                                        endTimeStamp = DateTime.Parse(att.InnerText.Trim());
                                    }
                                }
                                if (detectorKey.Equals("CL") && al.Equals("ROC"))
                                {
                                    Console.WriteLine("Stop");
                                }
                                // End minus start, converted below to whole minutes by truncating
                                // toward zero, so 4 min 59 s counts as 4.
                                timeSpend = endTimeStamp - startTimeStamp;
                                found = false;
                                // Linear search for the pair, so the cost grows with the number of
                                // distinct pairs.
                                for (int i = 0; i < alarmDelayTimeStatistics.Length; i++)
                                {
                                    if (alarmDelayTimeStatistics[i].AlarmTypeKey != null
                                        && alarmDelayTimeStatistics[i].Key != null
                                        && alarmDelayTimeStatistics[i].AlarmTypeKey.Equals(al)
                                        && alarmDelayTimeStatistics[i].Key.Equals(detectorKey))
                                    {
                                        Array.Resize(ref alarmDelayTimeStatistics[i].Delays, alarmDelayTimeStatistics[i].Delays.Length + 1);
                                        alarmDelayTimeStatistics[i].Delays[alarmDelayTimeStatistics[i].Delays.Length - 1] = (int)(timeSpend.TotalMinutes);
                                        found = true;
                                    }
                                }
                                if (!found) // Create new
                                {
                                    // A new pair is appended at the end with a one-element Delays
                                    // array holding this sample.
                                    Array.Resize(ref alarmDelayTimeStatistics, alarmDelayTimeStatistics.Length + 1);
                                    alarmDelayTimeStatistics[alarmDelayTimeStatistics.Length - 1].AlarmTypeKey = al;
                                    alarmDelayTimeStatistics[alarmDelayTimeStatistics.Length - 1].Key = detectorKey;
                                    alarmDelayTimeStatistics[alarmDelayTimeStatistics.Length - 1].Delays = new int[1];
                                    alarmDelayTimeStatistics[alarmDelayTimeStatistics.Length - 1].Delays[alarmDelayTimeStatistics[alarmDelayTimeStatistics.Length - 1].Delays.Length - 1] = (int)(timeSpend.TotalMinutes);
                                }
                                
                                // Example: 37 minutes gives bucket 7 (35-40), 500 minutes gives
                                // 100 and is clamped to 71, and a negative delay from an end
                                // before the start is clamped to 0.
                                timeIndex = (int)timeSpend.TotalMinutes / 5;
                                if (timeIndex < 0)
                                {
                                    timeIndex = 0;
                                }
                                if (timeIndex > 71)
                                {
                                    timeIndex = 71;
                                }
                                alarmDelayTimeHistogram[timeIndex].Count++;
                                // Uses the same pair identity as the statistics list, joined with
                                // "|", so details are counted per type and key inside each bucket.
                                strKeyPair = al + "|" + detectorKey;
                                if (alarmDelayTimeHistogram[timeIndex].DetectorsDeails == null)
                                {
                                    alarmDelayTimeHistogram[timeIndex].DetectorsDeails = new SortedList<string, int>();
                                    Console.WriteLine("1");
                                    alarmDelayTimeHistogram[timeIndex].DetectorsDeails.Add(strKeyPair, 1);
                                }
                                else if (!alarmDelayTimeHistogram[timeIndex].DetectorsDeails.ContainsKey(strKeyPair))
                                {
                                    Console.WriteLine("4");
                                    alarmDelayTimeHistogram[timeIndex].DetectorsDeails.Add(strKeyPair, 1);
                                }
                                else // Key found
                                {
                                    Console.WriteLine("2");
                                    alarmDelayTimeHistogram[timeIndex].DetectorsDeails.TryGetValue(strKeyPair, out count);
                                    count++;
                                    Console.WriteLine("3");
                                    // The entry is removed and added again so that it stores the
                                    // incremented count.
                                    alarmDelayTimeHistogram[timeIndex].DetectorsDeails.Remove(strKeyPair);
                                    alarmDelayTimeHistogram[timeIndex].DetectorsDeails.Add(strKeyPair, count);
                                }
                            }
                        }
                    }
                }
                owner.myDBManager.FreeDBConn(connidx);
                return true;
            }
            catch (Exception Ex)
            {
                owner.myLogManager.AddLine2LogFile(Ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                if (dr != null)
                {
                    dr.Close();
                }
                if (connidx != -1)
                {
                    owner.myDBManager.FreeDBConn(connidx);
                }
                return false;
            }
        }
        /// <summary>
        /// Writes the document head and opens the body; a fromDate in or before 1950 prints "All
        /// history" instead of the range.
        /// </summary>
        private bool writeHeader(DateTime fromDate, DateTime toDate)
        {
            try
            {
                htmlfile.WriteLine("<!DOCTYPE html>");
                htmlfile.WriteLine("<html>");
                htmlfile.WriteLine("<head>");
                htmlfile.WriteLine("<title>  Report 3 : EDS - Model Detectors time delay distribution</title>");
                htmlfile.WriteLine("</head>");
                htmlfile.WriteLine("<body>");
                htmlfile.WriteLine("<h1>Report 3 : EDS - Model Detectors time delay distribution</h1>");
                htmlfile.WriteLine("<h4>Site:" + ModelName + "     [ Server:" + owner.myDBManager.ServerName + "]</h4>");
                htmlfile.WriteLine("<h4>Report date:" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                if(fromDate.Year > 1950)
                   htmlfile.WriteLine("<h4>From date:" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "     to date:" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                else
                    htmlfile.WriteLine("<h4>All history</h4>");
                htmlfile.WriteLine("Columns 4-10 give the amount of delay time needed (Day.Hour:Minutes) to eliminate the selected % of alerts <br>");
                return true;
            }
            catch (Exception Ex)
            {
                owner.myLogManager.AddLine2LogFile(Ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// The 13 header cells follow the order of the cells built for each row in RunReport, so
        /// adding a percentile needs a change in both places.
        /// </summary>
        private void writeTableHeader()
        {
            string tableheader;
            try
            {
                tableheader = "<table border='1'  BORDERCOLOR=GRAY>";
                tableheader += "<tr>";
                tableheader += "<th bgcolor='#EEEEEE' style='width: 30%;'>Detector</th>";
                tableheader += "<th bgcolor='#EEEEEE' style='width: 5%;'>Key</th>";
                tableheader += "<th bgcolor='#EEEEEE' style='width: 5%;'>Count</th>";

                tableheader += "<th bgcolor='#EEEEEE' style='width: 5%;'>Median</th>";
                tableheader += "<th bgcolor='#EEEEEE' style='width: 5%;'>60%</th>";
                tableheader += "<th bgcolor='#EEEEEE' style='width: 5%;'>70%</th>";
                tableheader += "<th bgcolor='#EEEEEE' style='width: 5%;'>80%</th>";

                tableheader += "<th bgcolor='#EEEEEE' style='width: 5%;'>90%</th>";
                tableheader += "<th bgcolor='#EEEEEE' style='width: 5%;'>95%</th>";
                tableheader += "<th bgcolor='#EEEEEE' style='width: 5%;'>99%</th>";
                tableheader += "<th bgcolor='#EEEEEE' style='width: 5%;'>99.5%</th>";
                tableheader += "<th bgcolor='#EEEEEE' style='width: 5%;'>99.9%</th>";
                tableheader += "<th bgcolor='#EEEEEE' style='width: 5%;'>Max</th>";
                tableheader += "</tr>";
                htmlfile.WriteLine(tableheader);
                htmlfile.Flush();
            }
            catch (Exception Ex)
            {
                owner.myLogManager.AddLine2LogFile(Ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Builds the whole histogram table as one string and writes it once. Each row is labelled
        /// with its bucket's minute range, so index 7 shows 35-40, and lists
        /// "AlarmTypeKey|Key(count)" entries in the sorted key order of that bucket's list. Buckets
        /// with no samples show a count of 0 and an empty details cell.
        /// </summary>
        private void displayHistogram()
        {
            try
            {
                htmlfile.WriteLine("<h4>Detectors histogram by time and type</h4>");
                string tableheader;
                tableheader = "<table border='1'  BORDERCOLOR=GRAY>";
                tableheader += "<tr>";
                tableheader += "<th bgcolor='#EEEEEE' style='width: 10%;'>Time(min)</th>";
                tableheader += "<th bgcolor='#EEEEEE' style='width: 5%;'>Count</th>";
                tableheader += "<th bgcolor='#EEEEEE' style='width: 80%;'>Details</th>";
                tableheader += "</tr>";
                for (int destIndex = 0; destIndex < alarmDelayTimeHistogram.Length; destIndex++)
                {
                    tableheader += "<tr>";
                    tableheader += "<td>";
                    tableheader = tableheader + (destIndex*5).ToString() + "-" + ((destIndex+1)*5).ToString();
                    tableheader += "</td>";
                    tableheader += "<td>";
                    tableheader += alarmDelayTimeHistogram[destIndex].Count.ToString();
                    tableheader += "</td>";
                    if (alarmDelayTimeHistogram[destIndex].DetectorsDeails != null)
                    {
                        tableheader += "<td>";
                        foreach(KeyValuePair<string, int> item in alarmDelayTimeHistogram[destIndex].DetectorsDeails)
                        {
                            tableheader = tableheader + item.Key + "("+ item.Value.ToString()+ ") ";
                        }
                        tableheader += "</td>";
                    }
                    else
                    {
                        tableheader += "<td></td>";
                    }
                    tableheader += "</tr>";
                }
                tableheader += "</table>";
                htmlfile.WriteLine(tableheader);
                htmlfile.Flush();
            }
            catch (Exception Ex)
            {
                owner.myLogManager.AddLine2LogFile(Ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
    }
}
