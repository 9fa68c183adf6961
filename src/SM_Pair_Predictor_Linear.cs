/*
 * Fits an ordinary least-squares line Y = b1·X + b0 to paired samples and predicts from it.
 * Interval bounds come from adding quantiles of the training residuals to the point estimate.
 * train must run before predict, because it sets b0, b1 and Errors, which predict reads. train
 * also records the Pearson correlation between fitted and observed Y for
 * get_Training_Data_Correlation. forget_training_data_not_needed_for_prediction drops only the raw
 * X and Y, so prediction keeps working, though getRawData then returns nulls.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;


namespace DetectorThinClient
{
    /// <summary>
    /// C# implemenation of a linear predictor (Model) 
    /// </summary>
    [Serializable()]
    public class SM_Pair_Predictor_Linear : SM_Pair_Predictor
    {

        double[] SM_Pair_Predictor.getErrorDistribution()
        {
            return Errors;
        }

        (double[], double[]) SM_Pair_Predictor.getRawData()
        {
            return (X, Y);
        }

        private double[] X, Y, Errors;

        /// <summary>
        /// Skipped by serialization, so after loading this is null until set_Logger is called; both
        /// catch blocks log through it.
        /// </summary>
        [NonSerialized()]
        private SM_Logger logger;

        /// <summary>
        /// The -999 default stays until a training run reaches the Pearson step.
        /// </summary>
        private double b0, b1, 
                       Pearson_Training_Data = -999;

        public SM_Pair_Predictor_Linear(SM_Logger Logger) 
        {
            logger = Logger;
        }

        public bool set_Logger(SM_Logger logger)
        {
            this.logger = logger;
            return true;
        }

        SM_Definitions.SM_OperationResult SM_Pair_Predictor.predict(double X, double alpha_L, double alpha_U,
            out double Y, out double CI_L, out double CI_U) 
        {
            try
            {
                Y = X * b1 + b0;
                // The lower bound adds the alpha_L quantile of the residuals and the upper bound
                // the (1 − alpha_U) quantile, so alpha_L = alpha_U = 0.05 spans the central 90% of
                // training errors around Y.
                CI_L = Y + SM_Util.computeQuantile(Errors, alpha_L);
                CI_U = Y + SM_Util.computeQuantile(Errors, (1.0 - alpha_U));
                return new SM_Definitions.SM_OperationResult(true, "Prediction performed");
            }
            catch (Exception e)
            {
                Y = Double.MaxValue;
                CI_L = Double.MaxValue;
                CI_U = Double.MaxValue;
                logger.Log("Error in predict:" + e.StackTrace + " " + e.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult
                    (false, "Error in predict for linear model, see log for details");
            }
        }

        SM_Definitions.SM_OperationResult SM_Pair_Predictor.train(double[] X, double[] Y) 
        {
            try 
            {
                this.X = X;
                this.Y = Y;
            

                int n = X.Length;
                double sumx = 0, sumx2 = 0, sumy = 0, sumy2 = 0, sumxy = 0;
                // Compute sums for error computations below 
                for (int i = 0; i < X.Length; i++)
                {
                    sumx += X[i];
                    sumx2 += X[i] * X[i];
                    sumy += Y[i];
                    sumy2 += Y[i] * Y[i];
                    sumxy += X[i] * Y[i];
                }

                // Intermediate quantities
                double den1 = Math.Sqrt(n * sumx2 - sumx * sumx);
                double den2 = Math.Sqrt(n * sumy2 - sumy * sumy);
                double num = n * sumxy - sumx * sumy;

                // This is zero when every X is equal and no slope exists; the exception lands in
                // the catch below, so train returns failure with X and Y already stored.
                if (den1 == 0)
                {
                    throw new Exception("Variance in X is constant");
                }

                double r = num / (den1 * den2);  // correlation 

                // b1 = (nΣxy − ΣxΣy)/(nΣx² − (Σx)²) and b0 = mean(Y) − b1·mean(X); e.g. X={1,2,3},
                // Y={2,4,6} gives num = 84 − 72 = 12 and den1² = 42 − 36 = 6, so b1 = 2 and b0 = 4
                // − 4 = 0.
                b1 = num / (den1 * den1); // slope
                b0 = sumy / n - b1 * sumx / n;    // intercept

                // compute errors on training data
                Errors = new double[n];
                double[] Ycal = new double[n];
                bool[] Yvalid = new bool[n];
                for (int i = 0; i < Errors.Length; i++)
                {
                    Yvalid[i] = true;
                    Ycal[i] = b0 + b1 * X[i];
                    Errors[i] = Y[i] - Ycal[i];
                }

                // training data Pearson Coefficient
                (double Pearson, _) =
                    SM_Util.compute_Pearson(Ycal, Yvalid, Y, Yvalid, false);
                Pearson_Training_Data = Pearson;
                return new SM_Definitions.SM_OperationResult(true, "Linear model trained");
            }
            catch (Exception e) 
            {
                logger.Log("Error in train: " + e.StackTrace + " " + e.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult
                    (false, "Error training linear model, see log for details");
            }  
        }

        public bool forget_training_data_not_needed_for_prediction()
        {
            X = null;
            Y = null;
            return true;
        }

        // Method for DTW model to retrieve the Pearson Coefficient 
        public double get_Training_Data_Correlation()
        {
            return Pearson_Training_Data;
        }
    }
}
