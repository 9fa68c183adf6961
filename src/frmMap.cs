using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace DetectorThinClient
{
    /// <summary>
    /// The main window: the models with their status, the connection status, and the links that
    /// the spatial-model screen selects. It has no map engine here. A one-minute timer refreshes it.
    /// </summary>
    public partial class frmMap : Form
    {
        private Program owner;
        public DateTime LastConnection;
        public bool LastConnectionStatus;
        public string origin_station = "";
        public string target_station = "";
        public string Delay_Time = "";

        public frmMap(Program obj)
        {
            owner = obj;
            InitializeComponent();
            // Fills the lists once here, after the controls exist, so the window is not empty
            // until the first timer tick.
            OneMinuteAction();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            owner.OneMinuteProcess();
            OneMinuteAction();
        }

        private void btnServerReports_Click(object sender, EventArgs e)
        {
            new frmServerReports(owner).Show();
        }

        private void btnReports_Click(object sender, EventArgs e)
        {
            int idx = SelectedModelIndex(); if (idx == -1) return;
            new GUI.ReportsForm(owner, idx, owner.myDataRepository.Models[idx].Name).Show();
        }

        private void btnAlertPolicy_Click(object sender, EventArgs e)
        {
            int idx = SelectedModelIndex(); if (idx == -1) return;
            new GUI.frmAlertPolicy(owner, owner.myDataRepository.Models[idx].Name, idx, "*").Show(this);
        }

        private void btnMonitoredData_Click(object sender, EventArgs e)
        {
            int idx = SelectedModelIndex(); if (idx == -1) return;
            string name = owner.myDataRepository.Models[idx].Name;
            owner.myDataRepository.getVarScemanticName(idx, "*"); // loads the model's variables from its XML
            GUI.MonitoredData md = new GUI.MonitoredData(owner, name, idx);
            Form f = new Form { Text = "Monitored data - " + name, ClientSize = md.Size };
            md.Dock = DockStyle.Fill;
            f.Controls.Add(md);
            f.Show();
        }

        private void btnCharts_Click(object sender, EventArgs e)
        {
            int idx = SelectedModelIndex();
            if (idx == -1) return;
            try
            {
                owner.myDataRepository.getVarScemanticName(idx, "*"); // loads the model's variables and rules from its XML
                owner.RequestForChart = false;
                Form f = new Form { Text = "Charts - " + owner.myDataRepository.Models[idx].Name, Size = new System.Drawing.Size(1220, 870) };
                f.Controls.Add(new DralaLia.Panels.ChartsViewer(owner, owner.myDataRepository.Models[idx].Name, idx) { Dock = DockStyle.Fill });
                f.Show();
            }
            catch (Exception ex)
            {
                // Any failure, such as a bad index or a chart that cannot load, is only logged at
                // level 4 and no window opens.
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private void btnSpatialModels_Click(object sender, EventArgs e)
        {
            new GUI.frmSpatialModelView(owner).Show();
        }

        private void btnAlarmsCenter_Click(object sender, EventArgs e)
        {
            new frmErrorsCenter(owner).Show();
        }

        private void btnIconInfo_Click(object sender, EventArgs e)
        {
            int idx = SelectedModelIndex(); if (idx == -1) return;
            try
            {
                // Prefix by StationType in IconInfo's order; suffix by AlarmStatus as Program.eventSeverity (none = ok, Low, Medium, High), then comm, off.
                Definitions.ModelProperties m = owner.myDataRepository.Models[idx];
                // A null, empty or non-numeric AlarmStatus leaves status 0, which shows as ok. For
                // example, StationType 3 with AlarmStatus "2" gives "resmed".
                int status; int.TryParse(m.AlarmStatus, out status);
                // A StationType outside 0..6 or a status above 5 throws, and the catch below logs
                // it without showing a dialog.
                new GUI.IconInfo(new[] { "reg", "bat", "outres", "res", "inres", "red", "pump" }[m.StationType] + new[] { "ok", "low", "med", "high", "comm", "off" }[status]).ShowDialog();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // The index in Models of the model selected in the list, or -1 (with a message) when none is.
        private int SelectedModelIndex()
        {
            if (lvModels.SelectedItems.Count == 0)
            {
                MessageBox.Show("Select a model first.");
                return -1;
            }
            // The Tag holds the index in Models that OneMinuteAction set, not the list position.
            // The two differ once a model with a null Name is skipped.
            return (int)lvModels.SelectedItems[0].Tag;
        }

        public void OneMinuteAction()
        {
            try
            {
                // Read before Clear wipes the selection, then matched by Models index in the loop
                // so the same model stays selected after the rebuild.
                int selected = lvModels.SelectedItems.Count > 0 ? (int)lvModels.SelectedItems[0].Tag : -1;
                lvModels.Items.Clear();
                for (int i = 0; i < owner.myDataRepository.Models.Length; i++)
                {
                    Definitions.ModelProperties m = owner.myDataRepository.Models[i];
                    // A skipped model still uses up its i, so each Tag stays equal to the index in
                    // Models.
                    if (m.Name == null)
                        continue;
                    ListViewItem item = new ListViewItem(new string[] { m.Name, m.Domain, m.Description, m.Status.ToString(), m.AlarmStatus,
                        m.LastRecordTimeStamp.ToString("yyyy/MM/dd HH:mm:ss"), m.GIS_Lat.ToString(), m.GIS_Lon.ToString() });
                    item.Tag = i;
                    item.Selected = i == selected;
                    lvModels.Items.Add(item);
                }
                lvLinks.Items.Clear();
                // There is one row per non-empty origin, and a missing target or delay at that
                // position shows blank. For example, origins "A,B", targets "X" and delays "5,7"
                // give the rows A-X-5 and B-(blank)-7.
                string[] origins = (origin_station ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                string[] targets = (target_station ?? "").Split(',');
                string[] delays = (Delay_Time ?? "").Split(',');
                for (int i = 0; i < origins.Length; i++)
                    lvLinks.Items.Add(new ListViewItem(new string[] { origins[i], i < targets.Length ? targets[i] : "", i < delays.Length ? delays[i] : "" }));
                // The last-connection time is shown only when LastConnectionStatus is set.
                lblConnection.Text = (owner.DBIsOpen ? "Connected to " : "No connection to ") + owner.ServerName +
                    (LastConnectionStatus ? ", last connection " + LastConnection.ToString("yyyy/MM/dd HH:mm:ss") : "");
            }
            catch (Exception ex)
            {
                // A failure partway through is logged and leaves the lists partly filled until the
                // next tick.
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
    }
}
