/*
 * Runs one model's reports from a single panel. On load it fills the filter lists from the model's
 * variables and three enums, and sets a one-year window ending now. Choosing a report enables only
 * the filters that report reads. Run report turns the checked items into name lists, SQL code
 * lists and variable|detector pairs, and hands them to the report class chosen by the combo index.
 * The status label reads Ready. only when that report returns true.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DetectorThinClient.Reports;

namespace DetectorThinClient.GUI
{
    /// <summary>
    /// Runs the model's HTML reports (Report 2 to 9): the report, the dates and the filters its
    /// RunReport takes are picked here; the report writes its file and opens it in frmXMLDisplay.
    /// </summary>
    public partial class ReportsViewer : UserControl
    {
        /// <summary>
        /// Supplies the data repository read on load and the log manager used by every catch.
        /// </summary>
        Program owner;
        private string modelname;
        private int modelindex;

        public ReportsViewer(Program obj, string m_name, int idx)
        {
            InitializeComponent();
            owner = obj;
            modelname = m_name;
            modelindex = idx;
        }

        private void ReportsViewer_Load(object sender, EventArgs e)
        {
            try
            {
                clbVars.Items.Clear();
                // A null Variables array adds nothing, and unnamed variables are skipped, so
                // clbVars positions need not match model indices; only the names are passed on.
                foreach (Definitions.Variable v in owner.myDataRepository.Models[modelindex].Variables ?? new Definitions.Variable[0])
                    if (v.Name != null && !v.Name.Equals(""))
                        clbVars.Items.Add(v.Name);
                clbDetectors.Items.AddRange(Enum.GetNames(typeof(Definitions.AlarmType)));
                string[] names = Enum.GetNames(typeof(Program.userEventClassificationType));
                // The number shown is the list position, which is exactly what inList sends for a
                // checked item.
                for (int i = 0; i < names.Length; i++)
                    clbClassification.Items.Add(i + " - " + names[i]);
                names = Enum.GetNames(typeof(Definitions.EventGroupClassification));
                for (int i = 0; i < names.Length; i++)
                    clbGroups.Items.Add(i + " - " + names[i]);
                dtEnddate.Value = DateTime.Now;
                dtStartTime.Value = dtEnddate.Value.AddYears(-1);
                // This fires SelectedIndexChanged, which sets the title and enables report 2's
                // filters; left at -1, the run switch would match no case and show Error.
                cmbReportType.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private void cmbReportType_SelectedIndexChanged(object sender, EventArgs e)
        {
            grpBox.Text = cmbReportType.Text;
            // One flag per control: vars, detectors, classification, groups, detailed, event length.
            string[] flags = { "010010", "001100", "111101", "100000", "001001", "000000", "000000", "000000" };
            // Each string has one character per entry of c. For example, index 2 (Events history)
            // is "111101": everything except the detailed box is enabled. There must be one string
            // per combo item.
            string f = flags[cmbReportType.SelectedIndex];
            Control[] c = { clbVars, clbDetectors, clbClassification, clbGroups, cbDetailed, numLowLimit };
            for (int i = 0; i < c.Length; i++)
                c[i].Enabled = f[i] == '1';
            // The upper limit has no flag of its own and follows the low limit.
            numUpperLimit.Enabled = numLowLimit.Enabled;
        }

        private void btnRunReport_Click(object sender, EventArgs e)
        {
            bool ok = false;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                lblLoadingMsg.Text = "Running report...";
                // Lets the label repaint before the report blocks the UI thread.
                Application.DoEvents();
                DateTime from = dtStartTime.Value, to = dtEnddate.Value;
                // The report number is the index plus 2, so index 2 writes ..._Report4.html,
                // matching the "4 - Events history" item.
                string file = "C:\\DetectorThinClient\\" + modelname + "_Report" + (cmbReportType.SelectedIndex + 2) + ".html";
                List<string> vars = checkedNames(clbVars), dets = checkedNames(clbDetectors);
                string uc = inList(clbClassification), groups = inList(clbGroups);
                switch (cmbReportType.SelectedIndex)
                {
                    case 0: ok = new DetectorsPerformence(owner, file, modelname, modelindex).RunReport(from, to, dets, cbDetailed.Checked); break;
                    case 1: ok = new EventsDElayTimeDistribution(owner, file, modelname, modelindex).RunReport(from, to, dets, uc, groups); break;
                    case 2:
                        EventsHistory eh = new EventsHistory(owner, file, modelname, modelindex);
                        // The NumericUpDown decimals, limited to 0..99999 by the designer, are
                        // truncated to whole minutes.
                        eh.LowLimitTime = (int)numLowLimit.Value;
                        eh.UpperLimitTime = (int)numUpperLimit.Value;
                        ok = eh.RunReport(from, to, eventFilters(vars, dets), uc, groups);
                        break;
                    case 3: ok = new VarPropertiesReport(owner, file, modelname, modelindex).RunReport(from, to, vars); break;
                    case 4:
                        EventsByDayHour ed = new EventsByDayHour(owner, file, modelname, modelindex);
                        ed.LowLimitTime = (int)numLowLimit.Value;
                        ed.UpperLimitTime = (int)numUpperLimit.Value;
                        ok = ed.RunReport(from, to, eventFilters(vars, dets), uc, groups);
                        break;
                    // These three take only the dates, as their all-zero flags show.
                    case 5: ok = new StatisticalLimitsByTime(owner, file, modelname, modelindex).RunReport(from, to); break;
                    case 6: ok = new MultiParametersStability(owner, file, modelname, modelindex).RunReport(from, to); break;
                    case 7: ok = new VariablesHistoricalSetup(owner, file, modelname, modelindex).RunReport(from, to); break;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
            // This line also runs after a logged exception; ok is still false then, so the label
            // shows Error.
            lblLoadingMsg.Text = ok ? "Ready." : "Error.";
            Cursor.Current = Cursors.Default;
        }

        private List<string> checkedNames(CheckedListBox clb)
        {
            List<string> l = new List<string>();
            foreach (object o in clb.CheckedItems)
                l.Add(o.ToString());
            return l;
        }

        // The checked codes as the reports' SQL takes them, e.g. "(1,3)"; "" when none is checked.
        private string inList(CheckedListBox clb)
        {
            List<string> l = new List<string>();
            foreach (int i in clb.CheckedIndices)
                l.Add(i.ToString());
            return l.Count == 0 ? "" : "(" + string.Join(",", l) + ")";
        }

        // The alarm filters ("Key|AlarmTypeKey", "*" for any) every listed event must match.
        private List<string> eventFilters(List<string> vars, List<string> dets)
        {
            List<string> f = new List<string>();
            // An empty list becomes a single "*" wildcard. For example, vars {A,B} with no
            // detectors gives "A|*" and "B|*". With both lists empty, the only pair is "*|*",
            // which is dropped, so no filters are returned.
            foreach (string v in vars.Count > 0 ? vars : new List<string> { "*" })
                foreach (string d in dets.Count > 0 ? dets : new List<string> { "*" })
                    if (v != "*" || d != "*")
                        f.Add(v + "|" + d);
            return f;
        }
    }
}
