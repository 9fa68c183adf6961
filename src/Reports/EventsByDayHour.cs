/*
 * Builds an HTML report counting events by weekday and hour of PendingTimeStamp, then opens it in
 * a display form. RunReport calls the steps in a fixed order that depends on shared fields.
 * getDataReader leaves an open reader in dr and its connection index in connidx, and processData
 * drains that reader into eventsCount and frees the connection. Then writeTableHeader,
 * writeResults2html and closeTable build the table in shtml, which only closeTable writes to the
 * file. LowLimitTime and UpperLimitTime are public fields that bound each event's duration in
 * minutes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DetectorThinClient.Reports
{
    public class EventsByDayHour
    {
        //
        //fields
        //
        private Program owner;
        private string htmlfileName = "";
        private string ModelName;
        private StreamWriter htmlfile;
        /// <summary>
        /// Opened by getDataReader and read by processData. It stays open between those two calls.
        /// </summary>
        private SqlDataReader dr;
        //
        private List<string> detectorsTypeList;
        private List<string> variablesList;
        /// <summary>
        /// Both bounds are inclusive minute limits on DateDiff(mi, PendingTimeStamp,
        /// CloseTimeStamp), and they are read only when RunReport runs.
        /// </summary>
        public int UpperLimitTime = 99999;
        public int LowLimitTime = 0;
        /// <summary>
        /// Indexed [DayOfWeek, hour]: day 0 is Sunday and 6 is Saturday, hour runs 0 to 23. Nothing
        /// resets it, so a second RunReport on the same instance adds to the earlier counts.
        /// </summary>
        public int[,] eventsCount = new int[7, 24];
        private int connidx = -1;
        /// <summary>
        /// Table HTML accumulated across three methods. It is never cleared, so on a second
        /// RunReport the earlier table is written again before the new one.
        /// </summary>
        private string shtml = "";


        //----------------------------------------------------------------
        //Constructor
        //----------------------------------------------------------------
        public EventsByDayHour(Program obj, string filename, string Modeln)
        {
            owner = obj;
            htmlfileName = filename;
            ModelName = Modeln;
        }
        //----------------------------------------------------------------
        //Run report
        //----------------------------------------------------------------
        public bool RunReport(DateTime fromDate, DateTime toDate, List<string> FiltersList, string classificationFilter, string eventGroup)
        {
            DateTime minDate = new DateTime();
            DateTime maxDate = new DateTime();
            //
            try
            {
                htmlfile = new StreamWriter(htmlfileName);

                // Uses the actual first and last matching event times for the header when any
                // exist, otherwise the requested range.
                if (getMinMaxDates(fromDate, toDate, ref minDate, ref maxDate) == true)
                {
                    writePageHeader(minDate, maxDate);
                }
                else
                {
                    writePageHeader(fromDate, toDate);
                }
                // The result is not checked. If the query is refused or fails on the first run, dr
                // is still null, processData's catch logs it, and an all-zero grid is written.
                getDataReader(fromDate, toDate, LowLimitTime, UpperLimitTime, classificationFilter);
                processData();
                writeTableHeader();
                writeResults2html();
                closeTable();
                // The report ends with the table; the writer is closed before the form reads the
                // file.
                htmlfile.Close();
                //
                frmXMLDisplay frm = new frmXMLDisplay(htmlfileName, true, owner);
                frm.Show();
                frm.Text = htmlfileName;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.BringToFront();
                return true;
            }
            catch (Exception err)
            {
                // Releases the file even when an exception cut the report short.
                if (htmlfile != null)
                {
                    htmlfile.Close();
                }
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
                query = "Select Min(PendingTimeStamp) as MinDate, Max(PendingTimeStamp) as MaxDate from [dbo].[ModelEvents] with(nolock) where Eventstatus = 4 ";
                query = query + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                query = query + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                query = query + " and EventDetails is not null ";
                query = query + " and DATALENGTH(EventDetails) > 5";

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

                dr.Read();

                // An aggregate over no rows returns a single row of NULLs. Returning false here
                // makes RunReport print the requested range instead.
                if (dr["MinDate"] is DBNull || dr["MaxDate"] is DBNull)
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
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
        //
        // Write page header
        //
        private bool writePageHeader(DateTime fromDate, DateTime toDate)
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
                htmlfile.WriteLine("<h4>Site:" + ModelName + "     [ Server:" + owner.myDBManager.ServerName + "]</h4>");
                htmlfile.WriteLine("<h4>Report date:" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");

                //if date is 1.1.1900 it means host does not contains any data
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
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
        //----------------------------------------------------------------
        //getDataReader
        //----------------------------------------------------------------
        private bool getDataReader(DateTime fromDate, DateTime toDate, int fromTimeSpan, int toTimeSpan, string classificationFilter)
        {
            string query = "";

            try
            {
                // Status values 4, 5, 6 and 7 count, and only events whose details are longer than
                // five bytes.
                query = "Select * from [dbo].[ModelEvents] with(nolock) where (Eventstatus = 4 OR  Eventstatus = 5 OR Eventstatus = 6 OR Eventstatus = 7)";
                query = query + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                query = query + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                // timespan in minute
                query = query + " and DateDiff(mi,PendingTimeStamp, CloseTimeStamp) >=" + fromTimeSpan.ToString();
                // Events with a NULL CloseTimeStamp give a NULL DateDiff, fail both comparisons
                // and are left out.
                query = query + " and DateDiff(mi,PendingTimeStamp, CloseTimeStamp) <=" + toTimeSpan.ToString();
                query = query + " and EventDetails is not null ";
                query = query + " and DATALENGTH(EventDetails) > 5 ";

                // An empty filter adds nothing. Otherwise the text is placed right after IN, so it
                // must be a parenthesized list such as (4,6).
                if (classificationFilter.Equals("") == false)
                {
                    // Only digits, whitespace, commas and parentheses are accepted. For example,
                    // '(4, 6)' passes and '(4;6)' makes the method return false before any
                    // connection is taken.
                    if (Regex.IsMatch(classificationFilter, @"^[\d\s,()]+$") == false)
                    {
                        return false;
                    }
                    query = query + " and EventStatus in " + classificationFilter;
                }

                connidx = owner.myDBManager.GetFreeDBConn("getDataReader", ModelName);
                if (connidx == -1)
                {
                    return false;
                }

                if (owner.myDBManager.GetDataReader(query, connidx, ref dr) == false)
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }

                // On success both the connection and the reader stay open, and processData closes
                // the reader and frees the connection.
                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
        //----------------------------------------------------------------
        //processData
        //----------------------------------------------------------------
        private bool processData() 
        {
            DateTime alerttimestamp = new DateTime();

            try
            {
                while (dr.Read())
                {
                    alerttimestamp = (DateTime)dr["PendingTimeStamp"];
                    int hour = alerttimestamp.Hour;
                    // DayOfWeek converts to 0 for Sunday through 6 for Saturday, matching the
                    // header order. For example, a Tuesday event at 14:05 increments
                    // eventsCount[2, 14].
                    int day = (int)alerttimestamp.DayOfWeek;
                    eventsCount[day, hour] = eventsCount[day, hour] + 1;
                }
                dr.Close();
                owner.myDBManager.FreeDBConn(connidx);
                return true;
            }
            catch (Exception err)
            {
                // Frees the connection only when the reader was still open, that is, when the
                // failure happened while reading rows.
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                    owner.myDBManager.FreeDBConn(connidx);
                }
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
        //
        //Write results table rows
        //
        private void writeResults2html()
        {
            int totalrow = 0;
            int[] totalOfDay = new int[7];

            try
            {
                // Rows are hours and columns are days, the transpose of eventsCount's [day, hour]
                // layout. Each row ends with its total across the week.
                for (int h = 0; h < 24; h++)
                {
                    shtml = shtml + "<tr>";

                    shtml = shtml + "<td  align=\"center\">";
                    shtml = shtml + h.ToString();
                    shtml = shtml + "</td>";
                    totalrow = 0;
                    for (int d = 0; d < 7; d++)
                    {
                        shtml = shtml + "<td>";
                        // The ##0 format prints zero as 0, so empty slots show a digit rather than
                        // a blank cell.
                        shtml = shtml + eventsCount[d, h].ToString("##0");
                        totalrow = totalrow + eventsCount[d, h];
                        shtml = shtml + "</td>";
                        // Column sums collected while the hour rows are built, used by the Totals
                        // row below.
                        totalOfDay[d] = totalOfDay[d] + eventsCount[d, h];
                    }
                    shtml = shtml + "<td>";
                    shtml = shtml + totalrow.ToString("##0");
                    shtml = shtml + "</td>";

                    shtml = shtml + "</tr>";
                }

                // The Totals row has no grand-total cell, so it is one cell shorter than the hour
                // rows.
                shtml = shtml + "<tr>";

                shtml = shtml + "<td  align=\"center\">";
                shtml = shtml + "Total";
                shtml = shtml + "</td>";
                for (int d = 0; d < 7; d++)
                {
                    shtml = shtml + "<td>";
                    shtml = shtml + totalOfDay[d].ToString("##0");
                    shtml = shtml + "</td>";
                }
                shtml = shtml + "</tr>";
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        //
        // WriteHeader
        //
        private void writeTableHeader()
        {
            try
            {
                // Appends to shtml rather than the file; nothing reaches disk until closeTable
                // runs.
                shtml = shtml + "<hr width = '100%' >";
                shtml = shtml + "<p>";
                shtml = shtml + "<table border='1'  BORDERCOLOR=GRAY>";
                shtml = shtml + "<tr>";

                shtml = shtml + "<th bgcolor='#EEEEEE' style='width: 10%;'>Hour</th>";
                // Sunday comes first to match DayOfWeek value 0 in eventsCount.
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
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        //
        // close table and write to file
        //
        private void closeTable()
        {
            try
            {
                shtml = shtml + "</table>";
                shtml = shtml + "</P>";
                // The whole table is written in a single call. An exception earlier in RunReport
                // means no table reaches the file.
                htmlfile.WriteLine(shtml);
                htmlfile.Flush();

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
    }
}
