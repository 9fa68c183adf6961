namespace DetectorThinClient.GUI
{
    partial class frmEventCalibrationROC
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEventCalibrationROC));
            this.label1 = new System.Windows.Forms.Label();
            this.lblDetector = new System.Windows.Forms.Label();
            this.dtEndDate = new System.Windows.Forms.DateTimePicker();
            this.dtStartDate = new System.Windows.Forms.DateTimePicker();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.dgParameters = new System.Windows.Forms.DataGridView();
            this.clmParameterName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmCurrentVal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label4 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.min_window = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.max_window = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.window_interval = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.diff_min = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.diff_max = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.diff_step = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblKey = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.CaliberationGrid = new System.Windows.Forms.DataGridView();
            this.btnUpdateDetector = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnRunCalibration = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgParameters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.min_window)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.max_window)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.window_interval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diff_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diff_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.diff_step)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CaliberationGrid)).BeginInit();
            this.SuspendLayout();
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
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.dgParameters);
            this.groupBox1.Controls.Add(this.dtEndDate);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.dtStartDate);
            this.groupBox1.Location = new System.Drawing.Point(11, 41);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(904, 168);
            this.groupBox1.TabIndex = 113;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Parameters for calibration";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(304, 78);
            this.label2.Name = "label2";
            this.label2.Text = "Window (Min)";
            // 
            // min_window
            // 
            this.min_window.DecimalPlaces = 0;
            this.min_window.Location = new System.Drawing.Point(392, 75);
            this.min_window.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.min_window.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.min_window.Name = "min_window";
            this.min_window.Size = new System.Drawing.Size(74, 20);
            this.min_window.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.min_window.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.groupBox1.Controls.Add(this.min_window);
            this.groupBox1.Controls.Add(this.label2);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(482, 78);
            this.label9.Name = "label9";
            this.label9.Text = "Window (Max)";
            // 
            // max_window
            // 
            this.max_window.DecimalPlaces = 0;
            this.max_window.Location = new System.Drawing.Point(588, 75);
            this.max_window.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.max_window.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.max_window.Name = "max_window";
            this.max_window.Size = new System.Drawing.Size(74, 20);
            this.max_window.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.max_window.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.groupBox1.Controls.Add(this.max_window);
            this.groupBox1.Controls.Add(this.label9);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(680, 78);
            this.label10.Name = "label10";
            this.label10.Text = "Window interval";
            // 
            // window_interval
            // 
            this.window_interval.DecimalPlaces = 0;
            this.window_interval.Location = new System.Drawing.Point(797, 75);
            this.window_interval.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.window_interval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.window_interval.Name = "window_interval";
            this.window_interval.Size = new System.Drawing.Size(74, 20);
            this.window_interval.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.window_interval.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.groupBox1.Controls.Add(this.window_interval);
            this.groupBox1.Controls.Add(this.label10);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(304, 113);
            this.label5.Name = "label5";
            this.label5.Text = "Difference (Min)";
            // 
            // diff_min
            // 
            this.diff_min.DecimalPlaces = 2;
            this.diff_min.Location = new System.Drawing.Point(392, 110);
            this.diff_min.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.diff_min.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.diff_min.Name = "diff_min";
            this.diff_min.Size = new System.Drawing.Size(74, 20);
            this.diff_min.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.diff_min.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.groupBox1.Controls.Add(this.diff_min);
            this.groupBox1.Controls.Add(this.label5);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(482, 113);
            this.label8.Name = "label8";
            this.label8.Text = "Difference (Max)";
            // 
            // diff_max
            // 
            this.diff_max.DecimalPlaces = 2;
            this.diff_max.Location = new System.Drawing.Point(588, 110);
            this.diff_max.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.diff_max.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.diff_max.Name = "diff_max";
            this.diff_max.Size = new System.Drawing.Size(74, 20);
            this.diff_max.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.diff_max.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.groupBox1.Controls.Add(this.diff_max);
            this.groupBox1.Controls.Add(this.label8);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(680, 113);
            this.label11.Name = "label11";
            this.label11.Text = "Difference step";
            // 
            // diff_step
            // 
            this.diff_step.DecimalPlaces = 2;
            this.diff_step.Location = new System.Drawing.Point(797, 110);
            this.diff_step.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.diff_step.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.diff_step.Name = "diff_step";
            this.diff_step.Size = new System.Drawing.Size(74, 20);
            this.diff_step.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.diff_step.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.groupBox1.Controls.Add(this.diff_step);
            this.groupBox1.Controls.Add(this.label11);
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
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(239, 113);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(56, 13);
            this.label12.Text = "Columns";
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
            // btnUpdateDetector
            // 
            this.btnUpdateDetector.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnUpdateDetector.Image = ((System.Drawing.Image)(resources.GetObject("btnUpdateDetector.Image")));
            this.btnUpdateDetector.Location = new System.Drawing.Point(69, 798);
            this.btnUpdateDetector.Name = "btnUpdateDetector";
            this.btnUpdateDetector.Size = new System.Drawing.Size(52, 45);
            this.btnUpdateDetector.TabIndex = 118;
            this.btnUpdateDetector.UseVisualStyleBackColor = true;
            this.btnUpdateDetector.Click += new System.EventHandler(this.btnUpdateDetector_Click);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnExit.Image = ((System.Drawing.Image)(resources.GetObject("btnExit.Image")));
            this.btnExit.Location = new System.Drawing.Point(127, 798);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(52, 45);
            this.btnExit.TabIndex = 73;
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnHide_Click);
            // 
            // btnRunCalibration
            // 
            this.btnRunCalibration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRunCalibration.Image = ((System.Drawing.Image)(resources.GetObject("btnRunCalibration.Image")));
            this.btnRunCalibration.Location = new System.Drawing.Point(11, 798);
            this.btnRunCalibration.Name = "btnRunCalibration";
            this.btnRunCalibration.Size = new System.Drawing.Size(52, 45);
            this.btnRunCalibration.TabIndex = 71;
            this.btnRunCalibration.UseVisualStyleBackColor = true;
            this.btnRunCalibration.Click += new System.EventHandler(this.btnRunCalibration_Click);
            // 
            // frmEventCalibrationROC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(918, 855);
            this.ControlBox = false;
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
            this.Name = "frmEventCalibrationROC";
            this.Text = "Rate Of Change Detector Calibration Assistance";
            this.Load += new System.EventHandler(this.frmEventCalibration_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgParameters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.min_window)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.max_window)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.window_interval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diff_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diff_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.diff_step)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CaliberationGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button btnRunCalibration;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label lblDetector;
        private System.Windows.Forms.DateTimePicker dtEndDate;
        private System.Windows.Forms.DateTimePicker dtStartDate;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnUpdateDetector;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.Label lblKey;
        private System.Windows.Forms.DataGridView dgParameters;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmParameterName;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmCurrentVal;
        private System.Windows.Forms.DataGridView CaliberationGrid;
        public System.Windows.Forms.NumericUpDown min_window;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.NumericUpDown max_window;
        private System.Windows.Forms.Label label9;
        public System.Windows.Forms.NumericUpDown window_interval;
        private System.Windows.Forms.Label label10;
        public System.Windows.Forms.NumericUpDown diff_min;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.NumericUpDown diff_max;
        private System.Windows.Forms.Label label8;
        public System.Windows.Forms.NumericUpDown diff_step;
        private System.Windows.Forms.Label label11;
    }
}
