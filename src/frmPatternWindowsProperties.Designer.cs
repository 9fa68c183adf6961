namespace DetectorThinClient
{
    partial class frmPatternWindowsProperties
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

        private void InitializeComponent()
        {
            this.lstProperties = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lstProperties
            // 
            this.lstProperties.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstProperties.FormattingEnabled = true;
            this.lstProperties.ItemHeight = 18;
            this.lstProperties.Location = new System.Drawing.Point(1, 3);
            this.lstProperties.Name = "lstProperties";
            this.lstProperties.Size = new System.Drawing.Size(507, 526);
            this.lstProperties.TabIndex = 0;
            // 
            // frmPatternWindowsProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(511, 531);
            this.Controls.Add(this.lstProperties);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPatternWindowsProperties";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Pattern Properties Window";
            this.Load += new System.EventHandler(this.frmPatternWindowsProperties_Load);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ListBox lstProperties;
    }
}
