using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DetectorThinClient;
using DetectorThinClient.GUI;
using DralaLia.GUI;
using Xunit;

namespace DetectorThinClient.Tests
{
    public class MonitoredDataTests
    {
        // Model M1: variables PH (0.0), CL (0.000), TU (no format); one row a day 2024-01-01..05 at 12:00,
        // the 01-03 row processed 90 min late, the 01-04 row not for learning.
        static Program NewModel()
        {
            string srv = TestHost.NewServer("M1");
            // DELAY_NO_DATA is 60 minutes, so only the 01-03 row counts as delayed (processed 90
            // minutes late). Status 1 marks the 01-04 row. The maintenance date 2023-12-01 is
            // older than every row.
            TestHost.Exec(srv, "M1", "alter table ModelData add PH float; alter table ModelData add CL float; alter table ModelData add TU float;" +
                "insert into ModelVersions (Id, ModelXML) values (1, '<DralaLiaModel><Header><InputDataFile>x</InputDataFile></Header><Variables>" +
                "<Variable><No>1</No><Name>PH</Name><VarFormat>0.0</VarFormat></Variable><Variable><No>2</No><Name>CL</Name><VarFormat>0.000</VarFormat></Variable>" +
                "<Variable><No>3</No><Name>TU</Name></Variable></Variables></DralaLiaModel>');" +
                "insert into ModelParameters values (1, 'DELAY_NO_DATA', '60'), (2, 'LAST_MAINTENANCE_TIMESTAMP', '2023-12-01 00:00:00');" +
                "insert into ModelData (TimeStamp, LastProcessTime, Status, UserTag, PH, CL, TU) values " +
                "('2024-01-01 12:00:00', '2024-01-01 12:01:00', 0, 0, 7.1, 1.2, 3)," +
                "('2024-01-02 12:00:00', '2024-01-02 12:01:00', 0, 0, 7.2, 1.3, 3)," +
                "('2024-01-03 12:00:00', '2024-01-03 13:30:00', 0, 0, 7.3, 1.4, 3)," +
                "('2024-01-04 12:00:00', '2024-01-04 12:01:00', 1, 0, 7.4, 1.5, 3)," +
                "('2024-01-05 12:00:00', '2024-01-05 12:01:00', 0, 0, 7.5, 1.6, 3)");
            Program p = TestHost.LoggedIn(srv);
            // The page's host form title "Monitored data - M1" is built from this name.
            p.myDataRepository.Models[0].Name = "M1";
            return p;
        }

