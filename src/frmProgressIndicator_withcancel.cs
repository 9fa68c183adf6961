using System;
using System.ComponentModel;

namespace DetectorThinClient
{
    /// <summary>
    /// The progress form with a Cancel button: the caller's loop reports to bw and stops when
    /// bw.CancellationPending is set.
    /// </summary>
    public partial class frmProgressIndicator_withcancel : frmProgressIndicator
    {
        public BackgroundWorker bw = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };

        public frmProgressIndicator_withcancel()
        {
            InitializeCancel();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            bw.CancelAsync();
        }
    }
}
