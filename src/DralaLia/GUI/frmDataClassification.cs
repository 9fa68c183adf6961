/*
 * Lets the user set UserTag and Status on ModelData rows in a time range, optionally narrowed by
 * free SQL condition text, with one value picked from the dropdown. Clicking classify calls
 * TagHistoricalData with both date pickers, the condition text and the dropdown index, which is
 * used for both tag and status. The UPDATE runs through the owning Program's DB manager on a
 * connection that is taken and then freed, and the affected row count is shown. For index 5 it may
 * also set LAST_MAINTENANCE_TIMESTAMP to the end date, after checkUpdateMaintenance allows it. OK
 * tells the caller which button ended the dialog.
 */
using System;
using System.Data.SqlClient;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using DetectorThinClient;

namespace DralaLia.GUI
{
    public partial class frmDataClassification : Form
    {
        /// <summary>
        /// If setup throws, the message goes to the console and the form is still returned,
        /// possibly with owner and ModelName unset.
        /// </summary>
        public frmDataClassification(Program obj, string modelname, int model_index)
        {
            try
            {
                InitializeComponent();
                initToolTipText();
                owner = obj;
                ModelName = modelname;
                ModelIndex = model_index;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void initToolTipText()
        {
            toolTip1.IsBalloon = true;
            toolTip1.ShowAlways = true;
            toolTip1.SetToolTip(btnClassify, "Classify records for the given rang.");
            toolTip1.SetToolTip(btnCancel, "Exit.");
        }

        private void btnClassify_Click(object sender, EventArgs e)
        {
            // OK is set before the update runs, so the caller sees true even when the failure
            // message is shown.
            OK = true;
            VarsList = 0;
            // The selected index feeds both UserTag and Status, so they always match; with no
            // selection both are -1.
            if (!TagHistoricalData(dtTagFromDate.Value, dtTagToDate.Value, txtSQLCondition.Text, cmbTagValue.SelectedIndex, cmbTagValue.SelectedIndex, ModelName))
            {

                MessageBox.Show("Update failed !");
            }
            // Closes the form, whereas cancel only hides it.
            this.Close();
        }

        public bool TagHistoricalData(DateTime fromdate, DateTime todate, string sqlcondition, int usertag, int status, string modelname)
        {
            string strSQL = "";
            int n = 0;

            try
            {
                // Spans of more than 7 days return false, which shows the failure message. For
                // example, 1 Jan 00:00 to 8 Jan 00:00 is exactly 7.0 days and is accepted, but one
                // second more is rejected.
                if (todate.Subtract(fromdate).TotalDays <= 7)
                {   // do only if period is at most 7 days. 
                    strSQL = "Update ModelData set UserTag = '" + usertag.ToString();
                    strSQL = strSQL + "', Status = " + status.ToString();
                    // Both bounds are inclusive, and the invariant culture keeps the date
                    // separators in the literal as slashes.
                    strSQL = strSQL + " where TimeStamp >='" + fromdate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    strSQL = strSQL + " and TimeStamp <='" + todate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

                    // Appended only when the text is non-empty and the Condition box is checked;
                    // the text is joined with "and" as typed.
                    if (!sqlcondition.Equals("") && this.cbCondition.Checked)
                    {
                        strSQL = strSQL + " and " + sqlcondition;        // append the sql condition 
                    }

                    int db_i = owner.myDBManager.GetFreeDBConn("taghistoryredords" + modelname, modelname);
                    // n is filled by reference with the number of affected rows and is reused by
                    // the maintenance update below.
                    owner.myDBManager.ExeCmd(strSQL, db_i, ref n);
                    MessageBox.Show("Update Was Done Successfully. " + n.ToString() + " were affected.");
                    owner.myDBManager.FreeDBConn(db_i);

                    // Index 5 is "5 - MAINTENANCE" in the dropdown.
                    if (status == 5)             // if this is maintenance classification, then update ModelParameters accordingly.
                    {
                        strSQL = "Update ModelParameters set ParameterValue = '" + todate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) +
                                 "' where ParameterDescription like 'LAST_MAINTENANCE_TIMESTAMP'";
                        // The stored maintenance date only moves forward to todate, or gets
                        // replaced when it is missing or unreadable.
                        if (checkUpdateMaintenance(todate))
                        {
                            db_i = owner.myDBManager.GetFreeDBConn("maintenancedatechange_" + modelname, modelname);
                            if (owner.myDBManager.ExeCmd(strSQL, db_i, ref n) == true)
                            {
                                MessageBox.Show("MAINTENANCE date Updated!");
                            }
                            else
                            {
                                MessageBox.Show("MAINTENANCE date update failed...");
                            }
                            owner.myDBManager.FreeDBConn(db_i);
                        }
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any exception is logged at level 4 and turns into false, which the click handler
                // reports as a failed update.
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Returns true when the stored value is absent, null or unparseable, or earlier than
        /// newdate. Returns false when it is equal or later, or on an exception. Only the first row
        /// read decides the result.
        /// </summary>
        public bool checkUpdateMaintenance(DateTime newdate)
        {
            try
            {
                string strSQL;
                int db_i;
                strSQL = "select ParameterValue from ModelParameters where ParameterDescription like 'LAST_MAINTENANCE_TIMESTAMP'";
                SqlDataReader dar = null;
                db_i = owner.myDBManager.GetFreeDBConn("checkMaintenanceDate_" + this.ModelName, ModelName);
                try
                {
                if (owner.myDBManager.GetDataReader(strSQL, db_i, ref dar))
                {
                    if (dar.HasRows == true)
                    {
                        while (dar.Read())
                        {
                            DateTime d;
                            // DBNull converts to an empty string, which fails TryParse, so null
                            // values take the else branch and return true.
                            if (DateTime.TryParse(dar["ParameterValue"].ToString(), out d) && dar["ParameterValue"] != DBNull.Value)
                                if (Convert.ToDateTime(dar["ParameterValue"].ToString()) < newdate)
                                {
                                    return true;
                                }
                                else
                                    return false;
                            else
                                return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                }
                finally
                {
                    // Runs on every exit, including the early returns inside the loop, so the
                    // reader is closed and the connection freed.
                    if (dar != null)
                    {
                        dar.Close();
                    }
                    owner.myDBManager.FreeDBConn(db_i);
                }
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
            // Reached when GetDataReader reports failure, or when rows are reported but none can
            // be read.
            return true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Hides rather than closes, so the caller can still read OK afterwards.
            OK = false;
            this.Hide();
        }

        public bool OK;
        public int VarsList;
        public CheckBox cbIgrnorExistingStatus;
        public DateTimePicker dtTagToDate;
        public DateTimePicker dtTagFromDate;
        private Button btnClassify;
        private Label label3;
        public ComboBox cmbTagValue;
        public TextBox txtSQLCondition;
        public CheckBox cbFromData;
        public CheckBox cbToTimeStamp;
        public CheckBox cbCondition;

        private int ModelIndex;
        private string ModelName;
        private Program owner;
        private ToolTip toolTip1 = new ToolTip();
        private Button btnCancel;

    }
}
