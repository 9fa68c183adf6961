/*
 * Builds one table of weekly alert counts across the requested models, with a row for each alert
 * policy record and a column for each week from 1 to 52. For each model, GetData opens a
 * connection to the database named after it, reads every ModelAlertPolicy record and turns the
 * pipe-separated CountPerWeek text into week cells. The connection, command and reader are fields
 * shared by these steps, and closing the reader also closes the connection. Each step logs its own
 * exceptions and returns, so a failing model does not stop the ones after it.
 */
using System;
using System.Linq;
using System.Data;
using System.Reflection;
using System.Data.SqlClient;

namespace DetectorThinClient
{
    public class ReportEventPerWeek
    {
        Program owner;
        public DataTable Results;
        public DateTime FromDate, ToDate;
        public bool PerMonth;
        string connStr;
        SqlDataReader dr;
        SqlConnection con;
        SqlCommand com;
        string sqlcmd;

        int CurrentYear, CurrentMonth;

        /// <summary>
        /// Starts with one empty slot; AddModel fills that slot first and then grows the array by
        /// one for each later name.
        /// </summary>
        string[] modelsList = new string[1];

        public ReportEventPerWeek(Program obj)
        {
            owner = obj;
        }

        public void AddModel(string modelName)
        {
            try
            {
                if (modelsList[0] == null)
                {
                    modelsList[0] = modelName;
                    return;
                }
                Array.Resize(ref modelsList, modelsList.Length + 1);
                modelsList[modelsList.Length - 1] = modelName;
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, "");
            }
        }

        private bool buildConnectionStrings(string modelName)
        {
            try
            {
                connStr = "Server = " + owner.myDBManager.ServerName.Trim();
                connStr += "; Initial Catalog =" + modelName.Trim();
                connStr += ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString +
                    ";Connection Timeout=900";

                con = new SqlConnection(connStr);
                con.Open();
                return true;
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, "");
                return false;
            }
        }

        public DataTable GetData()
        {
            try
            {
                Results = new DataTable();
                Results.Columns.Add("Model Name");
                Results.Columns.Add("Detector");
                Results.Columns.Add("Variable");
                // Three fixed columns plus 52 numbered ones make the 55 cells that each row array
                // in writeDataToResults holds.
                for (int i = 1; i <= 52; i++)
                {
                    Results.Columns.Add(i.ToString());
                }
                for (int i = 0; i < modelsList.Length; i++)
                {
                    // Rows are appended model by model in the order the names were added.
                    getModelData(i);
                }

                return Results;
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, "");
                return null;
            }
        }

        private void getModelData(int modelIndex)
        {
            try
            {
                sqlcmd = "select * from ModelAlertPolicy with(nolock)";
                getOpenConnection(modelsList[modelIndex]);
                getDataReader();
                if (modelsList[modelIndex] != null)
                {
                    writeDataToResults(modelsList[modelIndex]);
                }
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, "");
            }
        }


        private void getOpenConnection(string modelName)
        {
            try
            {
                // Each model's data lives in a database whose catalog name is the model name with
                // surrounding spaces trimmed.
                connStr = "Server = " + owner.myDBManager.ServerName.Trim();
                connStr += "; Initial Catalog =" + modelName.Trim();
                connStr += ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString +
                    ";Connection Timeout=900";

                con = new SqlConnection(connStr);
                con.Open();
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, "");
            }
        }

        private void getDataReader()
        {
            try
            {
                com = new SqlCommand(sqlcmd, con);
                // CloseConnection lets the dr.Close call in writeDataToResults also close the
                // connection opened for this model.
                dr = com.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, "");
            }
        }

        private void writeDataToResults(string modelName)
        {
            string[] stV = new string[1];
            string[] Vals = new string[55];

            try
            {
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        Vals = new string[55];
                        Vals[0] = modelName;
                        // Enum.GetName returns null for a key that matches no AlarmType member,
                        // which leaves the Detector cell empty.
                        Vals[1] = Enum.GetName(typeof(Definitions.AlarmType), (int)dr["AlarmTypeKey"]);
                        Vals[2] = (string)dr["AlertKey"];
                        // Records whose CountPerWeek is NULL add no row at all.
                        if (dr["CountPerWeek"] != DBNull.Value)
                        {
                            // Values fill the week columns in order, so "4|0|7" puts 4, 0 and 7
                            // into weeks 1, 2 and 3 and leaves the rest empty; the bound check
                            // below drops anything past the 52nd value.
                            stV = ((string)dr["CountPerWeek"]).Split('|');
                            for (int i = 0; i < stV.Length; i++)
                            {
                                if (i + 3 < Vals.Length)
                                    Vals[i + 3] = stV[i];
                            }
                            Results.Rows.Add(Vals);
                        }
                    }
                }
                dr.Close();
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, "");
            }
        }

    }
}
