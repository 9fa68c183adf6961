using System;
using System.Data;
using System.Xml;
using DetectorThinClient;
using Xunit;

namespace DetectorThinClient.Tests
{
    public class SqlServerTests
    {
        [Fact]
        public void LoginSucceedsOnlyWithTheRightPassword()
        {
            string server = TestHost.NewServer();
            Program p = TestHost.NewProgram();
            p.myDBManager.SetDBManagerConnParams(server, "MindsetDetectorSystem", "sa", "pw");
            p.myDBManager.DBNames[0] = "MindsetDetectorSystem";

            Assert.True(p.myDBManager.LoginOpenDBConn(0, "Login", "sa", "pw"));
            Assert.False(p.myDBManager.LoginOpenDBConn(0, "Login", "sa", "wrong"));
            p.myDBManager.ServerName = "nosuchserver";
            Assert.False(p.myDBManager.LoginOpenDBConn(0, "Login", "sa", "pw"));
        }

        [Fact]
        public void UpdateModelsStatusListsTheRunningModels()
        {
            string server = TestHost.NewServer();
            TestHost.Exec(server, "MindsetDetectorSystem", "insert into ModelsList (ModelName, ModelStatus, Domain, GIS_Lat, LastProcessedTimeStamp, ModelAlarmStatus) values " +
                "('M1', 1, 'North', 32.5, '2026-12-01 10:20:00', 2), ('M2', 2, 'North', null, null, null), ('Off', 0, 'North', null, null, null)");
            Program p = TestHost.LoggedIn(server);

            p.mySQLManager.UpdateModelsStatus();

            Assert.True(p.DBIsOpen);
            Assert.Equal(3, p.myDataRepository.Models.Length);
            Assert.Equal("M1", p.myDataRepository.Models[0].Name);
            Assert.Equal(32.5f, p.myDataRepository.Models[0].GIS_Lat);
            Assert.Equal("2", p.myDataRepository.Models[0].AlarmStatus);
            Assert.Equal(new DateTime(2026, 12, 1, 10, 20, 0), p.myDataRepository.Models[0].LastRecordTimeStamp);
            Assert.Equal("M2", p.myDataRepository.Models[1].Name);
            Assert.Equal(2, p.myDataRepository.Models[1].Status);
            Assert.Null(p.myDataRepository.Models[2].Name);
            Assert.Equal(new DateTime(2026, 12, 1, 10, 20, 0), p.LastRecordScannedTimeStamp);

            TestHost.Exec(server, "MindsetDetectorSystem", "insert into ModelsList (ModelName, ModelStatus) values ('M3', 1)");
            p.mySQLManager.UpdateModelsStatus();
            Assert.Equal("M3", p.myDataRepository.Models[2].Name);
        }

        [Fact]
        public void TheStandInRunsTheTSqlFormsOfTheProgram()
        {
            string server = TestHost.NewServer("M1");
            TestHost.Exec(server, "M1", "insert into ModelVersions (TimeStamp, ModelXML) values ('2026-01-01 00:00:00', '<DralaLiaModel/>'), " +
                "('2026-02-01 00:00:00', '<DralaLiaModel><Header><InputDataFile>f</InputDataFile></Header><Variables><Variable><No>1</No><Name>Flow</Name><SemanticName>Inflow</SemanticName></Variable></Variables></DralaLiaModel>')");
            TestHost.Exec(server, "M1", "insert into ModelData (TimeStamp, LastProcessTime) values ('2026-03-02 10:00:00', '2026-03-02 10:10:00'), " +
                "('2026-03-02 11:00:00', '2026-03-02 12:30:00'), ('2026-03-08 11:00:00', '2026-03-08 11:01:00')");
            Program p = TestHost.LoggedIn(server);
            p.myDataRepository.Models[0].Name = "M1";

            // TOP 1 ... with(nolock) order by Id desc: the newest model version.
            Assert.Equal("Inflow", p.myDataRepository.getVarScemanticName(0, "Flow"));

            // DateDiff(n, ...) and the date literals written as yyyy/MM/dd (with the stray space).
            DateTime from = new DateTime(2026, 3, 1), to = new DateTime(2026, 3, 3);
            string sqlcmd = "select count(*) as NN from modeldata with(nolock) where DateDiff(n, TimeStamp, LastProcessTime) < 30 and timestamp >='" + from.ToString("yyyy/MM/dd 00:00:00") + "' and TimeStamp<' " + to.ToString("yyyy/MM/dd 00:00:00") + "'";
            DataTable dt = new DataTable();
            Assert.True(p.myDBManager.GetDataTable(sqlcmd, ref dt, "M1"));
            Assert.Equal(1, dt.Rows[0]["NN"]);

            // DatePart with a unit name, and the value types by declared column type.
            dt = new DataTable();
            Assert.True(p.myDBManager.GetDataTable("select DatePart(ww,TimeStamp) as WeekNumber, count(*) as NN, max(TimeStamp) as Last from ModelData WITH(NOLOCK) group by DatePart(ww,TimeStamp) order by DatePart(ww, TimeStamp)", ref dt, "M1"));
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(10, dt.Rows[0]["WeekNumber"]);
            Assert.Equal(2, dt.Rows[0]["NN"]);
            Assert.Equal(new DateTime(2026, 3, 8, 11, 0, 0), dt.Rows[1]["Last"]);

            Assert.True(p.myDBManager.DBExists("M1"));
            Assert.False(p.myDBManager.DBExists("M9"));
        }
    }
}
