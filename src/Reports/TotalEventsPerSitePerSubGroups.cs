/*
 * Counts events per model database, split by EventGroupClassification, into a DataTable with one
 * row per model and a final Totals row. Callers register models with AddModel and set FromDate and
 * ToDate before calling GetData4Report7. That call creates the Site, TOTAL EVEVNTS and group 0 to
 * 18 columns. For each model it opens a connection to the database named after the model, runs a
 * grouped count limited by the dates and writes the counts into the model's row. A model whose
 * connection or query fails gets no row. calcPercentages then fills the Totals row with each
 * group's sum and its share of all events.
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
    public class TotalEventsPerSitePerSubGroups
    {
        Program owner;
        public DataTable Results;
        /// <summary>
        /// FromDate and ToDate are sent as DateTime2 parameters, and both bounds are inclusive.
        /// </summary>
        public DateTime FromDate, ToDate;
        public bool PerMonth, FilterFromDate, FilterToDate;

        private string connStr;
        private SqlDataReader dr;
        private SqlConnection con;
        private SqlCommand com;
        private string sqlcmd;
        private string[] modelsList = new string[1];

        public TotalEventsPerSitePerSubGroups(Program obj)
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
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
            }
        }

        private void getOpenConnection(string modelName)
        {
            try
            {
                connStr = "Server = " + owner.ServerName.Trim();
                connStr = connStr + "; Initial Catalog =" + modelName.Trim();
                connStr = connStr + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900";
                con = new SqlConnection(connStr);
                con.Open();
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
                // A null con tells addData to skip this model.
                con = null;
            }
        }

        public void GetData4Report7()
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
        {try 
            {
                Results.Columns.Add("Site");
                Results.Columns.Add("TOTAL EVEVNTS");
                // Group n is stored in column n + 2, so group 0 is column 2 and group 18 is column
                // 20. A group outside 0 to 18 throws when its cell is indexed, which ends reading
                // for that model.
                for (int ind = 0; ind <= 18; ind++)
                {
                    Results.Columns.Add(ind.ToString()); 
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
                        // Counts only events whose status is 4 to 7 inclusive and whose
                        // EventDetails is longer than 5 bytes.
                        sqlcmd = "select count(*) as NN, [EventGroupClassification] NNGroup from [ModelEvents] with(nolock) where ((EventStatus >= 4) and (EventStatus <= 7)) ";
                        sqlcmd = sqlcmd + " and PendingTimeStamp >= @fromDate";
                        sqlcmd = sqlcmd + " and PendingTimeStamp <= @toDate";
                        sqlcmd = sqlcmd + " and EventDetails is not null and DATALENGTH(EventDetails) > 5 ";
                        sqlcmd += " Group by [EventGroupClassification]";
                        getOpenConnection(modelsList[ind]);
                        if (con == null)
                        {
                            continue;
                        }
                        getDataReader();
                        if (dr == null)
                        {
                            continue;
                        }
                        writeDataToResults(modelsList[ind]);
                    }
                }
                
                // Added after every model row, so it is always the last row. calcPercentages
                // relies on this and excludes the last row from its sums.
                Results.Rows.Add(new Object[] { "Totals" });

                calcPercentages();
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
                com.Parameters.Add("@fromDate", SqlDbType.DateTime2).Value = FromDate;
                com.Parameters.Add("@toDate", SqlDbType.DateTime2).Value = ToDate;
                dr = com.ExecuteReader();
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
                dr = null;
                // Closes the connection because addData skips this model and never reaches the
                // close in writeDataToResults.
                con.Close();
            }
        }

        private void writeDataToResults(string modelName)
        {
            int groupNumber = 0 ;
            int totalPerGroup = 0 ;
            int rowIndex = -1;
            int columnIndex = -1;
            int modelTotal = 0;
            try
            {
                while (dr.Read())
                {
                    // Events with no classification are counted in group 0.
                    if (dr["NNGroup"] == System.DBNull.Value)
                    {
                        groupNumber = 0;
                    }
                    else
                    {
                        groupNumber = (int)dr["NNGroup"];
                    }
                    totalPerGroup = (int)dr["NN"];
                    modelTotal = modelTotal + totalPerGroup;

                    rowIndex = getRowIndex(modelName);
                    if (rowIndex == -1)
                    {
                        rowIndex = createRow(modelName);
                    }

                    columnIndex = groupNumber + 2;
                    int previous;
                    // A cell that has not been set reads as an empty string. TryParse then yields
                    // 0, so the first count for a group is stored as-is.
                    int.TryParse(Results.Rows[rowIndex][columnIndex].ToString(), out previous);
                    Results.Rows[rowIndex][columnIndex] = (previous + totalPerGroup).ToString();
                    
                }
                // A model with no matching events never gets a row, because its row is created
                // only when a result row is read.
                if (rowIndex != -1)
                {
                    Results.Rows[rowIndex][1] = modelTotal.ToString();
                }
                dr.Close();
                con.Close();
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
                dr.Close();
            }

        }

        private int getRowIndex(string modelname)
        {
            try
            {
                for (int ind = 0; ind < Results.Rows.Count; ind++)
                {
                    if (Results.Rows[ind][0].ToString().Equals(modelname))
                    {
                        return ind;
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

        private int createRow(string modelname)
        {
            try
            {
                Results.Rows.Add(new Object[] { modelname });
                return (Results.Rows.Count-1);
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
                return -1;
            }
        }

        private void calcPercentages()
        {
            int columnTotal = 0;
            int grandTotal = 0;
            double percentage = 0;
            int total = 0;
            try
            {
                // Column 1 is summed first and becomes grandTotal, the divisor for every group
                // column after it. When grandTotal is 0, the group cells of the Totals row stay
                // empty.
                for (int ind3 = 1; ind3 < Results.Columns.Count; ind3++)
                {
                    columnTotal = 0;
                    for (int ind = 0; ind < Results.Rows.Count - 1; ind++)
                    {
                        // Blank cells are skipped, so groups missing for a model add nothing.
                        if (Results.Rows[ind][ind3] != null && !Results.Rows[ind][ind3].ToString().Trim().Equals(""))
                        {
                            columnTotal = columnTotal + int.Parse(Results.Rows[ind][ind3].ToString());
                        }
                    }
                    if (ind3 == 1)
                    {
                        grandTotal = columnTotal;
                    }
                    else if(grandTotal > 0)
                    {
                        percentage = (double)columnTotal / (double)grandTotal;
                        // The "%" in the format multiplies by 100. For example, a group sum of 50
                        // out of 200 is written as "50(25%)".
                        Results.Rows[Results.Rows.Count-1][ind3] = columnTotal.ToString() + "(" + percentage.ToString("###.##%") + ")";
                    }

                }
                // Column 1 of the Totals row gets the plain sum of the model totals, without a
                // percentage.
                for (int ind2 = 0; ind2 < Results.Rows.Count - 1; ind2++) 
                {
                    total = total + int.Parse(Results.Rows[ind2][1].ToString());
                }
                Results.Rows[Results.Rows.Count - 1][1] = total.ToString();
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, "");
            }
        }
    }
}
