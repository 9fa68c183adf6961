/*
 * Builds a per-model table of event counts, split into events with EventStatus 3 and all other
 * statuses, each with its share of the total. Callers register database names with AddModel, set
 * FromDate and ToDate, then call GetData. For each model, getModelData1 opens a connection to that
 * catalog on the owner's server, runs a grouped count query and fills the shared data array.
 * writeDataToResults then turns that array into one formatted row of Results. A model whose query
 * throws gets no row, and the failure is only logged.
 */
using DSA;
using System;
using System.Data;
using System.Data.SqlClient;

namespace DetectorThinClient.Reports
{
    public class EventsCloseNoTrigger
    {
        /// <summary>
        /// Starts with one null slot; AddModel fills it first and grows the array by one for each
        /// later name.
        /// </summary>
        private string[] modelsList = new string[1];
        private Program owner;
        /// <summary>
        /// Rebuilt from scratch by each GetData call, which also returns it.
        /// </summary>
        public DataTable Results= null;
        /// <summary>
        /// Per-model working values shared between getModelData1 and writeDataToResults: index 0
        /// total, 1 status-3 count, 2 its share, 3 count of other statuses, 4 their share. Set to
        /// null when a model's query fails, which tells GetData to skip that model.
        /// </summary>
        private double[] data = new double[8];
        private string connStr;

        private SqlDataReader dr = null;
        /// <summary>
        /// Opened per model by getOpenConnection and closed in getModelData1's finally block.
        /// </summary>
        private SqlConnection con = null;
        private SqlCommand com = null;
        private string sqlcmd = null;
        public DateTime FromDate;
        public DateTime ToDate;
        public bool PerMonth;
        public bool FilterFromDate;
        public bool FilterToDate;


        public EventsCloseNoTrigger(Program obj)
        {
            owner = obj;
        }
        /// <summary>
        /// Duplicates are kept, so a name added twice produces two rows in the result.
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
            catch (Exception Ex)
            {
                owner.myLogManager.AddLine2LogFile(Ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
        private bool buildConnectionStrings(string modelName)
        {
            try
            {
                connStr = "Server = " + owner.ServerName.Trim();
                connStr = connStr + "; " + "Initial Catalog =" + modelName.Trim();
                connStr = connStr + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900";

                con = new SqlConnection(connStr);
                con.Open();

                return true;
            }
            catch (Exception Ex)
            {
                owner.myLogManager.AddLine2LogFile(Ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
                return false;
            }
        }
        public DataTable GetData()
        {
            try
            {
                // Columns are untyped, and every cell is written as preformatted text.
                Results = new DataTable();
                Results.Columns.Add("Model Name");
                Results.Columns.Add("Total Event");
                Results.Columns.Add("Before Trigger");
                Results.Columns.Add("% Before ");
                Results.Columns.Add("Triggered");
                Results.Columns.Add("% Triggered");
                for (int modelNameIndex = 0; modelNameIndex < modelsList.Length; modelNameIndex++)
                {
                    // A fresh zeroed array per model keeps one model's counts out of the next, and
                    // replaces a null left by an earlier failed model.
                    data = new double[5];
                    getModelData1(modelNameIndex);
                    if (data != null)
                        writeDataToResults(modelsList[modelNameIndex]);
                }
                return Results;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
                return null;
            }
        }
        /// <summary>
        /// Fills data for one model: the query returns one row per EventStatus; status 3 goes to
        /// data[1] and every other status is summed into data[3]. Any exception sets data to null,
        /// so GetData writes no row for this model.
        /// </summary>
        private void getModelData1(int modelIndex)
        {
            try
            {
                // Only the calendar day of FromDate and ToDate is used: events from midnight of
                // FromDate up to, but not including, midnight of ToDate.
                sqlcmd = "select EventStatus,count(*) as NN from ModelEvents with(nolock) where [PendingTimeStamp] >='"+ FromDate.ToString("yyyy/MM/dd 00:00:00") + "' and " +
                     " [PendingTimeStamp] <' "+ ToDate.ToString("yyyy/MM/dd 00:00:00") + "'"+
                     " group By EventStatus";
                getOpenConnection(modelsList[modelIndex]);
                getDataReader();
                while (dr.Read())
                {
                    if ( (Int32)dr["EventStatus"]==3)
                    {
                        data[1] = (Int32)dr["NN"];
                    }
                    else
                    {
                        // Summed because the grouped query returns a separate row for each other
                        // status. Example: status 1 with 20 and status 4 with 50 give data[3] =
                        // 70.
                        data[3] = data[3] + (Int32)dr["NN"];
                    }
                }
                // Example: 30 events with status 3 and 70 others give a total of 100.
                data[0] = data[1] + data[3];
                dr.Close();
            }
            catch (Exception Ex)
            {
                owner.myLogManager.AddLine2LogFile(Ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
                data = null;
            }
            finally
            {
                // Closes the per-model connection on success and failure alike; the next model
                // opens its own.
                if (con != null)
                    con.Close();
            }
        }
        /// <summary>
        /// Connects with SQL authentication using the DB manager's credentials and a 900-second
        /// connect timeout. Errors are only logged here; getModelData1 meets them when the reader
        /// cannot be read.
        /// </summary>
        private void getOpenConnection(string modelName)
        {
            try
            {
                connStr = "Server = " + owner.ServerName.Trim();
                connStr = connStr + "; " + "Initial Catalog =" + modelName.Trim();
                connStr = connStr + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900";

                con = new SqlConnection(connStr);
                con.Open();
            }
            catch (Exception Ex)
            {
                owner.myLogManager.AddLine2LogFile(Ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
        private void getDataReader()
        {
            try
            {
                com = new SqlCommand(sqlcmd, con);
                dr = com.ExecuteReader();
            }
            catch (Exception Ex)
            {
                owner.myLogManager.AddLine2LogFile(Ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
        private void writeDataToResults(string modelName)
        {
            try
            {
                // Ratios stay 0 when the total is 0, so a model with no events shows 0.0% rather
                // than the NaN a zero division would give.
                if (data[0] >0)
                {
                    data[2] = data[1] / data[0];
                    data[4] = data[3] / data[0];
                }
                // The % format multiplies by 100: with 30 of 100 events, 0.3 prints as 30.0%, and
                // 0.125 prints as 12.5%.
                Results.Rows.Add(new object[] { modelName,
                                                data[0].ToString("####0"), // Total 
                                                data[1].ToString("####0"),
                                                data[2].ToString("#0.0#%"),
                                                data[3].ToString("####0"),
                                                data[4].ToString("#0.0#%")
                                                });
            }
            catch (Exception Ex)
            {
                owner.myLogManager.AddLine2LogFile(Ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
    }
}
