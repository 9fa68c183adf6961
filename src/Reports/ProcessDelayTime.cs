/*
 * Builds a table that shows, for each selected model, how many records in a date range were
 * processed within 30 minutes, between 30 and 60 minutes, or after more than 60 minutes, with each
 * count's share of the total. For every model, GetData clears the shared data array, runs three
 * count queries against the database named after the model, and formats one row from the array.
 * Each query goes through getOpenConnection and getDataReader, which leave the connection and the
 * reader in fields that the calling method reads and closes. FromDate and ToDate must be set
 * before GetData runs.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;

namespace DetectorThinClient.Reports
{
    public class ProcessDelayTime
    {
        Program owner;
        public DataTable Results;
        public DateTime FromDate;
        public DateTime ToDate;
        public Boolean PerMonth;
        public Boolean FilterFromDate;
        public Boolean FilterToDate;

        string connStr;
        SqlDataReader dr;
        SqlConnection con;
        SqlCommand com;
        string sqlcmd;

        /// <summary>
        /// The first AddModel fills the single null slot, and each later call grows the array by
        /// one.
        /// </summary>
        string[] modelsList = new string[1];
        /// <summary>
        /// Slots per model: 0 holds the total, 1 the count under 30 minutes, 3 the middle band and
        /// 5 the count over 60 minutes; 2, 4 and 6 hold each count divided by the total.
        /// </summary>
        double[] data = new double[8];

        public ProcessDelayTime(Program obj)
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
            int modelIndex;
            
            try
            {
                Results = new DataTable();
                Results.Columns.Add("Model Name");
                Results.Columns.Add("Total records");
                Results.Columns.Add("Time < 30 Minutes");
                Results.Columns.Add("% 30 ");
                Results.Columns.Add("30 < Time < 60 ");
                Results.Columns.Add("% 60");
                Results.Columns.Add("Time > 60 ");
                Results.Columns.Add("% >60");
 
                for (modelIndex = 0; modelIndex < modelsList.Length; modelIndex++)
                {
                    // A fresh array for each model, so a failed query leaves its count at 0 rather
                    // than the previous model's value.
                    data = new double[8];
                    getModelData1(modelIndex);
                    getModelData2(modelIndex);
                    // Must run after the first two queries, because it derives the middle band
                    // from the total and the under-30 count.
                    getModelData3(modelIndex);
                    writeDataToResults(modelsList[modelIndex]);
                }
                // Closes only the last connection; each earlier one was closed by the next
                // getOpenConnection call.
                if (con != null) con.Close();
                return Results;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,  MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, "");
                return null;
            }
        }

        private void getModelData1(int modelIndex)
        {
            try
            {
                // The time of day is dropped from both dates, so the range runs from the midnight
                // that starts FromDate up to, but not including, the midnight that starts ToDate.
                sqlcmd = "select count(*) as NN from modeldata with(nolock) where timestamp >='" + FromDate.ToString("yyyy/MM/dd 00:00:00") + "' and TimeStamp<' "+ ToDate.ToString("yyyy/MM/dd 00:00:00")+"'";
                getOpenConnection(modelsList[modelIndex]);
                getDataReader();
                dr.Read();
                data[0] = (int)dr["NN"];
                dr.Close();

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,  MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, "");
 
            }
        }
        
        private void getModelData2(int modelIndex)
        {
            try
            {
                // DateDiff(n, ...) counts the minute boundaries crossed between TimeStamp and
                // LastProcessTime.
                sqlcmd = "select count(*) as NN from modeldata with(nolock) where DateDiff(n, TimeStamp, LastProcessTime) < 30 and timestamp >='" + FromDate.ToString("yyyy/MM/dd 00:00:00") + "' and TimeStamp<' " + ToDate.ToString("yyyy/MM/dd 00:00:00")+"'";
                getOpenConnection(modelsList[modelIndex]);
                getDataReader();
                dr.Read();
                data[1] = (int)dr["NN"];
                dr.Close();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,  MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, "");
            }
        
        }
        
        private void getModelData3(int modelIndex)
        {
            try
            {
                sqlcmd = "select count(*) as NN from modeldata with(nolock) where DateDiff(n, TimeStamp, LastProcessTime) > 60 and timestamp >='" + FromDate.ToString("yyyy/MM/dd 00:00:00") + "' and TimeStamp<' " + ToDate.ToString("yyyy/MM/dd 00:00:00")+"'";
                getOpenConnection(modelsList[modelIndex]);
                getDataReader();
                dr.Read();
                data[5] = (int)dr["NN"];
                // The middle band comes from subtraction: it covers records at 30 to 60 minutes
                // inclusive, plus any whose difference is NULL, since those fail both other tests.
                // Example: a total of 100, with 70 under 30 and 10 over 60, gives a middle band of
                // 20.
                data[3] = data[0] - data[1] - data[5];
                dr.Close();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,  MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, "");
            }
        
        }

        /// <summary>
        /// Each call opens a new connection, to the database named after the model, and closes
        /// the previous one first.
        /// </summary>
        private void getOpenConnection(string modelName)
        {
            try
            {
                if (con != null) con.Close();
                // The builder renders only the user ID and password as a connection-string
                // fragment, which is appended after the server and catalog parts; Connection
                // Timeout=900 allows up to 900 seconds to open the connection.
                connStr = "Server = " + owner.ServerName.Trim();
                connStr = connStr + "; Initial Catalog =" + modelName.Trim();
                connStr = connStr + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900";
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
                // Uses the sqlcmd the caller set last and the connection now in con; if this
                // throws, dr still refers to the previous reader.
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
            try
            {
                // A zero total leaves the three ratios at 0, which avoids division by zero, and
                // they print as 0.0%.
                if (data[0] > 0)
                {
                    data[2] = data[1] / data[0];
                    data[4] = data[3] / data[0];
                    data[6] = data[5] / data[0];
                }
                // Counts print as whole numbers and ratios as percentages with one or two
                // decimals. With the example above, 0.7, 0.2 and 0.1 become 70.0%, 20.0% and
                // 10.0%.
                Results.Rows.Add(modelName, data[0].ToString("####0"), data[1].ToString("####0"), data[2].ToString("#0.0#%"), data[3].ToString("####0"), data[4].ToString("#0.0#%"), data[5].ToString("####0"), data[6].ToString("#0.0#%"));
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,  MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, "");
            }
        
        }
    }
}
