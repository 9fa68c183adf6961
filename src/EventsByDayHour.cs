/*
 * Counts qualifying ModelEvents by weekday and hour of their PendingTimeStamp, writes the counts
 * as an HTML grid and opens that file in a display form. RunReport writes the page header straight
 * to htmlfile. getDataReader then opens a query whose reader is stored in the dr field and left
 * open for processData to drain into eventsCount. The table is built up in the shtml string by
 * writeTableHeader and writeResults2html and only written, with the file closed, by closeTable, so
 * those three must run in that order. The connidx field is shared: getMinMaxDates sets and frees
 * it first, then getDataReader overwrites it with the connection that RunReport frees after
 * processData.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.IO;
using System.Threading;

using System.Reflection;
using System.Text.RegularExpressions;
using DetectorThinClient.Reports;
using System.Data.SqlClient;
using System.Globalization;



namespace DetectorThinClient
{
    public class EventsByDayHour
    {

        Program owner;

        string htmlfileName;
        /// <summary>
        /// Opened by RunReport. writePageHeader writes to it directly, while the table is buffered
        /// in shtml until closeTable.
        /// </summary>
        StreamWriter htmlfile;
        /// <summary>
        /// Left open between getDataReader and processData; it belongs to the connection held in
        /// connidx.
        /// </summary>
        private SqlDataReader dr;
        /// <summary>
        /// Counts indexed as [day, hour], with day 0 for Sunday as in DayOfWeek and hours 0..23. It
        /// is public and only ever incremented, so a second RunReport on the same instance adds
        /// onto the earlier counts.
        /// </summary>
        public int[,] eventsCount = new int[7, 24];
        List<string> detectorsTypeList;
        List<string> variablesList;
        /// <summary>
        /// Inclusive bounds, in minutes, on DateDiff(mi, PendingTimeStamp, CloseTimeStamp); the
        /// defaults 0 and 99999 admit any duration in that span.
        /// </summary>
        public int LowLimitTime = 0;
        public int UpperLimitTime = 99999;
        string ModelName;
        int ModelIndex;
        int connidx = -1;
        /// <summary>
        /// Table buffer, appended to by writeTableHeader and writeResults2html and written out by
        /// closeTable. Like eventsCount, it is never cleared.
        /// </summary>
        string shtml = "";
        public EventsByDayHour(Program obj, string filename, string Mname, int Mindex)
        {
            owner = obj;
            ModelName = Mname;
            ModelIndex = Mindex;
            htmlfileName = filename;

        }

        /// <summary>
        /// classificationFilter must not be null, since getDataReader calls Equals on it; an empty
        /// string disables the filter.
        /// </summary>
        public bool RunReport(DateTime fromDate, DateTime toDate, List<string> FiltersList, string  classificationFilter, string eventGroup)
        {
            DateTime minDate = new DateTime();
            DateTime maxDate = new DateTime();
            try
            {

                htmlfile = new StreamWriter(htmlfileName);
                if (getMinMaxDates(fromDate, toDate, ref minDate, ref maxDate))
                {
                    writePageHeader(minDate, maxDate);
                }
                else
                    writePageHeader(fromDate, toDate);

                // processData runs even when no reader was obtained; its first Read may then
                // throw, which it logs, and the grid shows whatever eventsCount already holds. The
                // connection is freed here only on success, because otherwise connidx is -1 or was
                // already released.
                bool gotReader = getDataReader(fromDate, toDate, LowLimitTime, UpperLimitTime,classificationFilter);
                processData();
                if (gotReader)
                    owner.myDBManager.FreeDBConn(connidx);
                writeTableHeader();
                writeResults2html();
                closeTable();


                frmXMLDisplay xmlDisplayForm = new frmXMLDisplay(htmlfileName, true, owner);
                xmlDisplayForm.Show();
                xmlDisplayForm.Text = htmlfileName;
                xmlDisplayForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                xmlDisplayForm.BringToFront();
                return true;
            }
            catch (Exception exc)
            {
                // htmlfile is still null if the StreamWriter constructor itself threw on a first
                // run, hence the check.
                if (htmlfile != null)
                    htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Returns the first and last PendingTimeStamp among status-4 events in the range, for the
        /// header. When nothing matches, MIN/MAX are NULL, the DateTime cast throws, and the method
        /// logs and returns false.
        /// </summary>
        bool getMinMaxDates(DateTime fromDate, DateTime toDate, ref DateTime minDate, ref DateTime maxDate)
        {
            string strSQL = "";
            SqlDataReader dr = null;

            try
            {
                strSQL = "Select Min(PendingTimeStamp) as MinDate, Max(PendingTimeStamp) as MaxDate from [dbo].[ModelEvents] with(nolock) where Eventstatus = 4 ";
                strSQL = strSQL + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                strSQL = strSQL + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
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
                dr.Read();
                minDate = (DateTime)dr["MinDate"];
                maxDate = (DateTime)dr["MaxDate"];
                owner.myDBManager.FreeDBConn(connidx);
                return true;

            }
            catch (Exception exc)
            {
                // The reader is closed and the connection released before logging, so a failed
                // cast does not keep the connection held.
                if (dr != null)
                    dr.Close();
                if (connidx != -1)
                    owner.myDBManager.FreeDBConn(connidx);
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// A from-date in 1950 or earlier prints All history instead of a range. The dates use the
        /// current culture's date separator because no culture is passed.
        /// </summary>
        bool writePageHeader(DateTime fromDate, DateTime toDate)
        {
            try
            {
                htmlfile.WriteLine("<!DOCTYPE html>");
                htmlfile.WriteLine("<html>");
                htmlfile.WriteLine("<head>");

                htmlfile.WriteLine("<title>  Report 6 : EDS - Events By Days/Hours</title>");
                htmlfile.WriteLine("</head>");
                htmlfile.WriteLine("<body>");

                htmlfile.WriteLine("<h1> Report 6 : EDS - Events By Days/Hours</h1>");
                htmlfile.WriteLine("<h4>Site:" + ModelName + "     [ Server:" + owner.ServerName + "]</h4>");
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

        /// <summary>
        /// Opens the event query but neither reads nor closes it. On true, the reader in dr and the
        /// connection in connidx stay open for processData and RunReport to release.
        /// </summary>
        bool getDataReader(DateTime fromDate, DateTime toDate, int fromTimeSpan, int toTimeSpan, string classificationFilter)
        {
            string strSQL = "";
            try
            {
                // Statuses 4, 5, 6 and 7 count here, a wider set than the status-4 rows that set
                // the header dates.
                strSQL = "Select * from [dbo].[ModelEvents] with(nolock) where (Eventstatus = 4 OR  Eventstatus = 5 OR Eventstatus = 6 OR Eventstatus = 7)";
                strSQL = strSQL + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                strSQL = strSQL + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                // DateDiff counts minute boundaries crossed, so 10:59:50 to 11:00:10 gives 1. A
                // NULL CloseTimeStamp yields NULL, which fails both comparisons and excludes the
                // row.
                strSQL = strSQL + " and DateDiff(mi,PendingTimeStamp, CloseTimeStamp) >=" + fromTimeSpan.ToString();
                strSQL = strSQL + " and DateDiff(mi,PendingTimeStamp, CloseTimeStamp) <=" + toTimeSpan.ToString();
                strSQL = strSQL + " and EventDetails is not null ";
                strSQL = strSQL + " and DATALENGTH(EventDetails) > 5 ";
                if (!classificationFilter.Equals(""))
                {
                    // Only digits, whitespace, commas and parentheses pass, so a list such as (1,
                    // 3) becomes UserClassification In (1, 3). Any other character makes the
                    // filter be skipped, and all classifications are included.
                    if (Regex.IsMatch(classificationFilter, @"^[\d\s,()]+$"))
                    {
                        strSQL = strSQL + " and UserClassification In " + classificationFilter;
                    }
                }

              

                connidx = owner.myDBManager.GetFreeDBConn("getDataReader", ModelName);

                if (connidx == -1)
                {
                    return false;
                }

                if (!owner.myDBManager.GetDataReader(strSQL, connidx, ref dr))
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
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

        /// <summary>
        /// Drains dr into eventsCount and closes the reader, leaving the connection for RunReport
        /// to free.
        /// </summary>
        bool processData()
        {
            DateTime tempTimestamp = new DateTime();
           


            try
            {
                while (dr.Read())
                {
                    tempTimestamp = (DateTime)dr["PendingTimeStamp"];
                    int HourOfDay = tempTimestamp.Hour;
                    // DayOfWeek numbers Sunday as 0, matching the Sun..Sat header order; e.g. an
                    // event pending on a Tuesday at 14:35 increments eventsCount[2, 14].
                    int DayOfWeek = (int)tempTimestamp.DayOfWeek;
                    eventsCount[DayOfWeek, HourOfDay]++;







                }
                dr.Close();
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
        /// Transposes the grid into 24 hour rows, each with one cell per weekday plus the row
        /// total. DaysTotals collects the column sums for the closing Total row, which has seven
        /// day cells and no grand total. The "##0" format prints zero as 0.
        /// </summary>
        void writeResults2html()
        {
            int tmpCount = 0;
            int[] DaysTotals = new int[7];

            try
            {
                for (int i = 0; i < 24; i++)
                {
                    shtml = shtml + "<tr>";
                    shtml = shtml + "<td  align=\"center\">";
                    shtml = shtml + i.ToString();
                    shtml = shtml + "</td>";
                    tmpCount = 0;
                    for (int j = 0; j < 7; j++)
                    {
                        shtml = shtml + "<td>";
                        shtml = shtml + eventsCount[j, i].ToString("##0");
                        tmpCount = tmpCount + eventsCount[j, i];
                        shtml = shtml + "</td>";
                        DaysTotals[j] = DaysTotals[j] + eventsCount[j, i];
                    }
                    shtml = shtml + "<td>";
                    shtml = shtml + tmpCount.ToString("##0");
                    shtml = shtml + "</td>";
                    shtml = shtml + "</tr>";
                }


                shtml = shtml + "<tr>";
                shtml = shtml + "<td  align=\"center\">";
                shtml = shtml + "Total";
                shtml = shtml + "</td>";
                for (int k = 0; k < 7; k++)
                {
                    shtml = shtml + "<td>";
                    shtml = shtml + DaysTotals[k].ToString("##0");
                    shtml = shtml + "</td>";
                }
                shtml = shtml + "</tr>";

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Appends the horizontal rule and header row to shtml; nothing reaches the file yet.
        /// </summary>
        void writeTableHeader()
        {
            try
            {
                shtml = shtml + "<hr width = '100%' >";
                shtml = shtml + "<p>";
               
                shtml = shtml + "<table border='1'  BORDERCOLOR=GRAY>";
                shtml = shtml + "<tr>";
                shtml = shtml + "<th bgcolor='#EEEEEE' style='width: 10%;'>Hour</th>";
                shtml = shtml + "<th bgcolor='#EEEEEE' style='width: 10%;'>Sun</th>";
                shtml = shtml + "<th bgcolor='#EEEEEE' style='width: 10%;'>Mon</th>";
                shtml = shtml + "<th bgcolor='#EEEEEE' style='width: 10%;'>Tue</th>";
                shtml = shtml + "<th bgcolor='#EEEEEE' style='width: 10%;'>Wed</th>";
                shtml = shtml + "<th bgcolor='#EEEEEE' style='width: 10%;'>Thr</th>";
                shtml = shtml + "<th bgcolor='#EEEEEE' style='width: 10%;'>Fri</th>";
                shtml = shtml + "<th bgcolor='#EEEEEE' style='width: 10%;'>Sat</th>";
                shtml = shtml + "<th bgcolor='#EEEEEE' style='width: 10%;'>Total</th>";
                shtml = shtml + "</tr>";

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }

        }

        /// <summary>
        /// Writes the whole buffered table in one call and closes the file. RunReport opens the
        /// display form only after this, so the file is complete by then.
        /// </summary>
        void closeTable()
        {
            try
            {
                shtml = shtml + "</table>";
                shtml = shtml + "</P>";
                htmlfile.WriteLine(shtml);
                htmlfile.Flush();
                htmlfile.Close();
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }

        }

    }
}
