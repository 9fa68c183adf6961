using System.Windows.Forms;

namespace DetectorThinClient
{
    /// <summary>
    /// A progress bar with a line of text, for loops that run on the UI thread.
    /// </summary>
    public partial class frmProgressIndicator : Form
    {
        public frmProgressIndicator()
        {
            InitializeComponent();
        }

        public void SetProgressBarLimits(int min, int max)
        {
            progressBar1.Minimum = min;
            progressBar1.Maximum = max;
        }

        public void SetProgressBarValue(int value, string text)
        {
            progressBar1.Value = value;
            lblText.Text = text;
            Application.DoEvents();
        }
    }
}
