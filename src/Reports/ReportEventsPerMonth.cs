/*
 * Counts model events grouped by classification, once per model database or once per model per
 * calendar month, and defines the column layouts of the result tables. Callers register database
 * names with AddModel, set PerMonth, the filter flags and the dates, then call GetData,
 * GetDataUser, GetDataSystem or GetData4Report2. Each of these builds a DataTable's columns and
 * then, for every registered model, calls a per-model builder that writes SQL into the shared
 * sqlcmd field. getOpenConnection then closes any still-open previous reader, disposes the
 * previous connection and opens one to that model's catalog, and getDataReader runs sqlcmd into
 * the shared dr field. In month mode, the CurrentYear and CurrentMonth fields carry the month
 * being queried from the loop into the builder.
 */
using System;
using System.Data;
using System.Data.SqlClient;


namespace DetectorThinClient.Reports
{
    public class ReportEventsPerMonth
    {
        /// <summary>
        /// Supplies the server name, the database credentials and the log manager used by every
        /// catch block.
        /// </summary>
        Program owner;
        /// <summary>
        /// Starts as a one-slot array holding null, so Length is 1 even before any AddModel call.
        /// The query loops then pass that null name to getOpenConnection, whose Trim call throws;
        /// that exception is caught and logged there.
        /// </summary>
        private string[] modelsList = new string[1];
        /// <summary>
        /// Returned by GetData and GetData4Report2; GetData_Next points it at ResultsUser instead.
        /// </summary>
        public DataTable Results;
        /// <summary>
        /// ResultsUser and ResultsSystem are rebuilt by GetDataUser and GetDataSystem with the same
        /// column layout; their queries differ only in the classification column they group by.
        /// </summary>
        public DataTable ResultsUser;
        public DataTable ResultsSystem;
        /// <summary>
        /// Besides feeding the optional timestamp filters, these dates bound the month walk in
        /// month mode, where only their year and month parts are used.
        /// </summary>
        public DateTime FromDate;
        public DateTime ToDate;
        /// <summary>
        /// Chooses between one grouped query per model and one per model per month. It also changes
        /// the layout: Year/Month is added when true and Triggered when false.
        /// </summary>
        public Boolean PerMonth;
        /// <summary>
        /// When set, the builders add an inclusive PendingTimeStamp lower bound from FromDate;
        /// FilterToDate adds the upper bound from ToDate. Both also apply in month mode, narrowing
        /// each month's rows.
        /// </summary>
        public Boolean FilterFromDate;
        public Boolean FilterToDate;
        private string connStr;
        /// <summary>
        /// The reader, connection and command are shared across calls, and each new query replaces
        /// them, so after a report method returns only the last query's reader is left open.
        /// </summary>
        private SqlDataReader dr;
        private SqlConnection con;
        private SqlCommand com;
        /// <summary>
        /// Written by the per-model builders and read by getDataReader, so a builder must run
        /// before getOpenConnection and getDataReader.
        /// </summary>
        private string sqlcmd;
        /// <summary>
        /// Set by the month loops just before each per-model call. The month-mode SQL matches the
        /// year and month parts of PendingTimeStamp against CurrentYear and CurrentMonth.
        /// </summary>
        private int CurrentYear;
        private int CurrentMonth;

