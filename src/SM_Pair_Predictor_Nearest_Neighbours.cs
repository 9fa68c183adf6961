using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;


namespace DetectorThinClient
{
    /// <summary>
    /// C# implemenation of a Nearest Neighbours Predictor (Model) 
    /// </summary>
    [Serializable()]
    public class SM_Pair_Predictor_Nearest_Neighbours : SM_Pair_Predictor
    {
        double[] SM_Pair_Predictor.getErrorDistribution()
        {
             return Errors;
        }

        /// <summary>
        /// This is the share of the most recent measurements, by input order, that is kept out of
        /// the error distribution. Each instance copies it once when it is constructed.
        /// </summary>
        public static double ERRORS_FILTER_LATEST_PERCENT = 0.05;
        private double Errors_filter_latest_percent = ERRORS_FILTER_LATEST_PERCENT;

        (double[], double[]) SM_Pair_Predictor.getRawData()
        {
            return (X_sorted, Y_sorted_by_X);
        }

        private double[] X, Y, X_sorted, Y_sorted_by_X, 
            X_bins, Y_bins, Errors;
        private int[] n_bins;

        [NonSerialized()]
        private SM_Logger logger;

        private double Min_Range, Max_Range, Min_Range_for_bandwidth, Max_Range_for_bandwidth;
        /// <summary>
        /// Stays -999 until train succeeds.
        /// </summary>
        private double Pearson_Training_Data = -999;
        /// <summary>
        /// This is set during the fallback re-call of predict. The inner call then leaves
        /// BandWidth_in_Percent for the outer call to restore.
        /// </summary>
        public bool Second_call_in_progress = false;
        /// <summary>
        /// Must be at least 2, because bin positions divide by NN_segments − 1. It must not change
        /// between train and predict, because the bin arrays are sized from it.
        /// </summary>
        public int NN_segments = 20;
        public double BandWidth_in_Percent = 0.05;
        public double alpha_trim_for_range = 0.01;
        private LinkedList<double> Errors_list;

        public SM_Pair_Predictor_Nearest_Neighbours(SM_Logger Logger)
        {
            logger = Logger;
        }


        private bool is_bin_valid_predictor(double x, double bin_value
            , bool force_bandwith =false, double force_bandwidth_value = 0)
        {
            double bandwidth = BandWidth_in_Percent;
            if (force_bandwith) { bandwidth = force_bandwidth_value;  }
            // A bin counts when its centre lies within bandwidth × widened range of x. For a
            // widened range of 0..70 and bandwidth 0.05, that is ±3.5.
            if ((Math.Abs(x - bin_value) / (Max_Range_for_bandwidth - Min_Range_for_bandwidth)) <= bandwidth)
            {
                return true;
            }
            return false;
        }
        

