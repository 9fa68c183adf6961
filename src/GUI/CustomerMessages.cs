/*
 * Windows Forms dialog titled Messages For Site, with From and To text boxes, a keyword filter box
 * and a refresh button. Below them is a grid whose narrow Date and Source columns leave the
 * remaining width to the Message column.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace DetectorThinClient.GUI
{
    public class CustomerMessages : Form
    {
        #region variables
        /// <summary>
        /// Designer container; Dispose releases it along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label Fromlabel;
        private System.Windows.Forms.Label tolabel;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label filter_label;
        private System.Windows.Forms.RichTextBox richTextBox1;
        /// <summary>
        /// Shows one row per message, with row headers hidden and no column sortable.
        /// </summary>
        private System.Windows.Forms.DataGridView Messagesgrid;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Date;
        private System.Windows.Forms.DataGridViewTextBoxColumn Source;
        private System.Windows.Forms.DataGridViewTextBoxColumn Message;
        private System.Windows.Forms.Button btnRefershChart;
        #endregion

        #region procs

        public CustomerMessages()
        {
            
            // Builds and places every control, so the grid and text boxes exist only after this
            // call.
            InitializeComponent();
           
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomerMessages));
            this.Fromlabel = new System.Windows.Forms.Label();
            this.tolabel = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.filter_label = new System.Windows.Forms.Label();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.Messagesgrid = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.Date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Source = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Message = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnRefershChart = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.Messagesgrid)).BeginInit();
            this.SuspendLayout();
            // 
            // Fromlabel
            // 
            this.Fromlabel.AutoSize = true;
            this.Fromlabel.Location = new System.Drawing.Point(27, 16);
            this.Fromlabel.Name = "Fromlabel";
            this.Fromlabel.Size = new System.Drawing.Size(30, 13);
            this.Fromlabel.TabIndex = 0;
            this.Fromlabel.Text = "From";
            // 
            // tolabel
            // 
            this.tolabel.AutoSize = true;
            this.tolabel.Location = new System.Drawing.Point(31, 60);
            this.tolabel.Name = "tolabel";
            this.tolabel.Size = new System.Drawing.Size(20, 13);
            this.tolabel.TabIndex = 1;
            this.tolabel.Text = "To";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(84, 15);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(354, 20);
            this.textBox1.TabIndex = 2;
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(84, 58);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(354, 20);
            this.textBox2.TabIndex = 3;
            // 
            // filter_label
            // 
            this.filter_label.AutoSize = true;
            this.filter_label.Location = new System.Drawing.Point(9, 103);
            this.filter_label.Name = "filter_label";
            this.filter_label.Size = new System.Drawing.Size(98, 13);
            this.filter_label.TabIndex = 4;
            this.filter_label.Text = "Filtering Key Words";
            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new System.Drawing.Point(11, 121);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(525, 57);
            this.richTextBox1.TabIndex = 6;
            this.richTextBox1.Text = "";
            // 
            // Messagesgrid
            // 
            this.Messagesgrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Messagesgrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Date,
            this.Source,
            this.Message});
            this.Messagesgrid.Location = new System.Drawing.Point(12, 229);
            this.Messagesgrid.Name = "Messagesgrid";
            this.Messagesgrid.RowHeadersVisible = false;
            this.Messagesgrid.Size = new System.Drawing.Size(525, 313);
            this.Messagesgrid.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 206);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Messages";
            // 
            // Date
            // 
            this.Date.HeaderText = "Date";
            this.Date.Name = "Date";
            this.Date.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Date.Width = 36;
            // 
            // Source
            // 
            this.Source.HeaderText = "Source";
            this.Source.Name = "Source";
            this.Source.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Source.Width = 47;
            // 
            // Message
            // 
            this.Message.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Message.HeaderText = "Message";
            this.Message.Name = "Message";
            this.Message.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // btnRefershChart
            // 
            this.btnRefershChart.Image = ((System.Drawing.Image)(resources.GetObject("btnRefershChart.Image")));
            this.btnRefershChart.Location = new System.Drawing.Point(492, 15);
            this.btnRefershChart.Name = "btnRefershChart";
            this.btnRefershChart.Size = new System.Drawing.Size(45, 45);
            this.btnRefershChart.TabIndex = 72;
            this.btnRefershChart.UseVisualStyleBackColor = true;
            // 
            // CustomerMessages
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(549, 554);
            this.Controls.Add(this.btnRefershChart);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Messagesgrid);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.filter_label);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.tolabel);
            this.Controls.Add(this.Fromlabel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CustomerMessages";
            this.Text = "Messages For Site";
            ((System.ComponentModel.ISupportInitialize)(this.Messagesgrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion
    }
}
