/*
 * Counts, for each model database, how many modeldata records fall inside the date window and how
 * long each one waited between TimeStamp and LastProcessTime. Records are sorted into three bands
 * (under 30 minutes, in between, over 60), each with its share of the total. GetData creates the
 * columns, then runs three count queries per model in a fixed order and writes one row from the
 * shared data array. Each query opens its own connection to the database named after the model,
 * and closing the reader closes that connection. The data array, connection, command and reader
 * are fields reused by every step.
 */
using System;
using System.Linq;
using System.Data;
using System.Reflection;
using System.Data.SqlClient;

namespace DetectorThinClient
{
    public class ProcessDelayTime
    {
        Program owner;
        public DataTable Results;
        public DateTime FromDate, ToDate;
        public bool PerMonth, FilterFromDate, FilterToDate;
        string connStr;
        SqlDataReader dr;
        SqlConnection con;
        SqlCommand com;
        string sqlcmd;

        string[] modelsList = new string[1];
        /// <summary>
        /// Slot 0 is the total, 1 is under 30 minutes, 3 is in between and 5 is over 60; slots 2, 4
        /// and 6 hold their shares of slot 0.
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
                // SqlConnectionStringBuilder renders the user name and password as quoted
                // key-value pairs; the server and catalog parts are concatenated as plain text.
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
                Results.Columns.Add("Total records");
                Results.Columns.Add("Time < 30 Minutes");
                Results.Columns.Add("% 30 ");
                Results.Columns.Add("30 < Time < 60 ");
                Results.Columns.Add("% 60");
                Results.Columns.Add("Time > 60 ");
                Results.Columns.Add("% >60");

                for (int i = 0; i < modelsList.Length; i++)
                {
                    // A fresh array for each model keeps counts and shares from the previous model
                    // from carrying over.
                    data = new double[8];
                    // The order matters because getModelData3 derives the middle band from slots 0
                    // and 1, which the first two calls must already have filled.
                    getModelData1( i);
                    getModelData2(i);
                    getModelData3( i);

                    writeDataToResults(modelsList[i]);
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

        private void getModelData1( int modelIndex)
        {
            try
            {
                sqlcmd = "select count(*) as NN from modeldata with(nolock) where timestamp >=@FromDate" +
                    " and TimeStamp<@ToDate";
                getOpenConnection(modelsList[modelIndex]);
                getDataReader();
                dr.Read();
                // count(*) comes back as a SQL int, so this cast to int matches the column type.
                data[0] = (int)dr["NN"];
                dr.Close();
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, "");
            }
        }

        private void getModelData2( int modelIndex)
        {
            try
            {
                // DateDiff with n counts minute boundaries crossed, not whole elapsed minutes, so
                // a wait from 10:29:59 to 10:30:00 counts as one minute.
                sqlcmd = "select count(*) as NN from modeldata with(nolock) where" +
                    " DateDiff(n, TimeStamp, LastProcessTime) < 30 " +
                    "and timestamp >=@FromDate" +
                    " and TimeStamp<@ToDate";
                getOpenConnection(modelsList[modelIndex]);
                getDataReader();
                dr.Read();
                data[1] = (int)dr["NN"];
                dr.Close();
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, "");
            }
        }

        private void getModelData3( int modelIndex)
        {
            try
            {
                sqlcmd = "select count(*) as NN from modeldata with(nolock) where " +
                    "DateDiff(n, TimeStamp, LastProcessTime) > 60 " +
                    "and timestamp >=@FromDate" +
                    " and TimeStamp<@ToDate";
                getOpenConnection(modelsList[modelIndex]);
                getDataReader();
                dr.Read();
                // The middle band is whatever is neither under 30 nor over 60. For example, with
                // 200 records in total, 150 under 30 and 10 over 60, slot 3 becomes 40.
                data[5] = (int)dr["NN"];
                data[3] = data[0] - data[1] - data[5];
                dr.Close();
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
                // Only the date part of each bound is sent, so the window starts at midnight of
                // FromDate and stops at midnight of ToDate, leaving the whole ToDate day out.
                com.Parameters.Add("@FromDate", SqlDbType.DateTime2).Value = FromDate.Date;
                com.Parameters.Add("@ToDate", SqlDbType.DateTime2).Value = ToDate.Date;
                // CloseConnection ties the connection to the reader, so the dr.Close call in each
                // query method also closes the connection opened for that query.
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
            try
            {
                // With no records the shares stay 0 and print as 0.0%, instead of becoming NaN
                // from a division by zero.
                if (data[0] > 0)
                {
                    // Continuing the example, 150/200, 40/200 and 10/200 give 0.75, 0.2 and 0.05;
                    // the percent format multiplies by 100 and prints 75.0%, 20.0% and 5.0%.
                    data[2] = data[1] / data[0];
                    data[4] = data[3] / data[0];
                    data[6] = data[5] / data[0];
                }
                // "####0" prints the counts as whole numbers with no group separators.
                Results.Rows.Add(new object[] { modelName,
                    data[0].ToString("####0"),
                    data[1].ToString("####0"),
                    data[2].ToString("#0.0#%"),
                    data[3].ToString("####0"),
                    data[4].ToString("#0.0#%"),
                    data[5].ToString("####0"),
                    data[6].ToString("#0.0#%")});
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
