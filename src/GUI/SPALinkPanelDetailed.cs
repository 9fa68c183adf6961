/*
 * Builds a bordered panel that shows a bold title above one "name: value" line for each column of
 * the reader's current row. The constructor reads that row in place and never calls Read, so the
 * caller must have positioned the reader on the row first. Any exception is logged through the
 * owner's log manager instead of being thrown.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace DetectorThinClient.GUI.Tools
{
    /// <summary>
    /// The panel of one spatial pair on the Panel tab: its title and the fields of the PublishPairs row it is given.
    /// </summary>
    public class SPALinkPanelDetailed : UserControl
    {
        private Program owner;
        public int ObjectId;
        public Label lblTitle = new Label();
        public Label lblFields = new Label();

        public SPALinkPanelDetailed(Program obj, int i2, int i3, string title, ref SqlDataReader dr, int id)
        {
            owner = obj;
            ObjectId = id;
            try
            {
                string text = "";
                for (int i = 0; i < dr.FieldCount; i++)
                {
                    object v = dr[i];
                    // Doubles get two decimals (3.14159 becomes "3.14"), DateTimes use a 24-hour
                    // stamp, and DBNull prints as empty text.
                    text += dr.GetName(i) + ": " + (v is double ? string.Format("{0:0.00}", v) : v is DateTime ? ((DateTime)v).ToString("yyyy/MM/dd HH:mm:ss") : v.ToString()) + "\n";
                }
                lblTitle.Text = title;
                lblTitle.Dock = DockStyle.Top;
                lblTitle.Height = 20;
                lblTitle.Font = new Font(Font, FontStyle.Bold);
                lblFields.Text = text;
                lblFields.Dock = DockStyle.Fill;
                // The Fill label is added before the Top label, so the title keeps its top strip
                // and the fields fill the rest.
                Controls.Add(lblFields);
                Controls.Add(lblTitle);
                BorderStyle = BorderStyle.FixedSingle;
                // Height is 30 plus 14 per column, so 10 columns give 170 pixels.
                Size = new Size(270, 30 + 14 * dr.FieldCount);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
    }
}
