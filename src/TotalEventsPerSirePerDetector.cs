/*
 * Builds the report 6 grid of event totals, with one row per alarm type and variable and one
 * column per added model. Callers add models with AddModel and then call GetData4Report6, which
 * rebuilds Results from scratch. For each model it opens a connection to the catalog of that name
 * and reads every ModelAlertPolicy row. It then adds the five History counts of each row into the
 * cell for that row's alarm type, variable and model. The connection, command, reader and query
 * text are fields shared by the helpers, so the helpers must run in the order addData calls them;
 * failures are logged through the owner and not rethrown.
 */
using System;
using System.Data;
using System.Linq;

namespace DetectorThinClient
{
    public class TotalEventsPerSirePerDetector
    {
        /// <summary>
        /// Supplies the log manager, database settings and data repository used by every method
        /// here.
        /// </summary>
        private Program owner = null;
        /// <summary>
        /// Column 0 holds the alarm type name, 1 the variable (AlertKey), 2 the semantic name, and
        /// after that there is one text column per model in modelsList order.
        /// </summary>
        public DataTable Results = null;
        public DateTime FromDate;
        public DateTime ToDate;       
        public bool PerMonth;
        /// <summary>
        /// When either flag is set, addData calls doRunDetectorsLearns for each model before
        /// querying it.
        /// </summary>
        public bool FilterFromDate = false;
        public bool FilterToDate = false;

        string connStr;
        /// <summary>
        /// The reader, connection and command for the model being processed are overwritten for
        /// each model. sqlcmd must be set before getDataReader runs, because getDataReader reads it
        /// from this field.
        /// </summary>
        System.Data.SqlClient.SqlDataReader dr = null;
        System.Data.SqlClient.SqlConnection con = null;
        System.Data.SqlClient.SqlCommand com = null;
        string sqlcmd = "";
        /// <summary>
        /// Starts with one empty slot. The first AddModel call fills slot 0 and each later call
        /// grows the array by one, so the array holds null only until a model is added. Duplicate
        /// names are kept.
        /// </summary>
        private string[] modelsList = new string[1];
        public TotalEventsPerSirePerDetector(Program obj) {
            owner = obj;
        }
        public void AddModel(string modelName) {
            try {
                if (modelsList[0] == null) {
                    modelsList[0] = modelName;
                }
                else
                {
                    Array.Resize(ref modelsList, modelsList.Length + 1);
                    modelsList[modelsList.Length-1] = modelName;
                }
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               (int)Definitions.LogMsgType.Error, "");
            }
        }

