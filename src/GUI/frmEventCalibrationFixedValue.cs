/*
 * Dialog that sweeps a range of delay times over one model variable's historical values and, for
 * each delay, counts how many runs of an unchanged value lasted at least that many minutes. The
 * Run button loads the variable's rows between the two dates into a table, fills the result grid
 * with one row per delay time and writes each counted run to a CSV file. The Update button passes
 * the delay time of the selected result row back to the owning alert-policy form. Exit hides the
 * form after clearing that form's update flag. The title, the data query and the variable lookup
 * all read lblKey.Text, and database access goes through numbered connection handles that are
 * freed after use.
 */
using ChartDirector;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using static DetectorThinClient.Definitions;

namespace DetectorThinClient.GUI
{
    public partial class frmEventCalibrationFixedValue : Form
    {
        /// <summary>
        /// Balloon tooltips for the three bottom buttons, set up in initToolTipText.
        /// </summary>
        private ToolTip toolTip1 = new ToolTip();
        private Program owner;
        /// <summary>
        /// The alert-policy form that opened this dialog; its IfToUpdateCaliberation flag and
        /// UpdateCaliberationFileds method are how a choice made here reaches it.
        /// </summary>
        private frmAlertPolicy Policy_Owner;
        public string EventCalibrationString;
        /// <summary>
        /// Low and high statistical limits, read from the first two rows of the parameter grid
        /// whenever a cell there changes; both stay -1 until that happens.
        /// </summary>
        public double highstatlim = -1;
        public double lowstatlim = -1;
        public AlarmType AlertTYpe;
        public string[,] parameters;
        /// <summary>
        /// Counts of matching events per EventStatus value, filled by getHistoricalEvents; with 8
        /// slots the status used as index must be 0 to 7.
        /// </summary>
        private int[] eventsTypeCount = new int[8];
        /// <summary>
        /// One entry per matching event, formatted as "status|trigger value|minutes to trigger".
        /// </summary>
        private List<string> events = new List<string>();
        private string Key;
        private int limits_interval;
        private int Max_Perc;
        private string ModelName;
        /// <summary>
        /// Index into owner.myDataRepository.Models, used to find the variable whose name equals
        /// the key.
        /// </summary>
        private int ModelIndex;
        public int _chosen_precentage;
        /// <summary>
        /// Delay time read from the selected result row when the Update button is pressed.
        /// </summary>
        public int _chosen_delay_time;

        /// <summary>
        /// obj gives access to the database, log and data-repository managers; name is used in the
        /// title and when asking for a connection; index selects the model.
        /// </summary>
        public frmEventCalibrationFixedValue(Program obj, string name,int index, frmAlertPolicy frmp)
        {
            InitializeComponent();
            owner = obj;
            ModelName = name;
            Policy_Owner = frmp;
            ModelIndex = index;
            initToolTipText();
            
            initTFTable();


        }

        private void frmEventCalibration_Load(object sender, EventArgs e)
        {

            // DelayTime has no Minimum in the designer, so 0 is allowed; this replaces the
            // designer value of 1 so the sweep starts at zero minutes.
            DelayTime.Value = 0;
            this.Text = ModelName + " (" + this.lblKey.Text + ") Detector Calibration Assistance";

            // The default query window is the 365 days ending now.
            dtEndDate.Value = DateTime.Now;
            dtStartDate.Value = DateTime.Now.AddDays(-365);

            Key = this.lblKey.Text;
            

        }

        private void initTFTable()
        {
           
        }
        private void initToolTipText()
        {
            toolTip1.IsBalloon = true;
            toolTip1.ShowAlways = true;
            toolTip1.SetToolTip(this.btnRunCalibration, "Run calibration.");
            toolTip1.SetToolTip(this.btnUpdateDetector, "Update detector setting.");
            toolTip1.SetToolTip(this.btnExit, "Exit (without save !).");
           
        }

