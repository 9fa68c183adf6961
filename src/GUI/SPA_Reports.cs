/*
 * Builds fourteen numbered spatial model reports from SQL Server tables. Each report is returned
 * as an HTML page, and also as comma separated text through a ref parameter. A caller constructs
 * the class with a date window, a DBManager, a logger and an output path, then sets or clears the
 * five filters, then calls one Report_ method. Each report method assembles a SQL string from
 * fixed text, the invariant-culture dates and the filter fields, then reads rows through a
 * connection handle borrowed from DBManager. It builds the HTML and the CSV side by side and
 * writes the HTML to the output path through write_to_file. Errors raised inside a method's try
 * block are logged, and the HTML built so far is returned.
 */
using static DetectorThinClient.Definitions;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System;
using System.Globalization;

namespace DetectorThinClient.GUI
{
    /// <summary>
    /// Holds one report request: the date window, the output file and the filter values sit in
    /// fields, so every Report_ method reads the same state. Several reports can be produced one
    /// after another from a single instance, each overwriting the same output file.
    /// </summary>
    class SPA_Reports
    {
        /// <summary>
        /// Source of pooled connections. Each report asks GetFreeDBConn for an int handle under a
        /// label, runs its query with GetDataReader on that handle, and returns the handle with
        /// FreeDBConn once its reader is closed.
        /// </summary>
        private DBManager myDBManager;
        private string ServerName;
        /// <summary>
        /// Database name passed with every GetFreeDBConn call. Queries that reach other databases
        /// name them explicitly by three-part names in the SQL text.
        /// </summary>
        private string DBName;
        /// <summary>
        /// Every caught exception is written here with the class name, the method name obtained by
        /// reflection and the current thread's name.
        /// </summary>
        private LogManager myLogManager;
        /// <summary>
        /// Lower bound of the report window. Queries format it with the invariant culture as
        /// yyyy/MM/dd HH:mm:ss, while the HTML headings format it with the current culture's date
        /// separator. Report_12 requires it to be a Sunday and uses it alone.
        /// </summary>
        private DateTime StartDate;
        /// <summary>
        /// Upper bound of the window. Most alarm queries keep events whose EndTimeStamp is at or
        /// before it, and the prediction queries of Report_13 and Report_14 keep rows whose
        /// TimeStamp is at or before it.
        /// </summary>
        private DateTime EndDate;
        /// <summary>
        /// Path that write_to_file overwrites. Every report writes to this same path, so only the
        /// most recent report's HTML remains there.
        /// </summary>
        private string FileName;
        /// <summary>
        /// The five filter fields hold one value each, already quote-doubled by SetFilters, and an
        /// empty string means no filter. They start as null, so SetFilters or ClearStationFilters
        /// must run before any report, because every report calls Equals on them.
        /// </summary>
        private string StationsAFilter;
        private string StationsBFilter;
        private string StationsCFilter;
        /// <summary>
        /// Compared with SPAMeasurement1 in the reports that read SPAObjects alone (1, 2, 10, 13
        /// and 14), and with SPAMeasurement2 in the reports that join the alarm tables.
        /// </summary>
        private string MeasurmentFilter;
        /// <summary>
        /// Compared with SPACluster, either on SPAObjects directly or on the joined SPAObjects
        /// alias in the alarm reports.
        /// </summary>
        private string ClusterFilter;

        // This is the constructor object, used when creating the reports class
        public SPA_Reports( string server_name, string db_name, LogManager logger, DateTime start, DateTime end , DBManager myDB, string _FileName)
        {
            // Only stores its arguments. No connection is opened here, and the filter fields
            // remain null until SetFilters or ClearStationFilters is called.
            this.ServerName = server_name;
            this.DBName = db_name;
            this.myLogManager = logger;
            this.StartDate = start;
            this.EndDate = end;
            this.myDBManager = myDB;
            this.FileName = _FileName;
        }
        //This function is used to set the indicated filters, this function gets called when the user uses the fliters option from the analytics panel
        public void SetFilters(string A, string B, string C, string Measurments, string Cluster)
        {
            // Each value is stored with its single quotes doubled, because the reports paste it
            // between quotes as one literal. A null argument stays null, so callers pass an empty
            // string for an unused filter.
            StationsAFilter = EscapeSqlText(A);
            StationsBFilter = EscapeSqlText(B);
            StationsCFilter = EscapeSqlText(C);
            MeasurmentFilter = EscapeSqlText(Measurments);
            ClusterFilter = EscapeSqlText(Cluster);
        }
        // The filters are placed inside quoted sql literals, so single quotes are doubled
        private static string EscapeSqlText(string value)
        {
            // Returns null for null, otherwise a copy with every single quote replaced by two,
            // which SQL Server reads back as one quote inside a quoted literal. For example,
            // O'Hara becomes O''Hara.
            return value == null ? null : value.Replace("'", "''");
        }
        // This function clears all the filers of the report, it gets called whenever the user sets new filters 
        public void ClearStationFilters()
        {
            // Empty strings, not null, are assigned so that the Equals checks in the report
            // methods succeed and every filter clause is skipped.
            StationsAFilter = "";
            StationsBFilter = "";
            StationsCFilter = "";
            MeasurmentFilter = "";
            ClusterFilter = "";
        }

        /// <summary>
        /// Returns the filter wrapped as an IN list, e.g. value X gives " in (X)", or an empty
        /// string when no filter is set. Report_1, 2, 10, 13 and 14 call it only to test whether
        /// the filter is set, then compare the raw field with =.
        /// </summary>
        public string AddStationAFilters()
        {
            string ret = "";
            if(!StationsAFilter.Equals(""))
            {
                ret = ret + " in (" + StationsAFilter + ")";
            }
            return ret;
        }
        /// <summary>
        /// Same shape for the measurement filter: an empty field gives an empty string, otherwise
        /// the value inside " in (...)".
        /// </summary>
        public string AddMeasurmentsFilters()
        {
            string ret = "";
            if (!MeasurmentFilter.Equals(""))
            {
                ret = ret + " in ("+ MeasurmentFilter +")";
            }
            return ret;
        }
        /// <summary>
        /// Same shape for the cluster filter.
        /// </summary>
        public string AddClusterFilters()
        {
            string ret = "";
            if (!ClusterFilter.Equals(""))
            {
                ret = ret + " in (" + ClusterFilter + ")";
            }
            return ret;
        }
        /// <summary>
        /// Same shape for the StationB filter.
        /// </summary>
        public string AddStationBFilters()
        {
            string ret = "";
            if (!StationsBFilter.Equals(""))
            {
                ret = ret + " in (" + StationsBFilter + ")";
            }
            return ret;
        }
        /// <summary>
        /// Same shape for the StationC filter.
        /// </summary>
        public string AddStationCFilters()
        {
            string ret = "";
            if (!StationsCFilter.Equals(""))
            {
                ret = ret + " in (" + StationsCFilter + ")";
            }
            return ret;
        }


