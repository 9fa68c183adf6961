namespace DralaLia.Panels
{
    partial class ChartsViewer
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grpBox = new System.Windows.Forms.GroupBox();
            this.pnlEventsTimeLine = new System.Windows.Forms.Panel();
            this.theChart = new ChartDirector.WinChartViewer();
            this.tbChartsParameters = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.label15 = new System.Windows.Forms.Label();
            this.lstEvents = new System.Windows.Forms.CheckedListBox();
            this.clbVars = new System.Windows.Forms.CheckedListBox();
            this.label31 = new System.Windows.Forms.Label();
            this.cmbChartType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbCombinations = new System.Windows.Forms.ComboBox();
            this.rbOnLineChart = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.LastXDays = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.LastXHoures = new System.Windows.Forms.NumericUpDown();
            this.rbHistoryChart = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.dtStartTime = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.dtEnddate = new System.Windows.Forms.DateTimePicker();
            this.btnGetFirstDate = new System.Windows.Forms.Button();
            this.btnShiftWindowPriv = new System.Windows.Forms.Button();
            this.btnShiftWindowNext = new System.Windows.Forms.Button();
            this.btnGetLastDate = new System.Windows.Forms.Button();
            this.btnRefershChart = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnCreatePDF = new System.Windows.Forms.Button();
            this.btnTagHistoricalRecords = new System.Windows.Forms.Button();
            this.cbFollowProcess = new System.Windows.Forms.CheckBox();
            this.marklabel = new System.Windows.Forms.Label();
            this.selectMarkByRule = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtRecords = new System.Windows.Forms.TextBox();
            this.lblLoadingMsg = new System.Windows.Forms.Label();
            this.grpVar1 = new System.Windows.Forms.GroupBox();
            this.btnColorVar1 = new System.Windows.Forms.Button();
            this.cbAutoScale1 = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtLow1 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtHigh1 = new System.Windows.Forms.TextBox();
            this.lblVarMessage1 = new System.Windows.Forms.Label();
            this.grpVar2 = new System.Windows.Forms.GroupBox();
            this.btnColorVar2 = new System.Windows.Forms.Button();
            this.cbAutoScale2 = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtLow2 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtHigh2 = new System.Windows.Forms.TextBox();
            this.lblVarMessage2 = new System.Windows.Forms.Label();
            this.grpVar3 = new System.Windows.Forms.GroupBox();
            this.btnColorVar3 = new System.Windows.Forms.Button();
            this.cbAutoScale3 = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtLow3 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtHigh3 = new System.Windows.Forms.TextBox();
            this.lblVarMessage3 = new System.Windows.Forms.Label();
            this.grpVar4 = new System.Windows.Forms.GroupBox();
            this.btnColorVar4 = new System.Windows.Forms.Button();
            this.cbAutoScale4 = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtLow4 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtHigh4 = new System.Windows.Forms.TextBox();
            this.lblVarMessage4 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.cbShowValidOnly = new System.Windows.Forms.CheckBox();
            this.cbSampleData = new System.Windows.Forms.CheckBox();
            this.cbShowAvgLimit5s = new System.Windows.Forms.CheckBox();
            this.cbShowManualSamples = new System.Windows.Forms.CheckBox();
            this.cbMarkAllEvents = new System.Windows.Forms.CheckBox();
            this.cbHistogramALData = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.Label();
            this.cbShowTopolog = new System.Windows.Forms.CheckBox();
            this.cbShowDistancetoCluster = new System.Windows.Forms.CheckBox();
            this.cbShowAbsolutCases = new System.Windows.Forms.CheckBox();
            this.cbShowOperational = new System.Windows.Forms.CheckBox();
            this.label18 = new System.Windows.Forms.Label();
            this.cbManualY = new System.Windows.Forms.CheckBox();
            this.lblLowM = new System.Windows.Forms.Label();
            this.txtLowM = new System.Windows.Forms.TextBox();
            this.lblHighM = new System.Windows.Forms.Label();
            this.txtHighM = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.cbYasLog = new System.Windows.Forms.CheckBox();
            this.label20 = new System.Windows.Forms.Label();
            this.cbMinimumDensity = new System.Windows.Forms.CheckBox();
            this.txtMinimumDensity = new System.Windows.Forms.TextBox();
            this.dcScale = new System.Windows.Forms.GroupBox();
            this.rbScale1 = new System.Windows.Forms.RadioButton();
            this.rbScale2 = new System.Windows.Forms.RadioButton();
            this.rbScale3 = new System.Windows.Forms.RadioButton();
            this.dgSamples = new System.Windows.Forms.DataGridView();
            this.rbOnLine = new System.Windows.Forms.RadioButton();
            this.rbHistorical = new System.Windows.Forms.RadioButton();
            this.clmDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmFreeCL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmTotalCL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmTu = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tmrFollowProcess = new System.Windows.Forms.Timer(this.components);
            this.tmrRequestChart = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.grpBox.SuspendLayout();
            this.pnlEventsTimeLine.SuspendLayout();
            this.tbChartsParameters.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.grpVar1.SuspendLayout();
            this.grpVar2.SuspendLayout();
            this.grpVar3.SuspendLayout();
            this.grpVar4.SuspendLayout();
            this.dcScale.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LastXDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LastXHoures)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgSamples)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.theChart)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBox
            // 
            this.grpBox.Controls.Add(this.pnlEventsTimeLine);
            this.grpBox.Controls.Add(this.theChart);
            this.grpBox.Location = new System.Drawing.Point(0, 0);
            this.grpBox.Name = "grpBox";
            this.grpBox.Size = new System.Drawing.Size(1200, 560);
            this.grpBox.Text = "Raw data";
            this.grpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBox.Enter += new System.EventHandler(this.grpBox_Enter);
            // 
            // pnlEventsTimeLine
            // 
            this.pnlEventsTimeLine.Location = new System.Drawing.Point(3, 16);
            this.pnlEventsTimeLine.Name = "pnlEventsTimeLine";
            this.pnlEventsTimeLine.Size = new System.Drawing.Size(1194, 12);
            this.pnlEventsTimeLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // theChart
            // 
            this.theChart.Location = new System.Drawing.Point(3, 30);
            this.theChart.Name = "theChart";
            this.theChart.Size = new System.Drawing.Size(1194, 526);
            this.theChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.theChart.BackColor = System.Drawing.Color.White;
            this.theChart.HotSpotCursor = System.Windows.Forms.Cursors.Hand;
            this.theChart.TabStop = false;
            // 
            // tbChartsParameters
            // 
            this.tbChartsParameters.Controls.Add(this.tabPage1);
            this.tbChartsParameters.Controls.Add(this.tabPage2);
            this.tbChartsParameters.Controls.Add(this.tabPage3);
            this.tbChartsParameters.Controls.Add(this.tabPage4);
            this.tbChartsParameters.Location = new System.Drawing.Point(0, 562);
            this.tbChartsParameters.Name = "tbChartsParameters";
            this.tbChartsParameters.Size = new System.Drawing.Size(900, 256);
            this.tbChartsParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.clbVars);
            this.tabPage1.Controls.Add(this.label31);
            this.tabPage1.Controls.Add(this.cmbChartType);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.cmbCombinations);
            this.tabPage1.Controls.Add(this.rbOnLineChart);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.LastXDays);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.LastXHoures);
            this.tabPage1.Controls.Add(this.rbHistoryChart);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.dtStartTime);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.dtEnddate);
            this.tabPage1.Controls.Add(this.btnGetFirstDate);
            this.tabPage1.Controls.Add(this.btnShiftWindowPriv);
            this.tabPage1.Controls.Add(this.btnShiftWindowNext);
            this.tabPage1.Controls.Add(this.btnGetLastDate);
            this.tabPage1.Controls.Add(this.btnRefershChart);
            this.tabPage1.Controls.Add(this.btnStop);
            this.tabPage1.Controls.Add(this.btnCreatePDF);
            this.tabPage1.Controls.Add(this.btnTagHistoricalRecords);
            this.tabPage1.Controls.Add(this.cbFollowProcess);
            this.tabPage1.Controls.Add(this.marklabel);
            this.tabPage1.Controls.Add(this.selectMarkByRule);
            this.tabPage1.Controls.Add(this.label14);
            this.tabPage1.Controls.Add(this.txtRecords);
            this.tabPage1.Controls.Add(this.lblLoadingMsg);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Text = "Chart";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.grpVar1);
            this.tabPage2.Controls.Add(this.grpVar2);
            this.tabPage2.Controls.Add(this.grpVar3);
            this.tabPage2.Controls.Add(this.grpVar4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Text = "Scales";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.label16);
            this.tabPage3.Controls.Add(this.cbShowValidOnly);
            this.tabPage3.Controls.Add(this.cbSampleData);
            this.tabPage3.Controls.Add(this.cbShowAvgLimit5s);
            this.tabPage3.Controls.Add(this.cbShowManualSamples);
            this.tabPage3.Controls.Add(this.cbMarkAllEvents);
            this.tabPage3.Controls.Add(this.cbHistogramALData);
            this.tabPage3.Controls.Add(this.label17);
            this.tabPage3.Controls.Add(this.cbShowTopolog);
            this.tabPage3.Controls.Add(this.cbShowDistancetoCluster);
            this.tabPage3.Controls.Add(this.cbShowAbsolutCases);
            this.tabPage3.Controls.Add(this.cbShowOperational);
            this.tabPage3.Controls.Add(this.label18);
            this.tabPage3.Controls.Add(this.cbManualY);
            this.tabPage3.Controls.Add(this.lblLowM);
            this.tabPage3.Controls.Add(this.txtLowM);
            this.tabPage3.Controls.Add(this.lblHighM);
            this.tabPage3.Controls.Add(this.txtHighM);
            this.tabPage3.Controls.Add(this.label19);
            this.tabPage3.Controls.Add(this.cbYasLog);
            this.tabPage3.Controls.Add(this.label20);
            this.tabPage3.Controls.Add(this.cbMinimumDensity);
            this.tabPage3.Controls.Add(this.txtMinimumDensity);
            this.tabPage3.Controls.Add(this.dcScale);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Text = "Options";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.dgSamples);
            this.tabPage4.Controls.Add(this.rbOnLine);
            this.tabPage4.Controls.Add(this.rbHistorical);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Text = "Manual samples";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(905, 562);
            this.label15.Name = "label15";
            this.label15.Text = "Events";
            this.label15.AutoSize = true;
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            // 
            // lstEvents
            // 
            this.lstEvents.Location = new System.Drawing.Point(905, 580);
            this.lstEvents.Name = "lstEvents";
            this.lstEvents.Size = new System.Drawing.Size(290, 238);
            this.lstEvents.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lstEvents.CheckOnClick = true;
            this.lstEvents.FormattingEnabled = true;
            this.lstEvents.SelectedIndexChanged += new System.EventHandler(this.lstEvents_SelectedIndexChanged);
            // 
            // clbVars
            // 
            this.clbVars.Location = new System.Drawing.Point(5, 5);
            this.clbVars.Name = "clbVars";
            this.clbVars.Size = new System.Drawing.Size(150, 199);
            this.clbVars.CheckOnClick = true;
            this.clbVars.FormattingEnabled = true;
            this.clbVars.SelectedIndexChanged += new System.EventHandler(this.clbVars_SelectedIndexChanged);
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(165, 8);
            this.label31.Name = "label31";
            this.label31.Text = "Chart type";
            this.label31.AutoSize = true;
            // 
            // cmbChartType
            // 
            this.cmbChartType.Location = new System.Drawing.Point(240, 5);
            this.cmbChartType.Name = "cmbChartType";
            this.cmbChartType.Size = new System.Drawing.Size(250, 21);
            this.cmbChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbChartType.FormattingEnabled = true;
            this.cmbChartType.Items.AddRange(new object[] {
            "Raw data",
            "Similarity",
            "Dynamic noise",
            "Time to BAD",
            "-----",
            "Correlation",
            "-----",
            "Value distribution",
            "Similarity distribution",
            "Topology distribution",
            "Distance distribution",
            "Dynamic noise distribution",
            "Fixed value time distribution",
            "-----",
            "Contour map",
            "Surface map",
            "-----",
            "ROC by time window",
            "Dynamic change by time window"});
            this.cmbChartType.SelectedIndexChanged += new System.EventHandler(this.cmbChartType_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(500, 8);
            this.label4.Name = "label4";
            this.label4.Text = "Combination";
            this.label4.AutoSize = true;
            // 
            // cmbCombinations
            // 
            this.cmbCombinations.Location = new System.Drawing.Point(585, 5);
            this.cmbCombinations.Name = "cmbCombinations";
            this.cmbCombinations.Size = new System.Drawing.Size(80, 21);
            this.cmbCombinations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCombinations.FormattingEnabled = true;
            // 
            // rbOnLineChart
            // 
            this.rbOnLineChart.Location = new System.Drawing.Point(165, 35);
            this.rbOnLineChart.Name = "rbOnLineChart";
            this.rbOnLineChart.Text = "Online";
            this.rbOnLineChart.AutoSize = true;
            this.rbOnLineChart.UseVisualStyleBackColor = true;
            this.rbOnLineChart.Checked = true;
            this.rbOnLineChart.TabStop = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(300, 37);
            this.label1.Name = "label1";
            this.label1.Text = "Last days";
            this.label1.AutoSize = true;
            // 
            // LastXDays
            // 
            this.LastXDays.Location = new System.Drawing.Point(360, 35);
            this.LastXDays.Name = "LastXDays";
            this.LastXDays.Size = new System.Drawing.Size(50, 20);
            this.LastXDays.Maximum = new decimal(new int[] { 365, 0, 0, 0 });
            this.LastXDays.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(420, 37);
            this.label5.Name = "label5";
            this.label5.Text = "hours";
            this.label5.AutoSize = true;
            // 
            // LastXHoures
            // 
            this.LastXHoures.Location = new System.Drawing.Point(460, 35);
            this.LastXHoures.Name = "LastXHoures";
            this.LastXHoures.Size = new System.Drawing.Size(50, 20);
            this.LastXHoures.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            // 
            // rbHistoryChart
            // 
            this.rbHistoryChart.Location = new System.Drawing.Point(165, 62);
            this.rbHistoryChart.Name = "rbHistoryChart";
            this.rbHistoryChart.Text = "History";
            this.rbHistoryChart.AutoSize = true;
            this.rbHistoryChart.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(300, 64);
            this.label3.Name = "label3";
            this.label3.Text = "From";
            this.label3.AutoSize = true;
            // 
            // dtStartTime
            // 
            this.dtStartTime.Location = new System.Drawing.Point(340, 62);
            this.dtStartTime.Name = "dtStartTime";
            this.dtStartTime.Size = new System.Drawing.Size(140, 20);
            this.dtStartTime.CustomFormat = "yyyy/MM/dd HH:mm";
            this.dtStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(490, 64);
            this.label2.Name = "label2";
            this.label2.Text = "To";
            this.label2.AutoSize = true;
            // 
            // dtEnddate
            // 
            this.dtEnddate.Location = new System.Drawing.Point(515, 62);
            this.dtEnddate.Name = "dtEnddate";
            this.dtEnddate.Size = new System.Drawing.Size(140, 20);
            this.dtEnddate.CustomFormat = "yyyy/MM/dd HH:mm";
            this.dtEnddate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            // 
            // btnGetFirstDate
            // 
            this.btnGetFirstDate.Location = new System.Drawing.Point(665, 61);
            this.btnGetFirstDate.Name = "btnGetFirstDate";
            this.btnGetFirstDate.Size = new System.Drawing.Size(30, 23);
            this.btnGetFirstDate.Text = "|<";
            this.btnGetFirstDate.UseVisualStyleBackColor = true;
            // 
            // btnShiftWindowPriv
            // 
            this.btnShiftWindowPriv.Location = new System.Drawing.Point(697, 61);
            this.btnShiftWindowPriv.Name = "btnShiftWindowPriv";
            this.btnShiftWindowPriv.Size = new System.Drawing.Size(30, 23);
            this.btnShiftWindowPriv.Text = "<";
            this.btnShiftWindowPriv.UseVisualStyleBackColor = true;
            // 
            // btnShiftWindowNext
            // 
            this.btnShiftWindowNext.Location = new System.Drawing.Point(729, 61);
            this.btnShiftWindowNext.Name = "btnShiftWindowNext";
            this.btnShiftWindowNext.Size = new System.Drawing.Size(30, 23);
            this.btnShiftWindowNext.Text = ">";
            this.btnShiftWindowNext.UseVisualStyleBackColor = true;
            // 
            // btnGetLastDate
            // 
            this.btnGetLastDate.Location = new System.Drawing.Point(761, 61);
            this.btnGetLastDate.Name = "btnGetLastDate";
            this.btnGetLastDate.Size = new System.Drawing.Size(30, 23);
            this.btnGetLastDate.Text = ">|";
            this.btnGetLastDate.UseVisualStyleBackColor = true;
            // 
            // btnRefershChart
            // 
            this.btnRefershChart.Location = new System.Drawing.Point(165, 92);
            this.btnRefershChart.Name = "btnRefershChart";
            this.btnRefershChart.Size = new System.Drawing.Size(80, 26);
            this.btnRefershChart.Text = "Refresh";
            this.btnRefershChart.UseVisualStyleBackColor = true;
            this.btnRefershChart.Click += new System.EventHandler(this.btnRefershChart_Click);
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(250, 92);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(60, 26);
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnCreatePDF
            // 
            this.btnCreatePDF.Location = new System.Drawing.Point(315, 92);
            this.btnCreatePDF.Name = "btnCreatePDF";
            this.btnCreatePDF.Size = new System.Drawing.Size(90, 26);
            this.btnCreatePDF.Text = "Save image";
            this.btnCreatePDF.UseVisualStyleBackColor = true;
            this.btnCreatePDF.Click += new System.EventHandler(this.btnCreatePDF_Click);
            // 
            // btnTagHistoricalRecords
            // 
            this.btnTagHistoricalRecords.Location = new System.Drawing.Point(410, 92);
            this.btnTagHistoricalRecords.Name = "btnTagHistoricalRecords";
            this.btnTagHistoricalRecords.Size = new System.Drawing.Size(110, 26);
            this.btnTagHistoricalRecords.Text = "Classify event";
            this.btnTagHistoricalRecords.UseVisualStyleBackColor = true;
            this.btnTagHistoricalRecords.Click += new System.EventHandler(this.btnTagHistoricalRecords_Click);
            // 
            // cbFollowProcess
            // 
            this.cbFollowProcess.Location = new System.Drawing.Point(530, 97);
            this.cbFollowProcess.Name = "cbFollowProcess";
            this.cbFollowProcess.Text = "Follow process";
            this.cbFollowProcess.AutoSize = true;
            this.cbFollowProcess.UseVisualStyleBackColor = true;
            // 
            // marklabel
            // 
            this.marklabel.Location = new System.Drawing.Point(165, 130);
            this.marklabel.Name = "marklabel";
            this.marklabel.Text = "Mark by rule";
            this.marklabel.AutoSize = true;
            // 
            // selectMarkByRule
            // 
            this.selectMarkByRule.Location = new System.Drawing.Point(250, 127);
            this.selectMarkByRule.Name = "selectMarkByRule";
            this.selectMarkByRule.Size = new System.Drawing.Size(300, 21);
            this.selectMarkByRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectMarkByRule.FormattingEnabled = true;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(165, 163);
            this.label14.Name = "label14";
            this.label14.Text = "Records";
            this.label14.AutoSize = true;
            // 
            // txtRecords
            // 
            this.txtRecords.Location = new System.Drawing.Point(230, 160);
            this.txtRecords.Name = "txtRecords";
            this.txtRecords.Size = new System.Drawing.Size(80, 20);
            this.txtRecords.ReadOnly = true;
            // 
            // lblLoadingMsg
            // 
            this.lblLoadingMsg.Location = new System.Drawing.Point(320, 163);
            this.lblLoadingMsg.Name = "lblLoadingMsg";
            this.lblLoadingMsg.Text = "Ready.";
            this.lblLoadingMsg.AutoSize = true;
            // 
            // grpVar1
            // 
            this.grpVar1.Controls.Add(this.btnColorVar1);
            this.grpVar1.Controls.Add(this.cbAutoScale1);
            this.grpVar1.Controls.Add(this.label6);
            this.grpVar1.Controls.Add(this.txtLow1);
            this.grpVar1.Controls.Add(this.label7);
            this.grpVar1.Controls.Add(this.txtHigh1);
            this.grpVar1.Controls.Add(this.lblVarMessage1);
            this.grpVar1.Location = new System.Drawing.Point(5, 5);
            this.grpVar1.Name = "grpVar1";
            this.grpVar1.Size = new System.Drawing.Size(212, 190);
            this.grpVar1.Text = "Var 1";
            // 
            // btnColorVar1
            // 
            this.btnColorVar1.Location = new System.Drawing.Point(10, 20);
            this.btnColorVar1.Name = "btnColorVar1";
            this.btnColorVar1.Size = new System.Drawing.Size(50, 25);
            this.btnColorVar1.Text = "";
            this.btnColorVar1.UseVisualStyleBackColor = true;
            // 
            // cbAutoScale1
            // 
            this.cbAutoScale1.Location = new System.Drawing.Point(70, 24);
            this.cbAutoScale1.Name = "cbAutoScale1";
            this.cbAutoScale1.Text = "Auto scale";
            this.cbAutoScale1.AutoSize = true;
            this.cbAutoScale1.UseVisualStyleBackColor = true;
            this.cbAutoScale1.Checked = true;
            this.cbAutoScale1.CheckState = System.Windows.Forms.CheckState.Checked;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(10, 60);
            this.label6.Name = "label6";
            this.label6.Text = "Low";
            this.label6.AutoSize = true;
            // 
            // txtLow1
            // 
            this.txtLow1.Location = new System.Drawing.Point(50, 57);
            this.txtLow1.Name = "txtLow1";
            this.txtLow1.Size = new System.Drawing.Size(80, 20);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(10, 90);
            this.label7.Name = "label7";
            this.label7.Text = "High";
            this.label7.AutoSize = true;
            // 
            // txtHigh1
            // 
            this.txtHigh1.Location = new System.Drawing.Point(50, 87);
            this.txtHigh1.Name = "txtHigh1";
            this.txtHigh1.Size = new System.Drawing.Size(80, 20);
            // 
            // lblVarMessage1
            // 
            this.lblVarMessage1.Location = new System.Drawing.Point(10, 120);
            this.lblVarMessage1.Name = "lblVarMessage1";
            this.lblVarMessage1.Text = "";
            this.lblVarMessage1.AutoSize = true;
            // 
            // grpVar2
            // 
            this.grpVar2.Controls.Add(this.btnColorVar2);
            this.grpVar2.Controls.Add(this.cbAutoScale2);
            this.grpVar2.Controls.Add(this.label9);
            this.grpVar2.Controls.Add(this.txtLow2);
            this.grpVar2.Controls.Add(this.label8);
            this.grpVar2.Controls.Add(this.txtHigh2);
            this.grpVar2.Controls.Add(this.lblVarMessage2);
            this.grpVar2.Location = new System.Drawing.Point(225, 5);
            this.grpVar2.Name = "grpVar2";
            this.grpVar2.Size = new System.Drawing.Size(212, 190);
            this.grpVar2.Text = "Var 2";
            // 
            // btnColorVar2
            // 
            this.btnColorVar2.Location = new System.Drawing.Point(10, 20);
            this.btnColorVar2.Name = "btnColorVar2";
            this.btnColorVar2.Size = new System.Drawing.Size(50, 25);
            this.btnColorVar2.Text = "";
            this.btnColorVar2.UseVisualStyleBackColor = true;
            // 
            // cbAutoScale2
            // 
            this.cbAutoScale2.Location = new System.Drawing.Point(70, 24);
            this.cbAutoScale2.Name = "cbAutoScale2";
            this.cbAutoScale2.Text = "Auto scale";
            this.cbAutoScale2.AutoSize = true;
            this.cbAutoScale2.UseVisualStyleBackColor = true;
            this.cbAutoScale2.Checked = true;
            this.cbAutoScale2.CheckState = System.Windows.Forms.CheckState.Checked;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(10, 60);
            this.label9.Name = "label9";
            this.label9.Text = "Low";
            this.label9.AutoSize = true;
            // 
            // txtLow2
            // 
            this.txtLow2.Location = new System.Drawing.Point(50, 57);
            this.txtLow2.Name = "txtLow2";
            this.txtLow2.Size = new System.Drawing.Size(80, 20);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(10, 90);
            this.label8.Name = "label8";
            this.label8.Text = "High";
            this.label8.AutoSize = true;
            // 
            // txtHigh2
            // 
            this.txtHigh2.Location = new System.Drawing.Point(50, 87);
            this.txtHigh2.Name = "txtHigh2";
            this.txtHigh2.Size = new System.Drawing.Size(80, 20);
            // 
            // lblVarMessage2
            // 
            this.lblVarMessage2.Location = new System.Drawing.Point(10, 120);
            this.lblVarMessage2.Name = "lblVarMessage2";
            this.lblVarMessage2.Text = "";
            this.lblVarMessage2.AutoSize = true;
            // 
            // grpVar3
            // 
            this.grpVar3.Controls.Add(this.btnColorVar3);
            this.grpVar3.Controls.Add(this.cbAutoScale3);
            this.grpVar3.Controls.Add(this.label11);
            this.grpVar3.Controls.Add(this.txtLow3);
            this.grpVar3.Controls.Add(this.label10);
            this.grpVar3.Controls.Add(this.txtHigh3);
            this.grpVar3.Controls.Add(this.lblVarMessage3);
            this.grpVar3.Location = new System.Drawing.Point(445, 5);
            this.grpVar3.Name = "grpVar3";
            this.grpVar3.Size = new System.Drawing.Size(212, 190);
            this.grpVar3.Text = "Var 3";
            // 
            // btnColorVar3
            // 
            this.btnColorVar3.Location = new System.Drawing.Point(10, 20);
            this.btnColorVar3.Name = "btnColorVar3";
            this.btnColorVar3.Size = new System.Drawing.Size(50, 25);
            this.btnColorVar3.Text = "";
            this.btnColorVar3.UseVisualStyleBackColor = true;
            // 
            // cbAutoScale3
            // 
            this.cbAutoScale3.Location = new System.Drawing.Point(70, 24);
            this.cbAutoScale3.Name = "cbAutoScale3";
            this.cbAutoScale3.Text = "Auto scale";
            this.cbAutoScale3.AutoSize = true;
            this.cbAutoScale3.UseVisualStyleBackColor = true;
            this.cbAutoScale3.Checked = true;
            this.cbAutoScale3.CheckState = System.Windows.Forms.CheckState.Checked;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(10, 60);
            this.label11.Name = "label11";
            this.label11.Text = "Low";
            this.label11.AutoSize = true;
            // 
            // txtLow3
            // 
            this.txtLow3.Location = new System.Drawing.Point(50, 57);
            this.txtLow3.Name = "txtLow3";
            this.txtLow3.Size = new System.Drawing.Size(80, 20);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(10, 90);
            this.label10.Name = "label10";
            this.label10.Text = "High";
            this.label10.AutoSize = true;
            // 
            // txtHigh3
            // 
            this.txtHigh3.Location = new System.Drawing.Point(50, 87);
            this.txtHigh3.Name = "txtHigh3";
            this.txtHigh3.Size = new System.Drawing.Size(80, 20);
            // 
            // lblVarMessage3
            // 
            this.lblVarMessage3.Location = new System.Drawing.Point(10, 120);
            this.lblVarMessage3.Name = "lblVarMessage3";
            this.lblVarMessage3.Text = "";
            this.lblVarMessage3.AutoSize = true;
            // 
            // grpVar4
            // 
            this.grpVar4.Controls.Add(this.btnColorVar4);
            this.grpVar4.Controls.Add(this.cbAutoScale4);
            this.grpVar4.Controls.Add(this.label13);
            this.grpVar4.Controls.Add(this.txtLow4);
            this.grpVar4.Controls.Add(this.label12);
            this.grpVar4.Controls.Add(this.txtHigh4);
            this.grpVar4.Controls.Add(this.lblVarMessage4);
            this.grpVar4.Location = new System.Drawing.Point(665, 5);
            this.grpVar4.Name = "grpVar4";
            this.grpVar4.Size = new System.Drawing.Size(212, 190);
            this.grpVar4.Text = "Var 4";
            // 
            // btnColorVar4
            // 
            this.btnColorVar4.Location = new System.Drawing.Point(10, 20);
            this.btnColorVar4.Name = "btnColorVar4";
            this.btnColorVar4.Size = new System.Drawing.Size(50, 25);
            this.btnColorVar4.Text = "";
            this.btnColorVar4.UseVisualStyleBackColor = true;
            // 
            // cbAutoScale4
            // 
            this.cbAutoScale4.Location = new System.Drawing.Point(70, 24);
            this.cbAutoScale4.Name = "cbAutoScale4";
            this.cbAutoScale4.Text = "Auto scale";
            this.cbAutoScale4.AutoSize = true;
            this.cbAutoScale4.UseVisualStyleBackColor = true;
            this.cbAutoScale4.Checked = true;
            this.cbAutoScale4.CheckState = System.Windows.Forms.CheckState.Checked;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(10, 60);
            this.label13.Name = "label13";
            this.label13.Text = "Low";
            this.label13.AutoSize = true;
            // 
            // txtLow4
            // 
            this.txtLow4.Location = new System.Drawing.Point(50, 57);
            this.txtLow4.Name = "txtLow4";
            this.txtLow4.Size = new System.Drawing.Size(80, 20);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(10, 90);
            this.label12.Name = "label12";
            this.label12.Text = "High";
            this.label12.AutoSize = true;
            // 
            // txtHigh4
            // 
            this.txtHigh4.Location = new System.Drawing.Point(50, 87);
            this.txtHigh4.Name = "txtHigh4";
            this.txtHigh4.Size = new System.Drawing.Size(80, 20);
            // 
            // lblVarMessage4
            // 
            this.lblVarMessage4.Location = new System.Drawing.Point(10, 120);
            this.lblVarMessage4.Name = "lblVarMessage4";
            this.lblVarMessage4.Text = "";
            this.lblVarMessage4.AutoSize = true;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(5, 5);
            this.label16.Name = "label16";
            this.label16.Text = "Raw data";
            this.label16.AutoSize = true;
            // 
            // cbShowValidOnly
            // 
            this.cbShowValidOnly.Location = new System.Drawing.Point(5, 25);
            this.cbShowValidOnly.Name = "cbShowValidOnly";
            this.cbShowValidOnly.Text = "Valid values only";
            this.cbShowValidOnly.AutoSize = true;
            this.cbShowValidOnly.UseVisualStyleBackColor = true;
            // 
            // cbSampleData
            // 
            this.cbSampleData.Location = new System.Drawing.Point(5, 47);
            this.cbSampleData.Name = "cbSampleData";
            this.cbSampleData.Text = "Sample data";
            this.cbSampleData.AutoSize = true;
            this.cbSampleData.UseVisualStyleBackColor = true;
            // 
            // cbShowAvgLimit5s
            // 
            this.cbShowAvgLimit5s.Location = new System.Drawing.Point(5, 69);
            this.cbShowAvgLimit5s.Name = "cbShowAvgLimit5s";
            this.cbShowAvgLimit5s.Text = "Statistical zone";
            this.cbShowAvgLimit5s.AutoSize = true;
            this.cbShowAvgLimit5s.UseVisualStyleBackColor = true;
            // 
            // cbShowManualSamples
            // 
            this.cbShowManualSamples.Location = new System.Drawing.Point(5, 91);
            this.cbShowManualSamples.Name = "cbShowManualSamples";
            this.cbShowManualSamples.Text = "Manual samples";
            this.cbShowManualSamples.AutoSize = true;
            this.cbShowManualSamples.UseVisualStyleBackColor = true;
            // 
            // cbMarkAllEvents
            // 
            this.cbMarkAllEvents.Location = new System.Drawing.Point(5, 113);
            this.cbMarkAllEvents.Name = "cbMarkAllEvents";
            this.cbMarkAllEvents.Text = "Mark all events";
            this.cbMarkAllEvents.AutoSize = true;
            this.cbMarkAllEvents.UseVisualStyleBackColor = true;
            // 
            // cbHistogramALData
            // 
            this.cbHistogramALData.Location = new System.Drawing.Point(5, 135);
            this.cbHistogramALData.Name = "cbHistogramALData";
            this.cbHistogramALData.Text = "All data (no time window)";
            this.cbHistogramALData.AutoSize = true;
            this.cbHistogramALData.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(200, 5);
            this.label17.Name = "label17";
            this.label17.Text = "Similarity";
            this.label17.AutoSize = true;
            // 
            // cbShowTopolog
            // 
            this.cbShowTopolog.Location = new System.Drawing.Point(200, 25);
            this.cbShowTopolog.Name = "cbShowTopolog";
            this.cbShowTopolog.Text = "Topology";
            this.cbShowTopolog.AutoSize = true;
            this.cbShowTopolog.UseVisualStyleBackColor = true;
            // 
            // cbShowDistancetoCluster
            // 
            this.cbShowDistancetoCluster.Location = new System.Drawing.Point(200, 47);
            this.cbShowDistancetoCluster.Name = "cbShowDistancetoCluster";
            this.cbShowDistancetoCluster.Text = "Distance to cluster";
            this.cbShowDistancetoCluster.AutoSize = true;
            this.cbShowDistancetoCluster.UseVisualStyleBackColor = true;
            // 
            // cbShowAbsolutCases
            // 
            this.cbShowAbsolutCases.Location = new System.Drawing.Point(200, 69);
            this.cbShowAbsolutCases.Name = "cbShowAbsolutCases";
            this.cbShowAbsolutCases.Text = "Absolute cases";
            this.cbShowAbsolutCases.AutoSize = true;
            this.cbShowAbsolutCases.UseVisualStyleBackColor = true;
            // 
            // cbShowOperational
            // 
            this.cbShowOperational.Location = new System.Drawing.Point(200, 91);
            this.cbShowOperational.Name = "cbShowOperational";
            this.cbShowOperational.Text = "Operational";
            this.cbShowOperational.AutoSize = true;
            this.cbShowOperational.UseVisualStyleBackColor = true;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(400, 5);
            this.label18.Name = "label18";
            this.label18.Text = "Y axis";
            this.label18.AutoSize = true;
            // 
            // cbManualY
            // 
            this.cbManualY.Location = new System.Drawing.Point(400, 25);
            this.cbManualY.Name = "cbManualY";
            this.cbManualY.Text = "Manual Y";
            this.cbManualY.AutoSize = true;
            this.cbManualY.UseVisualStyleBackColor = true;
            // 
            // lblLowM
            // 
            this.lblLowM.Location = new System.Drawing.Point(400, 50);
            this.lblLowM.Name = "lblLowM";
            this.lblLowM.Text = "Low";
            this.lblLowM.AutoSize = true;
            // 
            // txtLowM
            // 
            this.txtLowM.Location = new System.Drawing.Point(440, 47);
            this.txtLowM.Name = "txtLowM";
            this.txtLowM.Size = new System.Drawing.Size(60, 20);
            // 
            // lblHighM
            // 
            this.lblHighM.Location = new System.Drawing.Point(400, 76);
            this.lblHighM.Name = "lblHighM";
            this.lblHighM.Text = "High";
            this.lblHighM.AutoSize = true;
            // 
            // txtHighM
            // 
            this.txtHighM.Location = new System.Drawing.Point(440, 73);
            this.txtHighM.Name = "txtHighM";
            this.txtHighM.Size = new System.Drawing.Size(60, 20);
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(560, 5);
            this.label19.Name = "label19";
            this.label19.Text = "Histograms";
            this.label19.AutoSize = true;
            // 
            // cbYasLog
            // 
            this.cbYasLog.Location = new System.Drawing.Point(560, 25);
            this.cbYasLog.Name = "cbYasLog";
            this.cbYasLog.Text = "Y as log";
            this.cbYasLog.AutoSize = true;
            this.cbYasLog.UseVisualStyleBackColor = true;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(560, 50);
            this.label20.Name = "label20";
            this.label20.Text = "Density";
            this.label20.AutoSize = true;
            // 
            // cbMinimumDensity
            // 
            this.cbMinimumDensity.Location = new System.Drawing.Point(560, 70);
            this.cbMinimumDensity.Name = "cbMinimumDensity";
            this.cbMinimumDensity.Text = "Minimum density";
            this.cbMinimumDensity.AutoSize = true;
            this.cbMinimumDensity.UseVisualStyleBackColor = true;
            // 
            // txtMinimumDensity
            // 
            this.txtMinimumDensity.Location = new System.Drawing.Point(560, 92);
            this.txtMinimumDensity.Name = "txtMinimumDensity";
            this.txtMinimumDensity.Size = new System.Drawing.Size(60, 20);
            // 
            // dcScale
            // 
            this.dcScale.Controls.Add(this.rbScale1);
            this.dcScale.Controls.Add(this.rbScale2);
            this.dcScale.Controls.Add(this.rbScale3);
            this.dcScale.Location = new System.Drawing.Point(720, 5);
            this.dcScale.Name = "dcScale";
            this.dcScale.Size = new System.Drawing.Size(120, 100);
            this.dcScale.Text = "Scale";
            this.dcScale.Visible = false;
            // 
            // rbScale1
            // 
            this.rbScale1.Location = new System.Drawing.Point(10, 18);
            this.rbScale1.Name = "rbScale1";
            this.rbScale1.Text = "x1";
            this.rbScale1.AutoSize = true;
            this.rbScale1.UseVisualStyleBackColor = true;
            this.rbScale1.Checked = true;
            this.rbScale1.TabStop = true;
            // 
            // rbScale2
            // 
            this.rbScale2.Location = new System.Drawing.Point(10, 40);
            this.rbScale2.Name = "rbScale2";
            this.rbScale2.Text = "x2";
            this.rbScale2.AutoSize = true;
            this.rbScale2.UseVisualStyleBackColor = true;
            // 
            // rbScale3
            // 
            this.rbScale3.Location = new System.Drawing.Point(10, 62);
            this.rbScale3.Name = "rbScale3";
            this.rbScale3.Text = "x3";
            this.rbScale3.AutoSize = true;
            this.rbScale3.UseVisualStyleBackColor = true;
            // 
            // dgSamples
            // 
            this.dgSamples.Name = "dgSamples";
            this.dgSamples.AllowUserToAddRows = false;
            this.dgSamples.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgSamples.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmDate,
            this.clmCount,
            this.clmFreeCL,
            this.clmTotalCL,
            this.clmTu});
            this.dgSamples.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgSamples.ReadOnly = true;
            // 
            // rbOnLine
            // 
            this.rbOnLine.Location = new System.Drawing.Point(0, 0);
            this.rbOnLine.Name = "rbOnLine";
            this.rbOnLine.Text = "Online";
            this.rbOnLine.AutoSize = true;
            this.rbOnLine.UseVisualStyleBackColor = true;
            this.rbOnLine.Visible = false;
            // 
            // rbHistorical
            // 
            this.rbHistorical.Location = new System.Drawing.Point(0, 0);
            this.rbHistorical.Name = "rbHistorical";
            this.rbHistorical.Text = "History";
            this.rbHistorical.AutoSize = true;
            this.rbHistorical.UseVisualStyleBackColor = true;
            this.rbHistorical.Visible = false;
            // 
            // clmDate
            // 
            this.clmDate.HeaderText = "Date";
            this.clmDate.Name = "clmDate";
            this.clmDate.ReadOnly = true;
            // 
            // clmCount
            // 
            this.clmCount.HeaderText = "Count";
            this.clmCount.Name = "clmCount";
            this.clmCount.ReadOnly = true;
            // 
            // clmFreeCL
            // 
            this.clmFreeCL.HeaderText = "FreeCL";
            this.clmFreeCL.Name = "clmFreeCL";
            this.clmFreeCL.ReadOnly = true;
            // 
            // clmTotalCL
            // 
            this.clmTotalCL.HeaderText = "TotalCL";
            this.clmTotalCL.Name = "clmTotalCL";
            this.clmTotalCL.ReadOnly = true;
            // 
            // clmTu
            // 
            this.clmTu.HeaderText = "Tu";
            this.clmTu.Name = "clmTu";
            this.clmTu.ReadOnly = true;
            // 
            // ChartsViewer
            // 
            this.Controls.Add(this.grpBox);
            this.Controls.Add(this.tbChartsParameters);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.lstEvents);
            this.Name = "ChartsViewer";
            this.Size = new System.Drawing.Size(1200, 820);
            this.Load += new System.EventHandler(this.ChartsViewer_Load);
            this.VisibleChanged += new System.EventHandler(this.ChartsViewer_VisibleChanged);
            this.Enter += new System.EventHandler(this.ChartsViewer_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.LastXDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LastXHoures)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgSamples)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.theChart)).EndInit();
            this.grpBox.ResumeLayout(false);
            this.pnlEventsTimeLine.ResumeLayout(false);
            this.tbChartsParameters.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.grpVar1.ResumeLayout(false);
            this.grpVar1.PerformLayout();
            this.grpVar2.ResumeLayout(false);
            this.grpVar2.PerformLayout();
            this.grpVar3.ResumeLayout(false);
            this.grpVar3.PerformLayout();
            this.grpVar4.ResumeLayout(false);
            this.grpVar4.PerformLayout();
            this.dcScale.ResumeLayout(false);
            this.dcScale.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
