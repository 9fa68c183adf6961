/*
 * Scores how closely each time window of a measured series matches a named reference pattern,
 * using dynamic time warping restricted to a band around the diagonal. Patterns are registered
 * with add_Pattern. compute_DTW_fit_for_TimeSeries_and_Pattern_async then bins and flattens the
 * pattern and the data through SM_Pair.SM_Pair_TimeSeries, scales each with normalize_vec, and
 * slides a window across the data. It stores one DTW distance per window start in
 * computed_results, where lower means closer and windows with missing bins score positive
 * infinity. The whole object, including the pattern library and the latest results, can be written
 * and read back with BinaryFormatter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;


namespace DetectorThinClient
{
    /// <summary>
    /// C# implementation of a DTW comparison.
    /// </summary>
    [Serializable()]
    public class SM_Pattern_Matcher
    {
        private SM_Logger logger;
        /// <summary>
        /// Null while a computation is running or after one fails; it is set only when the async
        /// method finishes without error.
        /// </summary>
        public DTW_returned_results computed_results;


        /// <summary>
        /// Pattern store keyed by name, read by the DTW computation and serialized with the object.
        /// </summary>
        private Dictionary<string, SM_Stored_Pattern> Pattern_Library =
            new Dictionary<string, SM_Stored_Pattern>();

        public SM_Pattern_Matcher(SM_Logger logger)
        {
            this.logger = logger;
        }

        [Serializable()]
        public class SM_Stored_Pattern
        {
            internal DateTime[] DateTimes;
            internal double[] Values;
            internal string Name;
            public SM_Stored_Pattern(string Name, DateTime[] DateTimes, double[] Values)
            {
                // Throwing here makes add_Pattern log the error and return false.
                if (DateTimes.Length != Values.Length)
                {
                    throw new Exception("DateTimes and Values in constructor SM_Stored_Pattern are not of same length");
                }
                // Arrays are kept by reference, so later changes by the caller show up in the
                // stored pattern.
                this.DateTimes = DateTimes;
                this.Values = Values;
                this.Name = Name;
            }
        }


        /// <summary>
        /// Add a pattern to Pattern_Library (internal Dictionary to store different patterns)
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="DateTimes"></param>
        /// <param name="Values"></param>
        /// <returns></returns>
        public bool add_Pattern(string Name, DateTime[] DateTimes, double[] Values)
        {
            try
            {
                SM_Stored_Pattern stored = new SM_Stored_Pattern(Name, DateTimes, Values);
                // A name already present makes Dictionary.Add throw; the existing pattern is kept
                // and false is returned.
                Pattern_Library.Add(Name, stored);
                return true;
            }
            catch (Exception e)
            {
                logger.Log("Error in add_Pattern: " + e.StackTrace + e.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return false;
            }
        }

        // DTW uses Dynamic Programming | inner loop for each entry within one Dynamic Program
        private int get_search_point(int i, int n, int m, double percent_match_shift, bool is_lower)
        {
            // Returns the inclusive column bound of the DTW band for row i: the row's relative
            // position i/n, widened by percent_match_shift, scaled to the m columns and clamped to
            // [0, m−1]. E.g. i=5, n=10, m=20 and shift 0.1 give lower (0.5−0.1)·20 = 8 and upper
            // (0.5+0.1)·20 = 12.
            int returned_value = 1;
            double c = i, e = n, f = m, dt;

            if (is_lower)
            {
                dt = (c / e - (percent_match_shift)) * f;
                returned_value = Math.Max(0, (int)(dt));
            }
            else
            {
                dt = (c / e + (percent_match_shift)) * f;
                returned_value = Math.Min(m - 1, (int)(dt));
            }

            return returned_value;
        }

        // DTW uses Dynamic Programming | outer loop dependencies for seed values
        // owing to an array with dependencies for start - refactoring into distinct methods was not feasible
        private double compute_DTW(double[] x, double[] y, double percent_match_shift = 0.1)
        {
            int x_len = x.Length;
            int y_len = y.Length;
            int m_ub;

            // The extra row and column form a boundary: cell (i+1, j+1) holds the best cost of
            // aligning x[0..i] with y[0..j], and only (0,0) starts at zero, so every path begins
            // there.
            double[,] d = new double[x_len + 1, y_len + 1];

            for (int i = 0; i <= x_len; i++)
            {
                for (int j = 0; j <= y_len; j++)
                {
                    d[i, j] = Double.PositiveInfinity;
                }
            }

            d[0, 0] = 0;

            double cost;
            double DTW_1, DTW_2, DTW_3;
            for (int i = 0; i < x_len; i++)
            {
                int m_lb = get_search_point(i, x_len, y_len, percent_match_shift, true);
                m_ub = get_search_point(i, x_len, y_len, percent_match_shift, false);
                // Cells outside the band are never written and stay infinite, so no warping path
                // can pass through them; if the band cuts every path to the corner, the result is
                // positive infinity.
                for (int j = m_lb; j <= m_ub; j++)
                {
                    // Each cell adds the absolute difference of the two samples to the cheapest of
                    // its three predecessors (up, left, diagonal); the "− 1 + 1" forms show the
                    // index shift into the padded table.
                    cost = Math.Abs(x[i] - y[j]);
                    DTW_1 = d[i - 1 + 1, j + 1];
                    DTW_2 = d[i + 1, j - 1 + 1];
                    DTW_3 = d[i - 1 + 1, j - 1 + 1];
                    d[i + 1, j + 1] = cost + Math.Min(DTW_1, Math.Min(DTW_2, DTW_3));
                }
            }
            return d[x_len, y_len];
        }

        // Z-normalization transform
        private double[] normalize_vec(double[] data, bool do_median_scale, bool do_IQR_scale)
        {
            // Centres on the median and divides by the interquartile range, each only when its
            // flag is set; the IQR is floored at 1, so flat or narrow data is only shifted, not
            // stretched, and the divisor is never zero.
            double[] returned_data = new double[data.Length];
            double centre = 0;
            double IQR = 1;
            if (do_median_scale)
            {
                centre = SM_Util.computeMedian(data);
            }
            if (do_IQR_scale)
            {
                IQR = Math.Max((SM_Util.computeQuantile(data, 0.75) - SM_Util.computeQuantile(data, 0.25)), 1);
            }
            for (int j = 0; j < data.Length; j++)
            {
                returned_data[j] = (data[j] - centre) / IQR;
            }
            return returned_data;
        }

        /// <summary>
        /// Holds one window's result: its start time and its DTW distance to the pattern, both
        /// computed entirely in the constructor.
        /// </summary>
        internal class DTW_Computation_Worker
        {
            internal DateTime Computation_time;
            internal double Value;

            internal DTW_Computation_Worker(SM_Pattern_Matcher parent, SM_Pair.SM_Pair_TimeSeries data, double[] pattern_vec, DateTime time_to_compute_match_for,
            double window_length_in_minutes = 120, bool do_median_scale = true, bool do_IQR_scale = true, double percent_match_shift = 0.1)
            {

                Computation_time = time_to_compute_match_for;

                DateTime t1 = time_to_compute_match_for;
                DateTime t2 = time_to_compute_match_for.AddMinutes(window_length_in_minutes);

                SM_Pair.SM_Pair_TimeSeries.SM_Pair_FlattenSeries_Object tmp_obj =
                    data.getSeries_from_Dates(t1, t2);

                // check if all values are available in the window after flattening
                for (int i = 0; i < tmp_obj.data_available.Length; i++)
                {
                    // Any unavailable bin gives the window positive infinity instead of a
                    // distance, ranking it as the worst possible match.
                    if (!tmp_obj.data_available[i])
                    {
                        Value = Double.PositiveInfinity;
                        return;
                    }
                }

                double[] data_vec;
                // The window gets the same median/IQR scaling flags as the pattern, so the two are
                // compared on one scale.
                data_vec = parent.normalize_vec(tmp_obj.values, do_median_scale, do_IQR_scale);
                Value = parent.compute_DTW(data_vec, pattern_vec, percent_match_shift);
            }
        }



        // Compute DTW for the entire dataset and pattern
        public async void compute_DTW_fit_for_TimeSeries_and_Pattern_async(
            DateTime[] Data_times,
            double[] Data_values,
            string pattern_name,
            double window_length_in_minutes = 120,
            double search_step_size_in_minutes = 10,
            bool do_median_scale = true,
            bool do_IQR_scale = true,
            double bin_size_in_minutes = 10,
            double percent_match_shift = 0.1,
            double Max_Time_Measurement_is_constant_in_minutes = 60,
            double Valid_LowerLimit_Pattern = Double.NegativeInfinity,
            double Valid_UpperLimit_Patter = Double.PositiveInfinity,
            double Valid_LowerLimit_Data = Double.NegativeInfinity,
            double Valid_UpperLimit_Data = Double.PositiveInfinity
            )
        {
            try
            {
                // Cleared first, so a failed run leaves null rather than the previous results;
                // since the method is async void, callers cannot await it and must wait for
                // computed_results to be set.
                computed_results = null;

                // check if pattern is there
                if (!Pattern_Library.ContainsKey(pattern_name))
                {
                    throw new Exception("Pattern " + pattern_name + " not stored in object");
                }

                //now get pattern and save it locally as pattern vector
                SM_Stored_Pattern stored_pattern = Pattern_Library[pattern_name];
                SM_Pair.SM_Pair_TimeSeries pattern =
                    new SM_Pair.SM_Pair_TimeSeries(logger,
                    bin_size_in_minutes,
                    Max_Time_Measurement_is_constant_in_minutes,
                    Valid_LowerLimit_Pattern,
                    Valid_UpperLimit_Patter);

                // The pattern goes through the same binning as the data, but with its own lower
                // and upper validity limits.
                if (!pattern.insertMeasurements(
                    stored_pattern.DateTimes,
                    stored_pattern.Values,
                    new int[stored_pattern.DateTimes.Length],
                    new bool[stored_pattern.DateTimes.Length]).is_Success)
                {
                    throw new Exception("Could not insert pattern data into TimeSeries object");
                }
                // pattern flattened into vector
                SM_Pair.SM_Pair_TimeSeries.SM_Pair_FlattenSeries_Object p =
                 pattern.getSeries_from_Dates(pattern.FirstUpdatedTime, pattern.LastUpdatedTime.AddMinutes(bin_size_in_minutes));

                // check if all values are available in the window after flattening
                for (int i = 0; i < p.data_available.Length; i++)
                {
                    // The pattern must be complete: a single missing bin aborts the whole run,
                    // which is logged by the catch.
                    if (!p.data_available[i])
                    {
                        throw new Exception("data unavailable in Flattened TimeSeries object for pattern");
                    }
                }

                // normalize pattern vector
                double[] pattern_vector = normalize_vec(p.values, do_median_scale, do_IQR_scale);

                // full data set
                SM_Pair.SM_Pair_TimeSeries full_data =
                    new SM_Pair.SM_Pair_TimeSeries(logger,
                    bin_size_in_minutes,
                    Max_Time_Measurement_is_constant_in_minutes,
                    Valid_LowerLimit_Data,
                    Valid_UpperLimit_Data);
                if (!full_data.insertMeasurements(
                    Data_times,
                    Data_values,
                    new int[Data_times.Length],
                    new bool[Data_times.Length]).is_Success)
                {
                    throw new Exception("Error inserting data to _data_TS");
                }

                List<DateTime> datetimes_list = new List<DateTime>();
                bool is_continue = true;
                DateTime curTime = full_data.FirstUpdatedTime;
                while (is_continue)
                {
                    // Window starts step forward from the first data time while the whole window
                    // still fits. E.g. data spanning 300 minutes, with window 120 and step 10,
                    // gives starts at 0, 10, …, 180, which is 19 windows. Data shorter than one
                    // window gives no windows and empty results.
                    if (curTime.AddMinutes(window_length_in_minutes).Ticks <= full_data.LastUpdatedTime.Ticks)
                    {
                        datetimes_list.Add(curTime);
                        curTime = curTime.AddMinutes(search_step_size_in_minutes);
                    }
                    else
                    {
                        is_continue = false;
                    }
                }
                DateTime[] Datetimes_for_DTW_computation = datetimes_list.ToArray();

                // prepare init async delegator
                Task<DTW_Computation_Worker>[] tasks =
                    new Task<DTW_Computation_Worker>[Datetimes_for_DTW_computation.Length];
                for (int i = 0; i < tasks.Length; i++)
                {
                    // Compute_DTW_Async contains no await, so each worker runs to completion
                    // synchronously inside this loop, and Task.WhenAll only gathers results that
                    // are already finished.
                    tasks[i] = Compute_DTW_Async(this, full_data, pattern_vector, Datetimes_for_DTW_computation[i], window_length_in_minutes,
                        do_median_scale, do_IQR_scale, percent_match_shift);
                }

                // gather async results
                DTW_Computation_Worker[] results = await Task.WhenAll(tasks);

                double[] returned = new double[Datetimes_for_DTW_computation.Length];
                for (int i = 0; i < Datetimes_for_DTW_computation.Length; i++)
                {
                    // Task.WhenAll keeps task order, so returned[i] belongs to
                    // Datetimes_for_DTW_computation[i].
                    returned[i] = results[i].Value;
                }

                // store returned results
                computed_results = new DTW_returned_results(Datetimes_for_DTW_computation,
                    returned,
                    pattern_name
                    );

            }
            catch (Exception e)
            {
                logger.Log("Error in compute_DTW_fit_for_TimeSeries_and_Pattern:" + e.StackTrace + ":" + e.Message, SM_Definitions.SM_Log_Entry_Type.Error);
            }
        }

        // async worker function - computes DTW value for one date
        private async Task<DTW_Computation_Worker> Compute_DTW_Async(
            SM_Pattern_Matcher parent,
            SM_Pair.SM_Pair_TimeSeries data,
            double[] pattern_vec,
            DateTime time_to_compute_match_for,
            double window_length_in_minutes = 120,
            bool do_median_scale = true,
            bool do_IQR_scale = true,
            double percent_match_shift = 0.1
            )
        {
            return new DTW_Computation_Worker(parent, data, pattern_vec, time_to_compute_match_for, window_length_in_minutes, do_median_scale, do_IQR_scale, percent_match_shift);
        }

        [Serializable()]
        public class DTW_returned_results
        {
            /// <summary>
            /// Parallel to DTW_values: entry i is the window start for value i.
            /// </summary>
            DateTime[] Data_times;
            public double[] DTW_values;
            string pattern_name;
            public DTW_returned_results(DateTime[] Data_times, double[] DTW_values, string pattern_name)
            {
                this.Data_times = Data_times;
                this.DTW_values = DTW_values;
                this.pattern_name = pattern_name;
            }
        }

        // file serialization 
        // method for saving this object to file  
        public SM_Definitions.SM_OperationResult save_to_File(string FileName)
        {
            Stream myStream = null;
            bool was_stream_created = false;
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                // FileMode.Create overwrites an existing file; the flag lets the catch close the
                // stream only if it was opened.
                myStream = new FileStream(FileName, FileMode.Create, FileAccess.Write);
                was_stream_created = true;
                // Serializes the whole object graph, including the pattern library and the latest
                // computed_results.
                bf.Serialize(myStream, this);
                myStream.Close();
                return new SM_Definitions.SM_OperationResult(true, "Pair object saved to file");
            }
            catch (Exception e)
            {
                if (was_stream_created) { myStream.Close(); }
                logger.Log("Error in save_to_File: " + e.StackTrace + " " + e.Message,
                         SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult
                    (false, "Error saving PAttern matcher object to file, see log");
            }
        }

        /// <summary>
        /// Static constructor thar returns the desired datatype  
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public static SM_Pattern_Matcher load_from_File(string FileName, SM_Logger Logger_to_Set)
        {
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                using (Stream myStream = new FileStream(FileName, FileMode.Open, FileAccess.Read))
                {
                    // The caller's logger replaces the deserialized one; any failure, including a
                    // file holding another type, is logged through Logger_to_Set and yields null.
                    object temp = bf.Deserialize(myStream);
                    SM_Pattern_Matcher returned = (SM_Pattern_Matcher)temp;
                    returned.logger = Logger_to_Set;
                    return returned;
                }
            }
            catch (Exception e)
            {
                Logger_to_Set.Log("Error in static method load_from_File: " + e.StackTrace + " " + e.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return null;
            }
        }
    }
}
