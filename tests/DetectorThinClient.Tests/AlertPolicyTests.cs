/*
 * Drives the alert policy window the way the main map window opens it, against a fresh server
 * whose model M1 has the variables Flow and Pressure and the rule R1, and checks what the window
 * stores by reading the model's SQLite file directly. xUnit builds a new instance for each test,
 * so the constructor gives every test its own server and its own data. Private controls and
 * handlers are reached by reflection. Each click runs inside TestHost.DismissingDialogs, so
 * message boxes do not block the test. Many tests go one step further: they open a calibration
 * form from AutoTune, fill its grid, and check the delay and parameters it hands back to the
 * policy window.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using DetectorThinClient;
using DetectorThinClient.GUI;
using Xunit;

namespace DetectorThinClient.Tests
{
    // frmAlertPolicy as the main window opens it (key "*"), its calibrations, learning, statistics and parameters.
    public class AlertPolicyTests
    {
        string server;
        Program p;
        frmAlertPolicy f;

        public AlertPolicyTests()
        {
            // The column names added to ModelData match the variable names in the model XML. The
            // tests rely on the values set here: Flow has user limits 0..10 and statistics limits
            // 2..8, Pressure has user limits 0..5, and rule R1 is Flow > 3.
            server = TestHost.NewServer("M1");
            TestHost.Exec(server, "M1", "alter table ModelData add [Flow] float; alter table ModelData add [Pressure] float;" +
                "insert into ModelVersions (TimeStamp, ModelXML) values ('2026-01-01 00:00:00', '<DralaLiaModel><Header><InputDataFile>f</InputDataFile></Header><Variables>" +
                "<Variable><No>1</No><Name>Flow</Name><UserLow>0</UserLow><UserHigh>10</UserHigh><StatisticsLow>2</StatisticsLow><StatisticsHigh>8</StatisticsHigh><DensityVar>true</DensityVar></Variable>" +
                "<Variable><No>2</No><Name>Pressure</Name><UserLow>0</UserLow><UserHigh>5</UserHigh><DensityVar>true</DensityVar></Variable></Variables>" +
                "<Rules><Rule><Id>1</Id><Tag>R1</Tag><Logic>Flow &gt; 3</Logic></Rule></Rules></DralaLiaModel>')");
            TestHost.Exec(server, "MindsetDetectorSystem", "insert into ModelsList (ModelName, ModelStatus) values ('M1', 2)");
            // UpdateModelsStatus loads the ModelsList row into the program's repository; without
            // it the main window's model list would have nothing to select in Open.
            p = TestHost.LoggedIn(server);
            p.mySQLManager.UpdateModelsStatus();
        }

        // As the user does: select the model in the main window and click Detector policy.
        void Open(int type = 0, string key = null)
        {
            // Each call builds a new map window, so calling Open again inside a test gives a new
            // policy window. Single fails the test if the click opened no policy window or more
            // than one.
            frmMap map = new frmMap(p);
            map.Show();
            Field<ListView>(map, "lvModels").Items[0].Selected = true;
            Click(map, "btnAlertPolicy_Click");
            f = map.OwnedForms.OfType<frmAlertPolicy>().Single();
            // A type of 0 leaves the window's default alert type, and a null key leaves the key
            // list as it is.
            if (type > 0) Combo("cmbAlertType").SelectedIndex = type;
            if (key != null) Combo("cmbAlertKey").SelectedItem = key;
        }

        ComboBox Combo(string name) { return Field<ComboBox>(f, name); }
        static T Field<T>(object o, string name)
        {
            // Only members visible on the runtime type are found. An unknown name makes GetField
            // return null, so the GetValue call throws instead of returning a default.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }
        static void Click(object o, string handler)
        {
            // The handler gets a null sender and null args, so any handler called this way must
            // not read them.
            TestHost.DismissingDialogs(() => o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, null }));
        }

        string[] Row(string sql)
        {
            // Goes around the program's own connections to the file under DTC_SQLSERVER, so it
            // reads back only what was actually committed.
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(Environment.GetEnvironmentVariable("DTC_SQLSERVER"), server, "M1.db")))
            {
                c.Open();
                using (SqliteDataReader r = new SqliteCommand(sql, c).ExecuteReader())
                {
                    // With no row the result is null. With a row, every column is rendered with
                    // the invariant culture, and a NULL column becomes "" because Convert.ToString
                    // turns DBNull into an empty string.
                    if (!r.Read()) return null;
                    object[] v = new object[r.FieldCount];
                    r.GetValues(v);
                    return v.Select(o => Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                }
            }
        }

        // One reading a minute from two hours ago: Flow values (and Pressure 2.5).
        void Data(params double[] flow)
        {
            DateTime t = DateTime.Now.AddHours(-2);
            // Drops the seconds and milliseconds so the rows fall on whole minutes; for example
            // 10:17:43.250 becomes 10:17:00.000, and the next rows are 10:18:00, 10:19:00 and so
            // on.
            t = t.AddSeconds(-t.Second).AddMilliseconds(-t.Millisecond);
            TestHost.Exec(server, "M1", "insert into ModelData (TimeStamp, Flow, Pressure) values " +
                string.Join(",", flow.Select((v, i) => "('" + t.AddMinutes(i).ToString("yyyy-MM-dd HH:mm:ss") + "', " + v.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", 2.5)")));
        }

        static string[][] Grid(Form calibration)
        {
            DataGridView g = Field<DataGridView>(calibration, "CaliberationGrid");
            // The grid's placeholder new row is skipped. The string cast fails if a cell holds
            // anything other than a string or null.
            return g.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray()).ToArray();
        }

        static void Choose(Form calibration, int row, int col)
        {
            DataGridView g = Field<DataGridView>(calibration, "CaliberationGrid");
            // The current cell picks the row and column that btnUpdateDetector_Click hands back to
            // the policy window as its delay and parameters.
            g.CurrentCell = g[col, row];
            Click(calibration, "btnUpdateDetector_Click");
        }

        void Save()
        {
            // These three fields are filled before OK on every save; the values land in the table,
            // where SelectedIndex 1 and 2 are stored as NotificationPolicy 1 and BaseSeverity 2.
            f.cbActive.Checked = true;
            f.cmbNotificationPolicy.SelectedIndex = 1;
            f.nudBaseSeverity.SelectedIndex = 2;
            Click(f, "btnOk_Click");
        }

        [Fact]
        public void SavingInsertsThePolicyAndItsHistoryThenUpdatesItAndIsRefusedWhileTheModelRuns()
        {
            // Combo index 1 on key Flow is stored as AlarmTypeKey 1, and each save also writes one
            // row to the history table.
            Open(1, "Flow");
            f.nudDelayBeforeTrigger.Value = 3;
            f.cmbBlockOnRule.SelectedItem = "R1";
            Save();
            Assert.True(f.UpdateDone);
            Assert.Equal(new[] { "1", "Flow", "1", "3", "1", "2", "R1" }, Row("select AlarmTypeKey, AlertKey, Active, Delay, NotificationPolicy, BaseSeverity, BlockOnRule from ModelAlertPolicy"));
            Assert.Equal(new[] { "1", "Flow", "3" }, Row("select AlarmTypeKey, AlertKey, Delay from ModelAlertPolicyHistory"));

            Open();
            f.setAlertType(Definitions.AlarmType.VAR_OUT_OF_USER_LIMITS);
            f.setAlertKey("Flow");
            // In update mode a second save replaces the single policy row, whose Delay becomes 7,
            // but still adds a second history row.
            f.setUpdateMode(true);
            f.nudDelayBeforeTrigger.Value = 7;
            Save();
            Assert.Equal(new[] { "1", "7" }, Row("select count(*), max(Delay) from ModelAlertPolicy"));
            Assert.Equal(new[] { "2" }, Row("select count(*) from ModelAlertPolicyHistory"));

            // Once the repository shows the model as running, the save is refused and both tables
            // keep their earlier rows. UpdateDone is reset first because it is still true from the
            // save before.
            p.myDataRepository.Models[0].Status = (int)Definitions.ModelStatus.RUN;
            f.UpdateDone = false;
            f.nudDelayBeforeTrigger.Value = 9;
            Save();
            Assert.False(f.UpdateDone);
            Assert.Equal(new[] { "7", "2" }, Row("select max(Delay), (select count(*) from ModelAlertPolicyHistory) from ModelAlertPolicy"));
        }

        [Fact]
        public void TheTypeKeyIsTwoToTheComboIndexMinusOneAndRocDelaysAboveFiveAreRefused()
        {
            // Keys follow 2 to the power of (index - 1): indices 2, 5, 7 and 9 store 2, 16, 64 and
            // 256, as the closing assertion reads back.
            foreach (int type in new[] { 2, 5, 7, 9 })
            {
                Open(type, "*");
                f.txtParameter1.Text = f.txtParameter2.Text = f.txtParameter3.Text = "1";
                Save();
            }
            // Index 5 (key 16) on Flow with a delay of 6 is refused, so it adds no row next to the
            // "*" row saved in the loop.
            Open(5, "Flow");
            f.nudDelayBeforeTrigger.Value = 6;
            f.txtParameter1.Text = f.txtParameter2.Text = f.txtParameter3.Text = "1";
            Save();
            Assert.False(f.UpdateDone);
            // Leaving the spatial link type unlocks the delays; the new type's key list has no key picked, so OK asks for one.
            Open(12, "*");
            Combo("cmbAlertType").SelectedIndex = 1;
            Assert.True(f.nudDelayBeforeTrigger.Enabled && f.nudDelayAfterOperationalChange.Enabled && f.nudDelayAfterLastEvent.Enabled);
            f.cbActive.Checked = true;
            f.cmbNotificationPolicy.SelectedIndex = 1;
            f.nudBaseSeverity.SelectedIndex = 2;
            // Exactly one dialog is dismissed, the one asking for a key. That save, like the
            // refused one above, adds nothing, so only the four loop saves remain.
            Assert.Equal(1, TestHost.DismissingDialogs(() => typeof(frmAlertPolicy).GetMethod("btnOk_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, null })));
            Assert.False(f.UpdateDone);
            Assert.Equal(new[] { "2,16,64,256" }, Row("select group_concat(AlarmTypeKey) from (select AlarmTypeKey from ModelAlertPolicy order by 1)"));
        }

        [Fact]
        public void TheHistoryListsTheSavesOfTheSelectedDetectorAndShowsTheClickedOne()
        {
            // Two saves are for Flow and one is for Pressure. The list shows only Flow's saves,
            // newest first, formatted as yyyy/MM/dd HH:mm:ss.
            TestHost.Exec(server, "M1", "insert into ModelAlertPolicyHistory (TimeStamp, AlarmTypeKey, AlertKey, Delay, P1) values " +
                "('2026-05-01 10:00:00', 1, 'Flow', 4, 1.5), ('2026-06-01 10:00:00', 1, 'Flow', 6, 2.5), ('2026-07-01 10:00:00', 1, 'Pressure', 8, 0)");
            Open(1, "Flow");
            ListBox history = Field<ListBox>(f, "lstHistory");
            Assert.Equal(new[] { "2026/06/01 10:00:00", "2026/05/01 10:00:00" }, history.Items.Cast<string>());

            // Index 1 is the older Flow save, so the detail grid shows its Delay of 4 in row 0 and
            // its P1 of 1.5 in row 5.
            history.SelectedIndex = 1;
            Click(f, "lstHistory_MouseClick");
            DataGridView dg = Field<DataGridView>(f, "dgHistory");
            Assert.Equal("4", dg[1, 0].Value);
            Assert.Equal("1.5", dg[1, 5].Value);
        }

        [Fact]
        public void TheLimitsCalibrationCountsExcursionsPerDelayAndPercentageAndHandsBackTheOffsets()
        {
            // Flow gives one run above 8 that lasts three readings (9, 9, 9) and one single
            // reading below 2 (the 1).
            Data(5, 5, 9, 9, 9, 5, 5, 1, 5, 5);
            Open(2, "Flow");
            Click(f, "btnAutoTune_Click");
            frmEventCalibration c = f.fEventCalibration;
            DataGridView par = Field<DataGridView>(c, "dgParameters");
            par[1, 0].Value = "2";
            par[1, 1].Value = "8";
            // Delays 0, 1 and 2 give the rows; percentages 0 and 20 give columns 1 and 2.
            c.delaytimemax.Value = 2; c.delaytimeinterval.Value = 1; c.Maxperc.Value = 20; c.precinterval.Value = 20;
            Click(c, "btnRunCalibration_Click");
            // At 0% both excursions count at delay 0, and only the three-reading run outlasts
            // delays 1 and 2. At 20% each limit widens by a fifth of its own size: 2 becomes 1.6
            // and 8 becomes 9.6. That leaves only the reading of 1, which counts at delay 0 alone.
            Assert.Equal(new[] { new[] { "0", "2", "1" }, new[] { "1", "1", "0" }, new[] { "2", "1", "0" } }, Grid(c));

            // Row 1 at 20% hands back delay 1 and the two offsets: -0.4 on the low limit (2 → 1.6)
            // and +1.6 on the high limit (8 → 9.6).
            Choose(c, 1, 2);
            Assert.Equal(1, f.nudDelayBeforeTrigger.Value);
            Assert.Equal(-0.4, double.Parse(f.txtParameter1.Text), 6);
            Assert.Equal(1.6, double.Parse(f.txtParameter2.Text), 6);

            // Negative limits widen outwards too: the mirrored data and limits count the same.
            TestHost.Exec(server, "M1", "update ModelData set Flow = -Flow");
            par[1, 0].Value = "-8";
            par[1, 1].Value = "-2";
            Click(c, "btnRunCalibration_Click");
            Assert.Equal(new[] { new[] { "0", "2", "1" }, new[] { "1", "1", "0" }, new[] { "2", "1", "0" } }, Grid(c));
            Choose(c, 1, 2);
            // With the limits -8 and -2, widening by 20% gives -9.6 and -1.6, so the offsets come
            // back as -1.6 and +0.4, the mirror of the positive case.
            Assert.Equal(-1.6, double.Parse(f.txtParameter1.Text), 6);
            Assert.Equal(0.4, double.Parse(f.txtParameter2.Text), 6);
        }

        [Fact]
        public void TheDynamicRateCalibrationCountsRunsOfTheStateDistanceAboveEachTrigger()
        {
            double[] flow = Enumerable.Repeat(5.0, 40).ToArray();
            // A five-reading step from 5 up to 10 and back inside forty steady readings.
            for (int i = 20; i < 25; i++) flow[i] = 10;
            Data(flow);
            Open(9, "*");
            Click(f, "btnAutoTune_Click");
            frmEventCalibrationDynamicRate c = Field<frmEventCalibrationDynamicRate>(f, "drate");
            c.delaytimemax.Value = 5; c.delaytimeinterval.Value = 5;
            Click(c, "btnRunCalibration_Click");
            string[][] g = Grid(c);
            // Row 0 is delay 0, whose column 10 counts two runs and column 11 counts none. Row 1
            // is delay 5, and its first count is 0.
            Assert.Equal(new[] { "0", "2", "0" }, new[] { g[0][0], g[0][10], g[0][11] });
            Assert.Equal(new[] { "5", "0" }, new[] { g[1][0], g[1][1] });

            // Row 0, column 10 hands back 0.46 as the first parameter and a delay of 0.
            Choose(c, 0, 10);
            Assert.Equal(0.46, double.Parse(f.txtParameter1.Text), 6);
            Assert.Equal(0, f.nudDelayBeforeTrigger.Value);
        }

        [Fact]
        public void TheFixedValueCalibrationMeasuresAStuckRunFromItsFirstReading()
        {
            // The value 3 is held for four readings, which span three minutes from its first
            // reading.
            Data(1, 2, 3, 3, 3, 3, 4, 5);
            Open(3, "Flow");
            f.nudDelayBeforeTrigger.Value = 1;
            Click(f, "btnAutoTune_Click");
            frmEventCalibrationFixedValue c = Field<frmEventCalibrationFixedValue>(f, "_Fixed");
            c.delaytimemax.Value = 4; c.delaytimeinterval.Value = 1;
            Click(c, "btnRunCalibration_Click");
            // The four rows take delays up to 4. The run is seen in the first three rows and not
            // in the last, and row 2 hands back delay 3.
            Assert.Equal(new[] { "1", "1", "1", "0" }, Grid(c).Select(r => r[1]));

            Choose(c, 2, 1);
            Assert.Equal(3, f.nudDelayBeforeTrigger.Value);
        }

        [Fact]
        public void TheRocCalibrationCountsEpisodesOfChangeAboveEachDifferenceWithinEachWindow()
        {
            // A ramp that rises by 1 a minute for four minutes, a flat stretch, then a single
            // spike from 4 to 9 and back.
            Data(0, 1, 2, 3, 4, 4, 4, 4, 4, 4, 4, 4, 9, 4, 4);
            Open(5, "Flow");
            f.nudDelayBeforeTrigger.Value = 2;
            Click(f, "btnAutoTune_Click");
            frmEventCalibrationROC c = Field<frmEventCalibrationROC>(f, "_roc");
            // The smallest window starts at the delay set in the policy window before AutoTune.
            Assert.Equal(2, c.min_window.Value);
            c.max_window.Value = 4; c.window_interval.Value = 2;
            c.diff_min.Value = 1; c.diff_max.Value = 3; c.diff_step.Value = 1;
            Click(c, "btnRunCalibration_Click");
            // Over a window of 2 the ramp changes by 2, which exceeds only a difference of 1,
            // while the spike of 5 exceeds all three; so the counts are 2, 1, 1. Over a window of
            // 4 the ramp changes by 4, so both episodes count for every difference.
            Assert.Equal(new[] { new[] { "2", "2", "1", "1" }, new[] { "4", "2", "2", "2" } }, Grid(c));
            // The run also writes its results to this fixed CSV path; the test counts only its
            // non-empty lines.
            Assert.Equal(11, File.ReadAllLines("C:\\temp\\Caliberation_Results.csv").Count(l => l != ""));

            // Row 1, column 2 is window 4 and difference 2; they come back as the first and second
            // parameters.
            Choose(c, 1, 2);
            Assert.Equal("2", f.txtParameter1.Text);
            Assert.Equal("4", f.txtParameter2.Text);
        }

        [Fact]
        public void LearningCountsTheClassifiedEventsOfTheSelectedDetector()
        {
            TestHost.Exec(server, "M1", "insert into ModelAlertPolicy (AlarmTypeKey, AlertKey, Active) values (1, 'Flow', 1), (1, 'Pressure', 1)");
            string ev = "<EventDetails><Alarm><AlarmTypeKey>VAR_OUT_OF_USER_LIMITS</AlarmTypeKey><Key>{0}</Key><TriggerTimeStamp>2026/03/01 10:00:00</TriggerTimeStamp></Alarm></EventDetails>";
            // Each entry is "EventStatus,UserClassification,Key". Six events are keyed Flow and
            // one is keyed Pressure.
            TestHost.Exec(server, "M1", "insert into ModelEvents (PendingTimeStamp, EventStatus, UserClassification, EventDetails) values " +
                string.Join(",", new[] { "4,4,Flow", "6,1,Flow", "7,null,Flow", "4,2,Flow", "4,3,Flow", "1,4,Flow", "4,4,Pressure" }
                    .Select(s => s.Split(',')).Select(s => "('2026-03-01 09:00:00', " + s[0] + ", " + s[1] + ", '" + string.Format(ev, s[2]) + "')")));
            Open(1, "Flow");
            Click(f, "btnLearnDetectorsPerformence_Click");
            // The six Flow events add up to five counts across the five columns.
            Assert.Equal(new[] { "1", "1", "0", "1", "2" }, Row("select History_TP, History_FP, History_FN, History_NC, History_OT from ModelAlertPolicy where AlertKey = 'Flow'"));
            // Pressure's history stays NULL, which Row reads as "", because only the detector
            // selected in the window is learned.
            Assert.Equal(new[] { "" }, Row("select History_TP from ModelAlertPolicy where AlertKey = 'Pressure'"));
        }

        [Fact]
        public void TheWeeklyAlertStatisticsAreStoredAndShown()
        {
            TestHost.Exec(server, "M1", "insert into ModelAlertPolicy (AlarmTypeKey, AlertKey, Active, Delay) values (2, '*', 1, 2)");
            string[] at = { "-10 days", "-10 days", "-10 days", "-20 days", "-11 days" };
            // Three alerts keyed "*" of age 5 fall in one week. One alert of age 2 and one keyed
            // Flow are also inserted.
            TestHost.Exec(server, "M1", "insert into ModelAlerts (TimeStamp, AlertKey, AlertTypeKey, age) values " +
                string.Join(",", at.Select((d, i) => "(strftime('%Y-%m-%d 12:00:00', 'now', 'localtime', '" + d + "'), " + (i == 4 ? "'Flow'" : "'*'") + ", 2, " + (i == 3 ? 2 : 5) + ")")));
            Open();
            string[] r = Row("select AvgPerWeek, StDevPerWeek, CountPerWeek from ModelAlertPolicy");
            // Only the three count: one week holds 3 and the other 51 of the 52 weeks hold 0. That
            // gives the mean 3/52 and the population deviation checked below, and the count list
            // has a single non-zero week.
            double avg = 3 / 52.0;
            Assert.Equal(avg, double.Parse(r[0]), 9);
            Assert.Equal(Math.Sqrt((Math.Pow(3 - avg, 2) + 52 * avg * avg) / 52), double.Parse(r[1]), 9);
            Assert.Equal(new[] { 3 }, r[2].TrimEnd('|').Split('|').Select(int.Parse).Where(c => c > 0));

            f.setAlertType(Definitions.AlarmType.VAR_OUT_OF_STATSTICAL_LIMITS);
            // addInfo shows the stored average scaled by 144, formatted to two decimals.
            f.addInfo();
            Assert.Contains("Average:" + (avg * 144).ToString("0.00"), Field<TextBox>(f, "txtInfo").Text);
        }

        [Fact]
        public void TheModelParametersAreSeededOnceAndRead()
        {
            // The row for IghWindow exists before either manager is built.
            TestHost.Exec(server, "M1", "insert into ModelParameters values (6, 'IghWindow', '45')");
            ParametersManager pm = new ParametersManager(p, "M1");
            new ParametersManager(p, "M1");
            // After two managers the table holds 31 rows with 31 distinct names: seeding adds each
            // missing parameter once and leaves the existing IghWindow row alone.
            Assert.Equal(new[] { "31", "31" }, Row("select count(*), count(distinct ParameterDescription) from ModelParameters"));
            string v = "";
            Assert.True(pm.GetParameterValue("IghWindow", ref v));
            Assert.Equal("45", v);
            // A seeded default is returned as stored.
            Assert.True(pm.GetParameterValue("RecyckeStatistics", ref v));
            Assert.Equal("1440", v);
            // An unknown name returns false and clears the ref value to "".
            Assert.False(pm.GetParameterValue("DETECTOR_INSTABILITY_WEEKS", ref v));
            Assert.Equal("", v);
        }
    }
}
