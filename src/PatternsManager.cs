using System;
using System.Collections.Generic;
using System.Linq;

using System.Data.SqlClient;
using System.Collections;
using System.Windows.Forms;
using ChartDirector;
using System.IO;
using System.Globalization;

namespace DetectorThinClient
{
    public class PatternsManager
    {
        /// <summary>
        /// Supplies the server name, the database credentials and the log manager that every catch
        /// block in this class writes to.
        /// </summary>
        public Program owner;
        /// <summary>
        /// One connection string per slot, written by BuildConStr and read by openDB for the same
        /// index; the index passed to both must match or openDB connects to whatever database that
        /// slot last named.
        /// </summary>
        string[] connectionStr = new string[3];
        string[] sqlcmd = new string[3];
        /// <summary>
        /// Readers, connections and commands are indexed by the same slot numbers. Because openDB
        /// closes the slot's previous connection, a reader still open on a slot ends when another
        /// method reuses that slot.
        /// </summary>
        SqlDataReader[] dr = new SqlDataReader[3];
        SqlConnection[] con = new SqlConnection[3];
        SqlCommand[] com = new SqlCommand[3];

        public Patterns_External_Source myPatterns_External_Source;
        /// <summary>
        /// Holds one entry per PatternsList row in Id order, so an array index is not a pattern Id;
        /// GetPatternIndexById maps one to the other. The list is rebuilt from scratch on every
        /// reload, so indexes held by callers can shift after AddPattern or RemovePattern.
        /// </summary>
        public Definitions.Pattern[] PatternsList = new Definitions.Pattern[1];
        /// <summary>
        /// Reference series filled by the two LoadPatternBaseData methods and trimmed to the number
        /// of rows read; callers copy it out right after loading because the next load replaces it.
        /// </summary>
        public Definitions.PatternTimeSeries[] PatternRawData = new Definitions.PatternTimeSeries[1];
        /// <summary>
        /// Target series filled by LoadTargetData for one day or range, trimmed to the rows read.
        /// </summary>
        public Definitions.PatternTimeSeries[] ModelRawData = new Definitions.PatternTimeSeries[1];
        /// <summary>
        /// One summary per analysed day, keyed as built in RunPatternFit_OneDay_ForModel;
        /// SetUserClassification adds the user label and CalcPerformence fills the outcome code and
        /// swaps in a rebuilt list.
        /// </summary>
        public SortedList<String, Definitions.PatternClassification> PatternAnalysisClass = new SortedList<String, Definitions.PatternClassification>();
        private Definitions.PatternTimeSeries[] PatternRunResultSingleDay = new Definitions.PatternTimeSeries[1];
        /// <summary>
        /// Per-sample scores for every day run in the session, keyed the same way as
        /// PatternAnalysisClass; Reset empties it.
        /// </summary>
        public SortedList<String, Definitions.PatternTimeSeries[]> PatternSessionResults = new SortedList<String, Definitions.PatternTimeSeries[]>();
        public SortedList<String, Definitions.PatternWindowStatistics[]> PatternWindowStatisticsList = new SortedList<String, Definitions.PatternWindowStatistics[]>();
        public SortedList<String, String> PatternWindowsProperties = new SortedList<String, String>();

        public int DataFilteringOption;
        /// <summary>
        /// Set to a message only when SavePatternToDB is given an Id that is not in PatternsList.
        /// </summary>
        public string LastSavePatternResults = "";

        /// <summary>
        /// Confusion counts written by CalcPerformence; TotalCases ends up as the number of
        /// summaries it processed, which is the sum of these four counts.
        /// </summary>
        public int TP;
        public int TN;
        public int FP;
        public int FN;
        public int NC;
        public int TotalCases;

        public bool StopAll;

        public CalcPatternWindowStatistics myCalcPatternWindowStatistics;
        public string CurrentRunningJob = "";
        public int Minutes_Per_Step = 1;
        /// <summary>
        /// When true, each day's run scans the scored samples for above-trigger stretches and
        /// inserts one AutoRunResults row per stretch.
        /// </summary>
        public bool UpdateDatabaseWithResults;

        Patterns_Runner myPatterns_Runner;

        public enum pfp { AllPatterns, ExcludeBP, ExcludeSMF, ExcludeSCF }

