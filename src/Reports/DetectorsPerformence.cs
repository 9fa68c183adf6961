/*
 * Builds an HTML report of how events in the ModelEvents table were classified for each detector,
 * then opens it in a display form. RunReport drives the whole run. It opens the writer held in the
 * htmlfile field and writes the page header, then writes three tables in a fixed order. For each
 * AlarmType value, a query method borrows a connection from owner.myDBManager and fills a counts
 * array, and a matching add-line method appends one HTML row while RunReport sums the column
 * totals. Every helper writes through the same open htmlfile, so each one has to run after the
 * writer is created and before RunReport closes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;
using ChartDirector;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace DetectorThinClient.Reports
{
    public class DetectorsPerformence
    {
        //
        //fields
        //
        private Program owner;
        /// <summary>
        /// Output path. RunReport creates or overwrites the file at this path, then hands the same
        /// path to frmXMLDisplay after closing it.
        /// </summary>
        private string htmlfileName = "";
        /// <summary>
        /// Passed to every GetFreeDBConn call to pick the connection, and printed as the site name
        /// in the page header.
        /// </summary>
        private string ModelName;

        /// <summary>
        /// Open only while RunReport runs. Each table and row writer appends to it and flushes
        /// right after its own WriteLine.
        /// </summary>
        private StreamWriter htmlfile;

        /// <summary>
        /// Connection index used only by getMinMaxDates, where -1 means none is held. The three
        /// query methods declare a local of the same name that hides this field.
        /// </summary>
        private int connidx = -1;
        //----------------------------------------------------------------
        //Constructor
        //----------------------------------------------------------------
        public DetectorsPerformence( Program obj, string filename, string Modeln)
        {
            owner = obj;
            htmlfileName = filename;
            ModelName = Modeln;
           
        }
        //----------------------------------------------------------------
        //Run report
        //----------------------------------------------------------------
        public bool RunReport(DateTime fromDate, DateTime toDate, List<string> DetectorsTypeList, bool detailedByDetector)
        {
            // Running sums per column across all detectors. It is reallocated with 18 slots before
            // the second table, so the two tables never share totals.
            int[] col_totals;
            // Indexed by UserClassification 0 to 4, in the same order as the first table's count
            // columns.
            int[] results = new int[5];
            // Starts as one empty row and is reset to this shape for each detector before the
            // detail query may replace it.
            string[,] detailResults = new string[1, 2];
            DateTime minDate = new DateTime();
            DateTime maxDate = new DateTime();

            try
            {             
                // Creates the file or truncates an existing one; every later write in this method
                // and its helpers goes through this writer.
                htmlfile = new StreamWriter(htmlfileName);

                // When matching events exist, the header shows the first and last event times
                // actually found rather than the requested bounds. Otherwise it falls back to the
                // requested range.
                if (getMinMaxDates(fromDate, toDate, ref minDate, ref maxDate) == true)
                {
                    writeHeader(minDate, maxDate);
                }
                else
                {
                    writeHeader(fromDate, toDate);
                }

                htmlfile.WriteLine("<H3> Detectors by classification </H3>");
                //
                // First part of report
                //

                writeTableHeader();

                // Five slots, one per UserClassification value 0 to 4.
                col_totals = new int[5];
                // Each AlarmType value is used as a bit mask against AlarmFlages. An event whose
                // flags hit several detectors is counted once under each, so the Totals row can
                // exceed the number of distinct events. For example, flags 5 count under detectors
                // with values 1 and 4.
                foreach (Definitions.AlarmType det in Enum.GetValues(typeof(Definitions.AlarmType)))
                {
                    // A fresh zeroed array for each detector. If the query method fails before
                    // filling it, this detector still gets a row of zeros.
                    results = new int[5];
                    getDetectorResults_Part1(fromDate, toDate, det, ref results);
                    addLine2Report(det, results);

                    // Column-wise sum, so col_totals[k] ends up as the sum of column k over every
                    // detector row.
                    for (int i = 0; i < 5; i++)
                    {
                        col_totals[i] = col_totals[i] + results[i];
                    }                
                }
                addTotalLine2Report(col_totals);
                htmlfile.WriteLine("</table>");

                //
                // Secnd part of report
                //                
                htmlfile.WriteLine("<H3> Detectors by group classification </H3>");
                
                writeTableHeader3();
                // Index i holds group classification i + 1. The row writers print indices 0 to 16
                // (groups 1 to 17), which matches the 17 numbered headers.
                col_totals = new int[18];
                foreach (Definitions.AlarmType det in Enum.GetValues(typeof(Definitions.AlarmType)))
                {
                    results = new int[18];
                    // Same per-detector pattern as the first table, with counts grouped by
                    // EventGroupClassification instead of UserClassification.
                    getDetectorResults_Part2(fromDate, toDate, det, ref results);
                    addLine2Report_Part2(det, results);

                    for (int i = 0; i < 18; i++)
                    {
                        col_totals[i] = col_totals[i] + results[i];
                    }
                }
                addTotalLine2Report_Part2(col_totals);
                htmlfile.WriteLine("</table>");
                //

                //
                // Detailed detctors report
                // write group classification definitions
                // detector   detail : tigger coutner
                //
                htmlfile.WriteLine("<h3>Detailed results</h3>");
                htmlfile.WriteLine("<H3> Group Classification Descriptions </H3>");
                htmlfile.WriteLine("--------------------------------------------<p>");
                // Legend for the numbered columns, listing enum values 0 through 17 by name.
                // Enum.GetName returns null for an undefined value, and concatenating null prints
                // an empty name.
                for (int i = 0; i <= 17; i++)
                {
                    htmlfile.WriteLine(i.ToString() + " - " + Enum.GetName(typeof(Definitions.EventGroupClassification), i) + "<p>");
                }
                htmlfile.WriteLine("--------------------------------------------<p>");

                // The detail table header is always written, even when no detector row follows it.
                writeTableHeader2();
                foreach (Definitions.AlarmType det in Enum.GetValues(typeof(Definitions.AlarmType)))
                {
                    // Rows are added only when detailedByDetector is set and the detector's name
                    // is in DetectorsTypeList. The match uses det.ToString(), so list entries must
                    // be the exact enum member names.
                    if (detailedByDetector == true)
                    {
                        detailResults = new string[1, 2];
                        if (DetectorsTypeList.Contains(det.ToString()))
                        {
                            // May leave detailResults as the empty 1x2 array when no event of this
                            // detector has non-empty details.
                            getDetectorDetailedResults(fromDate, toDate, det, ref detailResults);
                            addDetailLine2Report(det, detailResults);
                        }
                    }
                }

                htmlfile.WriteLine("</table>");
                
                htmlfile.WriteLine("</body>");
                htmlfile.WriteLine("</html>");
                // Closing before the form is created leaves the finished file on disk when
                // frmXMLDisplay receives its path.
                htmlfile.Flush();
                htmlfile.Close();

                frmXMLDisplay frm = new frmXMLDisplay(htmlfileName, true, owner);
                // Show is modeless, so it returns at once and RunReport returns true while the
                // form stays open.
                frm.Show();
                frm.Text = htmlfileName;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.BringToFront();
                return true;
            }
            catch (Exception err)
            {
                // Any exception raised directly in RunReport ends the report here, leaving the
                // file as far as it was written.
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
        //----------------------------------------------------------------
        // get min and max dates
        //----------------------------------------------------------------
        private bool getMinMaxDates(DateTime fromDate, DateTime toDate, ref DateTime minDate, ref DateTime maxDate)
        {
            string query = "";
            SqlDataReader dr = null;

            try
            {
                // Only status 4 events whose EventDetails is longer than five bytes count, the
                // same filter the detail query uses. Both date bounds are exclusive.
                query = "Select Min(PendingTimeStamp) as MinDate, Max(PendingTimeStamp) as MaxDate from [dbo].[ModelEvents] with(nolock) where Eventstatus = 4 ";
                // Dates are embedded as text in yyyy/MM/dd HH:mm:ss form, so the server must parse
                // that literal.
                query = query + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                query = query + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                query = query + " and EventDetails is not null ";
                query = query + " and DATALENGTH(EventDetails) > 5 ";

                // After this point, every exit that follows a successful call must hand the index
                // back through FreeDBConn.
                connidx = owner.myDBManager.GetFreeDBConn("getMinMaxDates", ModelName);
                if (connidx == -1)
                {
                    return false;
                }

                if (owner.myDBManager.GetDataReader(query, connidx, ref dr) == false)
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }

                // An aggregate query returns one row even when nothing matches, with both columns
                // NULL. The DateTime casts then throw, and the catch returns false, so RunReport
                // shows the requested range.
                dr.Read();

                minDate = (DateTime)dr["MinDate"];
                maxDate = (DateTime)dr["MaxDate"];

                owner.myDBManager.FreeDBConn(connidx);
                return true;
            }
            catch (Exception err)
            {
                // Frees the connection only if one was taken before the failure.
                if (connidx != -1)
                {
                    owner.myDBManager.FreeDBConn(connidx);
                }
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
        //----------------------------------------------------------------
        //writeTableHeader
        //----------------------------------------------------------------
        private void writeTableHeader()
        {
            try
            {
                string soutput;

                // Opens the first table; every data row and the Totals row are appended below this
                // header by later calls.
                soutput = "<table border='1' BORDERCOLOR=GRAY>";
                soutput = soutput + "<tr>";

                // Column order is results indices 0 to 4, then the row total and accuracy, exactly
                // as addLine2Report emits them.
                soutput = soutput + "<th bgcolor='#EEEEEE' style='width: 50%;'>Detector</th>";
                soutput = soutput + "<th bgcolor='#EEEEEE' style='width: 10%;'>Not classified</th>";
                soutput = soutput + "<th bgcolor='#EEEEEE' style='width: 10%;'>False</th>";
                soutput = soutput + "<th bgcolor='#EEEEEE' style='width: 10%;'>Ignor</th>";
                soutput = soutput + "<th bgcolor='#EEEEEE' style='width: 10%;'>Other</th>";
                soutput = soutput + "<th bgcolor='#EEEEEE' style='width: 10%;'>True</th>";
                soutput = soutput + "<th bgcolor='#EEEEEE' style='width: 10%;'>Total</th>";
                soutput = soutput + "<th bgcolor='#EEEEEE' style='width: 10%;'>Accurecy</th>";

                htmlfile.WriteLine(soutput);
                htmlfile.Flush();
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        //----------------------------------------------------------------
        //writeTableHeader3 - group classification
        //----------------------------------------------------------------
        private void writeTableHeader3()
        {
            try
            {
                string soutput;

                soutput = "<table border='1'  BORDERCOLOR=GRAY>";
                soutput = soutput + "<tr>";

                soutput = soutput + "<th bgcolor='#EEEEEE' style='width: 15%;'>Detector</th>";
                // Header k is group classification k, so column k shows results[k - 1].
                for (int i=1; i <= 17; i++)
                {
                    soutput = soutput + "<th bgcolor='#EEEEEE' style='width: 5%;'>" + i.ToString() + "</th>";
                }
                soutput = soutput + "<th bgcolor='#EEEEEE' style='width: 5%;'>Total</th>";

                htmlfile.WriteLine(soutput);
                htmlfile.Flush();
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        //----------------------------------------------------------------
        //writeTableHeader2 - detailed results
        //----------------------------------------------------------------
        private void writeTableHeader2()
        {
            try
            {
                string soutput;

                soutput = "<table border='1' BORDERCOLOR=GRAY>";
                soutput = soutput + "<tr>";

                // Two columns: the detector name, then one cell listing every alarm key with its
                // count.
                soutput = soutput + "<th bgcolor='#EEEEEE' style='width: 50%;'>Detector</th>";
                soutput = soutput + "<th bgcolor='#EEEEEE' style='width: 50%;'>Details</th>";

                htmlfile.WriteLine(soutput);
                htmlfile.Flush();
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        //----------------------------------------------------------------
        //getDetectorResults_Part1
        //----------------------------------------------------------------
        private bool getDetectorResults_Part1(DateTime fromDate, DateTime toDate, Definitions.AlarmType detector, ref int[] results)
        {
            string query = "";
            SqlDataReader dr = null;
            // This local hides the connidx field, so this method never changes the index
            // getMinMaxDates keeps there.
            int connidx = -1;
            try
            {
                // AlarmFlages & value > 0 keeps events whose flags share any bit with the
                // detector's value. For example, flags 6 match detector values 2 and 4 but not 1.
                query = "Select count(*) as nCount, UserClassification  from [dbo].[ModelEvents] with(nolock) where AlarmFlages >0 and AlarmFlages &";
                // Status values 1, 2, 4, 6 and 7 are counted here, a wider set than the second
                // table and the detail list use.
                query = query + ((int)detector).ToString() + ">0 and (Eventstatus = 1 or Eventstatus = 2 or Eventstatus = 4 or Eventstatus = 6 or Eventstatus = 7)";
                query = query + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                query = query + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                query = query + " and EventDetails is not null ";
                query = query + " and DATALENGTH(EventDetails) > 5 ";
                // Grouping yields one row per distinct UserClassification, and NULL forms its own
                // group.
                query = query + " group by UserClassification";

                connidx = owner.myDBManager.GetFreeDBConn("getDetectorResults", ModelName);
                if (connidx == -1)
                {
                    return false;
                }

                if (owner.myDBManager.GetDataReader(query, connidx, ref dr) == false)
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }

                // Reallocated only after the reader is obtained, so any classification with no row
                // stays zero.
                results = new int[5];
                int userClassification;
                int count;
                while (dr.Read())
                {
                    if (dr["UserClassification"] != DBNull.Value)
                    {
                        userClassification = (int)dr["UserClassification"];
                    }
                    else
                    {
                        // A NULL classification is counted in column 0, shown as Not classified.
                        userClassification = 0;
                    }
                    count = (int)dr["nCount"];
                    // A classification outside 0 to 4 throws IndexOutOfRangeException. The catch
                    // logs it and returns false, and RunReport still prints the counts already
                    // stored.
                    results[userClassification] = count;
                }
                owner.myDBManager.FreeDBConn(connidx);
                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
        //----------------------------------------------------------------
        //getDetectorResults_Part2
        //----------------------------------------------------------------
        private bool getDetectorResults_Part2(DateTime fromDate, DateTime toDate, Definitions.AlarmType detector, ref int[] results)
        {
            string query = "";
            SqlDataReader dr = null;
            int connidx = -1;
            try
            {
                // Only events that have a group classification and a status of 4, 6 or 7 are
                // counted.
                query = "Select count(*) as nCount, EventGroupClassification  from [dbo].[ModelEvents] with(nolock) where EventGroupClassification is not null ";
                // Same bit test as the first table, so an event again counts under each detector
                // whose bit it carries.
                query += " and AlarmFlages & " + ((int)detector).ToString() + ">0 ";
                query += " and (Eventstatus = 4 or Eventstatus = 6 or Eventstatus = 7)";
                query = query + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                query = query + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                query = query + " and EventDetails is not null ";
                query = query + " and DATALENGTH(EventDetails) > 5 ";
                query = query + " group by EventGroupClassification";

                connidx = owner.myDBManager.GetFreeDBConn("getDetectorResults", ModelName);
                if (connidx == -1)
                {
                    return false;
                }

                if (owner.myDBManager.GetDataReader(query, connidx, ref dr) == false)
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }

                //classification 1 is stored at index 0
                results = new int[18];
                int eventClassification;
                int eventClassification2;
                int count;
                while (dr.Read())
                {
                    if (dr["EventGroupClassification"] != DBNull.Value)
                    {
                        eventClassification = (int)dr["EventGroupClassification"];
                    }
                    else
                    {
                        eventClassification = 0;
                    }
                    count = (int)dr["nCount"];

                    // Values of 0 or below are skipped. A value above 18 falls outside the array
                    // and throws into the catch, leaving the counts stored so far.
                    if (eventClassification >= 1)
                    {
                        eventClassification2 = eventClassification - 1;
                        results[eventClassification2] = count;
                    }
                }
                owner.myDBManager.FreeDBConn(connidx);
                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
        //----------------------------------------------------------------
        //getDetectorDetailedResults
        //----------------------------------------------------------------
        private bool getDetectorDetailedResults(DateTime fromDate, DateTime toDate, Definitions.AlarmType detector, ref string[,] resultsStr)
        {
            string query = "";
            SqlDataReader dr = null;
            int connidx = -1;
            string xmlDetails;
            // One document is reused, and LoadXml replaces its content for each event.
            XmlDocument doc = new XmlDocument();
            string key;
            //Sorting
            SortedList<string, int> list1 = new SortedList<string, int>();
            try
            {
                query = "Select * from [dbo].[ModelEvents] with(nolock) where (AlarmFlages &";
                // Status 4 only, so the detail counts cover a narrower set of events than the two
                // tables above.
                query = query + ((int)detector).ToString() + ")>0 and Eventstatus =4 ";         
                query = query + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                query = query + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                query = query + " and EventDetails is not null ";
                query = query + " and DATALENGTH(EventDetails) > 5";

                connidx = owner.myDBManager.GetFreeDBConn("getDetectorResults", ModelName);
                if (connidx == -1)
                {
                    return false;
                }

                if (owner.myDBManager.GetDataReader(query, connidx, ref dr) == false)
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }

                //Event Details may be null
                while (dr.Read())
                {
                    if (dr["EventDetails"] != DBNull.Value)
                    {
                        xmlDetails = (string)dr["EventDetails"];
                        if (xmlDetails.Equals("") == false)
                        {
                            // Malformed XML makes LoadXml throw. The catch returns false, and
                            // resultsStr keeps the array built from the last event that parsed.
                            doc.LoadXml(xmlDetails);
                            // Selects each Key under each Alarm child of the root EventDetails
                            // element. Every occurrence adds one, so a key listed twice in one
                            // event counts twice.
                            foreach (XmlNode node in doc.SelectNodes("EventDetails/Alarm/Key"))
                            {
                                key = node.InnerText;
                                int count;
                                if (list1.ContainsKey(key))
                                {
                                    //Remove and reinsert key with one count more
                                    list1.TryGetValue(key, out count);
                                    list1.Remove(key);
                                    list1.Add(key, count + 1);
                                }
                                else
                                {
                                    //insert first time
                                    list1.Add(key, 1);
                                }

                            }
                            // Rebuilt from the cumulative list after every event, so after the
                            // loop it covers all events. For example, event A with keys X and Y
                            // followed by event B with key X ends as [X,2],[Y,1].
                            resultsStr = new string[list1.Count, 2];
                            int item = 0;
                            foreach (string ItemName in list1.Keys)
                            {
                                int count;
                                list1.TryGetValue(ItemName, out count);
                                resultsStr[item, 0] = ItemName;
                                resultsStr[item, 1] = count.ToString();
                                item++;
                            }
                        }
                    }
                }
                owner.myDBManager.FreeDBConn(connidx);
                return true;

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
        //
        // Add line in report
        //
        private void addLine2Report(Definitions.AlarmType detector, int[] results)
        {
            string soutput = "";
            int lineTotal = 0;
            try
            {
                // Row total over the five classification columns.
                lineTotal = results[0] + results[1] + results[2] + results[3] + results[4];
                soutput = "<tr>";
                soutput = soutput + "<td align='Left'>" + detector.ToString() + "</dt>";
                soutput = soutput + "<td align='Center'>" + results[0].ToString() + "</dt>";
                soutput = soutput + "<td align='Center'>" + results[1].ToString() + "</dt>";
                soutput = soutput + "<td align='Center'>" + results[2].ToString() + "</dt>";
                soutput = soutput + "<td align='Center'>" + results[3].ToString() + "</dt>";
                soutput = soutput + "<td align='Center'>" + results[4].ToString() + "</dt>";
                soutput = soutput + "<td align='Center'>" + lineTotal.ToString() + "</dt>";
                if (lineTotal > 0)
                {
                    // Accuracy is one minus the share classified False (index 1). For example,
                    // counts 2,3,0,1,4 give a total of 10 and 1 - 3/10 = 0.70.
                    soutput = soutput + "<td align='Center'>" + (1 - (double)results[1] / lineTotal).ToString("0.00") + "</dt>";
                }
                else
                {
                    // A detector with no events gets a blank accuracy cell rather than a division
                    // by zero.
                    soutput = soutput + "<td align='Center'> </dt>";
                }
                htmlfile.WriteLine(soutput);
                htmlfile.Flush();
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        //
        // Add total  line in report
        //
        private void addTotalLine2Report(int[] results)
        {
            string soutput = "";
            int lineTotal = 0;

            try
            {
                lineTotal = results[0] + results[1] + results[2] + results[3] + results[4];
                soutput = "<tr>";
                soutput = soutput + "<td align='Left'>Totals</dt>";
                soutput = soutput + "<td align='Center'>" + results[0].ToString() + "</dt>";
                soutput = soutput + "<td align='Center'>" + results[1].ToString() + "</dt>";
                soutput = soutput + "<td align='Center'>" + results[2].ToString() + "</dt>";
                soutput = soutput + "<td align='Center'>" + results[3].ToString() + "</dt>";
                soutput = soutput + "<td align='Center'>" + results[4].ToString() + "</dt>";
                soutput = soutput + "<td align='Center'>" + lineTotal.ToString() + "</dt>";
                if (lineTotal > 0)
                {
                    // Same formula over the summed columns, so the overall figure is weighted by
                    // each detector's event count rather than averaged across detectors.
                    soutput = soutput + "<td align='Center'>" + (1 - (double)results[1] / lineTotal).ToString("0.00") + "</dt>";
                }
                else
                {
                    soutput = soutput + "<td align='Center'> </dt>";
                }
                htmlfile.WriteLine(soutput);
                htmlfile.Flush();
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        //
        // Add line in report  group
        //
        private void addLine2Report_Part2(Definitions.AlarmType detector, int[] results)
        {
            string soutput = "";
            int lineTotal = 0;

            try
            {
                soutput = "<tr>";
                soutput = soutput + "<td align='Left'>" + detector.ToString() + "</dt>";
                // Prints indices 0 to 16 as groups 1 to 17. lineTotal sums only those printed
                // cells, so results[17] is neither shown nor added.
                for (int i=0; i <= 16; i++)
                {
                    soutput = soutput + "<td align='Center'>" + results[i].ToString() + "</dt>";
                    lineTotal = lineTotal + results[i];
                }
                soutput = soutput + "<td align='Center'>" + lineTotal.ToString() + "</dt>";
                
                htmlfile.WriteLine(soutput);
                htmlfile.Flush();
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        //
        // Add toatl line in report group
        //
        private void addTotalLine2Report_Part2(int[] results)
        {
            string soutput = "";
            int lineTotal = 0;

            try
            {
                soutput = "<tr>";
                soutput = soutput + "<td align='Left'>Totals</dt>";
                // Covers the same 0 to 16 range as the detector rows, which keeps the Totals
                // columns aligned.
                for (int i = 0; i < 17; i++)
                {
                    soutput = soutput + "<td align='Center'>" + results[i].ToString() + "</dt>";
                    lineTotal = lineTotal + results[i];
                }
                soutput = soutput + "<td align='Center'>" + lineTotal.ToString() + "</dt>";

                htmlfile.WriteLine(soutput);
                htmlfile.Flush();
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        //
        // Add Detail Line To Report
        //
        private void addDetailLine2Report(Definitions.AlarmType detector, string[,] resultsStr)
        {
            string soutput = "";
            string tmpStr = "";

            try
            {
                soutput = "<tr>";
                soutput = soutput + "<td align='Left'>" + detector.ToString() + "</dt>";
                // A [n,2] array has Length 2n, so Length / 2 is the row count. Each entry renders
                // as key[count] followed by a comma and spaces. When the detail query stored
                // nothing, the entries are null, so ToString throws and the catch logs it, and
                // that detector gets no row.
                for (int i = 0; i < resultsStr.Length / 2; i++)
                {
                    tmpStr = tmpStr + resultsStr[i, 0].ToString() + "[" + resultsStr[i, 1].ToString() + "],    ";
                }
                soutput = soutput + "<td>" + tmpStr + "</td>";
                htmlfile.WriteLine(soutput);
                htmlfile.Flush();
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        //
        // Write page header
        //
        private bool writeHeader( DateTime fromDate, DateTime toDate)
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
                // Generation time on the local clock, separate from the data range shown below it.
                htmlfile.WriteLine("<h4>Report date:" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");

                if (fromDate.Year > 1950)  //if date is 1.1.1900 it means host does not contains any data
                {
                    // When RunReport found event bounds, these are the first and last matching
                    // event times rather than the requested range.
                    htmlfile.WriteLine("<h4>From date:" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "     to date:" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                }
                else
                {
                    htmlfile.WriteLine("<h4>All history</h4>");
                }
                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
    }
}