        /// <summary>
        /// Reads a private designer field by name, so renaming a control on the page breaks these
        /// tests.
        /// </summary>
        static T F<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        /// <summary>
        /// Invokes a private event handler with a null sender, as a click without a real control
        /// would.
        /// </summary>
        static void Call(object o, string name) => o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });

        static DataTable Rows(Program p, string sql)
        {
            DataTable dt = new DataTable();
            p.myDBManager.GetDataTable(sql, ref dt, "M1");
            return dt;
        }

        // Opens the page as the main window's button does, with the model selected.
        static MonitoredData Open(Program p, out Form host)
        {
            frmMap map = new frmMap(p);
            map.Show();
            // The button acts on the selected model, so an item must be selected before the click.
            F<ListView>(map, "lvModels").Items[0].Selected = true;
            Call(map, "btnMonitoredData_Click");
            // The page lives in its own form, found by title. Last takes the newest if an earlier
            // test left one open.
            host = Application.OpenForms.Cast<Form>().Last(f => f.Text == "Monitored data - M1");
            map.Close();
            // The page is the first control of its host form.
            return (MonitoredData)host.Controls[0];
        }

        static void Dates(MonitoredData md, string from, string to)
        {
            // Both boxes are ticked so that both pickers take part in the query.
            F<CheckBox>(md, "cbFromDateMonitorFilter").Checked = true;
            F<CheckBox>(md, "cbToDateMonitoredData").Checked = true;
            F<DateTimePicker>(md, "dtMinitoredFromDate").Value = DateTime.Parse(from);
            F<DateTimePicker>(md, "dtMinitoredToDate").Value = DateTime.Parse(to);
        }

        [Fact]
        public void ShowsTheDataBetweenTwoDatesInTheVariablesFormats()
        {
            Program p = NewModel();
            Form host;
            MonitoredData md = Open(p, out host);
            // This range covers the rows with Ids 2, 3 and 4. Id 5 (01-05) is after it.
            Dates(md, "2024-01-02 00:00", "2024-01-04 23:00");
            Call(md, "btnShowMonitoredData_Click");

            DataGridView g = F<DataGridView>(md, "dgMonitoredData");
            // Rows are shown newest first.
            Assert.Equal(new[] { 4, 3, 2 }, g.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToInt32(r.Cells[0].Value)));
            // TU has no VarFormat in the model XML, and its column gets "0.00".
            Assert.Equal(new[] { "0.0", "0.000", "0.00" }, new[] { "PH", "CL", "TU" }.Select(c => g.Columns[c].DefaultCellStyle.Format));
            // Columns 2 to 5 are hidden and column 6 is shown. Hidden columns still reach the CSV
            // export.
            Assert.Equal(new[] { false, false, false, false, true }, Enumerable.Range(2, 5).Select(c => g.Columns[c].Visible));
            // Row 1 is Id 3, processed 90 minutes after its timestamp, which is over DELAY_NO_DATA
            // 60, so its time cell is red. Row 0 (Id 4) is on time.
            Assert.Equal(Color.Red, g[1, 1].Style.ForeColor);
            Assert.NotEqual(Color.Red, g[1, 0].Style.ForeColor);
            // Closing the host keeps Application.OpenForms free of this page for the next test's
            // title and modal lookups.
            host.Close();
        }

        [Fact]
        public void FiltersDelayedAndNonLearningRecords()
        {
            Program p = NewModel();
            Form host;
            MonitoredData md = Open(p, out host);
            DataGridView g = F<DataGridView>(md, "dgMonitoredData");
            // On opening, with no date box ticked, all five rows are shown.
            Assert.Equal(5, g.RowCount);
            F<CheckBox>(md, "cbDisplayRecordsWithDelay").Checked = true;
            Call(md, "btnShowMonitoredData_Click");
            // Only Id 3 is delayed.
            Assert.Equal(3, Convert.ToInt32(g[0, 0].Value));
            Assert.Equal(1, g.RowCount);
            // The delay box is unticked first so that the next query checks the non-learning
            // filter alone.
            F<CheckBox>(md, "cbDisplayRecordsWithDelay").Checked = false;
            F<CheckBox>(md, "cbFilterOnlyNonLearning").Checked = true;
            Call(md, "btnShowMonitoredData_Click");
            // Only Id 4 has Status 1.
            Assert.Equal(4, Convert.ToInt32(g[0, 0].Value));
            Assert.Equal(1, g.RowCount);
            host.Close();
        }

        [Fact]
        public void ExportsTheShownRowsToCsv()
        {
            Program p = NewModel();
            Form host;
            MonitoredData md = Open(p, out host);
            Dates(md, "2024-01-04 00:00", "2024-01-05 23:00");
            Call(md, "btnShowMonitoredData_Click");
            string file = Path.Combine(TestHost.NewDir(), "data.csv");

            // btnExport4Excel_Click blocks in modal dialogs. A Forms timer still ticks on the
            // message loop those dialogs pump, so it can fill in and answer them.
            Timer t = new Timer { Interval = 300 };
            t.Tick += (s, e) =>
            {
                Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (d == null) return;
                var all = Flatten(d).ToList();
                // The save dialog is told apart by its editable file-name combo. A modal form
                // without one is the message box.
                ComboBox name = all.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                if (name == null) { d.Close(); return; } // the "Report is ready" message
                name.Text = file;
                // The "&" of a mnemonic is stripped before the caption is compared.
                all.OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
            };
            t.Start();
            Call(md, "btnExport4Excel_Click");
            t.Stop(); t.Dispose();

            string[] lines = File.ReadAllLines(file);
            // The header lists every column, hidden ones included.
            Assert.Equal("Id,TimeStamp,LastProcessTime,Status,UserTag,LastUpdate,PH,CL,TU", lines[0]);
            // The rows keep the grid's newest-first order.
            Assert.Equal(new[] { "5", "4" }, lines.Skip(1).Select(l => l.Split(',')[0]));
            // Values are written unformatted, e.g. 7.5 rather than the grid's "7.5" format.
            Assert.EndsWith(",7.5,1.6,3", lines[1]);
            host.Close();
        }

        /// <summary>
        /// Yields every descendant control, each one before its own children.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> Flatten(Control c) =>
            c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Flatten(x)));

        [Fact]
        public void TheTimerReloadsOnlyWhenItsBoxIsTicked()
        {
            Program p = NewModel();
            Form host;
            MonitoredData md = Open(p, out host);
            DataGridView g = F<DataGridView>(md, "dgMonitoredData");
            // Id 6 is added after the page has loaded, so only a reload can show it.
            TestHost.Exec(p.ServerName, "M1", "insert into ModelData (TimeStamp, Status) values ('2024-01-06 12:00:00', 0)");
            // With update15 unticked, a tick does not reload.
            Call(md, "tmrUpdateData_Tick");
            Assert.Equal(5, g.RowCount);
            F<CheckBox>(md, "update15").Checked = true;
            Call(md, "tmrUpdateData_Tick");
            Assert.Equal(6, g.RowCount);
            Assert.Equal(6, Convert.ToInt32(g[0, 0].Value));
            host.Close();
        }

        [Fact]
        public void ClassifyTagsTheRangeAndMovesTheMaintenanceDate()
        {
            Program p = NewModel();
            frmDataClassification f = new frmDataClassification(p, "M1", 0);
            // The range 01-02 00:00 to 01-04 12:00 with PH > 7.25 selects Ids 3 (7.3) and 4 (7.4).
            // Id 2 (7.2) fails the condition.
            f.dtTagFromDate.Value = new DateTime(2024, 1, 2, 0, 0, 0);
            f.dtTagToDate.Value = new DateTime(2024, 1, 4, 12, 0, 0);
            f.cbCondition.Checked = true;
            f.txtSQLCondition.Text = "PH > 7.25";
            // Index 5 makes both UserTag and Status 5, as the assertion below shows.
            f.cmbTagValue.SelectedIndex = 5;
            TestHost.DismissingDialogs(() => Call(f, "btnClassify_Click"));

            // Id 4 lies exactly on the end time and is tagged, so the end is inclusive. Its Status
            // 1 becomes 5.
            Assert.Equal(new[] { "0/0", "0/0", "5/5", "5/5", "0/0" },
                Rows(p, "select UserTag, Status from ModelData order by Id").Rows.Cast<DataRow>().Select(r => r[0] + "/" + r[1]));
            // The maintenance date moves from 2023-12-01 to the range end.
            Assert.Equal(new DateTime(2024, 1, 4, 12, 0, 0), DateTime.Parse(Rows(p, "select ParameterValue from ModelParameters where ParameterId = 2").Rows[0][0].ToString()));
        }

        [Fact]
        public void ClassifyRefusesMoreThanSevenDaysAndKeepsANewerMaintenanceDate()
        {
            Program p = NewModel();
            frmDataClassification f = new frmDataClassification(p, "M1", 0);
            bool ok = true;
            // 01-01 to 01-08 00:01 is seven days and one minute, so it is refused and nothing is
            // tagged.
            TestHost.DismissingDialogs(() => ok = f.TagHistoricalData(new DateTime(2024, 1, 1), new DateTime(2024, 1, 8, 0, 1, 0), "", 1, 1, "M1"));
            Assert.False(ok);
            Assert.Equal(0, Rows(p, "select count(*) from ModelData where UserTag = 1").Rows[0][0]);

            TestHost.Exec(p.ServerName, "M1", "update ModelParameters set ParameterValue = '2024-02-01 00:00:00' where ParameterId = 2");
            // Exactly seven days is accepted, and all five rows are tagged.
            TestHost.DismissingDialogs(() => ok = f.TagHistoricalData(new DateTime(2024, 1, 1), new DateTime(2024, 1, 8), "", 5, 5, "M1"));
            Assert.True(ok);
            Assert.Equal(5, Rows(p, "select count(*) from ModelData where UserTag = 5 and Status = 5").Rows[0][0]);
            // The stored 2024-02-01 is newer than the range end and is kept.
            Assert.Equal(new DateTime(2024, 2, 1), DateTime.Parse(Rows(p, "select ParameterValue from ModelParameters where ParameterId = 2").Rows[0][0].ToString()));
        }
    }
}
