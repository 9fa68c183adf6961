/*
 * Builds an HTML report that counts events per group classification over a date window and writes
 * it to a file. RunReport first calls getEventsIdFilterBy, which scans the candidate events and
 * keeps the Ids whose EventDetails XML passes EventFilter. Then getDataReader runs a grouped count
 * query limited to those Ids and leaves its reader in the shared dr field. Each result row is sent
 * by classification to one eventscase_ method, which appends a table row to the shared _shtml
 * field and adds its count to one of five column totals. The totals row, the footer and the
 * closing tags are written last, and then the connection is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Data.SqlClient;
using System.Xml;
using System.Globalization;
namespace DetectorThinClient
{
    /// <summary>
    /// The reader, the HTML buffer and the running counts live in fields that RunReport and its
    /// helpers share, so calls on one instance must not overlap.
    /// </summary>
    public class EventsGroups
    {
        /// <summary>
        /// Supplies myDBManager for connections and readers, and myLogManager for error logging.
        /// </summary>
        private Program owner;
        /// <summary>
        /// Output path opened by RunReport. StreamWriter(string) replaces any content already in
        /// the file.
        /// </summary>
        private string htmlfileName;
        /// <summary>
        /// Passed as the model argument to GetFreeDBConn by both queries.
        /// </summary>
        private string ModelName;
        /// <summary>
        /// Opened and closed by RunReport. The eventscase_ methods also close it when they catch an
        /// exception.
        /// </summary>
        private StreamWriter htmlfile;
        /// <summary>
        /// Reader for the grouped count query. getDataReader fills it, RunReport advances it, and
        /// each eventscase_ method reads NN from its current row. getEventsIdFilterBy uses its own
        /// local reader of the same name.
        /// </summary>
        private SqlDataReader dr;
        /// <summary>
        /// Sum of NN over every row read, including rows whose classification has no case in the
        /// switch. RunReport does not reset it, so repeated runs on one instance keep adding to it.
        /// </summary>
        private int TotalCount;
        /// <summary>
        /// Totals for the five count columns, by index: 0 TRUE, 1 FALSE, 2 OTHER, 3 IGNOR, 4 Not
        /// classified. They are also not reset between runs.
        /// </summary>
        private int[] TotalCountGroups = new int[5];
        /// <summary>
        /// Connection index taken in getDataReader. It is copied to the caller's conIdx only after
        /// the reader has been obtained.
        /// </summary>
        private int connidx = -1;
        /// <summary>
        /// Quoted Id list returned by getEventsIdFilterBy, which always starts with '-1'.
        /// </summary>
        private string _filteredIdList = "";
        /// <summary>
        /// Whole report body. It is public, and it is written to the file in a single WriteLine
        /// once the table is complete.
        /// </summary>
        public string _shtml = "";
        /// <summary>
        /// Only stores its arguments. No file or connection is opened until RunReport runs.
        /// </summary>
        public EventsGroups(Program obj, string filename, string Modeln)
        {
            owner = obj;
            ModelName = Modeln;
            htmlfileName = filename;
        }
        /// <summary>
        /// Returns true when the file is written and the connection released. Any exception is
        /// logged, everything that was opened is closed, and false is returned. FiltersList entries
        /// use the 'Key|AlarmTypeKey' form read by EventFilter. fromTimeSpan and toTimeSpan are
        /// inclusive minute bounds. userClassification and groups are either empty or a
        /// parenthesized SQL list such as '(1,2)', appended after IN.
        /// </summary>
        public bool RunReport(DateTime fromDate, DateTime toDate, List<string> FiltersList, int fromTimeSpan, int toTimeSpan, string userClassification, string groups)
        {


            // Classification of the current row, or -1 when the column is DBNull.
            int prEvent = -1;
            // Stays -1 until getDataReader hands back a connection, so the catch block frees only
            // a connection that was actually handed over.
            int conIdx = -1;
            try
            {
                // Opened before the queries so that the writer exists both for the catch block and
                // for the eventscase_ methods that close it on error.
                htmlfile = new System.IO.StreamWriter(htmlfileName);
                // Must run before the count query, because that query keeps only these Ids. The
                // list returned is never empty, so the IN clause is always added.
                _filteredIdList = getEventsIdFilterBy(fromDate, toDate, FiltersList);
                // Its bool result is not checked here. The loop below relies on dr holding the
                // reader that this call set.
                getDataReader(fromDate, toDate, fromTimeSpan, toTimeSpan, ref conIdx, _filteredIdList, userClassification, groups);
                // Assigning here discards any earlier text in _shtml. The counters are not reset
                // in the same way.
                _shtml = "<hr width = '100%' >";
                _shtml += "<H1> Report 4 : Events classification by group</H1>";
                // With no filters this section is left out, which matches EventFilter accepting
                // every event when the list is empty.
                if (FiltersList.Count > 0)
                {

                    _shtml += "Filter:</p>";
                    for (int i = 0; i < FiltersList.Count; i++)
                    {
                        // Each filter string is printed as given, followed by a paragraph close.
                        _shtml = _shtml + FiltersList[i].ToString() + " </p>";
                    }

                }
                // Write the table header

                writeTableHeader();


                // Returns one row per distinct EventGroupClassification, in ascending order from
                // the ORDER BY. All NULL classifications come back together as one row whose value
                // is DBNull.
                while (dr.Read())
                {

                    // The row is opened here and closed after the switch, so a classification with
                    // no case still produces an empty row.
                    _shtml += "<tr>";

                    if (dr["EventGroupClassification"] != System.DBNull.Value)
                    {
                        // Unboxing cast, so the column value must arrive as a boxed int.
                        prEvent = (int)dr["EventGroupClassification"];

                    }
                    else
                    {
                        prEvent = -1;
                    }
                    // Added before the switch, so counts for classifications without a case reach
                    // TotalCount but no column total. Example: rows for group 2 with 5, group 7
                    // with 3 and group 25 with 4 give TotalCount 12, a TRUE total of 5 and a FALSE
                    // total of 3. The 4 for group 25 shows only in the footer.
                    TotalCount = TotalCount + (int)dr["NN"];
                    // Column mapping: 2, 9, 10, 12, 13 and 14 go to TRUE; 7 and 8 to FALSE; 3, 4,
                    // 5, 6, 11, 16 and 17 to OTHER; 1, 15 and 18 to IGNOR; -1 and 0 to Not
                    // classified. Values outside -1 to 18 match no case.
                    switch (prEvent)
                    {
                        case -1:


                            // -1 is the DBNull classification set above.
                            eventscase_m1(ref _shtml); break;

                        case 0:


                            eventscase_0(ref _shtml); break;

                        case 1:

                            eventscase_1(ref _shtml); break;

                        case 2:

                            eventscase_2(ref _shtml); break;
                        case 3:
                            eventscase_3(ref _shtml); break;
                        case 4:

                            eventscase_4(ref _shtml); break;

                        case 5:
                            eventscase_5(ref _shtml); break;
                        case 6:
                            eventscase_6(ref _shtml); break;

                        case 7:
                            eventscase_7(ref _shtml); break;

                        case 8:
                            eventscase_8(ref _shtml); break;
                        case 9:
                            eventscase_9(ref _shtml); break;
                        case 10:
                            eventscase_10(ref _shtml); break;
                        case 11:
                            eventscase_11(ref _shtml); break;
                        case 12:
                            eventscase_12(ref _shtml); break;
                        case 13:
                            eventscase_13(ref _shtml); break;
                        case 14:
                            eventscase_14(ref _shtml); break;
                        case 15:
                            eventscase_15(ref _shtml); break;
                        case 16:
                            eventscase_16(ref _shtml); break;
                        case 17:
                            eventscase_17(ref _shtml); break;
                        case 18:
                            eventscase_18(ref _shtml); break;
                    }


                    _shtml += "</tr>";
                }
                // Must run before writeTableFooter, because the footer closes the table this
                // totals row belongs to.
                eventscase_total(ref _shtml);
                writeTableFooter();
                // The whole body is written in one call, and the closing tags follow it.
                htmlfile.WriteLine(_shtml);
                htmlfile.Flush();
                htmlfile.WriteLine("</body>");
                htmlfile.WriteLine("</html>");
                htmlfile.Flush();
                htmlfile.Close();
                // Frees the connection that getDataReader handed over, after the file is closed.
                owner.myDBManager.FreeDBConn(conIdx);
                return true;
            }
            catch (Exception ex)
            {
                // Each resource is checked separately, because the exception can come from any
                // step: the writer, either query or a row helper.
                if (htmlfile != null)
                {
                    htmlfile.Close();
                }
                // The reader is closed only while it is still open.
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                }
                // -1 means no connection reached RunReport. getDataReader frees its own connection
                // when opening the reader fails after the connection was taken.
                if (conIdx != -1)
                {
                    owner.myDBManager.FreeDBConn(conIdx);
                }
                // Logs the exception message, class name, method name and current thread name,
                // together with the constant 4.
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        #region DBFunctions
        /// <summary>
        /// Builds the grouped count query from the arguments, takes a connection and opens the
        /// reader into the dr field. Returns false when no connection is free, when the reader
        /// cannot be opened, or on an exception. conIdx receives the connection index only on
        /// success, which tells the caller whether it must free it.
        /// </summary>
        private bool getDataReader(DateTime fromDate, DateTime toDate, int fromTimeSpan, int ToTimeSpan, ref int conIdx, string filteredIdList, string userClassification, string groups)
        {
            string strSQL = "";
            try
            {
                // Cleared first, so any failure leaves the caller's index at -1.
                conIdx = -1;
                // Counts rows per EventGroupClassification. NN is the count(*) column that the row
                // helpers read, and count(*) comes back as int, which matches their (int) casts.
                strSQL = "Select count(*) as NN,EventGroupClassification from ModelEvents with(nolock) where (Eventstatus >= 4 and Eventstatus <= 7) ";
                // Strict bounds on PendingTimeStamp, so an event stamped exactly at fromDate or
                // toDate is left out. Formatting with the invariant culture keeps the literal
                // independent of the machine's regional settings.
                strSQL = strSQL + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                strSQL = strSQL + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                // Same EventDetails, length and severity conditions as getEventsIdFilterBy, so the
                // Ids that filter keeps also meet these conditions.
                strSQL = strSQL + " and EventDetails is not null ";
                strSQL = strSQL + " and DATALENGTH(EventDetails) > 5 ";
                strSQL = strSQL + " and EventSeverity >=0 ";
                // Duration window in minutes, inclusive at both ends; DATEDIFF with mi counts
                // minute boundaries crossed. Example: fromTimeSpan 0 and ToTimeSpan 60 keep events
                // closed within 60 minute boundaries of the pending time. A NULL CloseTimeStamp
                // gives a NULL DATEDIFF, which fails both comparisons.
                strSQL = strSQL + " and DateDiff(mi,PendingTimeStamp, CloseTimeStamp) >=" + fromTimeSpan.ToString();
                strSQL = strSQL + " and DateDiff(mi,PendingTimeStamp, CloseTimeStamp) <=" + ToTimeSpan.ToString();
                // When called from RunReport the list always holds at least '-1', so this clause
                // is always present there.
                if (!filteredIdList.Equals(""))
                {
                    strSQL = strSQL + " and Id in (" + filteredIdList + ")";
                }
                if (!userClassification.Equals(""))
                {
                    // Appended as is after In, so the value must carry its own parentheses, for
                    // example '(1,3)'.
                    strSQL = strSQL + " and UserClassification In " + userClassification;
                }
                if (!groups.Equals(""))
                {
                    // Same form as userClassification. It limits which group rows appear in the
                    // table.
                    strSQL = strSQL + " and EventGroupClassification In " + groups;
                }

                // Grouping gives one row per classification, and ordering sorts the report rows by
                // group number with NULL first.
                strSQL = strSQL + " Group by EventGroupClassification";
                strSQL = strSQL + " Order by EventGroupClassification";
                // Kept in the field and copied to conIdx only once the reader is open.
                connidx = owner.myDBManager.GetFreeDBConn("getDataReader", ModelName);
                if (connidx == -1)
                {
                    return false;
                }
                if (!owner.myDBManager.GetDataReader(strSQL, connidx, ref dr))
                {
                    // Freed here because conIdx is still -1, so the caller would not free it.
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }
                conIdx = connidx;

                return true;

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);

                return false;
            }
        }
        #endregion
        #region Report Functions 
        /// <summary>
        /// Appends the table opening and the eight header cells to _shtml. The five count columns
        /// between Event cause and Sub classification follow TotalCountGroups indexes 0 to 4, and
        /// each eventscase_ method relies on that order when it places its count cell.
        /// </summary>
        private void writeTableHeader()
        {
            try
            {
                _shtml += "<hr width = '100%' >";
                _shtml += "<p>";

                _shtml += "<table border='1'  BORDERCOLOR=GRAY>";
                _shtml += "<tr>";
                _shtml += "<th align = \"left\" bgcolor='#EEEEEE' style='width: 10%;'>No</th>";
                _shtml += "<th align = \"left\" bgcolor='#EEEEEE' style='width: 30%;'>Event cause</th>";
                _shtml += "<th align = \"center\" bgcolor='#EEEEEE' style='width: 10%;'>TRUE (Learning)</th>";
                _shtml += "<th align = \"center\" bgcolor='#EEEEEE' style='width: 10%;'>FALSE (Learning)</th>";
                _shtml += "<th align = \"center\" bgcolor='#EEEEEE' style='width: 10%;'>OTHER (Not Learning)</th>";
                _shtml += "<th align = \"center\" bgcolor='#EEEEEE' style='width: 10%;'>IGNOR (Not Learning)</th>";
                _shtml += "<th align = \"center\" bgcolor='#EEEEEE' style='width: 10%;'>Not classified (Not Learning)</th>";
                _shtml += "<th align = \"center\" bgcolor='#EEEEEE' style='width: 20%;'>Sub classification</th>";
                _shtml += "</tr>";
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);

            }
        }
        /// <summary>
        /// Closes the table and appends TotalCount after it. That total can exceed the sum of the
        /// five column totals when a classification has no case.
        /// </summary>
        private void writeTableFooter()
        {
            try
            {
                _shtml += "</table>";
                _shtml = _shtml + "Total count:" + TotalCount.ToString();

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);

            }
        }
        /// <summary>
        /// Appends the totals row: a label cell, an empty cause cell, the five column totals in
        /// TotalCountGroups order, and an empty sub classification cell. Like the other row helpers
        /// it writes through the ref parameter, which RunReport passes as the _shtml field, so the
        /// return value is not used.
        /// </summary>
        private string eventscase_total(ref string _shtml)
        {

            string line = "";

            try
            {
                {
                    line += "<td>Total</td>";
                    line += "<td> </td>";
                    line = line + "<td align = \"center\">" + TotalCountGroups[0].ToString() + " </td>";
                    line = line + "<td align = \"center\">" + TotalCountGroups[1].ToString() + " </td>";
                    line = line + "<td align = \"center\">" + TotalCountGroups[2].ToString() + " </td>";
                    line = line + "<td align = \"center\">" + TotalCountGroups[3].ToString() + " </td>";
                    line = line + "<td align = \"center\">" + TotalCountGroups[4].ToString() + " </td>";
                    line += "<td align = \"center\"> </td>";
                    _shtml = _shtml + line;
                }
                return _shtml;
            }
            catch (Exception ex)
            {
                // Closing the writer here makes the later writes in RunReport throw, so the run
                // ends in RunReport's catch and returns false.
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;
            }
        }





        /// <summary>
        /// Row for events with no group classification: the count goes in the Not classified column
        /// and into TotalCountGroups[4]. Each eventscase_ method builds its eight cells in a local
        /// string and appends them in one step, so an exception partway through adds no partial set
        /// of cells to _shtml.
        /// </summary>
        private string eventscase_m1(ref string _shtml)
        {

            string line = "";
            try
            {
                {
                    line += "<td>null</td>";
                    line += "<td>Not classified</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    // The DBNull check covers only the cell text. The total on the later line
                    // casts NN without it.
                    if (dr["NN"] != System.DBNull.Value)
                    {
                        line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    }
                    else
                    {
                        line += "<td align = \"center\"> </td>";
                    }
                    line += "<td align = \"center\"> </td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[4] = TotalCountGroups[4] + (int)dr["NN"];

                }
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;
            }
        }

        /// <summary>
        /// Classification 0 is shown like the NULL row, so the table can hold two Not classified
        /// rows that the totals row combines. Example: NULL with 3 and 0 with 2 give a Not
        /// classified total of 5.
        /// </summary>
        private string eventscase_0(ref string _shtml)
        {
            string line = "";
            try
            {
                {
                    line += "<td>0</td>";
                    line += "<td>Not classified</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    if (dr["NN"] != System.DBNull.Value)
                    {
                        line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    }
                    else
                    {
                        line += "<td align = \"center\"> </td>";
                    }
                    line += "<td align = \"center\"> </td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[4] = TotalCountGroups[4] + (int)dr["NN"];
                }
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;

            }
        }

        /// <summary>
        /// Group 1: the count goes in the IGNOR column and TotalCountGroups[3], with sub
        /// classification Maintanance. To move a group to another column, change the position of
        /// its count cell and its TotalCountGroups index together, or the totals row will disagree
        /// with the column.
        /// </summary>
        private string eventscase_1(ref string _shtml)
        {
            string line = "";
            try
            {
                {
                    line += "<td align = \"left\">1</td>";
                    line += "<td align = \"left\">Online sensors maintanance</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Maintanance</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[3] = TotalCountGroups[3] + (int)dr["NN"];

                }
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;

            }
        }

        /// <summary>
        /// Group 2: the count goes in the TRUE column, the first count cell, and in
        /// TotalCountGroups[0].
        /// </summary>
        private string eventscase_2(ref string _shtml)
        {

            string line = "";

            try
            {
                {
                    line += "<td align = \"left\">2</td>";
                    line += "<td align = \"left\">Online sensors dirt</td>";
                    line = line + "<td align = \"center\" >" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Infrastructure</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[0] = TotalCountGroups[0] + (int)dr["NN"];

                }
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;


            }
        }

        /// <summary>
        /// Group 3: the count goes in the OTHER column, the third count cell, and in
        /// TotalCountGroups[2].
        /// </summary>
        private string eventscase_3(ref string _shtml)
        {
            string line = "";
            try
            {
                {
                    line += "<td>3</td>";
                    line += "<td>Online sensors faults</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Infrastructure</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[2] = TotalCountGroups[2] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;


            }
        }

        /// <summary>
        /// Group 4: OTHER column and TotalCountGroups[2], with sub classification Maintanance.
        /// </summary>
        private string eventscase_4(ref string _shtml)
        {
            string line = "";
            try
            {
                {
                    line += "<td>4</td>";
                    line += "<td>Site work</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Maintanance</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[2] = TotalCountGroups[2] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;


            }
        }
        /// <summary>
        /// Group 5: OTHER column and TotalCountGroups[2], with sub classification Infrastructure.
        /// </summary>
        private string eventscase_5(ref string _shtml)
        {
            string line = "";
            try
            {
                {
                    line += "<td>5</td>";
                    line += "<td>Site electricity fault</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Infrastructure</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[2] = TotalCountGroups[2] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;


            }
        }

        /// <summary>
        /// Group 6: OTHER column and TotalCountGroups[2], with sub classification Communication.
        /// </summary>
        private string eventscase_6(ref string _shtml)
        {
            string line = "";
            try
            {
                {
                    line += "<td>6</td>";
                    line += "<td>Communication fault</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Communication</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[2] = TotalCountGroups[2] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;

            }
        }

        /// <summary>
        /// Group 7: the count goes in the FALSE column, the second count cell, and in
        /// TotalCountGroups[1].
        /// </summary>
        private string eventscase_7(ref string _shtml)
        {

            string line = "";

            try
            {
                {
                    line += "<td>7</td>";
                    line += "<td>Wrong detectors setup</td>";
                    line += "<td align = \"center\"> </td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Wrong setup</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[1] = TotalCountGroups[1] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;


            }
        }

        /// <summary>
        /// Group 8: FALSE column and TotalCountGroups[1], with sub classification Operational
        /// change.
        /// </summary>
        private string eventscase_8(ref string _shtml)
        {

            string line = "";

            try
            {
                {
                    line += "<td>8</td>";
                    line += "<td>Operational parameters influence</td>";
                    line += "<td align = \"center\"> </td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Operational change</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[1] = TotalCountGroups[1] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;

            }
        }

        /// <summary>
        /// Group 9: TRUE column and TotalCountGroups[0], with sub classification Infrastructure.
        /// </summary>
        private string eventscase_9(ref string _shtml)
        {
            string line = "";
            try
            {
                {
                    line += "<td>9</td>";
                    line += "<td>Water supply</td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Infrastructure</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[0] = TotalCountGroups[0] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;


            }
        }

        /// <summary>
        /// Group 10: TRUE column and TotalCountGroups[0], with sub classification Defined.
        /// </summary>
        private string eventscase_10(ref string _shtml)
        {
            string line = "";
            try
            {
                {
                    line += "<td>10</td>";
                    line += "<td>TRUE Event</td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Defined</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[0] = TotalCountGroups[0] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;


            }
        }

        /// <summary>
        /// Group 11: OTHER column and TotalCountGroups[2], with sub classification Infra/def.
        /// </summary>
        private string eventscase_11(ref string _shtml)
        {

            string line = "";
            try
            {
                {
                    line += "<td>11</td>";
                    line += "<td>Trend event</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Infra/def</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[2] = TotalCountGroups[2] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;


            }
        }

        /// <summary>
        /// Group 12: TRUE column and TotalCountGroups[0], with sub classification Undefined.
        /// </summary>
        private string eventscase_12(ref string _shtml)
        {
            string line = "";
            try
            {
                {
                    line += "<td>12</td>";
                    line += "<td>Unknown event</td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Undefined</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[0] = TotalCountGroups[0] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;


            }
        }

        /// <summary>
        /// Group 13: TRUE column and TotalCountGroups[0], with sub classification Maintanance.
        /// </summary>
        private string eventscase_13(ref string _shtml)
        {
            string line = "";
            try
            {
                {
                    line += "<td>13</td>";
                    line += "<td>Network works</td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Maintanance</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[0] = TotalCountGroups[0] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;


            }
        }

        /// <summary>
        /// Group 14: TRUE column and TotalCountGroups[0], with sub classification Infrastructure.
        /// </summary>
        private string eventscase_14(ref string _shtml)
        {
            string line = "";
            try
            {
                {
                    line += "<td>14</td>";
                    line += "<td>Network fault</td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Infrastructure</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[0] = TotalCountGroups[0] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;


            }
        }

        /// <summary>
        /// Group 15: IGNOR column, the fourth count cell, and TotalCountGroups[3], with sub
        /// classification Bug.
        /// </summary>
        private string eventscase_15(ref string _shtml)
        {

            string line = "";

            try
            {
                {
                    line += "<td>15</td>";
                    line += "<td>Software bug</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Bug</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[3] = TotalCountGroups[3] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;


            }
        }

        /// <summary>
        /// Group 16: OTHER column and TotalCountGroups[2], with sub classification Calibration.
        /// </summary>
        private string eventscase_16(ref string _shtml)
        {

            string line = "";
            try
            {
                {
                    line += "<td>16</td>";
                    line += "<td>Ignore Smart Detector</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Calibration</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[2] = TotalCountGroups[2] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;


            }
        }

        /// <summary>
        /// Group 17: OTHER column and TotalCountGroups[2], with sub classification Cleaning.
        /// </summary>
        private string eventscase_17(ref string _shtml)
        {
            string line = "";
            try
            {
                {
                    line += "<td>17</td>";
                    line += "<td>Operational</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Cleaning</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[2] = TotalCountGroups[2] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;


            }
        }

        /// <summary>
        /// Group 18: IGNOR column and TotalCountGroups[3], with sub classification Calibration.
        /// </summary>
        private string eventscase_18(ref string _shtml)
        {
            string line = "";
            try
            {
                {
                    line += "<td>18</td>";
                    line += "<td>Learning</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\"> </td>";
                    line = line + "<td align = \"center\">" + ((int)dr["NN"]).ToString() + "</td>";
                    line += "<td align = \"center\"> </td>";
                    line += "<td align = \"center\">Calibration</td>";
                    _shtml = _shtml + line;
                    TotalCountGroups[3] = TotalCountGroups[3] + (int)dr["NN"];
                }
                return _shtml;

            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return _shtml;


            }
        }
        #endregion
        #region FILTES FUNCTIONS 

        /// <summary>
        /// Returns a comma separated, single quoted Id list for use inside an SQL IN clause. It
        /// reads each event in the status 4 to 7 window between the dates that has usable
        /// EventDetails, and appends the Id of each one EventFilter accepts. The list starts with
        /// '-1', and every failure path returns just '-1', so the result is never empty. Example:
        /// if Ids 12 and 40 pass, the result is '-1','12','40'.
        /// </summary>
        private string getEventsIdFilterBy(DateTime fromDate, DateTime toDate, List<string> filtersList)
        {
            string _filteredList = "";
            int CI = -1;
            string strSQL = "";
            // Local reader, separate from the dr field that getDataReader fills.
            SqlDataReader dr = null;
            string event_details = "";
            int eventid = 0;


            try
            {
                // Same status window as the count query, written as equalities. The timespan, user
                // classification and group conditions are left to getDataReader.
                strSQL = "Select * from [dbo].[ModelEvents] with(nolock) where (Eventstatus = 4 OR Eventstatus = 5 OR Eventstatus = 6 OR Eventstatus = 7) ";
                strSQL = strSQL + " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                strSQL = strSQL + " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                strSQL = strSQL + " and EventDetails is not null ";
                strSQL = strSQL + " and DATALENGTH(EventDetails) > 5 ";
                strSQL = strSQL + " and EventSeverity >=0 ";

                CI = owner.myDBManager.GetFreeDBConn("getEventsIdFilterBy-" + ModelName, ModelName);
                // With no free connection only '-1' is returned, so the count query then matches
                // only an Id of '-1'.
                if (CI == -1)
                {
                    return "'-1'";
                }

                if (!owner.myDBManager.GetDataReader(strSQL, CI, ref dr))
                {
                    owner.myDBManager.FreeDBConn(CI);
                    return "'-1'";
                }
                // Seeding with '-1' keeps the IN list valid when no event passes. Because the list
                // is never empty after this, the check below adds a comma before each new Id.
                _filteredList = "'-1'";
                while (dr.Read())
                {
                    event_details = "";
                    // The query already requires EventDetails to be non-null. With a non-empty
                    // filter list, the empty fallback would make LoadXml throw, and EventFilter
                    // treats that as a pass.
                    if (dr["EventDetails"] != System.DBNull.Value)
                    {
                        event_details = (string)dr["EventDetails"];
                    }
                    if (EventFilter(event_details, filtersList) == true)
                    {
                        // Unboxing cast, so Id must arrive as a boxed int.
                        eventid = (int)dr["Id"];
                        if (!_filteredList.Equals(""))
                        {
                            _filteredList = _filteredList + ",";
                        }
                        _filteredList = _filteredList + "'" + eventid.ToString() + "'";
                    }
                }
                // The connection is released before the list is returned.
                owner.myDBManager.FreeDBConn(CI);
                return _filteredList;
            }
            catch
            {
                // On any exception the connection is released and the result falls back to '-1',
                // so the count query only matches an Id of '-1'.
                owner.myDBManager.FreeDBConn(CI);
                return "'-1'";
            }
        }

        /// <summary>
        /// Decides whether one event's EventDetails XML satisfies every filter. A filter has the
        /// form 'Key|AlarmTypeKey' and is satisfied when any Alarm child of the EventDetails root
        /// matches it; '*' on one side matches any value on that side. All filters must be
        /// satisfied, but any single alarm can satisfy a given filter. An empty filter list accepts
        /// every event without parsing.
        /// </summary>
        private bool EventFilter(string xml, List<string> filtersList)
        {
            string eventKey = "";
            string eventTypeKey = "";
            string[] s;
            bool[] filtersStatus;
            int i = 0;
            try
            {
                if (filtersList.Count == 0) return true;
                // One flag per filter, at the same index as in filtersList. Flags only change from
                // false to true, so a match on any alarm sticks.
                filtersStatus = new bool[filtersList.Count];

                XmlDocument doc = new XmlDocument();
                // A null resolver stops the parser from loading external DTDs or entities that the
                // XML refers to.
                doc.XmlResolver = null;
                doc.LoadXml(xml);
                // Only Alarm elements directly under a root named EventDetails are examined. XML
                // with another root yields no alarms, so any non-empty filter list fails.
                foreach (XmlNode node in doc.SelectNodes("EventDetails/Alarm"))
                {
                    // SelectSingleNode returns null when the child is missing, and reading
                    // InnerText then throws. That ends in the catch, which accepts the event.
                    eventKey = node.SelectSingleNode("Key").InnerText;
                    eventTypeKey = node.SelectSingleNode("AlarmTypeKey").InnerText;
                    i = 0;
                    foreach (string f in filtersList)
                    {
                        // Both parts are trimmed before comparing, while alarm values are compared
                        // exactly and case sensitively. A filter without '|' makes s[1] throw,
                        // which also accepts the event through the catch. Any parts after the
                        // second are ignored.
                        s = f.Split('|');
                        // Exact match on both key and type.
                        if (s[0].ToString().Trim().Equals(eventKey) && (s[1].ToString().Trim().Equals(eventTypeKey)))
                        {
                            filtersStatus[i] = true;
                        }
                        // Wildcard key: matches any alarm of the given type.
                        if (s[0].ToString().Trim().Equals("*") && (s[1].ToString().Trim().Equals(eventTypeKey)))
                        {
                            filtersStatus[i] = true;
                        }
                        // Wildcard type: matches any alarm with the given key. '*|*' does not
                        // match everything, because each check needs one side to equal the alarm's
                        // own value.
                        if (s[0].ToString().Trim().Equals(eventKey) && (s[1].ToString().Trim().Equals("*")))
                        {
                            filtersStatus[i] = true;
                        }
                        i++;
                    }
                }
                // Example: filters 'A|T1' and '*|T2' with alarms (A,T1) and (B,T2) set both flags,
                // so the event passes. With only (A,T1) the second flag stays false and the event
                // is rejected.
                for (int f = 0; f < filtersStatus.Length; f++)
                {
                    if (filtersStatus[f] == false)
                    {
                        return false;
                    }

                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is logged, and the event is treated as passing.
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return true;
            }
        }

        #endregion
    }
}
