/*
 * Builds DataTable reports of event counts for one or more model databases on the owner's server.
 * Callers register catalog names with AddModel, set the date fields and flags, then call GetData,
 * GetDataUser, GetDataSystem or GetData4Report2. Each of these resets its table's columns and, for
 * every model (and every month when PerMonth is set), calls a getModel* method that writes sqlcmd,
 * opens a fresh connection to that model's catalog through getOpenConnection and runs the text
 * through getDataReader. GetData and GetData4Report2 then fold the open reader into rows of
 * Results. sqlcmd, con, dr, CurrentYear and CurrentMonth are shared fields, so each step reads
 * what the step before left there and only one query is in progress at a time.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using static DetectorThinClient.Definitions;
using System.Threading;

namespace DetectorThinClient
{
    public class ReportEventsPerMonth
    {
        #region >>> Private members <<<

        /// <summary>
        /// Supplies the database manager (server name and credentials), the data repository and the
        /// log manager that every method here uses.
        /// </summary>
        private Program owner;

        /// <summary>
        /// Output of GetData, GetData4Report2 and GetData_Next; each call replaces the table, so a
        /// caller keeps the reference it got before the next report runs.
        /// </summary>
        public DataTable Results;
        public DataTable ResultsUser;
        public DataTable ResultsSystem;
        /// <summary>
        /// Starts as one empty slot that AddModel fills first; every report loop visits each slot
        /// in order, so an instance with no models still makes one pass with a null name.
        /// </summary>
        private string[] modelsList = new string[1];

        /// <summary>
        /// Connection state of the latest query: getOpenConnection replaces con after closing the
        /// old reader and connection, and getDataReader replaces com and dr.
        /// </summary>
        private string connStr;
        private SqlDataReader dr;
        private SqlConnection con;
        private SqlCommand com;

        /// <summary>
        /// Query text written by a getModel* method just before getDataReader runs it.
        /// </summary>
        private string sqlcmd;

        #endregion

        #region >>> Public members <<<

        public DateTime FromDate;
        public DateTime ToDate;
        /// <summary>
        /// Chooses between one total row per model and one row per model and month; it also fixes
        /// the column count, so it must not change between building a table and filling it.
        /// </summary>
        public bool PerMonth;
        public bool FilterFromDate;
        public bool FilterToDate;
        private int CurrentYear;
        private int CurrentMonth;

        #endregion

        #region >>> Constructor <<<

        /// <summary>
        /// Stores the owner only; the model list, dates and flags are set afterwards through
        /// AddModel and the public fields.
        /// </summary>
        public ReportEventsPerMonth(Program obj)
        {
            owner = obj;
        }

        #endregion

        #region >>> doRunReport 1 "Events distribution per month" <<<

        /// <summary>
        /// Fills the initial empty slot first, then grows the array by one per call: AddModel("A")
        /// then AddModel("B") gives ["A","B"]. Duplicates are kept and each is queried on its own;
        /// a null first name leaves slot 0 empty, so the next call writes there.
        /// </summary>
        public void AddModel(string modelName)
        {
            try
            {
                if (modelsList[0] == null)
                {
                    modelsList[0] = modelName;
                }
                else
                {
                    Array.Resize(ref modelsList, modelsList.Length + 1);
                    modelsList[modelsList.Length - 1] = modelName;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
        /// <summary>
        /// Builds the same kind of connection string as getOpenConnection from the owner's
        /// credentials and opens con, returning false after logging when building or opening
        /// throws.
        /// </summary>
        private bool buildConnectionStrings(string modelName)
        {
            try
            {
                connStr = "Server = " + owner.myDBManager.ServerName.Trim();
                connStr = connStr + "; Initial Catalog =" + modelName.Trim();
                // SqlConnectionStringBuilder quotes a user name or password that contains ';' or
                // '=', so those characters stay part of the value; Connection Timeout is in
                // seconds and limits only how long Open waits, not how long queries run.
                connStr = connStr + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900";

                con = new SqlConnection(connStr);
                con.Open();
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
                return false;
            }
        }
        /// <summary>
        /// Runs the user-classification pass and publishes its table as Results, so Results then
        /// has ResultsUser's columns rather than GetData's Total and NC layout.
        /// </summary>
        public void GetData_Next()
        {
            try
            {
                GetDataUser();
                Results = ResultsUser;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }

        public DataTable GetData()
        {
            try
            {

                // Column order must match the arrays writeDataToResults builds: seven values
                // without PerMonth, eight with the Year/Month label second.
                Results = new DataTable();
                Results.Columns.Add("Model Name");
                if (PerMonth)
                {
                    Results.Columns.Add("Year/Month");
                }
                Results.Columns.Add("Total");
                Results.Columns.Add("NC");
                Results.Columns.Add("False");
                Results.Columns.Add("Ignor");
                Results.Columns.Add("Other");
                Results.Columns.Add("True");

                int fromYear;
                int fromMonth;
                int toYear;
                int toMonth;
                int iYear;
                int iMonth;

                // Without PerMonth each model gets a single query over the whole filtered range
                // and at most one row.
                if (!PerMonth)
                {
                    for (int i = 0; i < modelsList.Length; i++)
                    {
                        getModelData(modelIndex: i);
                    }
                }
                if (PerMonth)
                {
                    fromYear = FromDate.Year;
                    fromMonth = FromDate.Month;
                    toYear = ToDate.Year;
                    toMonth = ToDate.Month;

                    iYear = fromYear;
                    iMonth = fromMonth;

                    // Models form the outer loop, so rows come out grouped by model and in month
                    // order within each model; if ToDate's month precedes FromDate's, the while
                    // loop never runs and the table keeps only its columns.
                    for (int m = 0; m < modelsList.Length; m++)
                    {
                        // Reset for each model so that every model starts again at FromDate's
                        // month.
                        iYear = fromYear;
                        iMonth = fromMonth;

                        // The months are counted as year*12+month. The end month is included: from
                        // 2023/11 to 2024/02 gives 2023/11, 2023/12, 2024/01 and 2024/02.
                        while (iYear * 12 + iMonth <= toYear * 12 + toMonth)
                        {
                            CurrentYear = iYear;
                            CurrentMonth = iMonth;
                            getModelData(modelIndex: m);
                            // Rollover: month 12 of 2023 becomes month 1 of 2024.
                            iMonth++;
                            if (iMonth > 12)
                            {
                                iMonth = 1;
                                iYear++;
                            }
                        }
                    }
                }

                return Results;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
            // getModelData logs and swallows its own errors, so this null return is reached only
            // when something outside it throws in this method.
            return null;
        }

        /// <summary>
        /// Builds the classification-count query for one model, runs it on a fresh connection to
        /// that model's catalog and appends its row to Results. The order matters: sqlcmd must be
        /// set before getDataReader reads it, and CurrentYear/CurrentMonth must already hold the
        /// month being queried.
        /// </summary>
        private void getModelData(int modelIndex)
        {
            try
            {
                if (!PerMonth)
                {
                    // Counts events with status 4 to 7 inclusive whose EventDetails is longer than
                    // five bytes, one result row per distinct UserClassification, with all NULL
                    // classifications forming one group.
                    sqlcmd = "select count(*) as NN, UserClassification from ModelEvents ";
                    sqlcmd = sqlcmd + " with(nolock) Where (eventstatus >= 4 and  eventstatus <=7 ) ";
                    if (FilterFromDate)
                    {
                        // Both date bounds are inclusive.
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] >= @FromDate";
                    }
                    if (FilterToDate)
                    {
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] <= @ToDate";
                    }
                    sqlcmd = sqlcmd + " and DATALENGTH(EventDetails) > 5 ";
                    sqlcmd = sqlcmd + " group by UserClassification order by UserClassification";
                }
                else
                {
                    sqlcmd = "select count(*) as NN, UserClassification from ModelEvents with(nolock)";
                    sqlcmd = sqlcmd + " Where (eventstatus >= 4 and  eventstatus <=7)  ";
                    if (FilterFromDate)
                    {
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] >= @FromDate";
                    }
                    if (FilterToDate)
                    {
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] <= @ToDate";
                    }
                    sqlcmd = sqlcmd + " and DATALENGTH(EventDetails) > 5 ";
                    // The month match is added to the optional From/To bounds, so edge months
                    // count only events inside the range: with FromDate 2024/01/15 and
                    // FilterFromDate set, the 2024/1 row counts from the 15th on.
                    sqlcmd = sqlcmd + " and Datepart(yy, [PendingTimeStamp]) = @CurrentYear";
                    sqlcmd = sqlcmd + " and Datepart(MM, [PendingTimeStamp]) = @CurrentMonth";
                    sqlcmd = sqlcmd + " group by UserClassification order by UserClassification";
                }

                // A new connection is opened for every model and every month; getOpenConnection
                // closes the one before it.
                getOpenConnection(modelName: modelsList[modelIndex], user: owner.myDBManager.UserName, password: owner.myDBManager.Password);
                getDataReader();
                // writeDataToResults consumes the reader that getDataReader left in dr.
                writeDataToResults(modelName: modelsList[modelIndex], _modelIndex: modelIndex);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }

        /// <summary>
        /// Builds ResultsUser with the user-classification columns, where Triggered appears only
        /// without PerMonth, and runs getModelDataUser for each model, or for each model and month.
        /// </summary>
        public void GetDataUser()
        {
            try
            {
                ResultsUser = new DataTable();
                ResultsUser.Columns.Add("Model Name");
                if (PerMonth)
                {
                    ResultsUser.Columns.Add("Year/Month");
                }
                ResultsUser.Columns.Add("False");
                ResultsUser.Columns.Add("Ignor");
                ResultsUser.Columns.Add("Other");
                ResultsUser.Columns.Add("True");
                if (!PerMonth)
                {
                    ResultsUser.Columns.Add("Triggered");
                }

                int fromYear;
                int fromMonth;
                int toYear;
                int toMonth;
                int iYear;
                int iMonth;

                if (!PerMonth)
                {
                    for (int i = 0; i < modelsList.Length; i++)
                    {
                        getModelDataUser(modelIndex: i);
                    }
                }
                if (PerMonth)
                {
                    fromYear = FromDate.Year;
                    fromMonth = FromDate.Month;
                    toYear = ToDate.Year;
                    toMonth = ToDate.Month;

                    iYear = fromYear;
                    iMonth = fromMonth;

                    for (int m = 0; m < modelsList.Length; m++)
                    {
                        iYear = fromYear;
                        iMonth = fromMonth;

                        // The end month is not visited here: from 2023/11 to 2024/02 the loop runs
                        // for 2023/11, 2023/12 and 2024/01, and equal start and end months give no
                        // pass at all.
                        while (iYear * 12 + iMonth < toYear * 12 + toMonth)
                        {
                            CurrentYear = iYear;
                            CurrentMonth = iMonth;
                            getModelDataUser(modelIndex: m);
                            iMonth++;
                            if (iMonth > 12)
                            {
                                iMonth = 1;
                                iYear++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }

        /// <summary>
        /// Same structure as GetDataUser, filling ResultsSystem's columns and querying through
        /// getModelDataSystem.
        /// </summary>
        public void GetDataSystem()
        {
            try
            {
                ResultsSystem = new DataTable();
                ResultsSystem.Columns.Add("Model Name");
                if (PerMonth)
                {
                    ResultsSystem.Columns.Add("Year/Month");
                }
                ResultsSystem.Columns.Add("False");
                ResultsSystem.Columns.Add("Ignor");
                ResultsSystem.Columns.Add("Other");
                ResultsSystem.Columns.Add("True");
                if (!PerMonth)
                {
                    ResultsSystem.Columns.Add("Triggered");
                }

                int fromYear;
                int fromMonth;
                int toYear;
                int toMonth;
                int iYear;
                int iMonth;

                if (!PerMonth)
                {
                    for (int i = 0; i < modelsList.Length; i++)
                    {
                        getModelDataSystem(modelIndex: i);
                    }
                }
                if (PerMonth)
                {
                    fromYear = FromDate.Year;
                    fromMonth = FromDate.Month;
                    toYear = ToDate.Year;
                    toMonth = ToDate.Month;

                    iYear = fromYear;
                    iMonth = fromMonth;

                    for (int m = 0; m < modelsList.Length; m++)
                    {
                        iYear = fromYear;
                        iMonth = fromMonth;

                        // As in GetDataUser, the month of ToDate is not visited.
                        while (iYear * 12 + iMonth < toYear * 12 + toMonth)
                        {
                            CurrentYear = iYear;
                            CurrentMonth = iMonth;
                            getModelDataSystem(modelIndex: m);
                            iMonth++;
                            if (iMonth > 12)
                            {
                                iMonth = 1;
                                iYear++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }

        #endregion
        #region >>> doRunReport 2 "Users alert release per model" <<<
        /// <summary>
        /// Builds one row per alert-policy entry of every model, with no date or month filtering;
        /// the counters come from ModelAlertPolicy's history columns.
        /// </summary>
        public DataTable GetData4Report2()
        {
            try
            {
                Results = new DataTable();
                Results.Columns.Add("Model Name");
                Results.Columns.Add("Detector");
                Results.Columns.Add("Var");
                Results.Columns.Add("Total");
                Results.Columns.Add("TP");
                Results.Columns.Add("FP");
                Results.Columns.Add("FN");
                Results.Columns.Add("Other");
                Results.Columns.Add("NC");

                for (int i = 0; i < modelsList.Length; i++)
                {
                    getModelData4Report2(modelIndex: i);
                }
                return Results;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
            return null;
        }
        #endregion


        /// <summary>
        /// Same query text as getModelData builds; the reader stays open in dr until the next
        /// getOpenConnection closes it.
        /// </summary>
        private void getModelDataUser(int modelIndex)
        {
            try
            {
                if (!PerMonth)
                {
                    sqlcmd = "select count(*) as NN, UserClassification from ModelEvents with(nolock)";
                    sqlcmd = sqlcmd + " Where (eventstatus >= 4 and  eventstatus <=7 ) ";
                    if (FilterFromDate)
                    {
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] >= @FromDate";
                    }
                    if (FilterToDate)
                    {
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] <= @ToDate";
                    }
                    sqlcmd = sqlcmd + " and DATALENGTH(EventDetails) > 5 ";
                    sqlcmd = sqlcmd + " group by UserClassification order by UserClassification";
                }
                else
                {
                    sqlcmd = "select count(*) as NN, UserClassification from ModelEvents with(nolock)";
                    sqlcmd = sqlcmd + " Where (eventstatus >= 4 and  eventstatus <=7)  ";
                    if (FilterFromDate)
                    {
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] >= @FromDate";
                    }
                    if (FilterToDate)
                    {
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] <= @ToDate";
                    }
                    sqlcmd = sqlcmd + " and DATALENGTH(EventDetails) > 5 ";
                    sqlcmd = sqlcmd + " and Datepart(yy, [PendingTimeStamp]) = @CurrentYear";
                    sqlcmd = sqlcmd + " and Datepart(MM, [PendingTimeStamp]) = @CurrentMonth";
                    sqlcmd = sqlcmd + " group by UserClassification order by UserClassification";
                }

                getOpenConnection(modelName: modelsList[modelIndex], user: owner.myDBManager.UserName, password: owner.myDBManager.Password);
                getDataReader();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }

        /// <summary>
        /// Differs from getModelDataUser only in grouping by SystemClassification instead of
        /// UserClassification.
        /// </summary>
        private void getModelDataSystem(int modelIndex)
        {
            try
            {
                if (!PerMonth)
                {
                    sqlcmd = "select count(*) as NN, SystemClassification from ModelEvents with(nolock)";
                    sqlcmd = sqlcmd + " Where (eventstatus >= 4 and  eventstatus <=7 ) ";
                    if (FilterFromDate)
                    {
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] >= @FromDate";
                    }
                    if (FilterToDate)
                    {
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] <= @ToDate";
                    }
                    sqlcmd = sqlcmd + " and DATALENGTH(EventDetails) > 5 ";
                    sqlcmd = sqlcmd + " group by SystemClassification order by SystemClassification";
                }
                else
                {
                    sqlcmd = "select count(*) as NN, SystemClassification from ModelEvents with(nolock)";
                    sqlcmd = sqlcmd + " Where (eventstatus >= 4 and  eventstatus <=7)  ";
                    if (FilterFromDate)
                    {
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] >= @FromDate";
                    }
                    if (FilterToDate)
                    {
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] <= @ToDate";
                    }
                    sqlcmd = sqlcmd + " and DATALENGTH(EventDetails) > 5 ";
                    sqlcmd = sqlcmd + " and Datepart(yy, [PendingTimeStamp]) = @CurrentYear";
                    sqlcmd = sqlcmd + " and Datepart(MM, [PendingTimeStamp]) = @CurrentMonth";
                    sqlcmd = sqlcmd + " group by SystemClassification order by SystemClassification";
                }

                getOpenConnection(modelName: modelsList[modelIndex], user: owner.myDBManager.UserName, password: owner.myDBManager.Password);
                getDataReader();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }

        /// <summary>
        /// Reads every alert-policy row of one model ordered by alarm type and alert key; the date
        /// and month parameters that getDataReader binds are not used by this text.
        /// </summary>
        private void getModelData4Report2(int modelIndex)
        {
            try
            {
                sqlcmd = "select [AlarmTypeKey],[AlertKey],[History_TP],[History_FP],[History_FN],[History_OT],[History_NC] from ModelAlertPolicy with(nolock) order by [AlarmTypeKey],[AlertKey]";
                getOpenConnection(modelName: modelsList[modelIndex], user: owner.myDBManager.UserName, password: owner.myDBManager.Password);
                doRunDetectorsLearns(modelsList[modelIndex]);
                getDataReader();
                writeDataToResults2(modelName: modelsList[modelIndex]);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }

        /// <summary>
        /// Scans the repository models for one whose Name equals modelName, case-sensitive and
        /// ordinal, skipping null names and returning at the first match.
        /// </summary>
        private void doRunDetectorsLearns(string modelName)
        {
            try
            {
                for (int i = 0; i < owner.myDataRepository.Models.Length; i++)
                {
                    if (owner.myDataRepository.Models[i].Name != null && owner.myDataRepository.Models[i].Name.Equals(modelName))
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
        /// <summary>
        /// Opens a new connection to the catalog named modelName on the owner's server. The
        /// previous reader and connection are closed first, so a new query never starts behind a
        /// reader still open. When Open fails, con is left as a new closed connection, so the
        /// following getDataReader throws inside its try and sets dr to null.
        /// </summary>
        private void getOpenConnection(string modelName, string user, string password)
        {
            try
            {
                connStr = "Server = " + owner.myDBManager.ServerName.Trim();
                connStr = connStr + "; Initial Catalog =" + modelName.Trim();
                // Each builder yields one escaped key=value pair; the user and password pairs are
                // appended separately, each after its own ';'.
                connStr = connStr + ";" + new SqlConnectionStringBuilder { UserID = user }.ConnectionString;
                connStr = connStr + ";" + new SqlConnectionStringBuilder { Password = password }.ConnectionString;
                connStr = connStr + ";Connection Timeout=900";

                if (dr != null && !dr.IsClosed)
                    dr.Close();
                if (con != null)
                    con.Close();
                con = new SqlConnection(connStr);
                con.Open();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
        /// <summary>
        /// All four parameters are always added. SQL Server accepts parameters the text does not
        /// use, so one binding serves every query variant. A failure leaves dr null.
        /// </summary>
        private void getDataReader()
        {
            try
            {
                com = new SqlCommand(sqlcmd, con);
                // DateTime2 accepts year 1, so a FromDate or ToDate left at its default can be
                // bound without a range error even when the matching filter is off.
                com.Parameters.Add("@FromDate", SqlDbType.DateTime2).Value = FromDate;
                com.Parameters.Add("@ToDate", SqlDbType.DateTime2).Value = ToDate;
                com.Parameters.Add("@CurrentYear", SqlDbType.Int).Value = CurrentYear;
                com.Parameters.Add("@CurrentMonth", SqlDbType.Int).Value = CurrentMonth;
                dr = com.ExecuteReader();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
                dr = null;
            }
        }
        /// <summary>
        /// Sums the grouped counts into five buckets by classification and adds one row. NULL and 0
        /// go to NC, 1 to False, 2 to Ignor, 3 to Other and 4 to True; any other value is counted
        /// nowhere, not even in Total. Example: rows (NULL,5), (1,3), (4,2) give NC 5, False 3,
        /// True 2 and Total 10.
        /// </summary>
        private void writeDataToResults(string modelName, int _modelIndex)
        {
            int NN = 0;
            int TP = 0;
            int FP = 0;
            int FN = 0;
            int other = 0;
            int total = 0;
            string[] line = new string[7];
            int cl = 0;
            int nn = 0;

            try
            {
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        // cl is reset to -1 so that a NULL classification matches none of the
                        // checks below and is counted once, as NC.
                        cl = -1;
                        if (dr["UserClassification"] == System.DBNull.Value)
                        {
                            nn = (int)dr["NN"];
                            other = other + nn;
                        }
                        else
                        {
                            cl = (int)dr["UserClassification"];
                            nn = (int)dr["NN"];
                        }
                        if (cl == 0)//NC
                        {
                            other = other + nn;
                        }
                        if (cl == 1)
                        {
                            FP = FP + nn;
                        }
                        if (cl == 2)//IGNOR
                        {
                            FN = FN + nn;
                        }
                        if (cl == 3)//OTHER
                        {
                            TP = TP + nn;
                        }
                        if (cl == 4)
                        {
                            NN = NN + nn;
                        }
                    }
                }
                // A model whose query failed gets no row; only the nameless slot of an empty list
                // still gets its row of zeros.
                else if (modelName != null)
                {
                    return;
                }
                    total = other + FP + FN + TP + NN;
                    if (!PerMonth)
                    {
                        line = new string[7];
                        line[0] = modelName;
                        line[1] = total.ToString();
                        line[2] = other.ToString();
                        line[3] = FP.ToString();
                        line[4] = FN.ToString();
                        line[5] = TP.ToString();
                        line[6] = NN.ToString();

                        Results.Rows.Add(line);
                    }
                    else
                    {
                        line = new string[8];
                        line[0] = modelName;
                        // No zero padding: year 2024 and month 2 give the label 2024/2.
                        line[1] = CurrentYear.ToString() + "/" + CurrentMonth.ToString();
                        line[2] = total.ToString();
                        line[3] = other.ToString();
                        line[4] = FP.ToString();
                        line[5] = FN.ToString();
                        line[6] = TP.ToString();
                        line[7] = NN.ToString();

                        Results.Rows.Add(line);
                    }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
        /// <summary>
        /// Adds one Results row per policy row: Detector is the AlarmType member name for
        /// AlarmTypeKey, Var is AlertKey, and Total is the sum of the non-NULL counters. Example:
        /// TP 3, FP NULL, FN 1, OT 0, NC 2 give cells 3, 0, 1, 0, 2 and Total 6. Without a reader
        /// no row is added.
        /// </summary>
        private void writeDataToResults2(string modelName)
        {
            // A single array is reused for every row. DataRowCollection.Add copies the values, so
            // reusing it is harmless. The row takes tot as Total before the five counters.
            string[] line = new string[8];
            string TypeStr;
            int tot = 0;
            try
            {
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        // Enum.GetName returns null when AlarmTypeKey matches no AlarmType member.
                        TypeStr = Enum.GetName(typeof(AlarmType), (int)dr["AlarmTypeKey"]);
                        line[0] = modelName;
                        line[1] = TypeStr;
                        line[2] = ((string)dr["AlertKey"]).ToString();
                        tot = 0;
                        if (dr["History_TP"] != DBNull.Value)
                        {
                            line[3] = ((int)dr["History_TP"]).ToString();
                            tot = tot + (int)dr["History_TP"];
                        }
                        else
                        {
                            line[3] = ("0");
                        }
                        if (dr["History_FP"] != DBNull.Value)
                        {
                            line[4] = ((int)dr["History_FP"]).ToString();
                            tot = tot + (int)dr["History_FP"];
                        }
                        else
                        {
                            line[4] = ("0");
                        }
                        if (dr["History_FN"] != DBNull.Value)
                        {
                            line[5] = ((int)dr["History_FN"]).ToString();
                            tot = tot + (int)dr["History_FN"];
                        }
                        else
                        {
                            line[5] = ("0");
                        }
                        if (dr["History_OT"] != DBNull.Value)
                        {
                            line[6] = ((int)dr["History_OT"]).ToString();
                            tot = tot + (int)dr["History_OT"];
                        }
                        else
                        {
                            line[6] = ("0");
                        }
                        if (dr["History_NC"] != DBNull.Value)
                        {
                            line[7] = ((int)dr["History_NC"]).ToString();
                            tot = tot + (int)dr["History_NC"];
                        }
                        else
                        {
                            line[7] = ("0");
                        }
                        Results.Rows.Add(line[0], line[1], line[2], tot.ToString(), line[3], line[4], line[5], line[6], line[7]);
                    }
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }

    }

}
