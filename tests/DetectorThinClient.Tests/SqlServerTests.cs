/*
 * Checks the SQL login and the model status refresh against a new server made by TestHost. One
 * test tries a right password, a wrong one and an unknown server, then starts a real Program with
 * no saved login and counts the login dialogs. The other fills ModelsList and calls
 * UpdateModelsStatus repeatedly to see which models take which slots of the repository's array.
 */
using System;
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
            // The database name goes in slot 0, the index the login calls below pass.
            p.myDBManager.DBNames[0] = "MindsetDetectorSystem";

            Assert.True(p.myDBManager.LoginOpenDBConn(0, "Login", "sa", "pw"));
            Assert.False(p.myDBManager.LoginOpenDBConn(0, "Login", "sa", "wrong"));
            // An unknown server name makes the same good login fail.
            p.myDBManager.ServerName = "nosuchserver";
            Assert.False(p.myDBManager.LoginOpenDBConn(0, "Login", "sa", "pw"));

            // Started with no saved login, a login form closed by its close box is not shown again.
            string cwd = Environment.CurrentDirectory;
            // An empty working directory means no saved login is found; the dismisser must close
            // exactly one modal login form before RunMe returns.
            Environment.CurrentDirectory = TestHost.NewDir();
            try { Assert.Equal(1, TestHost.DismissingDialogs(() => new Program().RunMe())); }
            finally { Environment.CurrentDirectory = cwd; }
        }

        [Fact]
        public void UpdateModelsStatusListsTheRunningModels()
        {
            string server = TestHost.NewServer();
            // M1 is running with every field set, M2 has status 2 and nulls, and Off has status 0.
            TestHost.Exec(server, "MindsetDetectorSystem", "insert into ModelsList (ModelName, ModelStatus, Domain, GIS_Lat, LastProcessedTimeStamp, ModelAlarmStatus) values " +
                "('M1', 1, 'North', 32.5, '2026-12-01 10:20:00', 2), ('M2', 2, 'North', null, null, null), ('Off', 0, 'North', null, null, null)");
            Program p = TestHost.LoggedIn(server);

            p.mySQLManager.UpdateModelsStatus();

            Assert.True(p.DBIsOpen);
            // The array has three slots, but the stopped Off model fills none, so slot 2 has no
            // name.
            Assert.Equal(3, p.myDataRepository.Models.Length);
            Assert.Equal("M1", p.myDataRepository.Models[0].Name);
            Assert.Equal(32.5f, p.myDataRepository.Models[0].GIS_Lat);
            Assert.Equal("2", p.myDataRepository.Models[0].AlarmStatus);
            Assert.Equal(new DateTime(2026, 12, 1, 10, 20, 0), p.myDataRepository.Models[0].LastRecordTimeStamp);
            Assert.Equal("M2", p.myDataRepository.Models[1].Name);
            Assert.Equal(2, p.myDataRepository.Models[1].Status);
            Assert.Null(p.myDataRepository.Models[2].Name);
            // LastRecordScannedTimeStamp takes M1's timestamp, the only one set.
            Assert.Equal(new DateTime(2026, 12, 1, 10, 20, 0), p.LastRecordScannedTimeStamp);

            // A model started later takes the free slot 2 on the next refresh.
            TestHost.Exec(server, "MindsetDetectorSystem", "insert into ModelsList (ModelName, ModelStatus) values ('M3', 1)");
            p.mySQLManager.UpdateModelsStatus();
            Assert.Equal("M3", p.myDataRepository.Models[2].Name);

            // Models that stop leave M3 at its index for the next refresh.
            TestHost.Exec(server, "MindsetDetectorSystem", "update ModelsList set ModelStatus = 0 where ModelName in ('M1','M2')");
            p.mySQLManager.UpdateModelsStatus();
            TestHost.Exec(server, "MindsetDetectorSystem", "update ModelsList set ModelStatus = 2 where ModelName = 'M3'");
            p.mySQLManager.UpdateModelsStatus();
            Assert.Equal(2, p.myDataRepository.Models[2].Status);
        }
    }
}
