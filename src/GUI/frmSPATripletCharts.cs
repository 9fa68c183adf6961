/*
 * Loads one triplet's time series from a SQL Server table named after `ObjectLinkid` and draws it
 * in a ChartDirector viewer, either as a line chart of Calc_T, AVG_T and Critical_T or as a
 * histogram of violation lengths. The constructor fills the form, sets a 30-day window ending now
 * and draws the line chart at once; afterwards the button reloads whichever chart type is
 * selected. Each loader writes into the shared `labels` and `data*` arrays, which the chart
 * builder then reads. The text "Error." in `lblLoadingMsg` is the signal that a loader failed.
 * `Application.DoEvents` inside the read loops keeps the form repainting while rows arrive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace DetectorThinClient.GUI
{
    public class frmSPATripletCharts : Form
    {
        /// <summary>
        /// Supplies the server name, database credentials and log manager; every catch block logs
        /// through it.
        /// </summary>
        Program owner;
        /// <summary>
        /// Shown read-only in `txtLinkDetails` by `displayLinkDetails`.
        /// </summary>
        public string description;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tbSwitches;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.CheckBox cbShowMarkers;
        private System.Windows.Forms.TextBox txtLinkDetails;
        private System.Windows.Forms.Label lblSPAObjectDescription;
        private System.Windows.Forms.Button btnGenerateCharts;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dtEnddate;
        private System.Windows.Forms.DateTimePicker dtStartTime;
        private System.Windows.Forms.ComboBox cmbChartType;
        private System.Windows.Forms.Label label31;
        private ChartDirector.WinChartViewer theChart;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.NumericUpDown DelayTime;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown SPALimitsChange;
        private System.Windows.Forms.CheckBox cbForceLimits;
        private System.Windows.Forms.Label lblLoadingMsg;
        /// <summary>
        /// Picks the table every loader reads, padded to five digits: 42 gives `Triplet_00042`.
        /// </summary>
        public int ObjectLinkid = -1;
        public int ObjectIndex = -1;
        /// <summary>
        /// Shared buffers: each loader fills them from index 0 and trims them to its row count.
        /// Index i of `labels` is the x-axis label for index i of the data arrays. They start with
        /// a million entries and grow one entry at a time once a read passes their length.
        /// </summary>
        private string[] labels = new string[1000000];
        private double[] data1 = new double[1000000];
        private double[] data2 = new double[1000000];
        private double[] data3 = new double[1000000];
        private double[] data4 = new double[1000000];
        /// <summary>
        /// Balloon tooltips on the input controls, set up once by `initTTT`.
        /// </summary>
        private ToolTip toolTip1 = new ToolTip();

        // Constructor
        public frmSPATripletCharts(Program obj, int id, int index, string _description)
        {
            // `InitializeComponent` must run first because every later step touches controls.
            // `init` must come before `displaySPALimitsDataChart`, which reads the date pickers
            // that `init` sets.
            try
            {
                InitializeComponent();
                owner = obj;
                ObjectLinkid = id;
                ObjectIndex = index;
                description = _description;
                initTTT();
                displayLinkDetails();
                // The license is registered before any chart object is created.
                ChartDirector.Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");
                init();
                displaySPALimitsDataChart();
            }
            catch (Exception ex)
            {
                // Same logging pattern as every catch here: message, class name, method name,
                // level 4 and thread name. The exception is not rethrown, so the form still opens.
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, (System.Reflection.MethodBase.GetCurrentMethod()).Name, 4, System.Threading.Thread.CurrentThread.Name);
                
            }
        }
        private void initTTT()
        {
            try
            {
                // `ShowAlways` keeps the tips working even when the form is not the active window.
                toolTip1.IsBalloon = true;
                toolTip1.ShowAlways = true;
                toolTip1.SetToolTip(this.btnGenerateCharts, "Display chart.");
                toolTip1.SetToolTip(this.dtStartTime, "Start date of data for selected chart");
                toolTip1.SetToolTip(this.dtEnddate, "End date of data for selected chart");
                toolTip1.SetToolTip(this.cbForceLimits, "Force limits for simulation of violation");
                toolTip1.SetToolTip(this.SPALimitsChange, "Change request of limit by percentages. Negative means smaller limits");
                toolTip1.SetToolTip(this.DelayTime, "Delay time in terms of samples");
              
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, (System.Reflection.MethodBase.GetCurrentMethod()).Name, 4, System.Threading.Thread.CurrentThread.Name);
            }

        }
        private void displayLinkDetails()
        {
            try
            {
                // Copies the description passed to the constructor into the read-only header box.
                txtLinkDetails.Text = description;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, (System.Reflection.MethodBase.GetCurrentMethod()).Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        private void init()
        {
            try
            {
                // The default range is the last 30 days up to the current moment. Index 0 is
                // "Triplets Limits", so the first click redraws the line chart.
                dtEnddate.Value = System.DateTime.Now;
                dtStartTime.Value = System.DateTime.Now.AddDays(-30);
                cmbChartType.SelectedIndex = 0;

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, (System.Reflection.MethodBase.GetCurrentMethod()).Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
        private void displaySPALimitsDataChart()
        {
            try
            {
                // Fills `labels` and `data1` to `data3`. On failure it sets "Error." and does not
                // rethrow, which is why the label is checked afterwards.
                getSPALimitsDataFromModel();
                // A failed read keeps its "Error." and draws nothing from the half-filled arrays.
                if (!lblLoadingMsg.Text.Equals("Error."))
                    displaySPALimitsCharts();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, (System.Reflection.MethodBase.GetCurrentMethod()).Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Reads every row in the picked range into the shared arrays: a formatted timestamp into
        /// `labels`, then Calc_T, AVG_T and Critical_T into `data1` to `data3`.
        /// </summary>
        private void getSPALimitsDataFromModel()
        {
            System.Data.SqlClient.SqlDataReader rdr = null;
            System.Data.SqlClient.SqlConnection conn;
            int N = 0;
            try
            {
                // Format "00000" zero-pads the id to five digits. Ids above 99999 keep all their
                // digits.
                string tableName = ("Triplet_" + ObjectLinkid.ToString("00000"));

                // Both ends of the range are inclusive. Ordering by TimeStamp makes array order
                // match time order, which the x-axis labels rely on. NOLOCK reads without taking
                // shared locks.
                string query = "Select * from " + tableName + " WITH(NOLOCK) " +
               " where TimeStamp >=@StartTime" +
              " and TimeStamp <=@EndTime" + " order by TimeStamp";
                // The catalog is fixed to SpatialModels. User and password come from the owner's
                // database manager through `SqlConnectionStringBuilder`. The connection timeout is
                // 900 seconds.
                conn = new System.Data.SqlClient.SqlConnection("Server = " + owner.ServerName.Trim() + "; Initial Catalog = " + 
                    "SpatialModels " + ";" + new System.Data.SqlClient.SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900"  ); // Create a connection
                this.lblLoadingMsg.Text = "Going to database...";
                conn.Open();
                System.Data.SqlClient.SqlCommand cmdFirstRows = new System.Data.SqlClient.SqlCommand(query, conn);
                // The dates go in as typed DateTime parameters, not as text in the query.
                cmdFirstRows.Parameters.Add("@StartTime", SqlDbType.DateTime).Value = dtStartTime.Value;
                cmdFirstRows.Parameters.Add("@EndTime", SqlDbType.DateTime).Value = dtEnddate.Value;
                rdr = cmdFirstRows.ExecuteReader();
                System.Windows.Forms.Application.DoEvents();
                // N counts rows read so far, and row N lands at index N-1. The `(double)` casts
                // need float columns; a NULL or other type throws, and the catch reports "Error.".
                while (rdr.Read())
                {
                    N++;
                    if (labels.Length < N)
                    {
                        System.Array.Resize(ref labels, N);
                        System.Array.Resize(ref data1, N);
                        System.Array.Resize(ref data2, N);
                        System.Array.Resize(ref data3, N);
                    }

                    labels[N - 1] = ((System.DateTime)rdr["TimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss");
                    data1[N - 1] = (double)rdr["Calc_T"];
                    data2[N - 1] = (double)rdr["AVG_T"];
                    data3[N - 1] = (double)rdr["Critical_T"];
                    this.lblLoadingMsg.Text = "Reading.." + labels[N - 1];
                    System.Windows.Forms.Application.DoEvents();
                }

                // Trims all three data arrays and the labels to exactly N. With no rows they
                // become empty, and the chart has nothing to plot.
                System.Array.Resize(ref labels, N);
                System.Array.Resize(ref data1, N);
                System.Array.Resize(ref data2, N);
                System.Array.Resize(ref data3, N);
                conn.Close();

            }
            catch (Exception ex)
            {
                // On failure the arrays keep whatever was filled before the error; the caller does
                // not draw them.
                this.Cursor = Cursors.Default;
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, (System.Reflection.MethodBase.GetCurrentMethod()).Name, 4, System.Threading.Thread.CurrentThread.Name);
                this.lblLoadingMsg.Text = "Error.";
            }
        }



        /// <summary>
        /// Builds the line chart from `labels` and `data1` to `data3`. It must run after a
        /// successful `getSPALimitsDataFromModel`, because it only reads the arrays.
        /// </summary>
        private void displaySPALimitsCharts()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                ChartDirector.Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");

                int iColor;
                // Chart width follows the form (Width minus 10) and height is fixed at 450. The
                // plot area below leaves 220 pixels of width for margins and legend.
                ChartDirector.XYChart c = new ChartDirector.XYChart(this.Width - 10, 450, 0xefefff, 0x000000, 1);

                c.setRoundedFrame();
                //
                // Set the plot area at (100, 40). Set the background to white and the border
                // of the plot area to -1 (transparent). The vertical and horizontal grid lines are set to
                // grey (0xcccccc).
                //
                c.setPlotArea(100, 40, this.Width - 220, 380, 0xffffff, -1, -1, 0xcccccc, 0xcccccc);

                // Set the title to appear on the x axis.
                c.xAxis().setTitle("Dates", "Arial Bold", 10);

                // The y axes scale to the data range, so no limits need to be set.
                c.xAxis().setLabelStyle("Arial Bold", 10);
                c.yAxis().setAutoScale();

                // `HexConverter` gives a "0x" string, and `Convert.ToInt32` with base 16 accepts
                // that prefix. Color.Blue gives "0x0000ff", which is 255.
                iColor = System.Convert.ToInt32(HexConverter(Color.Blue), 16);
                //
                // Add a line layer to the chart and add a data set to the layer.
                //
                ChartDirector.LineLayer layer = c.addLineLayer();
                c.yAxis().setColors(iColor, iColor, iColor);
                // Calc T is drawn in blue.
                layer.addDataSet(this.data1, iColor, "Calc T");

                c.yAxis2().setAutoScale();
                // Color.Green is (0,128,0), so this parses "0x008000" to 32768.
                iColor = System.Convert.ToInt32(HexConverter(Color.Green), 16);

                c.yAxis().setColors(iColor, iColor, iColor);

                c.addLineLayer2();

                // Average T is added to the same line layer as Calc T, in green.
                layer.addDataSet(this.data2, iColor, "Average T");

                // Color.Red gives "0xff0000", which is 16711680.
                iColor = System.Convert.ToInt32(HexConverter(Color.Red), 16);

                // Critical T gets its own line layer in red.
                c.addLineLayer().addDataSet(this.data3, iColor, "Critical T");
                
                // Set the labels on the x axis
                c.xAxis().setLabels(this.labels);

                // The legend sits at (80, 5) with a transparent background, so it shows over the
                // frame colour.
                c.addLegend(80, 5, false, "Arial Bold", 9).setBackground(ChartDirector.Chart.Transparent);

                // Integer division gives about five labels across the axis: 1000 rows give a step
                // of 200, so labels show at rows 0, 200, 400, 600 and 800.
                c.xAxis().setLabelStep((int)(this.labels.Length / 5));

                c.setRoundedFrame();
                // Assigning the chart to the viewer is what renders it.
                this.theChart.Chart = c;

                this.lblLoadingMsg.Text = "Charting....";
                System.Windows.Forms.Application.DoEvents();
                //
                // Set the image map for the chart
                //
                this.theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='Time {xLabel}: Value {value} '"); ;
                Cursor = Cursors.Default;
           
                this.lblLoadingMsg.Text = "Ready.";
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, (System.Reflection.MethodBase.GetCurrentMethod()).Name, 4, System.Threading.Thread.CurrentThread.Name);
            }

        }

        /// <summary>
        /// Builds a "0x" colour string from two lowercase hex digits each for red, green and blue;
        /// alpha is dropped. Red (255,0,0) gives "0xff0000". If it fails, the result stays empty.
        /// </summary>
        private string HexConverter(System.Drawing.Color c)
        {
            string RetMe = string.Empty;
            try
            {
                RetMe = "0x" + c.R.ToString("x2") + c.G.ToString("x2") + c.B.ToString("x2");

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, (System.Reflection.MethodBase.GetCurrentMethod()).Name, 4, System.Threading.Thread.CurrentThread.Name);
            }


            return RetMe;
        }
        /// <summary>
        /// Dispatches on the chart type: index 0 reloads and draws the line chart, and index 1
        /// loads and draws the violation histogram. For index 1, the Force Limits box chooses
        /// between counts from the database and counts computed here from adjusted limits.
        /// </summary>
        private void btnGenerateCharts_Click(object sender, EventArgs e)
        {
            try
            {
                // The viewer is enabled so its hover tips respond once a chart is drawn.
                theChart.Enabled = true;
                // No second load starts while this one reads, since the loaders share the arrays.
                btnGenerateCharts.Enabled = false;
                Cursor = Cursors.WaitCursor;
                // Both `if` blocks are tested against the same selection, and only one can match
                // because the list has two items.
                if (cmbChartType.SelectedIndex == 0)
                {
                    displaySPALimitsDataChart();
                }
                if (cmbChartType.SelectedIndex == 1)
                {
                    if (!cbForceLimits.Checked)
                    {
                        getSPALimitsViolationHistogramData();
                    }
                    else
                    {
                        getForcedSPALimitsViolationHistogramData();
                    }
                    // Index 0 checks for failure inside `displaySPALimitsDataChart`; this path has
                    // to check here.
                    if (!lblLoadingMsg.Text.Equals("Error."))
                        displaSPALimitsViolationChart();
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, (System.Reflection.MethodBase.GetCurrentMethod()).Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
            // Runs after the try block whether or not it failed, so the button is always
            // re-enabled.
            btnGenerateCharts.Enabled = true;

        }
        /// <summary>
        /// Histogram straight from the database: one bar per positive AlarmAgeMinutes value, with
        /// its row count as the height.
        /// </summary>
        private void getSPALimitsViolationHistogramData()
        {
            System.Data.SqlClient.SqlDataReader rdr = null;
            System.Data.SqlClient.SqlConnection conn;
            int N = 0;
            try
            {
                string tableName = ("Triplet_" + ObjectLinkid.ToString("00000"));

                // Groups rows in the range by AlarmAgeMinutes, skips zero and negative ages, and
                // orders bars by age. Ages 1, 1 and 2 give two rows: (NN=2, AGE=1) and (NN=1,
                // AGE=2).
                string query = "select Count(*) as NN,AlarmAgeMinutes as AGE from " + tableName + " WITH(NOLOCK) " + 
                   "where AlarmAgeMinutes>0 "+
               " and TimeStamp >=@StartTime" +
              " and TimeStamp <=@EndTime" + " group by AlarmAgeMinutes order by AlarmAgeMinutes ";

                conn = new System.Data.SqlClient.SqlConnection("Server = " + owner.ServerName.Trim() + "; Initial Catalog = " +
                   "SpatialModels " + ";" + new System.Data.SqlClient.SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900"); // Create a connection
                this.lblLoadingMsg.Text = "Going to database...";
                conn.Open();
                System.Data.SqlClient.SqlCommand cmdFirstRows = new System.Data.SqlClient.SqlCommand(query, conn);
                cmdFirstRows.Parameters.Add("@StartTime", SqlDbType.DateTime).Value = dtStartTime.Value;
                cmdFirstRows.Parameters.Add("@EndTime", SqlDbType.DateTime).Value = dtEnddate.Value;
                rdr = cmdFirstRows.ExecuteReader();
                System.Windows.Forms.Application.DoEvents();
                while (rdr.Read())
                {
                    N++;
                    if (labels.Length < N)
                    {
                        System.Array.Resize(ref labels, N);
                        System.Array.Resize(ref data1, N);
                        System.Array.Resize(ref data2, N);
                        System.Array.Resize(ref data3, N);
                        System.Array.Resize(ref data4, N);
                    }

                    // The `(int)` casts need integer columns: COUNT(*) returns int, and
                    // AlarmAgeMinutes must be int too, or the read throws.
                    labels[N - 1] = ((int)rdr["AGE"]).ToString();
                  
                    data1[N - 1] = (int)rdr["NN"];
                
                    this.lblLoadingMsg.Text = "Reading.." + labels[N - 1];
                    System.Windows.Forms.Application.DoEvents();
                }

                // Only `labels` and `data1` are trimmed, because the violation chart reads only
                // those two.
                System.Array.Resize(ref labels, N);
                System.Array.Resize(ref data1, N);
               
                conn.Close();

            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, (System.Reflection.MethodBase.GetCurrentMethod()).Name, 4, System.Threading.Thread.CurrentThread.Name);
                this.lblLoadingMsg.Text = "Error.";
            }
        }
        /// <summary>
        /// Rebuilds the violation histogram here from raw rows. It uses a limit shifted by
        /// `SPALimitsChange` percent and ignores the first `DelayTime` samples of each run over
        /// that limit.
        /// </summary>
        private void getForcedSPALimitsViolationHistogramData()
        {
            System.Data.SqlClient.SqlDataReader rdr = null;
            System.Data.SqlClient.SqlConnection conn;
            int N = 0;
            string tableName;
            double CRITTEMP = 0;
            double TLimit = 0;
            // Fresh 1440-entry arrays start every bin at zero, so counts from an earlier run
            // cannot carry over.
            labels = new string[1440];
            data1 = new double[1440];
            // M is the length of the current run of rows over the limit. S is the largest bin
            // reached, which is the longest run minus the delay.
            int S = 0;
            int M = 0;
            try
            {
                tableName = ("Triplet_" + ObjectLinkid.ToString("00000"));

                string query = "select * from " + tableName + " WITH(NOLOCK) " +
              " where TimeStamp >=@StartTime" +
              " and TimeStamp <=@EndTime" + " order by TimeStamp asc ";
                conn = new System.Data.SqlClient.SqlConnection("Server = " + owner.ServerName.Trim() + "; Initial Catalog = " +
                   "SpatialModels " + ";" + new System.Data.SqlClient.SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900"); // Create a connection
                this.lblLoadingMsg.Text = "Going to database...";
                conn.Open();
                System.Data.SqlClient.SqlCommand cmdFirstRows = new System.Data.SqlClient.SqlCommand(query, conn);
                cmdFirstRows.Parameters.Add("@StartTime", SqlDbType.DateTime).Value = dtStartTime.Value;
                cmdFirstRows.Parameters.Add("@EndTime", SqlDbType.DateTime).Value = dtEnddate.Value;
                rdr = cmdFirstRows.ExecuteReader();
                System.Windows.Forms.Application.DoEvents();
                while (rdr.Read())
                {
                    N++;
                    CRITTEMP = (double)rdr["Critical_T"];
                    double CalcTemp = (double)rdr["Calc_T"];
                    // The limit is Critical_T scaled by the percent change: Critical_T 80 with -10
                    // gives 80 + 80 × 0.01 × (-10) = 72. The control allows -30 to 30, so the
                    // limit runs from 70% to 130% of Critical_T.
                    TLimit = CRITTEMP + CRITTEMP * 0.01 * (double)(double)this.SPALimitsChange.Value;
                    // Strictly greater: a Calc_T equal to the limit ends the run.
                    if (CalcTemp > TLimit)
                    {
                        M++;
                        // With D=2 and five rows in a row over the limit, M goes 1 to 5. M=3, 4
                        // and 5 add one to indices 0, 1 and 2, and S becomes 3.
                        if (M > this.DelayTime.Value)
                        {
                            // Every sample of a long run adds to the bin for its own position past
                            // the delay, so a run of delayed length k adds one to each of bins 1
                            // to k, not only to bin k. Bin k is kept at index k - 1.
                            data1[M - (int)this.DelayTime.Value - 1]++;
                        }

                    }
                    else
                    {
                        // Any row at or under the limit resets the run, so the delay starts again
                        // on the next violation.
                        M = 0;

                    }
                    // Keeps the highest M minus D seen, so the trim below keeps every bin that was
                    // touched.
                    if (S < (M - (int)this.DelayTime.Value))
                    {
                        S = M - (int)this.DelayTime.Value;
                    }
                    // Shows the row count rather than a timestamp, since no timestamp is stored.
                    this.lblLoadingMsg.Text = "Reading.." + N.ToString();
                    System.Windows.Forms.Application.DoEvents();
                }

                // Trimming to S keeps bins 1 to S at indices 0 to S-1; bins start as 1440 entries,
                // matching the DelayTime maximum.
                System.Array.Resize(ref labels, S);
                // Labels are bin numbers starting at 1, so index i is labelled i+1. With no run
                // longer than the delay, S is 0 and both arrays are empty.
                System.Array.Resize(ref data1, S);
                for (int i = 0; i < S; i++)
                {
                    labels[i] = (i + 1).ToString();
                }

                conn.Close();

            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, (System.Reflection.MethodBase.GetCurrentMethod()).Name, 4, System.Threading.Thread.CurrentThread.Name);
                this.lblLoadingMsg.Text = "Error.";
            }
        }
        /// <summary>
        /// Draws `data1` as green bars against `labels` on a fixed 600 × 580 chart. It reads only
        /// those two arrays, whichever histogram loader filled them.
        /// </summary>
        private void displaSPALimitsViolationChart()
        {
            try
            {

                Cursor = Cursors.WaitCursor;

               ChartDirector.Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");


                //
                // Create an XYChart object 600 x 580 pixels in size.
                //
                ChartDirector.XYChart c = new ChartDirector.XYChart(600, 580);

                // Set the plotarea at (45, 30) and of size 540 x 500.
                //
                c.setPlotArea(45, 30, 540, 500);

                //
                // Add a title to the chart
                //
                c.addTitle("Frequency and Length of Violation of Spatial Limits");

                //
                // Add a title to the y axis
                //
                c.yAxis().setTitle("Number of times event occured", "Arial Bold Italic", 8);

                // Add a title to the x axis
                c.xAxis().setTitle("Length of Event (Samples)", "Arial Bold Italic", 8);

                // Add a green bar layer to the chart using the data set.
                //
                c.addBarLayer(data1, 0x00ff00);
                //
                // Set the labels on the x axis
                //
                c.xAxis().setLabels(this.labels);
                // Only every fifth bar gets an x label, starting with the first, to keep long
                // histograms readable.
                c.xAxis().setLabelStep(5);
                //
                // Output the chart
                //
                theChart.Chart = c;

                //include tool tip for the chart
                theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='{xLabel}: {value}'"); ;

                // The catch also resets the cursor, so a failed draw does not leave the wait
                // cursor showing.
                Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, (System.Reflection.MethodBase.GetCurrentMethod()).Name, 4, System.Threading.Thread.CurrentThread.Name);
               Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Disposes the designer's component container, if it was created, before the base form
        /// releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The `cmbChartType` item order sets the indices the button handler
        /// tests. `DelayTime` allows 0 to 1440 and `SPALimitsChange` allows -30 to 30.
        /// `btnGenerateCharts.Click` is wired to `btnGenerateCharts_Click`.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSPATripletCharts));
            this.tbSwitches = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.cbShowMarkers = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.lblInfo = new System.Windows.Forms.Label();
            this.DelayTime = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.SPALimitsChange = new System.Windows.Forms.NumericUpDown();
            this.cbForceLimits = new System.Windows.Forms.CheckBox();
            this.txtLinkDetails = new System.Windows.Forms.TextBox();
            this.lblSPAObjectDescription = new System.Windows.Forms.Label();
            this.btnGenerateCharts = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.dtEnddate = new System.Windows.Forms.DateTimePicker();
            this.dtStartTime = new System.Windows.Forms.DateTimePicker();
            this.cmbChartType = new System.Windows.Forms.ComboBox();
            this.label31 = new System.Windows.Forms.Label();
            this.theChart = new ChartDirector.WinChartViewer();
            this.lblLoadingMsg = new System.Windows.Forms.Label();
            this.tbSwitches.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DelayTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SPALimitsChange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.theChart)).BeginInit();
            this.SuspendLayout();
            // 
            // tbSwitches
            // 
            this.tbSwitches.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSwitches.Controls.Add(this.tabPage1);
            this.tbSwitches.Controls.Add(this.tabPage2);
            this.tbSwitches.Location = new System.Drawing.Point(985, 63);
            this.tbSwitches.Multiline = true;
            this.tbSwitches.Name = "tbSwitches";
            this.tbSwitches.SelectedIndex = 0;
            this.tbSwitches.Size = new System.Drawing.Size(221, 651);
            this.tbSwitches.TabIndex = 150;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.cbShowMarkers);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(213, 625);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Line";
            this.tabPage1.ToolTipText = "Line chart parameters";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // cbShowMarkers
            // 
            this.cbShowMarkers.AutoSize = true;
            this.cbShowMarkers.Location = new System.Drawing.Point(6, 6);
            this.cbShowMarkers.Name = "cbShowMarkers";
            this.cbShowMarkers.Size = new System.Drawing.Size(93, 17);
            this.cbShowMarkers.TabIndex = 29;
            this.cbShowMarkers.Text = "Show markers";
            this.cbShowMarkers.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.lblInfo);
            this.tabPage2.Controls.Add(this.DelayTime);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.label7);
            this.tabPage2.Controls.Add(this.SPALimitsChange);
            this.tabPage2.Controls.Add(this.cbForceLimits);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(213, 625);
            this.tabPage2.TabIndex = 4;
            this.tabPage2.Text = "Violation";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblInfo.Location = new System.Drawing.Point(5, 211);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(203, 41);
            this.lblInfo.TabIndex = 39;
            this.lblInfo.Text = "This chart type enables to simulate \r\namount of violation with different \r\nspatial limits and and delay time (samples)";
            // 
            // DelayTime
            // 
            this.DelayTime.Location = new System.Drawing.Point(18, 85);
            this.DelayTime.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.DelayTime.Name = "DelayTime";
            this.DelayTime.Size = new System.Drawing.Size(62, 20);
            this.DelayTime.TabIndex = 36;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(18, 69);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(103, 13);
            this.label8.TabIndex = 35;
            this.label8.Text = "Delay time (samples)";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(15, 30);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(113, 13);
            this.label7.TabIndex = 34;
            this.label7.Text = "SPA Limits change (%)";
            // 
            // SPALimitsChange
            // 
            this.SPALimitsChange.Location = new System.Drawing.Point(18, 46);
            this.SPALimitsChange.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.SPALimitsChange.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            -2147483648});
            this.SPALimitsChange.Name = "SPALimitsChange";
            this.SPALimitsChange.Size = new System.Drawing.Size(62, 20);
            this.SPALimitsChange.TabIndex = 33;
            // 
            // cbForceLimits
            // 
            this.cbForceLimits.AutoSize = true;
            this.cbForceLimits.Location = new System.Drawing.Point(16, 10);
            this.cbForceLimits.Name = "cbForceLimits";
            this.cbForceLimits.Size = new System.Drawing.Size(82, 17);
            this.cbForceLimits.TabIndex = 32;
            this.cbForceLimits.Text = "Force Limits";
            this.cbForceLimits.UseVisualStyleBackColor = true;
            // 
            // txtLinkDetails
            // 
            this.txtLinkDetails.Location = new System.Drawing.Point(121, 9);
            this.txtLinkDetails.Name = "txtLinkDetails";
            this.txtLinkDetails.ReadOnly = true;
            this.txtLinkDetails.Size = new System.Drawing.Size(535, 20);
            this.txtLinkDetails.TabIndex = 149;
            // 
            // lblSPAObjectDescription
            // 
            this.lblSPAObjectDescription.AutoSize = true;
            this.lblSPAObjectDescription.Location = new System.Drawing.Point(2, 9);
            this.lblSPAObjectDescription.Name = "lblSPAObjectDescription";
            this.lblSPAObjectDescription.Size = new System.Drawing.Size(105, 13);
            this.lblSPAObjectDescription.TabIndex = 148;
            this.lblSPAObjectDescription.Text = "SPA Link description";
            // 
            // btnGenerateCharts
            // 
            this.btnGenerateCharts.Image = ((System.Drawing.Image)(resources.GetObject("btnGenerateCharts.Image")));
            this.btnGenerateCharts.Location = new System.Drawing.Point(10, 63);
            this.btnGenerateCharts.Name = "btnGenerateCharts";
            this.btnGenerateCharts.Size = new System.Drawing.Size(45, 45);
            this.btnGenerateCharts.TabIndex = 147;
            this.btnGenerateCharts.UseVisualStyleBackColor = true;
            this.btnGenerateCharts.Click += new System.EventHandler(this.btnGenerateCharts_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(278, 46);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 13);
            this.label3.TabIndex = 146;
            this.label3.Text = "End date";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 145;
            this.label2.Text = "Start date";
            // 
            // dtEnddate
            // 
            this.dtEnddate.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            this.dtEnddate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtEnddate.Location = new System.Drawing.Point(348, 39);
            this.dtEnddate.Name = "dtEnddate";
            this.dtEnddate.ShowUpDown = true;
            this.dtEnddate.Size = new System.Drawing.Size(143, 20);
            this.dtEnddate.TabIndex = 144;
            // 
            // dtStartTime
            // 
            this.dtStartTime.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            this.dtStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtStartTime.Location = new System.Drawing.Point(62, 40);
            this.dtStartTime.Name = "dtStartTime";
            this.dtStartTime.ShowUpDown = true;
            this.dtStartTime.Size = new System.Drawing.Size(143, 20);
            this.dtStartTime.TabIndex = 143;
            // 
            // cmbChartType
            // 
            this.cmbChartType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbChartType.FormattingEnabled = true;
            this.cmbChartType.Items.AddRange(new object[] {
            "Triplets Limits",
            "Triplets limits violations"});
            this.cmbChartType.Location = new System.Drawing.Point(863, 8);
            this.cmbChartType.Name = "cmbChartType";
            this.cmbChartType.Size = new System.Drawing.Size(342, 21);
            this.cmbChartType.TabIndex = 142;
            // 
            // label31
            // 
            this.label31.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(798, 12);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(59, 13);
            this.label31.TabIndex = 141;
            this.label31.Text = "Chart Type";
            this.label31.Visible = false;
            // 
            // theChart
            // 
            this.theChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.theChart.AutoPopDelay = 5000;
            this.theChart.BackColor = System.Drawing.Color.Silver;
            this.theChart.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.theChart.ChartSizeMode = ChartDirector.WinChartSizeMode.StretchImage;
            this.theChart.HotSpotCursor = System.Windows.Forms.Cursors.Hand;
            this.theChart.InitialDelay = 500;
            this.theChart.Location = new System.Drawing.Point(62, 63);
            this.theChart.Margin = new System.Windows.Forms.Padding(4);
            this.theChart.Name = "theChart";
            this.theChart.ReshowDelay = 10;
            this.theChart.Size = new System.Drawing.Size(916, 651);
            this.theChart.TabIndex = 140;
            this.theChart.TabStop = false;
            // 
            // lblLoadingMsg
            // 
            this.lblLoadingMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLoadingMsg.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLoadingMsg.Location = new System.Drawing.Point(62, 718);
            this.lblLoadingMsg.Name = "lblLoadingMsg";
            this.lblLoadingMsg.Size = new System.Drawing.Size(1143, 23);
            this.lblLoadingMsg.TabIndex = 151;
            // 
            // frmSPATripletCharts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1217, 753);
            this.Controls.Add(this.lblLoadingMsg);
            this.Controls.Add(this.tbSwitches);
            this.Controls.Add(this.txtLinkDetails);
            this.Controls.Add(this.lblSPAObjectDescription);
            this.Controls.Add(this.btnGenerateCharts);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dtEnddate);
            this.Controls.Add(this.dtStartTime);
            this.Controls.Add(this.cmbChartType);
            this.Controls.Add(this.label31);
            this.Controls.Add(this.theChart);
            this.Name = "frmSPATripletCharts";
            this.ShowIcon = false;
            this.Text = "SPA Triplet Charts";
            this.tbSwitches.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DelayTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SPALimitsChange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.theChart)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
