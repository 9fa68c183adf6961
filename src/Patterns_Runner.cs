/*
 * Slides a window the length of Pattern across Data and, at each processable timestamp, has the
 * owner's shared statistics object compute and record that window. It then runs the solver chosen
 * by the pattern tag and stores the solver's result and detection flag at that start index. The
 * statistics object belongs to owner and is reused for every window, so each window's steps must
 * run in order. Indexes that are filtered out or stepped over keep 0 and false.
 */
using System;

namespace DetectorThinClient
{
    public class Patterns_Runner
    {

        PatternsManager owner;
        double[] Pattern;
        double[] Data;
        double[] MovingWindow;
        double Trigger;
        int size;
        string TargetDatabase;
        public double[] PatternResults;
        public bool[] PatternDetect;
        public DateTime[] Dates;

        PatternsDataFilterManager myPatternsDataFilterManager;

        Pattern_A_Solver pattern_A_Solver;
        Pattern_B_Solver pattern_B_Solver;
        public Patterns_Runner(PatternsManager obj,double[] pattern, double[] data, DateTime[] dates,double trigger,string targetDatabase)
        {
            try
            {
                owner = obj;
                Pattern = pattern;
                Data = data;
                Dates = dates;
                Trigger = trigger;
                // Counts the window start positions. Example: 100 data points and a 10-value
                // pattern give 89 starts, so the last window covers indexes 88 to 97. When Data is
                // not longer than Pattern, the size is zero or negative, and calcFit then fails or
                // does no work.
                size = Data.Length - Pattern.Length - 1;
                TargetDatabase = targetDatabase;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Returns 0 when the index is out of range or calcFit has not allocated the arrays yet.
        /// </summary>
        public double GetPatternRusult(int index)
        {
            try
            {
                return PatternResults[index];
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        public bool GetPatternClass(int index)
        {
            try
            {
                return PatternDetect[index];
            }
                catch(Exception ex)
            {
                return false;
            }
        }





        /// <summary>
        /// Returns false on any exception, including the negative-size allocation. Results filled
        /// before the failure stay in the arrays.
        /// </summary>
        public bool calcFit(string patternTag)
        {
            int i = 0;
            try
            {
                 // Allocated fresh on every call, so earlier results are discarded.
                 PatternResults = new double[size];
                 PatternDetect = new bool[size];
                 MovingWindow = new double[Pattern.Length];
                myPatternsDataFilterManager = new PatternsDataFilterManager(owner);
                while (i < size)
                {
                    // Pumps the Windows Forms message queue and pauses 10 ms on every step, so a
                    // run takes at least 10 ms per visited index.
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(10);

                    if (myPatternsDataFilterManager.IsDateProcessable(Dates[i], TargetDatabase,owner.DataFilteringOption) == true)
                    {
                        // The window must be copied before the statistics are computed, and the
                        // statistics must exist before they are recorded and before either solver
                        // reads them.
                        copyMovingWindow(i);
                        owner.myCalcPatternWindowStatistics.setData(MovingWindow);
                        owner.myCalcPatternWindowStatistics.calcWindowStatistics(Data[i]);
                        owner.myCalcPatternWindowStatistics.RecordResultsToFile(Dates[i], Data[i]);
                        owner.myCalcPatternWindowStatistics.RecordResultsToMemory(Dates[i], Data[i]);

                        // Any other tag still computes and records the statistics, but leaves the
                        // result and detection at 0 and false.
                        if (patternTag.Equals("POSITIVE_SPIKE"))
                        {
                            pattern_A_Solver = new Pattern_A_Solver(owner.myCalcPatternWindowStatistics);

                            PatternResults[i] = pattern_A_Solver.GetResult();
                            PatternDetect[i] = pattern_A_Solver.GetDetect();
                        }
                        if (patternTag.Equals("NEGATIVE_SPIKE"))
                        {
                            pattern_B_Solver = new Pattern_B_Solver(owner.myCalcPatternWindowStatistics);

                            PatternResults[i] = pattern_B_Solver.GetResult();
                            PatternDetect[i] = pattern_B_Solver.GetDetect();
                        }
                    }

                    owner.CurrentRunningJob = "Processing timestamp :" + Dates[i].ToString("yyyy/MM/dd HH:mm:ss");
                    // Minutes_Per_Step must be positive for the loop to advance. Example: with a
                    // step of 5, only indexes 0, 5, 10 and so on are processed.
                    i += owner.Minutes_Per_Step;
                }

                return true;
            }
            catch(Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Copies Data[i] through Data[i+Pattern.Length-1]. The last loop pass, where j equals the
        /// window length, is skipped by the bounds check, so Data[i+Pattern.Length] is never read.
        /// </summary>
        private void copyMovingWindow(int i)
        {
            int j = 0;
            try
            {
                for (int ii = i; ii <= i + Pattern.Length; ii++,j++)
                {
                    if (j < MovingWindow.Length)
                      MovingWindow[j] = Data[ii];

                }
            }
            catch(Exception ex)
            {

            }
        }
    }
}
