/*
 * Opens a fixed-size window that hosts a ReportsViewer for one model. On load, if that model's
 * variables have not been filled yet, it borrows a pooled connection, reads the ModelXML of the
 * newest ModelVersions row and has owner.myDataRepository.parseXML fill the variables at
 * ModelIndex. The viewer is created only after that step. FreeDBConn is called with the connection
 * index in the finally block whether loading succeeded or failed.
 */
using System;
using System.Windows.Forms;
using static DetectorThinClient.Definitions;

using System.Xml;
using System.Data.SqlClient;


namespace DetectorThinClient.GUI
{
    public partial class ReportsForm : System.Windows.Forms.Form
    {
        Program owner;
        int ModelIndex;
        string ModelName;
        ReportsViewer rv;

        //##################################################################
        public ReportsForm(Program _owner, int idx, string mname)
        {
            InitializeComponent();
            owner = _owner;
            ModelIndex = idx;
            ModelName = mname;
        }
        //###################################################################
        private void ReportsForm_Load(object sender, System.EventArgs e)
        {
            XmlDocument dom = new XmlDocument();
            int i = -1;
            string strsql = "";
            SqlDataReader myReader = null;
          
            try
            {
                this.BringToFront();
                this.Cursor = Cursors.WaitCursor;
                if (owner.myDataRepository.Models[ModelIndex].Variables == null)
                {
                    // A 32-slot array is assigned before loading. If no connection is free, it is
                    // reset to null so the next load tries again.
                    owner.myDataRepository.Models[ModelIndex].Variables = new Variable[32];
                    i = owner.myDBManager.GetFreeDBConn("GetCurrentModelVariables", ModelName);
                    if (i == -1)
                    {
                        owner.DBIsOpen = false;
                        owner.myDataRepository.Models[ModelIndex].Variables = null;
                        return;
                    }

                    owner.DBIsOpen = true;

                    strsql = "SELECT top 1 ModelXML "
                        + "from ModelVersions with(nolock)"
                        + " order by Id desc";

                    // "top 1 ... order by Id desc" returns at most one row, the most recent model
                    // version, and its XML is loaded into dom.
                    owner.myDBManager.GetDataReader(strsql, i, ref myReader);
                    while (myReader.Read())
                    {
                        string content = myReader[0].ToString();
                        dom.LoadXml(content);
                    }

                    owner.myDataRepository.parseXML(dom, ModelIndex);
                }

                rv = new ReportsViewer(owner, ModelName, ModelIndex);
                this.Controls.Add(rv);

                Text = ModelName + " Reports";
            }
            catch (Exception exc)
            {
                // Any load error is shown to the user; the finally block still restores the
                // cursor.
                System.Windows.Forms.MessageBox.Show(exc.Message);
            }
            finally
            {
                owner.myDBManager.FreeDBConn(i);
                this.Cursor = Cursors.Default;
                System.Windows.Forms.Application.DoEvents();
            }
        }
        //########################################################################
    }
}
