/*
 * Builds an HTML report of how long alarms stay raised, per alarm type and key, for one model's
 * events in a date range. RunReport drives it: getDetectorDetailedResults reads ModelEvents rows,
 * parses each row's EventDetails XML and fills two shared arrays, a per-pair list of delays in
 * minutes and a 72-bin histogram of 5-minute bins. getMinMaxDates then picks the dates shown in
 * the header, and the write methods emit the page through the htmlfile field in a fixed order:
 * header, statistics table, histogram. Database access borrows a connection index from the owner's
 * DB manager, and each query method must hand it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Xml;
using System.Collections;
using System.Runtime.InteropServices;
using System.Globalization;

namespace DetectorThinClient
{
    public class EventsDElayTimeDistribution
    {
        /// <summary>
        /// Supplies the DB manager for queries, the log manager for errors and the server name
        /// printed in the header.
        /// </summary>
        private Program owner;
        private string htmlfileName;
        private string ModelName;
        private int ModelIndex;
        /// <summary>
        /// Connection index held by getMinMaxDates while its query runs; -1 means none is held, so
        /// the catch block frees only a real index.
        /// </summary>
        private int connidx = -1;
        /// <summary>
        /// Opened in RunReport and written by writeHeader, writeTableHeader and displayHistogram,
        /// so those methods need it open before they are called.
        /// </summary>
        private StreamWriter htmlfile;
        /// <summary>
        /// One entry per distinct AlarmTypeKey/Key pair, each with its delays in whole minutes.
        /// Element 0 is created empty and keeps null keys and null Delays, so the matching loop and
        /// the report loop both skip it.
        /// </summary>
        private Definitions.AlarmDelayTimeStatistics[] alarmDelayTimeStatistics;
        /// <summary>
        /// 72 bins of 5 minutes each, covering 0 to 360 minutes. Each bin keeps a total count and a
        /// per-pair count.
        /// </summary>
        private Definitions.AlarmDelayTimeHistogram[] alarmDelayTimeHistogram;

        /// <summary>
        /// Stores the report settings and creates an empty histogram. No database work happens
        /// until RunReport.
        /// </summary>
        public EventsDElayTimeDistribution(Program obj, string filename, string ModelN, int modelIndx)
        {
            try
            {
                owner = obj;
                ModelName = ModelN;
                ModelIndex = modelIndx;
                htmlfileName = filename;
                initHistogram();
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Replaces the histogram with 72 fresh bins. Only the constructor calls it here, so a
        /// caller reusing this instance for a second RunReport must call it first, or the new
        /// counts add to the old ones. The statistics array, by contrast, is rebuilt on every run.
        /// </summary>
        public void initHistogram()
        {
            try
            {
                alarmDelayTimeHistogram = new Definitions.AlarmDelayTimeHistogram[72];
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Returns true once the page is written and the viewer form is shown. Any exception is
        /// logged and gives false. DetectorsTypeList is not read here.
        /// </summary>
        public bool RunReport(DateTime fromDate, DateTime toDate, List<string> DetectorsTypeList, string userClassification, string groups)
        {
            int i;
            string html;
            TimeSpan span;
            DateTime minDate = new DateTime();
            DateTime maxDate = new DateTime();
            try
            {

                // Must run before the file is written, because it fills both arrays that the table
                // and histogram read. Its result is not checked, so the page shows whatever it
                // collected.
                getDetectorDetailedResults(fromDate, toDate, userClassification, groups);

                htmlfile = new System.IO.StreamWriter(htmlfileName);

                // Header dates fall back to the requested range when the min/max query fails, for
                // example when no row matches and MIN returns NULL.
                if (getMinMaxDates(fromDate, toDate, ref minDate, ref maxDate))
                {
                    writeHeader(minDate, maxDate);
                }
                else
                {
                    writeHeader(fromDate, toDate);
                }

                writeTableHeader();

                for (int j = 0; j < alarmDelayTimeStatistics.Length; j++)
                {
                    // Skips the placeholder entry 0, whose Delays stays null. Every other entry
                    // has at least one delay, so the indexing below stays in range.
                    if (alarmDelayTimeStatistics[j].Delays != null)
                    {

                        // Sorts the delays ascending in place, so a fraction of the length picks a
                        // percentile. This order is required for every column below.
                        Array.Sort(alarmDelayTimeStatistics[j].Delays);
                        html ="<tr>";
                        html = html + "<td align='left'>" + alarmDelayTimeStatistics[j].AlarmTypeKey + "</td>";
                        html = html + "<td align='left'>" + alarmDelayTimeStatistics[j].Key + "</td>";
                        html = html + "<td align='center'>" + alarmDelayTimeStatistics[j].Delays.Length.ToString("###,###") + "</td>";
                        // Index is the fraction times the count, truncated. With 10 delays: 0.5
                        // gives index 5, the sixth smallest, and 0.95 and above give 9, the
                        // largest. With one delay, every column shows that one value. Because each
                        // fraction is below 1, the index stays below Length.
                        i = (int)(0.5 * alarmDelayTimeStatistics[j].Delays.Length);
                        // The delay goes in as minutes and is normalised into days, hours and
                        // minutes. For example, 1505 minutes gives 1 day 1 hour 5 minutes and
                        // prints as 01.01:05.
                        span = new TimeSpan(0, alarmDelayTimeStatistics[j].Delays[i], 0);
                        html = html + "<td align='right'>" + span.Days.ToString("00") + "." + span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + "</td>";
                        i = (int)(0.6 * alarmDelayTimeStatistics[j].Delays.Length);
                        span = new TimeSpan(0, alarmDelayTimeStatistics[j].Delays[i], 0);
                        html = html + "<td align='right'>" + span.Days.ToString("00") + "." + span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + "</td>";
                        i = (int)(0.7 * alarmDelayTimeStatistics[j].Delays.Length);
                        span = new TimeSpan(0, alarmDelayTimeStatistics[j].Delays[i], 0);
                        html = html + "<td align='right'>" + span.Days.ToString("00") + "." + span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + "</td>";
                        i = (int)(0.8 * alarmDelayTimeStatistics[j].Delays.Length);
                        span = new TimeSpan(0, alarmDelayTimeStatistics[j].Delays[i], 0);
                        html = html + "<td align='right'>" + span.Days.ToString("00") + "." + span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + "</td>";
                        i = (int)(0.9 * alarmDelayTimeStatistics[j].Delays.Length);
                        span = new TimeSpan(0, alarmDelayTimeStatistics[j].Delays[i], 0);
                        html = html + "<td align='right'>" + span.Days.ToString("00") + "." + span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + "</td>";
                        i = (int)(0.95 * alarmDelayTimeStatistics[j].Delays.Length);
                        span = new TimeSpan(0, alarmDelayTimeStatistics[j].Delays[i], 0);
                        html = html + "<td align='right'>" + span.Days.ToString("00") + "." + span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + "</td>";
                        i = (int)(0.99 * alarmDelayTimeStatistics[j].Delays.Length);
                        span = new TimeSpan(0, alarmDelayTimeStatistics[j].Delays[i], 0);
                        html = html + "<td align='right'>" + span.Days.ToString("00") + "." + span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + "</td>";
                        i = (int)(0.995 * alarmDelayTimeStatistics[j].Delays.Length);
                        span = new TimeSpan(0, alarmDelayTimeStatistics[j].Delays[i], 0);
                        html = html + "<td align='right'>" + span.Days.ToString("00") + "." + span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + "</td>";
                        i = (int)(0.999 * alarmDelayTimeStatistics[j].Delays.Length);
                        span = new TimeSpan(0, alarmDelayTimeStatistics[j].Delays[i], 0);
                        html = html + "<td align='right'>" + span.Days.ToString("00") + "." + span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + "</td>";
                        // The last column is the largest delay, the last element after sorting.
                        i = alarmDelayTimeStatistics[j].Delays.Length-1;
                        span = new TimeSpan(0, alarmDelayTimeStatistics[j].Delays[i], 0);
                        html = html + "<td align='right'>" + span.Days.ToString("00") + "." + span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + "</td>";
                        html = html + "</tr>";
                        htmlfile.WriteLine(html);
                        // Each row is flushed as soon as it is written.
                        htmlfile.Flush();

                        
                    }
                }

                // Closes the statistics table before the histogram table is appended.
                htmlfile.WriteLine("</table>");

                displayHistogram();
                htmlfile.WriteLine("</body>");
                htmlfile.WriteLine("</html>");
                htmlfile.Flush();
                // The file must be closed before the viewer form opens it by name.
                htmlfile.Close();

                // The form gets the file path and the owner, and its title is set to the path.
                Reports.frmXMLDisplay f = new Reports.frmXMLDisplay(htmlfileName, true, owner);
                f.Show();
                f.Text = htmlfileName;
                f.StartPosition = FormStartPosition.CenterScreen;
                f.BringToFront();

                return true;

            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }

        }
        /// <summary>
        /// Sets minDate and maxDate to the earliest and latest PendingTimeStamp among events with
        /// status 4 and non-trivial EventDetails in the open range. It filters on status 4 only,
        /// while the statistics query also takes 6 and 7. It returns false when no connection is
        /// free, the reader cannot be opened, or the read throws.
        /// </summary>
        private bool getMinMaxDates(DateTime fromDate, DateTime toDate, ref DateTime minDate, ref DateTime maxDate)
        {
            string sqlcmd = "";
            SqlDataReader dr = null;
            try
            {
                sqlcmd = "Select Min(PendingTimeStamp) as MinDate, Max(PendingTimeStamp) as MaxDate from [dbo].[ModelEvents] with(nolock) where Eventstatus = 4 ";
                // Dates use InvariantCulture so the '/' separators stay literal whatever the
                // machine's culture. Both bounds are exclusive.
                sqlcmd = sqlcmd + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                sqlcmd = sqlcmd + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

                sqlcmd = sqlcmd + " and EventDetails is not null ";
                // Rows whose EventDetails is five bytes or shorter are left out of the date range.
                sqlcmd = sqlcmd + " and DATALENGTH(EventDetails) > 5";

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

                // When no row matches, MIN and MAX return NULL. Casting DBNull to DateTime then
                // throws, so the catch frees the connection and returns false.
                dr.Read();
                minDate = (DateTime)dr["MinDate"];
                maxDate = (DateTime)dr["MaxDate"];
                owner.myDBManager.FreeDBConn(connidx);
                return true;
            }
            catch (Exception e)
            {
                if (dr != null)
                    dr.Close();
                if (connidx != -1)
                    owner.myDBManager.FreeDBConn(connidx);
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Scans every matching event and, for each Alarm element in its XML, records the
        /// clear-minus-start delay under its AlarmTypeKey/Key pair and in the histogram. A parse
        /// error or query failure stops the scan, logs it and returns false, leaving whatever was
        /// collected before that row.
        /// </summary>
        private bool getDetectorDetailedResults(DateTime fromDate, DateTime toDate, string userClassification, string groups)
        {
            string sqlcmd = "";
            SqlDataReader dr = null;
            int connidx = -1;
            System.Xml.XmlDocument doc;
            string strEventDetail;
            XmlNodeList nodeList;
            // The statistics restart on every call with one placeholder element, which keeps the
            // resize-and-append code below working from a non-empty array.
            alarmDelayTimeStatistics = new Definitions.AlarmDelayTimeStatistics[1];
            string AlarmTypeKey = "";
            string Key = "";
            DateTime trueAlarmtimeStamp = new DateTime();
            DateTime trueClearTimeStamp = new DateTime();
            TimeSpan span;
            bool found;
            int Index;
            try
            {
                doc = new XmlDocument();
                // Without a resolver, LoadXml does not fetch external DTDs or entities referenced
                // in the event XML.
                doc.XmlResolver = null;
                sqlcmd = "Select * from [dbo].[ModelEvents] with(nolock) where (Eventstatus = 4 or Eventstatus = 6 or Eventstatus = 7 )";
                sqlcmd = sqlcmd + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                sqlcmd = sqlcmd + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                // Both filters are inserted as given after IN, so the caller must pass a complete
                // parenthesised list. An empty string drops the filter.
                if (!userClassification.Equals(""))
                    sqlcmd = sqlcmd + " and UserClassification In " + userClassification;
                if (!groups.Equals(""))
                    sqlcmd = sqlcmd + " and EventGroupClassification In " + groups;
                connidx = owner.myDBManager.GetFreeDBConn("getDetectorResults", ModelName);

                if (connidx == -1)
                    return false;

                if (!owner.myDBManager.GetDataReader(sqlcmd, connidx, ref dr))
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }

                // The reader is read to the end. The connection is freed only after the loop
                // finishes or in the catch block.
                while (dr.Read())
                {
                    if (dr["EventDetails"] != DBNull.Value)
                    {
                        strEventDetail = (String)dr["EventDetails"];
                        if (!strEventDetail.Equals(""))
                        {
                            doc.LoadXml(strEventDetail);
                            // Only Alarm elements directly under an EventDetails root element are
                            // counted. A row whose XML has neither yields nothing.
                            nodeList = doc.SelectNodes("EventDetails/Alarm");
                            foreach (object node in nodeList)
                            {
                                // The four values live outside this loop and are not reset for
                                // each alarm. If an alarm lacks a child, it keeps the previous
                                // alarm's value. DateTime.Parse uses the current culture, and a
                                // bad timestamp throws and ends the whole scan.
                                foreach (XmlNode tempNode2 in ((XmlNode)node).ChildNodes)
                                {
                                    if (tempNode2.Name.Equals("AlarmTypeKey"))
                                        AlarmTypeKey = tempNode2.InnerText.Trim();
                                    if (tempNode2.Name.Equals("Key"))
                                        Key = tempNode2.InnerText.Trim();
                                    if (tempNode2.Name.Equals("StartTimeStamp"))
                                        trueAlarmtimeStamp = DateTime.Parse(tempNode2.InnerText.Trim());
                                    if (tempNode2.Name.Equals("EndTimeStamp"))
                                        trueClearTimeStamp = DateTime.Parse(tempNode2.InnerText.Trim());
                                }
                                if (Key.Equals("CL") && AlarmTypeKey.Equals("ROC")) { Console.WriteLine("Stop"); }
                                // The delay is truncated to whole minutes below. For example,
                                // start 10:00 and clear 11:25 give 85 minutes.
                                span = trueClearTimeStamp - trueAlarmtimeStamp;
                                found = false;
                                // Entries are unique by pair, so at most one matches and gets the
                                // delay appended. Each append grows the array by one element.
                                for (int j = 0; j < alarmDelayTimeStatistics.Length; j++)
                                {
                                    if (alarmDelayTimeStatistics[j].AlarmTypeKey != null && alarmDelayTimeStatistics[j].Key != null && alarmDelayTimeStatistics[j].AlarmTypeKey.Equals(AlarmTypeKey) && alarmDelayTimeStatistics[j].Key.Equals(Key))
                                    {
                                        Array.Resize(ref alarmDelayTimeStatistics[j].Delays, alarmDelayTimeStatistics[j].Delays.Length + 1);
                                        alarmDelayTimeStatistics[j].Delays[alarmDelayTimeStatistics[j].Delays.Length - 1] = (int)span.TotalMinutes;
                                        found = true;
                                    }
                                }
                                if (!found)
                                {
                                    // A new pair becomes a new last element that starts with a
                                    // one-element Delays holding this delay.
                                    Array.Resize(ref alarmDelayTimeStatistics, alarmDelayTimeStatistics.Length + 1);
                                    alarmDelayTimeStatistics[alarmDelayTimeStatistics.Length - 1].AlarmTypeKey = AlarmTypeKey;
                                    alarmDelayTimeStatistics[alarmDelayTimeStatistics.Length - 1].Key = Key;
                                    alarmDelayTimeStatistics[alarmDelayTimeStatistics.Length - 1].Delays = new int[1];
                                    alarmDelayTimeStatistics[alarmDelayTimeStatistics.Length - 1].Delays[alarmDelayTimeStatistics[alarmDelayTimeStatistics.Length - 1].Delays.Length - 1] = (int)span.TotalMinutes;

                                }
                                // The cast truncates before integer division. For example, 85
                                // minutes gives bin 17 (85-90), and 400 minutes gives 80, clamped
                                // to 71. A negative delay such as -7 minutes gives -1, clamped to
                                // 0, and -3 gives 0 directly. Bin 71 therefore holds every delay
                                // of 355 minutes or more.
                                Index = (int)span.TotalMinutes / 5;
                                if (Index < 0)
                                    Index = 0;
                                if (Index > 71)
                                    Index = 71;
                                // Bin elements are updated in place through the array index, never
                                // created here, so the first use relies on the default Count and
                                // null detail list.
                                alarmDelayTimeHistogram[Index].Count++;
                                // Per-bin detail key, for example ROC|CL. The SortedList keeps
                                // these keys in comparer order, and the histogram prints them in
                                // that order.
                                string key = AlarmTypeKey + "|" + Key;
                                int detects = 0;
                                if (alarmDelayTimeHistogram[Index].DetectorsDeails == null)
                                {
                                    alarmDelayTimeHistogram[Index].DetectorsDeails = new SortedList<string, int>();
                                    Console.WriteLine(1);
                                    alarmDelayTimeHistogram[Index].DetectorsDeails.Add(key, 1);
                                }
                                else if (!alarmDelayTimeHistogram[Index].DetectorsDeails.ContainsKey(key))
                                {
                                    Console.WriteLine(4);
                                    alarmDelayTimeHistogram[Index].DetectorsDeails.Add(key, 1);
                                }
                                else
                                {
                                    Console.WriteLine(2);
                                    // SortedList has no in-place increment here, so the count is
                                    // read, bumped, and stored back by removing the key and adding
                                    // it again.
                                    alarmDelayTimeHistogram[Index].DetectorsDeails.TryGetValue(key, out detects);
                                    detects++;
                                    Console.WriteLine(3);
                                    alarmDelayTimeHistogram[Index].DetectorsDeails.Remove(key);
                                    alarmDelayTimeHistogram[Index].DetectorsDeails.Add(key, detects);
                                }
                            }
                        }
                    }
                }
                owner.myDBManager.FreeDBConn(connidx);
                return true;
            }
            catch (Exception e)
            {
                if (dr != null)
                    dr.Close();
                if (connidx != -1)
                    owner.myDBManager.FreeDBConn(connidx);
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Writes the page opening, title, site and server, generation time and date range. It
        /// returns false after logging if any write throws.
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
                // This date format has no InvariantCulture, so '/' becomes the current culture's
                // date separator, unlike the dates sent to SQL.
                htmlfile.WriteLine("<h4>Report date:" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                // Any date in 1950 or earlier, such as a default DateTime, prints "All history"
                // instead of the range.
                if (fromDate.Year > 1950)
                {
                    htmlfile.WriteLine("<h4>From date:" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "     to date:" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                }
                else
                {
                    htmlfile.WriteLine("<h4>All history</h4>");
                }
                htmlfile.WriteLine("Columns 4-10 give the amount of delay time needed (Day.Hour:Minutes) to eliminate the selected % of alerts <br>");

                return true;
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Opens the statistics table and writes its 13 column headings, in the same order as the
        /// cells RunReport writes for each pair. The table stays open until RunReport writes the
        /// closing tag.
        /// </summary>
        private void writeTableHeader()
        {
            try
            {
                string header = "<table border='1'  BORDERCOLOR=GRAY>";
                header = header + "<tr>";
                header = header + "<th bgcolor='#EEEEEE' style='width: 30%;'>Detector</th>";
                header = header + "<th bgcolor='#EEEEEE' style='width: 5%;'>Key</th>";
                header = header + "<th bgcolor='#EEEEEE' style='width: 5%;'>Count</th>";
                header = header + "<th bgcolor='#EEEEEE' style='width: 5%;'>Median</th>";
                header = header + "<th bgcolor='#EEEEEE' style='width: 5%;'>60%</th>";
               header = header + "<th bgcolor='#EEEEEE' style='width: 5%;'>70%</th>";
                header = header + "<th bgcolor='#EEEEEE' style='width: 5%;'>80%</th>";
                header = header + "<th bgcolor='#EEEEEE' style='width: 5%;'>90%</th>";
                header = header + "<th bgcolor='#EEEEEE' style='width: 5%;'>95%</th>";
                header = header + "<th bgcolor='#EEEEEE' style='width: 5%;'>99%</th>";
                header = header + "<th bgcolor='#EEEEEE' style='width: 5%;'>99.5%</th>";
                header = header + "<th bgcolor='#EEEEEE' style='width: 5%;'>99.9%</th>";
                header = header + "<th bgcolor='#EEEEEE' style='width: 5%;'>Max</th>";
                header = header + "</tr>";

                htmlfile.WriteLine(header);
                htmlfile.Flush();
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Writes one table row per histogram bin, labelled by its minute range: i*5 to (i+1)*5, so
        /// bin 0 shows 0-5 and bin 71 shows 355-360. Each row gives the bin's total and every
        /// AlarmTypeKey|Key(count) pair in it. The whole table is built as one string and written
        /// in a single call.
        /// </summary>
        private void displayHistogram()
        {
            try
            {
                htmlfile.WriteLine("<h4>Detectors histogram by time and type</h4>");
                string Histogram = "<table border='1'  BORDERCOLOR=GRAY>";
                Histogram = Histogram + "<tr>";
                Histogram = Histogram + "<th bgcolor='#EEEEEE' style='width: 10%;'>Time(min)</th>";
                Histogram = Histogram + "<th bgcolor='#EEEEEE' style='width: 5%;'>Count</th>";
                Histogram = Histogram + "<th bgcolor='#EEEEEE' style='width: 80%;'>Details</th>";
                Histogram = Histogram + "</tr>";
                for (int i = 0; i < alarmDelayTimeHistogram.Length; i++)
                {
                    Histogram = Histogram + "<tr>";
                    Histogram = Histogram + "<td>";
                    Histogram = Histogram + (i * 5).ToString() + "-" + ((i+1) * 5).ToString();
                    Histogram = Histogram + "</td>";
                    Histogram = Histogram + "<td>";
                    Histogram = Histogram + alarmDelayTimeHistogram[i].Count.ToString();
                    Histogram = Histogram + "</td>";
                    // A bin that never received a delay has no detail list and gets an empty cell,
                    // so every row keeps three cells.
                    if (alarmDelayTimeHistogram[i].DetectorsDeails != null)
                    {
                        Histogram = Histogram + "<td>";
                        foreach (KeyValuePair<string, int> kvp in alarmDelayTimeHistogram[i].DetectorsDeails)
                        {
                            Histogram = Histogram + kvp.Key + "(" + kvp.Value.ToString() + ") ";
                        }
                        Histogram = Histogram + "</td>";
                    }
                    else
                    {
                        Histogram = Histogram + "<td>";
                        Histogram = Histogram + "</td>";
                    }
                    Histogram = Histogram + "</tr>";
                }

                Histogram = Histogram + "</table>";
                htmlfile.WriteLine(Histogram);
                htmlfile.Flush();
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
    }
}
