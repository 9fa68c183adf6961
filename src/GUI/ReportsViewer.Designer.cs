namespace DetectorThinClient.GUI
{
    partial class ReportsViewer
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.ComboBox cmbReportType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dtStartTime;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker dtEnddate;
        private System.Windows.Forms.Button btnRunReport;
        private System.Windows.Forms.GroupBox grpBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckedListBox clbVars;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckedListBox clbDetectors;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckedListBox clbClassification;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckedListBox clbGroups;
        private System.Windows.Forms.CheckBox cbDetailed;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown numLowLimit;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown numUpperLimit;
        private System.Windows.Forms.Label lblLoadingMsg;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label31 = new System.Windows.Forms.Label();
            this.cmbReportType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dtStartTime = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.dtEnddate = new System.Windows.Forms.DateTimePicker();
            this.btnRunReport = new System.Windows.Forms.Button();
            this.grpBox = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.clbVars = new System.Windows.Forms.CheckedListBox();
            this.label5 = new System.Windows.Forms.Label();
            this.clbDetectors = new System.Windows.Forms.CheckedListBox();
            this.label6 = new System.Windows.Forms.Label();
            this.clbClassification = new System.Windows.Forms.CheckedListBox();
            this.label7 = new System.Windows.Forms.Label();
            this.clbGroups = new System.Windows.Forms.CheckedListBox();
            this.cbDetailed = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.numLowLimit = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.numUpperLimit = new System.Windows.Forms.NumericUpDown();
            this.lblLoadingMsg = new System.Windows.Forms.Label();
            this.grpBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numLowLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpperLimit)).BeginInit();
            this.SuspendLayout();
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(12, 15);
            this.label31.Size = new System.Drawing.Size(50, 13);
            this.label31.Text = "Report:";
            this.label31.Name = "label31";
            this.label31.TabIndex = 0;
            // 
            // cmbReportType
            // 
            this.cmbReportType.Items.AddRange(new object[] {
            "2 - Detectors performance",
            "3 - Detectors time delay distribution",
            "4 - Events history",
            "5 - Variables properties",
            "6 - Events by days/hours",
            "7 - Statistical limits by time",
            "8 - Multi parameters stability",
            "9 - Variables setup by time"});
            this.cmbReportType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbReportType.Location = new System.Drawing.Point(65, 12);
            this.cmbReportType.Size = new System.Drawing.Size(300, 21);
            this.cmbReportType.Name = "cmbReportType";
            this.cmbReportType.TabIndex = 1;
            this.cmbReportType.SelectedIndexChanged += new System.EventHandler(this.cmbReportType_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(385, 15);
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.Text = "From:";
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            // 
            // dtStartTime
            // 
            this.dtStartTime.CustomFormat = "yyyy/MM/dd HH:mm";
            this.dtStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtStartTime.Location = new System.Drawing.Point(425, 12);
            this.dtStartTime.Size = new System.Drawing.Size(130, 20);
            this.dtStartTime.Name = "dtStartTime";
            this.dtStartTime.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(570, 15);
            this.label3.Size = new System.Drawing.Size(30, 13);
            this.label3.Text = "To:";
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            // 
            // dtEnddate
            // 
            this.dtEnddate.CustomFormat = "yyyy/MM/dd HH:mm";
            this.dtEnddate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtEnddate.Location = new System.Drawing.Point(600, 12);
            this.dtEnddate.Size = new System.Drawing.Size(130, 20);
            this.dtEnddate.Name = "dtEnddate";
            this.dtEnddate.TabIndex = 5;
            // 
            // btnRunReport
            // 
            this.btnRunReport.Location = new System.Drawing.Point(760, 10);
            this.btnRunReport.Size = new System.Drawing.Size(110, 25);
            this.btnRunReport.Text = "Run report";
            this.btnRunReport.UseVisualStyleBackColor = true;
            this.btnRunReport.Name = "btnRunReport";
            this.btnRunReport.TabIndex = 6;
            this.btnRunReport.Click += new System.EventHandler(this.btnRunReport_Click);
            // 
            // grpBox
            // 
            this.grpBox.Controls.Add(this.label4);
            this.grpBox.Controls.Add(this.clbVars);
            this.grpBox.Controls.Add(this.label5);
            this.grpBox.Controls.Add(this.clbDetectors);
            this.grpBox.Controls.Add(this.label6);
            this.grpBox.Controls.Add(this.clbClassification);
            this.grpBox.Controls.Add(this.label7);
            this.grpBox.Controls.Add(this.clbGroups);
            this.grpBox.Controls.Add(this.cbDetailed);
            this.grpBox.Controls.Add(this.label8);
            this.grpBox.Controls.Add(this.numLowLimit);
            this.grpBox.Controls.Add(this.label9);
            this.grpBox.Controls.Add(this.numUpperLimit);
            this.grpBox.Location = new System.Drawing.Point(12, 45);
            this.grpBox.Size = new System.Drawing.Size(860, 470);
            this.grpBox.Text = "Report";
            this.grpBox.Name = "grpBox";
            this.grpBox.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(10, 20);
            this.label4.Size = new System.Drawing.Size(200, 13);
            this.label4.Text = "Variables";
            this.label4.Name = "label4";
            this.label4.TabIndex = 8;
            // 
            // clbVars
            // 
            this.clbVars.CheckOnClick = true;
            this.clbVars.Location = new System.Drawing.Point(10, 38);
            this.clbVars.Size = new System.Drawing.Size(200, 334);
            this.clbVars.Name = "clbVars";
            this.clbVars.TabIndex = 9;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(220, 20);
            this.label5.Size = new System.Drawing.Size(200, 13);
            this.label5.Text = "Detectors";
            this.label5.Name = "label5";
            this.label5.TabIndex = 10;
            // 
            // clbDetectors
            // 
            this.clbDetectors.CheckOnClick = true;
            this.clbDetectors.Location = new System.Drawing.Point(220, 38);
            this.clbDetectors.Size = new System.Drawing.Size(200, 334);
            this.clbDetectors.Name = "clbDetectors";
            this.clbDetectors.TabIndex = 11;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(430, 20);
            this.label6.Size = new System.Drawing.Size(200, 13);
            this.label6.Text = "User classification";
            this.label6.Name = "label6";
            this.label6.TabIndex = 12;
            // 
            // clbClassification
            // 
            this.clbClassification.CheckOnClick = true;
            this.clbClassification.Location = new System.Drawing.Point(430, 38);
            this.clbClassification.Size = new System.Drawing.Size(200, 334);
            this.clbClassification.Name = "clbClassification";
            this.clbClassification.TabIndex = 13;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(640, 20);
            this.label7.Size = new System.Drawing.Size(210, 13);
            this.label7.Text = "Group classification";
            this.label7.Name = "label7";
            this.label7.TabIndex = 14;
            // 
            // clbGroups
            // 
            this.clbGroups.CheckOnClick = true;
            this.clbGroups.Location = new System.Drawing.Point(640, 38);
            this.clbGroups.Size = new System.Drawing.Size(210, 334);
            this.clbGroups.Name = "clbGroups";
            this.clbGroups.TabIndex = 15;
            // 
            // cbDetailed
            // 
            this.cbDetailed.Location = new System.Drawing.Point(10, 385);
            this.cbDetailed.Size = new System.Drawing.Size(200, 20);
            this.cbDetailed.Text = "Detailed by detector";
            this.cbDetailed.UseVisualStyleBackColor = true;
            this.cbDetailed.Name = "cbDetailed";
            this.cbDetailed.TabIndex = 16;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(220, 388);
            this.label8.Size = new System.Drawing.Size(140, 13);
            this.label8.Text = "Event length (min) from:";
            this.label8.Name = "label8";
            this.label8.TabIndex = 17;
            // 
            // numLowLimit
            // 
            this.numLowLimit.Location = new System.Drawing.Point(365, 385);
            this.numLowLimit.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.numLowLimit.Size = new System.Drawing.Size(70, 20);
            this.numLowLimit.Name = "numLowLimit";
            this.numLowLimit.TabIndex = 18;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(445, 388);
            this.label9.Size = new System.Drawing.Size(25, 13);
            this.label9.Text = "to:";
            this.label9.Name = "label9";
            this.label9.TabIndex = 19;
            // 
            // numUpperLimit
            // 
            this.numUpperLimit.Location = new System.Drawing.Point(475, 385);
            this.numUpperLimit.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.numUpperLimit.Size = new System.Drawing.Size(70, 20);
            this.numUpperLimit.Value = new decimal(new int[] { 99999, 0, 0, 0 });
            this.numUpperLimit.Name = "numUpperLimit";
            this.numUpperLimit.TabIndex = 20;
            // 
            // lblLoadingMsg
            // 
            this.lblLoadingMsg.Location = new System.Drawing.Point(12, 525);
            this.lblLoadingMsg.Size = new System.Drawing.Size(600, 13);
            this.lblLoadingMsg.Text = "Ready.";
            this.lblLoadingMsg.Name = "lblLoadingMsg";
            this.lblLoadingMsg.TabIndex = 21;
            // 
            // ReportsViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label31);
            this.Controls.Add(this.cmbReportType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dtStartTime);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dtEnddate);
            this.Controls.Add(this.btnRunReport);
            this.Controls.Add(this.grpBox);
            this.Controls.Add(this.lblLoadingMsg);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Name = "ReportsViewer";
            this.Size = new System.Drawing.Size(886, 554);
            this.Load += new System.EventHandler(this.ReportsViewer_Load);
            this.grpBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numLowLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpperLimit)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
