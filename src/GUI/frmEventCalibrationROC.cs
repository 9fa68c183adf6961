/*
 * Scans the stored history of one model variable, named by lblKey, for fast changes, so a
 * rate-of-change detector setting can be chosen. getHistoricalData reads that variable's non-null
 * readings between the two dates in time order. For each window size and each difference threshold
 * it counts the runs of consecutive readings whose change within the window is larger than the
 * threshold. It fills one grid row per window and writes every run to a CSV file. Choosing a grid
 * cell and pressing update stores its window and difference in the public fields, sets the policy
 * form's IfToUpdateCaliberation flag and calls its UpdateCaliberationFileds.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using static DetectorThinClient.Definitions;

namespace DetectorThinClient.GUI
{
    public partial class frmEventCalibrationROC : Form
    {
        private ToolTip toolTip1 = new ToolTip();
        private Program owner;
        /// <summary>
        /// The policy form that opened this one; its IfToUpdateCaliberation flag and
        /// UpdateCaliberationFileds method are how a chosen cell is handed back.
        /// </summary>
        private frmAlertPolicy Policy_Owner;
        public AlarmType AlertTYpe;
        private string ModelName;
        /// <summary>
        /// Index into owner.myDataRepository.Models, used only to check that lblKey names one of
        /// the model's variables.
        /// </summary>
        private int ModelIndex;
        /// <summary>
        /// Set only by btnUpdateDetector_Click, together with _chosen_window, before the policy
        /// form is asked to update.
        /// </summary>
        public double _chosen_difference;
        public int _chosen_window;

        public frmEventCalibrationROC(Program obj, string name, int index, frmAlertPolicy frmp)
        {
            InitializeComponent();
            owner = obj;
            ModelName = name;
            Policy_Owner = frmp;
            ModelIndex = index;
            toolTip1.IsBalloon = true;
            toolTip1.ShowAlways = true;
            toolTip1.SetToolTip(this.btnRunCalibration, "Run calibration.");
            toolTip1.SetToolTip(this.btnUpdateDetector, "Update detector setting.");
            toolTip1.SetToolTip(this.btnExit, "Exit (without save !).");
        }

        private void frmEventCalibration_Load(object sender, EventArgs e)
        {
            this.Text = ModelName + " (" + this.lblKey.Text + ") Detector Calibration Assistance";
            // By default the query covers the year up to the moment the form loads.
            dtEndDate.Value = DateTime.Now;
            dtStartDate.Value = DateTime.Now.AddDays(-365);
        }

        public void setParameters(string[,] parameters)
        {
            try
            {
                dgParameters.Rows.Clear();
                // The length of an [n,2] array is 2n, so halving it gives the row count: a 3×2
                // array has Length 6 and adds 3 rows. The array must have exactly two columns for
                // this to hold.
                for (int i = 0; i < parameters.Length / 2; i++)
                    dgParameters.Rows.Add(new object[] { parameters[i, 0], parameters[i, 1] });
            }
            catch (Exception ex)
            {
                // Errors are logged at level 4 and not rethrown, so the grid may keep only the
                // rows added before the failure.
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private void btnHide_Click(object sender, EventArgs e)
        {
            // Tells the policy form not to take calibration values; the form is only hidden, so
            // its grid is still there when it is shown again.
            Policy_Owner.IfToUpdateCaliberation = false;
            this.Hide();
        }

        private void btnRunCalibration_Click(object sender, EventArgs e)
        {
            // The scan runs on the UI thread, so the wait cursor covers all of it;
            // getHistoricalData catches its own exceptions, so the cursor is always restored.
            this.Cursor = Cursors.WaitCursor;
            getHistoricalData();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Rows = window (minutes), columns = difference. A cell counts the episodes (runs of
        /// consecutive readings) where the value differs by more than the difference from a
        /// reading taken within the window before it.
        /// </summary>
        public void getHistoricalData()
        {
            // Pooled connection index; -1 means no connection is held.
            int reader = -1;
            SqlDataReader st = null;
            DataTable dt = new DataTable();
            string csv = "difference,window,start time,end time,duration\n";
            frmProgressIndicator_withcancel frm = new frmProgressIndicator_withcancel();
            try
            {
                CaliberationGrid.Columns.Clear();
                CaliberationGrid.Rows.Clear();
                this.Text = ModelName + " (" + this.lblKey.Text + ") Detector Calibration Assistance";
                // Returns with the grid already cleared unless lblKey matches a variable name of
                // this model, ignoring case.
                if (Array.FindIndex(owner.myDataRepository.Models[ModelIndex].Variables, v => v.Name != null && v.Name.ToLower().Equals(lblKey.Text.ToLower())) == -1) return;
                reader = owner.myDBManager.GetFreeDBConn("getHistoricalDataforcaliberation_roc", ModelName);
                if (reader == -1)
                {
                    MessageBox.Show("Unable to open database");
                    return;
                }
                // The column name is put in brackets with any ] doubled, so a]b becomes [a]]b].
                // Readings come oldest first, and the window scan below depends on that order.
                SqlCommand cmd = new SqlCommand("Select TimeStamp,[" + lblKey.Text.Replace("]", "]]") + "] from ModelData where TimeStamp >= @from and TimeStamp <= @to and [" + lblKey.Text.Replace("]", "]]") + "] is not null order by TimeStamp asc", owner.myDBManager.dbConns[reader]);
                cmd.Parameters.AddWithValue("@from", dtStartDate.Value);
                cmd.Parameters.AddWithValue("@to", dtEndDate.Value);
                st = cmd.ExecuteReader();
                // The whole result is loaded before the connection is freed, and reader is reset
                // so the catch block receives -1 instead of this connection.
                dt.Load(st);
                owner.myDBManager.FreeDBConn(reader);
                reader = -1;
                int n = dt.Rows.Count;
                DateTime[] tm = new DateTime[n];
                double[] val = new double[n];
                for (int r = 0; r < n; r++)
                {
                    tm[r] = Convert.ToDateTime(dt.Rows[r][0]);
                    val[r] = Convert.ToDouble(dt.Rows[r][1]);
                }
                // The thresholds run from diff_min to diff_max in steps of diff_step as decimals,
                // so 0.5 to 2 by 0.5 gives exactly the columns 0.5, 1.0, 1.5 and 2.0 with no
                // rounding drift. Both loops need a positive step to end. btnUpdateDetector_Click
                // parses these headers back.
                decimal dmin = diff_min.Value, dmax = diff_max.Value, dstep = diff_step.Value;
                int wmin = Convert.ToInt32(min_window.Value), wmax = Convert.ToInt32(max_window.Value), wstep = Convert.ToInt32(window_interval.Value);
                CaliberationGrid.Columns.Add("Window", "Window");
                for (decimal d = dmin; d <= dmax; d += dstep)
                    CaliberationGrid.Columns.Add(d.ToString(), d.ToString());
                // The bar's value is the current window, so it shows how far w has gone toward
                // wmax.
                frm.SetProgressBarLimits(0, Math.Max(wmax, 1));
                frm.Show();
                for (int w = wmin; w <= wmax; w += wstep)
                {
                    frm.SetProgressBarValue(Math.Min(w, Math.Max(wmax, 1)), "Window: " + w + "/" + wmax);
                    // Cancel is checked once per window; on cancel, the rows already added stay in
                    // the grid and no CSV is written.
                    frm.bw.ReportProgress(w);
                    if (frm.bw.CancellationPending == true)
                    {
                        frm.Dispose();
                        return;
                    }
                    // change[r] = the largest difference between reading r and a reading up to w minutes before it
                    double[] change = new double[n];
                    // b is the first reading no more than w minutes before reading r, and because
                    // the times ascend it only moves forward. Example with w=10 and readings at 0,
                    // 4 and 12 minutes with values 5, 7 and 6: for r=1, b stays 0 and change is 2;
                    // for r=2, b moves to 1 because 12 minutes is too far back, so change is
                    // |6−7|=1. The first reading always keeps a change of 0.
                    for (int r = 0, b = 0; r < n; r++)
                    {
                        while ((tm[r] - tm[b]).TotalMinutes > w) b++;
                        for (int k = b; k < r; k++)
                            change[r] = Math.Max(change[r], Math.Abs(val[r] - val[k]));
                    }
                    string[] row = new string[CaliberationGrid.Columns.Count];
                    row[0] = w.ToString();
                    int c = 1;
                    for (decimal d = dmin; d <= dmax; d += dstep, c++)
                    {
                        int count = 0, start = -1;
                        // r runs one past the end so that a run reaching the last reading is still
                        // closed and counted. Example with change values 0, 2 and 1 and d=1.5:
                        // reading 1 starts a run, reading 2 ends it, and the result is one episode
                        // from tm[1] to tm[1] lasting 0 minutes.
                        for (int r = 0; r <= n; r++)
                        {
                            if (r < n && change[r] > (double)d)
                            {
                                if (start == -1) start = r;
                            }
                            else if (start != -1)
                            {
                                count++;
                                // Each episode row gives the threshold, the window, the times of
                                // the first and last readings in the run, and the span in minutes.
                                csv += d + "," + w + "," + tm[start] + "," + tm[r - 1] + "," + (tm[r - 1] - tm[start]).TotalMinutes + "\n";
                                start = -1;
                            }
                        }
                        row[c] = count.ToString();
                    }
                    CaliberationGrid.Rows.Add(row);
                }
                frm.Dispose();
                // The file is overwritten only after a full scan; a cancelled or failed scan
                // leaves the previous file as it was.
                using (StreamWriter outputFile = new StreamWriter("C:\\temp\\Caliberation_Results.csv", false))
                {
                    outputFile.WriteLine(csv);
                }
            }
            catch (Exception ex)
            {
                // On failure the held connection index, or -1, is handed back and the progress
                // form is disposed; the grid keeps whatever rows were added.
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                owner.myDBManager.FreeDBConn(reader);
                frm.Dispose();
            }
        }

        private void btnUpdateDetector_Click(object sender, EventArgs e)
        {
            try
            {
                // Column 0 holds the window value, so a cell there is rejected, as is an empty
                // cell or no selection.
                if (CaliberationGrid.SelectedCells.Count == 0 || CaliberationGrid.CurrentCell.Value == null || CaliberationGrid.CurrentCell.ColumnIndex == 0)
                {
                    MessageBox.Show("Select cell first");
                }
                else
                {
                    _chosen_window = Convert.ToInt32(CaliberationGrid.Rows[CaliberationGrid.CurrentCell.RowIndex].Cells[0].Value);
                    _chosen_difference = Convert.ToDouble(CaliberationGrid.Columns[CaliberationGrid.CurrentCell.ColumnIndex].HeaderText);
                    // Both chosen fields are set before the flag is raised and the policy form is
                    // called.
                    Policy_Owner.IfToUpdateCaliberation = true;
                    Policy_Owner.UpdateCaliberationFileds();
                    this.Hide();
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
    }
}