        SM_Definitions.SM_OperationResult SM_Pair_Predictor.predict(double X, double alpha_L, double alpha_U, out double Y, out double CI_L, out double CI_U)
        {
            double Y_sum = 0, num_points = 0;

            // if BandwidthPercent is insufficient bandwidth (no bins contain measuremetns) then
            // we revert to a larger bandwidth! and 'call ourselves back'
            double temporary_bandwidthstore = BandWidth_in_Percent;

            try
            {
                // sanity check; are we trying to predict outside the range of the trained model;
                // t is should be rather rare, and a warning here indicates that we might someday need a different solution 
                // (like taking the closest Y Value outside the range instead of using the bins)
                if (X <= Min_Range_for_bandwidth || X >= Max_Range_for_bandwidth)
                {
                    // Outside the widened range the prediction still runs; only the log entry
                    // marks it.
                    logger.Log("Watch out! giving prediction for X=" + X + " , but model was traing on X values in [" + Min_Range_for_bandwidth + " , " +
                        +Max_Range_for_bandwidth + " ]",
                        SM_Definitions.SM_Log_Entry_Type.Error);
                }


                // here we use bins 
                for (int i = 0; i < NN_segments; i++)
                {
                    // This is a mean of bin medians weighted by each bin's point count. Empty bins
                    // have weight 0 and add nothing.
                    if (is_bin_valid_predictor(X, X_bins[i])
                        && (!Double.IsNaN(Y_bins[i])) )
                    {
                        Y_sum += Y_bins[i] * n_bins[i];
                        num_points += n_bins[i];
                    }
                }

                if (num_points > 0)
                {
                    Y = Y_sum / num_points;

                    if (SM_Definitions.LOGS_TO_DEBUG) 
                        logger.Log("Kernel prediction performed using " + num_points + " binned observations", 
                        SM_Definitions.SM_Log_Entry_Type.Info); 
                }
                else
                {
                    // There is at most one re-call. The inner call runs with the fallback
                    // bandwidth, so it reaches the else branch instead of recursing again.
                    if (BandWidth_in_Percent < SM_Definitions.MODEL_NN_FALLBACK_BINWIDTH_VALUE)
                    {
                        try   // we "re-call ourselves to repeat the above" 
                        {
                            if (SM_Definitions.LOGS_TO_DEBUG)
                            logger.Log("Kernel window is empty, rescaling kernel window from " + BandWidth_in_Percent + " to "
                                + SM_Definitions.MODEL_NN_FALLBACK_BINWIDTH_VALUE,
                                SM_Definitions.SM_Log_Entry_Type.Info);
                            BandWidth_in_Percent = SM_Definitions.MODEL_NN_FALLBACK_BINWIDTH_VALUE;
                            // The interface cast is required because predict is an explicit
                            // interface implementation.
                            Second_call_in_progress = true;
                            (this as SM_Pair_Predictor).predict(X, alpha_L, alpha_U, out Y, out CI_L, out CI_U);
                            // The inner call reports failure through Y = MaxValue, not through an
                            // exception.
                            if (Y == Double.MaxValue)
                                throw new Exception("In Kernel regression - prediction with fallback bandwidth failed");
                            Second_call_in_progress = false;
                        }
                        catch (Exception ex)
                        {
                            Second_call_in_progress = false;
                            throw ex;
                        }
                    }
                    else
                    {
                        throw new Exception("In Kernel regression - No data available for kernel computation, even with BandWidth_in_Percent set to "
                        + SM_Definitions.MODEL_NN_FALLBACK_BINWIDTH_VALUE);
                    }
                }

                // compute CIs based on Errors calculated during training 
                CI_L = Y + SM_Util.computeQuantile(Errors, alpha_L);
                CI_U = Y + SM_Util.computeQuantile(Errors, (1.0 - alpha_U));

                // RESET BANDWIDTH TO possibly user-defined VALUE // i.e. revert Fallback scaling.
                if (!Second_call_in_progress)
                {
                    // Only the outermost call restores the bandwidth. Because predict changes
                    // instance fields, calls on one instance must not overlap.
                    BandWidth_in_Percent = temporary_bandwidthstore;
                }

                return new SM_Definitions.SM_OperationResult(true, "Prediction performed");
            }
            catch (Exception e)
            {
                Y = Double.MaxValue;
                CI_L = Double.MaxValue;
                CI_U = Double.MaxValue;

                // RESET BANDWIDTH TO possibly user-defined VALUE // i.e. revert Fallback scaling.
                if (!Second_call_in_progress)
                {
                    BandWidth_in_Percent = temporary_bandwidthstore;
                }

                logger.Log("Error in predict:" + e.StackTrace + " " + e.Message,
                    SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult
                    (false, "Error in predict for NN model, see log for details");
            }
        }


        SM_Definitions.SM_OperationResult SM_Pair_Predictor.train(double[] X, double[] Y) 
        {

            int L = X.Length;
            double[] Y_fitted = new double[Y.Length];
            double sum_temp = 0, num_points = 0;
            Errors_list = new LinkedList<double>();

            try
            {
                // The fixed seed keeps training repeatable. The jitter of less than 0.00001
                // separates equal X values and changes the caller's array in place.
                Random rnd = new Random(1);
                for (int i = 0; i < L; i++)
                {
                    X[i] = X[i] + 0.00001 * rnd.NextDouble();
                }
             
                this.X = X;
                this.Y = Y;

                // Outer computation 
                double[] X_rank = SM_Util.rankList(new List<double>(X)).ToArray();

                // Initialisation
                X_sorted = new double[X.Length];
                Y_sorted_by_X = new double[Y.Length];

                Min_Range = Double.MaxValue;
                Max_Range = Double.MinValue;

                X_bins = new double[NN_segments];
                Y_bins = new double[NN_segments];
                n_bins = new int[NN_segments];

                bool[] tmp_keeper = new bool[L];

                for (int i = 0; i < L; i++)
                {
                    // X_rank is used as a 0-based slot, so the ranks must be distinct integers
                    // 0..L−1.
                    X_sorted[(int)X_rank[i]] = X[i];
                    Y_sorted_by_X[(int)X_rank[i]] = Y[i];

                    // update min and max for boundaries
                    if (X[i] <= Min_Range)
                        Min_Range = X[i];
                    if (X[i] >= Max_Range)
                        Max_Range = X[i];

                    // mark the latest % of measurements, they are left out of the error distribution
                    if (i > ((1.0 - Errors_filter_latest_percent) * L))
                    {
                        // i follows input order, so with L = 100 only indices 96..99 (i > 95) are
                        // flagged. The flags are stored at sorted positions so they line up with
                        // Y_sorted_by_X.
                        tmp_keeper[(int)X_rank[i]] = true;
                    }
                    else
                    {
                        tmp_keeper[(int)X_rank[i]] = false;
                    }
                }

                // With the default trim, the range is the 1st to 99th percentile of X, so extreme
                // values do not stretch the bins.
                Min_Range = SM_Util.computeQuantile(X, alpha_trim_for_range);
                Max_Range = SM_Util.computeQuantile(X, (1.0 - alpha_trim_for_range));

                
                // The range is widened by 20% on each side. For example, quantiles 10..60 give
                // 0..70, and with 20 segments the bins fall every 70/19 ≈ 3.68.
                Min_Range_for_bandwidth = Min_Range - 0.2 * (Max_Range - Min_Range);
                Max_Range_for_bandwidth = Max_Range + 0.2 * (Max_Range - Min_Range);

                // computation of segmentation of the input variable, for bins we use  range + 20%

                // Sorted in X_bins by default, because
                // X_bins(i) = Min + (i - 1) * (Max - Min) / (Number_Segments - 1) ---------------- (0)
                // i.e. also X_bins(i + 1) - X_bins(i) > 0 
                for (int i = 0; i < NN_segments; i++)
                {
                    X_bins[i] = Min_Range_for_bandwidth + (double)i / ((double)NN_segments - 1.0) * (Max_Range_for_bandwidth - Min_Range_for_bandwidth);
                }
                

                // collect the Y values of each bin for the medians
                List<double>[] Y_MedianList = new List<double>[NN_segments];
                for (int i = 0; i < NN_segments; i++)
                    Y_MedianList[i] = new List<double>();
                int bin_of_X;
                for (int i = 0; i < L; i++)
                {
                    // Truncation puts each point into the bin at or below it, not the nearest one.
                    // For example, x = 5 on 0..70 gives 5/70·19 ≈ 1.36, which is bin 1.
                    bin_of_X = (int)(((X_sorted[i] - Min_Range_for_bandwidth)
                                 / (Max_Range_for_bandwidth - Min_Range_for_bandwidth))
                        * (NN_segments - 1));
                    // Clamps points that lie outside the widened range to the first or last bin.
                    if (bin_of_X < 0) bin_of_X = 0;
                    if (bin_of_X > NN_segments - 1) bin_of_X = NN_segments - 1;
                    Y_MedianList[bin_of_X].Add(Y_sorted_by_X[i]);
                }

                // precomputation of the medians 
                for (int i = 0; i < NN_segments; i++)
                {
                    if (Y_MedianList[i].Count > 0)
                    {
                        Y_bins[i] = SM_Util.computeMedian(Y_MedianList[i].ToArray());
                        n_bins[i] = Y_MedianList[i].Count;
                    }
                    else
                    {
                        // Weight 0 keeps empty bins out of every weighted mean.
                        Y_bins[i] = 0; // corresponds to "NA" - not available - i.e. a bin with no entries
                        n_bins[i] = 0; // a bin with no entries --> if this is 0 and is chosen the predict method will use FallBack 
                    }
                }

                // test analog to previous revision - residuals generation:
                double y_median_revision = SM_Util.computeMedian(Y);               // median "last revision"


                // estimation of residuals for each point
                // By (0), enough to do in a loop when underlying measurements/pattern are the same!
                // however if we aim to estimate bandwith directly in model, then it cannot be done this way

                for (int i = 0; i < X_sorted.Length; i++)
                {
                    if (SM_Definitions.LOGS_TO_DEBUG && i % 1000 == 1) 
                            logger.Log("NN computing errors, measurement ( " + i + " / " + X_sorted.Length + " ) ",
                            SM_Definitions.SM_Log_Entry_Type.Info); 

                    sum_temp = 0; num_points = 0;
                    // This uses the same kernel as predict, so the residuals reflect prediction
                    // error on the training points.
                    for (int k = 0; k < NN_segments; k++)
                    {
                        if (is_bin_valid_predictor(X_sorted[i], X_bins[k])
                            && (!Double.IsNaN(Y_bins[k])) )
                        {
                            sum_temp += Y_bins[k] * n_bins[k];
                            num_points += n_bins[k];
                        }
                    }

                    if (num_points > 0)
                    {
                        Y_fitted[i] = sum_temp / num_points;
                    }
                    else
                    {
                        // Unlike predict, an empty window here falls back to the overall median of
                        // Y instead of using a wider bandwidth.
                        Y_fitted[i] = y_median_revision;
                    }
                }

                

                // select those valid above (rule filter)
                bool[] Yvalid_Fitted_raw = new bool[L];
                // Residuals are gathered in X order, only for points outside the latest share.
                for (int i = 0; i < L; i++)
                {
                    Yvalid_Fitted_raw[i] = !tmp_keeper[i];
                    if (Yvalid_Fitted_raw[i])
                        Errors_list.AddLast(Y_sorted_by_X[i] - Y_fitted[i]);
                }

                Errors = new double[Errors_list.Count];
                Errors_list.CopyTo(Errors, 0);


                // training data Pearson Coefficient
                (double Pearson, _) =
                    SM_Util.compute_Pearson(Y_sorted_by_X, Yvalid_Fitted_raw, Y_fitted, Yvalid_Fitted_raw,
                    false);
                Pearson_Training_Data = Pearson;



                return new SM_Definitions.SM_OperationResult(true, "NN model trained");
            }
            catch (Exception e)
            {
                logger.Log("Error in train: " + e.StackTrace + " " + e.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult
                    (false, "Error training NN model, see log for details");
            }
        }

        public bool set_Logger(SM_Logger logger)
        {
            this.logger = logger;
            return true;
        }

        /// <summary>
        /// This method is only meant to save/serialize this object - thus we schould 
        /// forget about the training values after we have trained the predictor
        /// Motivation: if we have trained say 15'000 Predictors and store this serialized we free up quite some storage
        /// </summary>
        public bool forget_training_data_not_needed_for_prediction()
        {
            // The bins, ranges and Errors are kept, so predict still works afterwards. getRawData
            // then returns nulls.
            X = null;
            Y = null;
            X_sorted = null;
            Y_sorted_by_X = null;
            return true;
        }

        // Method for DTW model to retrieve the Pearson Coefficient (only possible after training!)
        public double get_Training_Data_Correlation()
        {
            return Pearson_Training_Data;
        }
    }
}
