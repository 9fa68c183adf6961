/*
 * Builds a single ratio from the first entry of the window statistics, W_Std divided by W_Sample.
 * The constructor runs it immediately, and the getters then return the stored values. Errors are
 * kept in lastError rather than thrown, and in that case result keeps its default of 0.
 */
using System;

namespace DetectorThinClient
{
    class Pattern_B_Solver
    {
        double result;
        string lastError;
        double trigger;
        bool PatternDetected;
        CalcPatternWindowStatistics myCalcPatternWindowStatistics;
        string remarks = "";

        public Pattern_B_Solver(CalcPatternWindowStatistics obj)
        {
            try
            {

                myCalcPatternWindowStatistics = obj;
                doSolve();
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
            }
        }

        /// <summary>
        /// Reads only index 0 of myPatternWindowStatistics, so the statistics object must already
        /// hold at least one computed window.
        /// </summary>
        void doSolve()
        {
            try
            {

                // A zero W_Sample is replaced by 0.0001 to avoid dividing by zero, which scales
                // the result up strongly. Example: W_Std 0.5 gives 5000. A negative W_Sample still
                // divides normally and flips the sign of the result.
                if (myCalcPatternWindowStatistics.myPatternWindowStatistics[0].W_Sample != 0)
                    result = myCalcPatternWindowStatistics.myPatternWindowStatistics[0].W_Std/ myCalcPatternWindowStatistics.myPatternWindowStatistics[0].W_Sample;
                else
                    result = myCalcPatternWindowStatistics.myPatternWindowStatistics[0].W_Std/ 0.0001;

        
                
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
            }

        }


        public string GetError()
        {
            return lastError;
        }

        public string GetRemarks()
        {
            return remarks;
        }

        public double GetResult()
        {
            try
            {
                return result;
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                return double.NaN;
            }
        }

        public bool GetDetect()
        {
            try
            {
                return PatternDetected;
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                return false;
            }
        }
    }
}
