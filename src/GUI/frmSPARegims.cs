/*
 * A Windows Forms window over SQL Server data. On load it fills the Flow Regimes tab from the
 * FlowRegims and SpecialDates tables of the SpatialModels catalog. On the Network Regimes tab,
 * clicking a row in dgSwitchRules stores that row's model catalog and variable name in
 * chart_DBName and chart_VarName, then displayRawDataCharts charts that variable. That method has
 * getDataFromModels read the last X hours of ModelData into the shared labels and data1 buffers,
 * then draws them as a ChartDirector line chart. A one-minute timer clears the switch-rules grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using ChartDirector;

namespace DetectorThinClient.GUI
{
    public class frmSPARegims : Form
    {
        /// <summary>
        /// Supplies the server name, database credentials and log manager used by every query and
        /// catch block.
        /// </summary>
        private Program owner;

        /// <summary>
        /// Set only by dgSwitchRules_Click from column 0. It is used as the Initial Catalog of the
        /// chart query.
        /// </summary>
        private string chart_DBName;

        /// <summary>
        /// Set only by dgSwitchRules_Click from column 1. It is the ModelData column being charted
        /// and is also used in the legend text.
        /// </summary>
        private string chart_VarName;

        /// <summary>
        /// Parallel to data1, one entry per chart point. getDataFromModels trims both arrays to the
        /// exact row count, so after a 500-row query the next query grows them one element per
        /// extra row from row 501 on.
        /// </summary>
        private string[] labels = new string[1000000];

        private double[] data1 = new double[1000000];

        private IContainer components;

        private TabControl tabControl1;

        private TabPage tabPage1;

        private DataGridView dgFlowRegimes;

        private TabPage tabPage2;

        private Label label1;

        private Button btnSaveAndExit;

        private Button btnAddField;

        private Button btnDeleteVar;

        private ListBox lstSpecialDates;

        private DataGridViewTextBoxColumn clmId;

        private DataGridViewTextBoxColumn clmFlowName;

        private DataGridViewTextBoxColumn clmActive;

        private DataGridViewTextBoxColumn clmYearMonth;

        private DataGridViewTextBoxColumn clmWeekDays;

        private DataGridViewTextBoxColumn clmStartHour;

        private DataGridViewTextBoxColumn clmEndHour;

        private Label label2;

        private DataGridView dgSwitchRules;

        private System.Windows.Forms.TextBox txtNetworkFlowRegim;

        private Label label5;

        private Button btnEditVar;

        private Button button1;

        private Button button2;

        private Button btnShowMonitoredData;

        private DataGridViewTextBoxColumn clmModel;

        private DataGridViewTextBoxColumn clmVar;

        private DataGridViewTextBoxColumn clmNumberOfRecords;

        private DataGridViewTextBoxColumn clmSwitchPoint;

        private DataGridViewTextBoxColumn clmLowSwitch;

        private DataGridViewTextBoxColumn clmHighSwitch;

        private DataGridViewTextBoxColumn clmDelayTime;

        private DataGridViewTextBoxColumn clmCurrentVal;

        private Button btnSaveChart;

        private NumericUpDown lastXHours;

        private Label label3;

        private GroupBox grpBox;

        private WinChartViewer theChart;

        private System.Windows.Forms.Timer updateScreen;

        private Label lblLoadingMsg;

        private Button btnColorVar1;

        public frmSPARegims(Program obj)
        {
            // Controls must exist before anything else runs; the Load handler that reads owner
            // fires only later, when the form is shown.
            InitializeComponent();
            owner = obj;
        }

        private void frmSPARegims_Load(object sender, EventArgs e)
        {
            // Each loader catches its own exceptions, so a failure in loadFlowRegimes does not
            // stop displaySpecialDates from running.
            try
            {
                loadFlowRegimes();
                displaySpecialDates();
            }

            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile((ex.Message), this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private void loadFlowRegimes()
        {
            SqlDataReader reader = null;
            // One seven-slot buffer is reused for every row, one slot per grid column in
            // clmId..clmEndHour order.
            string[] row = new string[7];
            SqlConnection conn = null;
            try
            {
                string sql = "Select * from FlowRegims with(NoLock) order by FlowId ";
                // Credentials go through SqlConnectionStringBuilder, so special characters in them
                // are quoted. Connection Timeout is in seconds.
                conn = new SqlConnection("Server = " + owner.ServerName.Trim() + "; Initial Catalog = " + "SpatialModels " + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900");
                conn.Open();
                SqlCommand thisCommand = new SqlCommand(sql, conn);
                reader = thisCommand.ExecuteReader();
                // Cleared before reading so a reload does not append duplicate rows.
                dgFlowRegimes.Rows.Clear();
                while (reader.Read())
                {
                    // Direct casts mean a NULL or wrong-typed column throws into the catch, which
                    // leaves only the rows added so far in the grid.
                    row[0] = ((int)reader["FlowId"]).ToString();
                    row[1] = (string)reader["FlowName"];
                    row[2] = ((int)reader["Active"]).ToString();
                    row[3] = (string)reader["YearMonth"];
                    row[4] = (string)reader["DaysWeek"];
                    row[5] = ((int)reader["StartHour"]).ToString();
                    row[6] = ((int)reader["EndHour"]).ToString();
                    dgFlowRegimes.Rows.Add(row);
                }

                conn.Close();
                // Drops the pooled connections for this connection string so none stays open after
                // the read.
                SqlConnection.ClearPool(conn);
            }

            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile((ex.Message), this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private void loadSpecialDates()
        {
        }

        private void dgFlowRegimes_DoubleClick(object sender, EventArgs e)
        {
        }

        private void displaySpecialDates()
        {
            SqlDataReader reader = null;
            SqlConnection conn = null;
            try
            {
                string sql = "Select * from SpecialDates with(NoLock) order by SpecialDate ";
                conn = new SqlConnection("Server = " + owner.ServerName.Trim() + "; Initial Catalog = " + "SpatialModels " + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900");
                conn.Open();
                SqlCommand thisCommand = new SqlCommand(sql, conn);
                reader = thisCommand.ExecuteReader();
                lstSpecialDates.Items.Clear();
                while (reader.Read())
                {
                    // In yyyy/MM/dd form, the list's alphabetical Sorted order is also date order.
                    string date = ((DateTime)reader["SpecialDate"]).ToString("yyyy/MM/dd");
                    int DType = (int)reader["DateType"];
                    // Only DateType 0, 1 and 2 are listed; rows with any other value are skipped.
                    if (DType == 0)
                    {
                        lstSpecialDates.Items.Add(date + " : [WeekDay]");
                    }

                    if (DType == 1)
                    {
                        lstSpecialDates.Items.Add(date + " : [PreFree]");
                    }

                    if (DType == 2)
                    {
                        lstSpecialDates.Items.Add(date + " : [FreeDay]");
                    }
                }

                conn.Close();
                SqlConnection.ClearPool(conn);
            }

            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile((ex.Message), this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Only clears dgSwitchRules. It is called every minute by the timer and before a
        /// button-driven redraw.
        /// </summary>
        private void displaynetworkRules()
        {
            try
            {
                dgSwitchRules.Rows.Clear();
            }

            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile((ex.Message), this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private void btnShowMonitoredData_Click(object sender, EventArgs e)
        {
            try
            {
                displaynetworkRules();
                displayRawDataCharts();
            }

            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile((ex.Message), this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private void updateScreen_Tick(object sender, EventArgs e)
        {
            try
            {
                displaynetworkRules();
            }

            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile((ex.Message), this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private void getDataFromModels()
        {
            SqlDataReader reader = null;
            SqlConnection conn = null;
            int numOfrecords = 0;
            try
            {
                // Doubling ']' keeps the variable name inside its brackets. For example, a]b
                // becomes [a]]b].
                string sql = "Select TimeStamp,[" + chart_VarName.Replace("]", "]]") + "] from ModelData with(NoLock) ";
                string cond = " where TimeStamp >='";
                // lastXHours is limited to 1..72 (default 12). At 14:00 with 12, the window runs
                // from 02:00 to 14:00. The invariant culture keeps the date text independent of
                // user settings.
                string cond2 = sql + cond + DateTime.Now.AddHours(-(int)lastXHours.Value).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                string cond3 = " and TimeStamp <='";
                sql = cond2 + cond3 + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                sql += " order by TimeStamp";
                conn = new SqlConnection("Server = " + owner.ServerName.Trim() + "; Initial Catalog =" + chart_DBName.Trim() + ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900");
                lblLoadingMsg.Text = "Going to database...";
                conn.Open();
                SqlCommand thisCommand = new SqlCommand(sql, conn);
                reader = thisCommand.ExecuteReader();
                // Lets the status label repaint during long reads. It also lets other queued UI
                // events run while the query is in progress.
                Application.DoEvents();
                while (reader.Read())
                {
                    numOfrecords++;
                    // Grows both arrays together only once the count passes their length, so they
                    // stay the same size.
                    if (labels.Length < numOfrecords)
                    {
                        Array.Resize(ref labels, numOfrecords);
                        Array.Resize(ref data1, numOfrecords);
                    }

                    labels[numOfrecords - 1] = ((DateTime)reader["TimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss");
                    // The column value is read by name and unboxed straight to double. A NULL
                    // reading or a non-float column throws, which goes to the catch and empties
                    // the arrays.
                    data1[numOfrecords - 1] = (double)reader[chart_VarName];
                    lblLoadingMsg.Text = "Reading.." + labels[numOfrecords - 1];
                    Application.DoEvents();
                }

                // Trims to the rows actually read; zero rows leaves both arrays empty.
                Array.Resize(ref labels, numOfrecords);
                Array.Resize(ref data1, numOfrecords);
                conn.Close();
            }

            catch (Exception ex)
            {
                // A failed read leaves no points, so the chart is not drawn from the buffers of an
                // earlier query. Also resets the wait cursor set by displayRawDataCharts.
                Array.Resize(ref labels, 0);
                Array.Resize(ref data1, 0);
                if (conn != null) conn.Close();
                Cursor = Cursors.Default;
                owner.myLogManager.AddLine2LogFile((ex.Message), this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private string HexConverter(Color c)
        {
            string res = string.Empty;
            try
            {
                // Builds 0xRRGGBB and drops alpha. Color (255,128,0) gives "0xff8000", which
                // Convert.ToUInt32 with base 16 turns into 16744448.
                res = "0x" + c.R.ToString("x2") + c.G.ToString("x2") + c.B.ToString("x2");
            }

            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile((ex.Message), this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }

            return res;
        }

        private void displayRawDataCharts()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                Chart.setLicenseCode("CHARTDIRECTOR_LICENSE_CODE");
                // Fills labels and data1 first. If this query fails, they are empty and the chart
                // is drawn without points.
                getDataFromModels();
                // Chart width follows the form width, and the plot area is 210 pixels narrower.
                // The chart is 250 high, with a 170-high plot starting at y=40.
                XYChart c = new XYChart(Width - 10, 250, 15658751, 0, 1);
                c.setRoundedFrame();
                c.setPlotArea(100, 40, Width - 220, 170, 16777215, -1, -1, 13421772, 13421772);
                c.xAxis().setTitle("Dates", "Arial Bold", 10.0);
                c.xAxis().setLabelStyle("Arial Bold", 10.0);
                // The series colour comes from btnColorVar1's back colour (ActiveCaption by
                // default; the button is hidden).
                int color1 = (int)Convert.ToUInt32(HexConverter(btnColorVar1.BackColor), 16);
                c.yAxis().setColors(color1, color1, color1);
                LineLayer layer1 = c.addLineLayer();
                layer1.addDataSet(data1, color1, chart_VarName + " [" + chart_DBName + "]");
                c.xAxis().setLabels(labels);
                c.addLegend(80, 5, false, "Arial Bold", 9.0).setBackground(-16777216);
                // Aims for about five x labels. For example, 500 points gives a step of 100; fewer
                // than 5 points gives 0.
                c.xAxis().setLabelStep(labels.Length / 5);
                c.setRoundedFrame();
                theChart.Chart = c;
                lblLoadingMsg.Text = "Charting....";
                Application.DoEvents();
                // Hover tooltips show each point's time label and value.
                theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='Time {xLabel}: Value {value} '");
                Cursor = Cursors.Default;
                lblLoadingMsg.Text = "Ready.";
            }

            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                owner.myLogManager.AddLine2LogFile((ex.Message), this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }

        private void dgSwitchRules_Click(object sender, EventArgs e)
        {
            try
            {
                // CurrentRow is null when the grid is empty, and then nothing is charted.
                if (dgSwitchRules.CurrentRow != null)
                {
                    // A null cell makes Value.ToString throw. The catch then restores the cursor
                    // and logs the error.
                    chart_DBName = dgSwitchRules[0, dgSwitchRules.CurrentRow.Index].Value.ToString();
                    chart_VarName = dgSwitchRules[1, dgSwitchRules.CurrentRow.Index].Value.ToString();
                    displayRawDataCharts();
                }
            }

            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                owner.myLogManager.AddLine2LogFile((ex.Message), this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the updateScreen timer, so disposing it also releases the timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds both tabs and wires the Load, DoubleClick, Click and Tick handlers. It also sets
        /// lastXHours to 1..72 (default 12) and starts the 60000 ms timer at once.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetectorThinClient.GUI.frmSPARegims));
            tabControl1 = new System.Windows.Forms.TabControl();
            tabPage1 = new System.Windows.Forms.TabPage();
            label2 = new System.Windows.Forms.Label();
            lstSpecialDates = new System.Windows.Forms.ListBox();
            btnDeleteVar = new System.Windows.Forms.Button();
            btnAddField = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            btnSaveAndExit = new System.Windows.Forms.Button();
            dgFlowRegimes = new System.Windows.Forms.DataGridView();
            clmId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmFlowName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmActive = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmYearMonth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmWeekDays = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmStartHour = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmEndHour = new System.Windows.Forms.DataGridViewTextBoxColumn();
            tabPage2 = new System.Windows.Forms.TabPage();
            btnSaveChart = new System.Windows.Forms.Button();
            btnShowMonitoredData = new System.Windows.Forms.Button();
            txtNetworkFlowRegim = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            btnEditVar = new System.Windows.Forms.Button();
            button1 = new System.Windows.Forms.Button();
            button2 = new System.Windows.Forms.Button();
            dgSwitchRules = new System.Windows.Forms.DataGridView();
            clmModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmVar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmNumberOfRecords = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmSwitchPoint = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmLowSwitch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmHighSwitch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmDelayTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmCurrentVal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            grpBox = new System.Windows.Forms.GroupBox();
            theChart = new ChartDirector.WinChartViewer();
            label3 = new System.Windows.Forms.Label();
            lastXHours = new System.Windows.Forms.NumericUpDown();
            updateScreen = new System.Windows.Forms.Timer(components);
            lblLoadingMsg = new System.Windows.Forms.Label();
            btnColorVar1 = new System.Windows.Forms.Button();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgFlowRegimes).BeginInit();
            tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgSwitchRules).BeginInit();
            grpBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)theChart).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lastXHours).BeginInit();
            SuspendLayout();
            tabControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Location = new System.Drawing.Point(13, 13);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(1079, 776);
            tabControl1.TabIndex = 0;
            tabPage1.Controls.Add(label2);
            tabPage1.Controls.Add(lstSpecialDates);
            tabPage1.Controls.Add(btnDeleteVar);
            tabPage1.Controls.Add(btnAddField);
            tabPage1.Controls.Add(label1);
            tabPage1.Controls.Add(btnSaveAndExit);
            tabPage1.Controls.Add(dgFlowRegimes);
            tabPage1.Location = new System.Drawing.Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new System.Windows.Forms.Padding(3);
            tabPage1.Size = new System.Drawing.Size(1071, 750);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "Flow Regimes";
            tabPage1.UseVisualStyleBackColor = true;
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(66, 493);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(124, 13);
            label2.TabIndex = 38;
            label2.Text = "(double click line for edit)";
            lstSpecialDates.FormattingEnabled = true;
            lstSpecialDates.HorizontalScrollbar = true;
            lstSpecialDates.Location = new System.Drawing.Point(69, 564);
            lstSpecialDates.Name = "lstSpecialDates";
            lstSpecialDates.Size = new System.Drawing.Size(996, 173);
            lstSpecialDates.Sorted = true;
            lstSpecialDates.TabIndex = 37;
            btnDeleteVar.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            btnDeleteVar.Image = (System.Drawing.Image)resources.GetObject("btnDeleteVar.Image");
            btnDeleteVar.Location = new System.Drawing.Point(6, 589);
            btnDeleteVar.Name = "btnDeleteVar";
            btnDeleteVar.Size = new System.Drawing.Size(45, 45);
            btnDeleteVar.TabIndex = 36;
            btnDeleteVar.UseVisualStyleBackColor = true;
            btnAddField.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            btnAddField.Image = (System.Drawing.Image)resources.GetObject("btnAddField.Image");
            btnAddField.Location = new System.Drawing.Point(6, 538);
            btnAddField.Name = "btnAddField";
            btnAddField.Size = new System.Drawing.Size(45, 45);
            btnAddField.TabIndex = 35;
            btnAddField.UseVisualStyleBackColor = true;
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label1.Location = new System.Drawing.Point(65, 528);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(135, 24);
            label1.TabIndex = 23;
            label1.Text = "Special dates";
            btnSaveAndExit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnSaveAndExit.Image = (System.Drawing.Image)resources.GetObject("btnSaveAndExit.Image");
            btnSaveAndExit.Location = new System.Drawing.Point(15, 7);
            btnSaveAndExit.Name = "btnSaveAndExit";
            btnSaveAndExit.Size = new System.Drawing.Size(45, 45);
            btnSaveAndExit.TabIndex = 22;
            btnSaveAndExit.UseVisualStyleBackColor = true;
            dgFlowRegimes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgFlowRegimes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[7] { clmId, clmFlowName, clmActive, clmYearMonth, clmWeekDays, clmStartHour, clmEndHour });
            dgFlowRegimes.Location = new System.Drawing.Point(66, 7);
            dgFlowRegimes.Name = "dgFlowRegimes";
            dgFlowRegimes.RowHeadersVisible = false;
            dgFlowRegimes.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dgFlowRegimes.Size = new System.Drawing.Size(999, 483);
            dgFlowRegimes.TabIndex = 0;
            dgFlowRegimes.DoubleClick += new System.EventHandler(dgFlowRegimes_DoubleClick);
            clmId.FillWeight = 50f;
            clmId.Frozen = true;
            clmId.HeaderText = "Flow Id";
            clmId.Name = "clmId";
            clmId.ReadOnly = true;
            clmId.Width = 50;
            clmFlowName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            clmFlowName.HeaderText = "Flow Name";
            clmFlowName.Name = "clmFlowName";
            clmFlowName.ReadOnly = true;
            clmActive.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            clmActive.HeaderText = "Active";
            clmActive.Name = "clmActive";
            clmActive.ReadOnly = true;
            clmActive.Width = 62;
            clmYearMonth.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            clmYearMonth.HeaderText = "YearMonth";
            clmYearMonth.Name = "clmYearMonth";
            clmYearMonth.ReadOnly = true;
            clmYearMonth.Width = 84;
            clmWeekDays.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            clmWeekDays.HeaderText = "WeekDays";
            clmWeekDays.Name = "clmWeekDays";
            clmWeekDays.ReadOnly = true;
            clmWeekDays.Width = 85;
            clmStartHour.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            clmStartHour.HeaderText = "StartHour";
            clmStartHour.Name = "clmStartHour";
            clmStartHour.ReadOnly = true;
            clmStartHour.Width = 77;
            clmEndHour.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            clmEndHour.HeaderText = "End Hour";
            clmEndHour.Name = "clmEndHour";
            clmEndHour.ReadOnly = true;
            clmEndHour.Width = 71;
            tabPage2.Controls.Add(btnColorVar1);
            tabPage2.Controls.Add(lblLoadingMsg);
            tabPage2.Controls.Add(lastXHours);
            tabPage2.Controls.Add(label3);
            tabPage2.Controls.Add(grpBox);
            tabPage2.Controls.Add(btnSaveChart);
            tabPage2.Controls.Add(btnShowMonitoredData);
            tabPage2.Controls.Add(txtNetworkFlowRegim);
            tabPage2.Controls.Add(label5);
            tabPage2.Controls.Add(btnEditVar);
            tabPage2.Controls.Add(button1);
            tabPage2.Controls.Add(button2);
            tabPage2.Controls.Add(dgSwitchRules);
            tabPage2.Location = new System.Drawing.Point(4, 22);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new System.Windows.Forms.Padding(3);
            tabPage2.Size = new System.Drawing.Size(1071, 750);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "Network Regimes";
            tabPage2.UseVisualStyleBackColor = true;
            btnSaveChart.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnSaveChart.Enabled = false;
            btnSaveChart.Image = (System.Drawing.Image)resources.GetObject("btnSaveChart.Image");
            btnSaveChart.Location = new System.Drawing.Point(6, 159);
            btnSaveChart.Name = "btnSaveChart";
            btnSaveChart.Size = new System.Drawing.Size(45, 45);
            btnSaveChart.TabIndex = 120;
            btnSaveChart.UseVisualStyleBackColor = true;
            btnShowMonitoredData.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            btnShowMonitoredData.Image = (System.Drawing.Image)resources.GetObject("btnShowMonitoredData.Image");
            btnShowMonitoredData.Location = new System.Drawing.Point(6, 210);
            btnShowMonitoredData.Name = "btnShowMonitoredData";
            btnShowMonitoredData.Size = new System.Drawing.Size(45, 45);
            btnShowMonitoredData.TabIndex = 85;
            btnShowMonitoredData.UseVisualStyleBackColor = true;
            btnShowMonitoredData.Click += new System.EventHandler(btnShowMonitoredData_Click);
            txtNetworkFlowRegim.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtNetworkFlowRegim.Location = new System.Drawing.Point(242, 287);
            txtNetworkFlowRegim.Name = "txtNetworkFlowRegim";
            txtNetworkFlowRegim.ReadOnly = true;
            txtNetworkFlowRegim.Size = new System.Drawing.Size(432, 31);
            txtNetworkFlowRegim.TabIndex = 45;
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label5.Location = new System.Drawing.Point(53, 294);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(183, 20);
            label5.TabIndex = 44;
            label5.Text = "Current network state";
            btnEditVar.Enabled = false;
            btnEditVar.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            btnEditVar.Image = (System.Drawing.Image)resources.GetObject("btnEditVar.Image");
            btnEditVar.Location = new System.Drawing.Point(6, 57);
            btnEditVar.Name = "btnEditVar";
            btnEditVar.Size = new System.Drawing.Size(45, 45);
            btnEditVar.TabIndex = 39;
            btnEditVar.UseVisualStyleBackColor = true;
            button1.Enabled = false;
            button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            button1.Image = (System.Drawing.Image)resources.GetObject("button1.Image");
            button1.Location = new System.Drawing.Point(6, 108);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(45, 45);
            button1.TabIndex = 38;
            button1.UseVisualStyleBackColor = true;
            button2.Enabled = false;
            button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            button2.Image = (System.Drawing.Image)resources.GetObject("button2.Image");
            button2.Location = new System.Drawing.Point(6, 6);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(45, 45);
            button2.TabIndex = 37;
            button2.UseVisualStyleBackColor = true;
            dgSwitchRules.AllowUserToAddRows = false;
            dgSwitchRules.AllowUserToDeleteRows = false;
            dgSwitchRules.AllowUserToResizeColumns = false;
            dgSwitchRules.AllowUserToResizeRows = false;
            dgSwitchRules.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgSwitchRules.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[8] { clmModel, clmVar, clmNumberOfRecords, clmSwitchPoint, clmLowSwitch, clmHighSwitch, clmDelayTime, clmCurrentVal });
            dgSwitchRules.Location = new System.Drawing.Point(57, 6);
            dgSwitchRules.Name = "dgSwitchRules";
            dgSwitchRules.ReadOnly = true;
            dgSwitchRules.RowHeadersVisible = false;
            dgSwitchRules.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dgSwitchRules.Size = new System.Drawing.Size(991, 274);
            dgSwitchRules.TabIndex = 0;
            dgSwitchRules.Click += new System.EventHandler(dgSwitchRules_Click);
            clmModel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            clmModel.HeaderText = "Model";
            clmModel.Name = "clmModel";
            clmModel.ReadOnly = true;
            clmVar.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            clmVar.HeaderText = "Variable";
            clmVar.Name = "clmVar";
            clmVar.ReadOnly = true;
            clmVar.Width = 70;
            clmNumberOfRecords.HeaderText = "Records";
            clmNumberOfRecords.Name = "clmNumberOfRecords";
            clmNumberOfRecords.ReadOnly = true;
            clmSwitchPoint.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            clmSwitchPoint.HeaderText = "Switch Point";
            clmSwitchPoint.Name = "clmSwitchPoint";
            clmSwitchPoint.ReadOnly = true;
            clmSwitchPoint.Width = 84;
            clmLowSwitch.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            clmLowSwitch.HeaderText = "Positive Derivative";
            clmLowSwitch.Name = "clmLowSwitch";
            clmLowSwitch.ReadOnly = true;
            clmLowSwitch.Width = 110;
            clmHighSwitch.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            clmHighSwitch.HeaderText = "Negative Derivative";
            clmHighSwitch.Name = "clmHighSwitch";
            clmHighSwitch.ReadOnly = true;
            clmHighSwitch.Width = 115;
            clmDelayTime.HeaderText = "Delay";
            clmDelayTime.Name = "clmDelayTime";
            clmDelayTime.ReadOnly = true;
            clmCurrentVal.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            clmCurrentVal.HeaderText = "Current State";
            clmCurrentVal.Name = "clmCurrentVal";
            clmCurrentVal.ReadOnly = true;
            clmCurrentVal.Width = 87;
            grpBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grpBox.Controls.Add(theChart);
            grpBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            grpBox.Location = new System.Drawing.Point(57, 330);
            grpBox.Name = "grpBox";
            grpBox.Size = new System.Drawing.Size(991, 383);
            grpBox.TabIndex = 121;
            grpBox.TabStop = false;
            theChart.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            theChart.AutoPopDelay = 5000;
            theChart.BackColor = System.Drawing.Color.Silver;
            theChart.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            theChart.ChartSizeMode = ChartDirector.WinChartSizeMode.FitRatioWithBounds;
            theChart.HotSpotCursor = System.Windows.Forms.Cursors.Hand;
            theChart.InitialDelay = 500;
            theChart.Location = new System.Drawing.Point(7, 20);
            theChart.Margin = new System.Windows.Forms.Padding(4);
            theChart.Name = "theChart";
            theChart.ReshowDelay = 10;
            theChart.Size = new System.Drawing.Size(977, 355);
            theChart.TabIndex = 40;
            theChart.TabStop = false;
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label3.Location = new System.Drawing.Point(818, 294);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(154, 20);
            label3.TabIndex = 122;
            label3.Text = "Show last X hours";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lastXHours.Location = new System.Drawing.Point(989, 293);
            lastXHours.Maximum = new decimal(new int[4] { 72, 0, 0, 0 });
            lastXHours.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
            lastXHours.Name = "lastXHours";
            lastXHours.Size = new System.Drawing.Size(59, 20);
            lastXHours.TabIndex = 123;
            lastXHours.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            lastXHours.Value = new decimal(new int[4] { 12, 0, 0, 0 });
            updateScreen.Enabled = true;
            updateScreen.Interval = 60000;
            updateScreen.Tick += new System.EventHandler(updateScreen_Tick);
            lblLoadingMsg.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblLoadingMsg.Location = new System.Drawing.Point(57, 720);
            lblLoadingMsg.Name = "lblLoadingMsg";
            lblLoadingMsg.Size = new System.Drawing.Size(991, 27);
            lblLoadingMsg.TabIndex = 124;
            btnColorVar1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            btnColorVar1.Location = new System.Drawing.Point(709, 291);
            btnColorVar1.Name = "btnColorVar1";
            btnColorVar1.Size = new System.Drawing.Size(75, 23);
            btnColorVar1.TabIndex = 125;
            btnColorVar1.Text = "Color";
            btnColorVar1.UseVisualStyleBackColor = false;
            btnColorVar1.Visible = false;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1104, 801);
            Controls.Add(tabControl1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSPARegims";
            ShowIcon = false;
            Text = "Spatial model regimes manager";
            Load += new System.EventHandler(frmSPARegims_Load);
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgFlowRegimes).EndInit();
            tabPage2.ResumeLayout(false);
            tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgSwitchRules).EndInit();
            grpBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)theChart).EndInit();
            ((System.ComponentModel.ISupportInitialize)lastXHours).EndInit();
            ResumeLayout(false);
        }
    }
}
