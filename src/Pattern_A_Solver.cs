/*
 * Reads the window statistics that are already computed and turns the first entry's
 * W_HighPointNormal into a result and a detection flag. The constructor runs the solve at once, so
 * the getters are meaningful as soon as the object exists. Each instance is used for one window.
 */
using System;

namespace DetectorThinClient
{
    public class Pattern_A_Solver
    {

        double result;
        string lastError;
        double trigger;
        bool PatternDetected;
        CalcPatternWindowStatistics myCalcPatternWindowStatistics;
        string remarks = "";

        public Pattern_A_Solver(CalcPatternWindowStatistics obj)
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
        /// Detection requires W_HighPointNormal strictly above 5, and result always carries the raw
        /// value. If the statistics list is null or empty, the exception is stored in lastError,
        /// result stays 0 and detection stays false.
        /// </summary>
        void doSolve()
        {
            try
            {
                if (myCalcPatternWindowStatistics.myPatternWindowStatistics[0].W_HighPointNormal > 5)
                {
                    PatternDetected = true;
                }


                result = myCalcPatternWindowStatistics.myPatternWindowStatistics[0].W_HighPointNormal;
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
