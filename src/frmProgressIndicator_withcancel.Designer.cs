namespace DetectorThinClient
{
    partial class frmProgressIndicator_withcancel
    {
        private void InitializeCancel()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(297, 70);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmProgressIndicator_withcancel
            // 
            this.ClientSize = new System.Drawing.Size(384, 105);
            this.Controls.Add(this.btnCancel);
            this.Name = "frmProgressIndicator_withcancel";
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnCancel;
    }
}
