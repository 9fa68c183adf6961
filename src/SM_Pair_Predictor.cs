namespace DetectorThinClient
{
    /// <summary>
    /// A prediction model of a pair: trained on (X, Y), predicts Y from X with an interval.
    /// </summary>
    public interface SM_Pair_Predictor
    {
        SM_Definitions.SM_OperationResult train(double[] X, double[] Y);
        SM_Definitions.SM_OperationResult predict(double X, double alpha_L, double alpha_U, out double Y, out double CI_L, out double CI_U);
        double[] getErrorDistribution();
        (double[], double[]) getRawData();
        bool set_Logger(SM_Logger logger);
        bool forget_training_data_not_needed_for_prediction();
        double get_Training_Data_Correlation();
    }
}
