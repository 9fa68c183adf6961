using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using DetectorThinClient;

namespace DralaLia.Panels
{
    /// <summary>
    /// Takes the user's classification of an event: the class, the event group, a free text and the
    /// patterns (one a line). It writes nothing; the caller updates the database when ExistandUpdate.
    /// </summary>
    public partial class frmClassifiyEvent : Form
    {
        private Program owner;
        private int ModelIndex;
        public bool SingleClass, ExistandUpdate, Overwrite;
        public int Classification;
        public string LastClassification = "", userdetails_xml_text = "";

        public frmClassifiyEvent(ref Program obj, int mode, int modelIndex)
        {
            InitializeComponent();
            owner = obj;
            ModelIndex = modelIndex;
            // mode 1 is one event: its free text and patterns are shown and written back.
            SingleClass = mode == 1;
            cmbClassification.Items.AddRange(Enum.GetNames(typeof(Program.userEventClassificationType)));
            cmbClassification.SelectedIndex = 0;
            cmbEventGroupClassification.Items.AddRange(Enum.GetNames(typeof(Definitions.EventGroupClassification)));
        }

        /// <summary>
        /// UserDetails as getUserFreeText and getPatterns read it back.
        /// </summary>
        public void composeXML()
        {
            try
            {
                XElement patterns = new XElement("Patterns");
                foreach (string s in patternstext.Lines)
                    if (s.Trim() != "")
                        patterns.Add(new XElement("Pattern", s.Trim()));
                userdetails_xml_text = new XElement("UserDetails", new XElement("UserFreeText", txtUserDescription.Text), patterns).ToString(SaveOptions.DisableFormatting);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Classification = cmbClassification.SelectedIndex;
            Overwrite = cbIgrnorExistingStatus.Checked;
            txtUserClassification.Text = cmbClassification.Text;
            ExistandUpdate = true;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
