namespace DetectorThinClient.GUI
{
    partial class frmSPACharts
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSPACharts));
            this.btnStop = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.dtEnddate = new System.Windows.Forms.DateTimePicker();
            this.dtStartTime = new System.Windows.Forms.DateTimePicker();
            this.cmbChartType = new System.Windows.Forms.ComboBox();
            this.label31 = new System.Windows.Forms.Label();
            this.btnRefershChart = new System.Windows.Forms.Button();
            this.theChart = new ChartDirector.WinChartViewer();
            this.btnGenerateCharts = new System.Windows.Forms.Button();
            this.lblSPAObjectDescription = new System.Windows.Forms.Label();
            this.txtLinkDetails = new System.Windows.Forms.TextBox();
            this.lblLoadingMsg = new System.Windows.Forms.Label();
            this.tbSwitches = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.rbShowStatLimits = new System.Windows.Forms.CheckBox();
            this.rbShowUserLimits = new System.Windows.Forms.CheckBox();
            this.txtUserLow = new System.Windows.Forms.TextBox();
            this.txtUserHigh = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.txtStatLow = new System.Windows.Forms.TextBox();
            this.txtStatHigh = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.cbShowMarkers = new System.Windows.Forms.CheckBox();
            this.txtLeftYMax = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtLeftYMin = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.LeftYAutoscaleScale = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label16 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.cbShow45Line = new System.Windows.Forms.CheckBox();
            this.txtMaxAvP = new System.Windows.Forms.TextBox();
            this.txtMinAvP = new System.Windows.Forms.TextBox();
            this.cbScaleAcvsPr = new System.Windows.Forms.CheckBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.lblInfo = new System.Windows.Forms.Label();
            this.cbForcePredicted_LT_StateLow = new System.Windows.Forms.CheckBox();
            this.cbForcePredicted_GT_StateHigh = new System.Windows.Forms.CheckBox();
            this.DelayTime = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.SPALimitsChange = new System.Windows.Forms.NumericUpDown();
            this.cbForceLimits = new System.Windows.Forms.CheckBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.label5 = new System.Windows.Forms.Label();
            this.txtModel = new System.Windows.Forms.TextBox();
            this.txtVariable = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtUnits = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.theChart)).BeginInit();
            this.tbSwitches.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DelayTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SPALimitsChange)).BeginInit();
            this.SuspendLayout();
            // 
            // btnStop
            // 
            this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStop.Image = ((System.Drawing.Image)(resources.GetObject("btnStop.Image")));
            this.btnStop.Location = new System.Drawing.Point(1435, 78);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(52, 45);
            this.btnStop.TabIndex = 130;
            this.btnStop.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(280, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 13);
            this.label3.TabIndex = 125;
            this.label3.Text = "End date";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 74);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 124;
            this.label2.Text = "Start date";
            // 
            // dtEnddate
            // 
            this.dtEnddate.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            this.dtEnddate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtEnddate.Location = new System.Drawing.Point(350, 68);
            this.dtEnddate.Name = "dtEnddate";
            this.dtEnddate.ShowUpDown = true;
            this.dtEnddate.Size = new System.Drawing.Size(143, 20);
            this.dtEnddate.TabIndex = 123;
            // 
            // dtStartTime
            // 
            this.dtStartTime.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            this.dtStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtStartTime.Location = new System.Drawing.Point(64, 69);
            this.dtStartTime.Name = "dtStartTime";
            this.dtStartTime.ShowUpDown = true;
            this.dtStartTime.Size = new System.Drawing.Size(143, 20);
            this.dtStartTime.TabIndex = 122;
            // 
            // cmbChartType
            // 
            this.cmbChartType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbChartType.FormattingEnabled = true;
            this.cmbChartType.Items.AddRange(new object[] {
            "Spatial Limits",
            "Actual Vs Predicted",
            "Prediction error histogram",
            "Spatial limits violations"});
            this.cmbChartType.Location = new System.Drawing.Point(968, 9);
            this.cmbChartType.Name = "cmbChartType";
            this.cmbChartType.Size = new System.Drawing.Size(342, 21);
            this.cmbChartType.TabIndex = 121;
            this.cmbChartType.SelectedIndexChanged += new System.EventHandler(this.cmbChartType_SelectedIndexChanged);
            // 
            // label31
            // 
            this.label31.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(903, 12);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(59, 13);
            this.label31.TabIndex = 120;
            this.label31.Text = "Chart Type";
            this.label31.Visible = false;
            // 
            // btnRefershChart
            // 
            this.btnRefershChart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefershChart.Image = ((System.Drawing.Image)(resources.GetObject("btnRefershChart.Image")));
            this.btnRefershChart.Location = new System.Drawing.Point(1493, 78);
            this.btnRefershChart.Name = "btnRefershChart";
            this.btnRefershChart.Size = new System.Drawing.Size(52, 45);
            this.btnRefershChart.TabIndex = 119;
            this.btnRefershChart.UseVisualStyleBackColor = true;
            // 
            // theChart
            // 
            this.theChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.theChart.AutoPopDelay = 5000;
            this.theChart.BackColor = System.Drawing.Color.Silver;
            this.theChart.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.theChart.ChartSizeMode = ChartDirector.WinChartSizeMode.StretchChart;
            this.theChart.HotSpotCursor = System.Windows.Forms.Cursors.Hand;
            this.theChart.InitialDelay = 500;
            this.theChart.Location = new System.Drawing.Point(64, 92);
            this.theChart.Margin = new System.Windows.Forms.Padding(4);
            this.theChart.Name = "theChart";
            this.theChart.ReshowDelay = 10;
            this.theChart.Size = new System.Drawing.Size(1018, 586);
            this.theChart.TabIndex = 118;
            this.theChart.TabStop = false;
            // 
            // btnGenerateCharts
            // 
            this.btnGenerateCharts.Image = ((System.Drawing.Image)(resources.GetObject("btnGenerateCharts.Image")));
            this.btnGenerateCharts.Location = new System.Drawing.Point(12, 92);
            this.btnGenerateCharts.Name = "btnGenerateCharts";
            this.btnGenerateCharts.Size = new System.Drawing.Size(45, 45);
            this.btnGenerateCharts.TabIndex = 131;
            this.btnGenerateCharts.UseVisualStyleBackColor = true;
            this.btnGenerateCharts.Click += new System.EventHandler(this.btnGenerateCharts_Click);
            // 
            // lblSPAObjectDescription
            // 
            this.lblSPAObjectDescription.AutoSize = true;
            this.lblSPAObjectDescription.Location = new System.Drawing.Point(5, 9);
            this.lblSPAObjectDescription.Name = "lblSPAObjectDescription";
            this.lblSPAObjectDescription.Size = new System.Drawing.Size(105, 13);
            this.lblSPAObjectDescription.TabIndex = 133;
            this.lblSPAObjectDescription.Text = "SPA Link description";
            // 
            // txtLinkDetails
            // 
            this.txtLinkDetails.Location = new System.Drawing.Point(124, 9);
            this.txtLinkDetails.Name = "txtLinkDetails";
            this.txtLinkDetails.ReadOnly = true;
            this.txtLinkDetails.Size = new System.Drawing.Size(535, 20);
            this.txtLinkDetails.TabIndex = 134;
            // 
            // lblLoadingMsg
            // 
            this.lblLoadingMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLoadingMsg.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLoadingMsg.Location = new System.Drawing.Point(64, 686);
            this.lblLoadingMsg.Name = "lblLoadingMsg";
            this.lblLoadingMsg.Size = new System.Drawing.Size(1246, 23);
            this.lblLoadingMsg.TabIndex = 138;
            // 
            // tbSwitches
            // 
            this.tbSwitches.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSwitches.Controls.Add(this.tabPage1);
            this.tbSwitches.Controls.Add(this.tabPage2);
            this.tbSwitches.Controls.Add(this.tabPage3);
            this.tbSwitches.Controls.Add(this.tabPage4);
            this.tbSwitches.Location = new System.Drawing.Point(1089, 92);
            this.tbSwitches.Multiline = true;
            this.tbSwitches.Name = "tbSwitches";
            this.tbSwitches.SelectedIndex = 0;
            this.tbSwitches.Size = new System.Drawing.Size(221, 586);
            this.tbSwitches.TabIndex = 139;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.rbShowStatLimits);
            this.tabPage1.Controls.Add(this.rbShowUserLimits);
            this.tabPage1.Controls.Add(this.txtUserLow);
            this.tabPage1.Controls.Add(this.txtUserHigh);
            this.tabPage1.Controls.Add(this.label14);
            this.tabPage1.Controls.Add(this.label15);
            this.tabPage1.Controls.Add(this.txtStatLow);
            this.tabPage1.Controls.Add(this.txtStatHigh);
            this.tabPage1.Controls.Add(this.label12);
            this.tabPage1.Controls.Add(this.label11);
            this.tabPage1.Controls.Add(this.cbShowMarkers);
            this.tabPage1.Controls.Add(this.txtLeftYMax);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.txtLeftYMin);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.LeftYAutoscaleScale);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(213, 560);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Line";
            this.tabPage1.ToolTipText = "Line chart parameters";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // rbShowStatLimits
            // 
            this.rbShowStatLimits.AutoSize = true;
            this.rbShowStatLimits.Location = new System.Drawing.Point(9, 215);
            this.rbShowStatLimits.Name = "rbShowStatLimits";
            this.rbShowStatLimits.Size = new System.Drawing.Size(98, 17);
            this.rbShowStatLimits.TabIndex = 56;
            this.rbShowStatLimits.Text = "Show stat limits";
            this.rbShowStatLimits.UseVisualStyleBackColor = true;
            // 
            // rbShowUserLimits
            // 
            this.rbShowUserLimits.AutoSize = true;
            this.rbShowUserLimits.Location = new System.Drawing.Point(12, 113);
            this.rbShowUserLimits.Name = "rbShowUserLimits";
            this.rbShowUserLimits.Size = new System.Drawing.Size(96, 17);
            this.rbShowUserLimits.TabIndex = 55;
            this.rbShowUserLimits.Text = "Show user limit";
            this.rbShowUserLimits.UseVisualStyleBackColor = true;
            // 
            // txtUserLow
            // 
            this.txtUserLow.Location = new System.Drawing.Point(66, 156);
            this.txtUserLow.Name = "txtUserLow";
            this.txtUserLow.ReadOnly = true;
            this.txtUserLow.Size = new System.Drawing.Size(99, 20);
            this.txtUserLow.TabIndex = 52;
            // 
            // txtUserHigh
            // 
            this.txtUserHigh.Location = new System.Drawing.Point(66, 130);
            this.txtUserHigh.Name = "txtUserHigh";
            this.txtUserHigh.ReadOnly = true;
            this.txtUserHigh.Size = new System.Drawing.Size(99, 20);
            this.txtUserHigh.TabIndex = 51;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(8, 159);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(52, 13);
            this.label14.TabIndex = 50;
            this.label14.Text = "User Low";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(8, 133);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(54, 13);
            this.label15.TabIndex = 49;
            this.label15.Text = "User High";
            // 
            // txtStatLow
            // 
            this.txtStatLow.Location = new System.Drawing.Point(66, 258);
            this.txtStatLow.Name = "txtStatLow";
            this.txtStatLow.ReadOnly = true;
            this.txtStatLow.Size = new System.Drawing.Size(99, 20);
            this.txtStatLow.TabIndex = 48;
            // 
            // txtStatHigh
            // 
            this.txtStatHigh.Location = new System.Drawing.Point(66, 232);
            this.txtStatHigh.Name = "txtStatHigh";
            this.txtStatHigh.ReadOnly = true;
            this.txtStatHigh.Size = new System.Drawing.Size(99, 20);
            this.txtStatHigh.TabIndex = 47;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(8, 261);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(49, 13);
            this.label12.TabIndex = 44;
            this.label12.Text = "Stat Low";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 235);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(51, 13);
            this.label11.TabIndex = 43;
            this.label11.Text = "Stat High";
            // 
            // cbShowMarkers
            // 
            this.cbShowMarkers.AutoSize = true;
            this.cbShowMarkers.Location = new System.Drawing.Point(12, 346);
            this.cbShowMarkers.Name = "cbShowMarkers";
            this.cbShowMarkers.Size = new System.Drawing.Size(93, 17);
            this.cbShowMarkers.TabIndex = 29;
            this.cbShowMarkers.Text = "Show markers";
            this.cbShowMarkers.UseVisualStyleBackColor = true;
            // 
            // txtLeftYMax
            // 
            this.txtLeftYMax.Location = new System.Drawing.Point(39, 29);
            this.txtLeftYMax.Name = "txtLeftYMax";
            this.txtLeftYMax.Size = new System.Drawing.Size(124, 20);
            this.txtLeftYMax.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 32);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(27, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Max";
            // 
            // txtLeftYMin
            // 
            this.txtLeftYMin.Location = new System.Drawing.Point(39, 54);
            this.txtLeftYMin.Name = "txtLeftYMin";
            this.txtLeftYMin.Size = new System.Drawing.Size(124, 20);
            this.txtLeftYMin.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 57);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Min";
            // 
            // LeftYAutoscaleScale
            // 
            this.LeftYAutoscaleScale.AutoSize = true;
            this.LeftYAutoscaleScale.Location = new System.Drawing.Point(4, 7);
            this.LeftYAutoscaleScale.Name = "LeftYAutoscaleScale";
            this.LeftYAutoscaleScale.Size = new System.Drawing.Size(170, 17);
            this.LeftYAutoscaleScale.TabIndex = 0;
            this.LeftYAutoscaleScale.Text = "Force Y  scale (not auto scale)";
            this.LeftYAutoscaleScale.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.label16);
            this.tabPage2.Controls.Add(this.label9);
            this.tabPage2.Controls.Add(this.label10);
            this.tabPage2.Controls.Add(this.cbShow45Line);
            this.tabPage2.Controls.Add(this.txtMaxAvP);
            this.tabPage2.Controls.Add(this.txtMinAvP);
            this.tabPage2.Controls.Add(this.cbScaleAcvsPr);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(213, 560);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Ac <--> Pr";
            this.tabPage2.ToolTipText = "Actual vs Predicted charts parameters";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(4, 132);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(185, 13);
            this.label16.TabIndex = 11;
            this.label16.Text = "(set max and min field to show 45 line)";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 32);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(27, 13);
            this.label9.TabIndex = 10;
            this.label9.Text = "Max";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(15, 57);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(24, 13);
            this.label10.TabIndex = 9;
            this.label10.Text = "Min";
            // 
            // cbShow45Line
            // 
            this.cbShow45Line.AutoSize = true;
            this.cbShow45Line.Location = new System.Drawing.Point(3, 108);
            this.cbShow45Line.Name = "cbShow45Line";
            this.cbShow45Line.Size = new System.Drawing.Size(123, 17);
            this.cbShow45Line.TabIndex = 8;
            this.cbShow45Line.Text = "Show 45 degree line";
            this.cbShow45Line.UseVisualStyleBackColor = true;
            // 
            // txtMaxAvP
            // 
            this.txtMaxAvP.Location = new System.Drawing.Point(63, 29);
            this.txtMaxAvP.Name = "txtMaxAvP";
            this.txtMaxAvP.Size = new System.Drawing.Size(124, 20);
            this.txtMaxAvP.TabIndex = 7;
            // 
            // txtMinAvP
            // 
            this.txtMinAvP.Location = new System.Drawing.Point(63, 54);
            this.txtMinAvP.Name = "txtMinAvP";
            this.txtMinAvP.Size = new System.Drawing.Size(124, 20);
            this.txtMinAvP.TabIndex = 6;
            // 
            // cbScaleAcvsPr
            // 
            this.cbScaleAcvsPr.AutoSize = true;
            this.cbScaleAcvsPr.Location = new System.Drawing.Point(3, 6);
            this.cbScaleAcvsPr.Name = "cbScaleAcvsPr";
            this.cbScaleAcvsPr.Size = new System.Drawing.Size(201, 17);
            this.cbScaleAcvsPr.TabIndex = 5;
            this.cbScaleAcvsPr.Text = "Force X and Y  scale (not auto scale)";
            this.cbScaleAcvsPr.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.lblInfo);
            this.tabPage3.Controls.Add(this.cbForcePredicted_LT_StateLow);
            this.tabPage3.Controls.Add(this.cbForcePredicted_GT_StateHigh);
            this.tabPage3.Controls.Add(this.DelayTime);
            this.tabPage3.Controls.Add(this.label8);
            this.tabPage3.Controls.Add(this.label7);
            this.tabPage3.Controls.Add(this.SPALimitsChange);
            this.tabPage3.Controls.Add(this.cbForceLimits);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(213, 560);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Violation";
            this.tabPage3.ToolTipText = "Limits violation chart parameters";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblInfo.Location = new System.Drawing.Point(7, 219);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(203, 41);
            this.lblInfo.TabIndex = 31;
            this.lblInfo.Text = "This chart type enables to simulate \r\namount of violation with different \r\nspatial limits and and delay time (samples)";
            // 
            // cbForcePredicted_LT_StateLow
            // 
            this.cbForcePredicted_LT_StateLow.AutoSize = true;
            this.cbForcePredicted_LT_StateLow.Location = new System.Drawing.Point(18, 166);
            this.cbForcePredicted_LT_StateLow.Name = "cbForcePredicted_LT_StateLow";
            this.cbForcePredicted_LT_StateLow.Size = new System.Drawing.Size(131, 17);
            this.cbForcePredicted_LT_StateLow.TabIndex = 30;
            this.cbForcePredicted_LT_StateLow.Text = "Predicted < State Low";
            this.cbForcePredicted_LT_StateLow.UseVisualStyleBackColor = true;
            // 
            // cbForcePredicted_GT_StateHigh
            // 
            this.cbForcePredicted_GT_StateHigh.AutoSize = true;
            this.cbForcePredicted_GT_StateHigh.Location = new System.Drawing.Point(18, 143);
            this.cbForcePredicted_GT_StateHigh.Name = "cbForcePredicted_GT_StateHigh";
            this.cbForcePredicted_GT_StateHigh.Size = new System.Drawing.Size(133, 17);
            this.cbForcePredicted_GT_StateHigh.TabIndex = 29;
            this.cbForcePredicted_GT_StateHigh.Text = "Predicted > State High";
            this.cbForcePredicted_GT_StateHigh.UseVisualStyleBackColor = true;
            // 
            // DelayTime
            // 
            this.DelayTime.Location = new System.Drawing.Point(20, 93);
            this.DelayTime.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.DelayTime.Name = "DelayTime";
            this.DelayTime.Size = new System.Drawing.Size(62, 20);
            this.DelayTime.TabIndex = 22;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(20, 77);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(103, 13);
            this.label8.TabIndex = 21;
            this.label8.Text = "Delay time (samples)";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(17, 38);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(113, 13);
            this.label7.TabIndex = 20;
            this.label7.Text = "SPA Limits change (%)";
            // 
            // SPALimitsChange
            // 
            this.SPALimitsChange.Location = new System.Drawing.Point(20, 54);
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
            this.SPALimitsChange.TabIndex = 19;
            // 
            // cbForceLimits
            // 
            this.cbForceLimits.AutoSize = true;
            this.cbForceLimits.Location = new System.Drawing.Point(18, 18);
            this.cbForceLimits.Name = "cbForceLimits";
            this.cbForceLimits.Size = new System.Drawing.Size(82, 17);
            this.cbForceLimits.TabIndex = 18;
            this.cbForceLimits.Text = "Force Limits";
            this.cbForceLimits.UseVisualStyleBackColor = true;
            // 
            // tabPage4
            // 
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(213, 560);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Histogram";
            this.tabPage4.ToolTipText = "Histogram chart parameters";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(5, 43);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(36, 13);
            this.label5.TabIndex = 140;
            this.label5.Text = "Model";
            // 
            // txtModel
            // 
            this.txtModel.Location = new System.Drawing.Point(64, 40);
            this.txtModel.Name = "txtModel";
            this.txtModel.ReadOnly = true;
            this.txtModel.Size = new System.Drawing.Size(143, 20);
            this.txtModel.TabIndex = 141;
            // 
            // txtVariable
            // 
            this.txtVariable.Location = new System.Drawing.Point(350, 40);
            this.txtVariable.Name = "txtVariable";
            this.txtVariable.ReadOnly = true;
            this.txtVariable.Size = new System.Drawing.Size(143, 20);
            this.txtVariable.TabIndex = 143;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(282, 43);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(45, 13);
            this.label6.TabIndex = 142;
            this.label6.Text = "Variable";
            // 
            // txtUnits
            // 
            this.txtUnits.Location = new System.Drawing.Point(644, 40);
            this.txtUnits.Name = "txtUnits";
            this.txtUnits.ReadOnly = true;
            this.txtUnits.Size = new System.Drawing.Size(143, 20);
            this.txtUnits.TabIndex = 145;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(576, 43);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(31, 13);
            this.label13.TabIndex = 144;
            this.label13.Text = "Units";
            // 
            // frmSPACharts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1322, 713);
            this.Controls.Add(this.txtUnits);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.txtVariable);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtModel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbSwitches);
            this.Controls.Add(this.lblLoadingMsg);
            this.Controls.Add(this.txtLinkDetails);
            this.Controls.Add(this.lblSPAObjectDescription);
            this.Controls.Add(this.btnGenerateCharts);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dtEnddate);
            this.Controls.Add(this.dtStartTime);
            this.Controls.Add(this.cmbChartType);
            this.Controls.Add(this.label31);
            this.Controls.Add(this.btnRefershChart);
            this.Controls.Add(this.theChart);
            this.Name = "frmSPACharts";
            this.ShowIcon = false;
            this.Text = "SPA Pairs Charts";
            ((System.ComponentModel.ISupportInitialize)(this.theChart)).EndInit();
            this.tbSwitches.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DelayTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SPALimitsChange)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dtEnddate;
        private System.Windows.Forms.DateTimePicker dtStartTime;
        private System.Windows.Forms.ComboBox cmbChartType;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Button btnRefershChart;
        private ChartDirector.WinChartViewer theChart;
        private System.Windows.Forms.Button btnGenerateCharts;
        private System.Windows.Forms.Label lblSPAObjectDescription;
        private System.Windows.Forms.TextBox txtLinkDetails;
        private System.Windows.Forms.Label lblLoadingMsg;
        private System.Windows.Forms.TabControl tbSwitches;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TextBox txtLeftYMax;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtLeftYMin;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox LeftYAutoscaleScale;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtModel;
        private System.Windows.Forms.TextBox txtVariable;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtUnits;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox cbShowMarkers;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.NumericUpDown DelayTime;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown SPALimitsChange;
        private System.Windows.Forms.CheckBox cbForceLimits;
        private System.Windows.Forms.TextBox txtUserLow;
        private System.Windows.Forms.TextBox txtUserHigh;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtStatLow;
        private System.Windows.Forms.TextBox txtStatHigh;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox cbShow45Line;
        private System.Windows.Forms.TextBox txtMaxAvP;
        private System.Windows.Forms.TextBox txtMinAvP;
        private System.Windows.Forms.CheckBox cbScaleAcvsPr;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.CheckBox rbShowStatLimits;
        private System.Windows.Forms.CheckBox rbShowUserLimits;
        private System.Windows.Forms.CheckBox cbForcePredicted_LT_StateLow;
        private System.Windows.Forms.CheckBox cbForcePredicted_GT_StateHigh;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label lblInfo;
    }
}
