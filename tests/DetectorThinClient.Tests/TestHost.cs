using System;
using System.Diagnostics;
using System.IO;
using Mono.Data.Sqlite;
using System.Windows.Forms;
using DetectorThinClient;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DetectorThinClient.Tests
{
    // Builds a Program as Continue() does, without the windows, and closes the message boxes the code shows.
    static class TestHost
    {
        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dtc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static Program NewProgram()
        {
            Program p = new Program();
            p.myLogManager = new LogManager(NewDir() + "/", false);
            p.myDBManager = new DBManager(p);
            p.mySQLManager = new SQLManager(p);
            p.myDataRepository = new DataRepository(p);
            p.myGenerslLib = new GeneralLib(p);
            return p;
        }

        static readonly string Servers = NewDir();

        static string RepoDir([System.Runtime.CompilerServices.CallerFilePath] string here = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "../.."));
        }

        // A stand-in server (folder) with the login sa / pw and the given model databases; returns its name.
        public static string NewServer(params string[] models)
        {
            Environment.SetEnvironmentVariable("DTC_SQLSERVER", Servers);
            string name = "srv" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Process proc = Process.Start(new ProcessStartInfo("bash", "\"" + RepoDir() + "/stubs/SqlServer/new-server\" " + Servers + " " + name + " sa pw " + string.Join(" ", models)) { UseShellExecute = false });
            proc.WaitForExit();
            return name;
        }

        // A Program logged in to the server as the login form leaves it.
        public static Program LoggedIn(string server)
        {
            Program p = NewProgram();
            p.myDBManager.SetDBManagerConnParams(server, "MindsetDetectorSystem", "sa", "pw");
            p.ServerName = server;
            return p;
        }

        // Writes test data straight into a database file of the server.
        public static void Exec(string server, string db, string sql)
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(Servers, server, db + ".db")))
            {
                c.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, c))
                    cmd.ExecuteNonQuery();
            }
        }

        // Returns how many dialogs it answered.
        public static int DismissingDialogs(Action action, DialogResult answer = DialogResult.Cancel)
        {
            int answered = 0;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Modal) { answered++; if (answer == DialogResult.OK) f.AcceptButton.PerformClick(); else f.Close(); break; }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return answered;
        }
    }
}