        public ReportEventsPerMonth(Program obj)
        {
            owner = obj;
        }
        /// <summary>
        /// Appends a database name, reusing the initial null slot on the first call: adding A and
        /// then B gives [A] and then [A, B]. Array.Resize copies into a new, longer array each
        /// time. A null name leaves slot 0 empty, so the next call fills slot 0 again.
        /// </summary>
        public void AddModel(string modelName)
        {
            try
            {
                if(modelsList[0] == null)
                    modelsList[0] = modelName;
                else
                {
                    Array.Resize(ref modelsList, modelsList.Length + 1);
                    modelsList[modelsList.Length - 1] = modelName;
                }
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
        /// <summary>
        /// Opens a new connection into con with the same string getOpenConnection builds, and
        /// returns false after logging if opening fails. Unlike getOpenConnection, it neither
        /// closes the shared reader nor disposes the previous connection.
        /// </summary>
        private bool buildConnectionStrings(string modelName)
        {
            try
            {
                connStr = "Server = " + owner.ServerName.Trim();
                connStr = connStr + "; Initial Catalog =" + modelName.Trim();
                // Credentials go through SqlConnectionStringBuilder, which quotes values that
                // contain separators such as semicolons. Server and catalog are plain
                // concatenation. The appended timeout allows 900 seconds for the connection to
                // open.
                connStr = connStr + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900";
                con = new SqlConnection(connStr);
                con.Open();
                return true;
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
                return false;
            }
        }
        /// <summary>
        /// Runs the user-classification report and then makes Results refer to the same DataTable
        /// object as ResultsUser, so a change made through either is seen through both.
        /// </summary>
        public void GetData_Next()
        {
            try
            {
                GetDataUser();
                Results = ResultsUser;
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
        /// <summary>
        /// Rebuilds Results and issues the classification-count query per model (all mode) or per
        /// model and month (month mode). Returns the new table, or null after logging any
        /// exception.
        /// </summary>
        public DataTable GetData()
        {
            try
            {
                Results = new System.Data.DataTable();
                Results.Columns.Add("Model Name");
                // Month mode gives Model Name, Year/Month, Total, NC, False, Ignor, Other, True.
                // All mode drops Year/Month and appends Triggered, so column positions differ
                // between the modes.
                if (PerMonth) //in some practic it is work better without year/month
                    Results.Columns.Add("Year/Month");
                Results.Columns.Add("Total");
                Results.Columns.Add("NC");
                Results.Columns.Add("False");
                Results.Columns.Add("Ignor");
                Results.Columns.Add("Other");
                Results.Columns.Add("True");
                if (!PerMonth)
                    Results.Columns.Add("Triggered");

                // Each mode block tests PerMonth on its own, so exactly one of them runs for a
                // given value.
                if (!PerMonth) //all mode:
                {
                    for (int modelsIndex = 0; modelsIndex < modelsList.Length; modelsIndex++)
                        getModelData(modelsIndex);
                }
                if (PerMonth) //month mode:
                {
                    // The walk uses only year and month, ignoring day and time; when the filter
                    // flags are set, the full timestamps still apply in SQL.
                    int fromYear = FromDate.Year;
                    int fromMonth = FromDate.Month;
                    int toYear = ToDate.Year;
                    int toMonth = ToDate.Month;
                    int year = fromYear;
                    int month = fromMonth;
                    // The outer loop runs per model and the inner loop per month. For two models
                    // and three months, model 0's three months are queried before any of model
                    // 1's.
                    for (int modelsIndex = 0; modelsIndex < modelsList.Length; modelsIndex++)
                    {
                        // Resetting per model makes every model walk the same range. Without it,
                        // the second model would start past ToDate and query no months.
                        year = fromYear;
                        month = fromMonth;
                        // Months are compared as year*12+month so the range can cross year
                        // boundaries. The comparison is inclusive, so the month of ToDate itself is
                        // queried. For example, FromDate 2020-11 and ToDate 2021-02 give 24251
                        // to 24254 and query Nov, Dec, Jan and Feb. If both dates fall in the same
                        // month, that one month is queried.
                        while ((year * 12 + month) <= (toYear * 12 + toMonth))
                        {
                            // The month is passed through fields because getModelData takes only
                            // the model index. When ToDate's month is earlier than FromDate's,
                            // this body never runs and that model gets no queries.
                            CurrentYear = year;
                            CurrentMonth = month;
                            getModelData(modelsIndex);
                            // December rolls over to January of the next year, so 2020/12 is
                            // followed by 2021/1.
                            month++;
                            if (month > 12)
                            {
                                month = 1;
                                year++;
                            }
                        }
                    }
                }
                return Results;
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
                return null;
            }
        }
        /// <summary>
        /// Composes the grouped count query into sqlcmd and runs it against the indexed model. Both
        /// modes count ModelEvents rows per UserClassification where eventstatus is 4 through 7 and
        /// EventDetails is longer than 5 bytes. Month mode adds equality tests on
        /// PendingTimeStamp's year and month.
        /// </summary>
        private void getModelData(int modelIndex)
        {
            try
            {
                
                if (!PerMonth) //all mode:
                {
                    // The nolock table hint reads without taking shared locks, so the counts can
                    // include rows from uncommitted transactions.
                    sqlcmd = "select count(*) as NN, UserClassification from ModelEvents with(nolock)";
                    sqlcmd = sqlcmd + " Where (eventstatus >= 4 and  eventstatus <=7 ) ";
                    if (FilterFromDate)
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] >= ' " + FromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                    if (FilterToDate)
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] <= ' " + ToDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                    sqlcmd = sqlcmd + " and DATALENGTH(EventDetails) > 5 ";
                    sqlcmd = sqlcmd + " group by UserClassification order by UserClassification ";
                }
                else
                {
                    sqlcmd = "select count(*) as NN, UserClassification from ModelEvents ";
                    sqlcmd = sqlcmd + " with(nolock) Where (eventstatus >= 4 and  eventstatus <=7)  ";
                    if (FilterFromDate)
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] >= ' " + FromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                    if (FilterToDate)
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] <= ' " + ToDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                    sqlcmd = sqlcmd + " and DATALENGTH(EventDetails) > 5 ";
                    // Datepart yields the year and month numbers; CurrentYear 2021 with
                    // CurrentMonth 2 restricts the rows to February 2021 timestamps.
                    sqlcmd = sqlcmd + " and Datepart(yy, [PendingTimeStamp]) = " + CurrentYear.ToString();
                    sqlcmd = sqlcmd + " and Datepart(MM, [PendingTimeStamp]) = " + CurrentMonth.ToString();
                    sqlcmd = sqlcmd + " group by UserClassification order by UserClassification ";
                }
                // A failed open is logged inside getOpenConnection and does not stop
                // getDataReader, whose own catch logs a command that cannot run.
                getOpenConnection(modelsList[modelIndex]); //build connection and open it.
                getDataReader(); //get data form DB results, using sqlcmd.
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }

        /// <summary>
        /// Follows GetData's flow but builds ResultsUser, which has no Total or NC column, and
        /// calls getModelDataUser. It returns nothing; errors are only logged.
        /// </summary>
        public void GetDataUser()
        {
            try
            {
                ResultsUser = new System.Data.DataTable();
                ResultsUser.Columns.Add("Model Name");
                if (PerMonth) //in some practic it is work better without year/month
                    ResultsUser.Columns.Add("Year/Month");
                ResultsUser.Columns.Add("False");
                ResultsUser.Columns.Add("Ignor");
                ResultsUser.Columns.Add("Other");
                ResultsUser.Columns.Add("True");
                if (!PerMonth)
                    ResultsUser.Columns.Add("Triggered");

                if (!PerMonth) //all mode:
                {
                    for (int modelsIndex = 0; modelsIndex < modelsList.Length; modelsIndex++)
                        getModelDataUser(modelsIndex);
                }
                if (PerMonth) //month mode:
                {
                    int fromYear = FromDate.Year;
                    int fromMonth = FromDate.Month;
                    int toYear = ToDate.Year;
                    int toMonth = ToDate.Month;
                    int year = fromYear;
                    int month = fromMonth;
                    for (int modelsIndex = 0; modelsIndex < modelsList.Length; modelsIndex++)
                    {
                        year = fromYear;
                        month = fromMonth;
                        // Same inclusive walk as in GetData, restarted for every model. When it
                        // ends, CurrentYear and CurrentMonth hold the last month walked.
                        while ((year * 12 + month) <= (toYear * 12 + toMonth))
                        {
                            CurrentYear = year;
                            CurrentMonth = month;
                            getModelDataUser(modelsIndex);
                            month++;
                            if (month > 12)
                            {
                                month = 1;
                                year++;
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }

        /// <summary>
        /// Mirrors GetDataUser but builds ResultsSystem through getModelDataSystem, which groups by
        /// SystemClassification.
        /// </summary>
        public void GetDataSystem()
        {
            try
            {
                ResultsSystem = new System.Data.DataTable();
                ResultsSystem.Columns.Add("Model Name");
                if (PerMonth) //in some practic it is work better without year/month
                    ResultsSystem.Columns.Add("Year/Month");
                ResultsSystem.Columns.Add("False");
                ResultsSystem.Columns.Add("Ignor");
                ResultsSystem.Columns.Add("Other");
                ResultsSystem.Columns.Add("True");
                if (!PerMonth)
                    ResultsSystem.Columns.Add("Triggered");

                if (!PerMonth) //all mode:
                {
                    for (int modelsIndex = 0; modelsIndex < modelsList.Length; modelsIndex++)
                        getModelDataSystem(modelsIndex);
                }
                if (PerMonth) //month mode:
                {
                    int fromYear = FromDate.Year;
                    int fromMonth = FromDate.Month;
                    int toYear = ToDate.Year;
                    int toMonth = ToDate.Month;
                    int year = fromYear;
                    int month = fromMonth;
                    for (int modelsIndex = 0; modelsIndex < modelsList.Length; modelsIndex++)
                    {
                        year = fromYear;
                        month = fromMonth;
                        while ((year * 12 + month) <= (toYear * 12 + toMonth))
                        {
                            CurrentYear = year;
                            CurrentMonth = month;
                            getModelDataSystem(modelsIndex);
                            month++;
                            if (month > 12)
                            {
                                month = 1;
                                year++;
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }


        /// <summary>
        /// Rebuilds Results with a per-detector layout and runs the alert-policy query for every
        /// registered model, ignoring PerMonth and all date fields. Returns the table, or null
        /// after logging an exception.
        /// </summary>
        public DataTable GetData4Report2()
        {
            try
            {
                Results = new System.Data.DataTable();
                Results.Columns.Add("Model Name");
                Results.Columns.Add("Detector");
                Results.Columns.Add("Var");
                Results.Columns.Add("Total");
                Results.Columns.Add("TP");
                Results.Columns.Add("FP");
                Results.Columns.Add("FN");
                Results.Columns.Add("Other");
                Results.Columns.Add("NC");
                Results.Columns.Add("Trigger");

                for (int modelsIndex = 0; modelsIndex < modelsList.Length; modelsIndex++)
                    getModelData4Report2(modelsIndex);
                return Results;
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
                return null;
            }
        }

        /// <summary>
        /// Produces the same SQL as getModelData apart from whitespace, so GetDataUser and GetData
        /// count by the same UserClassification grouping.
        /// </summary>
        private void getModelDataUser(int modelIndex)
        {
            try
            {
                if (!PerMonth) //all mode:
                {
                    sqlcmd = "select count(*) as NN, UserClassification from ModelEvents ";
                    sqlcmd = sqlcmd + " with(nolock) Where (eventstatus >= 4 and  eventstatus <=7 ) ";
                    if (FilterFromDate)
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] >= ' " + FromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                    if (FilterToDate)
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] <= ' " + ToDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                    sqlcmd = sqlcmd + " and DATALENGTH(EventDetails) > 5 ";
                    sqlcmd = sqlcmd + " group by UserClassification order by UserClassification";
                }
                else
                {
                    sqlcmd = "select count(*) as NN, UserClassification from ModelEvents ";
                    sqlcmd = sqlcmd + "with(nolock) Where (eventstatus >= 4 and  eventstatus <=7)  ";
                    if (FilterFromDate)
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] >= ' " + FromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                    if (FilterToDate)
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] <= ' " + ToDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                    sqlcmd = sqlcmd + " and DATALENGTH(EventDetails) > 5 ";
                    sqlcmd = sqlcmd + " and Datepart(yy, [PendingTimeStamp]) = " + CurrentYear.ToString();
                    sqlcmd = sqlcmd + " and Datepart(MM, [PendingTimeStamp]) = " + CurrentMonth.ToString();
                    sqlcmd = sqlcmd + " group by UserClassification order by UserClassification";
                }
                getOpenConnection(modelsList[modelIndex]); //build connection and open it.
                getDataReader(); //get data form DB results, using sqlcmd.
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }

        /// <summary>
        /// Applies the same status, length, date and month conditions as the user query, but counts
        /// per SystemClassification.
        /// </summary>
        private void getModelDataSystem(int modelIndex)
        {
            try
            {
                if (!PerMonth) //all mode:
                {
                    sqlcmd = "select count(*) as NN, SystemClassification from ModelEvents ";
                    sqlcmd = sqlcmd + "with(nolock) Where (eventstatus >= 4 and  eventstatus <=7 ) ";
                    if (FilterFromDate)
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] >= ' " + FromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                    if (FilterToDate)
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] <= ' " + ToDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                    sqlcmd = sqlcmd + " and DATALENGTH(EventDetails) > 5 ";
                    sqlcmd = sqlcmd + " group by SystemClassification order by SystemClassification ";
                }
                else
                {
                    sqlcmd = "select count(*) as NN, SystemClassification from ModelEvents ";
                    sqlcmd = sqlcmd + "with(nolock) Where (eventstatus >= 4 and  eventstatus <=7)  ";
                    if (FilterFromDate)
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] >= ' " + FromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                    if (FilterToDate)
                        sqlcmd = sqlcmd + " and [PendingTimeStamp] <= ' " + ToDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                    sqlcmd = sqlcmd + " and DATALENGTH(EventDetails) > 5 ";
                    sqlcmd = sqlcmd + " and Datepart(yy, [PendingTimeStamp]) = " + CurrentYear.ToString();
                    sqlcmd = sqlcmd + " and Datepart(MM, [PendingTimeStamp]) = " + CurrentMonth.ToString();
                    sqlcmd = sqlcmd + " group by SystemClassification order by SystemClassification";
                }
                getOpenConnection(modelsList[modelIndex]); //build connection and open it.
                getDataReader(); //get data form DB results, using sqlcmd.
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }



        /// <summary>
        /// Selects every ModelAlertPolicy row, ordered by AlarmTypeKey then AlertKey, with its
        /// History_TP, History_FP, History_FN, History_OT and History_NC values. No date or month
        /// condition applies.
        /// </summary>
        private void getModelData4Report2(int modelIndex)
        {
            try
            {
                sqlcmd = "select [AlarmTypeKey],[AlertKey],[History_TP],[History_FP],[History_FN],[History_OT],[History_NC] from ModelAlertPolicy with(nolock) order by [AlarmTypeKey],[AlertKey]";
                getOpenConnection(modelsList[modelIndex]); //build connection and open it.
                getDataReader(); //get data form DB results, using sqlcmd.
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
        /// <summary>
        /// Rebuilds the connection string for the given catalog, then releases the old reader and
        /// connection and opens a new one into con. The string is built before anything is
        /// released. So if building throws, as with a null model name, the old reader and
        /// connection stay as they were.
        /// </summary>
        private void getOpenConnection(string modelName)
        {
            try
            {
                connStr = "Server = " + owner.ServerName.Trim();
                connStr = connStr + "; Initial Catalog =" + modelName.Trim();
                connStr = connStr + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900";
                // Closes the previous query's reader before the connection it runs on is disposed.
                if (dr != null && !dr.IsClosed)
                    dr.Close();
                if (con != null)
                    con.Dispose();
                con = new SqlConnection(connStr);
                con.Open();
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
        /// <summary>
        /// Executes sqlcmd on con and stores the reader in dr without reading any rows. The reader
        /// stays open until the next getOpenConnection call closes it. A failed execution is logged
        /// and leaves dr unchanged.
        /// </summary>
        private void getDataReader()
        {
            try
            {
                com = new SqlCommand(sqlcmd, con);
                dr = com.ExecuteReader();
            }
            catch (Exception exp)
            {
                owner.myLogManager.AddLine2LogFile(exp.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
    }
}
