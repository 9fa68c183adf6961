/*
 * Drives the spatial-model screens against a seeded SpatialModels database: the views, reports,
 * charts, limits export, map links and object editor. Private controls and handlers are reached
 * through reflection. Each test calls Logged for a fresh server and a logged-in Program, then
 * opens frmSpatialModelView with Opened so its load runs before any grid is read. Handlers are
 * invoked directly with Click or Call instead of real mouse input, and chart forms are found with
 * OpenedForm after the button that opens them. Some tests change tables mid-test with
 * TestHost.Exec to reach NULL values and failing reads.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DetectorThinClient.GUI;
using DetectorThinClient.GUI.TheForms;
using DetectorThinClient.GUI.Tools;
using DetectorThinClient.Utilities;
using Xunit;

namespace DetectorThinClient.Tests
{
    // The spatial-model screens on a SpatialModels database with pairs 1-3, triplet 4 and their alarms (week of Sunday 2026-11-01).
    public class SpatialModelTests
    {
        /// <summary>
        /// Seeds three pairs (objects 1 to 3, only 3 in the South cluster) and one triplet (object
        /// 4), with their published rows, one current alarm and four historic ones. It also creates
        /// a time-series table per object, named with the object id padded to five digits. Pair 1's
        /// series has rows outside its 12 to 18 limits at the second, third, sixth and tenth hours,
        /// which the chart histograms count.
        /// </summary>
        const string Data = @"
INSERT INTO SPAObjects VALUES (1,1,'M1 to M2 flow','M1','M2',NULL,'North','Flow','Flow',NULL,0,'2026-10-01 10:00:00','2026-10-15 10:00:00',NULL,0.1,'<SpatialModelLink><Lower_Alpha>0.05</Lower_Alpha><Alarm_Delay>5</Alarm_Delay></SpatialModelLink>'),
 (2,1,'M2 to M3 pressure','M2','M3',NULL,'North','Pressure','Pressure',NULL,0,'2026-10-02 10:00:00',NULL,NULL,0.2,NULL),
 (3,1,'M3 to M1 flow','M3','M1',NULL,'South','Flow','Flow',NULL,0,NULL,NULL,NULL,0.3,NULL),
 (4,2,'M1 M2 M3 triplet','M1','M2','M3','North','Flow','Flow','Flow',0,NULL,NULL,NULL,0,NULL);
INSERT INTO PublishPairs VALUES (1,'North',1,1,'M1','M2','m3/h','Flow','2026-11-05 10:00:00',10,20,15,16,'2026-11-05 10:00:00','M1-M2 flow',5,0,1,8,22),
 (2,'North',1,1,'M2','M3','bar','Pressure','2026-11-05 10:00:00',2,4,3,5,'2026-11-05 10:00:00','M2-M3 pressure',10,30,0,1.5,4.5),
 (3,'South',1,0,'M3','M1','m3/h','Flow','2026-11-05 10:00:00',30,50,40,41,'2026-11-05 10:00:00','M3-M1 flow',7,0,0,NULL,NULL);
INSERT INTO PublishTriplets VALUES (4,'North',2,1,'M1','M2','M3','Flow','2026-11-05 10:00:00',3.5,2.1,1.9,0,'2026-11-05 10:00:00','M1-M2-M3 flow');
INSERT INTO SPA_Current_Alarms VALUES (2,'M2-M3 Pressure','high pressure','M2','M3',NULL,'North','Pressure','2026-11-07 10:00:00','2026-11-07 10:30:00','2026-11-07 11:00:00',30,1,0,0,0,0);
INSERT INTO SPA_Historical_Alarms VALUES (1,'M1-M2 Flow',1,'M1','M2',NULL,'2026-11-02 10:00:00','2026-11-02 10:05:00','2026-11-02 10:25:00','2026-11-02 10:25:00',25,1,0,0,0,0),
 (1,'M1-M2 Flow',1,'M1','M2',NULL,'2026-11-03 10:00:00','2026-11-03 10:05:00','2026-11-03 11:10:00','2026-11-03 11:10:00',70,0,1,0,0,0),
 (2,'M2-M3 Pressure',1,'M2','M3',NULL,'2026-11-04 10:00:00','2026-11-04 10:05:00','2026-11-04 10:15:00','2026-11-04 10:15:00',15,1,0,1,0,0),
 (4,'M1-M2-M3 T',2,'M1','M2','M3','2026-11-04 12:00:00','2026-11-04 12:05:00','2026-11-04 12:45:00','2026-11-04 12:45:00',45,0,0,0,0,1);
CREATE TABLE Predictions_00001 (id integer PRIMARY KEY, TimeStamp datetime, ActualValue float, PredictedValue float, LowLimit float, HighLimit float, AlarmAgeMinutes int);
CREATE TABLE Predictions_00002 (id integer PRIMARY KEY, TimeStamp datetime, ActualValue float, PredictedValue float, LowLimit float, HighLimit float, AlarmAgeMinutes int);
CREATE TABLE Predictions_00003 (id integer PRIMARY KEY, TimeStamp datetime, ActualValue float, PredictedValue float, LowLimit float, HighLimit float, AlarmAgeMinutes int);
CREATE TABLE Triplet_00004 (TimeStamp datetime, Calc_T float, AVG_T float, Critical_T float, AlarmAgeMinutes int);
INSERT INTO Predictions_00001 (TimeStamp,ActualValue,PredictedValue,LowLimit,HighLimit,AlarmAgeMinutes) VALUES ('2026-11-05 01:00:00',15,15,12,18,0),
 ('2026-11-05 02:00:00',25,15,12,18,2),('2026-11-05 03:00:00',26,15,12,18,3),('2026-11-05 04:00:00',15,15,12,18,0),('2026-11-05 05:00:00',15,15,12,18,0),
 ('2026-11-05 06:00:00',20,15,12,18,1),('2026-11-05 07:00:00',15,15,12,18,0),('2026-11-05 08:00:00',15,15,12,18,0),('2026-11-05 09:00:00',15,15,12,18,0),
 ('2026-11-05 10:00:00',19,15,12,18,5);
INSERT INTO Predictions_00002 (TimeStamp,ActualValue,PredictedValue,LowLimit,HighLimit,AlarmAgeMinutes) VALUES ('2026-11-05 01:00:00',5,3,2.5,3.5,1),
 ('2026-11-05 02:00:00',3,3,2.5,3.5,0),('2026-11-05 03:00:00',3.2,3,2.5,3.5,0),('2026-11-05 04:00:00',1,3,2.5,3.5,1);
INSERT INTO Predictions_00003 (TimeStamp,ActualValue,PredictedValue,LowLimit,HighLimit,AlarmAgeMinutes) VALUES ('2026-11-05 01:00:00',40,40.5,35,45,0),('2026-11-05 02:00:00',40,40.5,35,45,0);
INSERT INTO Triplet_00004 VALUES ('2026-11-05 01:00:00',2,2.5,3.5,0),('2026-11-05 02:00:00',4,2.5,3.5,1),('2026-11-05 03:00:00',4.2,2.5,3.5,2),
 ('2026-11-05 04:00:00',2,2.5,3.5,0),('2026-11-05 05:00:00',3.8,2.5,3.5,1),('2026-11-05 06:00:00',2,2.5,3.5,0);";

        /// <summary>
        /// Each call makes a new server with databases for M1, M2 and M3, so tests share no data,
        /// and registers the three models in ModelsList, M3 with SiteType 1 and the others with 0.
        /// </summary>
        static Program Logged()
        {
            string server = TestHost.NewServer("M1", "M2", "M3");
            TestHost.Exec(server, "SpatialModels", Data);
            TestHost.Exec(server, "MindsetDetectorSystem", "insert into ModelsList (ModelName, SiteType) values ('M1',0),('M2',0),('M3',1)");
            return TestHost.LoggedIn(server);
        }

        /// <summary>
        /// Instance members of any visibility, so private designer fields and event handlers can be
        /// reached.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// If no field of that name exists, GetField returns null and the GetValue call throws; a
        /// wrong type throws InvalidCastException. A renamed control therefore fails the test here.
        /// </summary>
        static T F<T>(object o, string name) { return (T)o.GetType().GetField(name, All).GetValue(o); }
        /// <summary>
        /// GetMethod looks up by name alone, so a handler name with overloads would throw
        /// AmbiguousMatchException.
        /// </summary>
        static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, All).Invoke(o, args); }
        /// <summary>
        /// Passes a null sender, so only handlers that ignore their sender can be driven this way.
        /// </summary>
        static void Click(object o, string handler) { Call(o, handler, null, EventArgs.Empty); }
        /// <summary>
        /// Skips the grid's placeholder new row and casts each cell value to string, so a column
        /// holding numbers or dates must already be text in the grid or the cast throws.
        /// </summary>
        static string[] Column(DataGridView g, int col) { return g.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => (string)r.Cells[col].Value).ToArray(); }

        static frmSpatialModelView Opened(Program p)
        {
            frmSpatialModelView v = new frmSpatialModelView(p);
            // Show raises Load, and DoEvents then drains the queued messages so the grids are
            // filled before the caller reads them.
            v.Show();
            Application.DoEvents();
            return v;
        }

        /// <summary>
        /// Last picks the most recently opened form of that type and throws when none is open,
        /// which is how a chart button that opened nothing fails.
        /// </summary>
        static T OpenedForm<T>() where T : Form { return Application.OpenForms.OfType<T>().Last(); }

        [Fact]
        public void PairsAndTripletsAreListedWithTheFilters()
        {
            Program p = Logged();
            frmSpatialModelView v = Opened(p);
            DataGridView pairs = F<DataGridView>(v, "dgSpatialModelPairs");
            // Only pairs 1 and 2 appear at first; South pair 3 appears once the cluster filter box
            // is cleared below.
            Assert.Equal(new[] { "1", "2" }, Column(pairs, 0));
            // Row 0 is pair 1: status 1 shows as RUN, the high limit 20 as 20.00, the delay 5 as
            // is, and a limits-violation age of 0 as False, while pair 2's age of 30 gives True on
            // the next line.
            Assert.Equal(new[] { "RUN", "M2", "20.00", "5", "False" }, new[] { 3, 5, 10, 15, 16 }.Select(c => (string)pairs[c, 0].Value));
            Assert.Equal("True", pairs[16, 1].Value);

            // The measurement is chosen before its box is checked; with the box checked, only the
            // Pressure pair 2 stays.
            F<ComboBox>(v, "cmbMeasurement").SelectedItem = "Pressure";
            F<CheckBox>(v, "cbFilterByMeasurment").Checked = true;
            Assert.Equal(new[] { "2" }, Column(pairs, 0));

            F<CheckBox>(v, "cbFilterByMeasurment").Checked = false;
            F<CheckBox>(v, "cbFilterByCluster").Checked = false;
            Assert.Equal(new[] { "1", "2", "3" }, Column(pairs, 0));

            // Selecting the second tab shows the triplet grid, which holds only object 4.
            F<TabControl>(v, "tbSPAControl").SelectedIndex = 1;
            DataGridView triplets = F<DataGridView>(v, "dgSpatialModelTriplets");
            Assert.Equal(new[] { "4" }, Column(triplets, 0));
            // Column 8 shows the triplet's 3.5 with two decimals and column 13 its remarks text.
            Assert.Equal(new[] { "M3", "3.50", "M1-M2-M3 flow" }, new[] { 6, 8, 13 }.Select(c => (string)triplets[c, 0].Value));

            // A filter box checked with nothing chosen in its list filters nothing.
            F<CheckBox>(v, "cbFilterBySource").Checked = true;
            Assert.Equal(new[] { "4" }, Column(triplets, 0));
            // The source box stays checked on the return to the Pairs tab and still filters
            // nothing there.
            F<TabControl>(v, "tbSPAControl").SelectedIndex = 0;
            Assert.Equal(new[] { "1", "2", "3" }, Column(pairs, 0));

            // On a server whose pair values may be NULL, a pair without a prediction yet shows an empty cell and the pairs after it are listed.
            TestHost.Exec(p.ServerName, "SpatialModels", "ALTER TABLE PublishPairs RENAME TO Pairs0; CREATE TABLE PublishPairs (id integer PRIMARY KEY, SPA_Cluster nvarchar(100), SPA_ObjectType int, SPA_Status int, StationA nvarchar(100), StationB nvarchar(100), Units nvarchar(50), Measurment nvarchar(100), LastRecordTimeStamp datetime, PredictionLowLimit float, PredictionHighLimit float, PredictedValue float, ActualValue float, LastCPU datetime, Remarks nvarchar(255), DelayTime int, AlarmLimitsViolation_AgeMinutes int, LeadingStation int, User_Low float, User_High float); INSERT INTO PublishPairs SELECT * FROM Pairs0; UPDATE PublishPairs SET PredictedValue = NULL WHERE id = 1");
            // Clearing the box reloads the pairs from the rebuilt table, where pair 1 now has a
            // NULL PredictedValue.
            F<CheckBox>(v, "cbFilterBySource").Checked = false;
            Assert.Equal(new[] { "1", "2", "3" }, Column(pairs, 0));
            // Column 11 is the predicted value: NULL gives an empty string, and 3 and 40 show as
            // 3.00 and 40.00.
            Assert.Equal(new[] { "", "3.00", "40.00" }, Column(pairs, 11));
            // After the loads, no connection is left registered under either of these names.
            Assert.DoesNotContain("SpatialModelPairsData", p.myDBManager.dbConnNames);
            Assert.DoesNotContain("SpatialModelTripletsData", p.myDBManager.dbConnNames);
            v.Close();
        }

        [Fact]
        public void ThePanelTabShowsTheClickedPairAndMarkAllShowsEvery()
        {
            Program p = Logged();
            frmSpatialModelView v = Opened(p);
            // The third tab lists pairs for the detail panels; as on the Pairs tab, South pair 3
            // is left out.
            F<TabControl>(v, "tbSPAControl").SelectedIndex = 2;
            DataGridView list = F<DataGridView>(v, "PairsSelection");
            Assert.Equal(new[] { "1", "2" }, Column(list, 0));
            FlowLayoutPanel panels = F<FlowLayoutPanel>(v, "flpSPAObjects");

            // Row 2 is the grid's empty new row, so clicking it adds no panel.
            list.CurrentCell = list[1, 2];
            Call(v, "dataGridView1_CellContentClick", list, new DataGridViewCellEventArgs(1, 2));
            Assert.Empty(panels.Controls);
            // The same pair clicked twice still leaves a single panel.
            list.CurrentCell = list[1, 1];
            Call(v, "dataGridView1_CellContentClick", list, new DataGridViewCellEventArgs(1, 1));
            Call(v, "dataGridView1_CellContentClick", list, new DataGridViewCellEventArgs(1, 1));
            SPALinkPanelDetailed panel = Assert.IsType<SPALinkPanelDetailed>(Assert.Single(panels.Controls.Cast<Control>()));
            // The title joins both stations and the measurement, and the fields give values with
            // two decimals and timestamps with slashes and seconds.
            Assert.Equal("M2 | M3 | Pressure", panel.lblTitle.Text);
            Assert.Contains("PredictionHighLimit: 4.00\n", panel.lblFields.Text);
            Assert.Contains("LastCPU: 2026/11/05 10:00:00\n", panel.lblFields.Text);

            // Mark All adds one panel per listed pair, titled here by its remarks, and Uncheck
            // then removes them all.
            Click(v, "MarkAllbtn_Click");
            Assert.Equal(new[] { "M1-M2 flow", "M2-M3 pressure" }, panels.Controls.Cast<SPALinkPanelDetailed>().Select(c => c.lblTitle.Text));
            Click(v, "UnCheckbtn_Click");
            Assert.Empty(panels.Controls);

            // A filter box checked on the Pairs tab with nothing chosen in its list filters nothing here either.
            F<TabControl>(v, "tbSPAControl").SelectedIndex = 0;
            F<CheckBox>(v, "cbFilterBySource").Checked = true;
            F<TabControl>(v, "tbSPAControl").SelectedIndex = 2;
            Assert.Equal(new[] { "1", "2" }, Column(list, 0));
            // No connection named for the panel load is left registered.
            Assert.DoesNotContain("SpatialModelpanelsData", p.myDBManager.dbConnNames);
            v.Close();
        }

        [Fact]
        public void CurrentAndHistoricAlarmsAreListed()
        {
            Program p = Logged();
            // An alarm of an object that is not among the spatial objects is not listed.
            TestHost.Exec(p.ServerName, "SpatialModels", "INSERT INTO SPA_Current_Alarms VALUES (9,'M9-M8 Flow','gone','M9','M8',NULL,'North','Flow','2026-11-07 10:00:00','2026-11-07 10:30:00','2026-11-07 11:00:00',30,1,0,0,0,0)");
            frmSpatialModelView v = Opened(p);
            F<TabControl>(v, "tbSPAControl").SelectedIndex = 3;
            // The fourth tab holds the alarm grid, which shows the current alarms before any radio
            // button changes.
            DataGridView alarms = F<DataGridView>(v, "dgSPACurrentAlarms");
            // The description appears in both column 2 and column 8, times use slashes, and the
            // 30-minute duration stays a whole number.
            Assert.Equal(new[] { "2", "M2-M3 Pressure", "high pressure", "2026/11/07 10:00:00", "2026/11/07 10:30:00", "-", "30", "2026/11/07 11:00:00", "high pressure" },
                Enumerable.Range(0, 9).Select(c => (string)alarms[c, 0].Value));
            Assert.Equal(new[] { "2" }, Column(alarms, 0));

            // The historic list is read by the Refresh handler after the radio button is set.
            F<RadioButton>(v, "rbHistoricAlarms").Checked = true;
            Click(v, "btnRefreshSpatialModelData_Click");
            // The type text follows the five flag columns at each row's end. Flags 1,0,0,0,0 give
            // alarm limits, 0,1,0,0,0 poor limits, 1,0,1,0,0 Poor prediction, and the triplet with
            // only the last flag set gives Triplet T alarm.
            Assert.Equal(new[] { "SPA Pair alarm limits", "SPA Pair poor limits", "SPA Pair Poor prediction", "SPA Triplet T alarm" }, Column(alarms, 2));
            // Column 6 is the duration in minutes stored in each row.
            Assert.Equal(new[] { "25", "70", "15", "45" }, Column(alarms, 6));

            // The limits-violation filter keeps the rows whose first flag is 1: the first M1-M2
            // alarm and the M2-M3 alarm, so objects 1 and 2 remain.
            F<CheckBox>(v, "cbFilterLimitsViolaton").Checked = true;
            Click(v, "btnRefreshSpatialModelData_Click");
            Assert.Equal(new[] { "1", "2" }, Column(alarms, 0));
            v.Close();
        }

        /// <summary>
        /// Indexes 7, 8, 11, 12 and 13 appear again for their CSV output. Reports 12 and 13 run
        /// once more after a description is changed to hold a comma, which must reach the HTML
        /// whole.
        /// </summary>
        [Theory]
        [InlineData(0, "<tr><td>1</td><td>1</td><td>M1</td><td>M2</td><td>/</td><td>North</td><td>Flow</td><td>Flow</td><td></td><td>0</td><td>5</td></tr>", "<td>10</td></tr>", "Total Rows : 4")]
        [InlineData(1, "<tr><td>2</td><td>M2 to M3 pressure</td><td>", "</td><td></td><td></td><td>0.2</td></tr>")]
        [InlineData(2, "<td> Closed Events </td><td>2</td><td>1</td><td>1</td><td>0</td><td>1</td>", "<td> Open Events </td><td>1</td><td>0</td><td>0</td><td>0</td><td>0</td>", "<td>Total Events</td><td>3</td><td>1</td><td>1</td><td>0</td><td>1</td>")]
        [InlineData(3, "<tr><td>1</td><td>M1</td><td>M2</td><td>1</td><td>0</td><td>1</td><td>0</td></tr>", "<tr><td>2</td><td>M2</td><td>M3</td><td>1</td><td>1</td><td>0</td><td>0</td></tr>", "<td>2</td><td>1</td><td>1</td><td>0</td></tr></table>")]
        [InlineData(4, "<tr><td>North</td><td>2</td><td>1</td><td>1</td><td>0</td></tr>")]
        [InlineData(5, "<tr><td>Flow</td><td>1</td><td>0</td><td>1</td><td>0</td></tr>", "<tr><td>Pressure</td><td>1</td><td>1</td><td>0</td><td>0</td></tr>")]
        [InlineData(6, "<tr><td>UNKNOWN</td><td>1</td><td>0</td><td>1</td><td>0</td></tr>", "<td>2</td><td>1</td><td>1</td><td>0</td></tr></table>")]
        [InlineData(7, "<tr><td>1</td><td>1</td><td>0</td><td>1</td><td>0</td><td>0</td><td>0</td></tr>", "<tr><td>2</td><td>0</td><td>0</td><td>0</td><td>0</td><td>0</td><td>1</td></tr>")]
        [InlineData(8, "<th>10-19</th>", "<tr><td>M2</td><td>0</td><td>0</td><td>1</td><td>0</td><td>1</td><td>0</td><td>1</td><td>3</td></tr>", "<tr><td>M3</td><td>0</td><td>1</td><td>0</td><td>0</td><td>0</td><td>0</td><td>0</td><td>1</td></tr>")]
        [InlineData(9, "<tr><td>SPADescription</td><td>M1 to M2 flow</td></tr><tr><td>Lower_Alpha</td><td>0.05</td></tr><tr><td>Alarm_Delay</td><td>5</td></tr>")]
        [InlineData(10, "<td>2</td><td>M2</td><td>M3</td><td>Pressure</td>", "<tr><td>2</td><td>1</td><td>1</td><td>0</td><td>1</td></tr>", "Total rows in table 4")]
        [InlineData(11, "<tr><td>1</td><td>0</td><td>1</td><td>0</td><td>0</td><td>0</td><td>0</td><td>0</td></tr>", "<tr><td>2</td><td>0</td><td>0</td><td>0</td><td>1</td><td>0</td><td>0</td><td>0</td></tr>")]
        [InlineData(12, "<tr><td>1</td><td>M1 to M2 flow</td><td>0.13</td><td>0.18</td></tr>", "<tr><td>3</td><td>M3 to M1 flow</td><td>0.01</td><td>0.00</td></tr>")]
        [InlineData(13, "<tr><td>1</td><td>M1 to M2 flow</td><td>3</td><td>2</td><td>1</td></tr>", "<tr><td>2</td><td>M2 to M3 pressure</td><td>2</td><td>2</td><td>2</td></tr>", "<td>Total</td><td>5</td><td>4</td><td>3</td>")]
        [InlineData(7, "csv: >= 2 \n1,1,0,1,0,0,0,\n2,0,0,0,0,0,1,\n")]
        [InlineData(8, "csv:Total\nM2,0,0,1,0,1,0,1,3\nM3,0,1,0,0,0,0,0,1\n")]
        [InlineData(11, "csv:Saturday\n1,0,1,0,0,0,0,0,\n2,")]
        [InlineData(12, "csv:Object_Id,Description,AVG,STD\n1,M1 to M2 flow,0.13,0.18\n2,M2 to M3 pressure,")]
        [InlineData(12, "sql:UPDATE SPAObjects SET SPADescription = 'M1 to M2, flow' WHERE Id = 1", "<tr><td>1</td><td>M1 to M2, flow</td><td>0.13</td><td>0.18</td></tr>")]
        [InlineData(13, "csv:Exceeded User Limits\n1,M1 to M2 flow,3,2,1\n2,M2 to M3 pressure,2,2,2\n3,M3 to M1 flow,0,0,0\n,Total,5,4,3")]
        [InlineData(13, "sql:UPDATE SPAObjects SET SPADescription = 'M1 to M2, flow' WHERE Id = 1", "<tr><td>1</td><td>M1 to M2, flow</td><td>3</td><td>2</td><td>1</td></tr>", "<td>Total</td><td>5</td><td>4</td><td>3</td>")]
        public void EachAggregateReportWritesItsFigures(int report, params string[] expected)
        {
            // The form writes each report to this fixed path, and deleting it first keeps a report
            // from an earlier case from passing the checks.
            string file = @"C:\DetectorThinClient\SPAReport.html";
            File.Delete(file);
            // "sql:" parts change the data first; "csv:" parts are looked for in the report's csv.
            Program p = Logged();
            foreach (string part in expected.Where(e => e.StartsWith("sql:")))
                TestHost.Exec(p.ServerName, "SpatialModels", part.Substring(4));
            // The form is never shown here; the refresh handler writes the report without it.
            frmSpatialModelView v = new frmSpatialModelView(p);
            // radioButton1 is checked before the report index and date range are set, then Refresh
            // writes the chosen report.
            F<RadioButton>(v, "radioButton1").Checked = true;
            F<ComboBox>(v, "ReportsCombo").SelectedIndex = report;
            // The range covers the whole seeded week of alarms and series rows.
            F<DateTimePicker>(v, "dtStartDate").Value = new DateTime(2026, 11, 1);
            F<DateTimePicker>(v, "dtEndDate").Value = new DateTime(2026, 11, 8);

            Click(v, "btnRefreshSpatialModelData_Click");

            // Read as UTF-16 little-endian, the encoding Encoding.Unicode names.
            string html = File.ReadAllText(file, Encoding.Unicode);
            // Report numbers are one more than the list index, so index 0 is Report No. 1; the
            // trailing space keeps No. 1 from matching No. 10 to 14.
            Assert.Contains("Spatial Model Report No. " + (report + 1) + " ", html);
            foreach (string part in expected.Where(e => !e.StartsWith("sql:") && !e.StartsWith("csv:")))
                Assert.Contains(part, html);

            // SPA_Reports is created by reflection with the same server, database, log, date range
            // and output file that the form used.
            object reports = Activator.CreateInstance(typeof(frmSpatialModelView).Assembly.GetType("DetectorThinClient.GUI.SPA_Reports"),
                p.myDBManager.ServerName, "SpatialModels", p.myLogManager, new DateTime(2026, 11, 1), new DateTime(2026, 11, 8), p.myDBManager, file);
            // Five empty filters, matching a form with no filter chosen.
            Call(reports, "SetFilters", "", "", "", "", "");
            // A one-element array, so MethodBase.Invoke copies the by-reference CSV argument back
            // into csv[0] after the call.
            object[] csv = { "" };
            // Report_n is the method for list index n-1, invoked directly without the form.
            reports.GetType().GetMethod("Report_" + (report + 1)).Invoke(reports, csv);
            foreach (string part in expected.Where(e => e.StartsWith("csv:")))
                Assert.Contains(part.Substring(4), (string)csv[0]);
        }

        [Fact]
        public void PairChartsDrawEachKindAndTheViolationHistograms()
        {
            Program p = Logged();
            frmSpatialModelView v = Opened(p);
            Click(v, "btnSPACharts_Click");
            frmSPACharts c = OpenedForm<frmSPACharts>();
            // The chart form opens on the first listed pair, pair 1.
            Assert.Equal("M1 | M2 | Flow", F<TextBox>(c, "txtLinkDetails").Text);
            // The default window spans seven days, compared to three decimals.
            Assert.Equal(7, (F<DateTimePicker>(c, "dtEnddate").Value - F<DateTimePicker>(c, "dtStartTime").Value).TotalDays, 3);
            F<DateTimePicker>(c, "dtStartTime").Value = new DateTime(2026, 11, 1);
            F<DateTimePicker>(c, "dtEnddate").Value = new DateTime(2026, 11, 8);
            Click(c, "btnGenerateCharts_Click");
            // data1 holds pair 1's actual values from Predictions_00001 in time order.
            Assert.Equal(new double[] { 15, 25, 26, 15, 15, 20, 15, 15, 15, 19 }, F<double[]>(c, "data1"));
            Assert.NotNull(F<ChartDirector.WinChartViewer>(c, "theChart").Chart);

            ComboBox type = F<ComboBox>(c, "cmbChartType");
            // Chart types 1 and 2 each draw a new chart object and keep a second series of ten
            // values, one per series row.
            foreach (int kind in new[] { 1, 2 })
            {
                object before = F<ChartDirector.WinChartViewer>(c, "theChart").Chart;
                type.SelectedIndex = kind;
                Click(c, "btnGenerateCharts_Click");
                Assert.NotSame(before, F<ChartDirector.WinChartViewer>(c, "theChart").Chart);
                Assert.Equal(10, F<double[]>(c, "data2").Length);
            }

            type.SelectedIndex = 3;
            Click(c, "btnGenerateCharts_Click");
            // Type 3 is a histogram of the stored AlarmAgeMinutes. The nonzero ages 2, 3, 1 and 5
            // give labels 1, 2, 3 and 5 with one each, and rows with age 0 are not counted.
            Assert.Equal(new[] { "1", "2", "3", "5" }, F<string[]>(c, "labels"));
            Assert.Equal(new double[] { 1, 1, 1, 1 }, F<double[]>(c, "data1"));

            // The expected 3 and 1 fit ages counted anew from rows outside the 12 to 18 limits.
            // Hours 2 and 3 form a run with ages 1 and 2, and hours 6 and 10 each have age 1.
            F<CheckBox>(c, "cbForceLimits").Checked = true;
            Click(c, "btnGenerateCharts_Click");
            Assert.Equal(new[] { "1", "2" }, F<string[]>(c, "labels"));
            Assert.Equal(new double[] { 3, 1 }, F<double[]>(c, "data1"));

            // Switching to the line chart and clicking Generate while the histogram reads starts no second load.
            c.BeginInvoke(new Action(() => { type.SelectedIndex = 0; F<Button>(c, "btnGenerateCharts").PerformClick(); }));
            Click(c, "btnGenerateCharts_Click");
            // data1 still holds the forced histogram counts, not the line series.
            Assert.Equal(new double[] { 3, 1 }, F<double[]>(c, "data1"));

            // A row with no actual value fails the read of the line chart and of the forced histogram: it says so and draws nothing.
            TestHost.Exec(p.ServerName, "SpatialModels", "INSERT INTO Predictions_00001 (TimeStamp,ActualValue,PredictedValue,LowLimit,HighLimit,AlarmAgeMinutes) VALUES ('2026-11-05 11:00:00',NULL,15,12,18,0)");
            // Kept so the loop can show that neither failing read replaces the drawn chart.
            object drawn = F<ChartDirector.WinChartViewer>(c, "theChart").Chart;
            // Kind 0 is the line chart and kind 3 the histogram, still forced by the checked
            // limits box.
            foreach (int kind in new[] { 0, 3 })
            {
                type.SelectedIndex = kind;
                Click(c, "btnGenerateCharts_Click");
                Assert.Equal("Error.", F<Label>(c, "lblLoadingMsg").Text);
                Assert.Same(drawn, F<ChartDirector.WinChartViewer>(c, "theChart").Chart);
            }
            c.Close();
            v.Close();
        }

        [Fact]
        public void TripletChartsDrawTheLimitsAndTheViolationHistograms()
        {
            Program p = Logged();
            frmSpatialModelView v = Opened(p);
            F<TabControl>(v, "tbSPAControl").SelectedIndex = 1;
            Click(v, "btnSPACharts_Click");
            frmSPATripletCharts c = OpenedForm<frmSPATripletCharts>();
            // On the Triplets tab, the chart button opens the triplet form for object 4 and shows
            // its remarks.
            Assert.Equal("M1-M2-M3 flow", F<TextBox>(c, "txtLinkDetails").Text);
            F<DateTimePicker>(c, "dtStartTime").Value = new DateTime(2026, 11, 1);
            F<DateTimePicker>(c, "dtEnddate").Value = new DateTime(2026, 11, 8);

            Click(c, "btnGenerateCharts_Click");
            // data1 is Calc_T and data3 is Critical_T of Triplet_00004, in time order.
            Assert.Equal(new double[] { 2, 4, 4.2, 2, 3.8, 2 }, F<double[]>(c, "data1"));
            Assert.Equal(new double[] { 3.5, 3.5, 3.5, 3.5, 3.5, 3.5 }, F<double[]>(c, "data3"));

            F<ComboBox>(c, "cmbChartType").SelectedIndex = 1;
            Click(c, "btnGenerateCharts_Click");
            // Unforced, the histogram counts the stored AlarmAgeMinutes 1, 2 and 1 as two 1s and
            // one 2.
            Assert.Equal(new[] { "1", "2" }, F<string[]>(c, "labels"));
            Assert.Equal(new double[] { 2, 1 }, F<double[]>(c, "data1"));

            F<CheckBox>(c, "cbForceLimits").Checked = true;
            // The expected 1 and 1 fit Critical_T 3.5 raised by 10 percent to 3.85. Only 4 and 4.2
            // stay above it, as a run with ages 1 and 2, while 3.8 falls below.
            F<NumericUpDown>(c, "SPALimitsChange").Value = 10;
            Click(c, "btnGenerateCharts_Click");
            Assert.Equal(new[] { "1", "2" }, F<string[]>(c, "labels"));
            Assert.Equal(new double[] { 1, 1 }, F<double[]>(c, "data1"));

            // Switching to the line chart and clicking Generate while the histogram reads starts no second load.
            c.BeginInvoke(new Action(() => { F<ComboBox>(c, "cmbChartType").SelectedIndex = 0; F<Button>(c, "btnGenerateCharts").PerformClick(); }));
            Click(c, "btnGenerateCharts_Click");
            // data1 keeps the forced counts after the queued click.
            Assert.Equal(new double[] { 1, 1 }, F<double[]>(c, "data1"));

            // A row with no Calc_T fails the read of either chart: it says so and draws nothing.
            TestHost.Exec(p.ServerName, "SpatialModels", "INSERT INTO Triplet_00004 VALUES ('2026-11-05 07:00:00',NULL,2.5,3.5,0)");
            // Kept so the loop can show that neither failing read replaces the drawn chart.
            object drawn = F<ChartDirector.WinChartViewer>(c, "theChart").Chart;
            foreach (int kind in new[] { 0, 1 })
            {
                F<ComboBox>(c, "cmbChartType").SelectedIndex = kind;
                Click(c, "btnGenerateCharts_Click");
                Assert.Equal("Error.", F<Label>(c, "lblLoadingMsg").Text);
                Assert.Same(drawn, F<ChartDirector.WinChartViewer>(c, "theChart").Chart);
            }
            c.Close();
            v.Close();
        }

        [Fact]
        public void TheSpaLimitsOfEveryPairGoToTheCsvFile()
        {
            // A fresh directory, so the file holds only this call's output.
            string file = Path.Combine(TestHost.NewDir(), "limits.csv");
            new SPAUtilities(Logged()).ReportSPALimits(file);
            // A header, then one row per pair in id order, with triplet 4 absent. Pair 3's NULL
            // user limits become empty trailing fields, and whole numbers print without decimals.
            Assert.Equal(new[] { "id,SPA_Cluster,StationA,StationB,Measurment,Units,PredictionLowLimit,PredictionHighLimit,User_Low,User_High",
                "1,North,M1,M2,Flow,m3/h,10,20,8,22", "2,North,M2,M3,Pressure,bar,2,4,1.5,4.5", "3,South,M3,M1,Flow,m3/h,30,50,," }, File.ReadAllLines(file));
        }

        [Fact]
        public void TheSelectedLinksShowOnTheMainWindow()
        {
            Program p = Logged();
            // The map form is put on the Program, and its lvLinks list is what the view fills.
            p.fMap = new frmMap(p);
            frmSpatialModelView v = Opened(p);
            ListView links = F<ListView>(p.fMap, "lvLinks");

            // Each listed pair becomes one item of second station, first station and delay, so
            // pair 1 gives M2 M1 5; South pair 3 is not listed and not sent.
            Click(v, "button1_Click");
            Assert.Equal(new[] { "M2 M1 5", "M3 M2 10" }, links.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));

            DataGridView pairs = F<DataGridView>(v, "dgSpatialModelPairs");
            pairs.CurrentCell = pairs[0, 1];
            // A left click on row 1 replaces the items with that pair alone.
            Call(v, "dgSpatialModelPairs_CellMouseClick", pairs, new DataGridViewCellMouseEventArgs(0, 1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            Assert.Equal("M3 M2 10", string.Join(" ", links.Items.Cast<ListViewItem>().Single().SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
            v.Close();
        }

        [Fact]
        public void TheObjectEditorSavesTheChangedParameters()
        {
            Program p = Logged();
            // Opening builds the parameter grid for object 1, including values from its XML column
            // such as Alarm_Delay.
            frmSpatialModelEditor e = new frmSpatialModelEditor(p, 1, 1);
            DataGridView grid = F<DataGridView>(e, "dgParameters");
            DataGridViewRow[] rows = grid.Rows.Cast<DataGridViewRow>().ToArray();
            Assert.Equal("M1 to M2 flow", rows.Single(r => (string)r.Cells[0].Value == "SPADescription").Cells[1].Value);
            // Editing a cell sets A_changeWasMade, and a successful save clears it.
            rows.Single(r => (string)r.Cells[0].Value == "SPA_Regim").Cells[1].Value = "3";
            rows.Single(r => (string)r.Cells[0].Value == "Alarm_Delay").Cells[1].Value = "9";
            Assert.True(e.A_changeWasMade);

            Click(e, "btnSave_Click");
            Assert.False(e.A_changeWasMade);

            // A second editor rereads the stored values. LastLearningTimestamp was not edited and
            // comes back unchanged, formatted with slashes.
            frmSpatialModelEditor again = new frmSpatialModelEditor(p, 1, 1);
            DataGridViewRow[] saved = F<DataGridView>(again, "dgParameters").Rows.Cast<DataGridViewRow>().ToArray();
            Assert.Equal("3", saved.Single(r => (string)r.Cells[0].Value == "SPA_Regim").Cells[1].Value);
            Assert.Equal("9", saved.Single(r => (string)r.Cells[0].Value == "Alarm_Delay").Cells[1].Value);
            Assert.Equal("2026/10/01 10:00:00", saved.Single(r => (string)r.Cells[0].Value == "LastLearningTimestamp").Cells[1].Value);

            // rows still belong to the first editor's grid, so this edit and the save act on e; a
            // non-numeric SPA_Regim makes the save fail with this message.
            rows.Single(r => (string)r.Cells[0].Value == "SPA_Regim").Cells[1].Value = "x";
            Click(e, "btnSave_Click");
            Assert.Equal("Saving failed. See log file", e.lblMSG.Text);
        }
    }
}
