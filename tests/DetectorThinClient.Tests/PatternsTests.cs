/*
 * Exercises the pattern catalogue, the saving of pattern samples, CSV export and import, spike and
 * DTW scans, performance scoring and the statistical solvers. Setup builds a throwaway server
 * through TestHost, seeds model data and one pattern row, and returns a logged-in Program that
 * most tests wrap in a PatternsManager. Scan is shared by several tests: it saves the pattern
 * samples, sets a trigger and an event, then runs a fit session whose results those tests inspect.
 * Scalar reads outcomes straight from the SQLite files. The last tests call the SM_ classes
 * directly with synthetic arrays.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using DetectorThinClient;
using Xunit;

namespace DetectorThinClient.Tests
{
    public class PatternsTests
    {
        /// <summary>
        /// Midnight of the test day; the seeded ModelData timestamps are minute offsets from it.
        /// </summary>
        static readonly DateTime Day = new DateTime(2024, 1, 1);

        // A server whose model M1 has 1-minute Flow (column V1) 11:00..12:30 at 10 with a spike of 30 at 11:40,
        // and a pattern row 11:20..11:49 (POSITIVE_SPIKE, M1, Flow).
        static Program Setup(out string server)
        {
            // Each later Exec call names the database it targets, such as a model name or
            // EDSPatterns.
            server = TestHost.NewServer("M1", "M2");
            TestHost.Exec(server, "M1", Data);
            // 11:20 through 11:49 inclusive is 30 one-minute samples, which is the sample count
            // later tests expect in the pattern table.
            TestHost.Exec(server, "EDSPatterns", "INSERT INTO PatternsList(Id,PatternTag,Description,ModelName,Measurement,Status,Type,StartTimeStamp,EndTimeStamp) " +
                "VALUES (1,'POSITIVE_SPIKE','spike','M1','Flow',0,0,'2024-01-01 11:20:00','2024-01-01 11:49:00')");
            Program p = TestHost.LoggedIn(server);
            // Overrides the first in-memory model so the pattern's Measurement "Flow" resolves to
            // column V1 of M1.
            p.myDataRepository.Models[0].Name = "M1";
            p.myDataRepository.Models[0].Variables = new[] { new Definitions.Variable { Name = "V1", SemanticName = "Flow" } };
            return p;
        }

        /// <summary>
        /// n runs from 660 to 750, so there are 91 rows from 11:00 to 12:30. n=700 (11:40) holds
        /// 30. Other rows are 10 plus 0.1 times n%3: for example 660 gives 10.0 and 661 gives 10.1.
        /// </summary>
        const string Data = "ALTER TABLE ModelData ADD COLUMN V1 float; WITH RECURSIVE t(n) AS (SELECT 660 UNION ALL SELECT n+1 FROM t WHERE n<750) " +
            "INSERT INTO ModelData(TimeStamp,V1) SELECT strftime('%Y-%m-%d %H:%M:%S','2024-01-01','+'||n||' minutes'), CASE WHEN n=700 THEN 30 ELSE 10+(n%3)*0.1 END FROM t;";

        static object Scalar(string server, string db, string sql)
        {
            // The database file is DTC_SQLSERVER/server/db.db, the same layout the code under test
            // is expected to write to.
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(Environment.GetEnvironmentVariable("DTC_SQLSERVER"), server, db + ".db")))
            {
                c.Open();
                // ExecuteScalar returns the first column of the first row. SQLite count(*) comes
                // back as a long, so callers compare with 30L and 1L.
                using (SqliteCommand cmd = new SqliteCommand(sql, c)) return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void CatalogueAddsUpdatesAndRemovesPatterns()
        {
            string server;
            PatternsManager pm = new PatternsManager(Setup(out server));
            // Later assertions still read "spike" for the first entry, so the edits made to a must
            // reach only the added row.
            Definitions.Pattern a = pm.PatternsList[0];
            a.Description = "second"; a.PatternTag = "NEGATIVE_SPIKE"; a.Properties = "x=1";
            Assert.True(pm.AddPattern(a));
            Assert.Equal(new[] { "spike", "second" }, pm.PatternsList.Select(x => x.Description));
            Definitions.Pattern b = pm.PatternsList[1];
            b.Description = "renamed"; b.EventEndTimeStamp = Day.AddHours(12);
            Assert.True(pm.UpdatePattern(b));
            Assert.Equal("renamed", pm.PatternsList[pm.GetPatternIndexById(b.PatternId)].Description);
            Assert.Equal(Day.AddHours(12), pm.PatternsList[1].EventEndTimeStamp);
            // The first pattern was stored without Properties.
            Assert.True(pm.UpdatePattern(pm.PatternsList[0]));
            // RemovePattern takes the id as text. Afterwards only the added pattern remains, and a
            // missing id looks up as -1.
            Assert.True(pm.RemovePattern("1"));
            Assert.Single(pm.PatternsList);
            Assert.Equal(-1, pm.GetPatternIndexById(1));
        }

        [Fact]
        public void SavePatternToDBCapturesTheModelSamples()
        {
            // From a fresh login, with M1 (column V1) and M2 (column V2) both naming a variable Flow: a pattern of M2 takes M2's dip and limits.
            string server;
            Setup(out server);
            // M2 gets the same series in column V2, but with a dip to 3 at 11:40 instead of the
            // spike.
            TestHost.Exec(server, "M2", Data.Replace("V1", "V2").Replace("THEN 30", "THEN 3"));
            TestHost.Exec(server, "MindsetDetectorSystem", "insert into ModelsList (ModelName, ModelStatus) values ('M1', 1), ('M2', 1)");
            // Each model version names its column V1 or V2 under SemanticName Flow, with ValidHigh
            // 100 or 200, so the saved limits show which model was used.
            foreach (string m in new[] { "1", "2" })
                TestHost.Exec(server, "M" + m, "insert into ModelVersions (ModelXML) values ('<DralaLiaModel><Header><InputDataFile>x</InputDataFile></Header><Variables><Variable><No>1</No><Name>V" + m +
                    "</Name><SemanticName>Flow</SemanticName><ValidHigh>" + m + "00</ValidHigh></Variable></Variables></DralaLiaModel>')");
            TestHost.Exec(server, "EDSPatterns", "UPDATE PatternsList SET ModelName = 'M2'");
            Program p = TestHost.LoggedIn(server);
            p.mySQLManager.UpdateModelsStatus();
            PatternsManager pm = new PatternsManager(p);
            Assert.True(pm.SavePatternToDB(1));
            // The 30 rows match the 11:20..11:49 span. A minimum of 3.0 and a ValidHigh of 200
            // prove that M2's column and limits were used and M1's were not.
            Assert.Equal(30L, Scalar(server, "EDSPatterns", "select count(*) from P_00001"));
            Assert.Equal(3.0, Scalar(server, "EDSPatterns", "select min(TheVal) from P_00001"));
            Assert.Equal(200, pm.PatternsList[0].ValidHigh);
            // An unknown id fails and leaves its reason in LastSavePatternResults.
            Assert.False(pm.SavePatternToDB(9));
            Assert.Equal("Pattern Id is unknown", pm.LastSavePatternResults);
        }

        [Fact]
        public void PatternCsvExportsAndImports()
        {
            string server;
            PatternsManager pm = new PatternsManager(Setup(out server));
            pm.SavePatternToDB(1);
            string file = Path.Combine(TestHost.NewDir(), "p.csv");
            Assert.True(pm.SavePattern2CSV(1, file));
            string[] lines = File.ReadAllLines(file);
            // A header plus 30 samples. lines[21] is the 21st sample: 11:20 plus 20 minutes gives
            // the 11:40 spike.
            Assert.Equal(31, lines.Length);
            Assert.Equal("TimeStamp,TheVal", lines[0]);
            Assert.Equal("2024/01/01 11:40:00,30.000", lines[21]);
            // Imports the file as pattern 2 and exports it again; the byte-for-line equality
            // proves the round trip keeps timestamps and three-decimal values.
            Assert.True(pm.ImportFromFile(2, file));
            string again = file + "2";
            Assert.True(pm.SavePattern2CSV(2, again));
            Assert.Equal(lines, File.ReadAllLines(again));
        }

        // The spike scan of two days (the second, with only a NULL reading, fails to load and is skipped) with a 30-sample pattern:
        // windows holding the spike score about sqrt(29) > 5.
        static PatternsManager Scan(Program p, string server)
        {
            PatternsManager pm = new PatternsManager(p);
            pm.SavePatternToDB(1);
            // Detection threshold: a window scoring about 5.39 passes it.
            pm.PatternsList[0].TriggerValue = 5;
            // Makes the session write its detections to AutoRunResults.
            pm.UpdateDatabaseWithResults = true;
            // Event 7 overlaps the spike and shows up later as the run's RelatedEventId. The
            // second insert creates the next day with a single NULL reading.
            TestHost.Exec(server, "M1", "INSERT INTO ModelEvents(Id,EventStatus,PendingTimeStamp,CloseTimeStamp) VALUES (7,4,'2024-01-01 11:30:00','2024-01-01 11:50:00');" +
                "INSERT INTO ModelData(TimeStamp) VALUES ('2024-01-02 05:00:00')");
            pm.RunPatternFitSession(Day, Day.AddDays(1), 0, "M1");
            return pm;
        }

        [Fact]
        public void SpikeScanFindsTheSpikeAndRecordsTheRun()
        {
            string server;
            PatternsManager pm = Scan(Setup(out server), server);
            // There is one key because the second day is skipped. The key holds the model, the
            // date and the score, and sqrt(29) ≈ 5.385 prints as 5.3….
            string key = Assert.Single(pm.PatternSessionResults.Keys);
            Assert.StartsWith("M1 | 2024/01/01  |  5.3", key);
            Definitions.PatternTimeSeries[] day = pm.PatternSessionResults[key];
            // A 30-sample window starting at 11:11 ends at 11:40, and one starting at 11:40 begins
            // with the spike, so 30 windows detect.
            Assert.Equal(new DateTime(2024, 1, 1, 11, 11, 0), day.First(x => x.PatternDetect).TimeStamp);
            Assert.Equal(new DateTime(2024, 1, 1, 11, 40, 0), day.Last(x => x.PatternDetect).TimeStamp);
            Assert.True(pm.PatternAnalysisClass[key].SystemClass);
            Assert.Equal(1L, Scalar(server, "EDSPatterns", "select count(*) from AutoRunResults"));
            // The stored run starts at the first detecting window and ends 30 minutes later. It is
            // linked to event 7.
            Assert.Equal("2024-01-01 11:11:00|2024-01-01 11:41:00|M1|7", Scalar(server, "EDSPatterns",
                "select StartTimeStamp||'|'||EndTimeStamp||'|'||ModelName||'|'||RelatedEventId from AutoRunResults"));
            // Takes the newest file in the working directory whose name contains that literal path
            // text.
            string csv = Directory.GetFiles(".").Where(f => f.Contains("c:\\PatternResults\\Pattern_")).OrderBy(File.GetLastWriteTime).Last();
            Assert.Contains(File.ReadLines(csv), l => l.StartsWith("2024/01/01 11:11:00,10.") && l.EndsWith(",*"));
            // Properties are keyed by window start. The two leading fields precede the statistics;
            // the statistic at index 3 (field 5) is the window maximum, 30.
            string[] stats = pm.PatternWindowsProperties["2024/01/01 11:11:00"].Split(',');
            Assert.Equal("30.0000", stats[2 + 3]);
        }

        [Fact]
        public void FilteredScanVisitsOnlySamplesInsideTheTargetsEvents()
        {
            string server;
            Program p = Setup(out server);
            // The target model M2 gets the same data plus two events: event 1 (status 4,
            // 11:30..11:35) and event 2 (status 2, 11:11..11:20).
            TestHost.Exec(server, "M2", Data + "INSERT INTO ModelEvents(Id,EventStatus,PendingTimeStamp,CloseTimeStamp) VALUES " +
                "(1,4,'2024-01-01 11:30:00','2024-01-01 11:35:00'), (2,2,'2024-01-01 11:11:00','2024-01-01 11:20:00')");
            PatternsManager pm = new PatternsManager(p);
            pm.SavePatternToDB(1);
            pm.DataFilteringOption = (int)PatternsManager.pfp.ExcludeBP;
            pm.RunPatternFitSession(Day.AddHours(11), Day.AddMinutes(750), 0, "M2");
            Definitions.PatternTimeSeries[] day = Assert.Single(pm.PatternSessionResults.Values);
            // Only windows starting 11:30..11:35, inside the status-4 event, are detected. Windows
            // inside the status-2 event, which would hold the spike, are not.
            Assert.Equal(new[] { 30, 31, 32, 33, 34, 35 }, day.Where(x => x.PatternDetect).Select(x => x.TimeStamp.Minute));
            // One properties entry per visited window, six in all.
            Assert.Equal(6, pm.PatternWindowsProperties.Count);
        }

        [Fact]
        public void LabelsScoreAndClearTheResults()
        {
            string server;
            PatternsManager pm = Scan(Setup(out server), server);
            string key = pm.PatternAnalysisClass.Keys[0];
            // The system class is true and there is no user label yet, so the window counts as a
            // false positive; the class code 3 is asserted as-is.
            pm.CalcPerformence(5);
            Assert.Equal(new[] { 0, 0, 1, 0 }, new[] { pm.TP, pm.TN, pm.FP, pm.FN });
            Assert.Equal(3, pm.PatternAnalysisClass[key].Results);
            // After the user confirms the window, the same threshold counts it as a true positive.
            pm.SetUserClassification(key, true);
            pm.CalcPerformence(5);
            Assert.Equal(new[] { 1, 0, 0, 0, 1 }, new[] { pm.TP, pm.TN, pm.FP, pm.FN, pm.TotalCases });
            // Threshold 6 exceeds the 5.39 score, which changes the stored code to 4.
            pm.CalcPerformence(6);
            Assert.Equal(4, pm.PatternAnalysisClass[key].Results);
            // The 11:00..12:00 range covers the stored 11:11 run, so its AutoRunResults row is
            // deleted.
            Assert.True(pm.ClearOldResults("POSITIVE_SPIKE", "Flow", "M1", Day.AddHours(11), Day.AddHours(12)));
            Assert.Equal(0L, Scalar(server, "EDSPatterns", "select count(*) from AutoRunResults"));
        }

        [Fact]
        public void AutoRunParametersAndScanStatus()
        {
            string server;
            PatternsManager pm = new PatternsManager(Setup(out server));
            // Seeds a Step parameter and an M1 scan entry so that the update calls have rows to
            // change.
            TestHost.Exec(server, "EDSPatterns", "INSERT INTO Pattern_Auto_Parameters VALUES ('Step','x'); INSERT INTO ModelsScanList VALUES ('M1',0)");
            Assert.True(pm.UpdateParameter("Step", "15"));
            string v = "";
            // The value comes back through the ref argument.
            Assert.True(pm.ReadParameter("Step", ref v));
            Assert.Equal("15", v);
            Assert.True(pm.UpdateModelStatus("M1", 2));
            Assert.Equal("2", Scalar(server, "EDSPatterns", "select Status from ModelsScanList").ToString());
        }

        [Fact]
        public void OldManagerDtwScanMatchesThePatternWhereItWasTaken()
        {
            string server;
            Program p = Setup(out server);
            // The new manager saves the samples. TriggerValue is then set in the database so that
            // the old manager reads it when constructed.
            new PatternsManager(p).SavePatternToDB(1);
            TestHost.Exec(server, "EDSPatterns", "UPDATE PatternsList SET TriggerValue = 1.5");
            PatternsManager_old old = new PatternsManager_old(p);
            old.UpdateDatabaseWithResults = true;
            old.RunPatternFitSEssion(Day, Day, 0, "M1");
            Definitions.DTWTimeSeries[] day = Assert.Single(old.DTWSEssionResults.Values);
            // 91 samples minus 30 gives 61 window starts, 11:00 through 12:00.
            Assert.Equal(61, day.Length);
            Definitions.DTWTimeSeries best = day.OrderBy(x => x.DTWResult).First();
            Assert.Equal(new DateTime(2024, 1, 1, 11, 20, 0), best.TimeStamp);
            // The window at 11:20 is the one the pattern was cut from, so its distance is zero.
            Assert.Equal(0, best.DTWResult, 6);
            Assert.Equal("2024-01-01 11:17:00|2024-01-01 11:24:00|M1", Scalar(server, "EDSPatterns", "select group_concat(StartTimeStamp||'|'||EndTimeStamp||'|'||ModelName) from DTWRunResults"));
        }

        [Fact]
        public void PropertiesWindowShowsAStatisticsRow()
        {
            string server;
            PatternsManager pm = Scan(Setup(out server), server);
            string row = pm.PatternWindowsProperties["2024/01/01 11:11:00"];
            frmPatternWindowsProperties f = new frmPatternWindowsProperties();
            // Passes the row without its first two fields. Items then hold the timestamp first,
            // with the median at 3 and the maximum at 4.
            f.ShowProperties("2024/01/01 11:11:00", row.Substring(row.IndexOf(',', row.IndexOf(',') + 1) + 1));
            ListBox l = (ListBox)f.Controls.Find("lstProperties", true)[0];
            Assert.Equal("2024/01/01 11:11:00", l.Items[0]);
            Assert.Equal("Max_0................:30.0000", l.Items[4]);
            Assert.StartsWith("Median_0.............:10.", (string)l.Items[3]);
            f.Dispose();
        }

        // Scores of the runner's solvers on one window: a single spike h among n-1 zeros has z = sqrt(n-1), std = h*sqrt(n-1)/n.
        static Patterns_Runner Run(int n, string tag)
        {
            // This Program is not logged in, so no server is involved.
            PatternsManager pm = new PatternsManager(TestHost.NewProgram());
            pm.myCalcPatternWindowStatistics = new CalcPatternWindowStatistics(pm, "t", "db");
            // All samples are zero except index n-1, so the window starting at 0 ends on the
            // spike. Every window starting at n or later is all zeros.
            double[] data = new double[n + 12];
            data[n - 1] = 10;
            // A zero pattern of length n with one-minute timestamps.
            Patterns_Runner r = new Patterns_Runner(pm, new double[n], data, data.Select((x, i) => Day.AddMinutes(i)).ToArray(), 0, "db");
            Assert.True(r.calcFit(tag));
            return r;
        }

        [Fact]
        public void SolversScoreKnownWindows()
        {
            Patterns_Runner a10 = Run(10, "POSITIVE_SPIKE"), a30 = Run(30, "POSITIVE_SPIKE"), b10 = Run(10, "NEGATIVE_SPIKE");
            // For n=10, z = sqrt(9) = 3. That score is not classed as a match.
            Assert.Equal(3, a10.GetPatternRusult(0), 9);
            Assert.False(a10.GetPatternClass(0));
            // The window 10..19 holds no spike and scores 0.
            Assert.Equal(0, a10.GetPatternRusult(10));
            // For n=30, the window starting at 5 spans indexes 5..34, so it contains index 29 and
            // scores sqrt(29).
            Assert.Equal(Math.Sqrt(29), a30.GetPatternRusult(5), 9);
            Assert.True(a30.GetPatternClass(5));
            // The negative-spike solver's score for this window is asserted as 3/0.0001.
            Assert.Equal(3 / 0.0001, b10.GetPatternRusult(0), 6);
            Assert.False(b10.GetPatternClass(0));
        }

        [Fact]
        public void PairFindsTheLagAndPredictsTheTarget()
        {
            // Three days of minute samples.
            int n = 3 * 1440;
            Random rnd = new Random(1);
            DateTime[] t = new DateTime[n];
            double[] src = new double[n], tgt = new double[n];
            for (int i = 0; i < n; i++)
            {
                t[i] = Day.AddMinutes(i);
                // A seeded random walk around 50, so runs repeat exactly.
                src[i] = 50 + (i == 0 ? 0 : src[i - 1] - 50 + rnd.NextDouble() - 0.5);
                // The target is twice the source lagged 10 minutes, plus 3; the first 10 samples
                // reuse src[0].
                tgt[i] = 2 * src[Math.Max(0, i - 10)] + 3;
            }
            SM_Pair pair = new SM_Pair("A", "B", "Flow", -1e6, 1e6, 600, 1, new SM_Logger());
            Assert.True(pair.defineFlowRegimeNames(new[] { "R0" }).is_Success);
            Assert.True(pair.add_Data_Source(t, src, new int[n], new bool[n]).is_Success);
            Assert.True(pair.add_Data_Target(t, tgt, new int[n], new bool[n]).is_Success);
            Assert.True(pair.define_FlowTime_Estimation_Parameters(SM_Definitions.SM_Correlation_Type.Pearson, 120, 0, 30, 1, 60, t[0], t[n - 1], 2).is_Success);
            pair.perform_Fit();
            // The fit recovers the 10-minute lag built into the target.
            Assert.Equal(10, pair.Get_Fit_Results().Selected_Delay_Time_in_Minutes_by_Regime[0]);
            Assert.True(pair.train_Prediction_Model(SM_Definitions.SM_Pair_Prediction_Type.Linear_Model, t[0], t[n - 1], 100, 0.1, true).is_Success);
            SM_Pair.SM_Pair_Prediction_Result r = pair.predict_Value_at_Target(t[n - 1], 0.05, 0.95);
            Assert.True(r.prediction_computed);
            // The linear prediction must match the true last target when both are rounded to one
            // decimal.
            Assert.Equal(tgt[n - 1], r.Prediction_Value, 1);
            Assert.True(r.PredictionInterval_Low <= r.Prediction_Value && r.Prediction_Value <= r.PredictionInterval_High);
        }

        [Fact]
        public void DtwDistanceOfSmallSeries()
        {
            // compute_DTW is private, so it is reached through reflection.
            MethodInfo dtw = typeof(SM_Pattern_Matcher).GetMethod("compute_DTW", BindingFlags.NonPublic | BindingFlags.Instance);
            SM_Pattern_Matcher m = new SM_Pattern_Matcher(new SM_Logger());
            Func<double[], double[], double> d = (x, y) => (double)dtw.Invoke(m, new object[] { x, y, 0.1 });
            double[] zeros = new double[10];
            // A single spike of 10 costs 10 against zeros wherever it sits, and in either argument
            // order.
            foreach (int at in new[] { 0, 5, 9 })
            {
                double[] spike = new double[10];
                spike[at] = 10;
                Assert.Equal(10, d(spike, zeros));
                Assert.Equal(10, d(zeros, spike));
            }
            double[] s = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            Assert.Equal(0, d(s, s));
            // Repeating the first element is absorbed by the warping, so the distance stays 0.
            Assert.Equal(0, d(s, new double[] { 1, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }));
        }

        [Fact]
        public void CorrelationsOfKnownSeries()
        {
            double[] x = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, cube = x.Select(v => v * v * v).ToArray(), rev = x.Reverse().ToArray();
            bool[] all = Enumerable.Repeat(true, 10).ToArray();
            // Pearson is 1 for any increasing linear map.
            Assert.Equal(1, SM_Util.compute_Pearson(x, all, x.Select(v => 2 * v + 3).ToArray(), all).corr, 9);
            // Cubing breaks linearity for Pearson, while Spearman and Kendall see only the order
            // and stay at 1.
            Assert.True(SM_Util.compute_Pearson(x, all, cube, all).corr < 0.95);
            Assert.Equal(1, SM_Util.compute_Spearman(x, all, cube, all).corr, 9);
            Assert.Equal(-1, SM_Util.compute_Spearman(x, all, rev, all).corr, 9);
            // Kendall returns the correlation with the pair count; 10 points give 10·9/2 = 45
            // pairs.
            Assert.Equal((1.0, 45), SM_Util.compute_Kendall(x, all, cube, all));
            Assert.Equal((-1.0, 45), SM_Util.compute_Kendall(x, all, rev, all));
            // Masks index 3 in y so that the outlier 100 drops out.
            bool[] gap = all.Select((v, i) => i != 3).ToArray();
            double[] y = (double[])x.Clone();
            y[3] = 100;
            // 9 valid points give 36 pairs, and with the outlier gone the correlation is exactly
            // 1.
            Assert.Equal((1.0, 36), SM_Util.compute_Kendall(x, all, y, gap));
            Assert.Equal(9, SM_Util.compute_Pearson(x, all, y, gap).N);
            Assert.Equal(1, SM_Util.compute_Pearson(x, all, y, gap).corr, 9);
        }
    }
}
