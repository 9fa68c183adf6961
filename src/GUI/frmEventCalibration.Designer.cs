namespace DetectorThinClient.GUI
{
	public partial class frmEventCalibration
	{

		//Form overrides dispose to clean up the component list.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEventCalibration));
            this.btnRunCalibration = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblDetector = new System.Windows.Forms.Label();
            this.dtEndDate = new System.Windows.Forms.DateTimePicker();
            this.dtStartDate = new System.Windows.Forms.DateTimePicker();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.delaytimeinterval = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.delaytimemax = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.lblintervalperc = new System.Windows.Forms.Label();
            this.precinterval = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.Maxperc = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.dgTFTable = new System.Windows.Forms.DataGridView();
            this.clmTerm = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmCurrentCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label6 = new System.Windows.Forms.Label();
            this.dgParameters = new System.Windows.Forms.DataGridView();
            this.clmParameterName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmCurrentVal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label5 = new System.Windows.Forms.Label();
            this.DelayTime = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnUpdateDetector = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.lblKey = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.CaliberationGrid = new System.Windows.Forms.DataGridView();
            this.theChart = new ChartDirector.WinChartViewer();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.delaytimeinterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.delaytimemax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.precinterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Maxperc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgTFTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgParameters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DelayTime)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CaliberationGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.theChart)).BeginInit();
            this.SuspendLayout();
            // 
            // btnRunCalibration
            // 
            this.btnRunCalibration.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnRunCalibration.Image = ((System.Drawing.Image)(resources.GetObject("btnRunCalibration.Image")));
            this.btnRunCalibration.Location = new System.Drawing.Point(11, 798);
            this.btnRunCalibration.Name = "btnRunCalibration";
            this.btnRunCalibration.Size = new System.Drawing.Size(52, 45);
            this.btnRunCalibration.TabIndex = 71;
            this.btnRunCalibration.UseVisualStyleBackColor = true;
            this.btnRunCalibration.Click += new System.EventHandler(this.btnRunCalibration_Click);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnExit.Image = ((System.Drawing.Image)(resources.GetObject("btnExit.Image")));
            this.btnExit.Location = new System.Drawing.Point(127, 798);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(52, 45);
            this.btnExit.TabIndex = 73;
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnHide_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(7, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 20);
            this.label1.TabIndex = 74;
            this.label1.Text = "Detector ";
            // 
            // lblDetector
            // 
            this.lblDetector.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDetector.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDetector.Location = new System.Drawing.Point(88, 9);
            this.lblDetector.Name = "lblDetector";
            this.lblDetector.Size = new System.Drawing.Size(451, 20);
            this.lblDetector.TabIndex = 75;
            // 
            // dtEndDate
            // 
            this.dtEndDate.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            this.dtEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtEndDate.Location = new System.Drawing.Point(477, 33);
            this.dtEndDate.Name = "dtEndDate";
            this.dtEndDate.Size = new System.Drawing.Size(146, 20);
            this.dtEndDate.TabIndex = 112;
            // 
            // dtStartDate
            // 
            this.dtStartDate.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            this.dtStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtStartDate.Location = new System.Drawing.Point(303, 33);
            this.dtStartDate.Name = "dtStartDate";
            this.dtStartDate.Size = new System.Drawing.Size(146, 20);
            this.dtStartDate.TabIndex = 111;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.delaytimeinterval);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.delaytimemax);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.lblintervalperc);
            this.groupBox1.Controls.Add(this.precinterval);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.Maxperc);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.dgTFTable);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.dgParameters);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.dtEndDate);
            this.groupBox1.Controls.Add(this.DelayTime);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.dtStartDate);
            this.groupBox1.Location = new System.Drawing.Point(11, 41);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(904, 168);
            this.groupBox1.TabIndex = 113;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Parameters for calibration";
            // 
            // delaytimeinterval
            // 
            this.delaytimeinterval.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.delaytimeinterval.Location = new System.Drawing.Point(797, 75);
            this.delaytimeinterval.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.delaytimeinterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.delaytimeinterval.Name = "delaytimeinterval";
            this.delaytimeinterval.Size = new System.Drawing.Size(74, 20);
            this.delaytimeinterval.TabIndex = 132;
            this.delaytimeinterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.delaytimeinterval.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // label10
            // 
            this.label10.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(680, 77);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(93, 13);
            this.label10.TabIndex = 131;
            this.label10.Text = "Delay time interval";
            // 
            // delaytimemax
            // 
            this.delaytimemax.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.delaytimemax.Location = new System.Drawing.Point(588, 76);
            this.delaytimemax.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.delaytimemax.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.delaytimemax.Name = "delaytimemax";
            this.delaytimemax.Size = new System.Drawing.Size(74, 20);
            this.delaytimemax.TabIndex = 130;
            this.delaytimemax.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.delaytimemax.Value = new decimal(new int[] {
            120,
            0,
            0,
            0});
            // 
            // label9
            // 
            this.label9.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(482, 78);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(85, 13);
            this.label9.TabIndex = 129;
            this.label9.Text = "Delay time (Max)";
            // 
            // lblintervalperc
            // 
            this.lblintervalperc.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblintervalperc.AutoSize = true;
            this.lblintervalperc.Location = new System.Drawing.Point(680, 118);
            this.lblintervalperc.Name = "lblintervalperc";
            this.lblintervalperc.Size = new System.Drawing.Size(100, 13);
            this.lblintervalperc.TabIndex = 128;
            this.lblintervalperc.Text = "Percentage Interval";
            // 
            // precinterval
            // 
            this.precinterval.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.precinterval.Location = new System.Drawing.Point(797, 114);
            this.precinterval.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.precinterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.precinterval.Name = "precinterval";
            this.precinterval.Size = new System.Drawing.Size(74, 20);
            this.precinterval.TabIndex = 127;
            this.precinterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.precinterval.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // label8
            // 
            this.label8.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(482, 118);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(85, 13);
            this.label8.TabIndex = 126;
            this.label8.Text = "Precentage Max";
            // 
            // Maxperc
            // 
            this.Maxperc.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Maxperc.Location = new System.Drawing.Point(590, 114);
            this.Maxperc.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.Maxperc.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Maxperc.Name = "Maxperc";
            this.Maxperc.Size = new System.Drawing.Size(74, 20);
            this.Maxperc.TabIndex = 125;
            this.Maxperc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Maxperc.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(474, 13);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(50, 13);
            this.label7.TabIndex = 124;
            this.label7.Text = "End date";
            // 
            // dgTFTable
            // 
            this.dgTFTable.AllowUserToAddRows = false;
            this.dgTFTable.AllowUserToDeleteRows = false;
            this.dgTFTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgTFTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgTFTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmTerm,
            this.clmCurrentCount});
            this.dgTFTable.Location = new System.Drawing.Point(847, 19);
            this.dgTFTable.Name = "dgTFTable";
            this.dgTFTable.ReadOnly = true;
            this.dgTFTable.RowHeadersVisible = false;
            this.dgTFTable.Size = new System.Drawing.Size(38, 38);
            this.dgTFTable.TabIndex = 6;
            this.dgTFTable.Visible = false;
            // 
            // clmTerm
            // 
            this.clmTerm.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmTerm.HeaderText = "Term";
            this.clmTerm.Name = "clmTerm";
            this.clmTerm.ReadOnly = true;
            // 
            // clmCurrentCount
            // 
            this.clmCurrentCount.HeaderText = "Count";
            this.clmCurrentCount.Name = "clmCurrentCount";
            this.clmCurrentCount.ReadOnly = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(301, 13);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 13);
            this.label6.TabIndex = 123;
            this.label6.Text = "Start date";
            // 
            // dgParameters
            // 
            this.dgParameters.AllowUserToAddRows = false;
            this.dgParameters.AllowUserToDeleteRows = false;
            this.dgParameters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgParameters.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgParameters.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmParameterName,
            this.clmCurrentVal});
            this.dgParameters.Location = new System.Drawing.Point(9, 19);
            this.dgParameters.Name = "dgParameters";
            this.dgParameters.RowHeadersVisible = false;
            this.dgParameters.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dgParameters.Size = new System.Drawing.Size(207, 143);
            this.dgParameters.TabIndex = 5;
            this.dgParameters.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgParameters_CellValueChanged);
            // 
            // clmParameterName
            // 
            this.clmParameterName.Frozen = true;
            this.clmParameterName.HeaderText = "Name";
            this.clmParameterName.Name = "clmParameterName";
            this.clmParameterName.ReadOnly = true;
            // 
            // clmCurrentVal
            // 
            this.clmCurrentVal.HeaderText = "Current value";
            this.clmCurrentVal.Name = "clmCurrentVal";
            this.clmCurrentVal.ReadOnly = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(239, 121);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(54, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "Columns";
            // 
            // DelayTime
            // 
            this.DelayTime.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.DelayTime.Location = new System.Drawing.Point(392, 75);
            this.DelayTime.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.DelayTime.Name = "DelayTime";
            this.DelayTime.Size = new System.Drawing.Size(74, 20);
            this.DelayTime.TabIndex = 3;
            this.DelayTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.DelayTime.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(239, 78);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Rows";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(304, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Delay time (Min)";
            // 
            // btnUpdateDetector
            // 
            this.btnUpdateDetector.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnUpdateDetector.Image = ((System.Drawing.Image)(resources.GetObject("btnUpdateDetector.Image")));
            this.btnUpdateDetector.Location = new System.Drawing.Point(69, 798);
            this.btnUpdateDetector.Name = "btnUpdateDetector";
            this.btnUpdateDetector.Size = new System.Drawing.Size(52, 45);
            this.btnUpdateDetector.TabIndex = 118;
            this.btnUpdateDetector.UseVisualStyleBackColor = true;
            this.btnUpdateDetector.Click += new System.EventHandler(this.btnUpdateDetector_Click);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(667, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 20);
            this.label3.TabIndex = 120;
            this.label3.Text = "Key";
            // 
            // lblKey
            // 
            this.lblKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblKey.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblKey.Location = new System.Drawing.Point(711, 9);
            this.lblKey.Name = "lblKey";
            this.lblKey.Size = new System.Drawing.Size(204, 20);
            this.lblKey.TabIndex = 121;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.CaliberationGrid);
            this.groupBox2.Location = new System.Drawing.Point(11, 215);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(904, 577);
            this.groupBox2.TabIndex = 122;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Performence chart";
            // 
            // CaliberationGrid
            // 
            this.CaliberationGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.CaliberationGrid.Location = new System.Drawing.Point(9, 20);
            this.CaliberationGrid.Name = "CaliberationGrid";
            this.CaliberationGrid.RowHeadersVisible = false;
            this.CaliberationGrid.Size = new System.Drawing.Size(889, 557);
            this.CaliberationGrid.TabIndex = 0;
            // 
            // theChart
            // 
            this.theChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.theChart.AutoPopDelay = 5000;
            this.theChart.BackColor = System.Drawing.Color.Silver;
            this.theChart.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.theChart.ChartSizeMode = ChartDirector.WinChartSizeMode.Stretch;
            this.theChart.HotSpotCursor = System.Windows.Forms.Cursors.Hand;
            this.theChart.InitialDelay = 500;
            this.theChart.Location = new System.Drawing.Point(744, 799);
            this.theChart.Margin = new System.Windows.Forms.Padding(4);
            this.theChart.Name = "theChart";
            this.theChart.ReshowDelay = 10;
            this.theChart.Size = new System.Drawing.Size(162, 43);
            this.theChart.TabIndex = 41;
            this.theChart.TabStop = false;
            this.theChart.Visible = false;
            // 
            // frmEventCalibration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(918, 855);
            this.ControlBox = false;
            this.Controls.Add(this.theChart);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnUpdateDetector);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblDetector);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnRunCalibration);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmEventCalibration";
            this.Text = "User Limits Detector Calibration Assistance";
            this.Load += new System.EventHandler(this.frmEventCalibration_Load);
            this.Shown += new System.EventHandler(this.frmEventCalibration_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.delaytimeinterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.delaytimemax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.precinterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Maxperc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgTFTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgParameters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DelayTime)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CaliberationGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.theChart)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		private System.Windows.Forms.Button btnRunCalibration;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtEndDate;
        private System.Windows.Forms.DateTimePicker dtStartDate;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ToolTip toolTip1 = new System.Windows.Forms.ToolTip();
		private System.Windows.Forms.DataGridView dgTFTable;
		private System.Windows.Forms.DataGridViewTextBoxColumn clmTerm;
		private System.Windows.Forms.DataGridViewTextBoxColumn clmCurrentCount;
		public System.Windows.Forms.Label lblDetector;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.NumericUpDown DelayTime;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.DataGridView dgParameters;
		private System.Windows.Forms.DataGridViewTextBoxColumn clmParameterName;
		private System.Windows.Forms.DataGridViewTextBoxColumn clmCurrentVal;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Button btnUpdateDetector;
		private System.Windows.Forms.Label label3;
		public System.Windows.Forms.Label lblKey;
		private System.Windows.Forms.Label label8;
		public System.Windows.Forms.NumericUpDown Maxperc;
		private System.Windows.Forms.GroupBox groupBox2;
		private ChartDirector.WinChartViewer theChart;
		private System.Windows.Forms.DataGridView CaliberationGrid;
		private System.Windows.Forms.Label lblintervalperc;
		public System.Windows.Forms.NumericUpDown precinterval;
		public System.Windows.Forms.NumericUpDown delaytimemax;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		public System.Windows.Forms.NumericUpDown delaytimeinterval;
	}
}