        public void setParameters(string[,] parameters)
        {
            try
            {
                // Length of a two-dimensional array counts every cell, so halving it gives the row
                // count only for a two-column array; for example a 3x2 array has Length 6 and
                // gives 3 rows.
                int nRows = parameters.Length / 2;
                dgParameters.Rows.Clear();
                for (int i = 0; i < nRows; i++)
                {
                    dgParameters.Rows.Add(new object[] { parameters[i, 0], parameters[i, 1] });
                    // The Current value column is read-only in the designer; unlocking each cell
                    // lets the user edit it, which raises CellValueChanged and updates the limits.
                    dgParameters.Rows[i].Cells[1].ReadOnly = false;
                }
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)Program.Message.ERROR, System.Threading.Thread.CurrentThread.Name);
            }


        }

        private void btnHide_Click(object sender, EventArgs e)
        {
            // Clearing the flag tells the policy form nothing was chosen; hiding instead of
            // closing keeps the instance and its grid for later reuse.
            Policy_Owner.IfToUpdateCaliberation = false;
           this.Hide();
        }

        private void btnRunCalibration_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                getHistoricalData();
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)Program.Message.ERROR, System.Threading.Thread.CurrentThread.Name);
            }


        }

        public void getHistoricalData()
        {
            String get_View = "";
            int reader = -1;
            SqlDataReader st = null;
            double trigger_value,current_val;
            DataTable dt = new DataTable();
            string[] row;
            TimeSpan elapsedtime = TimeSpan.Zero;
            int interval, interval_max, delaytime_interval;
            DateTime tm;
            string s = "";
            double old_value = 0;
            bool if_start = false;
            // CSV header; each run that reaches the delay time appends one line to this text,
            // which is written to disk after the sweep.
            string csv= "delay time,start time, end time,duration\n";
            frmProgressIndicator_withcancel frm = new frmProgressIndicator_withcancel();

            try
            {
                CaliberationGrid.Columns.Clear();
                CaliberationGrid.Rows.Clear();
                this.Text = ModelName + " (" + this.lblKey.Text + ") Detector Calibration Assistance";
                Cursor.Current = Cursors.WaitCursor;
               
                // The three spinners define the sweep in minutes: first delay, last delay and
                // step.
                interval = Convert.ToInt32(DelayTime.Value);
                interval_max = Convert.ToInt32(delaytimemax.Value);

                delaytime_interval = Convert.ToInt32(delaytimeinterval.Value);
                 // Doubling "]" escapes the key inside the square-bracket column name, and
                 // invariant-culture formatting keeps the date text independent of the machine's
                 // regional settings.
                 get_View = "Select TimeStamp,[" + lblKey.Text.Replace("]", "]]") + "] from ModelData where TimeStamp >='" + dtStartDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and TimeStamp <='" + dtEndDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";


                // Ascending order is required: run detection compares each row with the one before
                // it and measures durations forward in time.
                get_View += " order by TimeStamp asc ";

                // A handle of -1 means no connection was obtained; otherwise the finally block
                // frees the handle.
                reader = owner.myDBManager.GetFreeDBConn("getHistoricalDataforcaliberation_fixedvalue", ModelName);
                if (reader == -1)
                {
                    MessageBox.Show("Unable to open database");
                    // Returning here still runs the finally block but skips writing the CSV.
                    return;
                }




                if (owner.myDBManager.GetDataReader(get_View, reader, ref st) == true)
                {
                    if (st.HasRows)
                    {
                        CaliberationGrid.Columns.Clear();
                        CaliberationGrid.Rows.Clear();
                        CaliberationGrid.Columns.Add("Delay Time", "Delay Time");
                        CaliberationGrid.Columns.Add("Alerts", "Alerts");


                        // Loading into a DataTable lets the same rows be scanned once for every
                        // delay time.
                        dt.Load(st);
                        // Seeding old_value with the first row's value makes row 0 equal to it, so
                        // the first sweep opens a run at row 0.
                        old_value = Convert.ToDouble(dt.Rows[0].Field<double>(1));
                        tm = Convert.ToDateTime(dt.Rows[0].Field<DateTime>(0));

                        // The sweep runs only when some variable of the model has the key's name,
                        // compared case-insensitively; the break after the sweep keeps it to one
                        // run even if several names match.
                        for (int i = 0; i < owner.myDataRepository.Models[ModelIndex].Variables.Length; i++)
                        {
                            if (owner.myDataRepository.Models[ModelIndex].Variables[i].Name != null)
                            {

                                if (owner.myDataRepository.Models[ModelIndex].Variables[i].Name.ToLower().Equals(lblKey.Text.ToLower()))
                                {

                                    frm.SetProgressBarLimits(0, interval_max);
                                    frm.Show();
                                    // Together with the extra step at the end of the body, j takes
                                    // the values interval, interval + step, and so on up to
                                    // interval_max; for 0, 120 and 15 that is 0, 15, ..., 120,
                                    // nine grid rows.
                                    for (int j = interval; j <= interval_max; j += 1)
                                    {
                                        frm.SetProgressBarValue(j, "Delay Time: " + j + "/" + interval_max);
                                        frm.bw.ReportProgress(j);
                                        trigger_value = 0;
                                        // On cancel the method returns before the CSV is written;
                                        // the finally block still closes the reader and frees the
                                        // connection.
                                        if (frm.bw.CancellationPending == true)
                                        {
                                            System.Threading.Thread.Sleep(1000);

                                            frm.Dispose();
                                            return;
                                        }


                                        // Run state is reset for each delay time, but old_value is
                                        // not, so later sweeps first compare row 0 with the last
                                        // value of the previous sweep.
                                        elapsedtime = TimeSpan.Zero;
                                        if_start = false;

                                        // Example with values 5, 5, 5, 7 at minutes 0, 10, 20, 30
                                        // and j = 15: row 0 opens a run at minute 0, rows 1 and 2
                                        // raise elapsed to 20, row 3 differs and 20 >= 15 counts
                                        // one run. A run still open when the rows end is never
                                        // counted.
                                        for (int r = 0; r < dt.Rows.Count; r++)
                                        {
                                            current_val = Convert.ToDouble(dt.Rows[r].Field<double>(1));
                                            if (current_val == old_value)
                                            {

                                                // A run starts at the row before the first row that
                                                // matches the previous value. Its start time and the delay time
                                                // go into s, and the end time and duration are added
                                                // when the run closes.
                                                if (if_start == false)
                                                {
                                                    tm = Convert.ToDateTime(dt.Rows[Math.Max(r - 1, 0)].Field<DateTime>(0));
                                                    s = j + "," + tm+",";
                                                    elapsedtime = TimeSpan.Zero;
                                                    if_start = true;
                                                }
                                                else
                                                {
                                                // Duration is measured up to the last row that still
                                                // holds the value, not to the row where it changes.
                                                elapsedtime = Convert.ToDateTime(dt.Rows[r][0]) - tm;
                                                }
                                               

                                            }
                                            else
                                            {
                                                // A changed value closes any open run and becomes
                                                // the new value to compare against.
                                                old_value = current_val;
                                                if (if_start == true)
                                                {
                                                    if (elapsedtime.TotalMinutes >= j)
                                                    {

                                                        trigger_value++;
                                                        // tm still holds the run's start time here, so the
                                                        // line gets that time again followed by the duration
                                                        // in minutes.
                                                        s = s + tm + "," + elapsedtime.TotalMinutes.ToString() + "\n";
                                                        csv = csv + s;
                                                    }
                                                }
                                                if_start = false;
                                                elapsedtime = TimeSpan.Zero;
                                                tm = Convert.ToDateTime(dt.Rows[r].Field<DateTime>(0));
                                            }



                                        }
                                        // One grid row per delay time: the delay and how many runs
                                        // lasted at least that many minutes.
                                        row = new String[2];
                                        row[0] = j.ToString();
                                        row[1] = trigger_value.ToString();
                                        CaliberationGrid.Rows.Add(row);

                                        // Subtracting one offsets the loop's own increment, so the
                                        // effective step is delaytime_interval; its designer
                                        // minimum of 1 keeps the step positive.
                                        j += delaytime_interval - 1;
                                    }

                                    frm.Dispose();
                                    break;
                                }
                            }


                        }
                    }
                    
                }
                // The file is overwritten on each completed call, and it is written even when the
                // query returned no rows, in which case it holds only the header.
                using (StreamWriter outputFile = new StreamWriter("C:\\temp\\Caliberation_Results.csv", false))
                {
                    outputFile.WriteLine(csv);
                }
                Cursor.Current = Cursors.Default;


            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)Program.Message.ERROR, System.Threading.Thread.CurrentThread.Name);

            }
            finally
            {
                if (st != null)
                    st.Close();
                if (reader != -1)
                    owner.myDBManager.FreeDBConn(reader);
            }
           
        }

        /// <summary>
        /// Collects events with EventStatus 4 in the date window whose alarm matches this detector
        /// and key, recording for each the variable's value at trigger time and the minutes from
        /// start to trigger.
        /// </summary>
        private void getHistoricalEvents()
        {
            String get_View = "";
            int reader = -1;
            SqlDataReader st = null;
            Int32 totalAlerts = 0;
            XmlDocument myXmlDocument = new XmlDocument();
            string eventDetails = "";
            string tmpAlarmTypeKey="", tmpKey="";
            DateTime StartTmrStamp = default(DateTime), TrigTmrStamp = default(DateTime);

            double trigger_value;
            try
            {
                // The DATALENGTH filter skips rows whose details are too short to hold an alarm
                // document.
                get_View = "Select * from ModelEvents where Id >0 and EventStatus = 4  and (DATALENGTH(EventDetails) > 5) ";

                get_View = get_View + " and PendingTimeStamp >= '" + dtStartDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                get_View = get_View + " and PendingTimeStamp <= '" + dtEndDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                get_View += " order by PendingTimeStamp desc ";

                reader = owner.myDBManager.GetFreeDBConn("getHistoricalEvents");


                if (reader == -1)
                {
                    MessageBox.Show("Unable to open database");
                    return;
                }
                owner.myDBManager.GetDataReader(get_View, reader, ref st);
                // Both collections are replaced so each call reflects only this query.
                eventsTypeCount = new int[8];
                events = new List<string>();
                while (st.Read())
                {

                    if (st["EventStatus"] != DBNull.Value)
                    {
                        // The query keeps only EventStatus = 4, so this is 4 for every row read;
                        // it is also the index into eventsTypeCount.
                        totalAlerts = (int)st["EventStatus"];
                    }
                    else
                    {
                        totalAlerts = 0;
                    }

                    eventDetails = (string)st["EventDetails"];
                    myXmlDocument = new XmlDocument();
                    myXmlDocument.LoadXml(eventDetails);

                    
                    // Each Alarm element's children supply the type key, key and the start and
                    // trigger times; TryParse leaves the default DateTime when the text does not
                    // parse.
                    foreach (XmlNode models_node in myXmlDocument.SelectNodes("EventDetails/Alarm"))
                    {
                        foreach (XmlNode model_node in models_node.ChildNodes)
                        {
                            // AlarmTypeKey
                            if (model_node.Name.Equals("AlarmTypeKey"))
                            {
                                tmpAlarmTypeKey = model_node.InnerText;
                            }
                            if (model_node.Name.Equals("Key"))
                            {

                                tmpKey = model_node.InnerText;

                            }
                            if (model_node.Name.Equals("StartTimeStamp"))
                            {

                                DateTime.TryParse(model_node.InnerText,out StartTmrStamp);

                            }
                            if (model_node.Name.Equals("TriggerTimeStamp"))
                            {
                                DateTime.TryParse(model_node.InnerText, out TrigTmrStamp);


                            }
                            if (model_node.Name.Equals("Description"))
                            {
                               
                            }
                        }
                        // Only alarms for the detector shown in lblDetector and for this key
                        // count, and only while AlertTYpe is the statistical-limits type.
                        if (tmpAlarmTypeKey.Equals(this.lblDetector.Text) && tmpKey.Equals(lblKey.Text) && AlertTYpe == AlarmType.VAR_OUT_OF_STATSTICAL_LIMITS)
                        {
                            // getTriggerValue1 takes its own connection while this one still holds
                            // the reader, so two handles are in use at once.
                            trigger_value = getTriggerValue1(TrigTmrStamp);
                            TimeSpan elapsed_time = TrigTmrStamp - StartTmrStamp;
                            // Zero or negative durations are dropped, including the case where
                            // both timestamps failed to parse and share the default value.
                            if (elapsed_time.TotalMinutes >0)
                            {
                                events.Add( totalAlerts.ToString() + "|"+ trigger_value.ToString("0.000")+"|"+ elapsed_time.TotalMinutes.ToString());
                                eventsTypeCount[totalAlerts] += 1;
                            }
                        }
                    }
                }
                owner.myDBManager.FreeDBConn(reader);
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)Program.Message.ERROR, System.Threading.Thread.CurrentThread.Name);
                owner.myDBManager.FreeDBConn(reader);
            }

            
           
        }

        /// <summary>
        /// Returns the key column's value from the latest ModelData row at or before tDate; returns
        /// 0 when there is no connection, no reader, no row, a null value or an exception.
        /// </summary>
        private double getTriggerValue1(DateTime tDate)
        {
            double elavated_value = 0;
            String sql1 = "";
            int reader = -1;
            SqlDataReader st = null;
            double currenta;

            try
            {
                sql1 = "Select top 1 * from ModelData with(NoLock) where TimeStamp <='" + tDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' order by TimeStamp desc ";

                reader = owner.myDBManager.GetFreeDBConn("getTriggerValue1");

                if (reader == -1)
                {
                    MessageBox.Show("Unable to open database");
                    return 0;
                }

                owner.myDBManager.GetDataReader(sql1, reader, ref st);

                if (st == null)
                {
                    owner.myDBManager.FreeDBConn(reader);
                    return 0;
                }
                if (!(st.HasRows))
                {
                    owner.myDBManager.FreeDBConn(reader);
                    return 0;
                }

                st.Read();
              
                // Indexing by a name that is not a column throws, and the catch then returns 0.
                if (st[lblKey.Text] != DBNull.Value)
                {
                    // The direct cast needs a float column; any other type throws
                    // InvalidCastException and ends in the catch.
                    currenta = (Double)st[lblKey.Text];

                }
                else
                {
                    currenta = elavated_value;

                }

                owner.myDBManager.FreeDBConn(reader);

                return currenta;
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)Program.Message.ERROR, System.Threading.Thread.CurrentThread.Name);
                owner.myDBManager.FreeDBConn(reader);
                return 0;
            }


        }

        private void displayResults()
        {


        }

        private void btnUpdateDetector_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is sent back unless a non-empty cell of the result grid is current.
                if (this.CaliberationGrid.SelectedCells.Count == 0 || this.CaliberationGrid.CurrentCell.Value == null)
                {
                    System.Windows.Forms.MessageBox.Show("Select cell first");

                }
                else
                {
                    // The delay comes from column 0 of the current cell's row, so selecting either
                    // column of a result row chooses that row.
                    _chosen_delay_time = Convert.ToInt32(CaliberationGrid.Rows[CaliberationGrid.CurrentCell.RowIndex].Cells[0].Value);
                    // The flag and _chosen_delay_time are set before the policy form's method is
                    // called.
                    Policy_Owner.IfToUpdateCaliberation = true;
                    Policy_Owner.UpdateCaliberationFileds();
                    this.Hide();

                }

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)Program.Message.ERROR, System.Threading.Thread.CurrentThread.Name);
            }
        }
            private void dgParameters_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                    {
                        if (dgParameters.RowCount > 0)
                        {
                            lowstatlim = Convert.ToDouble(dgParameters.Rows[0].Cells[1].Value);
                            highstatlim = Convert.ToDouble(dgParameters.Rows[1].Cells[1].Value);
                    }
                    }

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)Program.Message.ERROR, System.Threading.Thread.CurrentThread.Name);
            }
        }
    }
}
