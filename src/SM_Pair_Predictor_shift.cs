/*
 * Models Y as X plus a constant offset, the median of Y − X over the training pairs, so a few
 * outlying pairs move the offset little. train sets that offset and the residual array Errors, and
 * records the Pearson correlation of fitted against observed Y. predict adds the offset to X and
 * places interval bounds at residual quantiles around it. Before training the offset is
 * double.MaxValue, and forget_training_data_not_needed_for_prediction clears only the raw pairs
 * that getRawData returns.
 */
using System;


namespace DetectorThinClient
{
    /// <summary>
    /// C# implemenation of a shift predictor (Model) 
    /// </summary>
    [Serializable()]
    public class SM_Pair_Predictor_Shift : SM_Pair_Predictor
    {

        /// <summary>
        /// Not serialized; after loading, set_Logger must supply it before failures can be logged.
        /// </summary>
        [NonSerialized()]
        private SM_Logger logger;
        private double shift = double.MaxValue;
        double[] Errors, X, Y;
        private double Pearson_Training_Data = -999;

        public SM_Pair_Predictor_Shift(SM_Logger Logger)
        {
            logger = Logger;
        }

        double[] SM_Pair_Predictor.getErrorDistribution()
        {
            return Errors;
        }

        (double[], double[]) SM_Pair_Predictor.getRawData()
        {
            return (X, Y);
        }

        SM_Definitions.SM_OperationResult SM_Pair_Predictor.predict(double X, double alpha_L, double alpha_U, out double Y, out double CI_L, out double CI_U)
        {
            try
            {
                Y = X + shift;
                // Bounds are the prediction plus the alpha_L and (1 − alpha_U) quantiles of the
                // training residuals.
                CI_L = X + shift + SM_Util.computeQuantile(Errors, alpha_L);
                CI_U = X + shift + SM_Util.computeQuantile(Errors, (1.0 - alpha_U));
                return new SM_Definitions.SM_OperationResult(true, "Prediction performed");
            }
            catch (Exception e)
            {
                Y = Double.MaxValue;
                CI_L = Double.MaxValue;
                CI_U = Double.MaxValue;
                logger.Log("Error in predict:" + e.StackTrace + " " + e.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult
                    (false, "Error in predict for shift model, see log for details");
            }
        }

        SM_Definitions.SM_OperationResult SM_Pair_Predictor.train(double[] X, double[] Y)
        {
            try
            {
                this.X = X;
                this.Y = Y;

                double[] data = new double[X.Length];
                double[] Ycal = new double[X.Length];
                bool[] Yvalid = new bool[X.Length];

                // Only X.Length pairs are read; a shorter Y throws, and train reports failure
                // through the catch.
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = Y[i] - X[i];
                }
                // E.g. X={1,2,3}, Y={3,5,4} gives differences {2,3,1}, median 2, so Errors becomes
                // {0,1,−1}.
                shift = SM_Util.computeMedian(data);

                Errors = new double[data.Length];
                for (int i = 0; i < Errors.Length; i++)
                {
                    Ycal[i] = X[i] + shift;
                    Errors[i] = Y[i] - Ycal[i];
                    Yvalid[i] = true;
                }

                // training data Pearson Coefficient
                (double Pearson, _) =
                    SM_Util.compute_Pearson(Ycal, Yvalid, Y, Yvalid, false);
                // Left at its previous value when training fails before this point.
                Pearson_Training_Data = Pearson;

                return new SM_Definitions.SM_OperationResult(true, "Shift model trained");
            }
            catch (Exception e)
            {
                logger.Log("Error in train: " + e.StackTrace + " " + e.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult
                    (false, "Error training shift model, see log for details");
            }  
        }

        public bool forget_training_data_not_needed_for_prediction()
        {
            X = null;
            Y = null;
            return true;
        }

        public bool set_Logger(SM_Logger logger)
        {
            this.logger = logger;
            return true;
        }

        // Method for DTW model to retrieve the Pearson Coefficient 
        public double get_Training_Data_Correlation()
        {
            return Pearson_Training_Data;
        }
    }
}
