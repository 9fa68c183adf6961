/*
 * Builds an HTML table that counts model events with status 4 to 7 in each group classification,
 * and writes it to a file. RunReport first calls getEventsIdFilterBy, which scans the events in
 * the date window, tests each event's EventDetails XML with EventFilter and returns a quoted Id
 * list of the events that pass. getDataReader then runs a grouped COUNT query limited to those
 * Ids, a duration window and optional classification lists. For each result row, RunReport picks
 * the eventscase_* builder for that group number, which puts the count under one of five outcome
 * columns and adds it to the matching TotalCountGroups slot. The reader dr, the counters and
 * _shtml are shared instance state, so the row builders only work while RunReport has dr
 * positioned on a row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace DetectorThinClient.Reports
{
    /// <summary>
    /// Each instance produces one report. The counters below are never reset, so a second RunReport
    /// on the same instance adds to the first run's totals.
    /// </summary>
    public class EventsGroups
    {
        /// <summary>
        /// Provides the connection pool (myDBManager) and the log (myLogManager) that every method
        /// here uses.
        /// </summary>
        private Program owner;
        private string htmlfileName;
        /// <summary>
        /// RunReport opens this and closes it on both its success and failure paths; a row builder
        /// that fails also closes it.
        /// </summary>
        private StreamWriter htmlfile;
        /// <summary>
        /// Holds the grouped count query, filled by getDataReader and advanced by RunReport's loop.
        /// The eventscase_* methods read the NN column of whichever row it is on.
        /// </summary>
        private System.Data.SqlClient.SqlDataReader dr;
        /// <summary>
        /// Passed to the connection pool with every connection request made here.
        /// </summary>
        private string ModelName;
        private int ModelIndex;
        /// <summary>
        /// Sum of NN over every returned row, including groups with no row builder, so it can
        /// exceed the five TotalCountGroups slots combined. For example, rows for group 2 (NN 3)
        /// and group 25 (NN 4) give 7 here but only 3 in slot 0.
        /// </summary>
        private int TotalCount = 0;
        /// <summary>
        /// One running total per count column, in header order: 0 TRUE, 1 FALSE, 2 OTHER, 3 IGNOR,
        /// 4 Not classified. Each row builder adds its NN to the slot of the column it fills.
        /// </summary>
        private int[] TotalCountGroups = new int[5];
        /// <summary>
        /// Pool index taken by getDataReader; copied into RunReport's conIdx only once the reader
        /// is open.
        /// </summary>
        private int connidx = -1;
        /// <summary>
        /// Comma-separated, single-quoted Id list from getEventsIdFilterBy that goes into the count
        /// query's IN clause; an empty string means no Id condition.
        /// </summary>
        private string _filteredIdList = "";
        /// <summary>
        /// The whole report body while it is built. RunReport resets it, the helpers append to it
        /// through their ref parameter, and it is written to the file once at the end.
        /// </summary>
        public string _shtml = "";

        /// <summary>
        /// Only stores its arguments; no file or connection is opened until RunReport.
        /// </summary>
        public EventsGroups(Program obj,
                            string filename,string _modelname, int _modelindex)
        {
            owner = obj;
            htmlfileName = filename;
            ModelIndex = _modelindex;
            ModelName = _modelname;
        }

        /// <summary>
        /// Writes the report file and returns true, or logs the exception and returns false.
        /// fromDate and toDate bound PendingTimeStamp exclusively, while fromTimeSpan and
        /// toTimeSpan bound the pending-to-close duration in minutes inclusively.
        /// userClassification and groups, when not empty, are comma lists turned into IN clauses.
        /// </summary>
        public  bool RunReport(DateTime fromDate, DateTime toDate, List<string> FiltersList,
                               int fromTimeSpan, int toTimeSpan,
                               string userClassification, string groups)
        {
            // conIdx stays -1 until getDataReader has an open reader, which tells the catch block
            // whether a connection must be returned.
            int eventgroup = -1, conIdx = -1;
            
            try
            {
                // StreamWriter creates the file at htmlfileName or overwrites an existing one.
                htmlfile = new StreamWriter(htmlfileName);
                // Runs before the count query so that the Ids of events passing the alarm filters
                // can go into that query's IN clause.
                _filteredIdList = getEventsIdFilterBy(fromDate, toDate, FiltersList);
                
                // conIdx comes back by ref and is set only when the reader opened.
                getDataReader(fromDate, toDate,  fromTimeSpan,  toTimeSpan, ref conIdx, _filteredIdList,userClassification,groups);
                
                // Assigned rather than appended, so no text from an earlier run carries over.
                _shtml = "<hr width = '100%' >";
                _shtml += "<H1> Report 4 : Events classification by group</H1>";
                // Each filter string is echoed as its own paragraph above the table.
                if (FiltersList.Count > 0)
                {
                    _shtml += "Filter:</p>";
                    for (int i = 0; i < FiltersList.Count; i++)
                    {
                        _shtml = _shtml + FiltersList[i].ToString() + " </p>";
                    }
                }
                writeTableHeader();

                // Rows arrive one per distinct group in ascending order because of the ORDER BY.
                // SQL Server sorts NULL first, so the unclassified row leads the table.
                while (dr.Read())
                {
                    _shtml += "<tr>";

                    // A NULL group becomes -1 so it reaches the null-row builder instead of
                    // failing the Int32 cast.
                    if (dr["EventGroupClassification"] != DBNull.Value)
                    {
                        eventgroup = (Int32)dr["EventGroupClassification"];
                    }
                    else
                    {
                        eventgroup = -1;
                    }
                    // Added before the switch, so rows whose group has no case still count toward
                    // the footer total.
                    TotalCount += (Int32)dr["NN"];

                    // Each case appends the row's cells to _shtml through the ref argument; the
                    // string the builder returns is not used.
                    switch (eventgroup)
                    {
                        case -1:
                            eventscase_m1(ref _shtml);
                            break;
                        case 0:
                            eventscase_0(ref _shtml);
                            break; 
                        case 1:
                            eventscase_1(ref _shtml);
                            break;
                        case 2:
                            eventscase_2(ref _shtml);
                            break;
                        case 3:
                            eventscase_3(ref _shtml);
                            break;
                        case 4:
                            eventscase_4(ref _shtml);
                            break;
                        case 5:
                            eventscase_5(ref _shtml);
                            break;
                        case 6:
                            eventscase_6(ref _shtml);
                            break;
                        case 7:
                            eventscase_7(ref _shtml);
                            break;
                        case 8:
                            eventscase_8(ref _shtml);
                            break;
                        case 9:
                            eventscase_9(ref _shtml);
                            break;
                        case 10:
                            eventscase_10(ref _shtml);
                            break;
                        case 11:
                            eventscase_11(ref _shtml);
                            break;
                        case 12:
                            eventscase_12(ref _shtml);
                            break;
                        case 13:
                            eventscase_13(ref _shtml);
                            break;
                        case 14:
                            eventscase_14(ref _shtml);
                            break;
                        case 15:
                            eventscase_15(ref _shtml);
                            break;
                        case 16:
                            eventscase_16(ref _shtml);
                            break;
                        case 17:
                            eventscase_17(ref _shtml);
                            break;
                        case 18:
                            eventscase_18(ref _shtml);
                            break;
                        // A group outside -1 to 18 leaves an empty <tr></tr> in the table but is
                        // still counted in TotalCount.
                        default:
                            break;
                    }
                    _shtml += "</tr>";
                }
                // Appended after the loop, once every slot of TotalCountGroups has its final
                // value, and before writeTableFooter closes the table.
                eventscase_total (ref _shtml);
                writeTableFooter();
                // The page body goes to disk in this one call, so if anything fails earlier the
                // file holds none of the report.
                htmlfile.WriteLine(_shtml);
                htmlfile.Flush();
                htmlfile.WriteLine("</body>");
                htmlfile.WriteLine("</html>");
                htmlfile.Flush();
                htmlfile.Close();
                // The reader's connection is released here, or in the catch below on failure.
                owner.myDBManager.FreeDBConn(conIdx);
                return true;
            }
            catch (Exception ex)
            {
                // Closes the file if it was opened. The connection is returned only when conIdx
                // shows that getDataReader handed one over.
                if (htmlfile != null)
                {
                    htmlfile.Close();
                }
                if (conIdx != -1)
                {
                    // The reader is closed before its connection goes back to the pool.
                    if (dr != null && !dr.IsClosed)
                    {
                        dr.Close();
                    }
                    owner.myDBManager.FreeDBConn(conIdx);
                }
                // Logs at level 4 with the class, method and thread names; every catch in this
                // class uses the same call.
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Builds and runs the grouped count query and leaves its reader in dr. On success it
        /// returns true with conIdx set to the connection in use. When no connection is free or
        /// GetDataReader fails, it returns false with conIdx at -1 and has already freed any
        /// connection it took.
        /// </summary>
        private bool getDataReader(DateTime fromDate, DateTime toDate,
                                   int fromTimeSpan, int ToTimeSpan,
                                   ref int conIdx, string filteredIdList,
                                  string userClassification, string groups)
        {
            string sqlstr = "";
            try
            {
                // Reset first so the caller never holds an index that this call did not finish
                // setting up.
                conIdx = -1;
                // Each distinct EventGroupClassification becomes one row, with its event count in
                // NN. Status 4 to 7 is the same set that getEventsIdFilterBy scans, so its Id list
                // covers these events.
                sqlstr = "Select count(*) as NN,EventGroupClassification from [dbo].[ModelEvents] with(nolock) where (Eventstatus >= 4 and Eventstatus <= 7) ";
                // Dates are put into the SQL as text in yyyy/MM/dd HH:mm:ss form. Both bounds are
                // strict, so an event pending exactly at fromDate or toDate is left out.
                sqlstr += " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                sqlstr += " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                // These three conditions repeat those in getEventsIdFilterBy, keeping both queries
                // on the same set of events.
                sqlstr += " and EventDetails is not null ";
                sqlstr += " and DATALENGTH(EventDetails) > 5 ";
                sqlstr += " and EventSeverity >=0 ";
                // The duration is counted in whole minutes from pending to close and kept when it
                // lies in [fromTimeSpan, ToTimeSpan]; for example, 0 and 60 keep events closed
                // within an hour. A NULL CloseTimeStamp makes DateDiff NULL, so such events fail
                // both comparisons.
                sqlstr += " and DateDiff(mi,PendingTimeStamp, CloseTimeStamp) >=" + fromTimeSpan;
                sqlstr += " and DateDiff(mi,PendingTimeStamp, CloseTimeStamp) <=" + ToTimeSpan;
                // An empty list drops the Id condition entirely. getEventsIdFilterBy returns an
                // empty string only from its catch block.
                if (!filteredIdList.Equals("")) { sqlstr += " and Id in (" + filteredIdList + ")"; }
                // Both optional lists go through toSqlInList, so each value becomes a quoted
                // literal.
                if (!userClassification.Equals("")) { sqlstr += " and UserClassification In " + toSqlInList(userClassification); }
                if (!groups.Equals("")) {  sqlstr += " and EventGroupClassification In " + toSqlInList(groups);}

                sqlstr += " Group by EventGroupClassification";
                sqlstr += " Order by EventGroupClassification ";
                
                // The label and the model name are passed with the request; -1 means no connection
                // was free.
                connidx =  owner.myDBManager.GetFreeDBConn("getDataReader", this.ModelName);
                if (connidx == -1)
                {
                    return false;
                }

                // On failure the connection is returned here, because conIdx has not yet been set
                // for the caller to free it.
                if (!owner.myDBManager.GetDataReader(sqlstr, connidx, ref dr))
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }

                // Only now does the caller get the index, which makes RunReport responsible for
                // freeing it.
                conIdx = connidx;
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Turns a comma list, with or without surrounding parentheses or quotes, into a
        /// parenthesized list of single-quoted SQL literals. For example, "(1, '2',3)" loses its
        /// outer parentheses and splits into 1, '2' and 3. Each item is trimmed and stripped of its
        /// edge quotes, giving ('1','2','3').
        /// </summary>
        private string toSqlInList(string list)
        {
            // TrimStart and TrimEnd remove every leading '(' and every trailing ')', not just one.
            // An empty entry, as in "1,,2", becomes ''.
            string[] items = list.Trim().TrimStart('(').TrimEnd(')').Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                // Edge quotes are removed first and any quote left inside is doubled, so a'b
                // becomes 'a''b'.
                items[i] = "'" + items[i].Trim().Trim('\'').Replace("'", "''") + "'";
            }
            return "(" + string.Join(",", items) + ")";
        }
        /// <summary>
        /// Appends a separator and the header row of the eight-column table. Its five count columns
        /// are the ones TotalCountGroups indexes 0 to 4, in the same order.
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
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Closes the table and writes TotalCount after it. It must run after eventscase_total,
        /// because both append to the end of _shtml.
        /// </summary>
        private void writeTableFooter()
        {
            try
            {
                _shtml += "</table>";
                _shtml += "Total count:" + TotalCount.ToString();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Appends the totals cells in header column order, with the five count cells reading
        /// TotalCountGroups 0 to 4. It depends on RunReport having read every row first.
        /// </summary>
        private string eventscase_total(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>Total</td>";
                str += "<td> </td>";
                str += "<td align = \"center\">" + TotalCountGroups[0].ToString()+" </td>";
                str += "<td align = \"center\">" + TotalCountGroups[1].ToString()+" </td>";
                str += "<td align = \"center\">" + TotalCountGroups[2].ToString()+" </td>";
                str += "<td align = \"center\">" + TotalCountGroups[3].ToString() + " </td>";
                str += "<td align = \"center\">" + TotalCountGroups[4].ToString()+" </td>";
                str += "<td align = \"center\"> </td>";
                _shtml += str;
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// Row for the NULL group: its count goes in the Not classified column and into slot 4.
        /// </summary>
        private string eventscase_m1(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>null</td>";
                str += "<td>Not classified</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                if (dr["NN"] != DBNull.Value)
                {
                    str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString()+ "</td>";
                }
                else
                {
                    str += "<td align = \"center\"> </td>";
                }
                str += "<td align = \"center\"> </td>";
                _shtml += str;

                // Slot 4 matches the seventh cell filled above, which keeps the totals row aligned
                // with this column.
                TotalCountGroups[4] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                // Closes the report file and logs. _shtml is returned as it stands, with or
                // without this row's cells.
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// Group 0 is laid out like the NULL group and also adds to slot 4, so the two rows
        /// together make up the Not classified total.
        /// </summary>
        private string eventscase_0(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>0</td>";
                str += "<td>Not classified</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                if (dr["NN"] != DBNull.Value)
                {
                    str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString()+ "</td>";
                }
                else
                {
                    str += "<td align = \"center\"> </td>";
                }
                str += "<td align = \"center\"> </td>";
                _shtml += str;
                TotalCountGroups[4] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// Group 1 counts go in the IGNOR column and slot 3, with sub classification Maintanance.
        /// </summary>
        private string eventscase_1(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td align = \"left\">1</td>";
                str += "<td align = \"left\">Online sensors maintanance</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                // This is the fourth count cell, IGNOR, which is why slot 3 is updated below.
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString()+"</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Maintanance</td>";
                _shtml += str;
                TotalCountGroups[3] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// Group 2 fills the TRUE column and slot 0. Groups 9, 10, 12, 13 and 14 use the same
        /// layout with other labels.
        /// </summary>
        private string eventscase_2(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td align = \"left\">2</td>";
                str += "<td align = \"left\">Online sensors dirt</td>";
                // This is the first count cell, TRUE, which is why slot 0 is updated below.
                str += "<td align = \"center\" >" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Infrastructure</td>";
                _shtml += str;
                TotalCountGroups[0] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// Group 3 counts as OTHER in slot 2. Groups 4, 5, 6, 11, 16 and 17 share this column.
        /// </summary>
        private string eventscase_3(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>3</td>";
                str += "<td>Online sensors faults</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Infrastructure</td>";
                _shtml += str;
                TotalCountGroups[2] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// Same OTHER layout and slot 2 as group 3, with sub classification Maintanance.
        /// </summary>
        private string eventscase_4(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>4</td>";
                str += "<td>Site work</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Maintanance</td>";
                _shtml += str;
                TotalCountGroups[2] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// Same OTHER layout and slot 2 as group 3, with sub classification Infrastructure.
        /// </summary>
        private string eventscase_5(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>5</td>";
                str += "<td>Site electricity fault</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Infrastructure</td>";
                _shtml += str;
                TotalCountGroups[2] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// OTHER column and slot 2, with sub classification Communication.
        /// </summary>
        private string eventscase_6(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>6</td>";
                str += "<td>Communication fault</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Communication</td>";
                _shtml += str;
                TotalCountGroups[2] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// Group 7 fills the FALSE column and slot 1. Only groups 7 and 8 use this column.
        /// </summary>
        private string eventscase_7(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>7</td>";
                str += "<td>Wrong detectors setup</td>";
                str += "<td align = \"center\"> </td>";
                // This is the second count cell, FALSE, which is why slot 1 is updated below.
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Wrong setup</td>";
                _shtml += str;
                TotalCountGroups[1] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// Group 8 shares the FALSE column and slot 1 with group 7.
        /// </summary>
        private string eventscase_8(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>8</td>";
                str += "<td>Operational parameters influence</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Operational change</td>";
                _shtml += str;
                TotalCountGroups[1] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// TRUE column and slot 0, the same as group 2.
        /// </summary>
        private string eventscase_9(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>9</td>";
                str += "<td>Water supply</td>";
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Infrastructure</td>";
                _shtml += str;
                TotalCountGroups[0] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// TRUE column and slot 0, with sub classification Defined.
        /// </summary>
        private string eventscase_10(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>10</td>";
                str += "<td>TRUE Event</td>";
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Defined</td>";
                _shtml += str;
                TotalCountGroups[0] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// OTHER column and slot 2, with sub classification Infra/def.
        /// </summary>
        private string eventscase_11(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>11</td>";
                str += "<td>Trend event</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Infra/def</td>";
                _shtml += str;
                TotalCountGroups[2] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// TRUE column and slot 0, with sub classification Undefined.
        /// </summary>
        private string eventscase_12(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>12</td>";
                str += "<td>Unknown event</td>";
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Undefined</td>";
                _shtml += str;
                TotalCountGroups[0] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// TRUE column and slot 0, with sub classification Maintanance.
        /// </summary>
        private string eventscase_13(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>13</td>";
                str += "<td>Network works</td>";
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Maintanance</td>";
                _shtml += str;
                TotalCountGroups[0] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// TRUE column and slot 0, with sub classification Infrastructure.
        /// </summary>
        private string eventscase_14(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>14</td>";
                str += "<td>Network fault</td>";
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Infrastructure</td>";
                _shtml += str;
                TotalCountGroups[0] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// Group 15 joins groups 1 and 18 in the IGNOR column and slot 3.
        /// </summary>
        private string eventscase_15(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>15</td>";
                str += "<td>Software bug</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Bug</td>";
                _shtml += str;
                TotalCountGroups[3] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// OTHER column and slot 2, with sub classification Calibration.
        /// </summary>
        private string eventscase_16(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>16</td>";
                str += "<td>Ignore Smart Detector</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Calibration</td>";
                _shtml += str;                
                TotalCountGroups[2] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// OTHER column and slot 2, with sub classification Cleaning.
        /// </summary>
        private string eventscase_17(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>17</td>";
                str += "<td>Operational</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Cleaning</td>";
                _shtml += str;
                TotalCountGroups[2] += (Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// The highest mapped group; any larger number falls to RunReport's default case and gets
        /// no cells.
        /// </summary>
        private string eventscase_18(ref string _shtml)
        {
            string str = "";
            try
            {
                str += "<td>18</td>";
                str += "<td>Learning</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">" + ((Int32)dr["NN"]).ToString() + "</td>";
                str += "<td align = \"center\"> </td>";
                str += "<td align = \"center\">Calibration</td>";
                _shtml += str;
                TotalCountGroups[3]+=(Int32)dr["NN"];
                return _shtml;
            }
            catch (Exception ex)
            {
                htmlfile.Close();
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return _shtml;
            }
        }
        /// <summary>
        /// Reads every event in the window with its EventDetails XML, keeps those that EventFilter
        /// accepts and returns their Ids as a quoted comma list that starts with '-1'. If events 12
        /// and 40 pass, the result is '-1','12','40'; if none pass it is just '-1', so the count
        /// query still gets an Id condition. It also returns '-1' when no connection or reader is
        /// available, but an exception returns an empty string, which getDataReader treats as no Id
        /// condition.
        /// </summary>
        private string getEventsIdFilterBy(DateTime fromDate, DateTime toDate,
                                        List<string> filtersList)
        {
            string result = "",sqlstr="";
            int conIdx = -1;
            System.Data.SqlClient.SqlDataReader drr = null;
            string xml = "";
            int id = 0;
            try
            {
                // Uses the same status, date, details and severity conditions as the count query
                // but not the duration or classification ones, which getDataReader applies later.
                sqlstr = "Select * from [dbo].[ModelEvents] with(nolock) where (Eventstatus = 4 OR Eventstatus = 5 OR Eventstatus = 6 OR Eventstatus = 7) ";

                sqlstr += " and PendingTimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                sqlstr += " and PendingTimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                sqlstr += " and EventDetails is not null ";
                sqlstr += " and DATALENGTH(EventDetails) > 5 ";
                sqlstr += " and EventSeverity >=0 ";
                
                conIdx = owner.myDBManager.GetFreeDBConn("getEventsIdFilterBy", this.ModelName);
                if (conIdx == -1)
                {
                    return "'-1'";
                }
                if (!owner.myDBManager.GetDataReader(sqlstr, conIdx, ref drr))
                {
                    owner.myDBManager.FreeDBConn(conIdx);
                    return "'-1'";
                }

                // Starting with '-1' means the list is never empty, so the comma check below is
                // always true after this point.
                result = "'-1'";
                while (drr.Read())
                {
                    xml = "";
                    if (drr["EventDetails"] != DBNull.Value)
                    {
                        xml = (string)drr["EventDetails"];
                    }
                    if (EventFilter(xml, filtersList))
                    {
                        // Id is unboxed as Int32, so the column must be an int.
                        id = (Int32)drr["Id"];
                        if (!result.Equals("")) { result = result+","; }
                        result = result+"'" + id.ToString() + "'";
                    }
                }
                // The reader is read to the end before its connection goes back to the pool.
                owner.myDBManager.FreeDBConn(conIdx);
                return result;
            }
            catch
            {
                owner.myDBManager.FreeDBConn(conIdx);
                return "";
            }
        }
        /// <summary>
        /// Decides whether an event's alarm XML meets every filter. A filter is
        /// "behaviorKey|alarmTypeKey" and is met when some EventDetails/Alarm node has a matching
        /// Key and AlarmTypeKey; '*' on one side matches any value of that key. For example,
        /// filters A|X and *|Y tested against alarms (A,X) and (B,Z) set the flags to true and
        /// false, so the result is false.
        /// </summary>
        private bool EventFilter(string xml,
                                 List<string> filtersList)
        {
            string behaviorkey = "", alarmTypeKey = "";
            string[] arr1;
            bool[] arrayflags;
            int i = 0;
            try
            {
                // With no filters every event is accepted without parsing, so getEventsIdFilterBy
                // then lists every Id.
                if (filtersList.Count == 0) { return true; }
                // One flag per filter, in list order. Once a flag is set, later alarm nodes never
                // clear it.
                arrayflags = new bool[filtersList.Count];

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xml);
                // The path is relative to the document, so alarms are found only when the root
                // element is EventDetails. With no alarms every flag stays false, and a non-empty
                // filter list rejects the event.
                foreach (XmlNode node in xmlDoc.SelectNodes("EventDetails/Alarm"))
                {
                    // An alarm without a Key or AlarmTypeKey child throws here and lands in the
                    // catch, which accepts the event.
                    behaviorkey = node.SelectSingleNode("Key").InnerText;
                    alarmTypeKey = node.SelectSingleNode("AlarmTypeKey").InnerText;
                    i = 0;
                    foreach (string str in filtersList)
                    {
                        // Text before the first '|' is the behavior key and the part after it is
                        // the alarm type; further parts are ignored. A filter with no '|' throws
                        // on arr1[1] and ends in the catch.
                        arr1 = str.Split('|');
                        if (arr1[0].ToString().Trim().Equals(behaviorkey) && arr1[1].ToString().Trim().Equals(alarmTypeKey))
                        {
                            arrayflags[i] = true;
                        }
                        if (arr1[0].ToString().Trim().Equals("*") && arr1[1].ToString().Trim().Equals(alarmTypeKey))
                        {
                            arrayflags[i] = true;
                        }
                        if (arr1[0].ToString().Trim().Equals(behaviorkey) && arr1[1].ToString().Trim().Equals("*"))
                        {
                            arrayflags[i] = true;
                        }
                        i++;
                    }
                }
                // A single unmet filter rejects the event.
                for (int j = 0; j < arrayflags.Length; j++)
                {
                    if (!arrayflags[j])
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Parse and lookup failures are logged, and returning true keeps the event in the
                // Id list.
                owner.myLogManager.AddLine2LogFile(ex.Message,
                GetType().Name,
                MethodInfo.GetCurrentMethod().Name,
                4,
                System.Threading.Thread.CurrentThread.Name);
                return true;
            }
        }
    }
}
