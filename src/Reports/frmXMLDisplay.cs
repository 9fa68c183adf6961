using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace DetectorThinClient.Reports
{
    /// <summary>
    /// Shows a report's HTML file in a WebBrowser, as frmErrorsCenter does.
    /// </summary>
    public partial class frmXMLDisplay : Form
    {
        private Program owner;
        private string htmlFileName;
        private bool isFile;

        public frmXMLDisplay(string htmlFile, bool fromFile, Program obj)
        {
            owner = obj;
            htmlFileName = htmlFile;
            isFile = fromFile;
            InitializeComponent();
        }

        private void frmXMLDisplay_Load(object sender, EventArgs e)
        {
            try
            {
                webBrowser1.ScriptErrorsSuppressed = true;
                if (isFile)
                    webBrowser1.Navigate(htmlFileName);
                else
                    webBrowser1.DocumentText = htmlFileName;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
    }
}
