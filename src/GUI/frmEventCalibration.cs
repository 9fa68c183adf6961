/*
 * Sweeps alarm delay times and tolerance percentages over one variable's historical readings and
 * counts how many alarms each pair would have raised, so the user can pick limits for a detector.
 * The caller sets lblKey and lblDetector, can fill the limit grid through setParameters, and then
 * shows the form; Load sets the date window from those labels. Run calls getHistoricalData, which
 * reads ModelData into memory, fills CaliberationGrid with one row per delay and one column per
 * percentage, and writes each counted alarm to a CSV file. Update turns the selected cell into
 * delay, percentage and scaled limits, sets the policy form's update flag, calls its
 * UpdateCaliberationFileds and hides this form. lowstatlim and highstatlim are shared by the
 * sweep, the limit grid edits and the update step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using System.Globalization;

namespace DetectorThinClient.GUI
{
    public partial class frmEventCalibration : Form
    {

        /// <summary>
        /// Supplies myDBManager for connections and queries, myLogManager for error logging and
        /// myDataRepository for the model's variables and their statistical limits.
        /// </summary>
        Program owner;
        /// <summary>
        /// Policy form that receives the calibration result; its IfToUpdateCaliberation flag is set
        /// false on exit and true on update.
        /// </summary>
        frmAlertPolicy Policy_Owner;
        public string EventCalibrationString;
        /// <summary>
        /// Compared with VAR_OUT_OF_STATSTICAL_LIMITS in getHistoricalEvents; events of any other
        /// alarm type are ignored.
        /// </summary>
        public Definitions.AlarmType AlertTYpe;
        public string[,] parameters;
        private string Key;
        /// <summary>
        /// Step of the percentage sweep, read from precinterval at Load and again at every run.
        /// </summary>
        private int limits_interval;
        /// <summary>
        /// Upper bound of the percentage sweep, read from Maxperc; with 50 and a step of 5 the
        /// sweep covers 0, 5, …, 50.
        /// </summary>
        private int Max_Perc;
        /// <summary>
        /// Percentage parsed from the header of the selected grid column when the user presses
        /// Update.
        /// </summary>
        public int _chosen_precentage;
        public int _chosen_delay_time;
        /// <summary>
        /// -1 means "not set yet"; getHistoricalData then loads the model variable's
        /// StatisticsHigh, while edits in dgParameters and the Update button overwrite it.
        /// </summary>
        public double highstatlim = -1;
        public double lowstatlim = -1;
        private string ModelName;
        private int ModelIndex;
        /// <summary>
        /// Counts matching events per EventStatus value, which is used as the index, so a status of
        /// 8 or more would go past the end.
        /// </summary>
        int[] eventsTypeCount = new int[8];

        List<string> events = new List<string>();
        /// <summary>
        /// InitializeComponent must run first because initToolTipText attaches tips to the buttons
        /// it creates.
        /// </summary>
        public frmEventCalibration(Program obj, string name, int index, frmAlertPolicy frmp)
        {
            InitializeComponent();
            owner = obj;
            ModelName = name;
            Policy_Owner = frmp;
            this.ModelIndex = index;
            initToolTipText();
            initTFTable();

        }

        /// <summary>
        /// Runs when the form first loads, so lblKey must already hold the variable name by then
        /// for the title and Key to be right.
        /// </summary>
        private void frmEventCalibration_Load(object sender, EventArgs e)
        {
            // Overrides the designer's starting value of 1, so by default the delay sweep begins
            // at 0 minutes.
            DelayTime.Value = 0;
            this.Text = ModelName + " (" + this.lblKey.Text + ") Detector Calibration Assistance";
            this.dtEndDate.Value = System.DateTime.Now;
            // The default window is the last 365 days up to the moment the form loads.
            this.dtStartDate.Value = System.DateTime.Now.AddDays(-365);
            this.Key = this.lblKey.Text;
            limits_interval = Convert.ToInt32(precinterval.Value);
            Max_Perc = Convert.ToInt32(Maxperc.Value);
        }

        private void initTFTable()
        {
        }

        /// <summary>
        /// Balloon tips shown even when the form is not the active window.
        /// </summary>
        private void initToolTipText()
        {

            toolTip1.IsBalloon = true;
            toolTip1.ShowAlways = true;

            toolTip1.SetToolTip(btnRunCalibration, "Run calibration.");
            toolTip1.SetToolTip(btnUpdateDetector, "Update detector setting.");
            toolTip1.SetToolTip(btnExit, "Exit (without save !).");
        }

        private void frmEventCalibration_Shown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fills the limit grid from an n×2 array of name/value pairs; the caller's row order
        /// matters because row 0 is read as the low limit and row 1 as the high limit.
        /// </summary>
        public void setParameters(string[,] parameters)
        {
            try
            {
                // Length counts every element, so halving it gives the row count: a 2×2 array has
                // Length 4 and gives 2 rows.
                int n = parameters.Length / 2;

                // Clearing first means a repeated call replaces the rows rather than adding to
                // them.
                dgParameters.Rows.Clear();
                for (int i = 0; i < n; i++)
                {
                    dgParameters.Rows.Add(parameters[i, 0], parameters[i, 1]);
                    // Makes the value cell editable although its column is declared read-only, so
                    // the user can change a limit and raise CellValueChanged.
                    dgParameters.Rows[i].Cells[1].ReadOnly = false;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Exit discards the result: the owner's update flag is cleared and the form is hidden
        /// rather than closed, so this instance and its values stay in memory.
        /// </summary>
        private void btnHide_Click(object sender, EventArgs e)
        {
            this.Policy_Owner.IfToUpdateCaliberation = false;
            this.Hide();
        }


        /// <summary>
        /// The sweep runs on the UI thread, so the wait cursor stays up until getHistoricalData
        /// returns.
        /// </summary>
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
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }

        }

        /// <summary>
        /// Pulls the key column for the date window, then for each delay and each percentage walks
        /// every reading in time order, tracking open alarms and counting those that lasted at
        /// least the delay.
        /// </summary>
        public void getHistoricalData()
        {
            string str = "";
            int Conn = -1;
            int n = 0;

            SqlDataReader myreader = null;
            double[] l1;
            double tempCalc;
            DataTable dtEvents = new DataTable();
            int[] Percentages;

            TimeSpan tsAlert = new TimeSpan(0);

            int maxDelay;
            int interval;
            int i, j;
            DateTime alrtStart = new DateTime();
            string KeyResults = "";
            bool alarm = false;
            // CSV header; each counted alarm appends one line to this text, and it is written to
            // disk at the end of a run that is not cancelled.
            string eventData = "%,delay time,start time, end time,duration\n";
            frmProgressIndicator_withcancel frmpwc = new frmProgressIndicator_withcancel();
            try
            {
                CaliberationGrid.Columns.Clear();
                CaliberationGrid.Rows.Clear();

                this.Text = this.ModelName + " (" + this.lblKey.Text + ") Detector Calibration Assistance";

                Cursor.Current = Cursors.WaitCursor;

                // i holds the first delay of the sweep, taken from DelayTime.
                i = Convert.ToInt32(DelayTime.Value);
                maxDelay = Convert.ToInt32(delaytimemax.Value);
                interval = Convert.ToInt32(delaytimeinterval.Value);
                limits_interval = Convert.ToInt32(precinterval.Value);
                Max_Perc = Convert.ToInt32(Maxperc.Value);
                // The key goes in as a bracketed column name with any ']' doubled so it stays one
                // identifier; both dates are formatted with the invariant culture so the text does
                // not depend on the machine's settings.
                str = "Select TimeStamp,[" + lblKey.Text.Replace("]", "]]") + "]" +
                    " from ModelData" +
                    " where TimeStamp >='" + dtStartDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and TimeStamp <='" + dtEndDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

                str = str + " order by TimeStamp asc ";


                // Connection index from the pool; -1 means none was free, and only a non -1 value
                // is released in finally.
                Conn = owner.myDBManager.GetFreeDBConn("getHistoricalDataforcaliberation", ModelName);
                if (Conn == -1)
                {
                    MessageBox.Show("Unable to open database");
                    return;
                }

                // With no rows, or if the query fails, the grid stays empty and only the CSV
                // header is written.
                if (owner.myDBManager.GetDataReader(str, Conn, ref myreader) && myreader.HasRows)
                {
                    CaliberationGrid.Columns.Clear();
                    CaliberationGrid.Rows.Clear();
                    CaliberationGrid.Columns.Add("Delay Time", "Delay Time");

                    // One slot per swept percentage: Max_Perc 50 and step 5 give 50/5+1 = 11 slots
                    // for 0 to 50; with 52 and 5 there are still 11, because the loop stops at 50.
                    Percentages = new int[Max_Perc / limits_interval + 1];
                    for (int k = 0; k <= Max_Perc; k = k + limits_interval)
                    {
                        Percentages[n] = k;
                        n++;
                        // The header is "k%", and btnUpdateDetector_Click reads the number back
                        // from the text before '%'.
                        CaliberationGrid.Columns.Add("perc_" + k, k.ToString() + "%");
                        
                    }

                    int j1, i1, j2;
                    // Loads the whole result set into memory, so each pass of the sweep re-reads
                    // rows without another query.
                    dtEvents.Load(myreader);

                    alrtStart = Convert.ToDateTime(dtEvents.Rows[0].Field<DateTime>(0));

                    // Finds the model variable whose name matches the key, ignoring case; its
                    // statistics supply the limits the first time they are needed.
                    for (j1 = 0; j1 < owner.myDataRepository.Models[ModelIndex].Variables.Length; j1++)
                    {
                        if (owner.myDataRepository.Models[ModelIndex].Variables[j1].Name != null)
                            {
                                if (owner.myDataRepository.Models[ModelIndex].Variables[j1].Name.ToLower().Equals(lblKey.Text.ToLower()))
                                        {
                                // The progress bar follows the delay, so it advances once per row
                                // of the grid.
                                frmpwc.SetProgressBarLimits(0, maxDelay);
                                frmpwc.Show();
                                // Delays run from i to maxDelay in steps of interval; with 0, 120
                                // and 15 that is 0, 15, …, 120, giving 9 grid rows.
                                for (j2 = i; j2 <= maxDelay; j2 += interval)
                                {
                                    n = 0;
                                    // Alarm counts for this delay row, one per percentage column,
                                    // indexed by n.
                                    l1 = new double[Max_Perc / limits_interval + 1];
                                    for (i1 = 0; i1 <= Max_Perc; i1 = i1+ limits_interval)
                                    {


                                        frmpwc.SetProgressBarValue(j2, "Delay Time: " + j2 +"/"+ maxDelay + " Precentage: "+ i1+"/"+Max_Perc);
                                        frmpwc.bw.ReportProgress(i1);
                                        // On cancel the method returns from inside try, so the
                                        // grid keeps only the rows finished so far, no CSV is
                                        // written, and finally still closes the reader and frees
                                        // the connection.
                                        if (frmpwc.bw.CancellationPending)
                                        {
                                            
                                            Thread.Sleep(1000);
                                            frmpwc.Dispose();
                                            return;
                                        }
                                        // Each percentage pass starts with no open alarm.
                                        tsAlert = TimeSpan.Zero;
                                        alarm = false;
                                        for (j = 0; j < dtEvents.Rows.Count; j++)
                                        {
                                            // Column 1 must hold a double; a null or non-double
                                            // reading throws here, and the outer catch logs it and
                                            // ends the run.
                                            tempCalc = Convert.ToDouble(dtEvents.Rows[j].Field<double>(1));

                                            if (lowstatlim == -1)
                                                lowstatlim = owner.myDataRepository.Models[ModelIndex].Variables[j1].StatisticsLow;

                                            if (highstatlim == -1)
                                                highstatlim = owner.myDataRepository.Models[ModelIndex].Variables[j1].StatisticsHigh;

                                            // The tolerance widens each limit by i1 percent of
                                            // that limit's own size. With high 100, low 20 and i1
                                            // = 10, a reading alarms above 110 or below 18; a low
                                            // limit of -20 moves down to -22.
                                            if (tempCalc > highstatlim + Math.Abs(highstatlim) * Convert.ToDouble(i1) * 0.01 || tempCalc < lowstatlim - Math.Abs(lowstatlim) * Convert.ToDouble(i1) * 0.01)
                                            {
                                                // The first out-of-range reading opens an alarm and
                                                // records its start, percentage and delay for the
                                                // CSV line.
                                                if (!alarm)
                                                {   //Starting a new alarm
                                                    alrtStart = Convert.ToDateTime(dtEvents.Rows[j].Field<DateTime>(0));
                                                    KeyResults = i1 + "," + j2 + "," + alrtStart + ",";
                                                    tsAlert = TimeSpan.Zero;
                                                    alarm = true;

                                                }
                                                else
                                                {   //If we are already in an alarm then just calculate how long the alarm is
                                                    // Duration is measured up to the latest out-of-range
                                                    // reading: readings out of range at 10:00, 10:05 and
                                                    // 10:10 give 10 minutes.
                                                    tsAlert = Convert.ToDateTime(dtEvents.Rows[j][0]) - alrtStart;
                                                }
                                            }
                                            else //we are in the normal range
                                            {
                                                // An alarm counts only when it closes on an in-range
                                                // reading and lasted at least j2 minutes; with 10
                                                // minutes it counts for delays 0 to 10, and an alarm
                                                // still open at the last reading is never counted.
                                                if (alarm && tsAlert.TotalMinutes >= j2)
                                                {   //End the alert as we are not out of range
                                                    l1[n] += 1;
                                                    KeyResults = KeyResults + alrtStart + "," + tsAlert.TotalMinutes.ToString() + "\n";
                                                    eventData += KeyResults;
                                                }
                                                alarm = false;
                                                tsAlert = TimeSpan.Zero;
                                                alrtStart = Convert.ToDateTime(dtEvents.Rows[j].Field<DateTime>(0));
                                            }
                                        }
                                        // Moves to the next percentage column.
                                        n++;
                                    }
                                    // Row layout is the delay in column 0 followed by one count
                                    // per percentage column.
                                    string[] items = new string[l1.Length + 1];
                                    items[0] = j2.ToString();
                                    for (int j3 = 1; j3 < items.Length; j3++)
                                    {
                                        items[j3] = l1[j3-1].ToString();
                                    }
                                    CaliberationGrid.Rows.Add(items);
                                }
                                frmpwc.Dispose();
                            }    
                        }
                    }//for J1
                }
                // Overwrites the same file on every completed run instead of appending to it.
                using (var writer = new System.IO.StreamWriter(@"C:\temp\Caliberation_Results" + ".csv", false))
                {
                    writer.WriteLine(eventData);
                }

                Cursor.Current = Cursors.Default;

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
            finally
            {
                // Runs on every path, including the early returns, so the reader is closed and the
                // pooled connection goes back to the pool.
                if (myreader != null)
                    myreader.Close();
                if (Conn != -1)
                    owner.myDBManager.FreeDBConn(Conn);
            }
        }
        
        /// <summary>
        /// Collects closed events from ModelEvents in the date window, parses each one's XML
        /// details and keeps those whose detector, key and alarm type match this form, storing
        /// "status|trigger value|minutes" strings and a count per status.
        /// </summary>
        private void getHistoricalEvents()
        {
            string str = "";
            int Conn = -1;
            double dObjVal;

            int eventstatus;

            SqlDataReader myreader = null;

            string eventDetails;

            string lAlarmTypeKey = "";
            string lKey = "";

            DateTime rStartTimeStamp = new DateTime(0);
            DateTime rTriggerTimeStamp = new DateTime(0);

            try
            {

                // Only events with status 4 and more than 5 bytes of details are read, newest
                // first.
                str = "Select * from ModelEvents where Id >0 and EventStatus = 4  and (DATALENGTH(EventDetails) > 5) ";
                str = str + " and PendingTimeStamp >= '" + dtStartDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                str = str + " and PendingTimeStamp <= '" + dtEndDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

                str = str + " order by PendingTimeStamp desc ";


                Conn = owner.myDBManager.GetFreeDBConn("getHistoricalEvents");
                if (Conn == -1)
                {
                    MessageBox.Show("Unable to open database");
                    return;
                }

                owner.myDBManager.GetDataReader(str, Conn, ref myreader);

                eventsTypeCount = new int[8];
                events = new List<string>();
                while (myreader.Read() == true)
                {

                    if (myreader["EventStatus"] != DBNull.Value) eventstatus = (int)myreader["EventStatus"];
                    else eventstatus = 0;
                    eventDetails = (string)myreader["EventDetails"];
                    // Get DOM from String
                    XmlDocument doc = new XmlDocument();
                    // No resolver is set, so the parser does not fetch external resources named in
                    // the XML.
                    doc.XmlResolver = null;
                    doc.LoadXml(eventDetails);

                    // Each Alarm element gives one candidate; its child elements fill the key,
                    // alarm type and both timestamps.
                    XmlNodeList nodes = doc.SelectNodes("EventDetails/Alarm");
                    foreach (XmlNode cluster in nodes)
                    {
                        XmlNodeList innerItems = cluster.ChildNodes;
                        foreach (XmlNode item in innerItems)
                        {
                            if (item.Name.Equals("AlarmTypeKey"))
                            {
                                lAlarmTypeKey = item.InnerText;
                            }
                            if (item.Name.Equals("Key"))
                            {
                                lKey = item.InnerText;
                            }
                            if (item.Name.Equals("StartTimeStamp"))
                            {
                                DateTime.TryParse(item.InnerText, out rStartTimeStamp);
                            }
                            if (item.Name.Equals("TriggerTimeStamp"))
                            {
                                DateTime.TryParse(item.InnerText, out rTriggerTimeStamp);
                            }
                        }//end for

                        // An alarm is kept only when its type key equals the detector label, its
                        // key equals the form's key and the form's alarm type is the
                        // statistical-limit type.
                        if (lAlarmTypeKey.Equals(this.lblDetector.Text) && lKey.Equals(lblKey.Text)
                            && AlertTYpe == Definitions.AlarmType.VAR_OUT_OF_STATSTICAL_LIMITS)
                        {
                            dObjVal = getTriggerValue1(rTriggerTimeStamp);
                            TimeSpan dt = rTriggerTimeStamp - rStartTimeStamp;
                            // An alarm whose trigger time is not later than its start time is
                            // dropped.
                            if (dt.TotalMinutes > 0)
                            {
                                events.Add(eventstatus.ToString() + "|" + dObjVal.ToString("0.000") + "|" + dt.TotalMinutes.ToString());
                                eventsTypeCount[eventstatus]++;
                            }
                        }
                    }//end foreach (XmlNode cluster in nodes)


                }//while (myreader.Read() == true) EventDetails
                        owner.myDBManager.FreeDBConn(Conn);
            }//end try
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                owner.myDBManager.FreeDBConn(Conn);
            }
        }


        /// <summary>
        /// Returns the key column's value from the latest ModelData row at or before tDate; no
        /// connection, no rows, a null value or an exception each give 0.
        /// </summary>
        private double getTriggerValue1(DateTime tDate)
        {

            double ret = 0;
            string str = "";
            int Conn = -1;
            SqlDataReader myreader = null;
            try
            {

                // "top 1" together with descending order gives the closest reading at or before
                // the trigger time.
                str = "Select top 1 * from ModelData with(NoLock) where TimeStamp" +
                            " <='" + tDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

                str = str + " order by TimeStamp desc ";
                Conn = owner.myDBManager.GetFreeDBConn("getTriggerValue1");
                if (Conn == -1)
                {
                    MessageBox.Show("Unable to open database");
                    return 0.0;
                }

                owner.myDBManager.GetDataReader(str, Conn, ref myreader);

                if (myreader == null)
                {
                    owner.myDBManager.FreeDBConn(Conn);
                    return ret;
                }
                if (!myreader.HasRows)
                {
                    owner.myDBManager.FreeDBConn(Conn);
                    return ret;
                }

                myreader.Read();

                // The direct cast requires the column to come back as a double.
                if (myreader[lblKey.Text] != DBNull.Value)
                    ret = (double)myreader[lblKey.Text];
                else
                    ret = 0;

                owner.myDBManager.FreeDBConn(Conn);

                return ret;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                owner.myDBManager.FreeDBConn(Conn);
                return 0;
            }

        }

        /// <summary>
        /// Writes the counts for statuses 0 to 4 into the Count column; the indexer order is
        /// [column, row].
        /// </summary>
        private void displayResults()
        {
            try
            {
                dgTFTable[1, 0].Value = eventsTypeCount[0].ToString();
                dgTFTable[1, 1].Value = eventsTypeCount[1].ToString();
                dgTFTable[1, 2].Value = eventsTypeCount[2].ToString();
                dgTFTable[1, 3].Value = eventsTypeCount[3].ToString();
                dgTFTable[1, 4].Value = eventsTypeCount[4].ToString();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Turns the selected grid cell into the chosen delay and percentage, scales the limits and
        /// hands them to the policy form.
        /// </summary>
        private void btnUpdateDetector_Click(object sender, EventArgs e)
        {
            try
            {
                // A selected cell with no value, such as an empty new row, is rejected.
                if (CaliberationGrid.SelectedCells.Count == 0 || CaliberationGrid.CurrentCell.Value == null)
                {
                    MessageBox.Show("Select cell first");
                }
                else
                {
                    // The delay comes from column 0 of the selected cell's row.
                    _chosen_delay_time = Convert.ToInt32(CaliberationGrid.Rows[CaliberationGrid.CurrentCell.RowIndex].Cells[0].Value);
                    // Reads the number before '%' in the column header, so "15%" gives 15; in the
                    // Delay Time column the header has no '%', Substring throws, the catch logs it
                    // and the form stays open.
                    _chosen_precentage = Convert.ToInt32(CaliberationGrid.Columns[CaliberationGrid.CurrentCell.ColumnIndex].HeaderText.Substring(0, CaliberationGrid.Columns[CaliberationGrid.CurrentCell.ColumnIndex].HeaderText.IndexOf('%')));
                    // Row 0 holds the low limit and row 1 the high limit.
                    lowstatlim = Convert.ToDouble(dgParameters.Rows[0].Cells[1].Value);
                    highstatlim = Convert.ToDouble(dgParameters.Rows[1].Cells[1].Value);
                    // Both limits become the chosen percentage of their magnitude: high 100, low
                    // 20 and 10% give high 10 and low -2.
                    highstatlim = Math.Abs(highstatlim) * Convert.ToDouble(_chosen_precentage) * 0.01;
                    lowstatlim = -1 * (Math.Abs(lowstatlim) * Convert.ToDouble(_chosen_precentage) * 0.01);
                    // The flag and the scaled values are set before UpdateCaliberationFileds is
                    // called, so the policy form can read them during that call.
                    this.Policy_Owner.IfToUpdateCaliberation = true;
                    this.Policy_Owner.UpdateCaliberationFileds();
                    this.Hide();
                }

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// An edit in the limit grid only updates the limits used by the next run; it does not
        /// recompute the grid.
        /// </summary>
        private void dgParameters_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {

                if (dgParameters.RowCount > 0)
                {
                    lowstatlim = Convert.ToDouble(dgParameters.Rows[0].Cells[1].Value);
                    highstatlim = Convert.ToDouble(dgParameters.Rows[1].Cells[1].Value);
                }


            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
    }
}
