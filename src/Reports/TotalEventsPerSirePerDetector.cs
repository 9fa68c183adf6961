/*
 * Builds a DataTable of historical alert outcome counts per alarm type and variable, with one
 * count column for each model database. Callers register model names with AddModel and then call
 * GetData4Report6. That call creates the columns, then for each model opens a direct SqlConnection
 * to the database named after the model and reads ModelAlertPolicy. It sums the five History
 * counters of each policy row into that model's cell. A table row is shared across models: it is
 * found by alarm type together with either the semantic name or the variable name, so one variable
 * seen in several models fills one row. The connection, command and reader are fields reused for
 * one model after another.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using System.Data.SqlClient;
using System.Threading;
using Definitions;

namespace DetectorThinClient.Reports
{
    public class TotalEventsPerSirePerDetector
    {
        Program owner;
        public DataTable Results;
        public DateTime FromDate, ToDate;
        public bool PerMonth, FilterFromDate, FilterToDate;

        private string connStr;
        private SqlDataReader dr;
        private SqlConnection con;
        private SqlCommand com;
        private string sqlcmd;
        /// <summary>
        /// Starts with one null slot that the first AddModel call fills. getColumnIndex depends on
        /// this order matching the order of the model columns that follow the three fixed columns.
        /// </summary>
        private string[] modelsList = new string[1];

        public TotalEventsPerSirePerDetector(Program obj)
        {
            owner = obj;
        }

        public void AddModel(string modelName)
        {
            try
            {
                // The first call replaces the placeholder and each later call grows the array by
                // one. Names must be distinct, because DataColumnCollection throws
                // DuplicateNameException on a repeated column name, and that stops
                // addColumns2Results from adding the rest.
                if (modelsList[0] == null)
                {
                    modelsList[0] = modelName;
                    return;
                }

                Array.Resize(ref modelsList, modelsList.Length + 1);
                modelsList[modelsList.Length - 1] = modelName;
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
            }
        }

        private void getOpenConnection(string modelName)
        {
            try
            {
                // The server comes from the owner and the catalog is the model name.
                // SqlConnectionStringBuilder formats the credentials, and the timeout is
                // SqlClient's connect timeout in seconds.
                connStr = "Server = " + owner.ServerName.Trim();
                connStr = connStr + "; Initial Catalog =" + modelName.Trim();
                connStr = connStr + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900";
                con = new SqlConnection(connStr);
                con.Open();
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
            }
        }

        /// <summary>
        /// Every call rebuilds Results from scratch, so rows from an earlier run are discarded.
        /// </summary>
        public void GetData4Report6()
        {
            try
            {
                Results = new DataTable();
                addColumns2Results();
                addData();
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
            }
        }

        private void addColumns2Results()
        {
            try 
            {
                Results.Columns.Add("Detector");
                Results.Columns.Add("Var");
                Results.Columns.Add("Semantic name");
                // For example, models A and B give the columns Detector, Var, Semantic name, A, B,
                // which puts B at index 4.
                for (int ind = 0; ind < modelsList.Length;ind++)
                {
                    if (modelsList[ind] != null)
                    {
                        Results.Columns.Add(modelsList[ind]);
                    }
                }
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
            }
        }

        private void addData()
        {
            try
            {    
                for (int ind = 0; ind < modelsList.Length; ind++)
                {
                    if (modelsList[ind] != null)
                    {
                        // The same query runs unchanged against each model database. It has no
                        // date condition.
                        sqlcmd = "select [AlarmTypeKey],[AlertKey],[History_TP],[History_FP],[History_FN],[History_OT],[History_NC] from ModelAlertPolicy with(nolock) order by [AlarmTypeKey],[AlertKey]";
                        getOpenConnection(modelsList[ind]);
                        // dr is reset so that a failed query cannot leave the previous model's
                        // reader, already closed, in place to be read again.
                        dr = null;
                        getDataReader();
                        if (dr != null)
                        {
                            writeDataToResults(modelsList[ind]);
                        }
                    }
                }
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
            }
        }

        private void getDataReader()
        {
            try
            {
                com = new SqlCommand(sqlcmd, con);
                dr = com.ExecuteReader();
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
            }
        }

        /// <summary>
        /// Returns the semantic name from the last repository model whose Name equals modelName. It
        /// returns "" when no model matches or when an exception is logged.
        /// </summary>
        private string getScemanticName(string modelName, string varName)
        {
            string semName = "";
            try
            {
                for (int ind = 0; ind < owner.myDataRepository.Models.Length; ind++)
                {
                    if (owner.myDataRepository.Models[ind].Name !=null && 
                        owner.myDataRepository.Models[ind].Name.Equals(modelName))
                    {
                        semName = owner.myDataRepository.getVarScemanticName(owner.myDataRepository.Models[ind].Id,varName);
                    }
                }
                return semName;
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
                return semName;
            }
        }


        private void writeDataToResults(string modelName)
        {
            int alarmTypeKey = 0;
            string detectorDescription, varName;
            string semantciName = "";

            int rowIndex = -1;
            int columnIndex = -1;

            int total = 0;

            int history_TP = 0;
            int history_FP = 0;
            int history_OT = 0;
            int history_NC = 0;
            int history_FN = 0;
            try
            {
                while (dr.Read())
                {
                    // The casts require an int AlarmTypeKey and a non-null string AlertKey. A row
                    // that breaks this throws and ends reading for this model.
                    alarmTypeKey = (int)dr["AlarmTypeKey"];
                    varName = (string)dr["AlertKey"];
                    // Enum.GetName returns null when the key is not a defined AlarmType value.
                    detectorDescription = Enum.GetName(typeof(AlarmType), alarmTypeKey);

                    semantciName = getScemanticName(modelName,varName);


                    // Each History counter that is DBNull counts as zero.
                    if (dr["History_TP"] != System.DBNull.Value)
                    {
                        history_TP = (int)dr["History_TP"];
                    }
                    else
                    {
                        history_TP = 0;
                    }

                    if (dr["History_FP"] != System.DBNull.Value)
                    {
                        history_FP = (int)dr["History_FP"];
                    }
                    else
                    {
                        history_FP = 0;
                    }

                    if (dr["History_OT"] != System.DBNull.Value)
                    {
                        history_OT = (int)dr["History_OT"];
                    }
                    else
                    {
                        history_OT = 0;
                    }

                    if (dr["History_NC"] != System.DBNull.Value)
                    {
                        history_NC = (int)dr["History_NC"];
                    }
                    else
                    {
                        history_NC = 0;
                    }

                    if (dr["History_FN"] != System.DBNull.Value)
                    {
                        history_FN = (int)dr["History_FN"];
                    }
                    else
                    {
                        history_FN = 0;
                    }

                    // For example, TP 3, FP 1 and the other three NULL give a total of 4.
                    total = history_TP + history_FP + history_OT + history_NC + history_FN;

                    rowIndex = -1;
                    columnIndex = -1;
                    rowIndex = getRowIndex(detectorDescription,varName,semantciName);
                    if (rowIndex == -1)
                    {
                        rowIndex = createRow(detectorDescription,varName,semantciName);
                    }

                    columnIndex = -1;
                    columnIndex = getColumnIndex(modelName);
                    if (rowIndex != -1 && columnIndex != -1)
                    {
                        if (Results.Rows[rowIndex][columnIndex] != null)
                        {
                            // Adds to any value the cell already holds, so policy rows of one
                            // model that resolve to the same table row accumulate. For example, an
                            // existing "4" plus a new total of 2 is stored as "6".
                            if (Results.Rows[rowIndex][columnIndex] != DBNull.Value) total += int.Parse(Results.Rows[rowIndex][columnIndex].ToString());
                            Results.Rows[rowIndex][columnIndex] = total.ToString();
                        }
                        else
                        {
                            owner.myLogManager.AddLine2LogFile("Problem with server report 6", this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
                        }
                    }
                    else
                    {
                        owner.myLogManager.AddLine2LogFile("Problem with server report 6", this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
                    }
                }

                // The connection is closed only after the last row has been read. The catch below
                // closes only the reader.
                dr.Close();
                con.Close();
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
                dr.Close();
            }

        }

        /// <summary>
        /// A row matches when its detector cell equals detectorDescription and either its semantic
        /// name or its variable name is equal. The semantic name is tested first, so ("X", "v1",
        /// "Pressure") is found again for ("X", "v2", "Pressure").
        /// </summary>
        private int getRowIndex(string detectorDescription, string varName, string semanticName)
        {
            try
            {
                for (int ind = 0; ind < Results.Rows.Count; ind++)
                {
                    if (Results.Rows[ind][0].ToString().Equals(detectorDescription))
                    {
                        if (Results.Rows[ind][2].ToString().Equals(semanticName))
                        {
                            return ind;
                        }
                        if (Results.Rows[ind][1].ToString().Equals(varName))
                        {
                            return ind;
                        }
                    }
                }
                return -1;
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
                return -1;
            }
        }

        /// <summary>
        /// Returns the index of the row that now holds the three key values. The model cells of a
        /// newly added row start as DBNull, which writeDataToResults treats as empty.
        /// </summary>
        private int createRow(string detectorDescription, string varName, string semanticName)
        {
            int rowIndex = -1;
            try
            {
                rowIndex = Results.Rows.Count;
                if (rowIndex == 0)
                {
                    Results.Rows.Add(new Object[] { detectorDescription, varName, semanticName });
                    rowIndex = Results.Rows.Count;
                    return (rowIndex - 1);
                }
                else if (Results.Rows[rowIndex - 1][0] == null)
                {
                    Results.Rows[rowIndex - 1][0] = detectorDescription;
                    Results.Rows[rowIndex - 1][1] = varName;
                    Results.Rows[rowIndex - 1][2] = semanticName;
                    return (rowIndex - 1);
                }

                Results.Rows.Add(new Object[] { detectorDescription, varName, semanticName });
                rowIndex = Results.Rows.Count;
                return (rowIndex - 1);
                
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
                return -1;
            }
        }

        private int getColumnIndex(string modelName)
        {
            int returnIndex = -1;
            try
            {
                for (int ind=0;ind<modelsList.Length;ind++)
                {
                    // The offset of 3 skips the Detector, Var and Semantic name columns. The first
                    // model therefore maps to column 3.
                    if (modelsList[ind].ToString().Equals(modelName))
                    {
                        return (ind+3);
                    }
                }
                return returnIndex;
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
                return -1;
            }
        }
    }
}