        //this function parses the XML string in SPAObjects Table, returns its fields as html table rows, and appends their values to the csv string 
        public string parseSPAXML(string XML, ref string csv)
        {
            string ret = "";
            try
            {
                XmlDocument myXml = new XmlDocument();
                // With XmlResolver set to null, LoadXml fetches no external DTD or entity that the
                // stored XML might reference, so parsing depends only on the string itself.
                myXml.XmlResolver = null;
                // Malformed XML throws here. The catch logs it, csv is left untouched, and an
                // empty string is returned because no row was built yet.
                myXml.LoadXml(XML);
                // SelectNodes on the document node with a bare name matches only a root element
                // named SpatialModelLink, so a document with any other root yields no rows.
                foreach (XmlNode link in myXml.SelectNodes("SpatialModelLink"))
                {
                    // Each direct child becomes one table row of element name and inner text, and
                    // its inner text is also appended to csv followed by a comma. A child with
                    // nested elements contributes the concatenated text of all its descendants.
                    foreach (XmlNode _xx in link.ChildNodes)
                    {
                        ret = ret + "<tr>";
                        ret = ret + "<td>" + _xx.Name + "</td>";
                        ret = ret + "<td>" + _xx.InnerText + "</td>";
                        csv = csv + _xx.InnerText + ",";
                        ret = ret + "</tr>";
                    }
                }
                // Drops the last comma in csv. With child elements this is the comma after the
                // last XML value; with none it is the comma Report_10 wrote before this column. If
                // csv holds no comma at all, LastIndexOf gives -1, Remove throws, and the catch
                // logs it.
                csv = csv.Remove(csv.LastIndexOf(','));
            }catch(Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
            return ret;
        }

        public string[,] GetSqlDataReport9(string interval)
        {
            string[,] table = null;
            try
            {
                string sql = "select Object_Tag ,count(*) from SPA_Historical_Alarms where LimitsViolation = 1 and StartTimeStamp >= '" + StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'" +
                            " and EndTimeStamp <= '" + EndDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and DATEDIFF(minute, StartTimeStamp, EndTimeStamp) <=";

                if (!AddStationAFilters().Equals(""))
                {
                    sql = sql + " and StationA " + AddStationAFilters();
                }
                if (!AddStationBFilters().Equals(""))
                {
                    sql = sql + " and StationB " + AddStationBFilters();
                }
                if (!AddStationCFilters().Equals(""))
                {
                    sql = sql + " and StationC " + AddStationCFilters();
                }
                sql = sql + " and DATEDIFF(minute, StartTimeStamp, EndTimeStamp) > ";
            }catch(Exception)
            {

            }
            return table;
        }

        //This function is used to create the first Spatial Model report,the report includes all the spatial model pairs, and measurements along wiht their configuration
        //The report gets returned and saved as an html file, and the csv of the report is returned through the csv parameter
        public string Report_1(ref string csv)
        {
            // csv is reset so that a caller reusing the same string gets only this report. It
            // stays empty if the query returns no rows.
            csv = "";
            // StartFilter records whether a WHERE has been written yet, so the first active filter
            // opens with where and every later one is joined with and.
            bool StartFilter = false;
            // The heading timestamp uses the current culture's date separator because no culture
            // is passed.
            string tablereport = "<!DOCTYPE html><html><body> <h1>Spatial Model Report No. 1 </h1><h3>" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h3><h2>Objects Parameters Configuration</h2>";
            // totalRows counts data rows for the footer text. myConn is assigned inside the try
            // before any use.
            int myConn,totalRows = 0;
            var reader = (System.Data.SqlClient.SqlDataReader)null;
            // The left join keeps SPAObjects rows that have no PublishPairs row with the same id.
            // Columns supplied only by PublishPairs then arrive as DBNull and print as empty
            // cells.
            string sql = "select a.Id,SPAObjectType,StationAName,stationBName,StationCName,SPACluster,SPAMeasurement1,SPAMeasurement2,SPAMeasurement3,SPA_Regim,DelayTime from SPAObjects as a left join PublishPairs as b on a.Id = b.id";

            #region Filters
            // Example: with StationA set to N1 and Cluster set to K2, the text ends " where
            // StationAName ='N1' and SPACluster ='K2'". With no filters the query lists every
            // object.
            if (!AddStationAFilters().Equals(""))
            {
                sql = sql + " where StationAName ='" + StationsAFilter +"'";
                StartFilter = true;
            }
            if (!AddStationBFilters().Equals(""))
            {
                if (StartFilter)
                {
                    sql = sql + " and StationBName ='" + StationsBFilter + "'";
                }
                else
                {
                    sql = sql + " where StationBName ='" + StationsBFilter + "'";
                    StartFilter = true;
                }
            }
            if(!AddStationCFilters().Equals(""))
            {
                if (StartFilter)
                {
                    sql = sql + " and StationCName ='" + StationsCFilter + "'";
                }
                else
                {
                    sql = sql + " where StationCName ='" + StationsCFilter + "'";
                    StartFilter = true;
                }
            }
            if (!AddMeasurmentsFilters().Equals(""))
            {
                if (StartFilter)
                {
                    sql = sql + " and SPAMeasurement1 ='" + MeasurmentFilter + "'";
                }
                else
                {
                    sql = sql + " where SPAMeasurement1 ='" + MeasurmentFilter + "'";
                    StartFilter = true;
                }
            }

            if (!AddClusterFilters().Equals(""))
            {
                if (StartFilter)
                {
                    sql = sql + " and SPACluster ='" +ClusterFilter+ "'";
                }
                else
                {
                    sql = sql + " where SPACluster='" + ClusterFilter + "'";
                    StartFilter = true;
                }
            }
            #endregion
            // The statement is written to the scratch file before it runs, so the last attempted
            // query can be inspected even if execution fails.
            write_command_to_file(sql);

            try
            {
                SPAObjects spatialObject = default(SPAObjects);
                // The label names this report in the pool. The handle goes back through FreeDBConn
                // after the reader closes.
                myConn = myDBManager.GetFreeDBConn("SPA_Report_1", this.DBName);
                // Short-circuit evaluation means HasRows is read only when GetDataReader reported
                // success. With no rows, neither the table nor the closing body and html tags are
                // added, yet the heading alone is still written to file.
                if (myDBManager.GetDataReader(sql, myConn, ref reader) && reader.HasRows)
                {
                    tablereport = tablereport + "<table border=\"1\">";
                    tablereport = tablereport + "<tr><th>Id</th><th>SPAObjectType</th><th>StationAName</th><th>stationBName</th><th>StationCName</th><th>SPACluster</th><th>SPAMeasurement1</th><th>SPAMeasurement2</th><th>SPAMeasurement3</th><th>SPA_Regim</th><th>DelayTime</th></tr>";
                    // The CSV header is fixed text listing the same eleven columns, in select
                    // order, that the loop below emits for each row.
                    csv = "Id,SPAObjectType,StationAName,stationBName,StationCName,SPACluster,SPAMeasurement1,SPAMeasurement2,SPAMeasurement3,SPA_Regim,DelayTime\n";
                    while (reader.Read())
                    {
                        totalRows++;
                        tablereport = tablereport + "<tr>";
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // A numeric object type is shown as the matching SPAObjects enum name.
                            // If TryParse fails it sets the out value to the enum default, whose
                            // name is printed. A null type falls through to the last branch and
                            // gives an empty cell.
                            if (reader.GetName(i).Equals("SPAObjectType") && (DBNull.Value != reader[i]) )
                            {
                                Enum.TryParse(reader[i].ToString(), out spatialObject);
                                tablereport = tablereport + "<td>" + spatialObject.ToString() + "</td>";
                                csv = csv + spatialObject.ToString(); ;
                            }
                            else if (reader.GetName(i).Equals("StationCName") && (DBNull.Value == reader[i]))
                            {
                                tablereport = tablereport + "<td>" + "/" + "</td>";
                                csv = csv + "/";
                            }
                            else
                            {
                                tablereport = tablereport + "<td>" + reader[i].ToString() + "</td>";
                                csv = csv + reader[i].ToString();
                            }
                            // Commas go between values only, so each CSV line has as many fields
                            // as columns and no trailing comma.
                            if (i < reader.FieldCount - 1)
                            {
                                csv = csv + ",";
                            }
                        }
                        csv = csv + "\n";
                        tablereport = tablereport + "</tr>";
                    }
                    tablereport = tablereport + "<tr>" + "Total Rows : " + totalRows + "</tr>";
                    tablereport = tablereport + "</table>" + "<br/><br/>";
                    tablereport = tablereport + "</body></html>";
                    reader.Close();
                }
                myDBManager.FreeDBConn(myConn);
                write_to_file(tablereport);
                return tablereport;
            }
            catch (Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return tablereport;
            }

        }
        //This function is used to create the second Spatial Model report. This report will output the learning and validation dates according to what the users specified
        //users are allowed to define a question, and get all the pairs that are relevant, this report gets saved to as a where the column named after HTML code, and another column of csv
        public string Report_2(ref string csv)
        {
            csv = "";
            string tablereport = "<!DOCTYPE html><html><body><h1>Spatial Model Report No. 2 </h1><h3>" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h3><h2>Learning and Validation Dates</h2>";
            int myConn;
            var reader = (System.Data.SqlClient.SqlDataReader)null;
            // SPAObjectType = 1 is fixed in the WHERE, so every filter here can simply be joined
            // with and, without the where/and bookkeeping of Report_1.
            string sql = "select Id,SPADescription,LastLearningTimestamp,LastTestingTimestamp,LastWhatIfTimeStamp,RangeReduction from SPAObjects where SPAObjectType = 1 ";

            #region Filters
            if (!AddStationAFilters().Equals(""))
            {
                sql = sql + " and StationAName ='" + StationsAFilter + "'";
            }
            if (!AddStationBFilters().Equals(""))
            {
                sql = sql + " and StationBName ='" + StationsBFilter + "'";
            }
            if (!AddStationCFilters().Equals(""))
            {
                sql = sql + " and StationCName='" + StationsCFilter + "'";
            }
            if (!AddMeasurmentsFilters().Equals(""))
            {
                sql = sql + " and SPAMeasurement1 ='" + MeasurmentFilter + "'";
            }
            if (!AddClusterFilters().Equals(""))
            {
                sql = sql + " and SPACluster ='" + ClusterFilter + "'";
            }
            #endregion
            write_command_to_file(sql);
            try
            {
                myConn = myDBManager.GetFreeDBConn("SPA_Report_2", this.DBName);
                // With no rows only the headings are written to file, and csv stays empty.
                if (myDBManager.GetDataReader(sql, myConn, ref reader) && reader.HasRows)
                {
                    tablereport = tablereport + "<table border=\"1\">";
                    tablereport = tablereport + "<tr><th>Id</th><th>SPADescription</th><th>LastLearningTimestamp</th><th>LastTestingTimestamp</th><th>LastWhatIfTimestamp</th><th>RangeReduction</th></tr>";
                    csv = "Id,SPADescription,LastLearningTimestamp,LastTestingTimestamp,LastWhatIfTimestamp,RangeReduction\n";
                    while (reader.Read())
                    {
                        tablereport = tablereport + "<tr>";
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // A null field gives an empty cell.
                            {
                                tablereport = tablereport + "<td>" + reader[i].ToString() + "</td>";
                                csv = csv + reader[i].ToString();
                                if (i < reader.FieldCount - 1)
                                {
                                    csv = csv + ",";
                                }
                            }
                        }
                        tablereport = tablereport + "</tr>";
                        csv = csv + "\n";
                    }
                    tablereport = tablereport + "</table>" + "<br/><br/>";
                    tablereport = tablereport + "</body></html>";
                    reader.Close();
                }
                myDBManager.FreeDBConn(myConn);
                write_to_file(tablereport);
                return tablereport;
            }
            catch(Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return tablereport;
            }
            
        }