        /// <summary>
        /// Builds the connection string from the owner's server name, the trimmed model name as
        /// catalog, and the owner's user and password. The credentials pass through
        /// SqlConnectionStringBuilder so they are quoted as needed, and the connection timeout is
        /// 900 seconds. The result is stored in con and opened. On failure the error is logged and
        /// con may be left unopened, so the reader step that follows fails and logs as well.
        /// </summary>
        private void getOpenConnection(string modelName) {
            try {
                connStr = "Server = " + owner.myDBManager.ServerName.Trim();
                connStr += "; Initial Catalog =" + modelName.Trim();
                connStr += ";" + new System.Data.SqlClient.SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900";
                con = new System.Data.SqlClient.SqlConnection(connStr);
                con.Open();
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               (int)Definitions.LogMsgType.Error, "");
            }
        }
        /// <summary>
        /// Results is replaced first, and its columns are added before any data so the row and
        /// column indexes used by writeDataToResults exist.
        /// </summary>
        public void GetData4Report6() {
            try {
                // Create Results table
                Results = new DataTable();
                addColumns2Results();
                addData();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               (int)Definitions.LogMsgType.Error, "");
            }
        }
        /// <summary>
        /// Every column gets DataTable's default string type, which is why totals are stored and
        /// re-parsed as text. DataTable rejects a repeated column name, so a model added twice
        /// makes Columns.Add throw; the error is logged and no later model columns are added.
        /// </summary>
        private void addColumns2Results() {
            try {
                //1 Add cols for detector, var and semantic name
                Results.Columns.Add("Detector");
                Results.Columns.Add("Var");
                Results.Columns.Add("Semantic name");
                //2. Add col one for each model selected
                for (int i = 0; i < modelsList.Length; i++) {
                    if (modelsList[i] != null) {
                        Results.Columns.Add(modelsList[i]);
                    }
                }
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                              (int)Definitions.LogMsgType.Error, "");
            }
        }
        /// <summary>
        /// Handles models in modelsList order. The query text is set before the connection and
        /// reader are opened, and writeDataToResults then reads the reader to the end and closes it
        /// together with the connection.
        /// </summary>
        private void addData() {
            try {
                for (int i = 0; i < modelsList.Length; i++) {
                    if (modelsList[i] != null) {
                        if (FilterFromDate || FilterToDate) {
                            doRunDetectorsLearns(modelsList[i]);
                        }
                        sqlcmd = "select [AlarmTypeKey],[AlertKey],[History_TP],[History_FP],[History_FN],[History_OT],[History_NC] from ModelAlertPolicy with(nolock) order by [AlarmTypeKey],[AlertKey] ";
                        getOpenConnection(modelsList[i]);
                        getDataReader();
                        writeDataToResults(modelsList[i]);
                    }
                }
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               (int)Definitions.LogMsgType.Error, "");
            }
        }
        /// <summary>
        /// Clearing dr first means a failed ExecuteReader leaves null rather than the previous
        /// model's reader. writeDataToResults then throws on dr.Read(), logs the error and skips
        /// that model.
        /// </summary>
        private void getDataReader() {
            dr = null;
            try {
                com = new System.Data.SqlClient.SqlCommand(sqlcmd, con);
                dr = com.ExecuteReader();
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                             System.Reflection.MethodBase.GetCurrentMethod().Name,
                             (int)Definitions.LogMsgType.Error, "");
            }
        }
        /// <summary>
        /// Scans every repository model and keeps the semantic name from the last one whose Name
        /// equals modelName. Returns an empty string when no model matches or the lookup throws.
        /// </summary>
        private string getScemanticName(string modelName, string varName){
            string retval = "";
            try {
                for (int i = 0; i < owner.myDataRepository.Models.Length; i++) {
                    if (owner.myDataRepository.Models[i].Name != null && owner.myDataRepository.Models[i].Name.Equals(modelName)) {
                        retval = owner.myDataRepository.getVarScemanticName(i, varName);
                    }
                }
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                             System.Reflection.MethodBase.GetCurrentMethod().Name,
                             (int)Definitions.LogMsgType.Error, "");
            }
            return retval;
        }
        /// <summary>
        /// Each reader row adds its total to one cell. A later row that maps to the same row and
        /// column adds to the earlier value.
        /// </summary>
        private void writeDataToResults(string modelName) {
            int alarmTypeKey = 0;
            string alarmTypeName;
            string varName;//AlertKey
            string semanticName = "";
            int rowidx = -1;
            int colidx = -1;
            int total = 0;
            int TP=0, FP=0, OT=0, NC=0, FN=0;
            try {
                while (dr.Read()) {
                    alarmTypeKey = (int)dr["AlarmTypeKey"];
                    varName = (string)dr["AlertKey"];
                    // Enum.GetName returns null for a key with no AlarmType member. Such a row
                    // stores an empty first cell, which never equals null in getRowIndex, so each
                    // such row gets a new Results row.
                    alarmTypeName = Enum.GetName(typeof(Definitions.AlarmType), alarmTypeKey);
                    semanticName = getScemanticName(modelName, varName);
                    // A NULL count is taken as zero. Example: TP 3, FP 1, OT NULL, NC 2 and FN 0
                    // give a total of 6.
                    if (dr["History_TP"] != System.DBNull.Value) {
                        TP = (int)dr["History_TP"];                       
                    }
                    else
                    {
                        TP = 0;
                    }
                    if (dr["History_FP"] != System.DBNull.Value) {
                        FP = (int)dr["History_FP"];
                    }
                    else
                    {
                        FP = 0;
                    }
                    if (dr["History_OT"] != System.DBNull.Value) {
                        OT = (int)dr["History_OT"];
                    }
                    else
                    {
                        OT = 0;
                    }
                    if (dr["History_NC"] != System.DBNull.Value) {
                        NC = (int)dr["History_NC"];
                    }
                    else
                    {
                        NC = 0;
                    }
                    if (dr["History_FN"] != System.DBNull.Value) {
                        FN = (int)dr["History_FN"];
                    }
                    else
                    {
                        FN = 0;
                    }

                    total = TP + FP + OT + NC + FN;
                    rowidx = -1;
                    colidx = -1;
                    //1. get  row index
                    rowidx = getRowIndex(alarmTypeName, varName, semanticName);
                    if (rowidx == -1) {
                        rowidx = createRow(alarmTypeName, varName, semanticName);
                    }
                    // 2. get column index
                    colidx = -1;
                    colidx = getColumnIndex(modelName);
                    if (rowidx != -1 && colidx != -1) {
                        // An unset cell holds DBNull and takes this row's total alone; otherwise
                        // the stored text is parsed and added to it. Example: a cell holding "4"
                        // and a row total of 6 give "10".
                        if (Results.Rows[rowidx][colidx] != null) {
                            if (Results.Rows[rowidx][colidx] != DBNull.Value) total += int.Parse(Results.Rows[rowidx][colidx].ToString());
                            Results.Rows[rowidx][colidx] = total.ToString();
                        }
                        else
                        {
                            owner.myLogManager.AddLine2LogFile("Problem with server report 6", GetType().Name,
                              System.Reflection.MethodBase.GetCurrentMethod().Name,
                              (int)Definitions.LogMsgType.Error, "");
                        }
                    }
                    else {
                        owner.myLogManager.AddLine2LogFile("Problem with server report 6", GetType().Name,
                              System.Reflection.MethodBase.GetCurrentMethod().Name,
                              (int)Definitions.LogMsgType.Error, "");
                    }
                }
                dr.Close();
                con.Close();
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                             System.Reflection.MethodBase.GetCurrentMethod().Name,
                             (int)Definitions.LogMsgType.Error, "");
                if (dr != null) {
                    dr.Close();
                }
            }
        }
        /// <summary>
        /// Returns the first row whose column 0 equals the alarm type name and whose column 2
        /// equals semanticName, or, failing that, whose column 1 equals varName. An empty
        /// semanticName matches any row of the same alarm type that also has an empty semantic
        /// name, so such variables share one row. Returns -1 when nothing matches or on error.
        /// </summary>
        private int getRowIndex(string detectorDescription, string varName, string semanticName) {
            try {
                for (int i = 0; i < Results.Rows.Count; i++) {
                    if (Results.Rows[i][0].ToString().Equals(detectorDescription)) {
                        if (Results.Rows[i][2].ToString().Equals(semanticName)) {
                            return i;
                        }
                        else {
                            if (Results.Rows[i][1].ToString().Equals(varName)) {
                                return i;
                            }
                        }
                    }
                }
                return -1;
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               (int)Definitions.LogMsgType.Error, "");
                return -1;
            }
        }
        /// <summary>
        /// Adds a row with the three label cells and returns its index. In a non-empty table it
        /// first checks whether the last row's first cell is null, and if so it fills that row
        /// instead of adding a new one.
        /// </summary>
        private int createRow(string detectorDescription, string varName, string semanticName) {
            int row_index = -1;
            try {
                row_index = Results.Rows.Count;
                if (row_index == 0) {
                    Results.Rows.Add(new object[] { detectorDescription, varName,semanticName});
                    row_index = Results.Rows.Count;
                    return row_index - 1;

                }
                else {
                    if (Results.Rows[row_index - 1][0] == null) {
                        Results.Rows[row_index - 1][0] = detectorDescription;
                        Results.Rows[row_index - 1][1] = varName;
                        Results.Rows[row_index - 1][2] = semanticName;
                        return row_index - 1;
                    }
                    else {
                        Results.Rows.Add(new object[] { detectorDescription, varName, semanticName });
                        row_index = Results.Rows.Count;
                        return row_index - 1;
                    }
                }
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               (int)Definitions.LogMsgType.Error, "");
                return -1;
            }
        }
        /// <summary>
        /// A model's column is its position in modelsList plus three for the fixed columns.
        /// Example: with models A and B, the name B gives 1 + 3 = 4. The first match wins; the
        /// method returns -1 when the name is absent or on error.
        /// </summary>
        private int getColumnIndex(string modelName) {
            int retval = -1;
            try {
                for (int i = 0; i < modelsList.Length; i++) {
                   if (modelsList[i].ToString().Equals(modelName)) {
                        return i+3;
                   }
                }
                return retval;
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               (int)Definitions.LogMsgType.Error, "");
                return -1;
            }
        }
        /// <summary>
        /// Looks for a repository model with this name and returns at the first match, changing no
        /// state either way.
        /// </summary>
        private void doRunDetectorsLearns(string modelName) {
            try {
                for (int i = 0; i < owner.myDataRepository.Models.Length; i++) {
                    if (owner.myDataRepository.Models[i].Name != null && owner.myDataRepository.Models[i].Name.Equals(modelName)) {
                        return;
                    }
                }
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               (int)Definitions.LogMsgType.Error, "");

            }
        }
    }
}
