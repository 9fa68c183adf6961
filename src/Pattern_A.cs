/*
 * Computes the population standard deviation of a data series and flags the pattern when that
 * deviation is above the trigger and the mean is above the median. Callers construct it with a
 * pattern and trigger, pass the series with setData, run fitPattern, and then read the outcome
 * through the getters. validationCheck runs first and can stop the fit, leaving its reason in
 * remarks. Exceptions are caught in every method that has a try block, and their message is kept
 * in lastError instead of being thrown.
 */
using System;

namespace DetectorThinClient
{
    public class Pattern_A
    {

        /// <summary>
        /// fitPattern sorts this same array in place, so after a fit the caller's array is in
        /// ascending order.
        /// </summary>
        double[] data;
        double[] sorteddata;
        double[] pattern;
        /// <summary>
        /// Set only by fitPattern, and only after validation passes; a fit that fails validation
        /// leaves the previous value here.
        /// </summary>
        double result;
        string lastError;
        double trigger;
        bool PatternDetected;
        double areaAboveBelow;
        string remarks = "";
        
        public Pattern_A(double[] _pattern, double _trigger)
        {
            try
            {

                pattern = _pattern;
                trigger = _trigger;
            }
            catch (Exception ex)
			{
                 lastError = ex.Message;
			}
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

        public string GetError()
        {
            return lastError;
        }

        public string GetRemarks()
        {
            return remarks;
        }

        public bool GetDetect()
        {
            return PatternDetected;
        }

        public double GetAreaAboveBelow()
        {
            return areaAboveBelow;
        }
        public void setData(double [] _data)
        {
            try
            {
                data = _data;
            }
            catch (Exception ex)
            {
                lastError = ex.Message;

            }
        }

        public void setTrigger(double _trigger)
        {
            try
            {
                trigger = _trigger;
            }
            catch (Exception ex)
            {
                lastError = ex.Message;

            }
        }


         /// <summary>
         /// Rejects a series whose values are all equal or that contains any zero. count is the
         /// length of the current run of equal neighbouring pairs, so a run covering the whole
         /// array reaches Length-1. Example: {3,3,3} gives count 2, and 2 &gt;= 2 rejects it. A
         /// single value or an empty array also fails, because 0 &gt;= 0 and 0 &gt;= -1 both hold.
         /// </summary>
         bool validationCheck()
        {
            bool ret=true;

            int count = 0;
            int maxRepeatedNumbers = 0;
            try
            {

                for(int i=1;i< data.Length;i++)
                {
                    if (data[i - 1] == data[i])
                    {
                        count++;
                        if (count > maxRepeatedNumbers)
                            maxRepeatedNumbers = count;
                    }
                    else
                        count = 0;
                }

                if(maxRepeatedNumbers >= data.Length-1)
                {
                    remarks = "Too much fixed record.";
                    return false;
                }


                // A zero anywhere rejects the whole series, even when the values vary.
                for(int i=0;i< data.Length;i++)
                {
                    if (data[i] == 0)
                    {
                        remarks = "Zero values no valid in positive spike";
                        return false;
                    }

                }

                return ret;

            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns the summed distance of each value below the maximum, divided by the summed
        /// distance above the minimum. Example: {1,2,5} gives High 5 and Low 1, sumHigh 4+3+0=7 and
        /// sumLow 0+1+4=5, so the result is 1.4.
        /// </summary>
        double checkArea()
        {

            double Low = double.MaxValue;
            double High = double.MinValue;
            double sumHigh=0, sumLow=0;
            try
            {

                for(int i=0;i< data.Length;i++)
                {
                    if (data[i] > High)
                        High = data[i];
                    if (data[i] < Low)
                        Low = data[i];
                }


                for(int i=0;i< data.Length;i++)
                {
                    sumHigh += High -data[i];
                    sumLow += data[i]-Low;
                }

                // sumLow is zero when all values are equal or the array is empty, and 0 is
                // returned instead of dividing.
                if(sumLow>0)
                return sumHigh / sumLow;

                return 0;

            }
            catch (Exception ex)
            {
                lastError = ex.Message;

                return 0;
            }
        }

        /// <summary>
        /// Example: {1,2,6} has mean 3 and squared deviations 4+1+9=14, so std is sqrt(14/3), about
        /// 2.16. The sorted median is 2, and since 3 &gt; 2 the pattern is detected when the
        /// trigger is below 2.16.
        /// </summary>
        public void fitPattern()
        {
            double sum = 0;
            double mean = 0;
            double ssqu = 0;
            double std = 0;

            int index = 0;
            double median = 0;
            try
            {
                // Cleared before validation, so a rejected series always reads as not detected.
                PatternDetected = false;

                if (!validationCheck())
                    return;
                for (int i = 0; i < data.Length; i++)
                {

                    sum += data[i];


                }

                mean = sum / data.Length;

                sum = 0;

                for (int i = 0; i < data.Length; i++)
                {

                    sum += (data[i] - mean) * (data[i] - mean);


                }

                
                
                ssqu = sum;

                // Divides by N, not N-1, so this is the population deviation.
                std= Math.Sqrt( ssqu / (data.Length));

                if(std >0)
                 result = std;
                else
				{
                    result = 0;
				}


                // This is the same array as data, not a copy.
                sorteddata = data;

                Array.Sort(sorteddata);


                // For an even length this picks the upper of the two middle values; a length of 4
                // gives index 2.
                index = sorteddata.Length/2;

                    median = sorteddata[index];


                if (result > trigger && mean > median)
                {
                    PatternDetected = true;
                }


            }
            catch (Exception ex)
            {

                lastError = ex.Message;
            }

        }


    }
}
