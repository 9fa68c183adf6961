/*
 * Builds a table of weekly counts per alert policy for each selected model, with one row per
 * policy row in that model's database and up to 52 week columns. GetData sets up the columns, then
 * calls getModelData for each model. getModelData opens a connection to the database named after
 * the model, runs the policy query and leaves the reader for writeDataToResults, which turns each
 * row into a table row. The connection and the reader are shared fields, set by getOpenConnection
 * and getDataReader and read by the next step, and the connection is disposed after each model.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;

namespace DetectorThinClient.Reports
{
    public class ReportEventPerWeek
    {
        Program owner;
        public DataTable Results;
        public DateTime FromDate;
        public DateTime ToDate;
        public Boolean PerMonth;

        string connStr;
        SqlDataReader dr;
        SqlConnection con;
        SqlCommand com;
        string sqlcmd;
        int CurrentYear;
        int CurrentMonth;
        /// <summary>
        /// The first AddModel fills the single null slot, and each later call grows the array by
        /// one.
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
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,  MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, "");
            }
        }

        private Boolean buildConnectionStrings(string modelName)
        {
            try
            {
                connStr = "Server = " + owner.ServerName.Trim();
                connStr = connStr + "; Initial Catalog =" + modelName.Trim();
                connStr = connStr + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900";
                con = new SqlConnection(connStr);
                con.Open();
                return true;

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,  MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, "");
                return false;
            }
        }

        public  DataTable GetData()
        {
            int modelIndex, intIndex;
            
            try
            {
                Results = new DataTable();
                Results.Columns.Add("Model Name");
                Results.Columns.Add("Detector");
                Results.Columns.Add("Variable");
                // Week columns are named 1 to 52. With the three leading columns that makes 55,
                // the length of the row buffer in writeDataToResults.
                for (intIndex = 1; intIndex <= 52; intIndex++)
                {
                    Results.Columns.Add(intIndex.ToString());
                }


 
                for (modelIndex = 0; modelIndex < modelsList.Length; modelIndex++)
                {

                    // Each model is handled on its own: a failure is logged inside getModelData,
                    // and the loop goes on to the next model.
                    getModelData(modelIndex); 
                }
                return Results;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,  MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, "");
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
                // Rows are written only for a non-null name, and a list with no model added still
                // holds one null slot.
                if ( modelsList[modelIndex] != null)
                {
                    writeDataToResults(modelsList[modelIndex]);
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,  MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, "");
            }
            finally
            {
                // Runs even when the query or the writing fails, so each model's connection is
                // released before the next one is opened.
                if (con != null)
                {
                    con.Dispose();
                }
            }
        }
        
        private void getOpenConnection(string modelName)
        {
            try
            {
                connStr = "Server = " + owner.ServerName.Trim();
                connStr = connStr + "; Initial Catalog =" + modelName.Trim();
                connStr = connStr + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900";
                // No earlier connection is closed here; the finally block in getModelData disposes
                // each one.
                con = new SqlConnection(connStr);
                con.Open();

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,  MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, "");
            }
        }
        private void getDataReader()
        {
            try
            {
                com = new SqlCommand(sqlcmd, con);
                dr = com.ExecuteReader();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,  MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, "");
            }
        }

        private void writeDataToResults(string modelName)
        {
            string[] dataSet = new string[1];
            // This buffer is reused for every row. The week cells are cleared before each row
            // is filled.
            string[] ss = new string[55];

 

            try
            {
 
                if (dr != null)
                {
                    while (dr.Read())
                    {
                          ss[0] = modelName;
                           // Maps the alarm type key to its member name in Definitions.AlarmType;
                           // Enum.GetName returns null when no member has that value, which leaves
                           // the Detector cell empty.
                           ss[1] = Enum.GetName(typeof(Definitions.AlarmType),(int) dr["AlarmTypeKey"]);
                           ss[2] = (string)dr["AlertKey"];

                          // Rows with no weekly data are skipped entirely.
                          if ( dr["CountPerWeek"] != DBNull.Value)
                          {
                             // Weekly counts are stored as one '|'-separated string, first week
                             // first. Example: "3|0|5" fills weeks 1 to 3 with 3, 0 and 5 and
                             // leaves weeks 4 to 52 empty.
                             dataSet = ((string)dr["CountPerWeek"]).Split('|');
                             Array.Clear(ss, 3, ss.Length - 3);
                             for (int i = 0; i < dataSet.Length; i++)
                              {
                                  // Values past the 52nd are dropped, so a row never exceeds the
                                  // 55 columns.
                                  if(i+3 < ss.Length )
                                  {
                                      ss[i+3] = dataSet[i];
                                  }
                                }
                            Results.Rows.Add(ss);
                          }
                    }
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,  MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, "");
            }
        }
    }
}
