/*
 * Builds an HTML report on alarm detectors from the ModelEvents table and opens it in a display
 * form. RunReport opens the shared writer htmlfile and writes a page header. The header's date
 * range comes from getMinMaxDates when that query succeeds. It then fills three tables in order:
 * per-detector counts by user classification, per-detector counts by group classification, and
 * per-detector tallies of alarm keys parsed from event XML. Each get method borrows a connection
 * from owner.myDBManager, reads through a SqlDataReader and frees the connection on its success
 * paths, while each add and write method appends HTML to htmlfile. The writer must be open before
 * any write helper runs, and it is closed only after all tables are done, just before the form is
 * shown. Every helper logs its own exceptions through owner.myLogManager and swallows them, so a
 * failing query usually yields a zero or missing row rather than aborting the report.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.IO;
using System.Threading;

using System.Reflection;
using DetectorThinClient.Reports;
using System.Data.SqlClient;
using System.Xml;
using System.Globalization;


namespace DetectorThinClient
{
    public class DetectorsPerformence
    {
        /// <summary>
        /// Source of myDBManager, which hands out connections and the server name shown in the
        /// header, and of myLogManager, which records every caught exception.
        /// </summary>
        Program owner;

        string htmlfileName;
        string ModelName;
        int ModelIndex;
        /// <summary>
        /// Shared by all writing helpers. RunReport creates it over htmlfileName, overwriting any
        /// existing file, and closes it at the end, so the helpers must only run between those two
        /// points.
        /// </summary>
        StreamWriter htmlfile;
        
        /// <summary>
        /// Connection index held by getMinMaxDates; -1 means none is held, which the catch block
        /// checks before freeing.
        /// </summary>
        int connidx = -1;
        /// <summary>
        /// Only stores its arguments; no file or database work happens until RunReport.
        /// </summary>
        public DetectorsPerformence(Program obj, string filename, string mname, int Index)
        {
            owner = obj;
            ModelName = mname;
            ModelIndex = Index;
            
             
            htmlfileName = filename;

        }

        /// <summary>
        /// Returns true once the file is written and the form shown, and false if an exception
        /// escapes the steps here, since helper exceptions are caught inside the helpers.
        /// DetectorsTypeList entries are matched against AlarmType member names as produced by
        /// ToString.
        /// </summary>
        public bool RunReport(DateTime fromDate, DateTime toDate,List<string> DetectorsTypeList, bool detailedByDetector)
        {
            int[] totals;
            int[] results = new int[5];
            string[,] resultsStr = new string[1,2];
            DateTime minDate;
            minDate = new DateTime();
            DateTime maxDate;
            maxDate = new DateTime();
            try
            {

                htmlfile = new StreamWriter(htmlfileName);
                // If the min/max query fails, the header falls back to the requested dates. This
                // includes the case where no status-4 event lies in the range, because MIN/MAX
                // then return NULL and the DateTime cast throws. The header range reflects
                // status-4 events only, while the tables below also count other statuses.
                if (getMinMaxDates(fromDate, toDate, ref minDate, ref maxDate))
                {
                    writeHeader(minDate, maxDate);
                }else
                    writeHeader(fromDate, toDate);

                htmlfile.WriteLine("<H3> Detectors by classification </H3>");

                writeTableHeader();
                // Running sums of the five classification slots across all detectors. An event
                // whose AlarmFlages shares bits with several detector values is counted in each of
                // those rows, so these totals can exceed the number of distinct events.
                totals = new int[5];
                foreach (Definitions.AlarmType det in Enum.GetValues(typeof(Definitions.AlarmType)))
                {
                    // A fresh zeroed array per detector means a query that fails before reading
                    // any rows still produces a row of zeros.
                    results = new int[5];
                    getDetectorResults_Part1(fromDate, toDate, det, ref results);
                    addLine2Report(det, results);
                    for (int i = 0; i < 5; i++)
                    {
                        totals[i] += results[i];
                    }


                }
                addTotalLine2Report(totals);
                htmlfile.WriteLine("</table>");


                htmlfile.WriteLine("<H3> Detectors by group classification </H3>");

                writeTableHeader3();
                // Eighteen slots, one per group value 1..18 as stored by getDetectorResults_Part2,
                // with group g at index g-1.
                totals = new int[18];
                foreach (Definitions.AlarmType det in Enum.GetValues(typeof(Definitions.AlarmType)))
                {
                    results = new int[18];
                    getDetectorResults_Part2(fromDate, toDate, det, ref results);
                    addLine2Report_Part2(det, results);
                    for (int i = 0; i < 18; i++)
                    {
                        totals[i] += results[i];
                    }


                }
                addTotalLine2Report_Part2(totals);
                htmlfile.WriteLine("</table>");



              
                htmlfile.WriteLine("<h3>Detailed results</h3>");

               

                htmlfile.WriteLine("<H3> Group Classification Descriptions </H3>");
                htmlfile.WriteLine("--------------------------------------------<p>");
                // Writes values 0..17 with their EventGroupClassification names as a legend. For a
                // value with no defined member, Enum.GetName returns null, which concatenates as
                // empty and leaves just the number.
                for (int evGroup = 0; evGroup <= 17; evGroup++)
                {
                    htmlfile.WriteLine(evGroup.ToString() + " - " + Enum.GetName(typeof(Definitions.EventGroupClassification), evGroup) + "<p>");
                }

                htmlfile.WriteLine("--------------------------------------------<p>");

                // The detail table header is written even when detailedByDetector is false, in
                // which case the table has no rows.
                writeTableHeader2();
                foreach (Definitions.AlarmType det in Enum.GetValues(typeof(Definitions.AlarmType)))
                {


                    if (detailedByDetector)
                    {
                        // Reset before each detector so a detector with no matching events does
                        // not reuse the previous detector's keys. Its single row of nulls then
                        // makes addDetailLine2Report throw on ToString, log the exception and
                        // write no row.
                        resultsStr = new string[1, 2];

                        if(DetectorsTypeList.Contains(det.ToString()))
                        {
                            getDetectorDetailedResults(fromDate, toDate, det, ref resultsStr);
                            addDetailLine2Report(det, resultsStr);
                        }
                        
                           

                    }
                }

                htmlfile.WriteLine("</table>");
                htmlfile.WriteLine("</body>");
                htmlfile.WriteLine("</html>");
                // Flushing and closing before the form is created means the file is complete on
                // disk when frmXMLDisplay receives its path.
                htmlfile.Flush();
                htmlfile.Close();


                frmXMLDisplay xmlDisplayForm = new frmXMLDisplay(htmlfileName, true, owner);
                xmlDisplayForm.Show();
                xmlDisplayForm.Text = htmlfileName;
                xmlDisplayForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                xmlDisplayForm.BringToFront();

                return true;
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Yields the earliest and latest PendingTimeStamp among status-4 events with more than
        /// five bytes of EventDetails inside the range, through the ref parameters, and returns
        /// false on any failure.
        /// </summary>
        bool getMinMaxDates(DateTime fromDate, DateTime toDate, ref DateTime minDate, ref DateTime maxDate)
        {
            string strSQL = "";
            SqlDataReader dr = null;

            try
            {
                // The range bounds are strict (> and <), so events exactly on fromDate or toDate
                // are excluded. The dates are embedded as ISO 8601 literals formatted with the
                // invariant culture, which the server parses regardless of its date settings.
                connidx = -1;
                strSQL = "Select Min(PendingTimeStamp) as MinDate, Max(PendingTimeStamp) as MaxDate from [dbo].[ModelEvents] with(nolock) where Eventstatus = 4 ";
                strSQL = strSQL + " and PendingTimeStamp >'" + fromDate.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'";
                strSQL = strSQL + " and PendingTimeStamp <'" + toDate.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'";
                strSQL = strSQL + " and EventDetails is not null ";
                strSQL = strSQL + " and DATALENGTH(EventDetails) > 5";

                connidx = owner.myDBManager.GetFreeDBConn("getMinMaxDates", ModelName);

                if (connidx == -1)
                {
                    return false;
                }

                if (!owner.myDBManager.GetDataReader(strSQL, connidx, ref dr))
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }
                // An aggregate query without GROUP BY returns exactly one row, so a single Read is
                // enough. When nothing matches, both columns are NULL and the casts below throw.
                dr.Read();
                minDate = (DateTime)dr["MinDate"];
                maxDate = (DateTime)dr["MaxDate"];
                owner.myDBManager.FreeDBConn(connidx);
                return true;

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                }
                // Reset after freeing so the same index is not released twice by a later call on
                // this instance.
                if (connidx != -1)
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    connidx = -1;
                }
                return false;
            }
        }

        void writeTableHeader()
        {

            try
            {
                // Opens the first table. The five count columns follow slot order 0..4 of the
                // results arrays and are followed by Total and the accuracy ratio.
                string s = "<table border='1' BORDERCOLOR=GRAY>";
                s = s + "<tr>";
                s = s + "<th bgcolor='#EEEEEE' style='width: 50%;'>Detector</th>";
                s = s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Not classified</th>";
                s = s + "<th bgcolor='#EEEEEE' style='width: 10%;'>False</th>";
                s = s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Ignor</th>";
                s = s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Other</th>";
                s = s + "<th bgcolor='#EEEEEE' style='width: 10%;'>True</th>";
                s = s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Total</th>";
                s = s + "<th bgcolor='#EEEEEE' style='width: 10%;'>Accurecy</th>";

                htmlfile.WriteLine(s);
                htmlfile.Flush();

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }

        }

        void writeTableHeader3()
        {

            try
            {
                // Seventeen numbered columns for groups 1..17, matching the slots 0..16 that
                // addLine2Report_Part2 writes.
                string s = "<table border='1'  BORDERCOLOR=GRAY>";
                s = s + "<tr>";
                s = s + "<th bgcolor='#EEEEEE' style='width: 15%;'>Detector</th>";

                for (int i = 1; i <= 17; i++)
                {
                    s = s + "<th bgcolor='#EEEEEE' style='width: 5%;'>" + i.ToString() + "</th>";
                }
                s = s + "<th bgcolor='#EEEEEE' style='width: 5%;'>Total</th>";

                htmlfile.WriteLine(s);
                htmlfile.Flush();

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }

        }

        void writeTableHeader2()
        {

            try
            {
                // Two columns: the detector name and the key[count] list built by
                // addDetailLine2Report.
                string s = "<table border='1' BORDERCOLOR=GRAY>";
                s = s + "<tr>";
                s = s + "<th bgcolor='#EEEEEE' style='width: 50%;'>Detector</th>";
                s = s + "<th bgcolor='#EEEEEE' style='width: 50%;'>Details</th>";

                htmlfile.WriteLine(s);
                htmlfile.Flush();

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }

        }

        /// <summary>
        /// Counts events flagged by this detector, grouped by UserClassification. results[c] adds
        /// up the counts for classification c, and a NULL classification is counted as 0 (Not
        /// classified). A classification value outside 0..4 throws IndexOutOfRange, which is
        /// logged, and the method returns false without freeing the connection.
        /// </summary>
        bool getDetectorResults_Part1(DateTime fromDate, DateTime toDate, Definitions.AlarmType detector, ref int[] results)
        {

            string strSQL = "";
            SqlDataReader dr = null;
            int conn = -1;
            try
            {

                // A row qualifies when AlarmFlages has any bit in common with this detector's
                // numeric value, its status is 1, 2, 4, 6 or 7, and DATALENGTH shows more than
                // five bytes of EventDetails.
                strSQL = "Select count(*) as nCount, UserClassification  from [dbo].[ModelEvents] with(nolock) where AlarmFlages >0 and AlarmFlages &";
                strSQL = strSQL + ((int)detector).ToString();
                strSQL = strSQL + ">0 and (Eventstatus = 1 or Eventstatus = 2 or Eventstatus = 4 or Eventstatus = 6 or Eventstatus = 7)";
                strSQL = strSQL + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                strSQL = strSQL + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                strSQL = strSQL + " and EventDetails is not null ";
                strSQL = strSQL + " and DATALENGTH(EventDetails) > 5 ";
                strSQL = strSQL + " group by UserClassification ";
                conn = owner.myDBManager.GetFreeDBConn("getDetectorResults", ModelName);

                if (conn == -1)
                {
                    return false;
                }

                if (!owner.myDBManager.GetDataReader(strSQL, conn, ref dr))
                {
                    owner.myDBManager.FreeDBConn(conn);
                    return false;
                }

                // Re-created so only this query's counts are kept; if the method returns earlier,
                // the caller's zeroed array is left as it was.
                results = new int[5];
                int classification;
                int nCount;
                while (dr.Read())
                {
                    if (dr["UserClassification"] != DBNull.Value)
                    {
                        classification = (int)dr["UserClassification"];
                    }
                    else
                    {
                        classification = 0;
                    }
                    nCount = (int)dr["nCount"];
                    // NULL and 0 arrive as separate GROUP BY rows that both map to slot 0, hence
                    // the addition; e.g. rows (NULL, 3) and (0, 2) give results[0] = 5.
                    results[classification] += nCount;

                }
                owner.myDBManager.FreeDBConn(conn);
                return true;

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Counts events flagged by this detector per EventGroupClassification, for statuses 4, 6
        /// and 7 only, with NULL groups excluded in SQL.
        /// </summary>
        bool getDetectorResults_Part2(DateTime fromDate, DateTime toDate, Definitions.AlarmType detector, ref int[] results)
        {

            string strSQL = "";
            SqlDataReader dr = null;
            int conn = -1;
            try
            {

                strSQL = "Select count(*) as nCount, EventGroupClassification  from [dbo].[ModelEvents] with(nolock) where EventGroupClassification is not null ";
                strSQL = strSQL + " and AlarmFlages & " + ((int)detector).ToString() + ">0 ";
                strSQL = strSQL + " and (Eventstatus = 4 or Eventstatus = 6 or Eventstatus = 7)";
                strSQL = strSQL + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                strSQL = strSQL + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

                strSQL = strSQL + " and EventDetails is not null ";
                strSQL = strSQL + " and DATALENGTH(EventDetails) > 5 ";
                strSQL = strSQL + " group by EventGroupClassification";
                conn = owner.myDBManager.GetFreeDBConn("getDetectorResults", ModelName);

                if (conn == -1)
                {
                    return false;
                }

                if (!owner.myDBManager.GetDataReader(strSQL, conn, ref dr))
                {
                    owner.myDBManager.FreeDBConn(conn);
                    return false;
                }

                results = new int[18];
                int Egclassification;
                int nCount;

                while (dr.Read())
                {
                    if (dr["EventGroupClassification"] != DBNull.Value)
                    {
                        Egclassification = (int)dr["EventGroupClassification"];
                    }
                    else
                    {
                        Egclassification = 0;
                    }

                    nCount = (int)dr["nCount"];

                    // Group 0 has no slot and is dropped, and group g goes to index g-1; e.g.
                    // group 3 with 12 events sets results[2] = 12. GROUP BY yields one row per
                    // group, so plain assignment is enough. A group above 18 throws
                    // IndexOutOfRange, which is logged, and the method returns false.
                    if (Egclassification >= 1)
                    {
                        results[Egclassification - 1] = nCount;
                    }

                }
                owner.myDBManager.FreeDBConn(conn);
                return true;

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Tallies how often each Alarm/Key text appears in the EventDetails XML of status-4 events
        /// flagged by this detector. The tallies come back as a two-column array of key and count
        /// strings, ordered by key through the SortedList.
        /// </summary>
        bool getDetectorDetailedResults(DateTime fromDate, DateTime toDate, Definitions.AlarmType detector, ref string[,] resultsStr)
        {

            string strSQL = "";
            SqlDataReader dr = null;
            int conn = -1;

            string sEventDetails;
            XmlDocument xmlDocument = new XmlDocument();
            string key;
            SortedList<string, int> results = new SortedList<string, int>();

            try
            {

                strSQL = "Select * from [dbo].[ModelEvents] with(nolock) where (AlarmFlages &";
                strSQL = strSQL + ((int)detector).ToString();
                strSQL = strSQL + ")>0 and Eventstatus =4 ";
                strSQL = strSQL + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                strSQL = strSQL + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                strSQL = strSQL + " and EventDetails is not null ";
                strSQL = strSQL + " and DATALENGTH(EventDetails) > 5";

                conn = owner.myDBManager.GetFreeDBConn("getDetectorResults", ModelName);

                if (conn == -1)
                {
                    return false;
                }

                if (!owner.myDBManager.GetDataReader(strSQL, conn, ref dr))
                {
                    owner.myDBManager.FreeDBConn(conn);
                    return false;
                }

                int idx;
                int sResultsCount;
                while (dr.Read())
                {
                    if (dr["EventDetails"] != DBNull.Value)
                    {
                        sEventDetails = (string)dr["EventDetails"];

                        if (!sEventDetails.Equals(""))
                        {
                            // LoadXml replaces the previous event's document. The XPath is
                            // relative to the document node, so only keys under a root element
                            // named EventDetails are counted. Malformed XML throws and ends the
                            // whole method with false.
                            xmlDocument.LoadXml(sEventDetails);
                            foreach (XmlNode aNode in xmlDocument.SelectNodes("EventDetails/Alarm/Key"))
                            {
                                key = aNode.InnerText;
                                // The count is raised by removing the entry and adding it back one
                                // higher; e.g. a key already seen twice is stored as 3.
                                if (results.ContainsKey(key))
                                {
                                    results.TryGetValue(key, out sResultsCount);
                                    results.Remove(key);
                                    results.Add(key, sResultsCount + 1);
                                }
                                else
                                {
                                    results.Add(key, 1);
                                }
                            }
                            // Rebuilt after every event from the cumulative tallies, so the array
                            // left at the end covers all events; e.g. keys A and B in one event
                            // and A in the next end as A=2, B=1. If no event has non-empty
                            // details, resultsStr is never reassigned.
                            resultsStr = new string[results.Count, 2];
                            idx = 0;
                            foreach (string k in results.Keys)
                            {
                                results.TryGetValue(k, out sResultsCount);
                                resultsStr[idx, 0] = k;
                                resultsStr[idx, 1] = sResultsCount.ToString();
                                idx++;
                            }

                        }

                    }


                }
                owner.myDBManager.FreeDBConn(conn);
                return true;

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Writes one row: the detector name, the five slot counts, their total, and an accuracy
        /// equal to one minus the share in slot 1, the False column.
        /// </summary>
        void addLine2Report(Definitions.AlarmType detector, int[] results)
        {
            string s = "";
            int total = 0;
            try
            {

                total = results[0] + results[1] + results[2] + results[3] + results[4];
                s = "<tr>";

                s = s + "<td align='Left'>" + detector.ToString() + "</dt>";
                s = s + "<td align='Center'>" + results[0].ToString() + "</dt>";
                s = s + "<td align='Center'>" + results[1].ToString() + "</dt>";
                s = s + "<td align='Center'>" + results[2].ToString() + "</dt>";
                s = s + "<td align='Center'>" + results[3].ToString() + "</dt>";
                s = s + "<td align='Center'>" + results[4].ToString() + "</dt>";
                s = s + "<td align='Center'>" + total.ToString() + "</dt>";

                // With no events, the accuracy cell is left blank instead of dividing by zero. For
                // example, 2 False out of 10 total gives 1 - 0.2 = 0.80, formatted to two decimals
                // with the current culture's decimal separator.
                if (total > 0)
                {
                    s = s + "<td align='Center'>" + ((double)(1 - (double)results[1] / (double)total)).ToString("0.00") + "</dt>";
                }
                else
                {
                    s = s + "<td align='Center'> </dt>";
                }
                htmlfile.WriteLine(s);
                htmlfile.Flush();

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }

        }

        /// <summary>
        /// Applies the same layout and accuracy rule to the sums across detectors, so the overall
        /// figure is weighted by event counts. For example, 1 False of 2 and 0 False of 8 give
        /// 0.90, not the 0.75 average of the two ratios.
        /// </summary>
        void addTotalLine2Report(int[] results)
        {
            string s = "";

            int total = 0;
            try
            {

                total = results[0] + results[1] + results[2] + results[3] + results[4];
                s = "<tr>";

                s = s + "<td align='Left'>Totals</dt>";
                s = s + "<td align='Center'>" + results[0].ToString() + "</dt>";
                s = s + "<td align='Center'>" + results[1].ToString() + "</dt>";
                s = s + "<td align='Center'>" + results[2].ToString() + "</dt>";
                s = s + "<td align='Center'>" + results[3].ToString() + "</dt>";
                s = s + "<td align='Center'>" + results[4].ToString() + "</dt>";

                s = s + "<td align='Center'>" + total.ToString() + "</dt>";
                if (total > 0)
                {
                    s = s + "<td align='Center'>" + ((double)(1 - (double)results[1] / (double)total)).ToString("0.00") + "</dt>";
                }
                else
                {
                    s = s + "<td align='Center'> </dt>";
                }
                htmlfile.WriteLine(s);
                htmlfile.Flush();

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }

        }

        /// <summary>
        /// Writes slots 0..16, i.e. groups 1..17, and their sum, so the Total column counts only
        /// those groups.
        /// </summary>
        void addLine2Report_Part2(Definitions.AlarmType detector, int[] results)
        {
            string s = "";
            int total = 0;
            try
            {

                s = "<tr>";

                s = s + "<td align='Left'>" + detector.ToString() + "</dt>";

                for (int i = 0; i <= 16; i++)
                {
                    s = s + "<td align='Center'>" + results[i].ToString() + "</dt>";
                    total = total + results[i];
                }

                s = s + "<td align='Center'>" + total.ToString() + "</dt>";

                htmlfile.WriteLine(s);
                htmlfile.Flush();

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }

        }

        /// <summary>
        /// Same layout as addLine2Report_Part2, applied to the per-detector sums accumulated in
        /// RunReport.
        /// </summary>
        void addTotalLine2Report_Part2(int[] results)
        {
            string s = "";

            int total = 0;
            try
            {

                s = "<tr>";

                s = s + "<td align='Left'>Totals</dt>";
                for (int i = 0; i < 17; i++)
                {
                    s = s + "<td align='Center'>" + results[i].ToString() + "</dt>";
                    total = total + results[i];
                }



                s = s + "<td align='Center'>" + total.ToString() + "</dt>";
                htmlfile.WriteLine(s);
                htmlfile.Flush();

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }

        }

        /// <summary>
        /// resultsStr.Length counts all cells, so dividing by the two columns gives the row count.
        /// For example, a [3,2] array has Length 6 and yields 3 entries, each as key[count]
        /// followed by a separator, the last one included.
        /// </summary>
        void addDetailLine2Report(Definitions.AlarmType detector, string[,] resultsStr)
        {
            string s = "";
            string s2 = "";

            try
            {

                s = "<tr>";
                s = s + "<td align='Left'>" + detector.ToString() + "</dt>";
                for(int i = 0;  i<( resultsStr.Length/2);i++)
                {
                    s2 = s2 + resultsStr[i,0].ToString() + "[" + resultsStr[i, 1].ToString() + "],    "; 
                }

                s = s + "<td>" + s2 + "</td>";


                htmlfile.WriteLine(s);
                htmlfile.Flush();

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }

        }

        /// <summary>
        /// Header dates are formatted without an explicit culture, so the '/' in the pattern
        /// becomes the current culture's date separator. A from-date in 1950 or earlier prints All
        /// history instead of a range, e.g. a default DateTime passed when the min/max query fails.
        /// </summary>
        bool writeHeader(DateTime fromDate, DateTime toDate)
        {
            try
            {
                htmlfile.WriteLine("<!DOCTYPE html>");
                htmlfile.WriteLine("<html>");
                htmlfile.WriteLine("<head>");

                htmlfile.WriteLine("<title>  Report 2 : EDS - Model Detectors performance</title>");
                htmlfile.WriteLine("</head>");
                htmlfile.WriteLine("<body>");
                htmlfile.WriteLine("<h1>Report 2 : EDS - Model Detectors performence</h1>");
                htmlfile.WriteLine("<h4>Site:" + ModelName + "     [ Server:" + owner.myDBManager.ServerName + "]</h4>");
                htmlfile.WriteLine("<h4>Report date:" + System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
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
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
    }
}
