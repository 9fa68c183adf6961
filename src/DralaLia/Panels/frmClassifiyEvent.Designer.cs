namespace DralaLia.Panels
{
    partial class frmClassifiyEvent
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
            this.label1 = new System.Windows.Forms.Label();
            this.MultiSelectList = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblPendingTimeStamp = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblTriggerTimeStamp = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblClosingTimeStamp = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblClassificationTime = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtSystemDescription = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbClassification = new System.Windows.Forms.ComboBox();
            this.txtUserClassification = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbEventGroupClassification = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtUserDescription = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.patternstext = new System.Windows.Forms.TextBox();
            this.cbIgrnorExistingStatus = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Events";
            // 
            // MultiSelectList
            // 
            this.MultiSelectList.FormattingEnabled = true;
            this.MultiSelectList.Location = new System.Drawing.Point(12, 30);
            this.MultiSelectList.Name = "MultiSelectList";
            this.MultiSelectList.Size = new System.Drawing.Size(520, 43);
            this.MultiSelectList.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 85);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Pending";
            // 
            // lblPendingTimeStamp
            // 
            this.lblPendingTimeStamp.AutoSize = true;
            this.lblPendingTimeStamp.Location = new System.Drawing.Point(150, 85);
            this.lblPendingTimeStamp.Name = "lblPendingTimeStamp";
            this.lblPendingTimeStamp.TabIndex = 3;
            this.lblPendingTimeStamp.Text = "";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 105);
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "Trigger";
            // 
            // lblTriggerTimeStamp
            // 
            this.lblTriggerTimeStamp.AutoSize = true;
            this.lblTriggerTimeStamp.Location = new System.Drawing.Point(150, 105);
            this.lblTriggerTimeStamp.Name = "lblTriggerTimeStamp";
            this.lblTriggerTimeStamp.TabIndex = 5;
            this.lblTriggerTimeStamp.Text = "";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 125);
            this.label4.Name = "label4";
            this.label4.TabIndex = 6;
            this.label4.Text = "Closing";
            // 
            // lblClosingTimeStamp
            // 
            this.lblClosingTimeStamp.AutoSize = true;
            this.lblClosingTimeStamp.Location = new System.Drawing.Point(150, 125);
            this.lblClosingTimeStamp.Name = "lblClosingTimeStamp";
            this.lblClosingTimeStamp.TabIndex = 7;
            this.lblClosingTimeStamp.Text = "";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 145);
            this.label5.Name = "label5";
            this.label5.TabIndex = 8;
            this.label5.Text = "Classified";
            // 
            // lblClassificationTime
            // 
            this.lblClassificationTime.AutoSize = true;
            this.lblClassificationTime.Location = new System.Drawing.Point(150, 145);
            this.lblClassificationTime.Name = "lblClassificationTime";
            this.lblClassificationTime.TabIndex = 9;
            this.lblClassificationTime.Text = "";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 170);
            this.label6.Name = "label6";
            this.label6.TabIndex = 10;
            this.label6.Text = "System description";
            // 
            // txtSystemDescription
            // 
            this.txtSystemDescription.ReadOnly = true;
            this.txtSystemDescription.Location = new System.Drawing.Point(150, 167);
            this.txtSystemDescription.Name = "txtSystemDescription";
            this.txtSystemDescription.Size = new System.Drawing.Size(380, 20);
            this.txtSystemDescription.TabIndex = 11;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 200);
            this.label7.Name = "label7";
            this.label7.TabIndex = 12;
            this.label7.Text = "Classification";
            // 
            // cmbClassification
            // 
            this.cmbClassification.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbClassification.Location = new System.Drawing.Point(150, 197);
            this.cmbClassification.Name = "cmbClassification";
            this.cmbClassification.Size = new System.Drawing.Size(200, 21);
            this.cmbClassification.TabIndex = 13;
            // 
            // txtUserClassification
            // 
            this.txtUserClassification.ReadOnly = true;
            this.txtUserClassification.Location = new System.Drawing.Point(360, 197);
            this.txtUserClassification.Name = "txtUserClassification";
            this.txtUserClassification.Size = new System.Drawing.Size(170, 20);
            this.txtUserClassification.TabIndex = 14;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 230);
            this.label8.Name = "label8";
            this.label8.TabIndex = 15;
            this.label8.Text = "Event group";
            // 
            // cmbEventGroupClassification
            // 
            this.cmbEventGroupClassification.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEventGroupClassification.Location = new System.Drawing.Point(150, 227);
            this.cmbEventGroupClassification.Name = "cmbEventGroupClassification";
            this.cmbEventGroupClassification.Size = new System.Drawing.Size(200, 21);
            this.cmbEventGroupClassification.TabIndex = 16;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 260);
            this.label9.Name = "label9";
            this.label9.TabIndex = 17;
            this.label9.Text = "Description";
            // 
            // txtUserDescription
            // 
            this.txtUserDescription.Multiline = true;
            this.txtUserDescription.Location = new System.Drawing.Point(150, 257);
            this.txtUserDescription.Name = "txtUserDescription";
            this.txtUserDescription.Size = new System.Drawing.Size(380, 60);
            this.txtUserDescription.TabIndex = 18;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(12, 330);
            this.label10.Name = "label10";
            this.label10.TabIndex = 19;
            this.label10.Text = "Patterns";
            // 
            // patternstext
            // 
            this.patternstext.Multiline = true;
            this.patternstext.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.patternstext.Location = new System.Drawing.Point(150, 327);
            this.patternstext.Name = "patternstext";
            this.patternstext.Size = new System.Drawing.Size(380, 80);
            this.patternstext.TabIndex = 20;
            // 
            // cbIgrnorExistingStatus
            // 
            this.cbIgrnorExistingStatus.AutoSize = true;
            this.cbIgrnorExistingStatus.UseVisualStyleBackColor = true;
            this.cbIgrnorExistingStatus.Location = new System.Drawing.Point(150, 420);
            this.cbIgrnorExistingStatus.Name = "cbIgrnorExistingStatus";
            this.cbIgrnorExistingStatus.TabIndex = 21;
            this.cbIgrnorExistingStatus.Text = "Overwrite existing status";
            // 
            // btnOK
            // 
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnOK.Location = new System.Drawing.Point(150, 450);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 30);
            this.btnOK.TabIndex = 22;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.Location = new System.Drawing.Point(250, 450);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 23;
            this.btnCancel.Text = "Cancel";
            // 
            // frmClassifiyEvent
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(544, 495);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.MultiSelectList);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblPendingTimeStamp);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblTriggerTimeStamp);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblClosingTimeStamp);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lblClassificationTime);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtSystemDescription);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cmbClassification);
            this.Controls.Add(this.txtUserClassification);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.cmbEventGroupClassification);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtUserDescription);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.patternstext);
            this.Controls.Add(this.cbIgrnorExistingStatus);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmClassifiyEvent";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Event classification";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ListBox MultiSelectList;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.Label lblPendingTimeStamp;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.Label lblTriggerTimeStamp;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.Label lblClosingTimeStamp;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.Label lblClassificationTime;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.TextBox txtSystemDescription;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cmbClassification;
        public System.Windows.Forms.TextBox txtUserClassification;
        private System.Windows.Forms.Label label8;
        public System.Windows.Forms.ComboBox cmbEventGroupClassification;
        private System.Windows.Forms.Label label9;
        public System.Windows.Forms.TextBox txtUserDescription;
        private System.Windows.Forms.Label label10;
        public System.Windows.Forms.TextBox patternstext;
        public System.Windows.Forms.CheckBox cbIgrnorExistingStatus;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
