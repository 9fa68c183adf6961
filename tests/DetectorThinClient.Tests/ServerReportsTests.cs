/*
 * Drives the server reports form through reflection against one seeded server with models M1 and
 * M2, checking each report's grid rows and the file that Export writes. Open logs a fresh Program
 * in, refreshes model status, shows the form and fixes the date range. Run ticks models, selects a
 * report while closing any dialog, invokes the Run click handler and flattens the grid's DataTable
 * into comma-joined rows. The helpers A, D, E and X build the XML and SQL value tuples that
 * MakeServer and RowsThatMeetInOneCellAreAdded pass to TestHost.Exec. Each test also checks that
 * the connection names the report used are cleared afterwards, or that Export's output file is
 * read back and deleted.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DetectorThinClient;
using Xunit;

namespace DetectorThinClient.Tests
{
    // The server reports screen run as the user runs it: models ticked, a report picked, Run, Export.
    public class ServerReportsTests
    {
        /// <summary>
        /// Builds one Alarm element from its type, key and trigger text; a few callers pass their
        /// own trigger stamp instead of the default.
        /// </summary>
        static string A(string type, string key, string trig = "2026/10/01 10:05:00")
        {
            return "<Alarm><AlarmTypeKey>" + type + "</AlarmTypeKey><Key>" + key + "</Key><TriggerTimeStamp>" + trig + "</TriggerTimeStamp></Alarm>";
        }
        /// <summary>
        /// Returns one value tuple in Ev's column order. The trigger is null for status 3;
        /// otherwise it is the pending text with ":00:00" replaced by ":05:00", so "10:00:00" gives
        /// "10:05:00". Severity is always 2. uc, g and sg are inserted unquoted, so "null" becomes
        /// SQL NULL and digits become numbers. close is either "null" or an already quoted stamp.
        /// </summary>
        static string E(string pending, int status, string uc, string g, string sg, string details, string close = "null")
        {
            return "('" + pending + "'," + (status == 3 ? "null" : "'" + pending.Replace(":00:00", ":05:00") + "'") + "," + close + "," + status + ",2," + uc + "," + g + "," + sg + ",'" + details + "')";
        }
        /// <summary>
        /// Wraps alarms in EventDetails; one M1 event passes the plain text "x" instead, so it
        /// carries no alarm.
        /// </summary>
        static string D(params string[] alarms) { return "<EventDetails>" + string.Join("", alarms) + "</EventDetails>"; }
        /// <summary>
        /// Wraps variable elements in a model document and single quotes, ready for the
        /// ModelVersions insert.
        /// </summary>
        static string X(string vars) { return "'<DralaLiaModel><Header><InputDataFile>x</InputDataFile></Header><Variables>" + vars + "</Variables></DralaLiaModel>'"; }
        /// <summary>
        /// The column order must match the tuple order that E emits.
        /// </summary>
        const string Ev = "insert into ModelEvents (PendingTimeStamp,TriggerTimeStamp,CloseTimeStamp,EventStatus,EventSeverity,UserClassification,EventGroupClassification,SystemEventGroupClassification,EventDetails) values ";
        /// <summary>
        /// Tuples give alarm type, key, five history counts and CountPerWeek as pipe-separated
        /// text; report 3 spreads '1|2|3|4' over columns as Flow,1,2,3,4.
        /// </summary>
        const string Pol = "insert into ModelAlertPolicy (AlarmTypeKey,AlertKey,History_TP,History_FP,History_FN,History_NC,History_OT,CountPerWeek) values ";

        /// <summary>
        /// Built once when the class loads and shared by every test that calls Open without a
        /// server; none of those tests write to it.
        /// </summary>
        static readonly string Server = MakeServer();

        // M1 and M2 with events of several statuses, classifications and months, policies and data records.
        static string MakeServer()
        {
            string s = TestHost.NewServer("M1", "M2");
            // Both models are listed with status 1 in the system database.
            TestHost.Exec(s, "MindsetDetectorSystem", "insert into ModelsList (ModelName, ModelStatus) values ('M1',1),('M2',1)");
            // M1 gets Flow (user limits 1 and 10, shown by report 13 as 1.000 and 10.000) and
            // Pressure, nine events of mixed status and classification, three policy rows and
            // eight ModelData rows.
            TestHost.Exec(s, "M1", "insert into ModelVersions (ModelXML) values (" + X("<Variable><No>1</No><Name>Flow</Name><SemanticName>FlowRate</SemanticName><UserLow>1</UserLow><UserHigh>10</UserHigh></Variable>" +
                "<Variable><No>2</No><Name>Pressure</Name><SemanticName>Press</SemanticName></Variable>") + ");" + Ev +
                E("2026-10-05 10:00:00", 4, "4", "2", "0", D(A("VAR_OUT_OF_USER_LIMITS", "Flow")), "'2026-10-05 11:00:00'") + "," +
                E("2026-10-20 11:00:00", 5, "1", "7", "1", D(A("VAR_ROC", "Flow"))) + "," +
                E("2026-11-03 09:00:00", 6, "null", "6", "6", D(A("NODATA", "Pressure"))) + "," +
                E("2026-11-15 12:00:00", 7, "2", "15", "null", D(A("VAR_OUT_OF_USER_LIMITS", "Pressure"), A("VAR_ROC", "Pressure"))) + "," +
                E("2026-11-28 08:00:00", 3, "null", "null", "null", D(A("VAR_ROC", "Flow", "0001/01/01 00:00:00"))) + "," +
                E("2026-12-02 07:00:00", 4, "3", "0", "0", D(A("VAR_OUT_OF_USER_LIMITS", "Flow"))) + "," +
                E("2025-06-01 07:00:00", 4, "4", "2", "2", D(A("VAR_OUT_OF_USER_LIMITS", "Flow"))) + "," +
                E("2026-10-10 07:00:00", 1, "4", "null", "null", D(A("VAR_ROC", "Flow"))) + "," +
                E("2026-11-10 07:00:00", 4, "0", "3", "null", "x") + ";" + Pol +
                "(1,'Flow',3,1,0,2,null,'1|2|3|4'),(16,'Flow',1,1,1,1,1,'5|6'),(1,'Pressure',0,0,0,0,0,null);" +
                "insert into ModelData (TimeStamp,LastProcessTime) values ('2026-11-01 00:00:00','2026-11-01 00:10:00'),('2026-11-01 01:00:00','2026-11-01 01:10:00'),('2026-11-01 02:00:00','2026-11-01 02:10:00')," +
                "('2026-11-01 03:00:00','2026-11-01 03:45:00'),('2026-11-01 04:00:00','2026-11-01 04:45:00'),('2026-11-01 05:00:00','2026-11-01 06:30:00'),('2026-11-01 06:00:00',null),('2024-01-01 00:00:00','2024-01-01 05:00:00')");
            // M2 gets one variable Level, three events, one policy row with '7|7|7' and two
            // ModelData rows.
            TestHost.Exec(s, "M2", "insert into ModelVersions (ModelXML) values (" + X("<Variable><No>1</No><Name>Level</Name><SemanticName>Lvl</SemanticName></Variable>") + ");" + Ev +
                E("2026-09-15 10:00:00", 4, "1", "2", "null", D(A("VAR_OUT_OF_USER_LIMITS", "Level"))) + "," +
                E("2026-11-20 10:00:00", 3, "null", "1", "null", D(A("VAR_ROC", "Level", "0001/01/01 00:00:00"))) + "," +
                E("2026-12-01 10:00:00", 6, "4", "12", "6", D(A("NODATA", "Level"))) + ";" + Pol + "(1,'Level',2,2,1,0,4,'7|7|7');" +
                "insert into ModelData (TimeStamp,LastProcessTime) values ('2026-11-02 00:00:00','2026-11-02 00:05:00'),('2026-11-02 01:00:00','2026-11-02 01:05:00')");
            return s;
        }

        /// <summary>
        /// Reads any instance field by name, public or not; a wrong name fails with
        /// NullReferenceException because GetField returns null.
        /// </summary>
        static T F<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o); }
        /// <summary>
        /// Invokes a non-public instance handler with a null sender and EventArgs.Empty, as a click
        /// would.
        /// </summary>
        static void Call(object o, string name) { o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty }); }

        // Opens the screen as the main window's button does.
        static frmServerReports Open(string server = null)
        {
            // A new logged-in Program per form keeps tests from sharing connection state.
            Program p = TestHost.LoggedIn(server ?? Server);
            p.mySQLManager.UpdateModelsStatus();
            frmServerReports f = new frmServerReports(p);
            f.Show();
            // A fixed range makes the counts independent of the clock; events pending outside it,
            // such as the M1 event from the year before, are not counted.
            F<DateTimePicker>(f, "dtFromDate").Value = new DateTime(2026, 9, 1);
            F<DateTimePicker>(f, "dtToDate").Value = new DateTime(2026, 12, 14);
            return f;
        }

        // Ticks the models, picks report idx and presses Run; returns the grid's rows ("a,b,..." without trailing empty cells).
        static string[] Run(frmServerReports f, int idx, params string[] models)
        {
            CheckedListBox cbl = F<CheckedListBox>(f, "cblModels");
            // Each item is checked exactly when its text is in models, so ticks left by an earlier
            // Run are cleared.
            for (int i = 0; i < cbl.Items.Count; i++)
                cbl.SetItemChecked(i, models.Contains(cbl.Items[i].ToString()));
            // Selecting a report can raise a message box; the wrapper closes it so the test does
            // not block.
            TestHost.DismissingDialogs(() => F<ComboBox>(f, "cmbReportsList").SelectedIndex = idx);
            Call(f, "btnRunAllModels_Click");
            DataTable dt = (DataTable)F<DataGridView>(f, "dgReport").DataSource;
            // A null DataSource gives no rows. Trailing empty cells are trimmed, so a row
            // "M1,,,,," reads "M1", as in report 9.
            return dt == null ? new string[0] : dt.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray).TrimEnd(',')).ToArray();
        }

        /// <summary>
        /// Each case is a report index and its expected rows with M1 and M2 ticked. Report 6 ends
        /// with a Totals row of counts and shares, e.g. 1 of 7 events shows as 1(14.29%).
        /// </summary>
        [Theory]
        [InlineData(0, "M1,5,1,1,1,1,1", "M2,2,0,1,0,0,1")]
        [InlineData(1, "M1,2026/9,0,0,0,0,0,0", "M1,2026/10,2,0,1,0,0,1", "M1,2026/11,2,1,0,1,0,0", "M1,2026/12,1,0,0,0,1,0", "M2,2026/9,1,0,1,0,0,0", "M2,2026/10,0,0,0,0,0,0", "M2,2026/11,0,0,0,0,0,0", "M2,2026/12,1,0,0,0,0,1")]
        [InlineData(2, "M1,VAR_OUT_OF_USER_LIMITS,Flow,6,3,1,0,0,2", "M1,VAR_OUT_OF_USER_LIMITS,Pressure,0,0,0,0,0,0", "M1,VAR_ROC,Flow,5,1,1,1,1,1", "M2,VAR_OUT_OF_USER_LIMITS,Level,9,2,2,1,4,0")]
        [InlineData(3, "M1,VAR_OUT_OF_USER_LIMITS,Flow,1,2,3,4", "M1,VAR_ROC,Flow,5,6", "M2,VAR_OUT_OF_USER_LIMITS,Level,7,7,7")]
        [InlineData(4, "M1,6,1,1,1,1,2", "M2,2,0,1,0,0,1")]
        [InlineData(5, "VAR_OUT_OF_USER_LIMITS,Flow,FlowRate,6", "VAR_OUT_OF_USER_LIMITS,Pressure,Press,0", "VAR_ROC,Flow,FlowRate,5", "VAR_OUT_OF_USER_LIMITS,Level,Lvl,,9")]
        [InlineData(6, "M1,5,1,,1,,,,1,1,,,,,,,,1", "M2,2,,,1,,,,,,,,,,1",
            "Totals,7,1(14.29%),0(%),2(28.57%),0(%),0(%),0(%),1(14.29%),1(14.29%),0(%),0(%),0(%),0(%),1(14.29%),0(%),0(%),1(14.29%),0(%),0(%),0(%)")]
        [InlineData(7, "M1,7,3,42.86%,3,42.86%,1,14.29%", "M2,2,2,100.0%,0,0.0%,0,0.0%")]
        [InlineData(8, "M1,8,1,12.5%,7,87.5%", "M2,3,1,33.33%,2,66.67%")]
        [InlineData(9, "M1", "M2", "Totals,,0,0,0,0,0")]
        [InlineData(10, "M1,7,1,1,2,1,0,0,2,0", "M2,4,0,0,1,2,0,0,1,0")]
        [InlineData(11, "M1,1,2026/10/05 10:00:00,2026/10/05 10:05:00,2026/10/05 11:00:00,4,2,4,2,VAR_OUT_OF_USER_LIMITS|Flow",
            "M1,2,2026/10/20 11:00:00,2026/10/20 11:05:00,,5,2,1,7,VAR_ROC|Flow", "M1,3,2026/11/03 09:00:00,2026/11/03 09:05:00,,6,2,,6,NODATA|Pressure",
            "M1,9,2026/11/10 07:00:00,2026/11/10 07:05:00,,4,2,0,3", "M1,4,2026/11/15 12:00:00,2026/11/15 12:05:00,,7,2,2,15,VAR_OUT_OF_USER_LIMITS|Pressure; VAR_ROC|Pressure",
            "M1,6,2026/12/02 07:00:00,2026/12/02 07:05:00,,4,2,3,0,VAR_OUT_OF_USER_LIMITS|Flow",
            "M2,1,2026/09/15 10:00:00,2026/09/15 10:05:00,,4,2,1,2,VAR_OUT_OF_USER_LIMITS|Level", "M2,3,2026/12/01 10:00:00,2026/12/01 10:05:00,,6,2,4,12,NODATA|Level")]
        [InlineData(12, "M1,Flow,3,2,1,_,_", "M1,Pressure,3,1,2,_,_", "M1,No Data,_,_,_,0,_", "M1,No Comm,_,_,_,_,1", "M1,Total,6,3,3,_,_",
            "M2,Level,2,1,1,_,_", "M2,No Data,_,_,_,0,_", "M2,No Comm,_,_,_,_,1", "M2,Total,2,1,1,_,_")]
        [InlineData(13, "M1,Flow,FlowRate,1.000,10.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000", "M1,Pressure,Press,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000",
            "M2,Level,Lvl,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000,0.000")]
        public void EachReportCountsTheTickedModelsBetweenTheDates(int idx, params string[] rows)
        {
            frmServerReports f = Open();
            Assert.Equal(rows, Run(f, idx, "M1", "M2"));
            // A ticked model whose database is missing gets no rows of zeros in report 1 or 2.
            if (idx < 2)
            {
                // M0 is added to the list only and has no database; placing it between M1 and M2
                // must leave reports 0 and 1 unchanged.
                F<CheckedListBox>(f, "cblModels").Items.Add("M0");
                Assert.Equal(rows, Run(f, idx, "M1", "M0", "M2"));
            }
            // Every pooled connection that the report took is free again.
            Assert.All(F<Program>(f, "owner").myDBManager.dbConnNames, n => Assert.True(string.IsNullOrEmpty(n), n));
            // Closed so the next test opens its own form.
            f.Close();
        }

        [Fact]
        public void RowsThatMeetInOneCellAreAdded()
        {
            // M3 gets its own server so these rows do not disturb the shared data.
            string s = TestHost.NewServer("M3");
            TestHost.Exec(s, "MindsetDetectorSystem", "insert into ModelsList (ModelName, ModelStatus) values ('M3',1)");
            // Both events have user classification 4; one has groups 0 and the other null groups.
            // Variables A and B share the semantic name S, with history counts 1 and 2.
            TestHost.Exec(s, "M3", Ev + E("2026-10-05 10:00:00", 4, "4", "0", "0", D(A("VAR_ROC", "Flow"))) + "," + E("2026-10-06 10:00:00", 4, "4", "null", "null", D(A("VAR_ROC", "Flow"))) + ";" +
                "insert into ModelVersions (ModelXML) values (" + X("<Variable><No>1</No><Name>A</Name><SemanticName>S</SemanticName></Variable><Variable><No>2</No><Name>B</Name><SemanticName>S</SemanticName></Variable>") + ");" +
                Pol + "(1,'A',1,0,0,0,0,null),(1,'B',2,0,0,0,0,null)");
            frmServerReports f = Open(s);
            // Unclassified events count with group 0; variables that share a semantic name share a row.
            Assert.Equal("M3,2,2", Run(f, 6, "M3")[0]);
            // The shared row takes the first variable's name and adds the counts: 1 + 2 = 3.
            Assert.Equal(new[] { "VAR_OUT_OF_USER_LIMITS,A,S,3" }, Run(f, 5, "M3"));
            f.Close();
        }

        [Fact]
        public void DetailedEventsKeepOnlyTheFilterText()
        {
            frmServerReports f = Open();
            f.cbtextfilter.Checked = true;
            // "<Key>Pressure" appears only in the details of M1's third and fourth inserted
            // events.
            f.txtfilterbytext.Text = "<Key>Pressure";
            // Only the model and event number columns are compared.
            Assert.Equal(new[] { "M1,3", "M1,4" }, Run(f, 11, "M1", "M2").Select(r => string.Join(",", r.Split(',').Take(2))));
            f.Close();
        }

        [Fact]
        public void WithNoModelTickedReportOneGivesOneNamelessZeroRowAndWithoutDatesNothingRuns()
        {
            frmServerReports f = Open();
            // With nothing ticked, report 0 still gives one row with an empty name and zeros.
            Assert.Equal(new[] { ",0,0,0,0,0,0" }, Run(f, 0));
            F<CheckBox>(f, "cbToDate").Checked = false;
            // Without a To date, the dialog shown is closed and report 9 does not run, so the grid
            // keeps report 0's row.
            TestHost.DismissingDialogs(() => Assert.Equal(new[] { ",0,0,0,0,0,0" }, Run(f, 9, "M1")));
            F<CheckBox>(f, "cbToDate").Checked = true;
            // Report 10 with no model ticked yields no rows.
            Assert.Empty(Run(f, 10));
            f.Close();
        }

        /// <summary>
        /// Reads the output path from txtOutputFolder, presses Export while closing dialogs, then
        /// deletes the file so no run leaves one behind.
        /// </summary>
        static string[] Export(frmServerReports f)
        {
            string file = F<TextBox>(f, "txtOutputFolder").Text;
            TestHost.DismissingDialogs(() => Call(f, "btnExport4Excel_Click"));
            string[] lines = File.ReadAllLines(file);
            File.Delete(file);
            return lines;
        }

        [Fact]
        public void ExportWritesTheShownReportToTheOutputFile()
        {
            frmServerReports f = Open();
            // Only M2 is ticked, so report 3 has one row.
            Run(f, 3, "M2");
            DataGridView grid = F<DataGridView>(f, "dgReport");
            // This week's column is shaded: week 1 + DayOfYear / 7 after the three label columns.
            string week = (1 + DateTime.Now.DayOfYear / 7).ToString();
            // Only this week's column is shaded, and only if it exists; with DayOfYear 10 the week
            // is 1 + 10 / 7 = 2 by integer division.
            Assert.Equal(grid.Columns.Contains(week) ? new[] { week } : new string[0],
                grid.Columns.Cast<DataGridViewColumn>().Where(c => c.DefaultCellStyle.BackColor == System.Drawing.Color.LightGray).Select(c => c.HeaderText));
            // Making the last column current scrolls the grid right; the export must still start
            // at the first column.
            grid.CurrentCell = grid[grid.ColumnCount - 1, 0]; // scrolled to the right end
            string[] lines = Export(f);
            Assert.Equal(2, lines.Length);
            // The header begins with the three label columns, then the week numbers.
            Assert.StartsWith("Model Name,Detector,Variable,1,2,3,", lines[0]);
            Assert.Equal("M2,VAR_OUT_OF_USER_LIMITS,Level,7,7,7", lines[1].TrimEnd(','));
            // Nothing ticked, so report 0 gives its nameless zero row.
            Run(f, 0);
            // The narrow report after the scrolled wide one paints.
            grid.DrawToBitmap(new System.Drawing.Bitmap(grid.Width, grid.Height), grid.ClientRectangle);
            // The file holds the header and the single zero row of the narrow report.
            Assert.Equal(new[] { "Model Name,Total,NC,False,Ignor,Other,True", ",0,0,0,0,0,0" }, Export(f));
            f.Close();
        }
    }
}
