using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DetectorThinClient;
using DetectorThinClient.GUI;
using Xunit;
using static DetectorThinClient.Definitions;

namespace DetectorThinClient.Tests
{
    public class AlarmsTests
    {
        /// <summary>
        /// The escaped ampersand is expected to appear decoded in Description ("PH &amp; high") and
        /// still escaped in the HTML report.
        /// </summary>
        const string Alarms = "<EventDetails><MaxTotalSeverity>3</MaxTotalSeverity><CloseCondition/>" +
            "<Alarm><No>1</No><AlarmTypeKey>VAR_OUT_OF_USER_LIMITS</AlarmTypeKey><Key>PH</Key><StartTimeStamp>2024/05/01 10:00:00</StartTimeStamp><TriggerTimeStamp>2024/05/01 10:05:00</TriggerTimeStamp><EndTimeStamp>1900/01/01 00:00:00</EndTimeStamp><Description>PH &amp; high</Description><MinValue>7</MinValue><MaxValue>9.5</MaxValue><ItemHistory/><TriggeringItem>True</TriggeringItem></Alarm>" +
            "<Alarm><No>2</No><AlarmTypeKey>VAR_ROC</AlarmTypeKey><Key>CL</Key><StartTimeStamp>2024/05/01 10:01:00</StartTimeStamp><TriggerTimeStamp>1900/01/01 00:00:00</TriggerTimeStamp><EndTimeStamp>1900/01/01 00:00:00</EndTimeStamp><Description>CL jump</Description><MinValue>1</MinValue><MaxValue>1.3</MaxValue><ItemHistory/><TriggeringItem>False</TriggeringItem></Alarm></EventDetails>";

        /// <summary>
        /// CallerFilePath gives the path of this source file at compile time, from which the
        /// repository root is found.
        /// </summary>
        static string Here([System.Runtime.CompilerServices.CallerFilePath] string f = "") { return f; }

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelt field fails here with
        /// NullReferenceException.
        /// </summary>
        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// PendingTimeStamp is '2024-05-0' plus id, so id must be 1 to 9 to make a valid date (id 2
        /// gives '2024-05-02 10:00:00'). trigger goes in unquoted, so pass "null" or a quoted
        /// literal. details must not contain a single quote.
        /// </summary>
        static void Event(string server, string model, int id, int status, int severity, string trigger, string details)
        {
            TestHost.Exec(server, model, "insert into ModelEvents (Id,PendingTimeStamp,TriggerTimeStamp,AlarmFlages,EventStatus,EventSeverity,EventDetails) values (" +
                id + ",'2024-05-0" + id + " 10:00:00'," + trigger + ",1," + status + "," + severity + ",'" + details + "')");
        }

        /// <summary>
        /// rows is a raw VALUES list of (ModelName, ModelStatus, ModelAlarmStatus, SiteType).
        /// UpdateModelsStatus runs after the insert, so it sees these rows.
        /// </summary>
        static Program WithModels(string server, string rows)
        {
            TestHost.Exec(server, "MindsetDetectorSystem", "insert into ModelsList (ModelName, ModelStatus, ModelAlarmStatus, SiteType) values " + rows);
            Program p = TestHost.LoggedIn(server);
            p.mySQLManager.UpdateModelsStatus();
            return p;
        }

