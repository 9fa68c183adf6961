/*
 * A fixed-border Windows Forms dialog with one image button and a label. Clicking the button shows
 * a Yes/No question box. Exceptions in the constructor or the click handler are logged through the
 * owning Program's log manager at level 4.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;


namespace DetectorThinClient.GUI
{
    public class frmSPAServerControl : Form
    {

/// <summary>
/// Supplies the log manager that both catch blocks write to.
/// </summary>
private Program owner;

        private IContainer components;
        private Label label1;
        private Button btnResetSPAServer;

        public frmSPAServerControl(Program obj)
        {
            try
            {

                InitializeComponent();
                owner = obj;

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }

        }

        private void btnResetSPAServer_Click(object sender, EventArgs e)
        {
            try
            {
                MessageBox.Show("Reset SPA Server", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Disposes the components container only on an explicit dispose, and only if it was
        /// created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the label and button, loads the button image from the form's resources and wires
        /// its Click event to btnResetSPAServer_Click.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmSPAServerControl));
            this.label1 = new Label();
            this.btnResetSPAServer = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(82, 37);
            this.label1.Name = "label1";
            this.label1.Size = new Size(93, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Reset SPA Server";
            // 
            // btnResetSPAServer
            // 
            this.btnResetSPAServer.Image = (Image)resources.GetObject("btnResetSPAServer.Image");
            this.btnResetSPAServer.Location = new Point(12, 21);
            this.btnResetSPAServer.Name = "btnResetSPAServer";
            this.btnResetSPAServer.Size = new Size(52, 45);
            this.btnResetSPAServer.TabIndex = 39;
            this.btnResetSPAServer.UseVisualStyleBackColor = true;
            this.btnResetSPAServer.Click += new EventHandler(this.btnResetSPAServer_Click);
            // 
            // frmSPAServerControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(367, 429);
            this.Controls.Add(this.btnResetSPAServer);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSPAServerControl";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SPA server control";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