        //This function is used to create the third Spatial Model report. The report includes all the SPA objects with their triggers according to the filters they have chosen
        //This report is the same as which gets presented to the SPA analytics table result.
        public string Report_3(ref string csv)
        {
            csv = "";
            string tablereport = "<!DOCTYPE html><html><body> <h1>Spatial Model Report No. 3 </h1><h3>" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h3><h2>Total count of SPA Events</h2>" +
            "<h3>Time Period: " + StartDate.ToString("yyyy/MM/dd HH:mm:ss") + " - " + EndDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h3>";
            // Two handles are held at once because both readers must be open before either one is
            // read.
            int historyConn, currentConn;
            var reader = (System.Data.SqlClient.SqlDataReader)null;
            var reader1 = (System.Data.SqlClient.SqlDataReader)null;
            // These five totals accumulate both the closed (historical) and the open (current)
            // sums, and feed the Total Events row.
            int total_LimitsViolation_historical = 0;
            int total_PoorPrediction_historical = 0;
            int total_PoorSPALimits_historical = 0;
            int total_NoData_historical = 0;
            int total_Triplet_T_Value_historical = 0;
            string sql;

            try
            {
                // An aggregate without GROUP BY returns exactly one row even when nothing matches,
                // with NULL sums. Each reader therefore yields a single row here.
                sql = "SELECT sum(LimitsViolation) as LimitsViolation," +
                        "sum(PoorPrediction) as PoorPrediction," +
                        "sum(PoorSPALimits) as PoorSPALimits" +
                        " ,sum(NoData) as NoData" +
                        ",sum(Triplet_T_Value) as Triplet_T_Value FROM SPA_Historical_Alarms as A, SPAObjects as B";
                sql = sql + " where A.Object_Id = B.Id ";
                // Closed events must lie fully inside the window: StartTimeStamp at or after
                // StartDate and EndTimeStamp at or before EndDate.
                sql = sql + " and  StartTimeStamp >= '" + StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and EndTimeStamp <= '" + EndDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                if (!StationsAFilter.Equals(""))
                {
                    sql = sql + " and A.StationA = '" + StationsAFilter + "' ";
                }
                if (!StationsBFilter.Equals(""))
                {
                    sql = sql + " and A.StationB = '" + StationsBFilter + "' ";
                }
                if (!StationsCFilter.Equals(""))
                {
                    sql = sql + " and A.StationC = '" + StationsCFilter + "' ";
                }
                if (!ClusterFilter.Equals(""))
                {
                    sql = sql + " and B.SPACluster = '" + ClusterFilter + "' ";
                }
                if (!MeasurmentFilter.Equals(""))
                {
                    sql = sql + " and B.SPAMeasurement2 = '" + MeasurmentFilter + "' ";
                }
                sql = sql + " and StartTimeStamp >= '" + StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and EndTimeStamp <= '" + EndDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                // Only closed events with TriggerTimeStamp later than 2000/01/01 enter the
                // closed-event sums.
                sql = sql + " and TriggerTimeStamp > '2000/01/01 00:00:00'";
                string sql1 = "SELECT sum(LimitsViolation) as LimitsViolation," +
                                "sum(PoorPrediction) as PoorPrediction," +
                                "sum(PoorSPALimits) as PoorSPALimits" +
                                " ,sum(NoData) as NoData " +
                                ",sum(Triplet_T_Value) as Triplet_T_Value FROM SPA_Current_Alarms as A,SPAObjects as B ";
                sql1 = sql1 + " where A.Object_Id = B.Id ";
                // Open events are bounded only by StartTimeStamp >= StartDate. No end bound and no
                // trigger-time condition apply to SPA_Current_Alarms.
                sql1 = sql1 + " and  StartTimeStamp >= '" + StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                if (!StationsAFilter.Equals(""))
                {
                    sql1 = sql1 + " and A.StationA = '" + StationsAFilter + "' ";
                }
                if (!StationsBFilter.Equals(""))
                {
                    sql1 = sql1 + " and A.StationB = '" + StationsBFilter + "' ";
                }
                if (!StationsCFilter.Equals(""))
                {
                    sql1 = sql1 + " and A.StationC = '" + StationsCFilter + "' ";
                }
                if (!ClusterFilter.Equals(""))
                {
                    sql1 = sql1 + " and B.SPACluster = '" + ClusterFilter + "' ";
                }
                if (!MeasurmentFilter.Equals(""))
                {
                    sql1 = sql1 + " and B.SPAMeasurement2 = '" + MeasurmentFilter + "' ";
                }
                historyConn = myDBManager.GetFreeDBConn("SPA_Report_3_historical", this.DBName);
                currentConn = myDBManager.GetFreeDBConn("SPA_Report_3_Current", this.DBName);
                // Both GetDataReader calls must succeed for any table or totals row to be added.
                // The second call is skipped when the first fails.
                if (myDBManager.GetDataReader(sql, historyConn, ref reader) && myDBManager.GetDataReader(sql1, currentConn, ref reader1))
                {
                    // With both aggregate rows present, the table gets a header, then a Closed
                    // Events row from the historical reader, then an Open Events row from the
                    // current reader.
                    if (reader.HasRows && reader1.HasRows)
                    {
                        tablereport = tablereport + "<table border=\"1\">";
                        tablereport = tablereport + "<tr><th></th><th>Limits Violation</th><th>Poor Prediction</th><th>Poor SPA Limits</th><th>No Data</th><th>Triplet_T_Vlaue</th></tr>";
                        csv = csv + ",Limits Violation,Poor Prediction,Poor SPA Limits,No Data,Triplet_T_Vlaue\n";

                        while (reader.Read())
                        {
                            tablereport = tablereport + "<tr><td> Closed Events </td>";
                            csv = csv + "Closed Events,";
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                // In the Closed Events row, a NULL sum adds neither a cell nor a
                                // CSV separator.
                                if (reader[i] != DBNull.Value)
                                {
                                    tablereport = tablereport + "<td>" + reader[i].ToString() + "</td>";
                                    csv = csv + reader[i].ToString();
                                    if (i < reader.FieldCount - 1)
                                    {
                                        csv = csv + ",";
                                    }
                                }
                                // The switch maps column position to category in select order:
                                // LimitsViolation, PoorPrediction, PoorSPALimits, NoData,
                                // Triplet_T_Value.
                                switch (i)
                                {
                                    case 0:
                                        if (reader[i] != DBNull.Value)
                                        {
                                            total_LimitsViolation_historical = total_LimitsViolation_historical + Convert.ToInt32(reader[i]);
                                        }
                                        break;
                                    case 1:
                                        if (reader[i] != DBNull.Value)
                                        {
                                            total_PoorPrediction_historical = total_PoorPrediction_historical + Convert.ToInt32(reader[i]);
                                        }
                                        break;
                                    case 2:
                                        if (reader[i] != DBNull.Value)
                                        {
                                            total_PoorSPALimits_historical = total_PoorSPALimits_historical + Convert.ToInt32(reader[i]);
                                        }
                                        break;
                                    case 3:
                                        if (reader[i] != DBNull.Value)
                                        {
                                            total_NoData_historical = total_NoData_historical + Convert.ToInt32(reader[i]);
                                        }
                                        break;
                                    case 4:
                                        if (reader[i] != DBNull.Value)
                                        {
                                            total_Triplet_T_Value_historical = total_Triplet_T_Value_historical + Convert.ToInt32(reader[i]);
                                        }
                                        break;
                                }
                            }
                            csv = csv + "\n";
                            tablereport = tablereport + "</tr>";
                        }
                        // The historical reader is closed once read, and the current reader is
                        // then read on its own handle.
                        reader.Close();
                        while (reader1.Read())
                        {
                            tablereport = tablereport + "<tr><td> Open Events </td>";
                            csv = csv + "Open Events,";
                            for (int i = 0; i < reader1.FieldCount; i++)
                            {
                                if (reader1[i] != DBNull.Value)
                                {
                                    tablereport = tablereport + "<td>" + reader1[i].ToString() + "</td>";
                                    csv = csv + reader1[i].ToString();
                                }
                                // Here the separator is written even for a NULL sum, so the Open
                                // Events CSV line keeps five value slots.
                                if (i < reader1.FieldCount - 1)
                                {
                                    csv = csv + ",";
                                }
                                // Example: closed LimitsViolation 5 and open LimitsViolation 2
                                // give 7 in the Total Events row.
                                if (reader1[i] != DBNull.Value)
                                {
                                    switch (i)
                                    {
                                        case 0:
                                            total_LimitsViolation_historical = total_LimitsViolation_historical + Convert.ToInt32(reader1[i]);
                                            break;
                                        case 1:
                                            total_PoorPrediction_historical = total_PoorPrediction_historical + Convert.ToInt32(reader1[i]);
                                            break;
                                        case 2:
                                            total_PoorSPALimits_historical = total_PoorSPALimits_historical + Convert.ToInt32(reader1[i]);
                                            break;
                                        case 3:
                                            total_NoData_historical = total_NoData_historical + Convert.ToInt32(reader1[i]);
                                            break;
                                        case 4:
                                            total_Triplet_T_Value_historical = total_Triplet_T_Value_historical + Convert.ToInt32(reader1[i]);
                                            break;
                                    }
                                }

                            }
                            tablereport = tablereport + "</tr>";
                            csv = csv + "\n";
                        }
                        reader1.Close();
                    }

                    // The totals row and closing tags are added whenever both readers were
                    // obtained, even if the inner HasRows test failed.
                    csv = csv + "\n";
                    tablereport = tablereport + "<tr>" + "<td>Total Events</td>" + "<td>" + total_LimitsViolation_historical + "</td>" + "<td>" + total_PoorPrediction_historical + "</td>" + "<td>" + total_PoorSPALimits_historical + "</td>" + "<td>" + total_NoData_historical + "</td>" + "<td>" + total_Triplet_T_Value_historical + "</td>" + "</tr>";
                    csv = csv + "Total Events,"+total_LimitsViolation_historical+","+ total_PoorPrediction_historical + "," + total_PoorSPALimits_historical + "," + total_NoData_historical+","+total_Triplet_T_Value_historical;
                    tablereport = tablereport + "</table>" + "<br/><br/>";
                    tablereport = tablereport + "</body></html>";

                }
                // Both handles are returned before the file write. The readers themselves were
                // closed inside the HasRows branch.
                myDBManager.FreeDBConn(historyConn);
                myDBManager.FreeDBConn(currentConn);
                write_to_file(tablereport);
                return tablereport;
            }
            catch(Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return tablereport;
            }
        }
        //This function is used to take the spatial model report of pairs alarms, it `s the same as the analytics spatial model table in SPA analytics. The report gets returned as an html and saved 
        public string Report_4(ref string csv)
        {
            int myConn;
            int total_LimitsViolation_historical = 0;
            int total_PoorPrediction_historical = 0;
            int total_PoorSPALimits_historical = 0;
            int total_NoData_historical = 0;
            var reader = (System.Data.SqlClient.SqlDataReader)null;
            string sql = null;
            // tablereport starts empty and receives its heading inside the try. The catch returns
            // whatever has been built by then.
            string tablereport = "";
            try
            {
                csv = "";
                tablereport = "<!DOCTYPE html><html><body> <h1>Spatial Model Report No. 4 </h1><h3>" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h3><h2>Total count of SPA Events for Pairs</h2>" +
                "<h3>Time Period: " + StartDate.ToString("yyyy/MM/dd HH:mm:ss") + " - " + EndDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h3>";
                // Column positions matter: Object_Id, StationA and StationB occupy 0 to 2, and the
                // four sums occupy 3 to 6, which the totals switch relies on.
                sql = "select Object_Id,StationA,StationB" +
                            ",sum(LimitsViolation) as LimitsViolation," +
                            "sum(PoorPrediction) as PoorPrediction," +
                            "sum(PoorSPALimits) as PoorSPALimits," +
                            "sum(NoData) as NoData from SPA_Historical_Alarms as A,SPAObjects as B ";
                sql = sql + " where A.Object_Id = B.Id ";
                // Events must start at or after StartDate, end at or before EndDate, and have
                // TriggerTimeStamp after 1900-01-01.
                sql = sql + " and  StartTimeStamp >= '" + StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and EndTimeStamp <= '" + EndDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'" + " and TriggerTimeStamp > '1900-01-01 00:00:00'";

                if (!StationsAFilter.Equals(""))
                {
                    sql = sql + " and A.StationA = '" + StationsAFilter + "' ";
                }
                if (!StationsBFilter.Equals(""))
                {
                    sql = sql + " and A.StationB = '" + StationsBFilter + "' ";
                }
                if (!StationsCFilter.Equals(""))
                {
                    sql = sql + " and A.StationC = '" + StationsCFilter + "' ";
                }
                if (!ClusterFilter.Equals(""))
                {
                    sql = sql + " and B.SPACluster = '" + ClusterFilter + "' ";
                }
                if (!MeasurmentFilter.Equals(""))
                {
                    sql = sql + " and B.SPAMeasurement2 = '" + MeasurmentFilter + "' ";
                }
                // Grouping on object and both stations gives one row per object and station pair.
                sql = sql + " group by A.StationA,A.StationB,A.Object_Id ";
                write_command_to_file(sql);
                myConn = myDBManager.GetFreeDBConn("SPA_Report_four", this.DBName);
                if (myDBManager.GetDataReader(sql, myConn, ref reader) && reader.HasRows)
                {
                    tablereport = tablereport + "<table border=\"1\">";
                    tablereport = tablereport + "<tr>";
                    // Headers come from the reader's column names, so the sum aliases appear
                    // exactly as written in the select.
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        tablereport = tablereport + "<th>" + reader.GetName(i) + "</th>";
                        csv = csv + reader.GetName(i);
                        if(i < reader.FieldCount - 1)
                        {
                            csv = csv + ",";
                        }
                    }
                    tablereport = tablereport + "</tr>";
                    csv = csv + "\n";
                    while (reader.Read())
                    {
                        tablereport = tablereport + "<tr>";
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            tablereport = tablereport + "<td>" + reader[i].ToString() + "</td>";
                            csv = csv + reader[i].ToString();
                            if(i < reader.FieldCount - 1)
                            {
                                csv = csv + ",";
                            }
                            // The i >= 3 test skips the identifier columns. Example: two rows with
                            // LimitsViolation 4 and 1 give a total of 5.
                            if (reader[i] != DBNull.Value && i >= 3)
                            {
                                switch (i)
                                {
                                    case 3:
                                        total_LimitsViolation_historical = total_LimitsViolation_historical + Convert.ToInt32(reader[i]);
                                        break;
                                    case 4:
                                        total_PoorPrediction_historical = total_PoorPrediction_historical + Convert.ToInt32(reader[i]);
                                        break;
                                    case 5:
                                        total_PoorSPALimits_historical = total_PoorSPALimits_historical + Convert.ToInt32(reader[i]);
                                        break;
                                    case 6:
                                        total_NoData_historical = total_NoData_historical + Convert.ToInt32(reader[i]);
                                        break;
                                }
                            }
                        }
                        csv = csv + "\n";
                        tablereport = tablereport + "</tr>";
                    }
                }
                // The blank line and the totals lines are added even when the query returns no
                // rows, giving totals of zero.
                csv = csv + "\n";
                csv = csv + "total_LimitsViolation,total_PoorPrediction,total_PoorSPALimits,total_NoData\n";
                csv = csv + total_LimitsViolation_historical+","+ total_PoorPrediction_historical + "," + total_PoorSPALimits_historical + "," + total_NoData_historical + "\n";
                // Three empty cells pad the totals row so the four sums line up under columns 3 to
                // 6. The two empty tr elements only add spacing.
                tablereport = tablereport + "<tr border=\"0\"></tr><tr border=\"0\"></tr><tr><th></th><th></th><th></th>" +
                    "<th>Total_LimitsViolation</th><th>Total_PoorPrediction</th>" +
                    "<th>Total_PoorSPALimits</th><th>Total_NoData</th></tr>" +
                    "<tr><td></td><td></td><td></td><td>" + total_LimitsViolation_historical + "</td><td>"+ total_PoorPrediction_historical + "</td>" +
                    "<td>" + total_PoorSPALimits_historical + "</td>" + "<td>" + total_NoData_historical+ "</td></tr></table>";
                tablereport = tablereport + "<br/><br/><br/></body></html>";
                reader.Close();
                myDBManager.FreeDBConn(myConn);
                write_to_file(tablereport);
            }
            catch (Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return tablereport;
            }
            return tablereport;
        }

        //This report is for cluster alarms  per object, it`s the same as what is presented in SPA analytics cluster table. The report gets returned as an html, and saved.
        public string Report_5(ref string csv)
        {
            csv = "";
            string tablereport = "<!DOCTYPE html><html><body> <h1>Spatial Model Report No. 5 </h1><h3>" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h3><h2>Total count of SPA Events for Cluster</h2>" +
            "<h3>Time Period: " + StartDate.ToString("yyyy/MM/dd HH:mm:ss") + " - " + EndDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h3>";
            int myConn;
            int total_LimitsViolation = 0;
            int total_PoorPrediction = 0;
            int total_PoorSPALimits = 0;
            int total_NoData = 0;
            var reader = (System.Data.SqlClient.SqlDataReader)null;
            try
            {
                // Grouping by cluster gives one row per SPACluster value, with the four sums at
                // positions 1 to 4, which the switch below maps to the totals.
                string sql = "select B.SPACluster," +
                        "sum(A.LimitsViolation) as LimitsViolation," +
                        "sum(A.PoorPrediction) as PoorPrediction," +
                        "sum(A.PoorSPALimits) as PoorSPALimits," +
                        "sum(A.NoData) as NoData ";
                sql = sql + " from SPA_Historical_Alarms As A, SPAObjects as B ";
                sql = sql + " where A.Object_Id = B.Id ";
                // Here the trigger-time condition is TriggerTimeStamp later than 1901-01-01.
                sql = sql + " and  StartTimeStamp >= '" + StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and EndTimeStamp <= '" + EndDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and TriggerTimeStamp > '1901-01-01 00:00:00'";
                if (!StationsAFilter.Equals(""))
                {
                    sql = sql + " and A.StationA = '" + StationsAFilter + "' ";
                }
                if (!StationsBFilter.Equals(""))
                {
                    sql = sql + " and A.StationB = '" + StationsBFilter + "' ";
                }
                if (!StationsCFilter.Equals(""))
                {
                    sql = sql + " and A.StationC = '" + StationsCFilter + "' ";
                }
                if (!ClusterFilter.Equals(""))
                {
                    sql = sql + " and B.SPACluster = '" + ClusterFilter + "' ";
                }
                if (!MeasurmentFilter.Equals(""))
                {
                    sql = sql + " and B.SPAMeasurement2 = '" + MeasurmentFilter + "' ";
                }
                sql = sql + " Group by B.SPACluster";
                write_command_to_file(sql);

                myConn = myDBManager.GetFreeDBConn("SPA_Report_five", this.DBName);
                if (myDBManager.GetDataReader(sql, myConn, ref reader) && reader.HasRows)
                {
                    tablereport = tablereport + "<table border=\"1\">";
                    tablereport = tablereport + "<tr>";
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        tablereport = tablereport + "<th>" + reader.GetName(i) + "</th>";
                        csv = csv + reader.GetName(i);
                        if(i < reader.FieldCount - 1)
                        {
                            csv = csv + ",";
                        }
                    }
                    csv = csv + "\n";
                    tablereport = tablereport + "</tr>";
                    while (reader.Read())
                    {
                        tablereport = tablereport + "<tr>";
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            tablereport = tablereport + "<td>" + reader[i].ToString() + "</td>";
                            csv = csv + reader[i].ToString();
                            if (i < reader.FieldCount - 1)
                            {
                                csv = csv + ",";
                            }
                            // NULL sums are shown as empty cells and left out of the totals.
                            // SPACluster at position 0 never matches a case.
                            if (reader[i] != DBNull.Value)
                            {
                                switch (i)
                                {
                                    case 1:
                                        total_LimitsViolation = total_LimitsViolation + Convert.ToInt32(reader[i]);
                                        break;
                                    case 2:
                                        total_PoorPrediction = total_PoorPrediction + Convert.ToInt32(reader[i]);
                                        break;
                                    case 3:
                                        total_PoorSPALimits = total_PoorSPALimits + Convert.ToInt32(reader[i]);
                                        break;
                                    case 4:
                                        total_NoData = total_NoData + Convert.ToInt32(reader[i]);
                                        break;
                                }
                            }
                        }
                        csv = csv + "\n";
                        tablereport = tablereport + "</tr>";
                    }
                }
                // The totals lines are written even with no rows, then holding zeros.
                csv = csv + "\n";
                csv = csv + "total_LimitsViolation,total_PoorPrediction,total_PoorSPALimits,total_NoData\n";
                csv = csv + total_LimitsViolation + "," + total_PoorPrediction + "," + total_PoorSPALimits + "," + total_NoData + "\n";
                // One empty cell pads the totals row under the cluster column.
                tablereport = tablereport + "<tr border=\"0\"></tr><tr border=\"0\"></tr><tr><th></th>" +
                    "<th>Total_LimitsViolation</th><th>Total_PoorPrediction</th>" +
                    "<th>Total_PoorSPALimits</th><th>Total_NoData</th></tr>" +
                    "<tr><td></td><td>" +total_LimitsViolation + "</td><td>"+ total_PoorPrediction + "</td>" +
                    "<td>"+ total_PoorSPALimits + "</td>" + "<td>" + total_NoData + "</td></tr></table>";
                tablereport = tablereport + "<br/><br/><br/></body></html>";
                reader.Close();
                myDBManager.FreeDBConn(myConn);
                write_to_file(tablereport);
            }
            catch (Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return tablereport;
            }
            return tablereport;
        }

        //This report is for measurment alarms  per object, it`s the same as what is presented in SPA analytics alarms/measurment table. This report gets returned as HTML, and saved
        public string Report_6(ref string csv)
        {
            csv = "";
            string tablereport = "<!DOCTYPE html><html><body> <h1>Spatial Model Report No. 6 </h1><h3>" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h3><h2>Total count of SPA Events for Measurment</h2>" +
            "<h3>Time Period: " + StartDate.ToString("yyyy/MM/dd HH:mm:ss") + " - " + EndDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h3>";
            int myConn;
            int total_LimitsViolation = 0;
            int total_PoorPrediction = 0;
            int total_PoorSPALimits = 0;
            int total_NoData = 0;
            var reader = (System.Data.SqlClient.SqlDataReader)null;
            string sql;
            try
            {
                // SPAMeasurement2 is aliased Measurment, which becomes the first header since
                // headers are taken from the reader. Rows are grouped by that measurement.
                sql = "select B.SPAMeasurement2 as Measurment, " +
                            "sum(A.LimitsViolation) as LimitsViolation," +
                            " sum(A.PoorPrediction) as PoorPrediction," +
                            "sum(A.PoorSPALimits) as PoorSPALimits," +
                            "sum(A.NoData) as NoData from SPA_Historical_Alarms as A, SPAObjects as B ";
                sql = sql + "where A.Object_Id = B.Id";
                // Events must lie inside the window and have a.TriggerTimeStamp later than
                // 2000/01/01.
                sql = sql + " and  StartTimeStamp >= '" + StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and EndTimeStamp <= '" + EndDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'" + " and a.TriggerTimeStamp > '2000/01/01 00:00:00'";
                if (!StationsAFilter.Equals(""))
                {
                    sql = sql + " and A.StationA = '" + StationsAFilter + "' ";
                }
                if (!StationsBFilter.Equals(""))
                {
                    sql = sql + " and A.StationB = '" + StationsBFilter + "' ";
                }
                if (!StationsCFilter.Equals(""))
                {
                    sql = sql + " and A.StationC = '" + StationsCFilter + "' ";
                }
                if (!ClusterFilter.Equals(""))
                {
                    sql = sql + " and B.SPACluster = '" + ClusterFilter + "' ";
                }
                if (!MeasurmentFilter.Equals(""))
                {
                    sql = sql + " and B.SPAMeasurement2 = '" + MeasurmentFilter + "' ";
                }
                sql = sql + " group by B.SPAMeasurement2 ";
                write_command_to_file(sql);
                myConn = myDBManager.GetFreeDBConn("SPA_Report_six", this.DBName);
                if (myDBManager.GetDataReader(sql, myConn, ref reader) && reader.HasRows)
                {
                    tablereport = tablereport + "<table border=\"1\">";
                    tablereport = tablereport + "<tr>";
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        tablereport = tablereport + "<th>" + reader.GetName(i) + "</th>";
                        csv = csv + reader.GetName(i);
                        if (i < reader.FieldCount - 1)
                        {
                            csv = csv + ",";
                        }
                    }
                    csv = csv + "\n";
                    tablereport = tablereport + "</tr>";
                    while (reader.Read())
                    {
                        tablereport = tablereport + "<tr>";
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            tablereport = tablereport + "<td>" + reader[i].ToString() + "</td>";
                            csv = csv + reader[i].ToString();
                            if (i < reader.FieldCount - 1)
                            {
                                csv = csv + ",";
                            }
                            // Same position-to-total mapping as Report_5: the measurement at
                            // position 0 adds to nothing, and NULL sums are skipped.
                            if (reader[i] != DBNull.Value)
                            {
                                switch (i)
                                {
                                    case 1:
                                        total_LimitsViolation = total_LimitsViolation + Convert.ToInt32(reader[i]);
                                        break;
                                    case 2:
                                        total_PoorPrediction = total_PoorPrediction + Convert.ToInt32(reader[i]);
                                        break;
                                    case 3:
                                        total_PoorSPALimits = total_PoorSPALimits + Convert.ToInt32(reader[i]);
                                        break;
                                    case 4:
                                        total_NoData = total_NoData + Convert.ToInt32(reader[i]);
                                        break;
                                }
                            }
                        }
                        tablereport = tablereport + "</tr>";
                        csv = csv + "\n";
                    }
                }
                csv = csv + "\n";
                csv = csv + "total_LimitsViolation,total_PoorPrediction,total_PoorSPALimits,total_NoData\n";
                csv = csv + total_LimitsViolation + "," + total_PoorPrediction + "," + total_PoorSPALimits + "," + total_NoData + "\n";
                // The totals row is padded with one empty cell under the Measurment column.
                tablereport = tablereport + "<tr border=\"0\"></tr><tr border=\"0\"></tr><tr><th></th>" +
                    "<th>Total_LimitsViolation</th><th>Total_PoorPrediction</th>" +
                    "<th>Total_PoorSPALimits</th><th>Total_NoData</th></tr>" +
                    "<tr><td></td><td>" + total_LimitsViolation + "</td><td>" + total_PoorPrediction + "</td>" + "" +
                    "<td>"+ total_PoorSPALimits + "</td>" +
                    "<td>" + total_NoData + "</td></tr></table>";
                tablereport = tablereport + "<br/><br/><br/></body></html>";
                reader.Close();
                myDBManager.FreeDBConn(myConn);
                write_to_file(tablereport);
            }
            catch (Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return tablereport;
            }
            return tablereport;

        }

        //This function is used to create the purpose that a spatial model site type had the most events, The report will parse all alarms count per model. every model have a type of site, and i join this table togther 
        //to generate this report. This report is the same as which is in the SPA analytics site Type table. The report gets returned as an HTML, and saved.
        public string Report_7(ref string csv)
        {
            var reader = (System.Data.SqlClient.SqlDataReader)null;
            int myConn;
            int total_LimitsViolation = 0;
            int total_PoorPrediction = 0;
            int total_PoorSPALimits = 0;
            int total_NoData = 0;
            string sql;
            string tablereport = "";
            try
            {
                csv = "";
                tablereport = "<!DOCTYPE html><html><body> <h1>Spatial Model Report No. 7 </h1><h3>" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h3><h2>Total count of SPA Events for Site Type</h2>" +
                    "<h3>Time Period: " + StartDate.ToString("yyyy/MM/dd HH:mm:ss") + " - " + EndDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h3>";

                sql = " select B.SiteType, " +
                            "sum(A.LimitsViolation) as LimitsViolation,sum(A.PoorPrediction) as PoorPrediction,sum(A.PoorSPALimits) as PoorSPALimits,sum(A.NoData) as NoData ";
                // ModelsList is read from the MindsetDetectorSystem database by three-part name,
                // while the other two tables are unqualified.
                sql = sql + " from SPA_Historical_Alarms as A ,MindsetDetectorSystem.dbo.ModelsList as B, SPAObjects as C ";
                // Events are matched to a site type through StationB = ModelName. The COLLATE
                // clause makes the comparison use one named collation, which avoids a collation
                // conflict when columns from the two databases are collated differently.
                sql = sql + " where A.StationB = B.ModelName collate SQL_Latin1_General_CP1_CI_AS  and A.Object_Id = C.Id ";
                sql = sql + " and  StartTimeStamp >= '" + StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and EndTimeStamp <= '" + EndDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and a.TriggerTimeStamp > '2000/01/01 00:00:00'";
                if (!StationsAFilter.Equals(""))
                {
                    sql = sql + " and A.StationA = '" + StationsAFilter + "' ";
                }
                if (!StationsBFilter.Equals(""))
                {
                    sql = sql + " and A.StationB = '" + StationsBFilter + "' ";
                }
                if (!StationsCFilter.Equals(""))
                {
                    sql = sql + " and A.StationC = '" + StationsCFilter + "' ";
                }
                if (!ClusterFilter.Equals(""))
                {
                    sql = sql + " and C.SPACluster = '" + ClusterFilter + "' ";
                }
                if (!MeasurmentFilter.Equals(""))
                {
                    sql = sql + " and C.SPAMeasurement2 = '" + MeasurmentFilter + "' ";
                }
                // One row per SiteType, with the four sums at positions 1 to 4.
                sql = sql + " group by B.SiteType ";
                write_command_to_file(sql);

                // site receives the parse result of each row, and TryParse overwrites it every
                // time.
                SiteType site = SiteType.UNKNOWN;

                myConn = myDBManager.GetFreeDBConn("SPA_Report_six", this.DBName);
                if (myDBManager.GetDataReader(sql, myConn, ref reader) && reader.HasRows)
                {
                    tablereport = tablereport + "<table border=\"1\">";
                    tablereport = tablereport + "<tr>";
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        tablereport = tablereport + "<th>" + reader.GetName(i) + "</th>";
                        csv = csv + reader.GetName(i);
                        if (i < reader.FieldCount - 1)
                        {
                            csv = csv + ",";
                        }
                    }
                    tablereport = tablereport + "</tr>";
                    csv = csv + "\n";
                    while (reader.Read())
                    {
                        tablereport = tablereport + "<tr>";
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // A numeric SiteType is shown as the matching SiteType enum name. When
                            // TryParse fails, no cell and no CSV value are written for that
                            // column, though the separator below still is. A NULL SiteType goes to
                            // the else branch and prints empty.
                            if (reader.GetName(i).Equals("SiteType") && reader[i] != DBNull.Value)
                            {
                                if (Enum.TryParse(reader[i].ToString(), out site))
                                {
                                    tablereport = tablereport + "<td>" + site.ToString() + "</td>";
                                    csv = csv + site.ToString();
                                }
                            }
                            else
                            {
                                tablereport = tablereport + "<td>" + reader[i].ToString() + "</td>";
                                csv = csv + reader[i].ToString();
                            }
                            if (i < reader.FieldCount - 1)
                            {
                                csv = csv + ",";
                            }
                            // Same position-to-total mapping as Report_5: position 0, the site
                            // type, never adds to a total.
                            if (reader[i] != DBNull.Value && reader[i] != DBNull.Value)
                            {
                                switch (i)
                                {
                                    case 1:
                                        total_LimitsViolation = total_LimitsViolation + Convert.ToInt32(reader[i]);
                                        break;
                                    case 2:
                                        total_PoorPrediction = total_PoorPrediction + Convert.ToInt32(reader[i]);
                                        break;
                                    case 3:
                                        total_PoorSPALimits = total_PoorSPALimits + Convert.ToInt32(reader[i]);
                                        break;
                                    case 4:
                                        total_NoData = total_NoData + Convert.ToInt32(reader[i]);
                                        break;
                                }
                            }
                        }
                        tablereport = tablereport + "</tr>";
                        csv = csv + "\n";
                    }
                }
                csv = csv + "\n";
                csv = csv + "total_LimitsViolation,total_PoorPrediction,total_PoorSPALimits,total_NoData\n";
                csv = csv + total_LimitsViolation + "," + total_PoorPrediction + "," + total_PoorSPALimits + "," + total_NoData + "\n";
                tablereport = tablereport + "<tr border=\"0\"></tr><tr border=\"0\"></tr><tr><th></th>" +
                    "<th>Total_LimitsViolation</th><th>Total_PoorPrediction</th>" +
                    "<th>Total_PoorSPALimits</th><th>Total_NoData</th></tr>" +
                    "<tr><td></td><td>" + total_LimitsViolation + "</td><td>" + total_PoorPrediction + "</td>" + "" +
                    "<td>" + total_PoorSPALimits + "</td>" +
                    "<td>" + total_NoData + "</td></tr></table>";
                tablereport = tablereport + "<br/><br/><br/></body></html>";
                reader.Close();
                myDBManager.FreeDBConn(myConn);
                write_to_file(tablereport);
                return tablereport;
            }
            catch (Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return tablereport;
            }
        }

        //This function generates a correlation between types of triggers with alarm count per object
        //This report is generated by queriying the database 6 times for 6 different alarm types ( LimitsViolation = 1, PoorPrediction = 1, PoorSPALimits = 1,NoData = 1,Triplet_T_Value>1,Triplet Pair not equal to LimitsViolation )
        //After the queries are done, the results get intialized in a dictionary an object is array is initialized as a value to the key, and the index of this array is determined by the type of the alarm this the first for loop.
        //This value is then updated in the dictionary, and the dictionary is where the results are presented.
        public string Report_8(ref string csv)
        {
            string ret = "";
            csv = "";
            int myConn;
            var reader = (System.Data.SqlClient.SqlDataReader)null;
            // sqls holds six statements, one per event category. The index i of a statement is
            // also the column its counts land in.
            string[] sqls = new string[6];
            // res maps each Object_Id, as text, to six count strings. An object appears only if at
            // least one of the six queries returned it.
            Dictionary<string, string[]> res = new Dictionary<string, string[]>();
            string[] count = { "0", "0", "0", "0", "0", "0" };
            string[] point;
            string[] ids = null;
            try
            {
                ret = "<!DOCTYPE html><html><body> <h1>Spatial Model Report No. 8 </h1><h3>" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h3><h2>Pairs vs Triplets alarms</h2><h3>Time Period: " + StartDate.ToString("yyyy/MM/dd HH:mm:ss") + " - " + EndDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h3>";
                ret = ret + "<table border=\"1\">";
                // The legend labels A to F are the six count columns of the table below, in the
                // same order as sqls.
                ret = ret + "<tr>" +
                            "<tr><td colspan=\"2\">Legend</td>" +
                            "<tr><td>" + "A" + "</td><td>" + "LimitsViolation = 1 " + "</td></tr>" +
                            "<tr><td>" + "B" + "</td><td>" + " PoorPrediction = 1 " + "</td></tr>" +
                            "<tr><td>" + "C" + "</td><td>" + " PoorSPALimits = 1 " + "</td></tr>" +
                            "<tr><td>" + "D" + "</td><td>" + " No_Data = 1 " + "</td></tr>" +
                            "<tr><td>" + "E" + "</td><td>" + " Triplet_T_Value = 1 " + "</td></tr>" +
                            "<tr><td>" + "F" + "</td><td>" + " (LimitsViolation + Triplet_T_Value + PoorPrediction + PoorSPALimits + NoData) >= 2 " + "</td></tr>" +
                            "</table>";
                        ret = ret + "<br/><br/>";
                ret = ret + "<table border=\"1\" width=\"40%\" style=\"text-align:center\">";
                ret = ret + "<tr><th>Id</th><th>A</th><th>B</th><th>C</th><th>D</th><th>E</th><th>F</th></tr>";

                csv = csv + "Id,LimitsViolation = 1, PoorPrediction = 1, PoorSPALimits = 1, NoData = 1 ,Triplet_T_Value = 1 ,(LimitsViolation + Triplet_T_Value + PoorPrediction + PoorSPALimits + No_Data) >= 2 \n";//Summary of Alarms per Pairs
                #region SQL
                for (int i = 0; i < sqls.Length; i++)
                {
                    // Each statement counts events per object within the window. Grouping by both
                    // A.Object_Id and B.Id yields one count row per object because the join makes
                    // them equal.
                    sqls[i] = "select A.Object_Id,B.Id,count(*) as c from[dbo].[SPA_Historical_Alarms] as A, [dbo].[SPAObjects] as B";
                    sqls[i] = sqls[i] + " where StartTimeStamp >= '" + StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and EndTimeStamp <= '" + EndDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and A.Object_Id = B.Id";

                    if (!StationsAFilter.Equals(""))
                    {
                        sqls[i] = sqls[i] + " and A.StationA = '" + StationsAFilter + "' ";
                    }
                    if (!StationsBFilter.Equals(""))
                    {
                        sqls[i] = sqls[i] + " and A.StationB = '" + StationsBFilter + "' ";
                    }
                    if (!StationsCFilter.Equals(""))
                    {
                        sqls[i] = sqls[i] + " and A.StationC = '" + StationsCFilter + "' ";
                    }
                    if (!ClusterFilter.Equals(""))
                    {
                        sqls[i] = sqls[i] + " and B.SPACluster = '" + ClusterFilter + "' ";
                    }
                    if (!MeasurmentFilter.Equals(""))
                    {
                        sqls[i] = sqls[i] + " and B.SPAMeasurement2 = '" + MeasurmentFilter + "' ";
                    }

                    // Cases 0 to 3 keep events where exactly that flag is 1 and the other four
                    // flag columns add to 0. Case 4 keeps events with LimitsViolation 0 and
                    // Triplet_T_Value above 0, with no test on the other flags. Case 5 keeps
                    // events whose five flags add to 2 or more, so one event can count in both
                    // columns 4 and 5.
                    switch (i)
                    {
                        case 0:
                            sqls[i] = sqls[i] + " and A.LimitsViolation = 1 and (A.PoorPrediction + A.PoorSPALimits + A.Triplet_T_Value + A.NoData) = 0 ";
                            break;
                        case 1:
                            sqls[i] = sqls[i] + " and A.PoorPrediction = 1 and (A.LimitsViolation + A.PoorSPALimits + A.Triplet_T_Value + A.NoData) = 0 ";
                            break;
                        case 2:
                            sqls[i] = sqls[i] + " and A.PoorSPALimits = 1 and (A.LimitsViolation + A.PoorPrediction + A.Triplet_T_Value + A.NoData) = 0 ";
                            break;
                        case 3:
                            sqls[i] = sqls[i] + " and A.NoData = 1 and (A.LimitsViolation + A.PoorPrediction + A.Triplet_T_Value + A.PoorSPALimits) = 0 ";
                            break;
                        case 5:
                            sqls[i] = sqls[i] + " and (A.Triplet_T_Value + A.LimitsViolation + A.PoorPrediction + A.NoData + A.PoorSPALimits) >= 2 ";
                            break;
                        case 4:
                            sqls[i] = sqls[i] + " and A.[LimitsViolation] = 0 and(A.Triplet_T_Value) > 0 ";
                            break;
                    }
                    // Only events with Object_Type = 1 are counted, in every category.
                    sqls[i] = sqls[i] + " and A.Object_Type = 1 group by A.Object_Id,B.Id";
                }
                #endregion


                for (int i = 0; i< sqls.Length; i++)
                {
                    // Each statement gets its own handle, labelled with its index, which is
                    // released before the next statement runs.
                    myConn = myDBManager.GetFreeDBConn("report_8_com_" + i, this.DBName);
                    if (myDBManager.GetDataReader(sqls[i], myConn, ref reader) && reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // A new object starts as six "0" strings, so columns without matching
                            // rows show 0 rather than blank.
                            if (!res.ContainsKey(reader["Object_Id"].ToString()))
                            {
                                count = new string[6];
                                count[0] = "0";
                                count[1] = "0";
                                count[2] = "0";
                                count[3] = "0";
                                count[4] = "0";
                                count[5] = "0";
                                res.Add(reader["Object_Id"].ToString(), count);
                            }
                            // The stored array is copied, the count of this statement's column
                            // replaces its slot, and the entry is removed and re-added with the
                            // copy. Example: object 17 returned by statement 0 with c = 3 and by
                            // statement 5 with c = 2 ends as 3,0,0,0,0,2.
                            res.TryGetValue(reader["Object_Id"].ToString(), out ids);
                            point = new string[6];
                            for (int j = 0; j < ids.Length; j++)
                            {
                                point[j] = ids[j];
                            }

                            point[i] = reader["c"].ToString();
                            res.Remove(reader["Object_Id"].ToString());
                            res.Add(reader["Object_Id"].ToString(), point);
                        }
                    }
                    reader.Close();
                    myDBManager.FreeDBConn(myConn);
                }
                // Objects are emitted in the dictionary's enumeration order, not sorted by id.
                // Each CSV value is followed by a comma, so lines end with a trailing comma before
                // the newline.
                foreach(KeyValuePair<string,string[]>x in res)
                {
                    ret = ret + "<tr><td>" + x.Key + "</td>";
                    csv = csv + x.Key + ",";
                    for(int m = 0; m < x.Value.Length; m++)
                    {
                        ret = ret + "<td>" + x.Value[m] + "</td>";
                        csv = csv + x.Value[m] + ",";
                    }
                    csv = csv + "\n";
                    ret = ret + "</tr>";
                }
                ret = ret + "</table>" + "</body></html>";
                write_to_file(ret);
                return ret;
            }
            catch (Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return ret;
            }
        }

        // This report counts the events per site by their length in minutes, it gets returned as an HTML
        public string Report_9(ref string csv)
        {
            csv = "";
            int myConn;
            string tablereport = "<!DOCTYPE html><html><body><h1>Spatial Model Report No. 9 </h1><h3>" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h3><h2>Time Distribution of Events in Minutes</h2>";
            tablereport = tablereport + "<h3>Each cell contains count of events from a specific site with the column length in minutes</h3>";
            int total = 0;
            var reader = (System.Data.SqlClient.SqlDataReader)null;
            // counts holds the seven duration buckets of the station being accumulated: 1-9,
            // 10-19, 20-29, 30-39, 40-49, 50-59, and 60 or more minutes.
            int[] counts = new int[7];
            string sql = null;
            try
            {
                // ids holds the StationB of the previous row. The empty string marks that no
                // station has been read yet.
                string ids = "";
                // DATEDIFF with n counts the minute boundaries crossed between start and end. The
                // > 0 condition drops events that cross none, so every counted duration is at
                // least 1. EndTimeStamp must also be after 2020-01-01.
                sql = "select [StationB],DATEDIFF(n,StartTimeStamp,EndTimeStamp) as TimeLen from [SpatialModels].[dbo].[SPA_Historical_Alarms] as A, SPAObjects as B where A.Object_Id = B.Id and EndTimeStamp > '2020-01-01' and DATEDIFF(n, StartTimeStamp, EndTimeStamp) > 0";
                sql = sql + " and StartTimeStamp >= '" + StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and EndTimeStamp <= '" + EndDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                if (!StationsAFilter.Equals(""))
                {
                    sql = sql + " and A.StationA = '" + StationsAFilter + "' ";
                }
                if (!StationsBFilter.Equals(""))
                {
                    sql = sql + " and A.StationB = '" + StationsBFilter + "' ";
                }
                if (!StationsCFilter.Equals(""))
                {
                    sql = sql + " and A.StationC = '" + StationsCFilter + "' ";
                }
                if (!ClusterFilter.Equals(""))
                {
                    sql = sql + " and B.SPACluster = '" + ClusterFilter + "' ";
                }
                if (!MeasurmentFilter.Equals(""))
                {
                    sql = sql + " and B.SPAMeasurement2 = '" + MeasurmentFilter + "' ";
                }
                // Sorting by StationB lets the loop emit one row per station: all rows of a
                // station arrive together, and a change of StationB closes the previous station's
                // row.
                sql = sql + " order by StationB,TimeLen";

                // The table header and the CSV header are written before the query runs, so they
                // appear even when no rows match.
                tablereport = tablereport + "<table border=\"1\">";
                tablereport = tablereport + "<tr>" + "<th></th>" + "<th>" + "1-9" + "</th>" + "<th>" + "10-19" + "</th>" + "<th>" + "20-29" + "</th>" + "<th>" + "30-39" + "</th>"
                    + "<th>" + "40-49" + "</th>" + "<th>" + "50-59" + "</th>" + "<th>" + "60>" + "</th>" + "<th>" + "Total" + "</th>" + "</tr>";
                csv = ",1-9,10-19,20-29,30-39,40-49,50-59,60>,Total\n";
                myConn = myDBManager.GetFreeDBConn("Report_9_sql", this.DBName);
                write_command_to_file(sql);
                if (myDBManager.GetDataReader(sql, myConn, ref reader) && reader.HasRows)
                {
                    while (reader.Read())
                    {
                        // When the station changes and a previous station exists, that station's
                        // row is written: its name, the seven bucket counts and their sum. Then
                        // total and counts are reset for the new station.
                        if (!reader["StationB"].ToString().Equals(ids) && (!ids.Equals("")))
                        {
                            tablereport = tablereport + "<tr>";
                            tablereport = tablereport + "<td>" + ids + "</td>";
                            csv = csv + ids + ",";
                            for (int i = 0; i < counts.Length; i++)
                            {
                                tablereport = tablereport + "<td>" + counts[i] + "</td>";
                                total = total + counts[i];
                                csv = csv + counts[i] + ",";
                            }
                            tablereport = tablereport + "<td>" + total + "</td>";
                            csv = csv + total + "\n";
                            total = 0;
                            tablereport = tablereport + "</tr>";
                            for (int i = 0; i < counts.Length; i++)
                            {
                                counts[i] = 0;
                            }
                        }
                        ids = reader["StationB"].ToString();
                        // The duration is read by position, so TimeLen must stay the second
                        // selected column.
                        int val = Convert.ToInt32(reader[1].ToString());
                        // Example: a station with durations 5, 12 and 75 minutes ends with counts
                        // 1,1,0,0,0,0,1 and a total of 3.
                        if (val < 10)
                        {
                            counts[0] = counts[0] + 1;
                        }
                        if (val >= 10 && val < 20)
                        {
                            counts[1] = counts[1] + 1;
                        }
                        if (val >= 20 && val < 30)
                        {
                            counts[2] = counts[2] + 1;
                        }
                        if (val >= 30 && val < 40)
                        {
                            counts[3] = counts[3] + 1;
                        }
                        if (val >= 40 && val < 50)
                        {
                            counts[4] = counts[4] + 1;
                        }
                        if (val >= 50 && val < 60)
                        {
                            counts[5] = counts[5] + 1;
                        }
                        if (val >= 60)
                        {
                            counts[6] = counts[6] + 1;
                        }
                    }
                    // The loop writes a station only when the next one begins, so the last station
                    // is written here after the loop. This happens only when rows exist.
                    tablereport = tablereport + "<tr>";
                    tablereport = tablereport + "<td>" + ids + "</td>";
                    csv = csv + ids + ",";
                    for (int i = 0; i < counts.Length; i++)
                    {
                        tablereport = tablereport + "<td>" + counts[i] + "</td>";
                        total = total + counts[i];
                        csv = csv + counts[i] + ",";
                    }
                    tablereport = tablereport + "<td>" + total + "</td>";
                    csv = csv + total + "\n";
                    total = 0;
                    tablereport = tablereport + "</tr>";
                }

                tablereport = tablereport + "</table>" + "<br/><br/>";
                tablereport = tablereport + "</body></html>";
                reader.Close();
                myDBManager.FreeDBConn(myConn);
                write_to_file(tablereport);
                return tablereport;
            }catch(Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return tablereport;
            }
        }

        //This function lists the advanced parameters of every object that matches the filters, one table per object, including the fields parsed from its XML details
        public string Report_10(ref string csv)
        {
            csv = "";
            string tablereport = "<!DOCTYPE html><html><body><h1>Spatial Model Report No. 10 </h1><h3>" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h3><h2>Object Advanced Parameters</h2>";
            int myConn;
            bool StartFilter = false;
            var reader = (System.Data.SqlClient.SqlDataReader)null;
            // Only three columns are read. SPAXMLDetails is last, so its parsed fields follow Id
            // and SPADescription on the same CSV line.
            string sql = "select Id,SPADescription,SPAXMLDetails from SPAObjects";
            // Filters are combined with the same where/and bookkeeping as Report_1.
            if (!AddStationAFilters().Equals(""))
            {
                sql = sql + " where StationAName ='" + StationsAFilter + "'";
                StartFilter = true;
            }
            if (!AddStationBFilters().Equals(""))
            {
                if (StartFilter)
                {
                    sql = sql + " and StationBName ='" + StationsBFilter + "'";
                }
                else
                {
                    sql = sql + " where StationBName='" + StationsBFilter + "'";
                    StartFilter = true;
                }
            }
            if (!AddStationCFilters().Equals(""))
            {
                if (StartFilter)
                {
                    sql = sql + " and StationCName ='" + StationsCFilter + "'";
                }
                else
                {
                    sql = sql + " where StationCName='" + StationsCFilter + "'";
                    StartFilter = true;
                }
            }
            if (!AddMeasurmentsFilters().Equals(""))
            {
                if (StartFilter)
                {
                    sql = sql + " and SPAMeasurement1='" + MeasurmentFilter + "'";
                }
                else
                {
                    sql = sql + " where SPAMeasurement1 ='" + MeasurmentFilter + "'";
                    StartFilter = true;
                }
            }
            if (!AddClusterFilters().Equals(""))
            {
                if (StartFilter)
                {
                    sql = sql + " and SPACluster ='" + ClusterFilter + "'";
                }
                else
                {
                    sql = sql + " where SPACluster ='" + ClusterFilter + "'";
                    StartFilter = true;
                }
            }
            write_command_to_file(sql);

            try
            {
                // The first table is opened here. Each object then closes its table and opens the
                // next, so the page ends with one empty table still open before the body closes.
                tablereport = tablereport + "<table border=\"1\">";
                // The CSV header is fixed text. After Id and SPADescription, its columns line up
                // with the XML values only if each XML document lists its child elements in this
                // order.
                csv = "Id,SPADescription,SPAObjectType,StationAName,StationBName,StationCName,SPACluster,SPAStatus,SPAMeasurement1,SPAMeasurement2,SPAMeasurement3,SPAMeasurement1Units,SPAMeasurement2Units,SPAMeasurement3Units,MaximumTime_in_Minutes_Measurement_is_Constant,Valid_LowerLimit,Valid_HighLimit,LearningPeriodTypeForLag,LearningStartDateForLag,LearningEndDateForLag,LearningWindowSizeDaysForLag,SleepTimeMin,WindowsSize,LearningDaysForPrediction,Self_Learning_Lag,Pair_Index_Lag_Learning,SPA_DailyHoursGroup,SPA_DelayAfterRegimeChange,SPA_PairSensorProfile,BinSize_In_Minutes,Windows_Step,LagTime_Resolution,Minimum_Lag,Maximum_Lag,NR_Partitions_for_Flow_Time_Estimation,NN_NR_Segments,NN_Kernal_Size,Lower_Alpha,Upper_Alpha,Alarm_Delay,Triplet_Alpha_High,Triplet_Alpha_Low,Triplet_Gamma,Triplet_is_pivot,Triplet_Pair1_Name,Triplet_Pair2_Name,Triplet_T_Critical_Value\n";
                myConn = myDBManager.GetFreeDBConn("Report_10_sql".ToString(), this.DBName);
                if (myDBManager.GetDataReader(sql, myConn, ref reader) && reader.HasRows)
                {
                    while (reader.Read())
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // The XML column is expanded into one row per child element by
                            // parseSPAXML, which also appends those values to csv and removes the
                            // final comma.
                            if (reader.GetName(i).Equals("SPAXMLDetails"))
                            {
                                tablereport = tablereport + parseSPAXML(reader[i].ToString(), ref csv);
                            }
                            else
                            {
                                tablereport = tablereport + "<tr>";
                                tablereport = tablereport + "<td>" + reader.GetName(i) + "</td>";
                                tablereport = tablereport + "<td>" + reader[i].ToString() + "</td>";
                                csv = csv + reader[i].ToString();
                                // A comma follows each plain column before the last, so
                                // SPADescription is followed by one that parseSPAXML may remove
                                // when the XML has no child elements.
                                if (i < reader.FieldCount - 1)
                                {
                                    csv = csv + ",";
                                }
                                tablereport = tablereport + "</tr>";
                            }
                        }
                        tablereport = tablereport + "</table>" + "<br/><br/>";
                        tablereport = tablereport + "<table border=\"1\">";
                        csv = csv + "\n";
                    }
                    // Closing tags, reader close, handle release and file write happen only when
                    // rows exist. Otherwise the returned HTML holds just the heading and an opened
                    // table, and no file is written.
                    tablereport = tablereport + "</body></html>";
                    reader.Close();
                    myDBManager.FreeDBConn(myConn);
                    write_to_file(tablereport);
                }
                return tablereport;
            }catch(Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return tablereport;
            } 
        }

        //This function lists every spatial model event of the time period with its stations, measurement, cluster, times and alarm flags,
        //and sums the alarm flags in a totals table at the end of the report.
        public string Report_11(ref string csv)
        {
            string ret = "";
            int myConn,totalrows = 0;
            var reader = (System.Data.SqlClient.SqlDataReader)null;
            string sql;
            try
            {
                csv = "";
                int LimitsViolation = 0;
                int PoorPrediction = 0;
                int PoorSPALimits = 0;
                int NoData = 0;
                int Triplet_T_Value = 0;
                ret = "<!DOCTYPE html><html><body> <h1>Spatial Model Report No. 11 </h1><h3>" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h3><h2>Detailed Events List</h2>";
                ret = ret + "<h3>Time Period: " + StartDate.ToString("yyyy/MM/dd HH:mm:ss") + " - " + EndDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h3>";
                // The select lists C.SPACluster twice, so each row holds 14 columns. The flags
                // therefore sit at positions 9 to 13, which the switch below depends on.
                sql = @" select A.Object_Id,A.StationA,A.StationB,C.SPAMeasurement2,A.StartTimeStamp,A.TriggerTimeStamp,A.EndTimeStamp,C.SPACluster,C.SPACluster,A.LimitsViolation,A.PoorPrediction,A.PoorSPALimits,A.NoData,A.Triplet_T_Value ";
                sql = sql + @" from SPA_Historical_Alarms as A ,MindsetDetectorSystem.dbo.ModelsList as B, SPAObjects as C ";
                // The join with ModelsList keeps only events whose StationB has a matching model
                // name, compared under one named collation.
                sql = sql + @" where A.StationB = B.ModelName collate SQL_Latin1_General_CP1_CI_AS  and A.Object_Id = C.Id ";
                sql = sql + @" and  StartTimeStamp >= '" + StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and EndTimeStamp <= '" + EndDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and a.TriggerTimeStamp > '2000/01/01 00:00:00'";
                if (!StationsAFilter.Equals(""))
                {
                    sql = sql + " and A.StationA = '" + StationsAFilter + "' ";
                }
                if (!StationsBFilter.Equals(""))
                {
                    sql = sql + " and A.StationB = '" + StationsBFilter + "' ";
                }
                if (!StationsCFilter.Equals(""))
                {
                    sql = sql + " and A.StationC = '" + StationsCFilter + "' ";
                }
                if (!ClusterFilter.Equals(""))
                {
                    sql = sql + " and C.SPACluster = '" + ClusterFilter + "' ";
                }
                if (!MeasurmentFilter.Equals(""))
                {
                    sql = sql + " and C.SPAMeasurement2 = '" + MeasurmentFilter + "' ";
                }
                // Events are listed by start time, and by StationB among equal start times.
                sql = sql + " order by A.StartTimeStamp, A.StationB ";
                write_command_to_file(sql);
                myConn = myDBManager.GetFreeDBConn("SPA_Report_eleven", this.DBName);

                if (myDBManager.GetDataReader(sql, myConn, ref reader) && reader.HasRows)
                {
                    ret = ret + "<table border=\"1\">";
                    ret = ret + "<tr>";
                    for(int i = 0; i < reader.FieldCount; i++)
                    {
                        ret = ret + "<th>" + reader.GetName(i) + "</th>";
                        csv = csv + reader.GetName(i);
                        if(i < reader.FieldCount - 1)
                        {
                            csv = csv + ",";
                        }
                    }
                    ret = ret + "</tr>";
                    csv = csv + "\n";
                    while (reader.Read())
                    {
                        // totalrows counts the listed events for the closing line.
                        totalrows++;
                        ret = ret + "<tr>";
                        for(int i = 0; i < reader.FieldCount; i++)
                        {
                            ret = ret + "<td>" + reader[i].ToString() + "</td>";
                            // Every value, the last included, is followed by a comma in the CSV.
                            csv = csv + reader[i].ToString() + ",";
                            // Only the flag columns feed the totals. A NULL flag shows as an empty
                            // cell and adds nothing. Example: three rows with LimitsViolation 1, 0
                            // and 1 give Total_LimitsViolation 2.
                            if(reader[i] != DBNull.Value)
                            {
                                switch (i)
                                {
                                    case 9:
                                        LimitsViolation = LimitsViolation + Convert.ToInt32(reader[i]);
                                        break;
                                    case 10:
                                        PoorPrediction = PoorPrediction + Convert.ToInt32(reader[i]);
                                        break;
                                    case 11:
                                        PoorSPALimits = PoorSPALimits + Convert.ToInt32(reader[i]);
                                        break;
                                    case 12:
                                        NoData = NoData + Convert.ToInt32(reader[i]);
                                        break;
                                    case 13:
                                        Triplet_T_Value = Triplet_T_Value + Convert.ToInt32(reader[i]);
                                        break;
                                }
                            }
                        }
                        ret = ret + "</tr>";
                        csv = csv + "\n";
                    }
                }
                // The totals table and the row count are added even when no rows matched, then
                // showing zeros.
                ret = ret + "</table>" + "<br/><br/>";
                ret = ret + "<table border=\"1\"><tr><th>Total_LimitsViolation</th><th>Total_PoorPrediction</th><th>Total_PoorSPALimits</th><th>Total_NoData</th><th>Total_Triplet_T_Value</th></tr>" +
                    "<tr><td>"+ LimitsViolation + "</td>" +"<td>"+ PoorPrediction + "</td>" + "<td>" + PoorSPALimits + "</td>" +"<td>" +
                    NoData + "</td>" 
                    +"<td>"+ Triplet_T_Value+ "</td>" + "</tr></table>" + "<br/><br/>";
                ret = ret + "Total rows in table " + totalrows ;
                ret = ret + "</body></html>";
                reader.Close();
                myDBManager.FreeDBConn(myConn);
                write_to_file(ret);
                return ret;
            }
            catch (Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return ret;
            }
        }

        //This function counts the alarms per object and day of the week, the filter is that any alarms that have the number of Limits_Violation = 0, will not be accounted for.
        //This function queries the database for all spatial model alarms that start in the given date and end in the next week, the start date must be a Sunday.
        //After the query is done, a for loop runs for all rows, each row has a timestamp of when an event happens, the rows are checked for their day of the week. A dictionary holds
        // an array of 7 counters per object id, and every time a new row is read the dictionary gets updated.
        public string Report_12(ref string csv)
        {
            var reader = (System.Data.SqlClient.SqlDataReader)null;
            int myConn;
            string ret = "";
            string sql;
            // res maps each Object_Id, as text, to seven counters indexed from Sunday 0 to
            // Saturday 6.
            Dictionary<string, int[]> res = new Dictionary<string, int[]>();
            int[] val = new int[7] ;
            int[] val2;
            DateTime dt;
            int[] tmp = new int[7];
            // sum1 to sum7 are the column totals, Sunday through Saturday, across all objects.
            int sum1 = 0;
            int sum2 = 0;
            int sum3 = 0;
            int sum4 = 0;
            int sum5 = 0;
            int sum6 = 0;
            int sum7 = 0;
            try
            {
                // The check runs before csv is cleared, so on a non-Sunday the caller's csv is
                // untouched, and an empty string is returned after the message box. The window is
                // StartDate to StartDate plus seven days; EndDate is not used.
                if (StartDate.DayOfWeek != DayOfWeek.Sunday)
                {
                    MessageBox.Show("StartDate must be a Sunday.");
                    return ret;
                }
                csv = "";
                ret = "<!DOCTYPE html><html><body> <h1>Spatial Model Report No. 12 </h1><h3>" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h3><h2>Detailed Events count per day</h2>";
                ret = ret + "<h3>Time Period: " + StartDate.ToString("yyyy/MM/dd HH:mm:ss") + " - " + StartDate.AddDays(7).ToString("yyyy/MM/dd HH:mm:ss") + "</h3>";
                ret = ret + "<table border=\"1\" width=\"40%\" style=\"text-align:center\">";
                ret = ret + "<tr><th>Object_Id</th><th>Sunday " + StartDate.ToString("yyyy/MM/dd HH:mm:ss") + "</th>" + "<th>Monday "+ StartDate.AddDays(1).ToString("yyyy/MM/dd HH:mm:ss") + "" +
                    "</th><th>Tuesday "+ StartDate.AddDays(2).ToString("yyyy/MM/dd HH:mm:ss")  + "" +
                    "</th><th>Wednsday " + StartDate.AddDays(3).ToString("yyyy/MM/dd HH:mm:ss") + "</th><th>Thursday "+ StartDate.AddDays(4).ToString("yyyy/MM/dd HH:mm:ss")  + 
                    "</th><th>Friday "+ StartDate.AddDays(5).ToString("yyyy/MM/dd HH:mm:ss") + "</th><th>Saturday " + StartDate.AddDays(6).ToString("yyyy/MM/dd HH:mm:ss") + "" +
                    "</th></tr>";
                csv = csv + "Object_Id,Sunday,Monday,Tuesday,Wednsday,Thursday,Friday,Saturday\n";

                // Only events with a nonzero LimitsViolation and TriggerTimeStamp after 1900-01-01
                // are counted. The window requires StartTimeStamp at or after StartDate and
                // EndTimeStamp at or before StartDate plus 7 days.
                sql = "select Object_Id,StartTimeStamp,TriggerTimeStamp from  SPA_Historical_Alarms as A, SPAObjects as B where A.Object_Id = B.Id and TriggerTimeStamp > '1900-01-01' and LimitsViolation != 0 ";
                sql = sql + " and StartTimeStamp >= '"+ StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) +"' and EndTimeStamp <= '"+StartDate.AddDays(7).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) +"'";
                if (!StationsAFilter.Equals(""))
                {
                    sql = sql + " and A.StationA = '" + StationsAFilter + "' ";
                }
                if (!StationsBFilter.Equals(""))
                {
                    sql = sql + " and A.StationB = '" + StationsBFilter + "' ";
                }
                if (!StationsCFilter.Equals(""))
                {
                    sql = sql + " and A.StationC = '" + StationsCFilter + "' ";
                }
                if (!ClusterFilter.Equals(""))
                {
                    sql = sql + " and B.SPACluster = '" + ClusterFilter + "' ";
                }
                if (!MeasurmentFilter.Equals(""))
                {
                    sql = sql + " and B.SPAMeasurement2 = '" + MeasurmentFilter + "' ";
                }
                myConn = myDBManager.GetFreeDBConn("SPA_Report_twelve", this.DBName);
                if (myDBManager.GetDataReader(sql, myConn, ref reader))
                {
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // An object seen for the first time gets seven zero counters.
                            if (!res.ContainsKey(reader["Object_Id"].ToString()))
                            {
                                val = new int[7];
                                val[0] = 0;
                                val[1] = 0;
                                val[2] = 0;
                                val[3] = 0;
                                val[4] = 0;
                                val[5] = 0;
                                val[6] = 0;
                                res.Add(reader["Object_Id"].ToString(), val);
                            }
                            // As in Report_8, the counters are copied, incremented, and stored
                            // back by remove and add.
                            res.TryGetValue(reader["Object_Id"].ToString(), out val2);
                            tmp = new int[7];
                            for (int i = 0; i < val2.Length; i++)
                            {
                                tmp[i] = val2[i];
                            }
                            // The column is chosen by the weekday of StartTimeStamp, read back
                            // from its string form with the current culture. Example: object 5
                            // with events starting Sunday, Tuesday and Tuesday ends as
                            // 1,0,2,0,0,0,0, adding 1 to sum1 and 2 to sum3.
                            dt = Convert.ToDateTime(reader["StartTimeStamp"].ToString());
                            switch (dt.DayOfWeek)
                            {
                                case DayOfWeek.Sunday:
                                    tmp[0] += 1;
                                    sum1 += 1;
                                    break;
                                case DayOfWeek.Monday:
                                    tmp[1] += 1;
                                    sum2 += 1;
                                    break;
                                case DayOfWeek.Tuesday:
                                    tmp[2] += 1;
                                    sum3 += 1;
                                    break;
                                case DayOfWeek.Wednesday:
                                    tmp[3] += 1;
                                    sum4 += 1;
                                    break;
                                case DayOfWeek.Thursday:
                                    tmp[4] += 1;
                                    sum5 += 1;
                                    break;
                                case DayOfWeek.Friday:
                                    tmp[5] += 1;
                                    sum6 += 1;
                                    break;
                                case DayOfWeek.Saturday:
                                    tmp[6] += 1;
                                    sum7 += 1;
                                    break;
                            }
                            res.Remove(reader["Object_Id"].ToString());
                            res.Add(reader["Object_Id"].ToString(), tmp);
                        }
                    }
                    reader.Close();
                    myDBManager.FreeDBConn(myConn);
                }
                // Per-object rows come out in dictionary order, and each CSV value is followed by
                // a comma.
                foreach(KeyValuePair<string,int[]>m in res)
                {
                    ret = ret + "<tr><td>" + m.Key + "</td>";
                    csv = csv + m.Key + ",";
                    for (int k = 0; k < m.Value.Length; k++)
                    {
                        ret = ret + "<td>" + m.Value[k] + "</td>";
                        csv = csv + m.Value[k] + ",";
                    }
                    csv = csv + "\n";
                    ret = ret + "</tr>";
                }
                // The CSV totals line starts with a comma so the sums sit under the day columns.
                // It has no label in the first field and no trailing newline.
                csv = csv + "," + sum1 + "," + sum2 + "," + sum3 + "," + sum4+ "," +sum5+ "," + sum6 + "," + sum7;
                ret = ret + "<tr><td>Totals:</td><td>" + sum1 + "</td><td>" + sum2 + "</td><td>" + sum3 + "</td><td>" + sum4 + "</td><td>" + sum5 + "</td><td>" + sum6 + "</td><td>" + sum7 + "</td></tr>";
                ret = ret + "</table>" + "</body></html>";
                write_to_file(ret);
                return ret;
            }
            catch (Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return ret;
            }
        }


        //This function generates a report table which includes Object ID, Description, AVG and STD of the relative prediction error
        //It gets all object ids that match the filtering parameters that were set by the user, then every id is used to query the predictions table of that object,
        //where AVG and STD are SQL aggregation functions, then the results are parsed for a print out.
        public string Report_13(ref string csv)
        {
            string ret = "";
            string[] ids;
            int myConn;
            // myIDs collects each matching object as "Id,Description", so the first reader can be
            // closed before the per-object queries open their own.
            List<string> myIDs = new List<string>();
            var reader = (System.Data.SqlClient.SqlDataReader)null;
            double avg, std;
            // SPAObjectType = 1 is fixed in the WHERE, so every filter is appended with and.
            string sql = "select Id,SPADescription from SPAObjects where SPAObjectType = 1";
            try
            {
                if (!AddStationAFilters().Equals(""))
                {
                    sql = sql + " and StationAName ='" + StationsAFilter + "'";
                }
                if (!AddStationBFilters().Equals(""))
                {
                    sql = sql + " and StationBName ='" + StationsBFilter + "'";
                }
                if (!AddStationCFilters().Equals(""))
                {
                    sql = sql + " and StationCName='" + StationsCFilter + "'";
                }
                if (!AddMeasurmentsFilters().Equals(""))
                {
                    sql = sql + " and SPAMeasurement1 ='" + MeasurmentFilter + "'";
                }
                if (!AddClusterFilters().Equals(""))
                {
                    sql = sql + " and SPACluster ='" + ClusterFilter + "'";
                }
                // csv is appended to rather than reset, so the header follows whatever text the
                // caller passed in.
                csv = csv + "Object_Id,Description,AVG,STD\n";
                ret = "<!DOCTYPE html><html><body> <h1>Spatial Model Report No. 13 </h1><h3>" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h3><h2>Avg and Std of Actual and Predicted values</h2>";
                ret = ret + "<h3>Time Period: " + StartDate.ToString("yyyy/MM/dd HH:mm:ss") + " - " + EndDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h3>";
                ret = ret + "<table border=\"1\" width=\"40%\" style=\"text-align:center\">";
                ret = ret + "<th>Object_Id</th><th>Description</th><th>AVG</th><th>STD</th></tr>";
                myConn = myDBManager.GetFreeDBConn("SPA_Report_13_ids", this.DBName);
                if (myDBManager.GetDataReader(sql, myConn, ref reader))
                {
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            myIDs.Add(reader[0].ToString() + "," + reader[1].ToString());
                        }
                    }
                    reader.Close();
                    myDBManager.FreeDBConn(myConn);
                }
                foreach(string id in myIDs)
                {
                    // The entry was built as "Id,Description", so ids[0] is the id and ids[1] is
                    // the whole description, commas included.
                    ids = id.Split(new char[] { ',' }, 2);
                    // The metric is the relative prediction error |(Predicted - Actual) / Actual|
                    // per row. avg gives its mean and stdev its sample standard deviation over the
                    // window. Example: errors 0.10 and 0.30 give an avg of 0.20.
                    sql = "select avg(abs((PredictedValue-ActualValue)/ActualValue)) as avg,stdev(abs((PredictedValue-ActualValue)/ActualValue)) as std from Predictions_";
                    // Each object has its own predictions table, whose name is the id padded with
                    // zeros to five digits: id 7 gives Predictions_00007, id 42 gives
                    // Predictions_00042, and an id of 10000 or more is used as is. A non-numeric
                    // id makes Convert.ToInt32 throw, which ends the report in the catch.
                    if (Convert.ToInt32(ids[0]) < 10)
                    {
                        sql = sql + "0000" + ids[0];
                    }
                    else if(Convert.ToInt32(ids[0]) >= 10 && Convert.ToInt32(ids[0]) < 100)
                    {
                        sql = sql + "000" + ids[0];
                    }
                   else if (Convert.ToInt32(ids[0]) >= 100 && Convert.ToInt32(ids[0]) < 1000)
                    {
                        sql = sql + "00" + ids[0];
                    }
                   else if (Convert.ToInt32(ids[0]) >= 1000 && Convert.ToInt32(ids[0]) < 10000)
                    {
                        sql = sql + "0" + ids[0];
                    }
                    else
                    {
                        sql = sql + ids[0];
                    }
                    sql = sql + " where TimeStamp >='" + StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and TimeStamp <='" + EndDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                    // A fresh handle is requested for every object and released after its reader
                    // closes.
                    myConn = myDBManager.GetFreeDBConn("SPA_Report_13_ids", this.DBName);
                        if (myDBManager.GetDataReader(sql, myConn, ref reader))
                        {
                            if (reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    // No rows in the window give NULL for both aggregates, and a
                                    // single row gives a NULL stdev in SQL Server. In either case
                                    // both columns show -999, so the object is still listed.
                                    if (reader[0] != DBNull.Value && reader[1] != DBNull.Value)
                                    {
                                        avg = Convert.ToDouble(reader[0].ToString());
                                        std = Convert.ToDouble(reader[1].ToString());

                                    }
                                    else
                                    {
                                        avg = -999;
                                        std = -999;
                                    }
                                    // Both numbers are rounded to two decimals using the current
                                    // culture's decimal separator.
                                    ret = ret + "<tr>" +
                                        "<td>" + ids[0] + "</td>" +
                                        "<td>" + ids[1] + "</td>" +
                                        "<td>" + String.Format("{0:0.00}", avg) + "</td>" +
                                        "<td>" + String.Format("{0:0.00}", std) + "</td>" +
                                        "</tr>";
                                    csv = csv + ids[0] + "," + ids[1] + "," + String.Format("{0:0.00}", avg) + "," + String.Format("{0:0.00}", std) + "\n";
                                }
                            }
                            reader.Close();
                            myDBManager.FreeDBConn(myConn);
                        }
                }
                ret = ret + "</table>" + "</body></html>";
                write_to_file(ret);
                return ret;
            }
            catch(Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return ret;
            }
        }

        //This function gets all object ids matching the filters along with their user limits, then goes over the predictions table of every object and counts the events
        //(rows where the alarm age becomes non zero), how many of them exceeded the soft limits (10% beyond the low and high limits) and how many also exceeded the user limits.
        public string Report_14(ref string csv)
        {
            string ret = "";
            int myConn;
            List<string> myIDs = new List<string>();
            var reader = (System.Data.SqlClient.SqlDataReader)null;
            string [] ids;
            int summaryCount = 0;
            int Hardlimits = 0;
            int softlimits = 0;
            int total_Count = 0;
            int total_softlimits = 0;
            int total_Hardlimits = 0;
            // found is true while outside an event. The first row with a nonzero AlarmAgeMinutes
            // sets it false and counts one event, and a row with age 0 sets it back to true.
            bool found = true;
            double upperSoftLimit;
            double lowerSoftLimit;
            // The left join brings User_Low and User_High from PublishPairs. An object without a
            // PublishPairs row still appears, with empty user limits.
            string sql = "select a.Id,a.SPADescription,b.User_Low,b.User_High from SPAObjects as a left join PublishPairs as b on a.Id = b.id where SPAObjectType = 1";
            try
            {
                if (!AddStationAFilters().Equals(""))
                {
                    sql = sql + " and a.StationAName ='" + StationsAFilter + "'";
                }
                if (!AddStationBFilters().Equals(""))
                {
                    sql = sql + " and a.StationBName ='" + StationsBFilter + "'";
                }
                if (!AddStationCFilters().Equals(""))
                {
                    sql = sql + " and a.StationCName='" + StationsCFilter + "'";
                }
                if (!AddMeasurmentsFilters().Equals(""))
                {
                    sql = sql + " and a.SPAMeasurement1 ='" + MeasurmentFilter + "'";
                }
                if (!AddClusterFilters().Equals(""))
                {
                    sql = sql + " and a.SPACluster ='" + ClusterFilter + "'";
                }
                csv = csv + "Object_Id,Object Description,Events Count,Exceeded Soft Limits,Exceeded User Limits\n";
                ret = "<!DOCTYPE html><html><body> <h1>Spatial Model Report No. 14 </h1><h3>" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h3><h2>Sum of Events Per Object</h2>";
                ret = ret + "<h3>Time Period: " + StartDate.ToString("yyyy/MM/dd HH:mm:ss") + " - " + EndDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h3>";
                ret = ret + "<table border=\"1\" width=\"40%\" style=\"text-align:center\">";
                ret = ret + "<th>Object_Id</th><th>Object Description</th><th>Events Count</th><th>Exceeded Soft Limits</th><th>Exceeded User Limits</th></tr>";
                myConn = myDBManager.GetFreeDBConn("SPA_Report_13_ids", this.DBName);
                if (myDBManager.GetDataReader(sql, myConn, ref reader) && reader.HasRows)
                {
                    while (reader.Read())
                    {
                        // Fields are joined as "Id,Description,User_Low,User_High", and NULL
                        // limits become empty strings.
                        myIDs.Add(reader[0].ToString() + "," + reader[1].ToString() + "," + reader[2].ToString() + "," + reader[3].ToString());
                    }
                }
                reader.Close();
                myDBManager.FreeDBConn(myConn);
                foreach(string id in myIDs)
                {
                    // Example: "12,Pump A, north,5,40" splits into five parts and is rebuilt as
                    // 12, "Pump A, north", 5 and 40.
                    ids = id.Split(',');
                    // A description that holds commas is joined back, so the limits stay the last two fields.
                    ids = new string[] { ids[0], string.Join(",", ids, 1, ids.Length - 3), ids[ids.Length - 2], ids[ids.Length - 1] };
                    sql = "select id,TimeStamp,ActualValue,LowLimit,HighLimit,AlarmAgeMinutes from Predictions_";
                    // The table name is padded to five digits exactly as in Report_13.
                    if(Convert.ToInt32(ids[0]) < 10)
                    {
                        sql = sql + "0000" + ids[0];
                    }
                   else if(Convert.ToInt32(ids[0]) >= 10 && Convert.ToInt32(ids[0]) < 100)
                    {
                        sql = sql + "000" + ids[0];
                    }
                   else if (Convert.ToInt32(ids[0]) >= 100 && Convert.ToInt32(ids[0]) < 1000)
                    {
                        sql = sql + "00" + ids[0];
                    }
                   else if (Convert.ToInt32(ids[0]) >= 1000 && Convert.ToInt32(ids[0]) < 10000)
                    {
                        sql = sql + "0" + ids[0];
                    }
                    else
                    {
                        sql = sql + ids[0];
                    }
                    sql = sql + " where TimeStamp >='" + StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and TimeStamp <='" + EndDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                    myConn = myDBManager.GetFreeDBConn("SPA_Report_13_ids", this.DBName);
                    
                    if (myDBManager.GetDataReader(sql, myConn, ref reader))
                    {
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                // Example: ages 0, 3, 6, 0, 2 read in order give two events. Only
                                // the first row of each event, here the rows with 3 and 2, is
                                // checked against the limits.
                                if (found && !reader["AlarmAgeMinutes"].ToString().Equals("0"))
                                {
                                    found = false;
                                    summaryCount++;
                                    // The limit checks need both user limits. When either is
                                    // empty, the event is still counted but neither limit counter
                                    // can grow.
                                    if (ids[3] != "" && ids[2] != "")
                                    {
                                        // Soft limits widen the row's own limits by ten percent:
                                        // HighLimit 100 and LowLimit 50 give 110 and 45, so an
                                        // ActualValue of 112 or 40 exceeds them.
                                        upperSoftLimit = (Convert.ToDouble(reader["HighLimit"].ToString()) * 1.1);
                                        lowerSoftLimit = (Convert.ToDouble(reader["LowLimit"].ToString()) * 0.9);
                                        if(Convert.ToDouble(reader["ActualValue"].ToString()) > upperSoftLimit || Convert.ToDouble(reader["ActualValue"].ToString()) < lowerSoftLimit)
                                        {
                                            softlimits++;
                                            // User limits are checked only for events already
                                            // beyond a soft limit, so Exceeded User Limits never
                                            // exceeds Exceeded Soft Limits. With User_High 105,
                                            // the value 112 counts for both.
                                            if(Convert.ToDouble(reader["ActualValue"].ToString()) > Convert.ToDouble(ids[3]) || Convert.ToDouble(reader["ActualValue"].ToString()) < Convert.ToDouble(ids[2]))
                                            {
                                                Hardlimits++;
                                            }
                                        }
                                    }
                                }
                                else if (reader["AlarmAgeMinutes"].ToString().Equals("0"))
                                {
                                    found = true;
                                }
                            }


                            // A row is written only for objects whose table returned rows in the
                            // window. Other objects are absent from the table and the CSV.
                            ret = ret + "<tr><td>" + ids[0] + "</td>" + "<td>" + ids[1] + "</td>" + "<td>" + summaryCount +
                                "</td>" + "<td>" + softlimits + "</td>" + "<td>" + Hardlimits + "</td>" + "</tr>";
                            csv = csv + ids[0] + "," + ids[1] + "," + summaryCount + "," + softlimits + "," + Hardlimits + "\n";
                            total_Count += summaryCount;
                            total_Hardlimits += Hardlimits;
                            total_softlimits += softlimits;
                            // Per-object counters and found are reset so the next object starts
                            // outside an event.
                            Hardlimits = 0;
                            summaryCount = 0;
                            softlimits = 0;
                            found = true;
                        }
                        reader.Close();
                        myDBManager.FreeDBConn(myConn);
                    }
                }
                // The Total row sums the per-object counts and is written even when no object
                // produced a row.
                ret = ret + "<tr><td></td><td>Total</td><td>" + total_Count + "</td><td>" + total_softlimits + "</td><td>" + total_Hardlimits + "</td></tr>";
                csv = csv + ",Total," + total_Count + "," + total_softlimits + "," + total_Hardlimits;
                ret = ret + "</table>" + "</body></html>";
                write_to_file(ret);
                return ret;
            }
            catch(Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return ret;
            }
        }
        public void write_to_file(string html)
        {
            try
            {
                // Overwrites the whole file, creating it if needed, as UTF-16 text with a byte
                // order mark. A failure is logged, and the calling report still returns its HTML.
                File.WriteAllText(FileName, html, Encoding.Unicode);
            }catch(Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }

        }

        public void write_command_to_file(string sql)
        {
            try
            {
                // Fixed scratch path. If the directory is absent the write fails, is logged, and
                // the report goes on.
                string path = @"c:\temp\Sql_Command.txt";
                // The file is deleted first and the statement then appended, so the file holds
                // only the most recent statement.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                using (StreamWriter sw = new StreamWriter(path, true))
                {
                    sw.WriteLine(sql);
                }
            }catch(Exception ex)
            {
                myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
    }
}