        [Fact]
        public void AlarmsCenterReportsTheLatestOpenEventOfEachModel()
        {
            // A1 has two open events, and only the later one (id 2) may be reported, so OLD must
            // be absent. A2's event has status 4, and A3 has no event. Severity 3 is expected in
            // #FF8000 and severity 1 in #FFFF80.
            string s = TestHost.NewServer("A1", "A2", "A4");
            Event(s, "A1", 1, 1, 1, "null", "<EventDetails><Alarm><AlarmTypeKey>VAR_FIXED</AlarmTypeKey><Key>OLD</Key></Alarm></EventDetails>");
            Event(s, "A1", 2, 2, 3, "'2024-05-02 10:05:00'", Alarms);
            Event(s, "A2", 1, 4, 2, "null", "<EventDetails><Alarm><Key>CLOSED</Key></Alarm></EventDetails>");
            Event(s, "A4", 1, 1, 1, "null", "<EventDetails><Alarm><AlarmTypeKey>VAR_FIXED</AlarmTypeKey><Key>Flow</Key></Alarm></EventDetails>");
            Program p = WithModels(s, "('A1',1,0,0),('A2',1,0,0),('A3',1,0,0),('A4',1,0,0)");

            // The private Load handler is invoked directly, so the report is written without the
            // form being shown.
            using (frmErrorsCenter f = new frmErrorsCenter(p))
                f.GetType().GetMethod("frmErrorsCenter_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { f, EventArgs.Empty });

            string html = File.ReadAllText(@"C:\DetectorThinClient\Alarms\Report.html");
            Assert.Contains("<tr><td  bgcolor = '#FF8000'>A1</td><td  bgcolor = '#FF8000'>3</td><td bgcolor = '#FF8000'>VAR_OUT_OF_USER_LIMITS</td><td bgcolor = '#FF8000'>PH</td>" +
                "<td bgcolor = '#FF8000'>2024/05/01 10:00:00</td><td bgcolor = '#FF8000'>2024/05/01 10:05:00</td><td bgcolor = '#FF8000'>PH &amp; high</td></tr>", html);
            Assert.Contains("<td bgcolor = '#FF8000'>CL</td>", html);
            Assert.Contains("<td bgcolor = '#FFFF80'>Flow</td>", html);
            Assert.DoesNotContain("OLD", html);
            Assert.DoesNotContain("A2", html);
            Assert.DoesNotContain("A3", html);
        }

        [Fact]
        public void EventClientLoadsClosesAndDropsTheOpenEvents()
        {
            string s = TestHost.NewServer("E1");
            Event(s, "E1", 1, 2, 3, "'2024-05-01 10:05:00'", Alarms);
            Program p = TestHost.LoggedIn(s);

            MDEventClient c = new MDEventClient(p, "E1", 0);
            Assert.Equal(1, c.EventId);
            Assert.Equal(2, (int)c.EventStatus);
            Assert.Equal(3, c.Severity);
            Assert.Equal(new DateTime(2024, 5, 1, 10, 5, 0), c.TriggerTime);
            Assert.Equal(2, c.EventAlarmDetailsList.Length);
            EventAlarmDetailsItem a = c.EventAlarmDetailsList[0];
            Assert.Equal(AlarmType.VAR_OUT_OF_USER_LIMITS, a.AlarmTypeKey);
            Assert.Equal("PH & high", a.Description);
            Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), a.StartTimeStamp);
            Assert.True(a.TriggerringItem && a.IsOn);
            Assert.Equal(9.5, a.MaxValue);
            Assert.Equal(AlarmType.VAR_ROC, c.EventAlarmDetailsList[1].AlarmTypeKey);

            // After closing, one alarm is expected to remain and the status to be 0, while the row
            // reads "4 1": status 4 with CloseTimeStamp set.
            Assert.True(c.CloseCurrentEvent(4));
            Assert.Single(c.EventAlarmDetailsList);
            Assert.Equal(0, (int)c.EventStatus);
            Assert.Equal("4 1", Row(s, "E1", 1));

            // A pending event (no trigger time yet) is not closed; dropEvents drops it.
            Event(s, "E1", 2, 1, 1, "null", Alarms);
            c = new MDEventClient(p, "E1", 0);
            Assert.False(c.CloseCurrentEvent(4));
            Assert.Equal(2, c.EventId);
            Assert.Equal("1 0", Row(s, "E1", 2));
            // dropEvents is expected to set the pending event to status 5 with a close time, and
            // to leave the already closed event 1 as "4 1".
            c.dropEvents();
            Assert.Equal("5 1", Row(s, "E1", 2));
            Assert.Equal("4 1", Row(s, "E1", 1));
        }

