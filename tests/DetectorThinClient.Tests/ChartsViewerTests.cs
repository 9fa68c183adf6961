/*
 * Opens the charts panel from the main window on a small model M1 and checks what each chart type
 * hands to the chart object. The checks reach the data sets, axis labels, marks, zones and contour
 * layers through reflection. NewModel builds a fresh server per test: ten one-minute rows of PH
 * and CL, two events, manual samples, a density table, ModelMulti outputs and two alert policies
 * that give the chart limits. Open, Draw and the reflection helpers G, Do and L are shared by
 * every test. Classifying answers the event classification dialog while a panel handler waits on
 * it. Several tests also check the names in myDBManager.dbConnNames to show that a chart gives
 * back the named connection it used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DralaLia.Panels;
using Xunit;

namespace DetectorThinClient.Tests
{
    // The charts panel opened from the main window on the small model M1 (ten 1-minute rows from 10:00).
    public class ChartsViewerTests
    {
        /// <summary>
        /// The first reading. Row k is at T0 plus k minutes and holds PH[k] and CL[k].
        /// </summary>
        static readonly DateTime T0 = new DateTime(2024, 1, 1, 10, 0, 0);
        static readonly double[] PH = { 7.0, 7.0, 7.0, 7.5, 7.5, 8.0, 5.5, 9.5, 7.0, 7.0 };
        static readonly double[] CL = { 1.0, 1.1, 1.0, 1.2, 1.3, 1.2, 1.1, 1.0, 1.0, 1.1 };

        static string NewModel()
        {
            string s = TestHost.NewServer("M1");
            // LastProcessedTimeStamp is the time of the tenth row; the panel sets its end date
            // from it.
            TestHost.Exec(s, "MindsetDetectorSystem", "insert into ModelsList (ModelName, ModelStatus, LastProcessedTimeStamp) values ('M1', 1, '2024-01-01 10:09:00')");
            string sql = "alter table ModelData add PH float; alter table ModelData add CL float; alter table ModelDensity add PH float; alter table ModelDensity add CL float;" +
                "insert into ModelVersions (Id, ModelXML) values (1, '<DralaLiaModel><Header><InputDataFile>x</InputDataFile></Header><Variables>" +
                "<Variable><No>1</No><Name>PH</Name><VarRole>1</VarRole><ValidLow>5</ValidLow><ValidHigh>10</ValidHigh><UserLow>6</UserLow><UserHigh>9</UserHigh><SemanticName>ph</SemanticName></Variable>" +
                "<Variable><No>2</No><Name>CL</Name><VarRole>1</VarRole><ValidLow>0</ValidLow><ValidHigh>5</ValidHigh><UserLow>0</UserLow><UserHigh>2</UserHigh><SemanticName>chlorine</SemanticName></Variable>" +
                "</Variables><Rules><Rule><Id>1</Id><Tag>r1</Tag><Logic>PH &gt; 7.2</Logic></Rule></Rules></DralaLiaModel>');" +
                "insert into ModelAlertPolicy (AlarmTypeKey, AlertKey, P1) values (256, 'BM', 0.5), (128, 'BAD', 30);" +
                "insert into ModelDensity (PH, CL, RelativeSimilarity) values (6, 0, 0.1), (7, 1, 0.9), (8, 2, 0.5);" +
                "insert into ModelEvents (Id, PendingTimeStamp, TriggerTimeStamp, CloseTimeStamp, EventSeverity, EventStatus, EventDetails, EventGroupClassification, UserClassification) values " +
                "(7, '2024-01-01 10:02:00', '2024-01-01 10:03:00', '2024-01-01 10:06:00', 3, 6, '<EventDetails><Alarm><Key>PH</Key><AlarmTypeKey>256</AlarmTypeKey></Alarm></EventDetails>', 0, NULL)," +
                "(8, '2024-01-01 10:04:00', '2024-01-01 10:05:00', NULL, 1, 2, '<EventDetails><Alarm><Key>CL</Key><AlarmTypeKey>256</AlarmTypeKey></Alarm></EventDetails>', 0, 2);" +
                "insert into ManualQualitySamples values ('2024-01-01 10:01:00', 7, 0.8, 1.1, 0.3), ('2024-01-01 10:05:00', NULL, 0.7, 1.0, 0.2), ('2024-01-01 11:00:00', 9, 0.5, 0.5, 0.5);" +
                "insert into ModelMulti (TimeStamp, Combination, RelativeSimilarity) values ('2024-01-01 10:05:00', 'X', 0.99);";
            // Row 5's LastProcessTime is 90 minutes late while the others are 1 minute late, so
            // one row in ten is delayed. Each minute also gets a ModelMulti row for combination
            // "*" with BM alternating 0.3 and 0.5, a topology of 0.5, a distance of k + 0.5, a
            // similarity of 0.05 + 0.1k and a bad distance of 40 - k, as the chart tests read
            // back.
            for (int k = 0; k < 10; k++)
            {
                string t = "'" + T0.AddMinutes(k).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                sql += "insert into ModelData (TimeStamp, LastProcessTime, Status, PH, CL) values (" + t + ", '" + T0.AddMinutes(k + (k == 5 ? 90 : 1)).ToString("yyyy-MM-dd HH:mm:ss") + "', 1, " + PH[k] + ", " + CL[k] + ");" +
                    "insert into ModelMulti values (" + t + ", '*', " + (k % 2 == 0 ? 0.3 : 0.5) + ", 50, " + k + ", " + (k + 0.5) + ", " + k + ", 0.5, " + (0.05 + 0.1 * k) + ", " + (40 - k) + ");";
            }
            TestHost.Exec(s, "M1", sql);
            return s;
        }

        // The main window's Charts button on M1; returns the panel in its form.
        static ChartsViewer Open(string server, out Program p)
        {
            p = TestHost.LoggedIn(server);
            p.mySQLManager.UpdateModelsStatus();
            frmMap map = new frmMap(p);
            map.Show();
            ((ListView)G(map, "lvModels")).Items[0].Selected = true;
            TestHost.DismissingDialogs(() => Do(map, "btnCharts_Click", null, EventArgs.Empty));
            // The panel's form is recognised as the last open form whose only control is a
            // ChartsViewer.
            Form f = Application.OpenForms.Cast<Form>().Last(x => x.Controls.Count == 1 && x.Controls[0] is ChartsViewer);
            return (ChartsViewer)f.Controls[0];
        }

        static ChartsViewer Draw(ChartsViewer v, int type, string handler = "btnRefershChart_Click", DialogResult answer = DialogResult.Cancel)
        {
            // History mode with a window from T0 to T0 plus 9 minutes covers all ten rows. The
            // handler's dialogs are answered with answer, which is Cancel by default.
            G<RadioButton>(v, "rbHistoryChart").Checked = true;
            G<DateTimePicker>(v, "dtStartTime").Value = T0;
            G<DateTimePicker>(v, "dtEnddate").Value = T0.AddMinutes(9);
            G<ComboBox>(v, "cmbChartType").SelectedIndex = type;
            TestHost.DismissingDialogs(() => Do(v, handler, null, EventArgs.Empty), answer);
            return v;
        }

        static object G(object o, string n)
        {
            // The walk goes up through the base types because GetField does not return private
            // fields declared on a base class. Fields are tried before properties, and a name
            // found on neither makes the helper throw.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) return f.GetValue(o);
                PropertyInfo pr = t.GetProperty(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (pr != null) return pr.GetValue(o);
            }
            throw new MissingMemberException(n);
        }
        static T G<T>(object o, string n) { return (T)G(o, n); }
        static void Do(object o, string m, params object[] a) { o.GetType().GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o, a); }
        static List<object> L(object o, string n) { return ((IEnumerable)G(o, n)).Cast<object>().ToList(); }

        // What the panel handed to the chart: each data set's values, and the chart itself.
        static object Chart(ChartsViewer v) { return G(G(v, "theChart"), "Chart"); }
        /// <summary>
        /// All layers' data sets are flattened in layer order, so index 0 is the first variable or
        /// the main series, and later indexes are limits or extra series.
        /// </summary>
        static List<double[]> Sets(ChartsViewer v) { return L(Chart(v), "layers").SelectMany(l => L(l, "sets")).Select(d => G<double[]>(d, "v")).ToList(); }
        /// <summary>
        /// Single fails the test unless the chart has exactly one contour layer.
        /// </summary>
        static object Layer(ChartsViewer v) { return L(Chart(v), "contours").Single(); }

        static DataTable Rows(Program p, string sql, string db = "M1")
        {
            DataTable dt = new DataTable();
            // Reads through the program's own DB manager. db picks the database and defaults to
            // the model's.
            p.myDBManager.GetDataTable(sql, ref dt, db);
            return dt;
        }

        [Fact]
        public void ChartsButtonOpensThePanelOnTheSelectedModel()
        {
            Program p;
            ChartsViewer v = Open(NewModel(), out p);

            Assert.Equal("Charts - M1", v.Parent.Text);
            Assert.Equal(new object[] { "PH", "CL" }, G<CheckedListBox>(v, "clbVars").CheckedItems.Cast<object>());
            Assert.Equal(0, G<ComboBox>(v, "cmbChartType").SelectedIndex);
            // The type combo offers 19 chart types. The end date is the model's last processed
            // row, and the rule list shows each rule's logic text.
            Assert.Equal(19, G<ComboBox>(v, "cmbChartType").Items.Count);
            Assert.Equal(T0.AddMinutes(9), G<DateTimePicker>(v, "dtEnddate").Value);
            Assert.Equal("PH > 7.2", G<ComboBox>(v, "selectMarkByRule").Items[0]);
            Assert.False(p.RequestForChart);
        }

        [Fact]
        public void TrendChartDrawsTheVariablesWithEventMarksAndRuleZones()
        {
            Program p;
            string server = NewModel();
            ChartsViewer v = Draw(Open(server, out p), 0);
            // The first Draw fills the event list. Only after that can an event be checked and a
            // rule picked for the second Draw.
            G<CheckedListBox>(v, "lstEvents").SetItemChecked(0, true);
            G<ComboBox>(v, "selectMarkByRule").SelectedIndex = 0;
            Draw(v, 0);

            Assert.Equal(PH, Sets(v)[0]);
            Assert.Equal(CL, Sets(v)[1]);
            Assert.Equal("10", G<TextBox>(v, "txtRecords").Text);
            Assert.Contains("[10.00% delayed ]", G<Label>(v, "lblLoadingMsg").Text);
            object x = G(Chart(v), "x");
            Assert.Equal("2024/01/01 10:00", G<string[]>(x, "labels")[0]);
            object mark = L(x, "marks").Single();
            // Event 7 triggers 3 minutes after T0, so its mark sits at x index 3.
            Assert.Equal(3.0, G<double>(mark, "v"));
            Assert.Equal("ID:7", G<string>(mark, "text"));
            // The rule PH > 7.2 holds at rows 3, 4, 5 and 7 (PH 7.5, 7.5, 8.0 and 9.5). Each true
            // row k gives a zone from k - 1 to k + 1, for example row 3 gives 2..4.
            Assert.Equal(new[] { 2.0, 3, 4, 6 }, L(x, "zones").Select(z => ((double[])z)[0]));
            Assert.Equal(new[] { 4.0, 5, 6, 8 }, L(x, "zones").Select(z => ((double[])z)[1]));

            // No row meets the rule: no zone, and the rule's connection is given back.
            TestHost.Exec(server, "M1", "update ModelData set PH = 7");
            Draw(v, 0);
            Assert.Empty(L(G(Chart(v), "x"), "zones"));
            Assert.DoesNotContain("getAreasOfRuleColoring", p.myDBManager.dbConnNames);
        }

        [Fact]
        public void OnlineTrendEndsAtTheModelsLastRecord()
        {
            string server = NewModel();
            // Moving the model's last record four minutes after T0 makes the online window of the
            // last hour end there, not at the current time.
            TestHost.Exec(server, "MindsetDetectorSystem", "update ModelsList set LastProcessedTimeStamp = '2024-01-01 10:04:00'");
            Program p;
            ChartsViewer v = Open(server, out p);
            G<NumericUpDown>(v, "LastXDays").Value = 0;
            G<NumericUpDown>(v, "LastXHoures").Value = 1;
            TestHost.DismissingDialogs(() => Do(v, "btnRefershChart_Click", null, EventArgs.Empty));

            // Only the rows from T0 up to the last record, the first five, are drawn.
            Assert.Equal(PH.Take(5), Sets(v)[0]);
        }

        [Fact]
        public void EventTimelineShowsTheShownEventsOnly()
        {
            Program p;
            ChartsViewer v = Draw(Open(NewModel(), out p), 0);

            // Event 8 is classified "Ignore" (2), so only event 7 is shown: red, closed by the system, at 3 of 9 minutes.
            Assert.Equal(new object[] { "2024/01/01 10:03   ,   7" }, G<CheckedListBox>(v, "lstEvents").Items.Cast<object>());
            Panel line = G<Panel>(v, "pnlEventsTimeLine");
            Button mark = (Button)line.Controls.Cast<Control>().Single();
            Assert.Equal(Color.Red, mark.BackColor);
            Assert.Equal(6, mark.Height);
            // The mark's left edge is set in proportion: 3 of 9 minutes is a third of the panel's
            // width.
            Assert.Equal((int)Math.Round(line.Width / 3.0), mark.Left);
        }

        [Fact]
        public void SimilarityChartAndTheManualSamplesOfItsWindow()
        {
            Program p;
            ChartsViewer v = Draw(Open(NewModel(), out p), 1);

            Assert.Equal(Enumerable.Range(0, 10).Select(k => Math.Round(0.05 + 0.1 * k, 2)), Sets(v)[0].Select(x => Math.Round(x, 2)));
            DataGridView g = G<DataGridView>(v, "dgSamples");
            // The sample taken outside the ten-minute window is left out. A NULL sample value
            // shows as a null cell, and the others are formatted as shown ("007", "0.80").
            Assert.Equal(2, g.Rows.Count);
            Assert.Equal(new object[] { "2024/01/01", "007", "0.80", "1.10", "0.30" }, g.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            Assert.Equal(new object[] { "2024/01/01", null, "0.70", "1.00", "0.20" }, g.Rows[1].Cells.Cast<DataGridViewCell>().Select(c => c.Value));

            // A window without samples leaves none of the earlier ones in the grid.
            G<DateTimePicker>(v, "dtStartTime").Value = T0.AddMinutes(6);
            TestHost.DismissingDialogs(() => Do(v, "btnRefershChart_Click", null, EventArgs.Empty));
            Assert.Equal(0, g.Rows.Count);
        }

        [Fact]
        public void DynamicNoiseChartDrawsBmAgainstItsLimit()
        {
            Program p;
            List<double[]> sets = Sets(Draw(Open(NewModel(), out p), 2));

            Assert.Equal(Enumerable.Range(0, 10).Select(k => k % 2 == 0 ? 0.3 : 0.5), sets[0]);
            // The second set is flat at 0.5, the P1 of the policy keyed BM.
            Assert.All(sets[1], h => Assert.Equal(0.5, h));
        }

        [Fact]
        public void TimeToBadChartDrawsBadDistanceAgainstItsLimit()
        {
            Program p;
            List<double[]> sets = Sets(Draw(Open(NewModel(), out p), 3));

            Assert.Equal(Enumerable.Range(0, 10).Select(k => 40.0 - k), sets[0]);
            // The limit comes from the P1 of 30 on the policy keyed BAD. The third set carries the
            // values 0..9 of the per-minute rows.
            Assert.All(sets[1], h => Assert.Equal(30, h));
            Assert.Equal(Enumerable.Range(0, 10).Select(k => (double)k), sets[2]);
            Assert.DoesNotContain("displayDistanceToBadChart", p.myDBManager.dbConnNames);
        }

        [Fact]
        public void CorrelationChartScattersTheFirstTwoVariables()
        {
            Program p;
            ChartsViewer v = Draw(Open(NewModel(), out p), 5);

            object set = L(L(Chart(v), "layers").Single(), "sets").Single();
            // In the scatter the first checked variable is x and the second is y.
            Assert.Equal(PH, G<double[]>(set, "xs"));
            Assert.Equal(CL, G<double[]>(set, "v"));
        }

        [Fact]
        public void ValueHistogramBinsTheLastVariableBetweenItsUserLimits()
        {
            Program p;
            string server = NewModel();
            // The replace narrows only CL's user limits, to 3..4.
            TestHost.Exec(server, "M1", "update ModelVersions set ModelXML = replace(ModelXML, '<UserLow>0</UserLow><UserHigh>2</UserHigh>', '<UserLow>3</UserLow><UserHigh>4</UserHigh>')");
            ChartsViewer v = Open(server, out p);
            // With CL unchecked, PH becomes the last checked variable and is the one binned.
            G<CheckedListBox>(v, "clbVars").SetItemChecked(1, false);
            double[] bins = Sets(Draw(v, 7))[0];

            // PH between 6 and 9: five 7.0 (bin 33), two 7.5 (50), one 8.0 (67); 5.5 below, 9.5 above; shares of all 10.
            Assert.Equal(0.5, bins[33]);
            // A value's bin is its position between the user limits in hundredths, rounded: (7.0 -
            // 6) / 3 × 100 = 33.3 gives 33, 7.5 gives 50 and 8.0 gives 66.7, which rounds to 67.
            // Values below the low limit go to bin 0 and values above the high limit go to bin
            // 101.
            Assert.Equal(0.2, bins[50]);
            Assert.Equal(0.1, bins[67]);
            Assert.Equal(0.1, bins[0]);
            Assert.Equal(0.1, bins[101]);
            // Label 1 is the low user limit, formatted as 00.00.
            Assert.Equal("06.00", G<string[]>(G(Chart(v), "x"), "labels")[1]);

            // CL between its limits 3 and 4: all 10 below.
            G<CheckedListBox>(v, "clbVars").SetItemChecked(1, true);
            bins = Sets(Draw(v, 7))[0];
            Assert.Equal(1.0, bins[0]);
            Assert.Equal(0.0, bins.Skip(1).Sum());
        }

        [Fact]
        public void OutputHistogramsBinTheModelOutputsOfTheCombination()
        {
            Program p;
            string server = NewModel();
            ChartsViewer v = Open(server, out p);

            // Similarity 0.05..0.95 (the 0.99 row is another combination), topology 0.5, distance 0.5..9.5 of 10, BM 0.3/0.5 of 2.
            double[] similarity = Sets(Draw(v, 8))[0];
            // Each similarity 0.05 + 0.1k falls in bin 5 + 10k. The 0.99 row belongs to
            // combination X and is not counted.
            Assert.Equal(1.0, Enumerable.Range(0, 10).Sum(k => similarity[5 + 10 * k]), 6);
            Assert.Equal(0.1, similarity[95], 6);
            Assert.Equal(1.0, Sets(Draw(v, 9))[0][50]);
            double[] distance = Sets(Draw(v, 10))[0];
            // A distance of k + 0.5 over a range of 10 falls in bin 10(k + 0.5), from 5 to 95.
            Assert.Equal(0.1, distance[5], 6);
            Assert.Equal(0.1, distance[95], 6);
            double[] bm = Sets(Draw(v, 11))[0];
            // BM over a range of 2 puts 0.3 in bin 15 and 0.5 in bin 25.
            Assert.Equal(new[] { 0.5, 0.5 }, new[] { bm[15], bm[25] });
            // After these draws every named connection has been given back.
            Assert.All(p.myDBManager.dbConnNames, n => Assert.True(string.IsNullOrEmpty(n), n));

            // A distance and a BM above their ranges count in the shares; with no topology at all every bin is 0.
            TestHost.Exec(server, "M1", "insert into ModelMulti (TimeStamp, Combination, BM, Distance) values ('2024-01-01 10:05:30', '*', 3, 12)");
            distance = Sets(Draw(v, 10))[0];
            // The extra row makes the total 11 rows. The distance of 12, above the range, goes to
            // bin 101, and the BM of 3 also goes to bin 101.
            Assert.Equal(1.0 / 11, distance[5], 6);
            Assert.Equal(1.0 / 11, distance[101], 6);
            bm = Sets(Draw(v, 11))[0];
            Assert.Equal(new[] { 5.0 / 11, 5.0 / 11, 1.0 / 11 }, new[] { bm[15], bm[25], bm[101] });
            TestHost.Exec(server, "M1", "update ModelMulti set Topology = NULL");
            // With every topology NULL, every bin is 0 and none is left undefined.
            Assert.All(Sets(Draw(v, 9))[0], x => Assert.Equal(0.0, x));
        }

        [Fact]
        public void FixedValueHistogramCountsHowLongAValueStays()
        {
            Program p;
            ChartsViewer v = Open(NewModel(), out p);
            G<CheckedListBox>(v, "clbVars").SetItemChecked(1, false);
            // PH has only one variable checked, so the histogram counts how many rows repeat the
            // value of the row before.
            double[] h = Sets(Draw(v, 12))[0];

            // PH repeats: three first repeats and one second repeat in 10 rows.
            Assert.Equal(30, h[1]);
            Assert.Equal(10, h[2]);
            Assert.Equal(40, h.Sum(), 6);
        }

        [Fact]
        public void DensityMapsDrawTheDensityTableOfTheFirstTwoVariables()
        {
            Program p;
            ChartsViewer v = Open(NewModel(), out p);

            foreach (int type in new[] { 14, 15 })
            {
                // Both density chart types draw the density table's PH column as x, CL as y and
                // RelativeSimilarity as z.
                object layer = Layer(Draw(v, type));
                Assert.Equal(new[] { 6.0, 7, 8 }, G<double[]>(layer, "x"));
                Assert.Equal(new[] { 0.0, 1, 2 }, G<double[]>(layer, "y"));
                Assert.Equal(new[] { 0.1, 0.9, 0.5 }, G<double[]>(layer, "z"));
            }
        }

        [Fact]
        public void RateOfChangeMapCountsTheChangesPerWindow()
        {
            string server = NewModel();
            string sql = "";
            for (int k = 0; k < 40; k++)
                sql += k < 10 ? "update ModelData set CL = " + (0.05 * k) + " where TimeStamp = '" + T0.AddMinutes(k).ToString("yyyy-MM-dd HH:mm:ss") + "';"
                    : "insert into ModelData (TimeStamp, CL) values ('" + T0.AddMinutes(k).ToString("yyyy-MM-dd HH:mm:ss") + "', " + (0.05 * k) + ");";
            TestHost.Exec(server, "M1", sql);
            Program p;
            ChartsViewer v = Open(server, out p);
            G<RadioButton>(v, "rbHistoryChart").Checked = true;
            G<DateTimePicker>(v, "dtStartTime").Value = T0;
            G<DateTimePicker>(v, "dtEnddate").Value = T0.AddMinutes(39);
            G<ComboBox>(v, "cmbChartType").SelectedIndex = 17;
            TestHost.DismissingDialogs(() => Do(v, "btnRefershChart_Click", null, EventArgs.Empty));

            // CL rises 0.05 a minute: a window of w minutes changes it by 0.05w, for each of the 10 starts.
            double[] z = G<double[]>(Layer(v), "z");
            // z is laid out 40 to a row. The two sampled cells each hold 10, one for each start.
            Assert.Equal(10, z[1 + 40 * 0]);
            Assert.Equal(10, z[15 + 40 * 20]);
            Assert.Equal(280, z.Sum(), 6);
        }

        [Fact]
        public void BmRunLengthMapCountsTheRunsPerLevel()
        {
            Program p;
            ChartsViewer v = Draw(Open(NewModel(), out p), 18);

            // BM alternates 0.3 and 0.5: the 0.4..0.5 band ends a run of 1 row five times.
            object layer = Layer(v);
            // z is laid out 10 to a row. Cell 14 holds 5, and its y is the 0.4 band.
            Assert.Equal(5, G<double[]>(layer, "z")[10 * 1 + 4]);
            Assert.Equal(0.4, G<double[]>(layer, "y")[10 * 1 + 4], 6);
            // Switching to tab 2 shows the dcScale group.
            G<TabControl>(v, "tbChartsParameters").SelectedIndex = 2;
            Assert.True(G<GroupBox>(v, "dcScale").Visible);
        }

        [Fact]
        public void SaveImageWritesTheChartToTheChosenFile()
        {
            Program p;
            ChartsViewer v = Open(NewModel(), out p);
            string file = Path.Combine(TestHost.NewDir(), "chart.bmp");
            G<SaveFileDialog>(v, "saveFileDialog1").FileName = file;
            // OK in the save dialog writes a bitmap 10 pixels narrower than the panel.
            Draw(v, 0, "btnCreatePDF_Click", DialogResult.OK);

            using (Bitmap b = new Bitmap(file))
                Assert.Equal(v.Width - 10, b.Width);
            File.Delete(file);
            // Cancel in the save dialog writes no file, which is why the deleted file stays
            // missing.
            Draw(v, 0, "btnCreatePDF_Click");
            Assert.False(File.Exists(file));
        }

        // Runs action, filling and confirming the classification dialog with fill and closing other dialogs.
        static void Classifying(Action<frmClassifiyEvent> fill, Action action)
        {
            // The WinForms timer ticks inside the modal loop of the dialog that action opens, so
            // the dialog is answered while action is still blocked on it.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    frmClassifiyEvent d = f as frmClassifiyEvent;
                    // ExistandUpdate is set by OK, so a confirmed dialog that is still listed is
                    // not filled again. The loop breaks after each action because closing a form
                    // changes Application.OpenForms.
                    if (d != null && !d.ExistandUpdate) { fill(d); Do(d, "btnOK_Click", null, EventArgs.Empty); break; }
                    if (d == null && f.Modal) { f.Close(); break; }
                }
            };
            timer.Start();
            // The timer is stopped and disposed even when action throws, so it cannot fire during
            // later tests.
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        [Fact]
        public void ClassifyingAnEventUpdatesItAndTagsItsData()
        {
            Program p;
            string server = NewModel();
            // Event 9 runs across midnight and has two data rows inside its span, at one minute
            // before midnight and at midnight.
            TestHost.Exec(server, "M1", "insert into ModelEvents (Id, PendingTimeStamp, TriggerTimeStamp, CloseTimeStamp, EventSeverity, EventStatus, EventDetails) values " +
                "(9, '2023-12-31 23:57:00', '2023-12-31 23:58:00', '2024-01-01 00:01:00', 3, 6, '<EventDetails><Alarm><Key>PH</Key><AlarmTypeKey>256</AlarmTypeKey></Alarm></EventDetails>');" +
                "insert into ModelData (TimeStamp, PH) values ('2023-12-31 23:59:00', 7), ('2024-01-01 00:00:00', 7)");
            ChartsViewer v = Draw(Open(server, out p), 0);
            // Item 0 is event 7, the only event shown in the first window.
            G<CheckedListBox>(v, "lstEvents").SetItemChecked(0, true);
            Classifying(d =>
            {
                G<ComboBox>(d, "cmbClassification").SelectedIndex = 4;
                d.cmbEventGroupClassification.SelectedIndex = 3;
                d.txtUserDescription.Text = "pump <check>";
                d.patternstext.Text = "p1\r\np2";
            }, () => Do(v, "btnTagHistoricalRecords_Click", null, EventArgs.Empty));

            DataRow e = Rows(p, "select * from ModelEvents where Id = 7").Rows[0];
            Assert.Equal(4, e["UserClassification"]);
            Assert.Equal(3, e["EventGroupClassification"]);
            // Free text with angle brackets comes back unchanged through the XML. Each pattern
            // comes back followed by a newline.
            Assert.Equal("pump <check>", v.getUserFreeText((string)e["UserDetails"]));
            Assert.Equal("p1" + Environment.NewLine + "p2" + Environment.NewLine, Do2(v, "getPatterns", (string)e["UserDetails"]));
            // Event 7 triggers at 10:03 and closes at 10:06, and the rows from trigger to close,
            // both ends included, are tagged with the class.
            Assert.Equal(new object[] { 3, 4, 5, 6 }, Rows(p, "select TimeStamp from ModelData where UserTag = 4 order by TimeStamp").Rows.Cast<DataRow>().Select(r => (object)((DateTime)r[0]).Minute));

            // Without "Overwrite" an event classified already is left as it is.
            Classifying(d => G<ComboBox>(d, "cmbClassification").SelectedIndex = 1, () => Do(v, "btnTagHistoricalRecords_Click", null, EventArgs.Empty));
            Assert.Equal(4, Rows(p, "select UserClassification from ModelEvents where Id = 7").Rows[0][0]);
            Assert.Equal(0, Rows(p, "select TimeStamp from ModelData where UserTag = 1").Rows.Count);
            Assert.DoesNotContain("UpdateEventsClassification", p.myDBManager.dbConnNames);

            // An event across the new year tags the records of its whole span.
            G<DateTimePicker>(v, "dtStartTime").Value = T0.AddHours(-11);
            TestHost.DismissingDialogs(() => Do(v, "btnRefershChart_Click", null, EventArgs.Empty));
            G<CheckedListBox>(v, "lstEvents").SetItemChecked(0, true);
            Classifying(d => G<ComboBox>(d, "cmbClassification").SelectedIndex = 1, () => Do(v, "btnTagHistoricalRecords_Click", null, EventArgs.Empty));
            // Both rows inside event 9's span are tagged, though its trigger and close fall on
            // different days.
            Assert.Equal(2, Rows(p, "select TimeStamp from ModelData where UserTag = 1").Rows.Count);
        }

        /// <summary>
        /// Unlike Do, this helper returns the method's result and looks only at non-public methods.
        /// </summary>
        static object Do2(object o, string m, params object[] a) { return o.GetType().GetMethod(m, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, a); }

        [Fact]
        public void ColourAndScaleOfTheVariablesAreKeptInVarColorScale()
        {
            string server = NewModel();
            // The row in the system database gives PH blue with the scale 6..9.
            TestHost.Exec(server, "MindsetDetectorSystem", "insert into VarColorScale values ('PH', '0000FF', 6, 9)");
            Program p;
            ChartsViewer v = Open(server, out p);

            // PH comes back as kept; CL, not kept yet, gets its name's colour and the model's valid range.
            Assert.Equal(Color.Blue.ToArgb(), G<Button>(v, "btnColorVar1").BackColor.ToArgb());
            Assert.Equal("6", G<TextBox>(v, "txtLow1").Text);
            Assert.Equal(Color.DarkGreen.ToArgb(), G<Button>(v, "btnColorVar2").BackColor.ToArgb());
            G<TextBox>(v, "txtHigh1").Text = "9.5";
            // Drawing stores both variables' colour and scale in VarColorScale, including the
            // edited high limit of 9.5 for PH and the first-time values for CL.
            Draw(v, 0);

            Assert.Equal(0x0000ff, G<int[]>(G(Chart(v), "y"), "col")[0]);
            DataTable dt = Rows(p, "select VarName, VarColor, MinScale, MaxScale from VarColorScale order by VarName", "MindsetDetectorSystem");
            Assert.Equal(new object[] { "CL", "006400", 0.0, 5.0 }, dt.Rows[0].ItemArray);
            Assert.Equal(new object[] { "PH", "0000FF", 6.0, 9.5 }, dt.Rows[1].ItemArray);
        }
    }
}
