/*
 * Builds a table of per-database event counts within a date window, split between status 3 and
 * every other status. Callers add database names with AddModel, set FromDate and ToDate, then call
 * GetData. For each name, GetData opens a new connection to that catalog, runs one grouped count
 * query and appends one formatted row. The private steps share the connection, command, reader,
 * query text and data array through fields, so they must run in the order GetData uses. Failures
 * are logged through the owner's log manager instead of being thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DetectorThinClient
{
    public class EventsCloseNoTrigger
    {
        private string connStr;
        private SqlDataReader dr;
        private SqlConnection con;
        private Program owner;
        private SqlCommand com;
        private string sqlcmd;
        /// <summary>
        /// Starts with one empty slot that AddModel fills first. Each later name grows the array by
        /// one.
        /// </summary>
        private string[] modelsList = new string[1];
        /// <summary>
        /// Per-model slots are: 0 total, 1 status-3 count, 2 its share, 3 count of all other
        /// statuses, 4 their share. GetData replaces this array with a five-slot one for each
        /// model.
        /// </summary>
        private double[] data = new double[8];        

        public DataTable Results;
        public DateTime FromDate;
        public DateTime ToDate;
        public bool PerMonth;
        public bool FilterFromDate;
        public bool FilterToDate;

        public EventsCloseNoTrigger(Program obj)
        {
            owner = obj;        
        }
        public void AddModel(string modelName)
        {
            try
            {
                if (modelsList[0] == null)
                    modelsList[0] = modelName;
                else
                {
                    Array.Resize(ref modelsList, modelsList.Length + 1);
                    modelsList[modelsList.Length-1] = modelName;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
        private bool buildConnectionStrings(string modelName)
        {
            try
            {
                connStr = "Server = " + owner.myDBManager.ServerName.Trim();
                connStr = connStr + "; Initial Catalog =" + modelName.Trim();
                // The credentials go through SqlConnectionStringBuilder so their special
                // characters are escaped. Connection Timeout is in seconds.
                connStr = connStr + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900";
                con = new SqlConnection(connStr);
                con.Open();
                return true;
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
                return false;
            }
        }
        public DataTable GetData()
        {
            try
            {
                Results = new DataTable();
                Results.Columns.Add("Model Name");
                Results.Columns.Add("Total Event");
                Results.Columns.Add("Before Trigger");
                Results.Columns.Add("% Before ");
                Results.Columns.Add("Triggered");
                Results.Columns.Add("% Triggered");
                for (int i = 0; i < modelsList.Length; i++)
                {
                    // A new zeroed array per model stops counts from one database adding into the
                    // next. It also replaces a null left by an earlier failure.
                    data = new double[5];
                    getModelData1(i);
                    // A null array means the query for this model failed, so the model gets no
                    // row.
                    if (data != null)
                        writeDataToResults(modelsList[i]);                    
                }
                return Results;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
                return null;
            }
        }
        private void getModelData1(int _modelIndex)
        {
            try
            {
                sqlcmd = "select EventStatus,count(*) as NN from ModelEvents with(nolock) where [PendingTimeStamp] >= @fromDate and  [PendingTimeStamp] < @toDate group By EventStatus";
                getOpenConnection(modelsList[_modelIndex]);
                getDataReader();
                while (dr.Read())
                {
                    // Status 3 overwrites slot 1, and every other status adds into slot 3. For
                    // example, rows (3,10), (1,4) and (2,6) give slot 1 = 10, slot 3 = 10 and
                    // total 20.
                    if ((int)dr["EventStatus"] == 3)
                        data[1] = (int)dr["NN"];
                    else 
                        data[3] =data[3] + (int)dr["NN"];
                }
                data[0] = data[1] + data[3];
                dr.Close();
            }
            catch(Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
                data = null;
            }
            finally
            {
                // Closes the connection even when reading fails. The next model's step opens a new
                // connection.
                if (con != null)
                    con.Close();
            }
        }
      
        private void getOpenConnection(string modelName)
        {
            try
            {

                connStr = "Server = " + owner.myDBManager.ServerName.Trim();
                connStr = connStr + "; Initial Catalog =" + modelName.Trim();
                connStr = connStr + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900";
                con = new SqlConnection(connStr);
                con.Open();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
        private void getDataReader()
        {
            try
            {
                com = new SqlCommand(sqlcmd, con);
                // Taking .Date drops the time of day, so the window runs from midnight of FromDate
                // up to, but not including, midnight of ToDate. If both dates fall on the same
                // day, no events match.
                com.Parameters.Add("@fromDate", SqlDbType.DateTime).Value = FromDate.Date;
                com.Parameters.Add("@toDate", SqlDbType.DateTime).Value = ToDate.Date;
                dr = com.ExecuteReader();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }

        private void writeDataToResults(string modelName)
        {
            try
            {
                // Skipping the division when the total is zero keeps both shares at 0. The row
                // then shows 0 and 0.0% instead of NaN.
                if (data[0] > 0)
                {
                    data[2] = data[1] / data[0];
                    data[4] = data[3] / data[0];
                }
                // The percent format multiplies by 100. With 10 of 20 events, 0.5 prints as 50.0%,
                // and 1/3 prints as 33.33%.
                Results.Rows.Add(modelName, data[0].ToString("####0"),data[1].ToString("####0"),data[2].ToString("#0.0#%"),data[3].ToString("####0"),data[4].ToString("#0.0#%"));                
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
    }
}