        // "<EventStatus> <1 if CloseTimeStamp is set>" of an event, read through the program's DBManager.
        static string Row(string server, string model, int id)
        {
            // A new logged-in Program is used, so the row is read through its own connection
            // rather than the one the client used.
            Program p = TestHost.LoggedIn(server);
            System.Data.DataTable t = new System.Data.DataTable();
            p.myDBManager.GetDataTable("select EventStatus, CloseTimeStamp from ModelEvents where Id = " + id, ref t, model);
            return t.Rows[0][0] + " " + (t.Rows[0][1] is DBNull ? 0 : 1);
        }

        [Fact]
        public void RulesAreAddedUpdatedDeletedAndSwitched()
        {
            Program p = TestHost.NewProgram();
            // The second rule has a null Tag. The asserts expect R2 to fill that slot and R3 to be
            // appended, giving three rules.
            p.myDataRepository.Models[0].Rules = new Rule[] { new Rule { Tag = "R1" }, new Rule() };
            RulesEditMonitor m = new RulesEditMonitor(p, "M", 0);

            Assert.True(m.AddRule(new Rule { Tag = "R2" }));
            Assert.True(m.AddRule(new Rule { Tag = "R3" }));
            Assert.True(m.UpdateRule(0, new Rule { Tag = "R1b", Logic = "x > 1" }));
            Assert.True(m.ActivateRule(2));
            Assert.Equal(new[] { "R1b", "R2", "R3" }, Array.ConvertAll(p.myDataRepository.Models[0].Rules, x => x.Tag));
            Assert.Equal((int)Rule_Status.ACTIVATE, p.myDataRepository.Models[0].Rules[2].Status);

            // Deleting index 1 is expected to shift R3 up and leave a deactivated rule with a null
            // Tag at the end, keeping the length at 3.
            Assert.True(m.DeleteRule(1));
            Assert.Equal(new[] { "R1b", "R3", null }, Array.ConvertAll(p.myDataRepository.Models[0].Rules, x => x.Tag));
            Assert.Equal((int)Rule_Status.ACTIVATE, p.myDataRepository.Models[0].Rules[1].Status);
            Assert.Equal((int)Rule_Status.DEACTIVATE, p.myDataRepository.Models[0].Rules[2].Status);
            Assert.True(m.DeActivateRule(1));
            Assert.Equal((int)Rule_Status.DEACTIVATE, p.myDataRepository.Models[0].Rules[1].Status);

            // A bad index or a model without rules is reported as false.
            Assert.False(m.ActivateRule(3));
            p.myDataRepository.Models[0].Rules = new Rule[0];
            Assert.False(m.AddRule(new Rule { Tag = "R4" }));
        }

        [Fact]
        public void IconLegendShowsThePictureAndCaptionOfTheSelectedModel()
        {
            string repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Here()), "../.."));
            // The program reads icons from its fixed install folder. The image width of 1 asserted
            // below is expected to come from this copied file.
            File.Copy(Path.Combine(repo, "Icons/local pump/comm.PNG"), @"C:\DetectorThinClient\Icons\local pump\comm.PNG", true);
            string s = TestHost.NewServer();
            Program p = WithModels(s, "('I1',1,0,0),('I2',1,4,6)");
            string caption = null;
            System.Drawing.Image image = null;
            using (frmMap map = new frmMap(p))
            {
                map.Show();
                ListView lv = (ListView)Field(map, "lvModels");
                // Index 1 is I2, with ModelAlarmStatus 4 and SiteType 6, whose caption is asserted
                // below.
                lv.Items[1].Selected = true;
                // If btnIconInfo_Click shows IconInfo modally, Invoke only returns once that form
                // closes. The WinForms timer ticks inside its message loop, so it can read the
                // label and picture and close the form.
                Timer timer = new Timer { Interval = 200 };
                timer.Tick += (o, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                        if (f is IconInfo) { caption = ((Label)Field(f, "label1")).Text; image = ((PictureBox)Field(f, "pictureBox1")).Image; f.Close(); break; }
                };
                timer.Start();
                map.GetType().GetMethod("btnIconInfo_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(map, new object[] { null, EventArgs.Empty });
                timer.Stop();
            }
            Assert.Equal("Local Pump - Communication Problem", caption);
            Assert.Equal(1, image.Width);
        }
    }
}
