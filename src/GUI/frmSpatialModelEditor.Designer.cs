namespace DetectorThinClient.GUI.TheForms
{
    partial class frmSpatialModelEditor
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
            this.dgParameters = new System.Windows.Forms.DataGridView();
            this.clmParameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblMSG = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgParameters)).BeginInit();
            this.SuspendLayout();
            // 
            // dgParameters
            // 
            this.dgParameters.AllowUserToAddRows = false;
            this.dgParameters.AllowUserToDeleteRows = false;
            this.dgParameters.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.clmParameter, this.clmValue });
            this.dgParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgParameters.Name = "dgParameters";
            this.dgParameters.TabIndex = 0;
            this.dgParameters.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgParameters_CellValueChanged);
            // 
            // clmParameter
            // 
            this.clmParameter.HeaderText = "Parameter";
            this.clmParameter.Name = "clmParameter";
            this.clmParameter.ReadOnly = true;
            this.clmParameter.Width = 250;
            // 
            // clmValue
            // 
            this.clmValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmValue.HeaderText = "Value";
            this.clmValue.Name = "clmValue";
            // 
            // btnSave
            // 
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(584, 30);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblMSG
            // 
            this.lblMSG.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblMSG.Name = "lblMSG";
            this.lblMSG.Size = new System.Drawing.Size(584, 22);
            this.lblMSG.TabIndex = 2;
            // 
            // frmSpatialModelEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 561);
            this.Controls.Add(this.dgParameters);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblMSG);
            this.Name = "frmSpatialModelEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Spatial Model";
            ((System.ComponentModel.ISupportInitialize)(this.dgParameters)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dgParameters;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmParameter;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmValue;
        private System.Windows.Forms.Button btnSave;
        public System.Windows.Forms.Label lblMSG;
    }
}
