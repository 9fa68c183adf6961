namespace DetectorThinClient
{
    partial class frmMap
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnServerReports = new System.Windows.Forms.ToolStripButton();
            this.btnReports = new System.Windows.Forms.ToolStripButton();
            this.btnAlertPolicy = new System.Windows.Forms.ToolStripButton();
            this.btnMonitoredData = new System.Windows.Forms.ToolStripButton();
            this.btnCharts = new System.Windows.Forms.ToolStripButton();
            this.btnSpatialModels = new System.Windows.Forms.ToolStripButton();
            this.btnAlarmsCenter = new System.Windows.Forms.ToolStripButton();
            this.btnIconInfo = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvModels = new System.Windows.Forms.ListView();
            this.lvLinks = new System.Windows.Forms.ListView();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblConnection = new System.Windows.Forms.ToolStripStatusLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.btnServerReports, this.btnReports, this.btnAlertPolicy, this.btnMonitoredData, this.btnCharts, this.btnSpatialModels, this.btnAlarmsCenter, this.btnIconInfo });
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.TabIndex = 0;
            // 
            // btnServerReports
            // 
            this.btnServerReports.Name = "btnServerReports";
            this.btnServerReports.Text = "Server reports";
            this.btnServerReports.Click += new System.EventHandler(this.btnServerReports_Click);
            // 
            // btnReports
            // 
            this.btnReports.Name = "btnReports";
            this.btnReports.Text = "Reports";
            this.btnReports.Click += new System.EventHandler(this.btnReports_Click);
            // 
            // btnAlertPolicy
            // 
            this.btnAlertPolicy.Name = "btnAlertPolicy";
            this.btnAlertPolicy.Text = "Detector policy";
            this.btnAlertPolicy.Click += new System.EventHandler(this.btnAlertPolicy_Click);
            // 
            // btnMonitoredData
            // 
            this.btnMonitoredData.Name = "btnMonitoredData";
            this.btnMonitoredData.Text = "Monitored data";
            this.btnMonitoredData.Click += new System.EventHandler(this.btnMonitoredData_Click);
            // 
            // btnCharts
            // 
            this.btnCharts.Name = "btnCharts";
            this.btnCharts.Text = "Charts";
            this.btnCharts.Click += new System.EventHandler(this.btnCharts_Click);
            // 
            // btnSpatialModels
            // 
            this.btnSpatialModels.Name = "btnSpatialModels";
            this.btnSpatialModels.Text = "Spatial models";
            this.btnSpatialModels.Click += new System.EventHandler(this.btnSpatialModels_Click);
            // 
            // btnAlarmsCenter
            // 
            this.btnAlarmsCenter.Name = "btnAlarmsCenter";
            this.btnAlarmsCenter.Text = "Alarms center";
            this.btnAlarmsCenter.Click += new System.EventHandler(this.btnAlarmsCenter_Click);
            // 
            // btnIconInfo
            // 
            this.btnIconInfo.Name = "btnIconInfo";
            this.btnIconInfo.Text = "Icon legend";
            this.btnIconInfo.Click += new System.EventHandler(this.btnIconInfo_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.lvModels);
            this.splitContainer1.Panel2.Controls.Add(this.lvLinks);
            this.splitContainer1.Size = new System.Drawing.Size(1000, 560);
            this.splitContainer1.SplitterDistance = 400;
            this.splitContainer1.TabIndex = 1;
            // 
            // lvModels
            // 
            this.lvModels.Columns.Add("Model", 150);
            this.lvModels.Columns.Add("Domain", 100);
            this.lvModels.Columns.Add("Description", 200);
            this.lvModels.Columns.Add("Status", 60);
            this.lvModels.Columns.Add("Alarm status", 90);
            this.lvModels.Columns.Add("Last record", 140);
            this.lvModels.Columns.Add("Latitude", 80);
            this.lvModels.Columns.Add("Longitude", 80);
            this.lvModels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvModels.FullRowSelect = true;
            this.lvModels.HideSelection = false;
            this.lvModels.MultiSelect = false;
            this.lvModels.Name = "lvModels";
            this.lvModels.TabIndex = 0;
            this.lvModels.View = System.Windows.Forms.View.Details;
            // 
            // lvLinks
            // 
            this.lvLinks.Columns.Add("Origin", 150);
            this.lvLinks.Columns.Add("Target", 150);
            this.lvLinks.Columns.Add("Delay", 100);
            this.lvLinks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvLinks.Name = "lvLinks";
            this.lvLinks.TabIndex = 0;
            this.lvLinks.View = System.Windows.Forms.View.Details;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.lblConnection });
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.TabIndex = 2;
            // 
            // lblConnection
            // 
            this.lblConnection.Name = "lblConnection";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 60000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 610);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "frmMap";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Detector Thin Client";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnServerReports;
        private System.Windows.Forms.ToolStripButton btnReports;
        private System.Windows.Forms.ToolStripButton btnAlertPolicy;
        private System.Windows.Forms.ToolStripButton btnMonitoredData;
        private System.Windows.Forms.ToolStripButton btnCharts;
        private System.Windows.Forms.ToolStripButton btnSpatialModels;
        private System.Windows.Forms.ToolStripButton btnAlarmsCenter;
        private System.Windows.Forms.ToolStripButton btnIconInfo;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView lvModels;
        private System.Windows.Forms.ListView lvLinks;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblConnection;
        private System.Windows.Forms.Timer timer1;
    }
}