        /// <summary>
        /// Constructor 
        /// </summary>
        public PatternsManager(Program obj)
        {
            try
            {
                // owner is set first so that the catch below can reach the log manager if the
                // external source or the list load fails.
                owner = obj;
                myPatterns_External_Source = new Patterns_External_Source(obj);
                // The pattern list is loaded once at construction; later it is reloaded only by
                // the add, update and remove methods.
                loadPatternsList();
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        public void Reset()
        {
            try
            {
                // Only the per-sample session results are cleared; PatternAnalysisClass and its
                // user labels stay, so a day run again after Reset can still collide with an
                // existing summary key.
                PatternSessionResults = new SortedList<String, Definitions.PatternTimeSeries[]>();
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// ClearOldResults - Delete old queries to rerun..
        /// </summary>
        public bool ClearOldResults(string aPattern, string Measurment, string modelName, DateTime startTime, DateTime endTime)
        {
            try
            {
                string sqlcmd;

                // Deletes the AutoRunResults rows of one pattern tag, measurement and model name
                // whose whole interval lies inside the given range; a row that starts before
                // startTime or ends after endTime is kept.
                sqlcmd = "delete from AutoRunResults ";
                sqlcmd = sqlcmd + " where PatternTag = @PatternTag ";
                sqlcmd = sqlcmd + " and Measurement = @Measurement ";
                sqlcmd = sqlcmd + " and ModelName = @ModelName ";
                // Times are formatted with the invariant culture as yyyy/MM/dd HH:mm:ss so the
                // text does not depend on the machine's regional settings.
                sqlcmd = sqlcmd + " and StartTimeStamp >= '" + startTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                sqlcmd = sqlcmd + " and EndTimeStamp <= '" + endTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";

                // The connection is not closed here; it stays open until the next openDB on slot 0
                // closes it.
                BuildConStr(0, "EDSPatterns");
                openDB(0);

                com[0] = new SqlCommand(sqlcmd, con[0]);
                // Null strings are sent as empty strings, so a null tag matches only rows whose
                // tag is an empty string.
                com[0].Parameters.AddWithValue("@PatternTag", aPattern ?? "");
                com[0].Parameters.AddWithValue("@Measurement", Measurment ?? "");
                com[0].Parameters.AddWithValue("@ModelName", modelName ?? "");
                com[0].ExecuteNonQuery();

                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// searchById - Searchs the pattern index by Id..
        /// </summary>
        public int GetPatternIndexById(int patternId)
        {
            try
            {
                // Linear scan returning the first index whose PatternId matches, or -1 when none
                // does.
                for (int i = 0; i < PatternsList.Length; i++)
                {
                    if (PatternsList[i].PatternId == patternId)
                    {
                        return i;
                    }
                }

                return -1;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return -1;
            }
        }


        /// <summary>
        /// AddPattern - Adds a Pattern to the database..
        /// </summary>
        public bool AddPattern(Definitions.Pattern aPattern)
        {
            try
            {
                string sqlcmd;

                // No Id value is inserted; the row's Id is only known in memory after the reload
                // at the end reads it back.
                sqlcmd = "Insert into PatternsList ([PatternTag],[Description],[ModelName],[Measurement],[Status],[Type],[StartTimeStamp],[EndTimeStamp],[DisplayStartTime],[DisplayEndTime],[YAxisScaleMethod],[YMinManual],[YMaxManual],[Properties]) values (";
                sqlcmd = sqlcmd + "@PatternTag,";
                sqlcmd = sqlcmd + "@Description,";
                sqlcmd = sqlcmd + "@ModelName,";
                sqlcmd = sqlcmd + "@Measurement,";
                // Status and Type are stored as the integer values of their enums, and
                // loadPatternsList casts them back the same way.
                sqlcmd = sqlcmd + (int)aPattern.Status + ",";
                sqlcmd = sqlcmd + (int)aPattern.Type + ",";
                sqlcmd = sqlcmd + "'" + aPattern.EventStartTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "',";
                sqlcmd = sqlcmd + "'" + aPattern.EventEndTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "',";
                sqlcmd = sqlcmd + "'" + aPattern.DisplayStartTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "',";
                sqlcmd = sqlcmd + "'" + aPattern.DisplayEndTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "',";
                sqlcmd = sqlcmd + aPattern.YAxisScaleMethod.ToString() + ",";
                sqlcmd = sqlcmd + aPattern.YAxisManualMin.ToString() + ",";
                sqlcmd = sqlcmd + aPattern.YAxisManualMax.ToString() + ",";
                sqlcmd = sqlcmd + "@Properties)";
               
                BuildConStr(0, "EDSPatterns");
                openDB(0);

                com[0] = new SqlCommand(sqlcmd, con[0]);
                com[0].Parameters.AddWithValue("@PatternTag", aPattern.PatternTag ?? "");
                com[0].Parameters.AddWithValue("@Description", aPattern.Description ?? "");
                com[0].Parameters.AddWithValue("@ModelName", aPattern.ModelName ?? "");
                com[0].Parameters.AddWithValue("@Measurement", aPattern.Measurement ?? "");
                com[0].Parameters.AddWithValue("@Properties", aPattern.Properties ?? "");
                com[0].ExecuteNonQuery();

                // Reloading the whole list makes the new pattern and its Id visible in
                // PatternsList; existing indexes may change as a result.
                loadPatternsList();

                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// RemovePattern - Removes a Pattern from the database..
        /// </summary>
        public bool RemovePattern(String Id)
        {
            try
            {
                string sqlcmd;

                // Only the PatternsList row is deleted; the pattern's P_nnnnn data table is not
                // touched by this method.
                sqlcmd = "delete from PatternsList where  Id = @Id";
                 
                BuildConStr(0, "EDSPatterns");
                openDB(0);

                com[0] = new SqlCommand(sqlcmd, con[0]);
                com[0].Parameters.AddWithValue("@Id", Id ?? "");
                com[0].ExecuteNonQuery();

                // The list is reloaded so the removed entry drops out; any index stored by a
                // caller may now point at a different pattern.
                loadPatternsList();

                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// UpdatePattern - Updates a Pattern in the database..
        /// </summary>
        public bool UpdatePattern(Definitions.Pattern aPattern)
        {
            try
            {
                string sqlcmd;

                // PatternTag is not among the updated columns, so a pattern keeps the tag it was
                // added with.
                sqlcmd = "Update PatternsList set " ;
                sqlcmd = sqlcmd + " Description = @Description,";
                sqlcmd = sqlcmd + " ModelName = @ModelName,";
                sqlcmd = sqlcmd + " Measurement = @Measurement,";
                sqlcmd = sqlcmd + " Status = " + (int)aPattern.Status + ",";
                sqlcmd = sqlcmd + " Type = " + (int)aPattern.Type + ", ";
                sqlcmd = sqlcmd + " StartTimeStamp = '" + aPattern.EventStartTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "', ";
                sqlcmd = sqlcmd + " EndTimeStamp = '" + aPattern.EventEndTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "', ";
                sqlcmd = sqlcmd + " DisplayStartTime = '" + aPattern.DisplayStartTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "', ";
                sqlcmd = sqlcmd + " DisplayEndTime = '" + aPattern.DisplayEndTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "', ";
                sqlcmd = sqlcmd + " YAxisScaleMethod = " + aPattern.YAxisScaleMethod.ToString() + ", ";
                sqlcmd = sqlcmd + " YMinManual = " + aPattern.YAxisManualMin.ToString() + ", ";
                sqlcmd = sqlcmd + " YMaxManual = " + aPattern.YAxisManualMax.ToString() + ", ";
                sqlcmd = sqlcmd + " Properties = @Properties ";
                // The row is chosen by PatternId, so an Id that no longer exists updates nothing
                // and the method still returns true.
                sqlcmd = sqlcmd + " Where Id = " + aPattern.PatternId.ToString();
                 
                BuildConStr(0, "EDSPatterns");
                openDB(0);

                com[0] = new SqlCommand(sqlcmd, con[0]);
                com[0].Parameters.AddWithValue("@Description", aPattern.Description ?? "");
                com[0].Parameters.AddWithValue("@ModelName", aPattern.ModelName ?? "");
                com[0].Parameters.AddWithValue("@Measurement", aPattern.Measurement ?? "");
                // A pattern loaded with NULL Properties is saved with an empty string, as AddPattern does.
                com[0].Parameters.AddWithValue("@Properties", aPattern.Properties ?? "");
                com[0].ExecuteNonQuery();

                loadPatternsList();

                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// EvaluateDataSet - Evaluate a data set against the real model
        /// </summary>
        public bool EvaluateDataSet(String database, string varName, DateTime startDate, DateTime endDate)
        {
            try
            {
               return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// loadPatternsList - Loads patterns from the list..
        /// </summary>
        private void loadPatternsList()
        {
            string sqlcmd;
            int i = 0;
            try
            {
                BuildConStr(0, "EDSPatterns");
                openDB(0);

                // Reads every pattern in Id order, which fixes the index order of PatternsList.
                sqlcmd = "select * from PatternsList  WITH(NOLOCK) order by Id";

                com[0] = new SqlCommand(sqlcmd, con[0]);
                dr[0] = com[0].ExecuteReader();
                // The list is emptied before reading, so an exception partway through leaves only
                // the patterns read up to that row.
                PatternsList = new Definitions.Pattern[0];

                if (dr[0] != null)
                {
                    if (dr[0].HasRows)
                    {
                        while (dr[0].Read())
                        {
                            // The array grows by one element per row, so n rows cost n resizes;
                            // each new element starts with default field values before the row is
                            // copied into it.
                            Array.Resize<Definitions.Pattern>(ref PatternsList, PatternsList.Length + 1);
                            i = PatternsList.Length - 1;
   
                            // These columns are cast directly without a DBNull check, so a NULL in
                            // any of them throws and stops the load at that row.
                            PatternsList[i].PatternId = (int) dr[0]["Id"];
                            PatternsList[i].PatternTag = (string)dr[0]["PatternTag"];
                            PatternsList[i].Description = (string)dr[0]["Description"];
                            PatternsList[i].ModelName = (string)dr[0]["ModelName"];
                            PatternsList[i].Measurement = (string)dr[0]["Measurement"];

                            PatternsList[i].Status = (Definitions.PatternStatus)dr[0]["Status"];
                            PatternsList[i].Type = (Definitions.PatternType)dr[0]["Type"];

                            PatternsList[i].EventStartTimeStamp = (DateTime)dr[0]["StartTimeStamp"];
                            PatternsList[i].EventEndTimeStamp = (DateTime)dr[0]["EndTimeStamp"];
                            
                            // Nullable columns are copied only when present; a NULL leaves the
                            // field at the default value the new element started with.
                            if (dr[0]["YAxisScaleMethod"] != System.DBNull.Value)
                            {
                                PatternsList[i].YAxisScaleMethod = (int)dr[0]["YAxisScaleMethod"];
                            }
                            if (dr[0]["DisplayStartTime"] != System.DBNull.Value)
                            {
                                PatternsList[i].DisplayStartTimeStamp = (DateTime)dr[0]["DisplayStartTime"];
                            }
                            if (dr[0]["DisplayEndTime"] != System.DBNull.Value)
                            {
                                PatternsList[i].DisplayEndTimeStamp = (DateTime)dr[0]["DisplayEndTime"];
                            }
                            if (dr[0]["YMinManual"] != System.DBNull.Value)
                            {
                                PatternsList[i].YAxisManualMin = (double)dr[0]["YMinManual"];
                            }
                            if (dr[0]["YMaxManual"] != System.DBNull.Value)
                            {
                                PatternsList[i].YAxisManualMax = (double)dr[0]["YMaxManual"];
                            }
                            if (dr[0]["Properties"] != System.DBNull.Value)
                            {
                                PatternsList[i].Properties = (string)dr[0]["Properties"];
                            }
                        }
                    }
                }

                // The reader is closed but the connection is left open until slot 0 is reused.
                dr[0].Close();
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        private void BuildConStr(int index, string dbname)
        {
            try
            {
                // Produces text of the form Server = name; Initial Catalog = db;User
                // ID=...;Password=...;Connection Timeout=60, with surrounding spaces trimmed from
                // the server name.
                connectionStr[index] = "Server = " + owner.ServerName.Trim();
                connectionStr[index] += "; Initial Catalog = " + dbname;
                // User name and password go through SqlConnectionStringBuilder, which quotes them
                // as needed so characters such as a semicolon stay inside the value.
                connectionStr[index] += ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=60";
               
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
            }
        }
        private bool openDB(int index)
        {
            try
            {
                // Any connection left open in this slot is closed before it is replaced, which is
                // how methods that never close their connection release it.
                if (con[index] != null)
                    con[index].Close();
                con[index] = new SqlConnection(connectionStr[index]);

                con[index].Open();
                // ClearPool marks the pooled connections for this connection string for
                // discarding, so a connection closed later is not handed out again from the pool.
                // If opening fails, the error is logged and the slot's next command throws into
                // its caller's catch.
                System.Data.SqlClient.SqlConnection.ClearPool(con[index]);

                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        private static string QuoteColumnName(string columnName)
        {
            // Wraps the name in square brackets and doubles any closing bracket, for example
            // Flow]A becomes [Flow]]A], so the column name is read as one identifier.
            return new SqlCommandBuilder().QuoteIdentifier(columnName);
        }

        /// <summary>
        /// LoadPatternBaseDataFromSource - Loads raw data only from selected database..
        /// </summary>
        public bool LoadPatternBaseDataFromSource(int idx, DateTime startTimeStamp, DateTime endTimeStamp, string semanticVarName)
        {
            string sqlcmd;
            int i = 0;
            try
            {
                string varName;

                // The measurement's semantic name is mapped to the real column name of the model's
                // ModelData table.
                varName = myPatterns_External_Source.getVarNameForSemanticName(PatternsList[idx].ModelName, semanticVarName);

                double[] limits = myPatterns_External_Source.getLimitsForVarName(PatternsList[idx].ModelName, varName);

                // The limits array must hold at least six values in the order valid high, valid
                // low, user high, user low, stat high, stat low; a shorter array throws and the
                // method returns false.
                PatternsList[idx].ValidHigh = limits[0];
                PatternsList[idx].ValidLow = limits[1];
                PatternsList[idx].UserHigh = limits[2];
                PatternsList[idx].UserLow = limits[3];
                PatternsList[idx].StatHigh = limits[4];
                PatternsList[idx].StatLow = limits[5];

                BuildConStr(1, PatternsList[idx].ModelName);
                openDB(1);

                // Reads the column from the pattern's own model database, with both ends of the
                // time range inclusive and rows in ascending time order.
                sqlcmd = "Select TimeStamp," + QuoteColumnName(varName) + " as varname from ModelData WITH(NOLOCK) ";
                sqlcmd = sqlcmd + " where TimeStamp >='" + startTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                sqlcmd = sqlcmd + " and TimeStamp <='" + endTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";

                sqlcmd = sqlcmd + " order by Timestamp asc ";

                com[1] = new SqlCommand(sqlcmd, con[1]);
                dr[1] = com[1].ExecuteReader();

                // The buffer starts at 1440 entries and grows by 1000 whenever it is full; for
                // example 2000 rows grow it once to 2440 and the final resize trims it to 2000.
                PatternRawData = new Definitions.PatternTimeSeries[1440];

                while (dr[1].Read())
                {
                    if (i > PatternRawData.Length - 1)
                    {
                        Array.Resize(ref PatternRawData, PatternRawData.Length + 1000);
                    }


                    PatternRawData[i].TimeStamp = (DateTime)dr[1]["Timestamp"];
                    // The value column is cast to double, so it must be a float column and a NULL
                    // value throws.
                    PatternRawData[i].VarVal = (double)dr[1]["varname"];
                    i++;
                }

                dr[1].Close();

                // Trimming to i leaves exactly the rows read; with no rows PatternRawData becomes
                // empty.
                Array.Resize(ref PatternRawData, i);

                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }


        /// <summary>
        /// LoadPatternBaseDataFromCentralDatabase - Loads raw data only from selected database..
        /// </summary>
        public bool LoadPatternBaseDataFromCentralDatabase(int idx, string semanticVarName)
        {
            string sqlcmd;
            int i = 0;
            try
            {
                string varName;

                varName = myPatterns_External_Source.getVarNameForSemanticName(PatternsList[idx].ModelName, semanticVarName);

                double[] limits = myPatterns_External_Source.getLimitsForVarName(PatternsList[idx].ModelName, varName);

                PatternsList[idx].ValidHigh = limits[0];
                PatternsList[idx].ValidLow = limits[1];
                PatternsList[idx].UserHigh = limits[2];
                PatternsList[idx].UserLow = limits[3];
                PatternsList[idx].StatHigh = limits[4];
                PatternsList[idx].StatLow = limits[5];

                BuildConStr(1, "EDSPatterns");
                openDB(1);

                string tableName;
                // The table name is the pattern Id padded to at least five digits, so Id 42 reads
                // P_00042 and Id 123456 reads P_123456.
                tableName = "P_" + PatternsList[idx].PatternId.ToString("00000");
                sqlcmd = "Select [TimeStamp],[TheVal] from " + tableName + " WITH(NOLOCK) ";

                sqlcmd = sqlcmd + " order by Timestamp asc ";

                com[1] = new SqlCommand(sqlcmd, con[1]);
                dr[1] = com[1].ExecuteReader();

                PatternRawData = new Definitions.PatternTimeSeries[1440];

                while (dr[1].Read())
                {
                    if (i > PatternRawData.Length - 1)
                    {
                        Array.Resize(ref PatternRawData, PatternRawData.Length + 1000);
                    }


                    PatternRawData[i].TimeStamp = (DateTime)dr[1]["Timestamp"];
                    PatternRawData[i].VarVal = (double)dr[1]["TheVal"];
                    i++;
                }

                dr[1].Close();
                // Unlike the source version, this load closes slot 1's connection once the rows
                // are read.
                con[1].Close();

                Array.Resize(ref PatternRawData, i);

                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }


        public bool LoadTargetData(string targetDatabase, DateTime startTimeStamp, DateTime endTimeStamp, string varName)
        {
            string sqlcmd;
            int i = 0;
            try
            {
                // Slot 2 is used for the target database so this read does not disturb connections
                // in slots 0 and 1.
                BuildConStr(2, targetDatabase);
                openDB(2);

                sqlcmd = "Select TimeStamp," + QuoteColumnName(varName) + " as varname from ModelData WITH(NOLOCK) ";
                sqlcmd = sqlcmd + " where TimeStamp >='" + startTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                sqlcmd = sqlcmd + " and TimeStamp <='" + endTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";

                sqlcmd = sqlcmd + " order by Timestamp asc ";

                com[2] = new SqlCommand(sqlcmd, con[2]);
                dr[2] = com[2].ExecuteReader();

                // Same growth as the pattern loads but starting at 1000 entries: 2500 rows grow
                // the buffer twice to 3000, then it is trimmed to 2500.
                ModelRawData = new Definitions.PatternTimeSeries[1000];

                while (dr[2].Read())
                {
                    if (i > ModelRawData.Length - 1)
                    {
                        Array.Resize(ref ModelRawData, ModelRawData.Length + 1000);
                    }


                    ModelRawData[i].TimeStamp = (DateTime)dr[2]["Timestamp"];
                    ModelRawData[i].VarVal = (double)dr[2]["varname"];
                    i++;
                }

                dr[2].Close();
                con[2].Close();

                Array.Resize(ref ModelRawData, i);

                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// getPatternById - Returns a pattern based on its Id
        /// </summary>
        public int GetPatternById(int idx)
        {
            try
            {
                // Despite the parameter name, this compares pattern Ids and returns the array
                // index of the first match, or -1, exactly as GetPatternIndexById does.
                for (int i = 0; i < PatternsList.Length; i++)
                {
                    if (PatternsList[i].PatternId == idx)
                    {
                        return i;
                    }
                }
                return -1;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                return -1;
            }
        }

        /// <summary>
        /// RunPatternFitSession - Run pattern fit on data in specific date range...
        /// </summary>
       
        public void RunPatternFitSession(DateTime startDate, DateTime endDate, int patternIndsex, string TargetDatabase)
        {
            DateTime datetmp;
            
            string modelName;
            try
            {
                // The loop counter keeps startDate's time of day, so the last day runs only if
                // that time on the end day is not after endDate: a start at 08:00 and an end at
                // 06:00 three days later give three runs, not four.
                datetmp = startDate;
                modelName = PatternsList[patternIndsex].ModelName + "|" + PatternsList[patternIndsex].PatternTag + "|" + PatternsList[patternIndsex].Measurement;
                // The statistics object is keyed by model, tag and measurement joined with a
                // vertical bar, and its results file stays open for every day of the session.
                myCalcPatternWindowStatistics = new CalcPatternWindowStatistics(this, modelName, TargetDatabase);
                myCalcPatternWindowStatistics.OpenResultsFile();

                while (datetmp.CompareTo(endDate) <= 0)
                {
                    // Updated before each day so the running job can be shown while the loop is in
                    // progress.
                    CurrentRunningJob = "Database:" + TargetDatabase + "  Target Date:" + datetmp.ToString("yyyy/MM/dd");
                    RunPatternFit_OneDay_ForModel(datetmp, startDate,  endDate, patternIndsex, TargetDatabase);

                    datetmp = datetmp.AddDays(1);
                    // Pending window messages are processed between days so the interface keeps
                    // responding while the session runs on its thread.
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }

                myCalcPatternWindowStatistics.CloseResultsFile();

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);

            }
        }

        /// <summary>
        /// RunPatternFit - Run pattern fit on data..
        /// </summary>

        public void RunPatternFit_OneDay_ForModel(DateTime theDate, DateTime GUIStartDate, DateTime GUIEndDate, int patternIndsex, string TargetDatabase)
        {
            double[] baseVal = new double[1];
            DateTime[] baseTs = new DateTime[1];

            double[] targetVal = new double[1];
            DateTime[] targetTs = new DateTime[1];
            try
            {
                string patternTag;
                string measurement;
                string modelName;
                string varName;
                
                double aiResult = 0;

                DateTime localStart = new DateTime();
                DateTime localEnd = new DateTime();
                double localMax = 0;
                
                bool newevent = false;
                bool aiClass;
                string key = "";
                int _relatedEventId = -1;

                Definitions.PatternClassification myPatternClass = new Definitions.PatternClassification();

                // Set Pattern Name and load patterns data
                patternTag = PatternsList[patternIndsex].PatternTag;
                measurement = PatternsList[patternIndsex].Measurement;
                modelName = PatternsList[patternIndsex].ModelName;

                // Target data is read from the same column name that the pattern's measurement
                // maps to in its own model.
                varName = myPatterns_External_Source.getVarNameForSemanticName(modelName, measurement);

                // The pattern's reference series is reloaded from its P_nnnnn table for every day
                // of the session.
                LoadPatternBaseDataFromCentralDatabase(patternIndsex, measurement);

                 //  Move raw data to array 
                baseVal = new double[PatternRawData.Length];
                baseTs = new DateTime[PatternRawData.Length];

                for (int i = 0; i < baseVal.Length; i++)
                {
                   baseVal[i] = PatternRawData[i].VarVal;
                   baseTs[i] = PatternRawData[i].TimeStamp;
                }

                // Load Target Data ..

                DateTime startTimeStamp;
                DateTime endTimeStamp;

                // When the requested start and end fall on different days of the year, each call
                // analyses theDate from midnight to the next midnight, and both ends are
                // inclusive, so a sample stamped exactly at midnight belongs to two days.
                // Otherwise the exact requested start and end times are used.
                if (GUIStartDate.DayOfYear != GUIEndDate.DayOfYear)
                {
                    startTimeStamp = new DateTime(theDate.Year, theDate.Month, theDate.Day, 0, 0, 0);
                    endTimeStamp = startTimeStamp.AddDays(1);
                }
                else
                {
                    startTimeStamp = GUIStartDate;
                    endTimeStamp = GUIEndDate;
                }

                // A day whose data can't be loaded is skipped, so no earlier day's data is
                // analysed under its date.
                if (!LoadTargetData(TargetDatabase, startTimeStamp, endTimeStamp, varName))
                    return;

                //  Move raw data to array 
                targetVal = new double[ModelRawData.Length];
                targetTs = new DateTime[ModelRawData.Length];

                for (int i = 0; i < targetVal.Length; i++)
                {
                    targetVal[i] = ModelRawData[i].VarVal;
                    targetTs[i] = ModelRawData[i].TimeStamp;
                }

                // Create patterns runner object .. lets RUN IT!!!
                myPatterns_Runner = new Patterns_Runner(this, baseVal, targetVal, targetTs, PatternsList[patternIndsex].TriggerValue, TargetDatabase);

                // An empty result is set first, so when calcFit fails nothing is stored for the
                // day and the database update loop below has no samples to scan.
                PatternRunResultSingleDay = new Definitions.PatternTimeSeries[0];
                if (myPatterns_Runner.calcFit(patternTag) == true)
                {
                    // One output sample per target sample, carrying its value, timestamp, fit
                    // score and detection flag.
                    PatternRunResultSingleDay = new Definitions.PatternTimeSeries[targetVal.Length];

                    aiClass = false;

                    for (int i = 0; i < targetVal.Length; i++)
                    {
                        PatternRunResultSingleDay[i].VarVal = targetVal[i];
                        PatternRunResultSingleDay[i].TimeStamp = targetTs[i];
                        PatternRunResultSingleDay[i].PatternResult = myPatterns_Runner.GetPatternRusult(i);
                        PatternRunResultSingleDay[i].PatternDetect = myPatterns_Runner.GetPatternClass(i);

                        // aiResult becomes the day's highest score, starting from 0 so a day with
                        // only negative scores reports 0; aiClass becomes true if any single
                        // sample is flagged.
                        if (PatternRunResultSingleDay[i].PatternResult > aiResult)
                        {
                            aiResult = PatternRunResultSingleDay[i].PatternResult;
                        }

                        if (PatternRunResultSingleDay[i].PatternDetect == true)
                        {
                            aiClass = true;
                        }
                    }

                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                    // The key joins database, date and the highest score at three decimals, for
                    // example a maximum of 0.4567 shows as 0.457. Running the same day again with
                    // the same score builds an existing key, and the Add into
                    // PatternSessionResults then throws, so the method's catch logs it and the
                    // rest of the day is skipped.
                    key = TargetDatabase + " | " + theDate.ToString("yyyy/MM/dd") + "  |  " + aiResult.ToString("0.000");

                    
                    // Update data ...
                    PatternSessionResults.Add(key, PatternRunResultSingleDay);

                    
                    // New summaries start unlabelled by the user with outcome 0 and a fixed
                    // trigger of 0.1; SystemClass follows whether any sample was flagged.
                    myPatternClass.Key = key;
                    myPatternClass.UserClass = false;
                    myPatternClass.TriggerValue = 0.1;
                    myPatternClass.Results = 0;
                    myPatternClass.PatternValue = aiResult;
                    if (aiClass == true)
                    {
                          myPatternClass.SystemClass = true;
                    }

                    else
                    {
                        myPatternClass.SystemClass = false;
                    }


                    // After Reset, a day with an existing summary key reaches this point, and the
                    // old summary, including any user label, is replaced.
                    if (PatternAnalysisClass.ContainsKey(key) == true)
                    {
                        PatternAnalysisClass.Remove(key);
                    }

                    PatternAnalysisClass.Add(key, myPatternClass);
                }

                // Finds stretches in which the score goes above the trigger and writes one row
                // when the score next drops below it; a stretch still open at the last sample is
                // not written.
                if (UpdateDatabaseWithResults)
                {
                    for (int i = 0; i < PatternRunResultSingleDay.Length; i++)
                    {
                        if (newevent == false)
                        {
                            // A stretch starts only on a score strictly above the trigger; a score
                            // equal to the trigger neither starts nor ends one.
                            if (PatternRunResultSingleDay[i].PatternResult > PatternsList[patternIndsex].TriggerValue)
                            {
                                newevent = true;
                                localStart = PatternRunResultSingleDay[i].TimeStamp;
                            }
                        }

                        if (newevent == true)
                        {
                            // Example with trigger 0.5 and scores 0.2, 0.7, 0.9, 0.5, 0.3: the
                            // stretch starts at the second sample, ends at the fifth sample's
                            // timestamp and is written with a maximum of 0.9.
                            if (PatternRunResultSingleDay[i].PatternResult < PatternsList[patternIndsex].TriggerValue)
                            {
                                localEnd = PatternRunResultSingleDay[i].TimeStamp;
                                // The related event search window runs from the stretch start for
                                // as many minutes as the reference series has samples.
                                _relatedEventId = getRelatedEventId(TargetDatabase, localStart, localEnd, baseVal.Length);
                                // TargetDatabase is passed as the model name, so the row's
                                // ModelName column holds the target database name.
                                addLocalEvent2DB(patternTag, measurement, TargetDatabase, localStart, localEnd, localMax, PatternsList[patternIndsex].TriggerValue, _relatedEventId);
                                newevent = false;

                                // The stretch state is cleared so the next sample above the
                                // trigger starts a new stretch with a fresh maximum.
                                localStart = new DateTime();
                                localEnd = new DateTime();
                                localMax = 0;
                                newevent = false;
                            }

                            // The maximum includes the starting sample, since this check runs in
                            // the same pass that opened the stretch, but not the sample that
                            // closes it.
                            if (newevent == true)
                            {
                                if (PatternRunResultSingleDay[i].PatternResult > localMax)
                                {
                                    localMax = PatternRunResultSingleDay[i].PatternResult;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
            }
        }

        private int getRelatedEventId(string TargetDatabase, DateTime _startLocalEvent, DateTime _endlocalEvent, int patternLength)
        {

            int retVal = -1;
            string sqlcmd = "";
            try
            {
                SqlDataReader dr;

                DateTime endtime;
                // The window length is taken as one minute per reference sample; a 120-sample
                // pattern searches two hours from the stretch start.
                endtime = _startLocalEvent.AddMinutes(patternLength);
                // Looks in the target database's ModelEvents for a row with EventStatus 4 pending
                // inside the window, both ends inclusive.
                sqlcmd = "select * from ModelEvents WITH(NOLOCK) where EventStatus = 4 and PendingTimeStamp >='" + _startLocalEvent.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and PendingTimeStamp <='" + endtime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                BuildConStr(2, TargetDatabase);
                openDB(2);

                com[2] = new SqlCommand(sqlcmd, con[2]);

                try
                {
                    // A query error is ignored here and the method returns -1, the same value used
                    // when no event is found.
                    dr = com[2].ExecuteReader();

                    // Without an order clause, the first returned row's Id is used when several
                    // events fall in the window.
                    if (dr != null && dr.HasRows)
                    {
                        dr.Read();
                        retVal = (int)dr["Id"];
                    }
                }
                catch (Exception) { }

                con[2].Close();

                return retVal;
                


            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                return retVal;
            }
        }

        /// <summary>
        /// addLocalEvent2DB - Add local event to the database..
        /// </summary>
        private void addLocalEvent2DB(string patternTag, string Measurment, string modelName, DateTime startTime, DateTime endTime, double maxDTW, double triggerDTW, int RelatedEventId)
        {
            string sqlcmd = "";
            try
            {
                // Each detected stretch becomes one AutoRunResults row: its start and end, its
                // peak score, the trigger used and the related event Id, or -1 when none was
                // found.
                sqlcmd = "Insert into AutoRunResults ([PatternTag],[Measurement],[ModelName],[StartTimeStamp],[EndTimeStamp],[UserPositiveIndication],[MaxDTWDeviation],[DateOfRun],[DTWTriggerValues],[RelatedEventId]) values (";
                sqlcmd = sqlcmd + "@PatternTag,";
                sqlcmd = sqlcmd + "@Measurement,";
                sqlcmd = sqlcmd + "@ModelName,";
                sqlcmd = sqlcmd + "'" + startTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "',";
                sqlcmd = sqlcmd + "'" + endTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "',";
                // UserPositiveIndication starts at 0 and DateOfRun takes the database server's
                // current time.
                sqlcmd = sqlcmd + "0,";
                sqlcmd = sqlcmd + maxDTW.ToString() + ",";
                sqlcmd = sqlcmd + "getDate()" +",";
                sqlcmd = sqlcmd + triggerDTW.ToString() + ",";
                sqlcmd = sqlcmd + RelatedEventId.ToString() + ")";
                

                BuildConStr(0, "EDSPatterns");
                openDB(0);

                com[0] = new SqlCommand(sqlcmd, con[0]);
                com[0].Parameters.AddWithValue("@PatternTag", patternTag ?? "");
                com[0].Parameters.AddWithValue("@Measurement", Measurment ?? "");
                com[0].Parameters.AddWithValue("@ModelName", modelName ?? "");

                // An insert error is dropped without logging, so a stretch that fails to save is
                // lost and the scan continues with the next one.
                try
                {
                    com[0].ExecuteNonQuery();
                }
                catch {}

                con[0].Close();

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// SavePatternToDB - Saves the pattern to the database..
        /// </summary>
        public bool SavePatternToDB(int patternId)
        {
            int index = -1;
            string varName;
            string modelName;
            string semName;
            double[] val = new double[1];
            DateTime[] ts = new DateTime[1];

            try
            {
                // Find the pattern to save
                for (int i = 0; i < PatternsList.Length; i++)
                {
                    // The pattern is found by Id; a missing Id sets LastSavePatternResults and
                    // returns false before any table is touched.
                    if (PatternsList[i].PatternId == patternId)
                    {
                        index = i;
                        break;
                    }
                }

                if (index == -1)
                {
                    LastSavePatternResults = "Pattern Id is unknown";
                    return false;
                }

                // Get Measurment Name
                semName = PatternsList[index].Measurement;
                modelName = PatternsList[index].ModelName;

                varName = myPatterns_External_Source.getVarNameForSemanticName(modelName, semName);

                // On failure the existing table is left untouched.
                if (!LoadPatternBaseDataFromSource(index, PatternsList[index].EventStartTimeStamp, PatternsList[index].EventEndTimeStamp, semName))
                    return false;

                //  Move raw data to array 
                val = new double[PatternRawData.Length];
                ts = new DateTime[PatternRawData.Length];

                for (int i = 0; i < val.Length; i++)
                {
                    val[i] = PatternRawData[i].VarVal;
                    ts[i] = PatternRawData[i].TimeStamp;
                }

                string sqlcmd;
                // The old data table is dropped first; the error raised when it doesn't exist yet
                // is ignored so a first save can continue.
                sqlcmd = "drop table P_" + patternId.ToString("00000");
                BuildConStr(0, "EDSPatterns");
                openDB(0);

                com[0] = new SqlCommand(sqlcmd, con[0]);

                try
                {
                    com[0].ExecuteNonQuery();
                }
                catch { }

                // Save it to database .. 
                sqlcmd = "Create Table [dbo].[P_" + patternId.ToString("00000") + "] (";
                // The new table has an identity Id plus a timestamp and a float value, the layout
                // both loaders and the CSV export read.
                sqlcmd = sqlcmd + "[Id] [int] IDENTITY(1,1) NOT NULL,";
                sqlcmd = sqlcmd + "[TimeStamp] [datetime] NOT NULL,";
                sqlcmd = sqlcmd + "[TheVal] [float] NOT NULL";
                sqlcmd = sqlcmd + ") ON [PRIMARY]";

                com[0] = new SqlCommand(sqlcmd, con[0]);
                com[0].ExecuteNonQuery();
            

                // Rows are inserted one statement at a time outside a transaction; if one fails,
                // the rows before it stay in the table and the method returns false.
                for (int i = 0; i < val.Length; i++)
                {
                      sqlcmd = "insert into [dbo].[P_" + patternId.ToString("00000") + "]([TimeStamp],[TheVal]) values (";
                      sqlcmd = sqlcmd + "'" + ts[i].ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'," + val[i].ToString()+")";

                      com[0] = new SqlCommand(sqlcmd, con[0]);
                      com[0].ExecuteNonQuery();

                }
                con[0].Close();
                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// ImportFromFile - Imports the pattern data from a CSV file into the database..
        /// </summary>
        public bool ImportFromFile(int patternId, string fileName)
        {
            SqlTransaction tran = null;
            try
            {
                // The first line is read and discarded as a header, which matches the header line
                // that SavePattern2CSV writes.
                StreamReader reader = new StreamReader(fileName);
                reader.ReadLine();
                string dd;

                string sqlcmd;
                sqlcmd = "drop table P_" + patternId.ToString("00000");
                BuildConStr(0, "EDSPatterns");
                openDB(0);
                // The drop, the create and every insert run in one transaction, so a failure
                // anywhere rolls the whole import back, including the drop, and the previous table
                // stays as it was.
                tran = con[0].BeginTransaction();
                com[0] = new SqlCommand(sqlcmd, con[0], tran);

                try
                {
                    com[0].ExecuteNonQuery();
                }
                catch { }

                // Save it to database .. 
                sqlcmd = "Create Table [dbo].[P_" + patternId.ToString("00000") + "] (";
                sqlcmd = sqlcmd + "[Id] [int] IDENTITY(1,1) NOT NULL,";
                sqlcmd = sqlcmd + "[TimeStamp] [datetime] NOT NULL,";
                sqlcmd = sqlcmd + "[TheVal] [float] NOT NULL";
                sqlcmd = sqlcmd + ") ON [PRIMARY]";

                com[0] = new SqlCommand(sqlcmd, con[0], tran);
                com[0].ExecuteNonQuery();

                while ((dd = reader.ReadLine()) != null)
                {
                    string[] dataItems;
                    // Each line must have at least a timestamp and a value separated by a comma. A
                    // shorter line throws, and the whole import is rolled back.
                    dataItems = dd.Split(',');

                    sqlcmd = "insert into [dbo].[P_" + patternId.ToString("00000") + "]([TimeStamp],[TheVal]) values (";
                    sqlcmd = sqlcmd + "@TimeStamp,@TheVal)";

                    com[0] = new SqlCommand(sqlcmd, con[0], tran);
                    // Both fields are sent as strings and converted by the server to datetime and
                    // float; columns after the second are ignored.
                    com[0].Parameters.AddWithValue("@TimeStamp", dataItems[0]);
                    com[0].Parameters.AddWithValue("@TheVal", dataItems[1]);
                    com[0].ExecuteNonQuery();

                }

                // The commit happens only after every line has been inserted.
                tran.Commit();
                con[0].Close();
                reader.Close();

                return true;
            }
            catch (Exception err)
            {
                // Rollback errors are ignored so the original error is the one logged.
                try { if (tran != null) tran.Rollback(); }
                catch { }
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        public bool SavePattern2CSV(int patternId, string fileName)
        {
            try
            {
                string tableName;
                tableName = "P_" + patternId.ToString("00000");
                // Rows are read without an order clause, so the file lists them in whatever order
                // the server returns.
                string sqlcmd = "Select TimeStamp, TheVal from " + tableName + " WITH(NOLOCK) ";
               
                BuildConStr(0, "EDSPatterns");
                openDB(0);

                com[0] = new SqlCommand(sqlcmd, con[0]);
                dr[0] = com[0].ExecuteReader();

                StreamWriter writer = new StreamWriter(fileName);
                writer.WriteLine("TimeStamp,TheVal");

                while (dr[0].Read())
                {
                    DateTime ts = (DateTime)dr[0]["TimeStamp"];
                    double aVal = (double)dr[0]["TheVal"];


                    // Values are written with three decimals, so 1.23456 is saved as 1.235 and
                    // reading the file back with ImportFromFile does not restore the lost digits.
                    writer.WriteLine(ts.ToString("yyyy/MM/dd HH:mm:ss") + "," + aVal.ToString("0.000"));

                }

                con[0].Close();
                writer.Close();
                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }


        public bool UpdateParameter(string parameterName, string parameterValue)
        {
            try
            {
                string sqlcmd;

                // Updates an existing parameter row only; a name that is not in the table changes
                // nothing and still returns true.
                sqlcmd = "update Pattern_Auto_Parameters set ParameterValue = @ParameterValue where ParameterName = @ParameterName" ;

                BuildConStr(0, "EDSPatterns");
                openDB(0);

                com[0] = new SqlCommand(sqlcmd, con[0]);
                com[0].Parameters.AddWithValue("@ParameterValue", parameterValue ?? "");
                com[0].Parameters.AddWithValue("@ParameterName", parameterName ?? "");
                com[0].ExecuteNonQuery();

                con[0].Close();
                    
                
                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                con[0].Close();
                return false;
            }
        }

        public bool ReadParameter(string parameterName, ref string parameterValue)
        {
            try
            {
                string sqlcmd;

                sqlcmd = "Select * from Pattern_Auto_Parameters WITH(NOLOCK) where parameterName = @ParameterName";

                BuildConStr(0, "EDSPatterns");
                openDB(0);


                com[0] = new SqlCommand(sqlcmd, con[0]);
                com[0].Parameters.AddWithValue("@ParameterName", parameterName ?? "");
                dr[0] = com[0].ExecuteReader();

                // If several rows share the name, the last one read wins; if none does,
                // parameterValue keeps the value the caller passed in and the method still returns
                // true.
                while (dr[0].Read())
                {
                    parameterValue = (string)dr[0]["ParameterValue"];
                }

                con[0].Close();


                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                con[0].Close();
                return false;
            }
        }




        /// <summary>
        /// UpdateModelStatus - Update the status of a model in EDSPatterns (Should be done by service)..
        /// </summary>
        public bool UpdateModelStatus(string Modelname, int status)
        {
            try
            {
                string sqlcmd;

                // The status is written as a plain integer into ModelsScanList for the rows of the
                // given model name.
                sqlcmd = "update ModelsScanList set Status = " + status.ToString() + " where ModelName = @ModelName";

                BuildConStr(0, "EDSPatterns");
                openDB(0);


                com[0] = new SqlCommand(sqlcmd, con[0]);
                com[0].Parameters.AddWithValue("@ModelName", Modelname ?? "");
                com[0].ExecuteNonQuery();

                con[0].Close();


                return true;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                con[0].Close();
                return false;
            }
        }

        public void SetUserClassification(string key, bool cls)
        {
            Definitions.PatternClassification temp;
            
            try
            {
                // Set User classification according to the result index key...
                string tempKey;
                tempKey = key;
               
                // The summary is read under its key, given the user label, and then stored again
                // under the same key by the Remove and Add below.
                PatternAnalysisClass.TryGetValue(tempKey, out temp);
                temp.UserClass = cls;
                        
                PatternAnalysisClass.Remove(key);
                PatternAnalysisClass.Add(key, temp);
                
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
            }
        }


        public void CalcPerformence(double triggerval)
        {
            Definitions.PatternClassification temp;
            SortedList<String, Definitions.PatternClassification> newList = new SortedList<string,Definitions.PatternClassification>();
            try
            {
                TP = 0;
                TN = 0;
                FP = 0;
                FN = 0;

                TotalCases = 0;
                // Each summary is scored by comparing the user label with PatternValue against
                // triggerval: labelled and at or above the trigger is TP with outcome 1, labelled
                // and below is FN with 4, unlabelled and at or above is FP with 3, unlabelled and
                // below is TN with 2.
                foreach (var item in PatternAnalysisClass.Values)
                {
                    temp = (Definitions.PatternClassification)item;
                    
                    if (temp.UserClass == true)
                    {
                        // The comparison is inclusive: with triggerval 0.3, a labelled summary at
                        // exactly 0.3 counts as TP and an unlabelled one as FP.
                        if (temp.PatternValue >= triggerval)
                        {
                            TP = TP + 1;
                            temp.Results = 1;
                        }

                        if (temp.PatternValue < triggerval)
                        {
                            FN = FN + 1;
                            temp.Results = 4;
                        }
                    }

                    if (temp.UserClass == false)
                    {
                        if (temp.PatternValue >= triggerval)
                        {
                            FP = FP + 1;
                            temp.Results = 3;
                        }

                        if (temp.PatternValue < triggerval)
                        {
                            TN = TN + 1;
                            temp.Results = 2;
                        }
                    }

                    // The rebuilt list is keyed by each summary's own Key field, so two summaries
                    // with the same Key make Add throw; the counts then stay partial and the old
                    // list is kept.
                    newList.Add(temp.Key,temp);
                    TotalCases = TotalCases + 1;

                }

                // The old list is replaced only after every summary has been scored.
                PatternAnalysisClass = newList;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
            }


        }

    }
}
