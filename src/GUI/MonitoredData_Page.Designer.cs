namespace DetectorThinClient.GUI
{
    partial class MonitoredData
    {
        private System.ComponentModel.IContainer components;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonitoredData));
            this.btnExport4Excel = new System.Windows.Forms.Button();
            this.cbMaxRecords4Display = new System.Windows.Forms.CheckBox();
            this.Maxrecord4Display = new System.Windows.Forms.NumericUpDown();
            this.cbShowMonitorFields = new System.Windows.Forms.CheckBox();
            this.cbDisplayReverseOrder = new System.Windows.Forms.CheckBox();
            this.btnShowMonitoredData = new System.Windows.Forms.Button();
            this.cbToDateMonitoredData = new System.Windows.Forms.CheckBox();
            this.cbFromDateMonitorFilter = new System.Windows.Forms.CheckBox();
            this.dtMinitoredToDate = new System.Windows.Forms.DateTimePicker();
            this.dtMinitoredFromDate = new System.Windows.Forms.DateTimePicker();
            this.dgMonitoredData = new System.Windows.Forms.DataGridView();
            this.tmrUpdateData = new System.Windows.Forms.Timer(this.components);
            this.cbFollowProcessOnLine = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbDisplayRecordsWithDelay = new System.Windows.Forms.CheckBox();
            this.nudDelayMinuts = new System.Windows.Forms.NumericUpDown();
            this.cbFilterOnlyNonLearning = new System.Windows.Forms.CheckBox();
            this.btnDataClassification = new System.Windows.Forms.Button();
            this.update15 = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.Maxrecord4Display)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgMonitoredData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelayMinuts)).BeginInit();
            this.SuspendLayout();
            // 
            // btnExport4Excel
            // 
            this.btnExport4Excel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExport4Excel.Image = ((System.Drawing.Image)(resources.GetObject("btnExport4Excel.Image")));
            this.btnExport4Excel.Location = new System.Drawing.Point(3, 91);
            this.btnExport4Excel.Name = "btnExport4Excel";
            this.btnExport4Excel.Size = new System.Drawing.Size(45, 45);
            this.btnExport4Excel.TabIndex = 90;
            this.btnExport4Excel.UseVisualStyleBackColor = true;
            this.btnExport4Excel.Click += new System.EventHandler(this.btnExport4Excel_Click);
            // 
            // cbMaxRecords4Display
            // 
            this.cbMaxRecords4Display.AutoSize = true;
            this.cbMaxRecords4Display.Checked = true;
            this.cbMaxRecords4Display.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbMaxRecords4Display.Location = new System.Drawing.Point(584, 13);
            this.cbMaxRecords4Display.Name = "cbMaxRecords4Display";
            this.cbMaxRecords4Display.Size = new System.Drawing.Size(116, 17);
            this.cbMaxRecords4Display.TabIndex = 89;
            this.cbMaxRecords4Display.Text = "Records for display";
            this.cbMaxRecords4Display.UseVisualStyleBackColor = true;
            // 
            // Maxrecord4Display
            // 
            this.Maxrecord4Display.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            this.Maxrecord4Display.Location = new System.Drawing.Point(706, 9);
            this.Maxrecord4Display.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.Maxrecord4Display.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.Maxrecord4Display.Name = "Maxrecord4Display";
            this.Maxrecord4Display.Size = new System.Drawing.Size(70, 20);
            this.Maxrecord4Display.TabIndex = 88;
            this.Maxrecord4Display.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Maxrecord4Display.Value = new decimal(new int[] { 120, 0, 0, 0 });
            // 
            // cbShowMonitorFields
            // 
            this.cbShowMonitorFields.AutoSize = true;
            this.cbShowMonitorFields.Location = new System.Drawing.Point(62, 40);
            this.cbShowMonitorFields.Name = "cbShowMonitorFields";
            this.cbShowMonitorFields.Size = new System.Drawing.Size(117, 17);
            this.cbShowMonitorFields.TabIndex = 87;
            this.cbShowMonitorFields.Text = "Show monitor fields";
            this.cbShowMonitorFields.UseVisualStyleBackColor = true;
            this.cbShowMonitorFields.Click += new System.EventHandler(this.cbShowDataFieldsOnly_Click);
            // 
            // cbDisplayReverseOrder
            // 
            this.cbDisplayReverseOrder.AutoSize = true;
            this.cbDisplayReverseOrder.Checked = true;
            this.cbDisplayReverseOrder.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbDisplayReverseOrder.Location = new System.Drawing.Point(250, 41);
            this.cbDisplayReverseOrder.Name = "cbDisplayReverseOrder";
            this.cbDisplayReverseOrder.Size = new System.Drawing.Size(95, 17);
            this.cbDisplayReverseOrder.TabIndex = 86;
            this.cbDisplayReverseOrder.Text = "Reverse Order";
            this.cbDisplayReverseOrder.UseVisualStyleBackColor = true;
            this.cbDisplayReverseOrder.Click += new System.EventHandler(this.cbDisplayReverseOrder_Click);
            // 
            // btnShowMonitoredData
            // 
            this.btnShowMonitoredData.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnShowMonitoredData.Image = ((System.Drawing.Image)(resources.GetObject("btnShowMonitoredData.Image")));
            this.btnShowMonitoredData.Location = new System.Drawing.Point(3, 40);
            this.btnShowMonitoredData.Name = "btnShowMonitoredData";
            this.btnShowMonitoredData.Size = new System.Drawing.Size(45, 45);
            this.btnShowMonitoredData.TabIndex = 84;
            this.btnShowMonitoredData.UseVisualStyleBackColor = true;
            this.btnShowMonitoredData.Click += new System.EventHandler(this.btnShowMonitoredData_Click);
            // 
            // cbToDateMonitoredData
            // 
            this.cbToDateMonitoredData.AutoSize = true;
            this.cbToDateMonitoredData.Location = new System.Drawing.Point(365, 12);
            this.cbToDateMonitoredData.Name = "cbToDateMonitoredData";
            this.cbToDateMonitoredData.Size = new System.Drawing.Size(39, 17);
            this.cbToDateMonitoredData.TabIndex = 83;
            this.cbToDateMonitoredData.Text = "To";
            this.cbToDateMonitoredData.UseVisualStyleBackColor = true;
            // 
            // cbFromDateMonitorFilter
            // 
            this.cbFromDateMonitorFilter.AutoSize = true;
            this.cbFromDateMonitorFilter.Location = new System.Drawing.Point(160, 12);
            this.cbFromDateMonitorFilter.Name = "cbFromDateMonitorFilter";
            this.cbFromDateMonitorFilter.Size = new System.Drawing.Size(49, 17);
            this.cbFromDateMonitorFilter.TabIndex = 82;
            this.cbFromDateMonitorFilter.Text = "From";
            this.cbFromDateMonitorFilter.UseVisualStyleBackColor = true;
            // 
            // dtMinitoredToDate
            // 
            this.dtMinitoredToDate.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            this.dtMinitoredToDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtMinitoredToDate.Location = new System.Drawing.Point(410, 10);
            this.dtMinitoredToDate.Name = "dtMinitoredToDate";
            this.dtMinitoredToDate.Size = new System.Drawing.Size(151, 20);
            this.dtMinitoredToDate.TabIndex = 81;
            // 
            // dtMinitoredFromDate
            // 
            this.dtMinitoredFromDate.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            this.dtMinitoredFromDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtMinitoredFromDate.Location = new System.Drawing.Point(208, 10);
            this.dtMinitoredFromDate.Name = "dtMinitoredFromDate";
            this.dtMinitoredFromDate.Size = new System.Drawing.Size(151, 20);
            this.dtMinitoredFromDate.TabIndex = 80;
            // 
            // dgMonitoredData
            // 
            this.dgMonitoredData.AllowUserToAddRows = false;
            this.dgMonitoredData.AllowUserToDeleteRows = false;
            this.dgMonitoredData.AllowUserToResizeColumns = false;
            this.dgMonitoredData.AllowUserToResizeRows = false;
            this.dgMonitoredData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgMonitoredData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgMonitoredData.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgMonitoredData.Location = new System.Drawing.Point(62, 68);
            this.dgMonitoredData.Name = "dgMonitoredData";
            this.dgMonitoredData.ReadOnly = true;
            this.dgMonitoredData.RowHeadersVisible = false;
            this.dgMonitoredData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgMonitoredData.Size = new System.Drawing.Size(711, 375);
            this.dgMonitoredData.TabIndex = 79;
            // 
            // tmrUpdateData
            // 
            this.tmrUpdateData.Enabled = true;
            this.tmrUpdateData.Interval = 15000;
            this.tmrUpdateData.Tick += new System.EventHandler(this.tmrUpdateData_Tick);
            // 
            // cbFollowProcessOnLine
            // 
            this.cbFollowProcessOnLine.AutoSize = true;
            this.cbFollowProcessOnLine.Location = new System.Drawing.Point(584, 40);
            this.cbFollowProcessOnLine.Name = "cbFollowProcessOnLine";
            this.cbFollowProcessOnLine.Size = new System.Drawing.Size(127, 17);
            this.cbFollowProcessOnLine.TabIndex = 93;
            this.cbFollowProcessOnLine.Text = "Follow process online";
            this.cbFollowProcessOnLine.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(59, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(95, 18);
            this.label4.TabIndex = 102;
            this.label4.Text = "Dates Filter";
            // 
            // cbDisplayRecordsWithDelay
            // 
            this.cbDisplayRecordsWithDelay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbDisplayRecordsWithDelay.AutoSize = true;
            this.cbDisplayRecordsWithDelay.Location = new System.Drawing.Point(62, 450);
            this.cbDisplayRecordsWithDelay.Name = "cbDisplayRecordsWithDelay";
            this.cbDisplayRecordsWithDelay.Size = new System.Drawing.Size(200, 17);
            this.cbDisplayRecordsWithDelay.TabIndex = 152;
            this.cbDisplayRecordsWithDelay.Text = "Display only records with delays (min)";
            this.cbDisplayRecordsWithDelay.UseVisualStyleBackColor = true;
            // 
            // nudDelayMinuts
            // 
            this.nudDelayMinuts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.nudDelayMinuts.Location = new System.Drawing.Point(282, 450);
            this.nudDelayMinuts.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            this.nudDelayMinuts.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDelayMinuts.Name = "nudDelayMinuts";
            this.nudDelayMinuts.Size = new System.Drawing.Size(74, 20);
            this.nudDelayMinuts.TabIndex = 153;
            this.nudDelayMinuts.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudDelayMinuts.Value = new decimal(new int[] { 30, 0, 0, 0 });
            // 
            // cbFilterOnlyNonLearning
            // 
            this.cbFilterOnlyNonLearning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbFilterOnlyNonLearning.AutoSize = true;
            this.cbFilterOnlyNonLearning.Location = new System.Drawing.Point(544, 449);
            this.cbFilterOnlyNonLearning.Name = "cbFilterOnlyNonLearning";
            this.cbFilterOnlyNonLearning.Size = new System.Drawing.Size(243, 17);
            this.cbFilterOnlyNonLearning.TabIndex = 154;
            this.cbFilterOnlyNonLearning.Text = "Display only records marked \"Not for learning\"";
            this.cbFilterOnlyNonLearning.UseVisualStyleBackColor = true;
            // 
            // btnDataClassification
            // 
            this.btnDataClassification.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDataClassification.Image = ((System.Drawing.Image)(resources.GetObject("btnDataClassification.Image")));
            this.btnDataClassification.Location = new System.Drawing.Point(3, 142);
            this.btnDataClassification.Name = "btnDataClassification";
            this.btnDataClassification.Size = new System.Drawing.Size(45, 45);
            this.btnDataClassification.TabIndex = 155;
            this.btnDataClassification.UseVisualStyleBackColor = true;
            this.btnDataClassification.Click += new System.EventHandler(this.btnDataClassification_Click);
            // 
            // update15
            // 
            this.update15.AutoSize = true;
            this.update15.Location = new System.Drawing.Point(395, 41);
            this.update15.Name = "update15";
            this.update15.Size = new System.Drawing.Size(126, 17);
            this.update15.TabIndex = 156;
            this.update15.Text = "Update Every 15 sec";
            this.update15.UseVisualStyleBackColor = true;
            // 
            // MonitoredData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.update15);
            this.Controls.Add(this.btnDataClassification);
            this.Controls.Add(this.cbFilterOnlyNonLearning);
            this.Controls.Add(this.nudDelayMinuts);
            this.Controls.Add(this.cbDisplayRecordsWithDelay);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbFollowProcessOnLine);
            this.Controls.Add(this.btnExport4Excel);
            this.Controls.Add(this.cbMaxRecords4Display);
            this.Controls.Add(this.Maxrecord4Display);
            this.Controls.Add(this.cbShowMonitorFields);
            this.Controls.Add(this.cbDisplayReverseOrder);
            this.Controls.Add(this.btnShowMonitoredData);
            this.Controls.Add(this.cbToDateMonitoredData);
            this.Controls.Add(this.cbFromDateMonitorFilter);
            this.Controls.Add(this.dtMinitoredToDate);
            this.Controls.Add(this.dtMinitoredFromDate);
            this.Controls.Add(this.dgMonitoredData);
            this.Name = "MonitoredData";
            this.Size = new System.Drawing.Size(788, 476);
            this.Load += new System.EventHandler(this.MonitoredData_Load);
            this.Enter += new System.EventHandler(this.MonitoredData_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.Maxrecord4Display)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgMonitoredData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelayMinuts)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnExport4Excel;
        private System.Windows.Forms.CheckBox cbMaxRecords4Display;
        private System.Windows.Forms.NumericUpDown Maxrecord4Display;
        private System.Windows.Forms.CheckBox cbShowMonitorFields;
        private System.Windows.Forms.CheckBox cbDisplayReverseOrder;
        private System.Windows.Forms.Button btnShowMonitoredData;
        private System.Windows.Forms.CheckBox cbToDateMonitoredData;
        private System.Windows.Forms.CheckBox cbFromDateMonitorFilter;
        private System.Windows.Forms.DateTimePicker dtMinitoredToDate;
        private System.Windows.Forms.DateTimePicker dtMinitoredFromDate;
        private System.Windows.Forms.DataGridView dgMonitoredData;
        private System.Windows.Forms.Timer tmrUpdateData;
        private System.Windows.Forms.CheckBox cbFollowProcessOnLine;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox cbDisplayRecordsWithDelay;
        private System.Windows.Forms.NumericUpDown nudDelayMinuts;
        private System.Windows.Forms.CheckBox cbFilterOnlyNonLearning;
        private System.Windows.Forms.Button btnDataClassification;
        private System.Windows.Forms.CheckBox update15;
    }
}
