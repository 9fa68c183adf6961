/*
 * Keeps an in-memory array of pattern definitions that mirrors the PatternsList table, and scores
 * a stored pattern series against target data one day at a time. Adding, updating or removing a
 * pattern writes SQL and then reloads the whole array, so an index taken from PatternsList can
 * point elsewhere after any of these calls. A pattern's samples live in their own P_nnnnn table,
 * filled from the model's source data or from a CSV file, and each day's run reads them back to
 * match against ModelData rows from a target database. Each day's match values become
 * standard-deviation distances, kept in DTWSEssionResults and, when UpdateDatabaseWithResults is
 * set, turned into event rows. Three connection slots are shared by all methods: slot 0 for
 * EDSPatterns bookkeeping, slot 1 for pattern series and slot 2 for target data. Loaded series are
 * handed between methods through the PatternRawData and ModelRawData fields rather than through
 * return values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;

using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Globalization;

namespace DetectorThinClient
{
    public class PatternsManager_old
    {

        

        /// <summary>
        /// Supplies the server name, SQL credentials, log manager and data repository models that
        /// every method reads; the constructor sets it before anything else.
        /// </summary>
        public Program owner;
        /// <summary>
        /// Rebuilt by loadPatternsList from rows ordered by Id. Positions in this array, not
        /// database Ids, are what the run and load methods take as their index argument.
        /// </summary>
        public Definitions.Pattern[] PatternsList = new Definitions.Pattern[1];

        /// <summary>
        /// Each of these five arrays is indexed by connection slot 0, 1 or 2. BuildConStr fills the
        /// slot's string and openDB replaces the slot's connection, so two operations on the same
        /// slot cannot overlap.
        /// </summary>
        private string[] connectionStr = new string[3];
        private string[] sqlcmd = new string[3];
        private SqlDataReader[] dr = new SqlDataReader[3];
        private SqlConnection[] con = new SqlConnection[3];
        private SqlCommand[] com = new SqlCommand[3];

        /// <summary>
        /// Filled by both LoadPatternBase methods and trimmed to the number of rows read; callers
        /// copy it out right after loading because the next load replaces it.
        /// </summary>
        public Definitions.DTWTimeSeries[] PatternRawData = new Definitions.DTWTimeSeries[1];
        /// <summary>
        /// Filled by LoadTargetData with the target day's samples, trimmed to the row count.
        /// </summary>
        public Definitions.DTWTimeSeries[] ModelRawData = new Definitions.DTWTimeSeries[1];
        
        public Definitions.Parameters[] PatternsParameter = new Definitions.Parameters[1];


        /// <summary>
        /// Keyed by "database | yyyy/MM/dd  |  max distance" text. SortedList.Add throws on a
        /// repeated key, so a second run of the same database and date that yields the same maximum
        /// is logged as an exception and skips that day's event step.
        /// </summary>
        public SortedList<string, Definitions.DTWTimeSeries[]> DTWSEssionResults = new SortedList<string,Definitions.DTWTimeSeries[]>();
        /// <summary>
        /// Written only when SavePatternToDB cannot find the requested pattern Id.
        /// </summary>
        public string LastSavePatternResults = "";
        /// <summary>
        /// Status text rewritten at the start of each day and once per second while a match is
        /// pending, so another thread or a UI timer can display progress.
        /// </summary>
        public string CurrentRunningJob = "";
        /// <summary>
        /// When true, each daily run also writes threshold-crossing events to DTWRunResults.
        /// </summary>
        public bool UpdateDatabaseWithResults = false;
        
        #region class init and Database editing methods
        /// <summary>
        /// Loads the pattern list at construction; any failure is logged and the object is still
        /// created, possibly with an empty or partial list.
        /// </summary>
        public PatternsManager_old(Program obj)
        {
            try
            {
                // Assigned before loading because loadPatternsList and the catch block both go
                // through owner.
                owner = obj;
                loadPatternsList();

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Exception, System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Deletes DTWRunResults rows for one pattern tag, measurement and model whose whole
        /// interval lies inside [startTime, endTime]; rows that only overlap the range stay. Null
        /// strings are sent as empty strings, so they match only rows holding empty text. Returns
        /// true when no exception occurs, whether or not any row was deleted.
        /// </summary>
        public bool ClearOldResults(string aPattern, string Measurment,string modelName, DateTime startTime, DateTime endTime)
        {
            try
            {
                string SQL = "delete from DTWRunResults ";
                    SQL = SQL + " where PatternTag = @PatternTag ";
                    SQL = SQL + " and Measurement = @Measurement ";
                    SQL = SQL + " and ModelName = @ModelName ";
                    // Times are formatted with the invariant culture as yyyy/MM/dd HH:mm:ss, so
                    // the literal does not change with machine settings; fractions of a second are
                    // dropped.
                    SQL = SQL + " and StartTimeStamp >= '" + startTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                    SQL = SQL + " and EndTimeStamp <= '" + endTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                    

                BuildConStr(0, "EDSPatterns");
                openDB(0);
                com[0] = new SqlCommand(SQL, con[0]);
                com[0].Parameters.AddWithValue("@PatternTag", aPattern ?? "");
                com[0].Parameters.AddWithValue("@Measurement", Measurment ?? "");
                com[0].Parameters.AddWithValue("@ModelName", modelName ?? "");
                com[0].ExecuteNonQuery();


                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Exception, System.Threading.Thread.CurrentThread.Name);
                return false;
            }

        }

        /// <summary>
        /// Linear search that returns the position in the current PatternsList array, or -1 when no
        /// entry has that Id. The position stays valid only until the next reload.
        /// </summary>
        public int GetPatternIndexById(int patternId)
        {
            try
            {
                for (int i = 0; i < PatternsList.Length; i++)
                {

                    if (PatternsList[i].PatternId == patternId)
                        return i;

                }
                return -1;

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Exception, System.Threading.Thread.CurrentThread.Name);
                return -1;
            }
        }

        /// <summary>
        /// Inserts a new PatternsList row and reloads the array so the entry appears with the Id
        /// the database assigned. Text fields go as parameters; enums, numbers and times are
        /// written into the statement as literal text.
        /// </summary>
        public bool AddPattern(Definitions.Pattern aPattern)
        {
            try
            {
                string SQL = "Insert into PatternsList ([PatternTag],[Description],[ModelName],[Measurement],[Status],[Type],[TriggerValue],[ZeroIncluded],[StartTimeStamp],[EndTimeStamp],[IRQScale],[MedianScale]" +
                        " ,[Precentage_Shift_Scale],[DisplayStartTime],[DisplayEndTime],[YAxisScaleMethod],[YMinManual],[YMaxManual]) values (";

                SQL = SQL + "@PatternTag,";
                SQL = SQL + "@Description,";
                SQL = SQL + "@ModelName,";
                SQL = SQL + "@Measurement,";
                // Enums are stored as their integer values; loadPatternsList casts them back to
                // PatternStatus and PatternType.
                SQL = SQL + (int)aPattern.Status + ",";
                SQL = SQL + (int)aPattern.Type + ",";
                // TriggerValue is always inserted as 0 here, whatever aPattern carries; only
                // UpdatePattern writes a caller's trigger value.
                SQL = SQL + "0,";
                SQL = SQL + aPattern.ZeroIncluded.ToString() + ",";
                SQL = SQL + "'" + aPattern.EventStartTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "',";
                SQL = SQL + "'" + aPattern.EventEndTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "',";
                SQL = SQL + aPattern.IRQScale.ToString() + ",";
                SQL = SQL + aPattern.MedianScale.ToString() + ",";
                SQL = SQL + aPattern.Precentage_Shift_Scale.ToString() + ",";

                SQL = SQL + "'" + aPattern.DisplayStartTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "',";
                SQL = SQL + "'" + aPattern.DisplayEndTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "',";
                SQL = SQL + aPattern.YAxisScaleMethod.ToString() + ",";
                SQL = SQL + aPattern.YAxisManualMin.ToString() + ",";
                SQL = SQL + aPattern.YAxisManualMax.ToString() + ")";
                BuildConStr(0, "EDSPatterns");
                openDB(0);
                com[0] = new SqlCommand(SQL, con[0]);
                com[0].Parameters.AddWithValue("@PatternTag", aPattern.PatternTag ?? "");
                com[0].Parameters.AddWithValue("@Description", aPattern.Description ?? "");
                com[0].Parameters.AddWithValue("@ModelName", aPattern.ModelName ?? "");
                com[0].Parameters.AddWithValue("@Measurement", aPattern.Measurement ?? "");
                com[0].ExecuteNonQuery();

                // Reloading re-sorts the array by Id, so the new pattern lands at the end only if
                // its Id is the largest.
                loadPatternsList();

                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Exception, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Deletes the PatternsList row by Id and reloads. The pattern's P_nnnnn table and its
        /// DTWRunResults rows are not touched. Entries after the removed one move down one
        /// position, so an index of 2 becomes 1 after the entry at index 1 is removed.
        /// </summary>
        public bool RemovePattern(string Id)
        {
            try
            {
                string SQL = "delete from PatternsList where  Id = @Id";
                BuildConStr(0, "EDSPatterns");
                openDB(0);
                com[0] = new SqlCommand(SQL, con[0]);
                com[0].Parameters.AddWithValue("@Id", Id ?? "");
                com[0].ExecuteNonQuery();

                loadPatternsList();
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Exception, System.Threading.Thread.CurrentThread.Name);
                return false;
            }

        }
        /// <summary>
        /// Rewrites every editable column of the row whose Id equals aPattern.PatternId; PatternTag
        /// is not changed. When no row has that Id nothing is updated and true is still returned.
        /// </summary>
        public bool UpdatePattern(Definitions.Pattern aPattern)
        {
            try
            {
                string SQL = "Update PatternsList set ";
                SQL = SQL + " Description = @Description,";
                SQL = SQL + " ModelName = @ModelName,";
                SQL = SQL + " Measurement = @Measurement,";
                SQL = SQL + " Status = " + (int)aPattern.Status + ",";
                SQL = SQL + " Type = " + (int)aPattern.Type + ", ";
                SQL = SQL + " StartTimeStamp = '" + aPattern.EventStartTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "', ";
                SQL = SQL + " EndTimeStamp = '" + aPattern.EventEndTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "', ";
                SQL = SQL + " TriggerValue = " + aPattern.TriggerValue.ToString() + ", ";
                SQL = SQL + " ZeroIncluded = " + aPattern.ZeroIncluded.ToString() + ", ";
                SQL = SQL + " IRQScale = " + aPattern.IRQScale.ToString() + ", ";
                SQL = SQL + " MedianScale = " + aPattern.MedianScale.ToString() + ", ";
                SQL = SQL + " Precentage_Shift_Scale = " + aPattern.Precentage_Shift_Scale.ToString() + ", ";
                SQL = SQL + " DisplayStartTime = '" + aPattern.DisplayStartTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "', ";
                SQL = SQL + " DisplayEndTime = '" + aPattern.DisplayEndTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "', ";

                SQL = SQL + " YAxisScaleMethod = " + aPattern.YAxisScaleMethod.ToString() + ", ";
                SQL = SQL + " YMinManual = " + aPattern.YAxisManualMin.ToString() + ", ";
                SQL = SQL + " YMaxManual = " + aPattern.YAxisManualMax.ToString() + " ";

                // The row is chosen by PatternId, so the struct passed in must carry the Id loaded
                // from the table, not an array position.
                SQL = SQL + " Where Id = " + aPattern.PatternId.ToString();

                BuildConStr(0, "EDSPatterns");
                openDB(0);
                com[0] = new SqlCommand(SQL, con[0]);
                com[0].Parameters.AddWithValue("@Description", aPattern.Description ?? "");
                com[0].Parameters.AddWithValue("@ModelName", aPattern.ModelName ?? "");
                com[0].Parameters.AddWithValue("@Measurement", aPattern.Measurement ?? "");
                com[0].ExecuteNonQuery();

                loadPatternsList();

                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Exception, System.Threading.Thread.CurrentThread.Name);

                return false;
            }

        }

        public bool EvaluateDataSet(string database, string varName, DateTime startDate, DateTime endDate)
        {
            try
            {
                return true;

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Exception, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }


        /// <summary>
        /// Replaces PatternsList with one entry per table row, ordered by Id, growing the array by
        /// one element per row. Required columns are cast directly, so a NULL in any of them
        /// throws; the exception is logged and the array keeps the rows read before it. The
        /// connection in slot 0 stays open after loading.
        /// </summary>
        private void loadPatternsList()
        {
            string SQL;
            int index = 0;
            try
            {
                BuildConStr(0, "EDSPatterns");
                openDB(0);

                SQL = "select * from PatternsList order by Id";


                com[0] = new SqlCommand(SQL, con[0]);
                dr[0] = com[0].ExecuteReader();
                // Reset only after the query has run, so a failure to connect leaves the previous
                // array in place, while a table with no rows yields an empty array.
                PatternsList = new Definitions.Pattern[0];

                if (dr[0] != null)
                {
                    if (dr[0].HasRows)
                    {

                        while (dr[0].Read())
                        {

                            Array.Resize(ref PatternsList, PatternsList.Length + 1);
                            index = PatternsList.Length - 1;
                            PatternsList[index].PatternId = (int)dr[0]["Id"];
                            PatternsList[index].PatternTag = (string)dr[0]["PatternTag"];
                            PatternsList[index].Description = (string)dr[0]["Description"];
                            PatternsList[index].ModelName = (string)dr[0]["ModelName"];
                            PatternsList[index].Measurement = (string)dr[0]["Measurement"];

                            PatternsList[index].Status = (Definitions.PatternStatus)dr[0]["Status"];
                            PatternsList[index].Type = (Definitions.PatternType)dr[0]["Type"];

                            PatternsList[index].EventStartTimeStamp = (DateTime)dr[0]["StartTimeStamp"];
                            PatternsList[index].EventEndTimeStamp = (DateTime)dr[0]["EndTimeStamp"];

                            PatternsList[index].TriggerValue = (double)dr[0]["TriggerValue"];
                            PatternsList[index].ZeroIncluded = (int)dr[0]["ZeroIncluded"];


                            PatternsList[index].IRQScale = (int)dr[0]["IRQScale"];
                            PatternsList[index].MedianScale = (int)dr[0]["MedianScale"];
                            PatternsList[index].Precentage_Shift_Scale = (int)dr[0]["Precentage_Shift_Scale"];

                            // These five columns may be NULL; a NULL leaves that field at its
                            // default (zero or DateTime.MinValue).
                            if (dr[0]["YAxisScaleMethod"] != System.DBNull.Value)
                                PatternsList[index].YAxisScaleMethod = (int)dr[0]["YAxisScaleMethod"];

                            if (dr[0]["DisplayStartTime"] != System.DBNull.Value)
                                PatternsList[index].DisplayStartTimeStamp = (DateTime)dr[0]["DisplayStartTime"];

                            if (dr[0]["DisplayEndTime"] != System.DBNull.Value)
                                PatternsList[index].DisplayEndTimeStamp = (DateTime)dr[0]["DisplayEndTime"];

                            if (dr[0]["YMinManual"] != System.DBNull.Value)
                                PatternsList[index].YAxisManualMin = (double)dr[0]["YMinManual"];

                            if (dr[0]["YMaxManual"] != System.DBNull.Value)
                                PatternsList[index].YAxisManualMax = (double)dr[0]["YMaxManual"];

                        }

                    }

                    

                }
                dr[0].Close();


            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Exception, System.Threading.Thread.CurrentThread.Name);
            }

        }
        /// <summary>
        /// Builds the connection string for one slot from the owner's server name, the given
        /// catalog and the repository's user name and password. The credentials pass through
        /// SqlConnectionStringBuilder so special characters are quoted in connection-string syntax,
        /// and a 60-second connection timeout is appended. Only the string is stored; openDB must
        /// be called next.
        /// </summary>
        private void BuildConStr(int index, string dbname)
        {
            try
            {
                connectionStr[index] = "Server = " + owner.ServerName.Trim();
                connectionStr[index] += "; Initial Catalog = " + dbname;
                connectionStr[index] += ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=60";
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);
            }

        }
        /// <summary>
        /// Closes any connection already in the slot, opens a new one from that slot's string and
        /// then clears the pool for that string, so a connection is not reused from the pool after
        /// it is closed. Returns false and logs on failure; callers do not check the result, so
        /// their next command throws and is logged by their own catch.
        /// </summary>
        private bool openDB(int index)
        {
            try
            {
                if (con[index] != null)
                    con[index].Close();
                con[index] = new SqlConnection(connectionStr[index]);
                con[index].Open();
                SqlConnection.ClearPool(con[index]);
                return true;

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);
                return false;
            }

        }

        #endregion
        #region Panel data collection
        /// <summary>
        /// Resolves the semantic measurement name to a column name, copies that variable's six
        /// limits onto the pattern entry, then reads TimeStamp and that column from ModelData in
        /// the database named after the pattern's model, for the inclusive time range. The buffer
        /// starts at 1000 entries, grows by 1000 and is trimmed at the end: 2500 rows grow it to
        /// 2000 and then 3000, and it is trimmed to 2500.
        /// </summary>
        public bool LoadPatternBaseDataFromSource(int idx, DateTime startTimeStamp, DateTime endTimeStamp, string semanticVarName)
        {
            string myquery;
            int index = 0;
            try
            {
                string varName;
                // When the semantic name does not resolve, varName is empty, the query text
                // becomes invalid and the method returns false.
                varName = getVarNameForSemanticName(PatternsList[idx].ModelName, semanticVarName);
                double[] limits;
                limits = getLimitsForVarName(PatternsList[idx].ModelName, varName);
                // The limits array order is valid high, valid low, user high, user low, statistics
                // high, statistics low.
                PatternsList[idx].ValidHigh = limits[0];
                PatternsList[idx].ValidLow = limits[1];
                PatternsList[idx].UserHigh = limits[2];
                PatternsList[idx].UserLow = limits[3];
                PatternsList[idx].StatHigh = limits[4];
                PatternsList[idx].StatLow = limits[5];


                // The model name doubles as the catalog name for its source data.
                BuildConStr(1, PatternsList[idx].ModelName);
                openDB(1);

                myquery = "Select TimeStamp," + varName + " as varname from ModelData ";
                myquery = myquery + " where TimeStamp >='" + startTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                myquery = myquery + " and TimeStamp <='" + endTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                myquery += " order by Timestamp asc ";

                com[1] = new SqlCommand(myquery, con[1]);
                dr[1] = com[1].ExecuteReader();

                PatternRawData = new Definitions.DTWTimeSeries[1000];
                while (dr[1].Read())
                {
                    if (index > PatternRawData.Length - 1)
                        Array.Resize(ref PatternRawData, PatternRawData.Length + 1000);

                    PatternRawData[index].TimeStamp = (DateTime)dr[1]["Timestamp"];
                    PatternRawData[index].VarVal = (double)dr[1]["varname"];

                    index++;


                }
                // Unlike the other two loaders, this one leaves the slot 1 connection open until
                // the next openDB on that slot.
                dr[1].Close();
                Array.Resize(ref PatternRawData, index);

                return true;
            }
            catch (Exception ex)
            {

                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);

                return false;
            }

        }
        /// <summary>
        /// Sets the same six limits as the source loader, then reads the pattern's stored series
        /// from its own table in EDSPatterns ordered by time. The buffer starts at 1440 entries and
        /// grows by 1000; the result is trimmed to the row count.
        /// </summary>
        public bool LoadPatternBaseDataFromCentralDatabase(int idx, string semanticVarName)
        {
            string myquery;
            int index = 0;
            try
            {
                string varName;
                varName = getVarNameForSemanticName(PatternsList[idx].ModelName, semanticVarName);
                double[] limits;
                limits = getLimitsForVarName(PatternsList[idx].ModelName, varName);
                PatternsList[idx].ValidHigh = limits[0];
                PatternsList[idx].ValidLow = limits[1];
                PatternsList[idx].UserHigh = limits[2];
                PatternsList[idx].UserLow = limits[3];
                PatternsList[idx].StatHigh = limits[4];
                PatternsList[idx].StatLow = limits[5];

                BuildConStr(1, "EDSPatterns");
                openDB(1);

                string patternTableName = "P_";
                // The table name is P_ followed by the Id padded to five digits, so Id 42 reads
                // P_00042, the same name SavePatternToDB and ImportFromFile create.
                patternTableName += PatternsList[idx].PatternId.ToString("00000");
                myquery = "Select [TimeStamp],[TheVal] from " + patternTableName;
                myquery += " order by Timestamp asc ";

                com[1] = new SqlCommand(myquery, con[1]);
                dr[1] = com[1].ExecuteReader();

                PatternRawData = new Definitions.DTWTimeSeries[1440];
                while (dr[1].Read())
                {
                    if (index > PatternRawData.Length - 1)
                        Array.Resize(ref PatternRawData, PatternRawData.Length + 1000);

                    PatternRawData[index].TimeStamp = (DateTime)dr[1]["Timestamp"];
                    PatternRawData[index].VarVal = (double)dr[1]["TheVal"];
                    index++;


                }
                dr[1].Close();
                con[1].Close();
                Array.Resize(ref PatternRawData, index);

                return true;
            }
            catch (Exception ex)
            {

                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);

                return false;
            }

        }
        /// <summary>
        /// Reads one column, named directly by varName rather than by semantic name, from ModelData
        /// in targetDatabase for an inclusive time range into ModelRawData, using slot 2. Buffer
        /// growth and trimming follow the pattern loaders.
        /// </summary>
        public bool LoadTargetData(string targetDatabase, DateTime startTimeStamp, DateTime endTimeStamp, string varName)
        {
            string myquery;
            int index = 0;
            try
            {
                BuildConStr(2, targetDatabase);
                openDB(2);

                myquery = "Select TimeStamp," + varName + " as varname from ModelData ";
                myquery = myquery + " where TimeStamp >='" + startTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                myquery = myquery + " and TimeStamp <='" + endTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                myquery += " order by Timestamp asc ";

                com[2] = new SqlCommand(myquery, con[2]);
                dr[2] = com[2].ExecuteReader();

                ModelRawData = new Definitions.DTWTimeSeries[1000];
                while (dr[2].Read())
                {
                    if (index > ModelRawData.Length - 1)
                        Array.Resize(ref ModelRawData, ModelRawData.Length + 1000);

                    ModelRawData[index].TimeStamp = (DateTime)dr[2]["Timestamp"];
                    ModelRawData[index].VarVal = (double)dr[2]["varname"];

                    index++;

                }
                dr[2].Close();
                con[2].Close();
                Array.Resize(ref ModelRawData, index);

                return true;
            }
            catch (Exception ex)
            {

                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);

                return false;
            }

        }


        /// <summary>
        /// Despite its name and parameter, this compares PatternId and returns an array position or
        /// -1, exactly like GetPatternIndexById.
        /// </summary>
        public int GetPatternById(int idx)
        {
            try
            {
                for (int i = 0; i < PatternsList.Length; i++)
                {

                    if (PatternsList[i].PatternId == idx)
                        return i;

                }
                return -1;


            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);
                return -1;
            }


        }
        /// <summary>
        /// Finds the first repository model whose Name equals modelName and returns the Name of its
        /// first variable whose SemanticName equals the given one. Both comparisons are
        /// case-sensitive. Returns an empty string when nothing matches or when an exception is
        /// logged.
        /// </summary>
        private string getVarNameForSemanticName(string modelName, string SemanticName)
        {
            try
            {
                for (int i = 0; i < owner.myDataRepository.Models.Length; i++)
                {

                    if (owner.myDataRepository.Models[i].Name != null && owner.myDataRepository.Models[i].Name.Equals(modelName))
                    {
                        if (owner.myDataRepository.Models[i].Variables == null)
                        {
                            // Variables are filled lazily here; getLimitsForVarName skips models
                            // whose Variables are null, so it must run after this method for the
                            // same model.
                            owner.myDataRepository.getVarScemanticName(i, "*");
                        }
                        // If the fill above still leaves Variables null, this line throws and the
                        // method returns an empty string.
                        for (int j = 0; j < owner.myDataRepository.Models[i].Variables.Length; j++)
                        {
                            if (owner.myDataRepository.Models[i].Variables[j].SemanticName != null)
                            {
                                if (owner.myDataRepository.Models[i].Variables[j].SemanticName.Equals(SemanticName))
                                    return owner.myDataRepository.Models[i].Variables[j].Name;
                            }
                        }
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);
                return "";
            }

        }
        /// <summary>
        /// Searches every repository model with loaded variables, in order, and returns the limits
        /// of the first variable whose Name equals varName and whose SemanticName is set. All six
        /// values stay 0 when no variable matches or an exception is logged.
        /// </summary>
        private double[] getLimitsForVarName(string modelName, string varName)
        {
            double[] limits = new double[6]; // validhigh, validlow,userhigh,userlow,staticshigh,staticslow

            try
            {
                for (int i = 0; i < owner.myDataRepository.Models.Length; i++)
                {

                    if (owner.myDataRepository.Models[i].Name != null && owner.myDataRepository.Models[i].Variables != null)
                    {

                        for (int j = 0; j < owner.myDataRepository.Models[i].Variables.Length; j++)
                        {
                            if (owner.myDataRepository.Models[i].Variables[j].SemanticName != null)
                            {
                                if (owner.myDataRepository.Models[i].Variables[j].Name.Equals(varName))
                                {
                                    limits[0] = owner.myDataRepository.Models[i].Variables[j].ValidHigh;
                                    limits[1] = owner.myDataRepository.Models[i].Variables[j].ValidLow;
                                    limits[2] = owner.myDataRepository.Models[i].Variables[j].UserHigh;
                                    limits[3] = owner.myDataRepository.Models[i].Variables[j].UserLow;
                                    limits[4] = owner.myDataRepository.Models[i].Variables[j].StatisticsHigh;
                                    limits[5] = owner.myDataRepository.Models[i].Variables[j].StatisticsLow;
                                    return limits;
                                }
                            }
                        }
                    }
                }
                return limits;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);
                return limits;
            }

        }


        #endregion
        #region Pattern run session over a range of dates - on local data.
        /// <summary>
        /// Runs one daily match per date from startDate to endDate, synchronously on the calling
        /// thread. The comparison uses full date-times: a start at 10:00 and an end two days later
        /// at 08:00 runs only two days, because the third date would fall at 10:00.
        /// </summary>
        public void RunPatternFitSEssion(DateTime startDate, DateTime endDate, int patternIndsex, string TargetDatabase)
        {
            try
            {

                for (DateTime theDate = startDate; theDate.CompareTo(endDate) <= 0; theDate = theDate.AddDays(1))
                {

                    CurrentRunningJob = "Database:" + TargetDatabase + "  Target Date:" + theDate.ToString("yyyy/MM/dd");
                    RunPatternFit_OneDay_ForModel(theDate, patternIndsex, TargetDatabase);


                }


            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);
            }


        }
        /// <summary>
        /// Loads the pattern's stored series and the target day's data, runs the matcher and waits
        /// for its result. Each match value is then turned into its absolute distance from the
        /// day's mean in standard deviations. The day's series is stored in DTWSEssionResults, and
        /// when enabled, runs of samples above the pattern's trigger value are written as events.
        /// </summary>
        public void RunPatternFit_OneDay_ForModel(DateTime theDate, int patternIndsex, string TargetDatabase)
        {
            SM_Logger myLogger = new SM_Logger();
            double[] varValsField = new double[1];
            DateTime[] tsField = new DateTime[1];
            double[] varValsModel = new double[1];
            DateTime[] tsModel = new DateTime[1];
            DateTime startTime;
            DateTime endTime;
            string varName;
            string theModel;
            string semanticName;

            Definitions.DTWTimeSeries[] DTWSession = new Definitions.DTWTimeSeries[1];
            SM_Pattern_Matcher.DTW_returned_results dtw_results;
            int secondsPassed = 0;
            try
            {
                double maxFoundResult = 0;
                double DTWTotalResult = 0;
                int DTWTotalResultCount = 0;
                double DTWAvg, DTWStd;

                // The pattern's Measurement is treated as the semantic name to resolve into a
                // column of the target data.
                semanticName = PatternsList[patternIndsex].Measurement;
                theModel = PatternsList[patternIndsex].ModelName;

                varName = getVarNameForSemanticName(theModel, semanticName);


                LoadPatternBaseDataFromCentralDatabase(patternIndsex, semanticName);
                // The matcher takes separate timestamp and value arrays, so the pattern series is
                // split into two parallel arrays.
                varValsField = new double[PatternRawData.Length];
                tsField = new DateTime[PatternRawData.Length];
                for (int i = 0; i < varValsField.Length; i++)
                {
                    varValsField[i] = PatternRawData[i].VarVal;
                    tsField[i] = PatternRawData[i].TimeStamp;
                }

                // The window runs from midnight to the next midnight, and LoadTargetData includes
                // both ends, so a sample exactly at midnight belongs to two consecutive days.
                startTime = new DateTime(theDate.Year, theDate.Month, theDate.Day, 0, 0, 0);
                endTime = startTime.AddDays(1);
                // A day whose data can't be loaded is skipped, so no earlier day's data is
                // analysed under its date.
                if (!LoadTargetData(TargetDatabase, startTime, endTime, varName))
                    return;
                varValsModel = new double[ModelRawData.Length];
                tsModel = new DateTime[ModelRawData.Length];
                for (int i = 0; i < varValsModel.Length; i++)
                {
                    varValsModel[i] = ModelRawData[i].VarVal;
                    tsModel[i] = ModelRawData[i].TimeStamp;
                }

                SM_Pattern_Matcher pm = new SM_Pattern_Matcher(myLogger);
                // A new matcher is built each day and the pattern is always registered under
                // "Pattern1", the same name the compute call refers to.
                bool added_pattern_ok = pm.add_Pattern("Pattern1", tsField, varValsField);

                // The window length passed is the pattern's sample count; the computation runs in
                // the background, and its output appears later in computed_results.
                pm.compute_DTW_fit_for_TimeSeries_and_Pattern_async(tsModel, varValsModel, "Pattern1", varValsField.Length, 1d, true, true, 1d, 0.1, 2000d, double.NegativeInfinity, double.PositiveInfinity, double.NegativeInfinity, double.PositiveInfinity);
                // Polls once a second, publishes the elapsed seconds in CurrentRunningJob and
                // pumps Windows Forms messages so a UI on this thread keeps responding. The loop
                // only ends when computed_results becomes non-null.
                while (pm.computed_results == null)
                {
                    try
                    {
                        System.Threading.Thread.Sleep(1000);
                        CurrentRunningJob = "Database:" + TargetDatabase + "  Target Date:" + theDate.ToString("yyyy/MM/dd") + "   sec:" + secondsPassed.ToString();
                        secondsPassed++;
                        Application.DoEvents();
                    }
                    catch (Exception) { }
                }

                if (pm.computed_results != null)
                {

                    dtw_results = (SM_Pattern_Matcher.DTW_returned_results)pm.computed_results;

                    DTWTotalResult = 0;
                    // Entry j pairs match value j with target sample j at the same index, giving
                    // the chart one point per match value.
                    DTWSession = new Definitions.DTWTimeSeries[dtw_results.DTW_values.Length];
                    for (int j = 0; j < dtw_results.DTW_values.Length; j++)//prepare the collection for the Chart system
                    {
                        DTWSession[j].VarVal = varValsModel[j];
                        DTWSession[j].TimeStamp = tsModel[j];
                        DTWSession[j].DTWResult = dtw_results.DTW_values[j];
                        DTWTotalResult += dtw_results.DTW_values[j];
                        DTWTotalResultCount++;
                    }


                    // The mean, then the sample variance with an n - 1 divisor. For values 2, 4
                    // and 6 the mean is 4, the squared deviations sum to 8, the variance is 8 / 2
                    // = 4 and the deviation is 2.
                    DTWAvg = DTWTotalResult / DTWTotalResultCount;
                    DTWTotalResult = 0;
                    DTWTotalResultCount = 0;
                    for (int j = 0; j < dtw_results.DTW_values.Length; j++)
                    {
                        DTWTotalResult += (dtw_results.DTW_values[j] - DTWAvg) * (dtw_results.DTW_values[j] - DTWAvg);
                        DTWTotalResultCount++;
                    }
                    // With a single value, or with all values equal, this becomes 0 / 0 and the
                    // distances turn into NaN. NaN never beats maxFoundResult, so the key then
                    // shows 0.000.
                    DTWTotalResult = DTWTotalResult / (DTWTotalResultCount - 1);
                    DTWStd = Math.Sqrt(DTWTotalResult);

                    for (int j = 0; j < dtw_results.DTW_values.Length; j++)
                    {
                        // Continuing the example above, the distances are |2-4|/2 = 1, 0 and 1, so
                        // the day's maximum is 1.000.
                        DTWSession[j].DTWResultDistanceSTD = Math.Abs((dtw_results.DTW_values[j] - DTWAvg) / DTWStd);
                        if (DTWSession[j].DTWResultDistanceSTD > maxFoundResult)
                            maxFoundResult = DTWSession[j].DTWResultDistanceSTD;

                    }

                    // Stores the day under a key that already shows its largest distance, so a
                    // list sorted by key also shows each day's strongest match.
                    DTWSEssionResults.Add(TargetDatabase + " | " + theDate.ToString("yyyy/MM/dd") + "  |  " + maxFoundResult.ToString("0.000"), DTWSession);
                }


                //update the local database
                if (UpdateDatabaseWithResults)
                {
                    // An event opens at the first sample whose distance is above the trigger and
                    // closes at the next sample strictly below it, whose timestamp becomes the end
                    // time. A sample equal to the trigger neither opens nor closes an event, and
                    // an event still open at the last sample is not written. With distances 0.5,
                    // 2.1, 3.0 and 1.2 and a trigger of 2, one event runs from sample 1 to sample
                    // 3 with a maximum of 3.0.
                    double triggerDistance = PatternsList[patternIndsex].TriggerValue;
                    bool firstHitFound = false;
                    DateTime startEventTime = default(DateTime);
                    DateTime endEventTime = default(DateTime);
                    double maxDTWInEvent = 0;
                    for (int j = 0; j < DTWSession.Length; j++)
                    {

                        if (firstHitFound == false && DTWSession[j].DTWResultDistanceSTD > triggerDistance)
                        {
                            firstHitFound = true;
                            startEventTime = DTWSession[j].TimeStamp;
                        }
                        // This check comes before the maximum update, so the closing sample's
                        // distance never counts toward the event's maximum.
                        if (firstHitFound == true && DTWSession[j].DTWResultDistanceSTD < triggerDistance)
                        {
                            endEventTime = DTWSession[j].TimeStamp;
                            addLocalEvent2DB(PatternsList[patternIndsex].PatternTag, PatternsList[patternIndsex].Measurement, PatternsList[patternIndsex].ModelName, startEventTime, endEventTime, maxDTWInEvent, PatternsList[patternIndsex].TriggerValue);
                            startEventTime = default(DateTime);
                            endEventTime = default(DateTime);
                            maxDTWInEvent = 0;
                            firstHitFound = false;
                        }
                        if (firstHitFound)
                        {
                            if (DTWSession[j].DTWResultDistanceSTD > maxDTWInEvent)
                                maxDTWInEvent = DTWSession[j].DTWResultDistanceSTD;
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Inserts one event row with UserPositiveIndication 0 and DateOfRun taken from the server
        /// clock. An insert error is discarded without being logged, and the connection is still
        /// closed afterwards.
        /// </summary>
        private void addLocalEvent2DB(string patternTag, string Measurment, string modelName, DateTime startTime, DateTime endTime, double maxDTW, double triggerDTW)
        {
            string SQL = "";
            try
            {
                SQL = "Insert into DTWRunResults ([PatternTag],[Measurement],[ModelName],[StartTimeStamp],[EndTimeStamp],[UserPositiveIndication],[MaxDTWDeviation],[DateOfRun],[DTWTriggerValues]) values (";

                SQL = SQL + "@PatternTag,";
                SQL = SQL + "@Measurement,";
                SQL = SQL + "@ModelName,";
                SQL = SQL + "'" + startTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "',";
                SQL = SQL + "'" + endTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "',";
                SQL = SQL + "0,";
                SQL = SQL + maxDTW.ToString() + ",";
                SQL = SQL + "getDate(),";
                SQL = SQL + triggerDTW.ToString() + ")";

                BuildConStr(0, "EDSPatterns");
                openDB(0);
                com[0] = new SqlCommand(SQL, con[0]);
                com[0].Parameters.AddWithValue("@PatternTag", patternTag ?? "");
                com[0].Parameters.AddWithValue("@Measurement", Measurment ?? "");
                com[0].Parameters.AddWithValue("@ModelName", modelName ?? "");
                try { com[0].ExecuteNonQuery(); }
                catch { }
                
                con[0].Close();

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);
            }

        }
        
        #endregion
        #region utility functions

        /// <summary>
        /// Finds the pattern by Id, loads its source data for the event start and end times, then
        /// drops and recreates P_nnnnn and inserts one row per sample on slot 0. The inserts are
        /// not in a transaction, so if one throws, the rows already inserted remain and false is
        /// returned.
        /// </summary>
        public bool SavePatternToDB(int patternId)
        {
            int index = -1;
            string measurment;
            string modelName;
            string varName;
            double[] varVals = new double[1];
            DateTime[] timestamps = new DateTime[1];
            string SQL;


            try
            {
                // Searches by database Id, so callers pass PatternId here rather than an array
                // position.
                for (int i = 0; i < PatternsList.Length; i++)
                {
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

                measurment = PatternsList[index].Measurement;
                modelName = PatternsList[index].ModelName;
                varName = getVarNameForSemanticName(modelName, measurment);

                // On failure the existing table is left untouched.
                if (!LoadPatternBaseDataFromSource(index, PatternsList[index].EventStartTimeStamp, PatternsList[index].EventEndTimeStamp, measurment))
                    return false;
                varVals = new double[PatternRawData.Length];
                timestamps = new DateTime[PatternRawData.Length];
                for (int i = 0; i < varVals.Length; i++)
                {
                    varVals[i] = PatternRawData[i].VarVal;
                    timestamps[i] = PatternRawData[i].TimeStamp;
                }

                //DROP TABLE IF EXISTS, CREATE PATHERN TABLE, THEN ADD VALUES TO IT
                SQL = "drop table P_" + patternId.ToString("00000");
                BuildConStr(0, "EDSPatterns");
                openDB(0);
                com[0] = new SqlCommand(SQL, con[0]);
                // A failed drop is ignored, so the first save of a pattern whose table does not
                // exist yet still goes on to create it.
                try { com[0].ExecuteNonQuery(); }
                catch { }


                SQL = "Create Table [dbo].[P_" + patternId.ToString("00000") + "] (";
                SQL = SQL + "[Id] [int] IDENTITY(1,1) NOT NULL,";
                SQL = SQL + "[TimeStamp] [datetime] NOT NULL,";
                SQL = SQL + "[TheVal] [float] NOT NULL";
                SQL = SQL + ") ON [PRIMARY]";

                com[0] = new SqlCommand(SQL, con[0]);
                com[0].ExecuteNonQuery();

                for (int j = 0; j < varVals.Length; j++)
                {
                    // One statement per sample, with the time and value written into the text as
                    // literals.
                    SQL = "insert into [dbo].[P_" + patternId.ToString("00000") + "]([TimeStamp],[TheVal]) values (";
                    SQL = SQL + "'" + timestamps[j].ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'," + varVals[j].ToString() + ")";

                    com[0] = new SqlCommand(SQL, con[0]);
                    com[0].ExecuteNonQuery();
                }


                con[0].Close();
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Replaces a pattern's table with rows from a comma-separated file whose first line is a
        /// header. The drop, create and every insert run in one transaction on slot 0, so any
        /// failure rolls back the whole replacement. The file is read line by line, not all at
        /// once.
        /// </summary>
        public bool ImportFromFile(int patternId, string fileName)
        {


            double[] varVals = new double[1];
            DateTime[] timestamps = new DateTime[1];
            string SQL;


            SqlTransaction tran = null;
            try
            {

                System.IO.StreamReader reader = new StreamReader(fileName);

                // The header is read and discarded; if the file is empty, this returns null, the
                // loop below never runs and the table is created empty.
                string line = reader.ReadLine(); //skip first line 
                string[] words;

                SQL = "drop table P_" + patternId.ToString("00000");
                BuildConStr(0, "EDSPatterns");
                openDB(0);
                tran = con[0].BeginTransaction();
                com[0] = new SqlCommand(SQL, con[0], tran);
                try { com[0].ExecuteNonQuery(); }
                catch { }


                SQL = "Create Table [dbo].[P_" + patternId.ToString("00000") + "] (";
                SQL = SQL + "[Id] [int] IDENTITY(1,1) NOT NULL,";
                SQL = SQL + "[TimeStamp] [datetime] NOT NULL,";
                SQL = SQL + "[TheVal] [float] NOT NULL";
                SQL = SQL + ") ON [PRIMARY]";

                com[0] = new SqlCommand(SQL, con[0], tran);
                com[0].ExecuteNonQuery();


                while ((line = reader.ReadLine()) != null)
                {

                    // Only the first two fields are used. A line with fewer than two fields
                    // throws, and the whole import is rolled back.
                    words = line.Split(',');

                    SQL = "insert into [dbo].[P_" + patternId.ToString("00000") + "]([TimeStamp],[TheVal]) values (";
                    SQL = SQL + "@TimeStamp,@TheVal)";

                    com[0] = new SqlCommand(SQL, con[0], tran);
                    // Both fields are sent as string parameters, and SQL Server converts them to
                    // datetime and float on insert; text it cannot convert throws and triggers the
                    // rollback.
                    com[0].Parameters.AddWithValue("@TimeStamp", words[0]);
                    com[0].Parameters.AddWithValue("@TheVal", words[1]);
                    com[0].ExecuteNonQuery();
                }


                // The commit comes before the connection is closed, because closing an uncommitted
                // transaction's connection rolls it back.
                tran.Commit();
                con[0].Close();
                reader.Close();
                return true;



            }
            catch (Exception ex)
            {
                // The rollback has its own guard because the transaction may already be unusable
                // after the failing statement.
                try { if (tran != null) tran.Rollback(); }
                catch { }
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Writes a pattern's stored rows to a CSV file with a TimeStamp,TheVal header, in the same
        /// two-column shape ImportFromFile reads back. The query has no ORDER BY, so the row order
        /// is whatever the server returns. Values are written with three decimals, so 12.34567 is
        /// saved as 12.346 and a round trip through ImportFromFile loses that precision.
        /// </summary>
        public bool SavePattern2CSV(int patternId, string fileName)
        {

            try
            {
                string SQL = "Select TimeStamp, TheVal from P_" + patternId.ToString("00000");
                BuildConStr(0, "EDSPatterns");
                openDB(0);
                com[0] = new SqlCommand(SQL, con[0]);
                dr[0] = com[0].ExecuteReader();


                StreamWriter outputFile = new StreamWriter(fileName);
                outputFile.WriteLine("TimeStamp,TheVal");
                DateTime ts;
                double theVal;
                while (dr[0].Read())
                {
                    ts = (DateTime)dr[0]["TimeStamp"];
                    theVal = (double)dr[0]["TheVal"];

                    outputFile.WriteLine(ts.ToString("yyyy/MM/dd HH:mm:ss") + "," + theVal.ToString("0.000"));
                }


                con[0].Close();
                outputFile.Close();
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);
                return false;
            }


        }

        /// <summary>
        /// Updates an existing parameter row only; when no row has that name, nothing changes and
        /// true is still returned.
        /// </summary>
        public bool UpdateParameter(string parameterName, string parameterValue)
        {
            try
            {
                string SQL = "update Pattern_Auto_Parameters set ParameterValue = @ParameterValue where ParameterName = @ParameterName";

                BuildConStr(0, "EDSPatterns");
                openDB(0);
                com[0] = new SqlCommand(SQL, con[0]);
                com[0].Parameters.AddWithValue("@ParameterValue", parameterValue ?? "");
                com[0].Parameters.AddWithValue("@ParameterName", parameterName ?? "");
                com[0].ExecuteNonQuery();




                con[0].Close();
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);
                con[0].Close();
                return false;
            }

        }

        /// <summary>
        /// When several rows share the name, the last one read wins; with no matching row,
        /// parameterValue keeps its incoming value and true is returned. A NULL value fails the
        /// string cast and returns false.
        /// </summary>
        public bool ReadParameter(string parameterName, ref string parameterValue)
        {
            try
            {
                string SQL = "Select * from Pattern_Auto_Parameters where parameterName = @ParameterName";
                BuildConStr(0, "EDSPatterns");
                openDB(0);
                com[0] = new SqlCommand(SQL, con[0]);
                com[0].Parameters.AddWithValue("@ParameterName", parameterName ?? "");
                dr[0] = com[0].ExecuteReader();

                while (dr[0].Read())
                {
                    parameterValue = (string)dr[0]["ParameterValue"];

                }

                con[0].Close();
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);
                con[0].Close();
                return false;
            }

        }


        /// <summary>
        /// Sets the status on every ModelsScanList row with that model name; the status is written
        /// into the statement as an integer literal, and true is returned even when no row matches.
        /// </summary>
        public bool UpdateModelStatus(string Modelname, int status)
        {
            try
            {
                string SQL = "update ModelsScanList set Status = " + status.ToString() + " where ModelName = @ModelName";

                BuildConStr(0, "EDSPatterns");
                openDB(0);
                com[0] = new SqlCommand(SQL, con[0]);
                com[0].Parameters.AddWithValue("@ModelName", Modelname ?? "");
                com[0].ExecuteNonQuery();




                con[0].Close();
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)SM_Logger.MessageType.Warning, System.Threading.Thread.CurrentThread.Name);
                con[0].Close();
                return false;
            }
        }
        #endregion
    }
}
