/*
 * Shows the ModelData rows of one model in a grid, filtered and sorted by the check boxes, date
 * pickers and numeric boxes laid out in the designer. Each refresh goes through showMinitoredData.
 * It reads the DELAY_NO_DATA parameter over a pooled connection, gets a query from
 * buildsqlgetdatacmd built from the current control states, binds the resulting table to the grid,
 * and then formats, hides, freezes and colors columns. Load, Enter, the show button, two check-box
 * clicks and the 15-second timer all lead to that same refresh. Connections are borrowed by index
 * from owner.myDBManager and handed back with FreeDBConn.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using static DetectorThinClient.Definitions;
using System.Data.SqlClient;
using System.Globalization;
using DetectorThinClient.GUI;
using DralaLia.GUI;

namespace DetectorThinClient.GUI
{
    public partial class MonitoredData : UserControl
    {
        //############### memebers ########################

        Program owner;
        private System.DateTime LastRecordPresented;
        /// <summary>
        /// ModelName is passed to the DB manager to pick the model's connection. ModelIndex selects
        /// the model in owner.myDataRepository.Models, whose variable definitions supply the column
        /// formats.
        /// </summary>
        string ModelName;
        int ModelIndex;

        //############### constructors ########################

        public MonitoredData(Program obj, string _ModelName, int _index)
        {
            InitializeComponent();
            owner = obj;
            initToolTipText();
            // owner must be assigned before this call, because setupAccess reads
            // owner.myDataRepository.
            setupAccess();
            ModelName = _ModelName;
            ModelIndex = _index;
        }
        //##################################################################
        private void MonitoredData_Load(object sender, EventArgs e)
        {
            // Sets the default window to the last 24 hours. The pickers only take part in the
            // query when the From and To check boxes are checked, and both start unchecked.
            dtMinitoredToDate.Value = DateTime.Now;
            dtMinitoredFromDate.Value = DateTime.Now.AddDays(-1);
            showMinitoredData();
        }
        ToolTip toolTip1 = new ToolTip();
        private void initToolTipText()
        {
            // Force the ToolTip text to be displayed whether or not the form is active.
            toolTip1.IsBalloon = true;
            toolTip1.ShowAlways = true;

            // Set up the ToolTip text for the buttons.
            toolTip1.SetToolTip(this.btnShowMonitoredData, "Show monitored data.");
            toolTip1.SetToolTip(this.btnExport4Excel, "Export to Excel");
        }
        private void setupAccess()
        {
            int userLevel = -1;
            userLevel = owner.myDataRepository.UserLevel;
        }
        //################################################
        private void btnShowMonitoredData_Click(object sender, EventArgs e)
        {
            showMinitoredData();
        }
        private void btnTagHistoricalRecords_Click(object sender, EventArgs e)
        {
            TagHistoricalRecords();
        }
        private void btnExport4Excel_Click(object sender, EventArgs e)
        {
            Export4Excel();
        }
        //################################################
        private void showMinitoredData()
        {
            string strSQLCommand = "";
            SqlDataReader rowset = null;
            DataTable dt = new DataTable();
            string strFormat = "";
            int i;
            DateTime lastprocess, timestamp;
            string delayNoMsg = "";
            // These column positions assume that "Select *" returns ModelData columns in this
            // order: Id, TimeStamp, model timestamp, learning, validity, last update, and then the
            // variable values from index 6 on. Reordering the table's columns would break the
            // formatting, hiding and delay marking below.
            const int iColID = 0;
            const int iColTimeStamp = 1;
            const int iColModelTimeStamp = 2;
            const int iColLearning = 3;
            const int iColValidity = 4;
            const int iColLastUpdate = 5;
            const int iColValues = 6;
            int idx= -1;
                
            try
            {
                this.Cursor = Cursors.WaitCursor;
                //Get the value of DELAY_NO_DATA
                strSQLCommand = "select ParameterValue from ModelParameters with(nolock) " +
                   " where ParameterDescription = 'DELAY_NO_DATA'";
                
                //Get DB connection
                i = owner.myDBManager.GetFreeDBConn("GetParameter", ModelName);
                // A negative index means no connection is free. The cursor is reset before
                // returning so the control is not left showing the wait cursor.
                if (i < 0)
                {
                    MessageBox.Show("No free connections!");
                    this.Cursor = Cursors.Default;
                    return;
                }

                //Get Parameter DELAY_NO_DATA
                if (owner.myDBManager.GetDataReader(strSQLCommand, i, ref rowset))
                {
                    if ((rowset != null) && (rowset.HasRows))
                    {
                        while (rowset.Read())
                        {
                            // If several rows match, the last non-null value wins. The cast
                            // assumes a string column; any other type throws, and the catch at the
                            // end logs the error and restores the cursor.
                            if (rowset["ParameterValue"] != DBNull.Value)
                            {
                                delayNoMsg = (string)rowset["ParameterValue"];
                            }
                        }
                    }
                }
                owner.myDBManager.FreeDBConn(i);
                                
                //Implimntation of parameter
                int nTimeNullDataDelay;
                // A missing or non-numeric parameter falls back to 60 minutes. For example, "" or
                // "abc" gives 60, and "45" gives 45.
                if (!int.TryParse(delayNoMsg, out nTimeNullDataDelay))
                {
                    nTimeNullDataDelay = 60;
                }

                //Build the sql command according to the chosen filters
                strSQLCommand= buildsqlgetdatacmd();
                // A fresh DataTable is bound on every refresh, so all the column styling below has
                // to be applied again each time.
                owner.myDBManager.GetDataTable(strSQLCommand, ref dt, ModelName);
                dgMonitoredData.DataSource = dt;

                dgMonitoredData.Columns[iColTimeStamp].DefaultCellStyle.Format = "yyyy/MM/dd HH:mm";
                dgMonitoredData.Columns[iColModelTimeStamp].DefaultCellStyle.Format = "yyyy/MM/dd HH:mm";

                // For each column from index 2 on, the code looks for a model variable whose Name
                // equals the column name. If it finds one with a non-empty Format, that format is
                // applied. Columns with no match keep their current format.
                for (int n = iColModelTimeStamp; n < dgMonitoredData.ColumnCount; n++)
                {
                    dgMonitoredData.Columns[n].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    idx = -1;
                    for (int j = 0; j < owner.myDataRepository.Models[ModelIndex].Variables.Length; j++)
                    {
                        if ((owner.myDataRepository.Models[ModelIndex].Variables[j].Name == dgMonitoredData.Columns[n].Name)&&
                           (owner.myDataRepository.Models[ModelIndex].Variables[j].Name != null))
                        {
                            idx = j; 
                            break;
                        }
                    }
                    if (idx != -1)
                    {
                        strFormat = owner.myDataRepository.Models[ModelIndex].Variables[idx].Format;
                        if (strFormat != "")
                        {
                            dgMonitoredData.Columns[n].DefaultCellStyle.Format = strFormat;
                        }
                    }
                }

                // When unchecked, columns 2 to 5 are hidden. When checked, only columns 2, 3 and 5
                // are set visible explicitly, and the validity column at index 4 is not touched.
                if (!cbShowMonitorFields.Checked)
                {
                    for (int l = iColModelTimeStamp; l < 6; l++)
                    {
                        dgMonitoredData.Columns[l].Visible = false;
                    }
                }
                else
                {
                    dgMonitoredData.Columns[iColModelTimeStamp].Visible = true;
                    dgMonitoredData.Columns[iColLearning].Visible = true;
                    dgMonitoredData.Columns[iColLastUpdate].Visible = true;
                }
                
                // Freezing Id and TimeStamp keeps them on screen while the user scrolls sideways
                // through the value columns.
                dgMonitoredData.Columns[iColID].Frozen = true;
                dgMonitoredData.Columns[iColTimeStamp].Frozen = true;

                //Mark the records that were processed with delay
                for (int k=0;k<dgMonitoredData.Rows.Count;k++)
                {
                    // Marks a row's TimeStamp cell red when column 2 lies more than
                    // nTimeNullDataDelay minutes after it. For example, 10:00 against 11:15 is 75
                    // minutes, which is over 60, so the cell turns red; 10:00 against 11:00 is
                    // exactly 60 and is not marked. A DBNull cell converts to an empty string,
                    // fails TryParse, and leaves the row unmarked.
                    if (DateTime.TryParse(dgMonitoredData[iColTimeStamp, k].Value.ToString(), out timestamp) &&
                           DateTime.TryParse(dgMonitoredData[iColModelTimeStamp, k].Value.ToString(), out lastprocess))
                    {
                        TimeSpan diff = lastprocess - timestamp;
                        if (diff.TotalMinutes > nTimeNullDataDelay)
                        {
                            dgMonitoredData[iColTimeStamp, k].Style.ForeColor = Color.Red;
                        }
                    }
                }
                // Columns from index 6 on that got no variable format above show "0.00".
                for (int m = 0; m < dgMonitoredData.ColumnCount; m++)
                {
                    dgMonitoredData.Columns[m].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    if(m >= iColValues && string.IsNullOrEmpty(dgMonitoredData.Columns[m].DefaultCellStyle.Format))
                    {
                        dgMonitoredData.Columns[m].DefaultCellStyle.Format = "0.00";
                    }
                }
                
                // The cursor is restored here on success and in the catch block on failure.
                this.Cursor = Cursors.Default;
            }

            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                this.Cursor = Cursors.Default;
            }
        }
        //--------------------------------------------------------------------------------------
        private string buildsqlgetdatacmd()
        {
            string strSQLCommand = "";
            try
            {
                //Set the command 
                if ((!cbMaxRecords4Display.Checked) && (!cbFollowProcessOnLine.Checked))
                {
                    // A Top clause is added when either the max-records box or follow-online is
                    // checked, so follow mode is always limited. For example, a value of 120 gives
                    // "Select Top 120 * from ModelData".
                    strSQLCommand = "Select * from ModelData ";
                }
                else
                {
                    strSQLCommand = "Select Top " + Maxrecord4Display.Value.ToString() + " * from ModelData ";
                }

                // "Id >0" serves as a base condition, so every later filter can simply be appended
                // with " and ...".
                strSQLCommand += " with(nolock) where Id >0 ";

                //Check  period filters
                if (!cbFollowProcessOnLine.Checked)
                {

                    //Dates filter
                    if (cbFromDateMonitorFilter.Checked)
                    {
                        // Dates are written with the invariant culture in a fixed "yyyy/MM/dd
                        // HH:mm:ss" pattern, so the user's regional settings do not change the
                        // separators sent to SQL.
                        strSQLCommand += " and TimeStamp >='" + dtMinitoredFromDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    }
                    if (cbToDateMonitoredData.Checked)
                    {
                        strSQLCommand += " and TimeStamp <='" + dtMinitoredToDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    }

                }
                else
                {
                    // In follow-online mode the date pickers are ignored. The upper bound is
                    // owner.LastRecordScannedTimeStamp, so together with Top N and the default
                    // descending order the grid shows the latest N rows up to that point.
                    strSQLCommand += " and TimeStamp <='" + owner.LastRecordScannedTimeStamp.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                }

                if (cbDisplayRecordsWithDelay.Checked)
                {
                    // Keeps rows where LastProcessTime is more than the chosen number of minutes
                    // (1 to 1440, default 30) after TimeStamp. This filters by column name in SQL,
                    // while the red marking in showMinitoredData uses grid column 2 and the
                    // DELAY_NO_DATA threshold.
                    strSQLCommand += " and datediff(mi,TimeStamp,LastProcessTime) > " + nudDelayMinuts.Value.ToString();
                }
                if (cbFilterOnlyNonLearning.Checked)
                {
                    // Keeps only rows whose Status is above zero.
                    strSQLCommand += " and Status >0 ";
                }

                //Check sorting filter
                if (!cbDisplayReverseOrder.Checked)
                {
                    strSQLCommand += " order by TimeStamp asc";
                }
                else
                {
                    // Reverse order starts checked, so newest rows appear first by default.
                    strSQLCommand += " order by TimeStamp desc";
                }
                return strSQLCommand;
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                // On an exception, an empty string is returned and the callers pass it to
                // GetDataTable as it is.
                return "";
            }
        }
        //-------------------------------------------------------------------------
        // The tag criteria are set by the user in the data classification form.
        // Start date and end date must be set, and the period may not exceed 7 days.
        private void TagHistoricalRecords()
        {
            DateTime fromDatenTimeStamp = new DateTime();
            DateTime toDatenTimeStamp = new DateTime();

            try
            {
                frmDataClassification f = new frmDataClassification(owner, ModelName, ModelIndex);
                f.ShowDialog();
                if (f.OK)
                {
                    if (f.cbFromData.Checked)
                    {
                        // Both dates must be checked. Otherwise a message is shown and the method
                        // returns without tagging.
                        fromDatenTimeStamp = f.dtTagFromDate.Value;
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Start date must be checked and set");
                        return;
                    }
                    if (f.cbToTimeStamp.Checked)
                    {
                        toDatenTimeStamp = f.dtTagToDate.Value;
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("End date must be checked and set");
                        return;
                    }
                    if (f.cbCondition.Checked)
                    {
                        string strSQLCondition = f.txtSQLCondition.Text;
                    }
                    TimeSpan diff = toDatenTimeStamp - fromDatenTimeStamp;
                    // The span is checked in fractional days. For example, from the 1st at 00:00
                    // to the 8th at 00:00 is exactly 7 and is accepted, while to the 8th at 00:01
                    // is just over 7 and is rejected.
                    if (diff.TotalDays > 7)
                    {
                        System.Windows.Forms.MessageBox.Show("Maximum period for set is 7 days.");
                        return;
                    }
                    //Bring info to form
                    int arrParameters = f.VarsList;

                    this.Cursor = Cursors.WaitCursor;
                    this.Cursor = Cursors.Default;
                }
                f.Dispose();

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private void Export4Excel()
        {
            DataTable dt = new DataTable();
            string strSQLCommand = "";

            try
            {
                //Build the sql command according to the chosen filters
                strSQLCommand = buildsqlgetdatacmd();
                // Runs the same filtered query used for display. The CSV is then written from the
                // table currently bound to the grid, with an empty string as the second argument.
                owner.myDBManager.GetDataTable(strSQLCommand, ref dt, ModelName);

                owner.myGenerslLib.Export2CSV((DataTable)dgMonitoredData.DataSource,"");
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        //-----------------------------------------------
        private void cbDisplayReverseOrder_Click(object sender, EventArgs e)
        {
            // Only the Reverse Order and Show monitor fields boxes refresh the grid on click. The
            // other filter controls take effect at the next refresh.
            showMinitoredData();
        }
        //---------------------------------------------------
        private void cbShowDataFieldsOnly_Click(object sender, EventArgs e)
        {
            showMinitoredData();
        }

        private void MonitoredData_Enter(object sender, EventArgs e)
        {
            try
            {
                // Reloads the data every time the control receives focus, so switching back to
                // this page shows current rows.
                showMinitoredData();

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        private void btnDataClassification_Click(object sender, EventArgs e)
        {
            try
            {
                frmDataClassification f = new frmDataClassification(owner, ModelName, ModelIndex);
                // Opens the classification form modelessly. Each click creates a new, separate
                // instance.
                f.Show();
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        //------------------------------------------------------------------------------
        private void tmrUpdateData_Tick(object sender, EventArgs e)
        {
            // The timer is enabled in the designer with a 15000 ms interval and ticks all the
            // time. This check box only decides whether a tick triggers a refresh.
            if(update15.Checked)
                showMinitoredData();
        }
    }
}
