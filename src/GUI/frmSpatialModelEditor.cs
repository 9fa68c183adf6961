/*
 * Shows one spatial object's database row in a two-column grid and saves edits back to it.
 * loadParameters, called from the constructor, adds one row per ordinary column, with the row's
 * Tag set to the column's type. It then adds untagged rows for the child elements of the
 * SPAXMLDetails document. saveParameters turns tagged rows into parameterized SET clauses
 * converted to their column types, and writes untagged rows into the kept XmlDocument, which is
 * sent as one more column. Cell edits set A_changeWasMade and a yellow message; a load or a
 * successful save clears the flag.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace DetectorThinClient.GUI.TheForms
{
    /// <summary>
    /// The parameters of one spatial object: the columns of its SPAObjects row and the fields of its
    /// SPAXMLDetails. Edited values are saved back to the row.
    /// </summary>
    public partial class frmSpatialModelEditor : Form
    {
        private Program owner;
        private int ObjectId;
        private int ObjectIndex;
        /// <summary>
        /// The parsed SPAXMLDetails kept between load and save; it stays null when that column is
        /// blank or NULL, and the save then leaves the column out.
        /// </summary>
        private XmlDocument details;
        public bool A_changeWasMade = false;

        public frmSpatialModelEditor(Program obj, int id, int index)
        {
            owner = obj;
            InitializeComponent();
            ObjectId = id;
            ObjectIndex = index;
            Text = "Spatial Model " + id;
            loadParameters();
        }

        // one row per column of the object's SPAObjects row (Tag = its type), then one per XML field (Tag = null)
        private void loadParameters()
        {
            SqlDataReader dr = null;
            try
            {
                dgParameters.Rows.Clear();
                int conNo = owner.myDBManager.GetFreeDBConn("SpatialModelEditor", "SpatialModels");
                SqlCommand cmd = new SqlCommand("SELECT * from SPAObjects WITH(NOLOCK) where Id = @Id", owner.myDBManager.dbConns[conNo]);
                cmd.Parameters.AddWithValue("@Id", ObjectId);
                dr = cmd.ExecuteReader();
                // Only the first matching row is used; if none matches, the grid stays empty.
                if (dr.Read())
                {
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        object v = dr[i];
                        // Column names are compared exactly, including case; the Id column is
                        // never shown, so it is never part of the update.
                        if (dr.GetName(i).Equals("SPAXMLDetails"))
                        {
                            if (v.ToString().Trim().Equals("")) continue;
                            details = new XmlDocument();
                            details.LoadXml(v.ToString());
                        }
                        else if (!dr.GetName(i).Equals("Id"))
                            dgParameters.Rows[dgParameters.Rows.Add(dr.GetName(i), v is DateTime ? ((DateTime)v).ToString("yyyy/MM/dd HH:mm:ss") : v.ToString())].Tag = dr.GetFieldType(i);
                    }
                    if (details != null)
                        foreach (XmlNode n in details.DocumentElement.ChildNodes)
                            if (n is XmlElement) dgParameters.Rows.Add(n.Name, n.InnerText);
                }
                dr.Close();
                owner.myDBManager.FreeDBConn(conNo);
                // Cleared after filling, so a freshly loaded grid counts as unchanged.
                A_changeWasMade = false;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // writes the edited values back to the object's SPAObjects row
        private bool saveParameters()
        {
            try
            {
                List<string> sets = new List<string>();
                List<object> values = new List<object>();
                foreach (DataGridViewRow row in dgParameters.Rows)
                {
                    // An emptied cell gives "", which is saved as NULL for a tagged row.
                    string text = (row.Cells[1].Value ?? "").ToString();
                    Type t = row.Tag as Type;
                    if (t == null)
                    {
                        // Untagged rows set the inner text of the root's first child element with
                        // that name. If two children share a name, both rows write to that first
                        // one and the later row's value is the one kept.
                        details.DocumentElement[row.Cells[0].Value.ToString()].InnerText = text;
                        continue;
                    }
                    // Parameter names follow the position in the SET list, for example the third
                    // column becomes [Name] = @p2, so values[i] always belongs to @pi.
                    sets.Add("[" + row.Cells[0].Value + "] = @p" + sets.Count);
                    // Columns of type object, such as sql_variant, take the raw text. Others go
                    // through Convert.ChangeType, which throws on text that doesn't fit, and then
                    // the whole save returns false.
                    values.Add(text.Equals("") ? DBNull.Value : t == typeof(object) ? text : Convert.ChangeType(text, t));
                }
                if (details != null)
                {
                    // The XML is added last, after every grid column, with the next free parameter
                    // number.
                    sets.Add("SPAXMLDetails = @p" + sets.Count);
                    values.Add(details.OuterXml);
                }
                int conNo = owner.myDBManager.GetFreeDBConn("SpatialModelEditor", "SpatialModels");
                SqlCommand cmd = new SqlCommand("UPDATE SPAObjects SET " + string.Join(", ", sets) + " where Id = @Id", owner.myDBManager.dbConns[conNo]);
                for (int i = 0; i < values.Count; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                cmd.Parameters.AddWithValue("@Id", ObjectId);
                cmd.ExecuteNonQuery();
                owner.myDBManager.FreeDBConn(conNo);
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // A failed save leaves A_changeWasMade true and the message red.
            if (saveParameters())
            {
                A_changeWasMade = false;
                lblMSG.Text = "Changes saved.";
                lblMSG.BackColor = Color.LightGreen;
            }
            else
            {
                lblMSG.Text = "Saving failed. See log file";
                lblMSG.BackColor = Color.Red;
            }
        }

        private void dgParameters_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Any value change counts as an edit, even one that is later typed back to the old
            // value.
            A_changeWasMade = true;
            lblMSG.Text = "Changes not saved yet.";
            lblMSG.BackColor = Color.Yellow;
        }
    }
}
