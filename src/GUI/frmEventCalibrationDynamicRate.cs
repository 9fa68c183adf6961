/*
 * Runs a calibration sweep for a dynamic-rate detector. It loads the model's density variables for
 * a chosen date range from ModelData and scales each to 0..1 using its user limits. For every pair
 * of delay time and trigger value, it counts the episodes in which the change distance over 15
 * rows stays above the trigger for at least the delay in minutes. The counts fill
 * CaliberationGrid, with one row per delay and one column per trigger, and each counted episode is
 * also written to a CSV file. Picking a cell and pressing the update button stores that cell's
 * delay and trigger in public fields and hands control back to the owning alert policy form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Xml;
using DetectorThinClient;
using static DetectorThinClient.Definitions;
using static ChartDirector.Chart;
using System.Threading;
using System.Globalization;
using ChartDirector;

namespace DetectorThinClient.GUI
{
    public partial class frmEventCalibrationDynamicRate : Form
    {
        /// <summary>
        /// Supplies the data repository, the database manager and the log manager used by every
        /// query and error handler here.
        /// </summary>
        private Program owner;
        /// <summary>
        /// The alert policy form that opened this one; its IfToUpdateCaliberation flag and
        /// UpdateCaliberationFileds call are how results are handed back.
        /// </summary>
        private frmAlertPolicy Policy_Owner;
        public string EventCalibrationString;
        /// <summary>
        /// Only events of type VAR_OUT_OF_STATSTICAL_LIMITS are collected by getHistoricalEvents.
        /// </summary>
        public AlarmType AlertTYpe;
        public string[,] parameters;
        /// <summary>
        /// Copied from lblKey when the form loads.
        /// </summary>
        string Key;

        /// <summary>
        /// Copied from the three trigger spin boxes on load and read again at the start of each
        /// run, so edits made between runs take effect.
        /// </summary>
        double trigger_max;
        double trigger_step;
        double trigger_min;

        private ToolTip toolTip1 = new ToolTip();

        string ModelName;
        int ModelIndex;
        /// <summary>
        /// Filled from the first two rows of the parameter grid whenever a value there changes.
        /// </summary>
        double lowstatlim;
        double highstatlim;

        /// <summary>
        /// Event counts indexed by the EventStatus value read from ModelEvents; eight slots,
        /// recreated on each historical query.
        /// </summary>
        int[] eventsTypeCount = new int[8];
        /// <summary>
        /// Each entry has the form "status|trigger|minutes", for example "4|0.350|12.5".
        /// </summary>
        List<string> events = new List<string>();
        /// <summary>
        /// Set from the selected grid cell just before the owner's update call, so the owner can
        /// read them once that call starts.
        /// </summary>
        public double _chosen_trigger;
        public int _chosen_delay_time;

        /// <summary>
        /// Stores the owner objects and the model name and index; the index selects which model's
        /// variables the sweep uses.
        /// </summary>
        public frmEventCalibrationDynamicRate(Program obj, string name, int index, frmAlertPolicy frmp)
        {
            InitializeComponent();
            owner = obj;
            ModelName = name;
            Policy_Owner = frmp;
            ModelIndex = index;
            initToolTipText();
            initTFTable();
        }

        /// <summary>
        /// The title and Key take whatever lblKey holds when the form first loads, so the caller
        /// has to fill lblKey before showing it.
        /// </summary>
        private void frmEventCalibration_Load(object sender, EventArgs e)
        {
            // Starts the delay sweep at zero minutes rather than at the designer's value of 1.
            DelayTime.Value = 0;
            this.Text = ModelName + " (" + lblKey.Text + ") Detector Calibration Assistance";
            dtEndDate.Value = System.DateTime.Now;
            dtStartDate.Value = System.DateTime.Now.AddDays(-365);
            Key = lblKey.Text;
            // Replaces the designer defaults with 0.01 and 0.05; with the designer maximum of 1.5
            // this gives 30 trigger columns: 0.01, 0.06, … 1.46.
            triggermin.Value = (Decimal)0.01;
            triggerstep.Value = (Decimal)0.05;
            trigger_max = Convert.ToDouble(triggermax.Value);
            trigger_min = Convert.ToDouble(triggermin.Value);
            trigger_step = Convert.ToDouble(triggerstep.Value);
        }

        private void initTFTable()
        {

        }

        /// <summary>
        /// ShowAlways lets the balloon tips appear even when the form is not the active window.
        /// </summary>
        private void initToolTipText()
        {
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ShowAlways = true;

            this.toolTip1.SetToolTip(this.btnRunCalibration, "Run calibration.");
            this.toolTip1.SetToolTip(this.btnUpdateDetector, "Update detector setting.");
            this.toolTip1.SetToolTip(this.btnExit, "Exit (without save !).");
        }

        /// <summary>
        /// Expects a two-column array of name/value pairs; the values become editable so that edits
        /// raise dgParameters_CellValueChanged.
        /// </summary>
        public void setParameters(string[,] parameters)
        {
            try
            {
                // Length of an [n,2] array is 2n, so halving it gives the row count; for example,
                // a [3,2] array has Length 6, which gives 3 rows.
                int iRows = parameters.Length / 2;
                dgParameters.Rows.Clear();

                for (int i = 0; i < iRows; i++)
                {
                    dgParameters.Rows.Add(new object[] { parameters[i, 0], parameters[i, 1] });
                    // The value column is read-only in the designer; this per-cell override is
                    // what makes the values editable.
                    dgParameters.Rows[i].Cells[1].ReadOnly = false;
                }
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Leaves without handing back a result: the owner's flag is cleared before the form is
        /// hidden.
        /// </summary>
        private void btnHide_Click(object sender, EventArgs e)
        {
            Policy_Owner.IfToUpdateCaliberation = false;
            // Hiding keeps this instance and its grid contents, so reopening it shows the last
            // results.
            this.Hide();
        }

        /// <summary>
        /// The cursor reset is reached after the analysis returns, because getDynamicRateAnalysis
        /// handles its own exceptions.
        /// </summary>
        private void btnRunCalibration_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                getDynamicRateAnalysis();

                this.Cursor = Cursors.Default;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Copies the overlapping top-left block into a new array; for example, resizing 3x4 to 2x5
        /// copies a 2x4 block and leaves column 4 at default values.
        /// </summary>
        private T[,] ResizeArray<T>(T[,] original, int rows, int cols)
        {
            var newArray = new T[rows, cols];
            int minRows = Math.Min(rows, original.GetLength(0));
            int minCols = Math.Min(cols, original.GetLength(1));
            for (int i = 0; i < minRows; i++)
                for (int j = 0; j < minCols; j++)
                    newArray[i, j] = original[i, j];
            return newArray;
        }

        /// <summary>
        /// The sweep has these steps: collect variables, query rows, build the trigger columns,
        /// scale the rows, then for each delay and trigger count the long episodes. One grid row is
        /// added per delay, and the CSV log is written at the end.
        /// </summary>
        public void getDynamicRateAnalysis()
        {
            string sSQL = "";
            int iFreeDBConn = -1;
            SqlDataReader myReader = null;
            DataTable dt = new DataTable();

            // These start with one slot, and each found variable grows them by one, so after the
            // scan the last slot is always left empty; the SELECT builder depends on that empty
            // tail.
            string[] eventString = new string[1];
            double[] param_min = new double[1];
            double[] param_max = new double[1];

            int delay_time;
            int max_delay_time;
            int delay_time_interval;
            int max_row;

            double avg_dev;
            double[] T;
            DateTime[] tdate;
            int tcount = 0;
            int tindex = 0;

            frmProgressIndicator_withcancel m_ProgressStep_withcancel = new frmProgressIndicator_withcancel();
            TimeSpan duration = TimeSpan.Zero;
            DateTime start = DateTime.Now;
            string line = "";
            bool begin = false;
            string Details = "%,delay time,start time, end time,duration\n";
            int[] eventCount;
            int eventCount_index = 0;
            int a_trigger_count = 0;
            double[] a_trigger;
            double val1;
            double val2;
            double dev_norm = 0;
            double min = 0;
            double max = 0;
            double raw_val = 0;


            try
            {
                Cursor.Current = Cursors.WaitCursor;

                CaliberationGrid.Columns.Clear();
                CaliberationGrid.Rows.Clear();

                this.Text = ModelName + " (" + lblKey.Text + ") Detector Calibration Assistance";

                Cursor.Current = Cursors.WaitCursor;


                delay_time = Convert.ToInt32(DelayTime.Value);
                max_delay_time = Convert.ToInt32(delaytimemax.Value);
                delay_time_interval = Convert.ToInt32(delaytimeinterval.Value);
                // T compares each row with the row 15 positions earlier, so the first 15 rows have
                // no value of their own.
                max_row = 15;

                //Fetching Sensor Name
                for (int i = 0; i < owner.myDataRepository.Models[ModelIndex].Variables.Length; i++)
                {
                    if (owner.myDataRepository.Models[ModelIndex].Variables[i].DensityVariable == true)
                    {
                        if (owner.myDataRepository.Models[ModelIndex].Variables[i].Name != null)
                        {
                            // Names, lower limits and upper limits are stored at the same index,
                            // and that index later matches the column order of the query result.
                            eventString[tcount] = owner.myDataRepository.Models[ModelIndex].Variables[i].Name;
                            param_min[tcount] = owner.myDataRepository.Models[ModelIndex].Variables[i].UserLow;
                            param_max[tcount] = owner.myDataRepository.Models[ModelIndex].Variables[i].UserHigh;
                            Array.Resize(ref eventString, eventString.Length + 1);
                            Array.Resize(ref param_min, param_min.Length + 1);
                            Array.Resize(ref param_max, param_max.Length + 1);
                            tcount += 1;
                        }
                    }

                }


                //prepare a query to fetch DateTime and designated sensors raw values in the specified time range
                sSQL = "Select TimeStamp,";
                for (int i = 0; i < eventString.Length; i++)
                {
                    if (eventString[i] != null)
                    {
                        sSQL = sSQL + eventString[i];
                        // Because the last slot is empty, the final name gets no comma; for
                        // example, [A, B, null] gives "Select TimeStamp,A,B".
                        if (i < (eventString.Length - 2)) sSQL = sSQL + ",";
                    }
                }
                // Both ends of the range are inclusive, and the dates are formatted with the
                // invariant culture so the text does not depend on regional settings.
                sSQL = sSQL + " from ModelData where TimeStamp >='" + dtStartDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and TimeStamp <='" + dtEndDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                sSQL += " order by TimeStamp asc ";

                iFreeDBConn = owner.myDBManager.GetFreeDBConn("getDynamicRateCaliberation", ModelName);
                // The early return happens before the reader exists, and the finally block frees
                // nothing because the index is still -1.
                if (iFreeDBConn == -1)
                {
                    MessageBox.Show("Unable to open database");
                    return;
                }
                if (owner.myDBManager.GetDataReader(sSQL, iFreeDBConn, ref myReader))
                {
                    if (myReader.HasRows)
                    {
                        //Preparing A grid
                        CaliberationGrid.Columns.Clear();
                        CaliberationGrid.Rows.Clear();
                        // Column 0 holds the delay; each trigger column header is later parsed
                        // back as the chosen trigger value.
                        CaliberationGrid.Columns.Add("Delay Time", "Delay Time"); //Delay Time
                        a_trigger = new double[1];



                        //Adding columns header as Trigger
                        trigger_max = Convert.ToDouble(triggermax.Value);
                        trigger_min = Convert.ToDouble(triggermin.Value);
                        trigger_step = Convert.ToDouble(triggerstep.Value);
                        // A step of zero or less would keep the trigger loops from advancing, so
                        // the run stops here.
                        if (trigger_step <= 0)
                        {
                            MessageBox.Show("Trigger value step must be greater than zero");
                            return;
                        }
                        for (double trigger = trigger_min; trigger <= trigger_max; trigger += trigger_step)
                        {
                            a_trigger[a_trigger_count] = trigger;
                            a_trigger_count += 1;
                            Array.Resize(ref a_trigger, a_trigger.Length + 1);

                            // The header is rounded to two decimals, so a trigger of 0.01 shows as
                            // ".01" and that text is what the update button parses.
                            CaliberationGrid.Columns.Add(trigger.ToString("#.##"), trigger.ToString("#.##"));
                        }

                        //fill data from database to datatable
                        dt.Load(myReader);




                        //Normalizing
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            for (int j = 1; j < dt.Columns.Count; j++)
                            {
                                // Column j of the result is the variable at index j-1, because
                                // column 0 is TimeStamp.
                                min = param_min[j - 1];
                                max = param_max[j - 1];
                                raw_val = Convert.ToDouble(dt.Rows[i][j]);
                                if (raw_val < min) raw_val = min;
                                if (raw_val > max) raw_val = max;
                                // Values are clamped to the user limits and then scaled; with
                                // limits 0 and 200, a value of 250 becomes 1.0 and 50 becomes
                                // 0.25.
                                dev_norm = (raw_val - min) / (max - min);
                                dt.Rows[i][j] = dev_norm;
                            }
                        }


                        //progress bar intializing
                        m_ProgressStep_withcancel.SetProgressBarLimits(0, max_delay_time);
                        // The bar spans the delay range, so it moves once per delay row, not once
                        // per trigger.
                        m_ProgressStep_withcancel.Show();

                        //Main calculation loop
                        for (int time_index = delay_time; time_index <= max_delay_time; time_index += delay_time_interval) //varying T (input1)
                        {
                            // Each delay row starts a new count array, filled one slot per trigger
                            // pass.
                            eventCount_index = 0;
                            // The size is the rounded ratio plus one, for example (1.5-0.01)/0.05
                            // = 29.8, rounded to 30, plus one gives 31 slots for 30 passes; only
                            // as many slots as there are trigger columns are copied into the grid.
                            eventCount = new int[Convert.ToInt32((trigger_max - trigger_min) / trigger_step) + 1];
                            for (double trigger_index = trigger_min; trigger_index <= trigger_max; trigger_index += trigger_step) //varying Trigger (input2)
                            {


                                //progress bar
                                m_ProgressStep_withcancel.SetProgressBarValue(time_index, "Delay Time: "+ time_index + "/" + max_delay_time + " Trigger Value: "+ trigger_index + "/" + trigger_max);
                                // The label shows both loop positions, while the bar value follows
                                // only the delay.
                                m_ProgressStep_withcancel.bw.ReportProgress(time_index);

                                // If cancellation was requested then stop
                                if (m_ProgressStep_withcancel.bw.CancellationPending == true)
                                {
                                    // On cancel the method leaves right away: rows already added
                                    // stay in the grid, the CSV is not written, and the finally
                                    // block still frees the database connection.
                                    Thread.Sleep(1000);
                                    m_ProgressStep_withcancel.Dispose();
                                    return;
                                }

                                //==============================================================================================
                                //dt holds the normalized values, so the rows can be compared directly.
                                //Now calculate the deviation for every row
                                //==============================================================================================
                                T = new double[dt.Rows.Count + 1];
                                tdate = new DateTime[dt.Rows.Count + 1];
                                //Calculate T:
                                //distance between each row and the row max_row rows earlier
                                tindex = 0;
                                avg_dev = 0;
                                // T depends only on the scaled data, so every trigger pass
                                // rebuilds the same series.
                                for (int rowIndex = max_row; rowIndex < dt.Rows.Count; rowIndex++)
                                {
                                    tdate[tindex] = Convert.ToDateTime(dt.Rows[rowIndex][0]);
                                    avg_dev = 0;
                                    for (int colIndex = 1; colIndex < dt.Columns.Count; colIndex++)
                                    {
                                        val1 = Convert.ToDouble(dt.Rows[rowIndex][colIndex]);
                                        val2 = Convert.ToDouble(dt.Rows[rowIndex - max_row][colIndex]);
                                        // This is a Euclidean distance; for example, with rows
                                        // (0.5, 0.2) and (0.2, 0.6) the sum is 0.09 + 0.16, which
                                        // gives a T of 0.5.
                                        avg_dev += Math.Pow(val1 - val2, 2);
                                    }
                                    T[tindex] += Math.Sqrt(avg_dev);
                                    tindex += 1;
                                }

                                //==============================================================================================
                                //after calculating T[], which contains the difference between two states over time,
                                //the loop keeps a flag and measures the duration while T stays above the trigger.
                                //The duration is compared to the delay time.
                                //==============================================================================================


                                //check the time when starting from
                                start = Convert.ToDateTime(tdate[0]);

                                // Triggers are never negative, so the trailing zero entries always
                                // fall to the low branch; any episode still open at the last data
                                // row is closed there, and begin is false again before the next
                                // pass.
                                for (int i = 0; i < T.Length; i++) //this loop produces the start time and end time of black line curve
                                {
                                    // An episode begins at the first sample above the trigger. Its
                                    // duration is measured up to the last sample that is still
                                    // above it, not to the sample where it drops.
                                    if (T[i] > trigger_index) //if the designated difference T is larger than Threshold value
                                    {
                                        //Black line curve begins 
                                        if (!begin)
                                        {
                                            // The line starts with the variable count, the delay
                                            // and the start time; start and duration are added
                                            // only if the episode is counted.
                                            start = Convert.ToDateTime(tdate[i]); //get current date&time
                                            line = tcount + "," + time_index + "," + start + ",";
                                            duration = TimeSpan.Zero;
                                            begin = true;
                                        }
                                        //the line is still in T(time) > trigger
                                        else
                                        {
                                            // For example, samples at 10:00, 10:05 and 10:10 above
                                            // the trigger give 10 minutes, which counts for delays
                                            // 0 to 10 but not for 15.
                                            duration = Convert.ToDateTime(tdate[i]) - start; //subtracted from the begin time

                                        }

                                    }
                                    //the line is Low State
                                    else
                                    {
                                        //the black line curve disappears
                                        //The stopwatch is stopped and the duration of the stopwatch is compared to the duration limit
                                        if (begin && duration.TotalMinutes >= time_index)
                                        {
                                            // An episode counts when its duration in minutes
                                            // reaches the current delay; at delay 0, even a single
                                            // sample above the trigger counts.
                                            eventCount[eventCount_index] += 1; //increment the trigger count besause of False alarm
                                            line += start + "," + duration.TotalMinutes.ToString() + "\n";
                                            Details += line;
                                        }
                                        //reset for next curve
                                        //initialize the flag
                                        begin = false;
                                        // Reset after every low sample, so the next episode starts
                                        // its duration from zero.
                                        duration = TimeSpan.Zero;
                                        start = Convert.ToDateTime(tdate[i]);

                                    }
                                }
                                // Advances to the slot for the next trigger, keeping slot order
                                // the same as the column order.
                                eventCount_index += 1;
                            }

                            // Column 0 holds the delay time and columns 1..n hold the counts, in
                            // the same order as the trigger headers added above (one cell per column).
                            String[] createdRow = new String[CaliberationGrid.Columns.Count];
                            // Filled left to right, from column 1 up to the number of trigger
                            // columns, using the counts gathered for this delay.
                            createdRow[0] = time_index.ToString();

                            for (int colIndex = 1; colIndex < createdRow.Length; colIndex++)
                            {
                                createdRow[colIndex] = eventCount[colIndex - 1].ToString();
                            }
                            // With the defaults of 0 to 120 every 15 minutes, this adds 9 rows.
                            CaliberationGrid.Rows.Add(createdRow); //add a row to datagridview
                        }
                        // Reached only when the sweep finishes without being cancelled.
                        m_ProgressStep_withcancel.Dispose();

                    }
                    else
                    {
                        // The CSV below is still written, holding only its header line.
                        MessageBox.Show("No Data");

                    }
                }
                // Overwrites the file on each run that reaches this point, including runs with no
                // data, which then write only the header.
                using (StreamWriter writer = new StreamWriter("C:\\temp\\Caliberation_Results.csv", false)) //Append: false this is Overwriting.
                {
                    writer.WriteLine(Details);
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception err)
            {
                // Any error, including a failed conversion of a data cell, ends the run here and
                // is logged at level 4.
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
            finally
            {
                // Runs on every exit, including the early returns, so the reader is closed and the
                // connection index goes back to the pool.
                if (myReader != null && !myReader.IsClosed) myReader.Close();
                if (iFreeDBConn != -1) owner.myDBManager.FreeDBConn(iFreeDBConn);
            }
        }

        /// <summary>
        /// Gathers past alarms of this detector and key from ModelEvents, parses each event's XML,
        /// and for matching alarms records the trigger value at fire time and the duration before
        /// firing.
        /// </summary>
        void getHistoricalEvents()
        {
            string sSQL = "";
            int iFreeDBConn = -1;
            SqlDataReader myReader = null;
            int iEventStatus = 0;
            XmlDocument xEventDoc = new XmlDocument();
            string Key = "";
            string alarmTypeString = "";
            string sKeyNames = "";
            DateTime tSetPointStartTime = default(DateTime);
            DateTime tSetPointEndTime = default(DateTime);
            TimeSpan ts;
            double trigger = 0;


            try
            {
                // Only status-4 events whose details are longer than five characters are read,
                // newest first.
                sSQL = "Select * from ModelEvents where Id >0 and EventStatus = 4  and (DATALENGTH(EventDetails) > 5) ";
                sSQL += " and PendingTimeStamp >= '" + dtStartDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                sSQL += " and PendingTimeStamp <= '" + dtEndDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

                sSQL += " order by PendingTimeStamp desc ";


                iFreeDBConn = owner.myDBManager.GetFreeDBConn("getHistoricalEvents");
                if (iFreeDBConn == -1)
                {
                    MessageBox.Show("Unable to open database");
                    return;
                }
                owner.myDBManager.GetDataReader(sSQL, iFreeDBConn, ref myReader);
                // The counters are replaced rather than added to, so each call reflects only the
                // current date range.
                eventsTypeCount = new int[8];
                events = new List<string>();

                while (myReader.Read())
                {
                    if (myReader["EventStatus"] != DBNull.Value)
                    {
                        iEventStatus = (int)myReader["EventStatus"];
                    }
                    else
                    {
                        iEventStatus = 0;
                    }

                    // This local hides the Key field; here it holds the event's XML text.
                    Key = (string)myReader["EventDetails"];

                    //Parse the event details file and view details in the tables
                    XmlDocument xDoc = new XmlDocument();
                    // Clearing the resolver means the parser does not fetch external resources
                    // referenced by the event XML.
                    xDoc.XmlResolver = null;
                    xDoc.LoadXml(Key);

                    XmlNodeList Alarm = xDoc.SelectNodes("EventDetails/Alarm");
                    foreach (XmlNode node in Alarm)
                    {
                        foreach (XmlNode childrenNode in node.ChildNodes)
                        {
                            // These variables are declared outside the loop, so an Alarm node that
                            // lacks a child keeps the value from the previous node.
                            if (childrenNode.Name.Equals("AlarmTypeKey")) alarmTypeString = childrenNode.InnerText;
                            if (childrenNode.Name.Equals("Key")) sKeyNames = childrenNode.InnerText;
                            if (childrenNode.Name.Equals("StartTimeStamp")) DateTime.TryParse(childrenNode.InnerText, out tSetPointStartTime);
                            if (childrenNode.Name.Equals("TriggerTimeStamp")) DateTime.TryParse(childrenNode.InnerText, out tSetPointEndTime);
                            if (childrenNode.Name.Equals("Description")) _ = childrenNode.InnerText;
                        }
                        // The alarm type has to equal the detector label and the key has to equal
                        // the key label for the event to be used.
                        if (alarmTypeString.Equals(lblDetector.Text) && sKeyNames.Equals(lblKey.Text))
                        {
                            if (AlertTYpe == AlarmType.VAR_OUT_OF_STATSTICAL_LIMITS)
                            {
                                // Reads the key column of the last data row at or before the
                                // trigger time.
                                trigger = getTriggerValue1(tSetPointEndTime);
                                ts = tSetPointEndTime - tSetPointStartTime;
                                // Events with a zero or negative duration are left out of both the
                                // list and the counts.
                                if (ts.TotalMinutes > 0)
                                {
                                    events.Add(iEventStatus + "|" + trigger.ToString("0.000") + "|" + ts.TotalMinutes.ToString());
                                    eventsTypeCount[iEventStatus] += 1;
                                }

                            }
                        }
                    }
                }


                // Freed here on success and in the catch block on failure.
                owner.myDBManager.FreeDBConn(iFreeDBConn);


            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                owner.myDBManager.FreeDBConn(iFreeDBConn);
            }
        }

        /// <summary>
        /// Returns 0 for a missing connection, a null reader, no rows, a null value or any error,
        /// so 0 also stands for "not found".
        /// </summary>
        double getTriggerValue1(DateTime tDate)
        {
            double iTriggerValue;

            string sSQL = "";
            int iFreeDBConn = -1;
            SqlDataReader myReader = null;

            try
            {
                // The newest row not later than the given time; NoLock reads without waiting on
                // locks held by writers.
                sSQL = "Select top 1 * from ModelData with(NoLock) where TimeStamp <='" + tDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' order by TimeStamp desc ";
                iFreeDBConn = owner.myDBManager.GetFreeDBConn("getTriggerValue1");
                if (iFreeDBConn == -1)
                {
                    MessageBox.Show("Unable to open database");
                    return 0;
                }
                owner.myDBManager.GetDataReader(sSQL, iFreeDBConn, ref myReader);
                // Each early return frees the connection index itself, because this method has no
                // finally block.
                if (myReader == null)
                {
                    owner.myDBManager.FreeDBConn(iFreeDBConn);
                    return 0;
                }
                if (myReader.HasRows == false)
                {
                    owner.myDBManager.FreeDBConn(iFreeDBConn);
                    return 0;
                }

                myReader.Read();

                if (myReader[lblKey.Text] != DBNull.Value)
                {
                    // The unboxing cast needs the column to come back as a double (SQL float); any
                    // other type throws, is logged, and returns 0.
                    iTriggerValue = (double)myReader[lblKey.Text];
                }
                else
                {
                    iTriggerValue = 0;
                }

                owner.myDBManager.FreeDBConn(iFreeDBConn);


                return iTriggerValue;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                owner.myDBManager.FreeDBConn(iFreeDBConn);
                return 0;
            }

        }

        /// <summary>
        /// Writes the first five status counters into column 1 of rows 0 to 4 of dgTFTable; if
        /// those cells do not exist, the error is logged.
        /// </summary>
        void displayResults()
        {
            try
            {
                dgTFTable[1, 0].Value = eventsTypeCount[0].ToString();
                dgTFTable[1, 1].Value = eventsTypeCount[1].ToString();
                dgTFTable[1, 2].Value = eventsTypeCount[2].ToString();
                dgTFTable[1, 3].Value = eventsTypeCount[3].ToString();
                dgTFTable[1, 4].Value = eventsTypeCount[4].ToString();
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// The chosen cell gives two values: its row's first cell is the delay and its column
        /// header is the trigger, so it must be one of the count cells.
        /// </summary>
        private void btnUpdateDetector_Click(object sender, EventArgs e)
        {
            try
            {
                // Empty cells and a missing selection are rejected before any value is parsed.
                if (CaliberationGrid.SelectedCells.Count == 0 || CaliberationGrid.CurrentCell.Value == null)
                {
                    MessageBox.Show("Select cell first");
                }
                else
                {

                    _chosen_delay_time = Convert.ToInt32(CaliberationGrid.Rows[CaliberationGrid.CurrentCell.RowIndex].Cells[0].Value);
                    // The header text, for example ".06", is parsed back into a number; choosing
                    // the Delay Time column would make this parse fail, and the exception would be
                    // logged.
                    _chosen_trigger = Convert.ToDouble(CaliberationGrid.Columns[CaliberationGrid.CurrentCell.ColumnIndex].HeaderText);

                    // The flag is set before the owner's update call so that the owner sees a
                    // pending calibration result.
                    Policy_Owner.IfToUpdateCaliberation = true;
                    Policy_Owner.UpdateCaliberationFileds();
                    this.Hide();
                }
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Any edit in the parameter grid refreshes both limits from rows 0 and 1.
        /// </summary>
        private void dgParameters_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (dgParameters.RowCount > 0)
                {
                    lowstatlim = Convert.ToDouble(dgParameters.Rows[0].Cells[1].Value);
                    // A grid with a single row makes this index fail; the exception is logged and
                    // the limits keep their old values.
                    highstatlim = Convert.ToDouble(dgParameters.Rows[1].Cells[1].Value);
                }
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        private void CaliberationGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }
    }
}
