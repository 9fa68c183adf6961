/*
 * Builds the report 7 grid, with one row per site (model) giving its event count in each
 * EventGroupClassification from 0 to 18 and a per-site total. A closing Totals row holds the
 * column sums and each column's share. Callers add models with AddModel, set FromDate and ToDate,
 * then call GetData4Report7, which rebuilds Results. For each model it opens that catalog, runs a
 * grouped count query bound to the two dates and writes the counts into the model's row;
 * calcPercentages then fills the Totals row. Errors are logged through the owner and not rethrown.
 */
using System;
using System.Data;
using System.Linq;

namespace DetectorThinClient
{
    public class TotalEventsPerSitePerSubGroups
    {
        private Program owner = null;
        public DataTable Results = null;
        public DateTime FromDate;
        public DateTime ToDate;       
        public bool PerMonth;
        public bool FilterFromDate = false;
        public bool FilterToDate = false;

        string connStr;
        System.Data.SqlClient.SqlDataReader dr = null;
        System.Data.SqlClient.SqlConnection con = null;
        System.Data.SqlClient.SqlCommand com = null;
        string sqlcmd = "";
        /// <summary>
        /// Grows the same way as in the other report class: it holds a single null slot only until
        /// the first AddModel call.
        /// </summary>
        private string[] modelsList = new string[1];
        public TotalEventsPerSitePerSubGroups(Program obj) {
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
        public void GetData4Report7() {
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
        /// The rest of the class depends on this layout: column 0 is the site, 1 is total events,
        /// and 2 to 20 are named "0" to "18", so a classification value g lands in column g + 2.
        /// </summary>
        private void addColumns2Results() {
            try {
                //1 Add col for site
                Results.Columns.Add("Site");
                Results.Columns.Add("TOTAL EVEVNTS");
                //2. Add col one for each EventGroupClassification
                for (int i = 0; i <= 18; i++) {
                    Results.Columns.Add(i.ToString());
                }                
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                              (int)Definitions.LogMsgType.Error, "");
            }
        }
        private void addData() {
            try {
                for (int i = 0; i < modelsList.Length; i++) {
                    if (modelsList[i] != null) {
                        // Counts events in each classification where EventStatus is from 4 to 7,
                        // PendingTimeStamp lies between the two parameters inclusive, and
                        // EventDetails is longer than five bytes.
                        sqlcmd = "select count(*) as NN, [EventGroupClassification] NNGroup from [ModelEvents] with(nolock) where ((EventStatus >= 4) and (EventStatus <= 7)) ";
                        sqlcmd += " and PendingTimeStamp >=@FromDate";
                        sqlcmd += " and PendingTimeStamp <=@ToDate";
                        sqlcmd += " and EventDetails is not null and DATALENGTH(EventDetails) > 5 ";
                        sqlcmd += " Group by [EventGroupClassification] ";
                        getOpenConnection(modelsList[i]);
                        getDataReader();
                        writeDataToResults(modelsList[i]);
                    }
                }
                // add another row for calc percentages
                Results.Rows.Add(new object[]{ "Totals" });
                calcPercentages();
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               (int)Definitions.LogMsgType.Error, "");
            }
        }
        private void getDataReader() {
            dr = null;
            try {
                com = new System.Data.SqlClient.SqlCommand(sqlcmd, con);
                // The dates go to the server as typed DateTime2 parameters rather than as text
                // inside the query.
                com.Parameters.Add("@FromDate", SqlDbType.DateTime2).Value = FromDate;
                com.Parameters.Add("@ToDate", SqlDbType.DateTime2).Value = ToDate;
                dr = com.ExecuteReader();
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                             System.Reflection.MethodBase.GetCurrentMethod().Name,
                             (int)Definitions.LogMsgType.Error, "");
            }
        }
        private void writeDataToResults(string modelName) {
            int NNGroup = 0;
            int NN = 0;
            int rowID = -1;
            int colID = -1;
            int total = 0;
            try {
                while (dr.Read()) {
                    // A NULL classification is counted under group 0. Example: NNGroup 5 with NN 3
                    // goes to column 7, named "5". A group outside 0 to 18 points past the last
                    // column and throws; the catch logs it and stops reading this model.
                    if(dr["NNGroup"] == System.DBNull.Value) {
                        NNGroup = 0;
                    }
                    else {
                        NNGroup = (int)dr["NNGroup"];
                    }
                    NN = (int)dr["NN"];
                    total += NN;
                    // 1. Get correct row index
                    rowID = getRowIndex(modelName);
                    if(rowID == -1) { //Create row
                        rowID = createRow(modelName);
                    }
                    //3. Write value
                    colID = NNGroup + 2;
                    int previous;
                    // An unset cell parses as 0, so a repeated group, or a model added twice, adds
                    // to the earlier count. Example: groups 2 with 10 and 5 with 3 fill columns 4
                    // and 7, and the total is 13.
                    int.TryParse(Results.Rows[rowID][colID].ToString(), out previous);
                    Results.Rows[rowID][colID] = (previous + NN).ToString();
                }
                // rowID stays -1 when the query returned no rows, so a site with no matching
                // events gets no row at all. Column 1 is overwritten with this call's total rather
                // than added to.
                if (rowID != -1) {
                    Results.Rows[rowID][1] = total.ToString();//total events per site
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
        /// Sites are matched by the exact model name in column 0; the first match is returned, or
        /// -1.
        /// </summary>
        private int getRowIndex(string modelname) {
            try {
                for (int i = 0; i < Results.Rows.Count; i++) {
                    if (Results.Rows[i][0].ToString().Equals(modelname)) {
                        return i;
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
        private int createRow(string modelname) {
            try {
                Results.Rows.Add(new object[] { modelname});
                return (Results.Rows.Count - 1);
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                               System.Reflection.MethodBase.GetCurrentMethod().Name,
                               (int)Definitions.LogMsgType.Error, "");
                return -1;
            }
        }
        /// <summary>
        /// For each column from 1 onward, sums that column over every row except the last. Column 1
        /// comes first and its sum becomes Total. Each later column writes "sum(share)" into the
        /// last row, and the "###.##%" format multiplies the share by 100. Example: a Total of 40
        /// and a column sum of 10 give "10(25%)". When Total is 0, no shares are written.
        /// </summary>
        private void calcPercentages() {
            int partial = 0;
            int Total = 0;
            double percentage = 0;
            int total = 0;
            try {
                for (int j = 1; j < Results.Columns.Count; j++) {
                    partial = 0;
                    //1. Calculate total per site for each subgroup
                    for (int i = 0; i < (Results.Rows.Count-1); i++) {
                        if(Results.Rows[i][j] != null && !(Results.Rows[i][j].ToString().Trim().Equals(""))) {
                            partial += int.Parse(Results.Rows[i][j].ToString());
                        }
                    }
                    //2. Save values last row
                    if(j == 1) {
                        Total = partial;
                    }
                    else {
                        if (Total > 0) {
                            percentage = (double)((double)partial / (double)Total);
                            Results.Rows[Results.Rows.Count - 1][j] = partial.ToString() + "(" + percentage.ToString("###.##%") + ")";
                        }
                    }
                }
                //3. Calc totals per site
                for (int i = 0; i < (Results.Rows.Count - 1); i++) {
                    // Every site row must hold a number in column 1. Empty text makes int.Parse
                    // throw, the error is logged, and the total in the Totals row is not written.
                    total += int.Parse(Results.Rows[i][1].ToString());
                }
                Results.Rows[Results.Rows.Count - 1][1] = total.ToString();
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name,
                              (int)Definitions.LogMsgType.Error, "");
            }
        }        
    }
}
