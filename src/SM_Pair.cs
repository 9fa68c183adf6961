/*
 * Estimates how long a measurement takes to travel from a source station to a target station, then
 * trains models that predict the target value from the delay-shifted source value, either one
 * model per flow regime or one shared model. A working sequence is defineFlowRegimeNames,
 * add_Data_Source and add_Data_Target, define_FlowTime_Estimation_Parameters, perform_Fit,
 * train_Prediction_Model and then predict_Value_at_Target. Later steps check flags in SM_State or
 * result fields that earlier steps leave behind. perform_Fit cuts equal-length binned series from
 * the two nested SM_Pair_TimeSeries objects. One FlowTime_Computation_Worker per candidate lag
 * scores sliding windows, and collect_worker_results reduces those scores into SM_Fit_results
 * holding the chosen lag per regime. The pair is saved with BinaryFormatter without its logger,
 * and load_from_File reattaches one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ChartDirector;


namespace DetectorThinClient
{
    /// <summary>
    /// This Class represents input, parameter and fit object for SM
    /// Creation of object requires the input variables: Name of source station, target and measurement to be analyzed, and the acceptable ranges
    /// Creation of object requires insertion of measurements to both source and target measurements streams.
    /// Current state of object is tracked (import/parameters not available/declared, model fitted, not fitted, model predicting ready).
    /// </summary>
  
    [Serializable]
    public class SM_Pair
    {
        /// <summary>
        /// Current State 
        /// </summary>
        public SM_Pair_State SM_State {get;}

        /// <summary>
        /// Logger
        /// </summary>
        [NonSerialized]
        private SM_Logger Logger;

        /// <summary>
        /// Primary timeseries 
        /// </summary>
        internal SM_Pair_TimeSeries TS_Source;
        /// <summary>
        /// Secondary timeseries
        /// </summary>
        internal SM_Pair_TimeSeries TS_Target;

        /// <summary>
        /// Version number
        /// </summary>
        public double Version { get; }

        /// <summary>
        /// Source measurement name
        /// </summary>
        string MeasurementName_Source;
        /// <summary>
        /// Target measurement name
        /// </summary>
        string MeasurementName_Target;

        /// <summary>
        /// Station names serve only to build Pair_Name_for_Logger and to fill the parameter dump;
        /// they play no part in fitting, training or prediction.
        /// </summary>
        string StationName_Source;
        string StationName_Target;
        /// <summary>
        /// add_to_TS hands these four limits to each SM_Pair_TimeSeries when it first creates it,
        /// and the series keeps its own copy. Changing these fields later does not alter filtering
        /// in an existing series; it only changes what describe_Parameters_to_Directory reports.
        /// </summary>
        double Valid_LowerLimit_Source;
        public double Valid_UpperLimit_Source;
        double Valid_LowerLimit_Target;
        double Valid_UpperLimit_Target;
        /// <summary>
        /// MaximumTime_in_Minutes_Measurement_is_Constant
        /// </summary>
        double MaximumTime_in_Minutes_Measurement_is_Constant;

        /// <summary>
        /// Array of Flow regime names that discretized the state into K flow regimes
        /// </summary>
        string[] FlowRegime_Names;

        /// <summary>
        /// Width of one bin, shared by both series. Every window, step and lag given in minutes
        /// becomes a bin count by ceiling division by this value, so with 10-minute bins a
        /// 25-minute lag becomes 3 bins.
        /// </summary>
        double BinSize_In_Minutes;

        /// <summary>
        /// Flow Time Estimation Parameters
        /// </summary>
        SM_Definitions.SM_Correlation_Type Correlation_Type;
        /// <summary>
        /// Estimation settings written by define_FlowTime_Estimation_Parameters and read on the
        /// next perform_Fit. They are stored exactly as given, with no range checks before the loop
        /// and worker code uses them.
        /// </summary>
        double Window_Size_In_Minutes;
        double Minimal_Lag_Time_In_Minutes;
        double Maximal_Lag_Time_In_Minutes;
        double Lag_Time_Resolution_In_Minutes;
        double WindowStep_In_Minutes; // This variable controls level of overlap. Smallest step = Bin_Size (maximal overlap)
        /// <summary>
        /// Time span cut from both series for estimation. getSeries_from_Dates makes one bin per
        /// BinSize step from the start up to, but not including, the end.
        /// </summary>
        DateTime Start_Date_For_FlowTime_Estimation;
        DateTime End_Date_For_FlowTime_Estimation;
        /// <summary>
        /// Size of the partition dimension in the fit results. Each window goes to partition
        /// (window start / bins per block) modulo this count, so the value must be at least 1.
        /// </summary>
        int Number_Of_Partitions_For_Flow_Time_Estimation;

        /// <summary>
        /// Based on each observation in the data, create packets of Number_of_Consequent_Seconds_for_Partition_Block seconds of data and assign it to a different partition each time
        /// </summary>
        long Number_of_Consequent_Seconds_for_Partition_Block;

        /// <summary>
        /// If false selection by Max is by minima
        /// </summary>
        bool Flowtime_selection_by_max;

        /// <summary>
        /// Fit in which each window takes the regime of the target series at its first bin.
        /// Training and prediction read it when the target is the primary series.
        /// </summary>
        internal SM_Fit_results Fit_Results_Obj;
        /// <summary>
        /// The same windows, but with the regime taken from the source series. Training and
        /// prediction read it when Source_is_Primary is true.
        /// </summary>
        internal SM_Fit_results Fit_Results_Obj_Regimes_by_Source;

  

        /// <summary>
        /// These parameters are for prediction model
        /// </summary>
        SM_Definitions.SM_Pair_Prediction_Type Prediction_Model_Type;
        /// <summary>
        /// Nearest neighbour settings. train_Prediction_Model overwrites all three before building
        /// models and accepts segment counts only between 50 and 1000, so the initial 20 appears
        /// only in a parameter dump written before any training.
        /// </summary>
        private int Prediction_NN_Number_of_Segments = 20;
        private double Prediction_NN_alpha_trim_percent = 0.01;
        private double Prediction_NN_Bandwidth = 0.05;
        /// <summary>
        /// Training span. The training loop first advances one bin, so it starts one bin after the
        /// start date.
        /// </summary>
        DateTime Start_Date_For_Prediction_Model_Train;
        DateTime End_Date_For_Prediction_Model_Train;

        /// <summary>
        /// Trained models indexed by the regime of the primary series, or a single entry at index 0
        /// in single-model mode. The lagless array is always allocated, but its entries stay null
        /// unless SM_Definitions.MODEL_BUILT_MODEL_NO_FLOWTIME is set.
        /// </summary>
        SM_Pair_Predictor[] Prediction_Models;
        SM_Pair_Predictor[] Prediction_Models_No_Lag_Correction;
        /// <summary>
        /// Number of (X, Y) pairs each model was trained on, using the same indexing as the model
        /// arrays.
        /// </summary>
        int[] Number_of_Observations_for_each_Prediction_Model;
        int[] Number_of_Observations_for_each_Lagless_Prediction_Model;
        /// <summary>
        /// When true, all regimes feed one model. The regime still selects the flow time, but the
        /// model index is then replaced by 0 in both training and prediction.
        /// </summary>
        bool Single_Prediction_Model;

        /// <summary>
        /// When was flowtime last estimated?
        /// </summary>
        private DateTime LastTime_FlowTime_Estimation = new DateTime(2000,01,01);

        /// <summary>
        /// When was prediction model last trained?
        /// </summary>
        private DateTime LastTime_Prediction_Model_Training = new DateTime(2000,01,01);


        /// <summary>
        /// Prefix of the form "SourceStation_SourceMeasurement_TargetStation_TargetMeasurement: ".
        /// It starts most log messages and is also written as the pair description in the parameter
        /// file.
        /// </summary>
        string Pair_Name_for_Logger;
        /// <summary>
        /// Decides which series drives regime lookup and which way the lag shift goes. The primary
        /// series supplies the date and the regime, and the lag is applied to reach the matching
        /// date in the secondary series.
        /// </summary>
        bool Source_is_Primary;
        /// <summary>
        /// Constructor, multiple models are built per each flow regime that is specified.
        /// </summary>
        /// <param name="StationName_Source">Name of source station</param>
        /// <param name="StationName_Target">Name of target station</param>
        /// <param name="Name_of_Measurement">Name of Measurement </param>
        /// <param name="Value_LowerLimit">Minimal value for measurement at target to be acceptable</param>
        /// <param name="Value_HighLimit">Maximal value for measurement at target to be acceptable</param>
        /// <param name="MaximumTime_in_Minutes_Measurement_is_Constant">Maximal number of minutes before measurement is dropped</param>
        /// <param name="BinSize_In_Minutes">Construct data for flow time estimation in bins of BinSize_In_Minutes</param>
        /// <param name="logger">SM_Logger object</param>
        /// <param name="Source_is_Primary">Source station to be marked primary</param>
        public SM_Pair(string StationName_Source, string StationName_Target, string Name_of_Measurement, double Value_LowerLimit, double Value_HighLimit, double MaximumTime_in_Minutes_Measurement_is_Constant, double BinSize_In_Minutes, SM_Logger logger, bool Source_is_Primary = false)
            : this(StationName_Source, StationName_Target, Name_of_Measurement, Name_of_Measurement, Value_LowerLimit, Value_HighLimit, Value_LowerLimit, Value_HighLimit, MaximumTime_in_Minutes_Measurement_is_Constant, BinSize_In_Minutes, logger, Source_is_Primary)
        {
            
        }

        /// <summary>
        /// Constructor, multiple models are built per each flow regime that is specified.
        /// </summary>
        /// <param name="StationName_Source">Name of source station</param>
        /// <param name="StationName_Target">Name of target station</param>
        /// <param name="Name_of_Measurement_Source">Name of Measurement at source </param>
        /// <param name="Name_of_Measurement_Target"> Name of measurement at target</param>
        /// <param name="Value_LowerLimit_Source"> Minimal value for measurement at source to be acceptable</param>
        /// <param name="Value_HighLimit_Source"> Maximal value for measurement at source to be acceptable</param>
        /// <param name="Value_LowerLimit_Target"> Minimal value for measurement at target to be acceptable</param>
        /// <param name="Value_HighLimit_Target"> Maximal value for measurement at target to be acceptable</param>
        /// <param name="MaximumTime_in_Minutes_Measurement_is_Constant">Maximal number of minutes before measurement is dropped</param>
        /// <param name="BinSize_In_Minutes">Construct data for flow time estimation in bins of BinSize_In_Minutes</param>
        /// <param name="logger">SM_Logger object</param>
        /// <param name="Source_is_Primary">Source station to be marked primary</param>
        public SM_Pair(string StationName_Source, string StationName_Target, string Name_of_Measurement_Source, string Name_of_Measurement_Target, double Value_LowerLimit_Source, double Value_HighLimit_Source, double Value_LowerLimit_Target, double Value_HighLimit_Target, double MaximumTime_in_Minutes_Measurement_is_Constant, double BinSize_In_Minutes, SM_Logger logger, bool Source_is_Primary = false)
        {
            // Copied from the constant at construction and serialized with the object, so a pair
            // loaded from file reports the version it was built with.
            this.Version = SM_Definitions.VERSION_SM;
            this.StationName_Source = StationName_Source;
            this.StationName_Target = StationName_Target;
            this.MeasurementName_Source = Name_of_Measurement_Source;
            this.MeasurementName_Target = Name_of_Measurement_Target;
            this.Valid_LowerLimit_Source = Value_LowerLimit_Source;
            this.Valid_UpperLimit_Source = Value_HighLimit_Source;
            this.Valid_LowerLimit_Target = Value_LowerLimit_Target;
            this.Valid_UpperLimit_Target = Value_HighLimit_Target;
            this.MaximumTime_in_Minutes_Measurement_is_Constant = MaximumTime_in_Minutes_Measurement_is_Constant;
            // The logger field is NonSerialized, so it is null after deserialization until
            // setLogger gives it a value again.
            this.Logger = logger;
            this.BinSize_In_Minutes = BinSize_In_Minutes;
            this.Source_is_Primary = Source_is_Primary;

            // updating state
            this.SM_State = new SM_Pair_State();

            // For stations "A" and "B" with measurement "Flow" on both sides, this yields
            // "A_Flow_B_Flow: ".
            this.Pair_Name_for_Logger = this.StationName_Source + "_" + this.MeasurementName_Source + "_" + this.StationName_Target + "_" + this.MeasurementName_Target + ": ";

        }

        /// <summary>
        /// Define names of K flow regimes that discretize flow state data
        /// </summary>
        /// <param name="regime_names"></param>
        public SM_Definitions.SM_OperationResult defineFlowRegimeNames(string[] regime_names)
        {
            try
            {
                // Names can only be set while the state code is still State_0_NotInitialized. Once
                // a fit or training has moved the code, replacing them is refused, which keeps the
                // regime indices stored in results and models tied to the same names.
                if (this.SM_State.Current_State_Code != SM_Definitions.SM_Pair_State_Code.State_0_NotInitialized)
                {
                    return new SM_Definitions.SM_OperationResult(false, "Flow regimes already defined for object");
                }
                else if (regime_names == null)
                {
                    return new SM_Definitions.SM_OperationResult(false, "Flow regimes missing");
                }
                else
                {
                    // The array is kept by reference. Regime integers passed later with the data
                    // are 0-based positions in it, and collect_worker_results sizes its arrays by
                    // its length. A regime value outside 0..Length-1 therefore makes collection
                    // throw, and the fit ends in the error state.
                    this.FlowRegime_Names = regime_names;
                    string ret_string = "Flow regimes defined";

                    // add_to_TS refuses any data until this flag is set.
                    SM_State.Regimes_Defined = true;

                    if (SM_Definitions.LOGS_TO_DEBUG)
                    {
                        Logger.Log(Pair_Name_for_Logger + "Flow regimes defined:", SM_Definitions.SM_Log_Entry_Type.Info);
                        for (int i = 0; i < regime_names.Length; i++)
                        {
                            Logger.Log(Pair_Name_for_Logger + "Regime " + (i+1) + " / " + regime_names.Length + " : " + regime_names[i], SM_Definitions.SM_Log_Entry_Type.Info);
                        }
                    }

                    return new SM_Definitions.SM_OperationResult(true, ret_string);
                }
            }
            catch (Exception exp)
            {
                Logger.Log(Pair_Name_for_Logger + "Error in defineFlowRegimeNames: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult(false, "Error in defineFlowRegimeNames, see log");
            }
        }

        /// <summary>
        /// Add data to the source station
        /// </summary>
        /// <param name="dates">Dates for data in source station</param>
        /// <param name="values">Measured value for data in source station</param>
        /// <param name="regimes">Flow regime found at data in source station </param>
        /// <param name="has_event">Is event occurring at data in source station </param>
        public SM_Definitions.SM_OperationResult add_Data_Source(DateTime[] dates, double[] values, int[] regimes, bool[] has_event)
        {
            try
            {
                if (SM_Definitions.LOGS_TO_DEBUG)
                {
                    Logger.Log(Pair_Name_for_Logger + "Adding data to source TS", SM_Definitions.SM_Log_Entry_Type.Info);
                }

                // The field is passed by ref so that add_to_TS can create the series on the first
                // call and store it back here. The source limits go to that new series.
                SM_Definitions.SM_OperationResult or = add_to_TS(ref TS_Source, dates, values, regimes, has_event, this.Valid_LowerLimit_Source, this.Valid_UpperLimit_Source);
                if (or.is_Success)
                {
                    // The flag is only ever raised, never cleared. A later failed insert leaves it
                    // true from an earlier success.
                    SM_State.Source_Data_Defined = true;                   
                }
                return or;
            }
            catch (Exception exp)
            {
                Logger.Log(Pair_Name_for_Logger + "Error in add_Data_Source: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult(false, "Error in add_Data_Source, see log");
            }
        }
       
        /// <summary>
        /// Add data to the target station
        /// </summary>
        /// <param name="dates">Dates for data in target station</param>
        /// <param name="values">Measured value for data in target station</param>
        /// <param name="regimes">Flow regime found at data in target station </param>
        /// <param name="has_event">Is event occurring at data in target station </param>
        public SM_Definitions.SM_OperationResult add_Data_Target(DateTime[] dates, double[] values, int[] regimes, bool[] has_event)
        {
            try
            {
                if (SM_Definitions.LOGS_TO_DEBUG)
                {
                    Logger.Log(Pair_Name_for_Logger + "Adding data to target TS:", SM_Definitions.SM_Log_Entry_Type.Info);
                }

                // Same as the source path, but with the target limits and the target field.
                SM_Definitions.SM_OperationResult or = add_to_TS(ref TS_Target, dates, values, regimes, has_event, this.Valid_LowerLimit_Target, this.Valid_UpperLimit_Target);
                if (or.is_Success)
                {
                    SM_State.Target_Data_Defined = true;
                   
                }
                return or;
            }
            catch (Exception exp)
            {
                Logger.Log(Pair_Name_for_Logger + "Error in add_Data_Target: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult(false, "Error in add_Data_Target, see log");
            }
        }

        /// <summary>
        /// Add data to source or destination 
        /// </summary>
        /// <param name="TS">TS could be either target or source</param>
        /// <param name="dates">Dates for data in  station</param>
        /// <param name="values">Measured value for data in station</param>
        /// <param name="regimes">Flow regime found at data in station</param>
        /// <param name="has_event">Is event occurring at data in station</param>
        /// <param name="low_limit">Valid lower limit for measurment</param>
        /// <param name="high_limit">Valid high limit for measurment</param>
        SM_Definitions.SM_OperationResult add_to_TS(ref SM_Pair_TimeSeries TS, DateTime[] dates, double[] values, int[] regimes, bool[] has_event, double low_limit, double high_limit)
        {
            try
            {
                // Regime names must exist before data is accepted, because regime values in the
                // data are indices into them.
                if (!SM_State.Regimes_Defined)
                {
                    return new SM_Definitions.SM_OperationResult(false, "Flow regime not defined");
                }

                if (TS == null)
                {
                    // The series is built on the first insert with the pair's bin size,
                    // constant-value time and the given limits. Later inserts reuse it, so these
                    // settings are fixed for that series from then on.
                    TS = new SM_Pair_TimeSeries(Logger, this.BinSize_In_Minutes, this.MaximumTime_in_Minutes_Measurement_is_Constant, low_limit, high_limit);
                    if(SM_Definitions.LOGS_TO_DEBUG) Logger.Log(Pair_Name_for_Logger + "TS object created", SM_Definitions.SM_Log_Entry_Type.Info);
                }

                // This length check runs after the series is created, so a call with unequal
                // arrays can still leave an empty series in place. insertMeasurements repeats the
                // same check.
                if (dates.Length != values.Length || dates.Length != regimes.Length || dates.Length != has_event.Length)
                {
                    return new SM_Definitions.SM_OperationResult(false, "Data arrays not similar length");
                }

                SM_Definitions.SM_OperationResult outcome;

                // A failure result from the series is returned unchanged, so its description
                // reaches the caller.
                outcome = TS.insertMeasurements(dates, values, regimes, has_event);

                return outcome;
            }
            catch (Exception exp)
            {
                Logger.Log(Pair_Name_for_Logger + "Error in add_to_TS: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult(false, "Error in add_to_TS, see log.");
            }
        }

        /// <summary>
        /// Define parameters for flow time estimation
        /// </summary>
        /// <param name="Correlation_Type"></param>
        /// <param name="Minimal_Lag_Time_In_Minutes"></param>
        /// <param name="Window_Size_In_Minutes"></param>
        /// <param name="Maximal_Lag_Time_In_Minutes"></param>
        /// <param name="Lag_Time_Resolution_In_Minutes"></param>
        /// <param name="WindowStep_In_Minutes"></param>
        /// <param name="Start_Date_For_FlowTime_Estimation"></param>
        /// <param name="End_Date_For_FlowTime_Estimation"></param>
        /// <param name="Number_Of_Partitions_For_Flow_Time_Estimation"></param>
        /// <param name="Number_of_Consequent_Seconds_for_Partition_Block"></param>
        /// <param name="Flowtime_selection_by_max"></param>
        public SM_Definitions.SM_OperationResult define_FlowTime_Estimation_Parameters(SM_Definitions.SM_Correlation_Type Correlation_Type,
                double Window_Size_In_Minutes,
                double Minimal_Lag_Time_In_Minutes,
                double Maximal_Lag_Time_In_Minutes,
                double Lag_Time_Resolution_In_Minutes,
                double WindowStep_In_Minutes,
                DateTime Start_Date_For_FlowTime_Estimation,
                DateTime End_Date_For_FlowTime_Estimation, 
                int Number_Of_Partitions_For_Flow_Time_Estimation, long Number_of_Consequent_Seconds_for_Partition_Block = SM_Definitions.NUMBER_OF_SECONDS_IN_WEEK, bool Flowtime_selection_by_max = true)
        {
            try
            {
                // Every value is stored as given. They can be replaced at any time and take effect
                // on the next perform_Fit; results already computed are not recomputed.
                this.Correlation_Type = Correlation_Type;
                this.Window_Size_In_Minutes = Window_Size_In_Minutes;
                this.Minimal_Lag_Time_In_Minutes = Minimal_Lag_Time_In_Minutes;
                this.Maximal_Lag_Time_In_Minutes = Maximal_Lag_Time_In_Minutes;
                this.Lag_Time_Resolution_In_Minutes = Lag_Time_Resolution_In_Minutes;
                this.WindowStep_In_Minutes = WindowStep_In_Minutes;
                this.Start_Date_For_FlowTime_Estimation = Start_Date_For_FlowTime_Estimation;
                this.End_Date_For_FlowTime_Estimation = End_Date_For_FlowTime_Estimation;
                this.Number_Of_Partitions_For_Flow_Time_Estimation = Number_Of_Partitions_For_Flow_Time_Estimation;
                // The default block length is SM_Definitions.NUMBER_OF_SECONDS_IN_WEEK seconds.
                // The worker turns it into a whole number of bins, rounded up.
                this.Number_of_Consequent_Seconds_for_Partition_Block = Number_of_Consequent_Seconds_for_Partition_Block;
                this.Flowtime_selection_by_max = Flowtime_selection_by_max;

                // perform_Fit needs this flag along with the regime flag and both data flags.
                SM_State.Parameters_Defined = true;

                if (SM_Definitions.LOGS_TO_DEBUG)
                {
                    Logger.Log(Pair_Name_for_Logger + "Flowtime estimation parameters updated", SM_Definitions.SM_Log_Entry_Type.Info);
                }

                return new SM_Definitions.SM_OperationResult(true, "FlowTime Estimation Parameters defined");
            }
            catch (Exception exp)
            {
                Logger.Log(Pair_Name_for_Logger + "Error in define_FlowTime_Estimation_Parameters: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult(false, "Error in define_FlowTime_Estimation_Parameters, see log");
            }
        }

        /// <summary>
        /// Compute lag for vec2 shifted by lag with regards to vec1 using correlation defined by corr_type and using the Windowing parameters defined by this object
        /// </summary>
        /// <param name="vec1"></param>
        /// <param name="vec2"></param>
        /// <param name="data_available_1"></param>
        /// <param name="data_available_2"></param>
        /// <param name="regime_1"></param>
        /// <param name="regime_2"></param>
        /// <param name="lag_in_bins"></param>
        /// <param name="window_size_in_bins"></param>
        /// <param name="window_step"></param>
        /// <param name="Nr_partitions"></param>
        /// <param name="corr_type"></param>
        /// <param name="regime_by_target"></param>
        /// <returns></returns>
        private async Task<FlowTime_Computation_Worker> Compute_lag_Async(double[] vec1, double[] vec2, bool[] data_available_1, bool[] data_available_2, int[] regime_1, int[] regime_2, int lag_in_bins, int window_size_in_bins, int window_step, int Nr_partitions, SM_Definitions.SM_Correlation_Type corr_type, bool regime_by_target)
        {
            try
            {
               
                // The body has no await, so the whole window scan runs inside the worker
                // constructor as soon as this method is called, and the returned task is already
                // complete. An exception is logged and gives a null worker, which makes
                // collect_worker_results fail when it reads Corr_List.
                return new FlowTime_Computation_Worker(vec1, vec2, data_available_1, data_available_2, regime_1, regime_2, lag_in_bins, window_size_in_bins, window_step, Nr_partitions, corr_type, regime_by_target, this.TS_Source.get_Binsize_in_Ticks(), this.Number_of_Consequent_Seconds_for_Partition_Block);
            }
            catch (Exception exp)
            {
                this.Logger.Log(this.Pair_Name_for_Logger + "error in Compute_lag_Async: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return null;
            }
        }
     
        /// <summary>
        /// Performs the fitting between the primary/source and secondary/target time series
        /// This function should be called to re-fit the data to some new constructed time series or, e.g., to try different parameters
        /// It is assumed Parameters, Source, Target and Regimes are already defined.
        /// </summary>
        public async void perform_Fit()
        {         
            try
            {
                // All four flags set by the define and add methods are required. Otherwise the
                // call only logs and returns, and the state code stays as it was.
                if (!SM_State.Parameters_Defined || !SM_State.Regimes_Defined || !SM_State.Source_Data_Defined || !SM_State.Target_Data_Defined)
                {
                    this.Logger.Log(Pair_Name_for_Logger + "Cannot perform_Fit: Parameters,state, source or target undefined. Check object state.", SM_Definitions.SM_Log_Entry_Type.Error);
                    return;
                }

                DateTime start_time = DateTime.Now;

                // As an async void method it cannot be awaited. Callers learn the outcome only
                // through SM_State, which ends at State_2 on success or State_E on error.
                this.SM_State.update(SM_Definitions.SM_Pair_State_Code.State_1_Running_Flow_Time_Estimation, "Running flow time estimation, started " + start_time.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo));

                // Obtain time series as continuous flattenned discretized data series
                SM_Pair_TimeSeries.SM_Pair_FlattenSeries_Object O_Source = TS_Source.getSeries_from_Dates(Start_Date_For_FlowTime_Estimation, End_Date_For_FlowTime_Estimation);
                // Both series are cut with the same dates and the same bin size, so all their
                // arrays have equal length and index i means the same bin in source and target.
                SM_Pair_TimeSeries.SM_Pair_FlattenSeries_Object O_Target = TS_Target.getSeries_from_Dates(Start_Date_For_FlowTime_Estimation, End_Date_For_FlowTime_Estimation);

                // getSeries_from_Dates returns null when flattening or cutting fails. Throwing
                // here sends control to the catch block, which sets the error state.
                if (O_Source == null)
                {
                    throw new Exception("Source series retreived is null");
                }
                if (O_Target == null)
                {
                    throw new Exception("Target series retreived is null");
                }

                double[] vec1 = O_Source.values;
                double[] vec2 = O_Target.values;
                bool[] date_available_1 = O_Source.data_available;
                bool[] date_available_2 = O_Target.data_available;
                int[] regime_1 = O_Source.flow_regime;
                int[] regime_2 = O_Target.flow_regime;

                long binsize_in_ticks = this.TS_Source.get_Binsize_in_Ticks();

                // Compute parameter sets in Ticks
                int window_size_in_bins = (int)Math.Ceiling(Window_Size_In_Minutes / BinSize_In_Minutes);
                // Window size, window step and lag resolution are all converted to bins by
                // ceiling. With 10-minute bins, a 60-minute window becomes 6 bins and a 15-minute
                // step becomes 2.
                int window_step_in_bins = (int)Math.Ceiling(WindowStep_In_Minutes / BinSize_In_Minutes);
                int lag_time_step_in_bins = (int)Math.Ceiling(Lag_Time_Resolution_In_Minutes / BinSize_In_Minutes);

                // Create Lag times from the data min and max
                List<double> Lag_Times_List = new List<double>();
                List<int> Lag_Times_in_Bins_List = new List<int>();

                // Starts below any real lag so that the loop body runs at least once.
                double lastadded = double.MinValue;
                int lastaddedint = int.MinValue;
                double lag_time = this.Minimal_Lag_Time_In_Minutes;
                // The lag in bins is found by ceiling division. With 10-minute bins, a 5-minute
                // lag maps to 1 bin and a 0-minute lag to 0.
                int lag_in_bins = (int)Math.Ceiling(lag_time / this.BinSize_In_Minutes);
                // Trace with minimum 0, maximum 30, resolution 5 and 10-minute bins. Lags 0, 5, 15
                // and 25 minutes are kept as bins 0, 1, 2 and 3, while 10, 20 and 30 repeat a bin
                // and are skipped. Then 35 minutes (bin 4) is added and ends the loop, because the
                // test looks only at the last added lag.
                while (lastadded <= this.Maximal_Lag_Time_In_Minutes)
                {
                    // Only the first minute value that reaches a new bin count is kept, so every
                    // entry has a distinct bin shift and no lag is scored twice.
                    if (lag_in_bins != lastaddedint)
                    {
                        Lag_Times_List.Add(lag_time);
                        Lag_Times_in_Bins_List.Add(lag_in_bins);
                        lastadded = lag_time;
                        lastaddedint = lag_in_bins;
                    }
                    lag_time += this.Lag_Time_Resolution_In_Minutes;
                    lag_in_bins = (int)Math.Ceiling(lag_time / this.BinSize_In_Minutes);
                }
                double[] Lags_in_Minutes = Lag_Times_List.ToArray(); // smalles resolution
                int[] Lags_in_Bins = Lag_Times_in_Bins_List.ToArray(); // at bin resolution, no two lag times have the same bin nr


                // Two task sets with one task per distinct lag each. Both sets compute the same
                // window correlations and differ only in which series supplies each window's
                // regime and partition.
                Task<FlowTime_Computation_Worker>[] task_arr = new Task<FlowTime_Computation_Worker>[Lags_in_Bins.Length];

                Task<FlowTime_Computation_Worker>[] Task_Arr_By_Source = new Task<FlowTime_Computation_Worker>[Lags_in_Bins.Length];

                for (int i = 0; i < Lags_in_Bins.Length; i++)
                {
                    if (SM_Definitions.LOGS_TO_DEBUG)
                    {
                        Logger.Log(Pair_Name_for_Logger + "Started Async workers (" + (i + 1) + "/" + Lags_in_Bins.Length + " )  for lag: " + Lags_in_Minutes[i] + " Minutes, Bin shift: " + Lags_in_Bins[i], SM_Definitions.SM_Log_Entry_Type.Info);
                    }

                    // true takes the regime and partition from the target series position; the
                    // second call below takes them from the source.
                    task_arr[i] = Compute_lag_Async(vec1, vec2, date_available_1, date_available_2, regime_1, regime_2, Lags_in_Bins[i], window_size_in_bins, window_step_in_bins, this.Number_Of_Partitions_For_Flow_Time_Estimation, this.Correlation_Type, true);
                    Task_Arr_By_Source[i] = Compute_lag_Async(vec1, vec2, date_available_1, date_available_2, regime_1, regime_2, Lags_in_Bins[i], window_size_in_bins, window_step_in_bins, this.Number_Of_Partitions_For_Flow_Time_Estimation, this.Correlation_Type, false);
                }

              
                // WhenAll keeps the input order, so result i belongs to Lags_in_Minutes[i] and
                // Lags_in_Bins[i]. collect_worker_results depends on that alignment.
                FlowTime_Computation_Worker[] _worker_results_by_Target = await Task.WhenAll(task_arr);

                FlowTime_Computation_Worker[] _worker_results_by_Source = await Task.WhenAll(Task_Arr_By_Source);

                // The fields are replaced before collection. If collection fails, they hold partly
                // filled objects while the state code reports the error.
                this.Fit_Results_Obj = new SM_Fit_results();
                bool results_collected_target = this.collect_worker_results(Lags_in_Minutes, Lags_in_Bins, _worker_results_by_Target, this.Fit_Results_Obj);

                this.Fit_Results_Obj_Regimes_by_Source = new SM_Fit_results();
                bool results_collected_source = this.collect_worker_results(Lags_in_Minutes, Lags_in_Bins, _worker_results_by_Source, this.Fit_Results_Obj_Regimes_by_Source);



                // State 2 is reached only when both result objects were collected.
                if (results_collected_target && results_collected_source)
                {
                    if (SM_Definitions.LOGS_TO_DEBUG)
                    {
                        Logger.Log(Pair_Name_for_Logger + "All Async workers finished (" + Lags_in_Bins.Length + " Workers)", SM_Definitions.SM_Log_Entry_Type.Info);
                    }
                    start_time = DateTime.Now;
                    // Recorded only on success, so a failed run keeps the previous time.
                    this.LastTime_FlowTime_Estimation = DateTime.Now;
                    SM_State.update(SM_Definitions.SM_Pair_State_Code.State_2_FlowTimeEstimation_Complete, "Done flow time estimation, ended at " + start_time.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo));
                }
                else
                {
                    this.SM_State.update(SM_Definitions.SM_Pair_State_Code.State_E_Error_See_Description, " Error collecting async worker results.");
                }
            }
            catch (Exception exp)
            {
                DateTime end_time = DateTime.Now;
                // Any exception in the run ends in the error state, including a null series or a
                // null worker. Result fields assigned before the exception stay as they are.
                SM_State.update(SM_Definitions.SM_Pair_State_Code.State_E_Error_See_Description, "Error at flow time estimation, see log. ");

                Logger.Log(Pair_Name_for_Logger + "Error in perform_Fit: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
            }
        }


        /// <summary>
        /// Collect workers results into a SM_Definitions.SM_Fit_results.
        /// Before using this object, stages of worker starting must be complete, as well as data aggregation
        /// </summary>
        /// <param name="Lags_in_Minutes"> Lags in Minutes, each index corresponds to a task in Worker_Results</param>
        /// <param name="Lags_in_Bins">Lags in Bins, each index corresponds to a task in Worker_Results</param>
        /// <param name="Worker_Results">the results of the workers, after they were aggregated</param>
        /// <param name="object_to_aggregate_to">Empty object that will be filled - at least in the case of flow time estimation results objects will be more than one, e.g., one results_object_target and another results_object_source</param>
        /// <returns>success or not</returns>
        public bool collect_worker_results(double[] Lags_in_Minutes, int[] Lags_in_Bins, FlowTime_Computation_Worker[] Worker_Results, SM_Fit_results object_to_aggregate_to)
        {
            try
            {
                // The lag arrays are shared by reference with the caller, not copied.
                object_to_aggregate_to.DelayTime_in_Minutes_by_index = Lags_in_Minutes;
                object_to_aggregate_to.DelayTime_in_Bins_by_index = Lags_in_Bins;

                int N_delaytimes = Lags_in_Minutes.Length;
                int N_regimes = this.FlowRegime_Names.Length;
                // The partition count is read from the pair, so it has to equal the Nr_partitions
                // given to the workers. That holds when this is called from perform_Fit.
                int N_Partitions = this.Number_Of_Partitions_For_Flow_Time_Estimation;

                // All accumulators start at zero and are indexed [lag index, regime] or [lag
                // index, regime, partition].
                object_to_aggregate_to.Score_by_Delay_Time_Index_and_Regime = new double[N_delaytimes, N_regimes];
                // Average partition sum of scores
                object_to_aggregate_to.Partition_Scores_by_Index_and_Regime_and_Partition = new double[N_delaytimes, N_regimes, N_Partitions];
                // Total number of windows at each lag time
                object_to_aggregate_to.Number_of_Windows_by_Delay_Time_Index_and_Regime = new int[N_delaytimes, N_regimes];
                // Total number of windows at each lag time within each iteration
                object_to_aggregate_to.Partition_Number_of_Windows_by_Delay_Time_Index_and_Regime_and_Partition = new int[N_delaytimes, N_regimes, N_Partitions];

                int regime;
                int partition_number;
                double corr;
                // delay_index is the position in Worker_Results, which must line up with the two
                // lag arrays.
                for (int delay_index = 0; delay_index < Worker_Results.Length; delay_index++)
                {
                    foreach (FlowTime_Computation_Result_Window_Result R in Worker_Results[delay_index].Corr_List)
                    {

                        regime = R.regime;
                        partition_number = R.Partition_Number;
                        corr = R.Window_Correlation;
                        // Windows whose correlation is NaN are left out of both the sum and the
                        // window count.
                        if (!double.IsNaN(corr))
                        {
                            object_to_aggregate_to.Score_by_Delay_Time_Index_and_Regime[delay_index, regime] += corr;
                            object_to_aggregate_to.Partition_Scores_by_Index_and_Regime_and_Partition[delay_index, regime, partition_number] += corr;

                            object_to_aggregate_to.Number_of_Windows_by_Delay_Time_Index_and_Regime[delay_index, regime]++;
                            object_to_aggregate_to.Partition_Number_of_Windows_by_Delay_Time_Index_and_Regime_and_Partition[delay_index, regime, partition_number]++;
                        }
                    }
                }

                // Turns sums into averages for each lag and regime. A lag and regime pair with no
                // counted window divides zero by zero and holds NaN.
                for (int reg = 0; reg < N_regimes; reg++)
                {
                    for (int l = 0; l < N_delaytimes; l++)
                    {
                        // Move the sum to the average sum at each lag time
                        for (int p = 0; p < N_Partitions; p++)
                        {
                            // Each partition sum is divided by the total window count for that lag
                            // and regime, not by the partition's own count, so partition scores
                            // add up to the overall score. With 10 windows summing to 6, of which
                            // 3 in partition p sum to 1.5, the score is 0.6 and the partition
                            // score 0.15.
                            object_to_aggregate_to.Partition_Scores_by_Index_and_Regime_and_Partition[l, reg, p] = object_to_aggregate_to.Partition_Scores_by_Index_and_Regime_and_Partition[l, reg, p] / object_to_aggregate_to.Number_of_Windows_by_Delay_Time_Index_and_Regime[l, reg];
                        }
                        // Average correlation over all counted windows at this lag for this
                        // regime.
                        object_to_aggregate_to.Score_by_Delay_Time_Index_and_Regime[l, reg] = object_to_aggregate_to.Score_by_Delay_Time_Index_and_Regime[l, reg] / object_to_aggregate_to.Number_of_Windows_by_Delay_Time_Index_and_Regime[l, reg];
                    }
                }
                


                // determine index of flowtime for each regime by its score
                int[] max_index = new int[N_regimes];
                // For each regime and partition, the lag chosen when that partition is left out.
                int[,] max_partition_index = new int[N_regimes, N_Partitions];
                // +1 picks the highest score and -1 the lowest, because the sign flips both sides
                // of every comparison.
                double minmax = 1;
                if (!this.Flowtime_selection_by_max)
                {
                    minmax = -1;
                }

                for (int reg = 0; reg < N_regimes; reg++)
                {
                    for (int l = 0; l < N_delaytimes; l++)
                    {
                        for (int p = 0; p < N_Partitions; p++)
                        {
                            // Score minus partition score equals the sum over windows outside
                            // partition p, divided by the total count. With the numbers above, 0.6
                            // - 0.15 = 0.45 = 4.5 / 10. The lag with the best held-out value is
                            // kept, and because of >= a tie goes to the later, larger lag.
                            if (minmax * (object_to_aggregate_to.Score_by_Delay_Time_Index_and_Regime[l, reg] - object_to_aggregate_to.Partition_Scores_by_Index_and_Regime_and_Partition[l, reg, p]) >= minmax * (object_to_aggregate_to.Score_by_Delay_Time_Index_and_Regime[max_partition_index[reg, p], reg] - object_to_aggregate_to.Partition_Scores_by_Index_and_Regime_and_Partition[max_partition_index[reg, p], reg, p]))
                            {
                                max_partition_index[reg, p] = l;
                            }
                        }
                        // Best overall average per regime. The comparison starts against index 0,
                        // and with >= the last of several equal scores wins.
                        if (minmax * object_to_aggregate_to.Score_by_Delay_Time_Index_and_Regime[l, reg] >= minmax * object_to_aggregate_to.Score_by_Delay_Time_Index_and_Regime[max_index[reg], reg])
                        {
                            max_index[reg] = l;
                        }
                    }
                }

                object_to_aggregate_to.Selected_Partition_Delay_time_in_minutes_by_Regime_and_Partition = new double[N_regimes, N_Partitions];
                object_to_aggregate_to.Selected_Partition_Delay_time_in_Bins_by_Regime_and_Partition = new int[N_regimes, N_Partitions];
                object_to_aggregate_to.Partition_Number_of_Windows_by_Regime_and_Partition = new int[N_regimes, N_Partitions];

                object_to_aggregate_to.Selected_Delay_Time_in_Minutes_by_Regime = new double[N_regimes];
                object_to_aggregate_to.Number_of_Windows_by_Regime = new int[N_regimes];
                // All entries start false. setFlowTimeManually_ByFlowRegime_Index sets them later.
                object_to_aggregate_to.Selected_Delay_Time_Set_Manually = new bool[N_regimes];

                object_to_aggregate_to.Error_Estimation_by_regime = new double[N_regimes];

                int by_delay_time_index = -1;
                int by_partition_index = -1;
                double var = 0; // SampleVariance based on the mean per regime
                for (int reg = 0; reg < N_regimes; reg++)
                {
                    var = 0;
                    double[] partition_minutes = new double[N_Partitions];
                    by_delay_time_index = max_index[reg];
                    // The chosen flow time is the candidate lag at the best overall index, so it
                    // is always one of the listed lags until it is set by hand.
                    object_to_aggregate_to.Selected_Delay_Time_in_Minutes_by_Regime[reg] = object_to_aggregate_to.DelayTime_in_Minutes_by_index[by_delay_time_index];
                    object_to_aggregate_to.Number_of_Windows_by_Regime[reg] = object_to_aggregate_to.Number_of_Windows_by_Delay_Time_Index_and_Regime[by_delay_time_index, reg];
                    for (int p = 0; p < N_Partitions; p++)
                    {
                        // For each partition, record the held-out lag in minutes and in bins, plus
                        // that partition's window count at that lag.
                        by_partition_index = max_partition_index[reg, p];
                        object_to_aggregate_to.Selected_Partition_Delay_time_in_minutes_by_Regime_and_Partition[reg, p] = object_to_aggregate_to.DelayTime_in_Minutes_by_index[by_partition_index];
                        partition_minutes[p] = object_to_aggregate_to.Selected_Partition_Delay_time_in_minutes_by_Regime_and_Partition[reg, p];


                        object_to_aggregate_to.Selected_Partition_Delay_time_in_Bins_by_Regime_and_Partition[reg, p] = object_to_aggregate_to.DelayTime_in_Bins_by_index[by_partition_index];
                        object_to_aggregate_to.Partition_Number_of_Windows_by_Regime_and_Partition[reg, p] = object_to_aggregate_to.Partition_Number_of_Windows_by_Delay_Time_Index_and_Regime_and_Partition[by_partition_index, reg, p];
                        var += Math.Pow(object_to_aggregate_to.Selected_Partition_Delay_time_in_minutes_by_Regime_and_Partition[reg, p] - object_to_aggregate_to.Selected_Delay_Time_in_Minutes_by_Regime[reg], 2);
                    }

                    // Spread of the held-out choices: half the distance between their 0.75 and
                    // 0.25 quantiles, as computed by SM_Util.computeQuantile. If every partition
                    // picks the same lag, this is 0.
                    object_to_aggregate_to.Error_Estimation_by_regime[reg] = (SM_Util.computeQuantile(partition_minutes, 0.75) - SM_Util.computeQuantile(partition_minutes, 0.25)) / 2.0;
                }

                return true;
            }
            catch (Exception exp)
            {
                object_to_aggregate_to = null;

                Logger.Log(Pair_Name_for_Logger + "Error in collect_worker_results:" + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return false;
            }

        }

        /// <summary>
        /// Gets Fit results object - object must be != null
        /// </summary>
        public SM_Fit_results Get_Fit_Results()
        {
            // Returns the live object, so a caller's changes alter this pair's results. It is null
            // before the first fit or copy.
            return Fit_Results_Obj;
        }

        /// <summary>
        /// Description function, describes a SM_pair to log.
        /// </summary>
        public SM_Definitions.SM_OperationResult describe_FlowTime_Estimation_to_Directory(string directory)
        {
            try
            {
                // Only the result object with regimes by target is written; the by-source object
                // is not.
                if (Fit_Results_Obj == null)
                {
                    throw new Exception("Fit_Results_Obj is null, no fit results to describe");
                }


                // File names are fixed and joined to directory with "/". If any write throws, the
                // remaining files are skipped and a failure result is returned.
                SM_CSV_Operations.writeArrayToFile_1D<string>(this.FlowRegime_Names, new string[] { "Regime_Name" }, directory + "/FlowRegime_Names.csv");

                // Fit results
                SM_CSV_Operations.writeArrayToFile_1D<int>(this.Fit_Results_Obj.DelayTime_in_Bins_by_index, new string[] { "Lag_ID"}, directory + "/DelayTime_in_Bins.csv");
                SM_CSV_Operations.writeArrayToFile_1D<double>(this.Fit_Results_Obj.DelayTime_in_Minutes_by_index, new string[] { "Lag_ID"}, directory + "/DelayTime_in_Minutes.csv");
                SM_CSV_Operations.writeArrayToFile_1D<double>(this.Fit_Results_Obj.Selected_Delay_Time_in_Minutes_by_Regime, new string[] { "Regime_ID" }, directory + "/Selected_Delay_Time_in_Minutes_by_Regime.csv");
                SM_CSV_Operations.writeArrayToFile_1D<bool>(this.Fit_Results_Obj.Selected_Delay_Time_Set_Manually, new string[] { "Regime_ID" }, directory + "/Selected_Delay_Time_Set_Manually.csv");
                
                
                
                SM_CSV_Operations.writeArrayToFile_2D<double>(this.Fit_Results_Obj.Score_by_Delay_Time_Index_and_Regime, new string[] { "Lag_ID", "Regime_ID" }, directory + "/Score_by_Delay_Time_Index_and_Regime.csv");
                SM_CSV_Operations.writeArrayToFile_3D<double>(this.Fit_Results_Obj.Partition_Scores_by_Index_and_Regime_and_Partition, new string[] { "Lag_ID", "Regime_ID", "Part_ID" }, directory + "/Partition_Scores_by_Index_and_Regime_and_Partition.csv");

                SM_CSV_Operations.writeArrayToFile_2D<double>(this.Fit_Results_Obj.Selected_Partition_Delay_time_in_minutes_by_Regime_and_Partition, new string[] { "Regime_ID", "Part_ID" }, directory + "/Selected_Partition_Delay_time_in_minutes_by_Regime_and_Partition.csv");
                SM_CSV_Operations.writeArrayToFile_2D<int>(this.Fit_Results_Obj.Selected_Partition_Delay_time_in_Bins_by_Regime_and_Partition, new string[] { "Regime_ID", "Part_ID" }, directory + "/Selected_Partition_Delay_time_in_Bins_by_Regime_and_Partition.csv");


                SM_CSV_Operations.writeArrayToFile_1D<double>(this.Fit_Results_Obj.Error_Estimation_by_regime, new string[] { "Regime_ID"}, directory + "/Error_Estimation_by_regime.csv");
                SM_CSV_Operations.writeArrayToFile_1D<int>(this.Fit_Results_Obj.Number_of_Windows_by_Regime, new string[] { "Regime_ID" }, directory + "/Number_of_Windows_by_Regime.csv");
                SM_CSV_Operations.writeArrayToFile_2D<int>(this.Fit_Results_Obj.Partition_Number_of_Windows_by_Regime_and_Partition, new string[] { "Regime_ID", "Part_ID" }, directory + "/Partition_Number_of_Windows_by_Regime_and_Partition.csv");


                SM_CSV_Operations.writeArrayToFile_2D<int>(this.Fit_Results_Obj.Number_of_Windows_by_Delay_Time_Index_and_Regime, new string[] { "Lag_ID", "Regime_ID" }, directory + "/Number_of_Windows_by_Delay_Time_Index_and_Regime.csv");
                SM_CSV_Operations.writeArrayToFile_3D<int>(this.Fit_Results_Obj.Partition_Number_of_Windows_by_Delay_Time_Index_and_Regime_and_Partition, new string[] { "Lag_ID", "Regime_ID", "Part_ID" }, directory + "/Partition_Number_of_Windows_by_Delay_Time_Index_and_Regime_and_Partition.csv");

           
                return new SM_Definitions.SM_OperationResult(true, "SM_Pair described to log.");
            }
            catch (Exception exp)
            {
                Logger.Log(Pair_Name_for_Logger + "error in describe_FlowTime_Estimation_to_Directory: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult(false, "Error while describing FlowTime_Estimation to dir, see log for details");
            }
        }
        
        /// <summary>
        /// Copy flow time estimation from another SM_Pair
        /// </summary>
        /// <param name="pair_to_copy_flowtime_estimation_from">SM_Pair to copy flow time estimates from</param>
        /// <returns></returns>
        public SM_Definitions.SM_OperationResult copy_FlowTime_Estimation_From_Pair(SM_Pair pair_to_copy_flowtime_estimation_from)
        {
            // Fit results
            if (pair_to_copy_flowtime_estimation_from.Fit_Results_Obj == null)
            {
                // Both result objects must exist on the other pair, for example after its
                // perform_Fit succeeded.
                return new SM_Definitions.SM_OperationResult(false, "Cannot copy flow time estimates, Fit_Results_Obj is null on source pair");              
            }
            else if (pair_to_copy_flowtime_estimation_from.Fit_Results_Obj_Regimes_by_Source == null)
            {
                return new SM_Definitions.SM_OperationResult(false, "Cannot copy flow time estimates, Fit_Results_Obj_Regimes_by_Source is null on source pair");                
            }
            else if (pair_to_copy_flowtime_estimation_from.FlowRegime_Names.Length != this.FlowRegime_Names.Length)
            {
                return new SM_Definitions.SM_OperationResult(false, "Cannot copy, flow regimes do not match between SM_pairs");
            }
            else
            {
                for(int i=0; i< pair_to_copy_flowtime_estimation_from.FlowRegime_Names.Length; i++)
                {
                    if (!pair_to_copy_flowtime_estimation_from.FlowRegime_Names[i].Equals(this.FlowRegime_Names[i]))
                    {
                        return new SM_Definitions.SM_OperationResult(false, "Cannot copy, flow regimes do not match between SM_pairs");                        
                    }
                }

                // The copy constructor allocates new arrays. Later edits on either pair, such as a
                // manual flow time, therefore do not reach the other.
                this.Fit_Results_Obj = new SM_Fit_results(pair_to_copy_flowtime_estimation_from.Fit_Results_Obj);
                this.Fit_Results_Obj_Regimes_by_Source = new SM_Fit_results(pair_to_copy_flowtime_estimation_from.Fit_Results_Obj_Regimes_by_Source);
                this.LastTime_FlowTime_Estimation = System.DateTime.Now;
                
            }
            // SM_State is not changed here. train_Prediction_Model needs only Fit_Results_Obj plus
            // the regime and data flags, so it can run next.
            return new SM_Definitions.SM_OperationResult(true, "Flow time estimation copied from link, retrain prediction object if possible");
        }

        /// <summary>
        /// Set flow time for a given flow regime manually (ID 0-based index)
        /// </summary>
        /// <param name="flow_regime_id"></param>
        /// <param name="flowtime_in_minutes"></param>
        public SM_Definitions.SM_OperationResult setFlowTimeManually_ByFlowRegime_Index(int flow_regime_id, double flowtime_in_minutes)
        {
            try
            {
                // An index outside the regime range throws, and like a missing fit it becomes a
                // failure result carrying the message below.
                if (this.Fit_Results_Obj == null)
                {
                    throw new Exception("Flow time estimate unavailable, cannot set flow time manually for regime");
                }
                // The manual flag records that this value no longer comes from the fit. The lag
                // lists and scores stay as computed.
                this.Fit_Results_Obj.Selected_Delay_Time_Set_Manually[flow_regime_id] = true;
                this.Fit_Results_Obj.Selected_Delay_Time_in_Minutes_by_Regime[flow_regime_id] = flowtime_in_minutes;
                // The by-source copy changes only when the source is primary, the case in which
                // training and prediction read it. Otherwise only Fit_Results_Obj changes, which
                // is the object read in that case.
                if (this.Source_is_Primary && this.Fit_Results_Obj_Regimes_by_Source != null)
                {
                    this.Fit_Results_Obj_Regimes_by_Source.Selected_Delay_Time_Set_Manually[flow_regime_id] = true;
                    this.Fit_Results_Obj_Regimes_by_Source.Selected_Delay_Time_in_Minutes_by_Regime[flow_regime_id] = flowtime_in_minutes;
                }
                return new SM_Definitions.SM_OperationResult(true, "Manual flow time set successfully");
            }
            catch (Exception exp)
            {

                String message_to_user = "Could not set time manually, reset time, retrain flow estimates or copy flow times from other pair.";
                Logger.Log(Pair_Name_for_Logger + "Error in setFlowTimeManually_ByFlowRegime_Index:" + exp.StackTrace + " " + exp.Message + ". " + message_to_user, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult(false, message_to_user);
            }
        }

        /// <summary>
        /// Set flow time for a given flow regime manually (named-based)
        /// </summary>
        /// <param name="flow_regime_name"></param>
        /// <param name="flowtime_in_minutes"></param>
        public SM_Definitions.SM_OperationResult setFlowTimeManually_ByFlowRegime_Name(string flow_regime_name, double flowtime_in_minutes)
        {
            try
            {
                // A -1 from the lookup is turned into an exception so that both failure paths
                // share the same message.
                int regime_index = this.find_Regime_by_name(flow_regime_name);
                if (regime_index == -1)
                {
                    throw new Exception("Flow regime name " + flow_regime_name + " not found!");
                }

                return setFlowTimeManually_ByFlowRegime_Index(regime_index, flowtime_in_minutes);
            }
            catch (Exception exp)
            {
                String message_to_user = "Could not set time manually, reset time, retrain flow estimates or copy flow times from other pair.";
                Logger.Log(Pair_Name_for_Logger + "Error in setFlowTimeManually_ByFlowRegime_Name:" + exp.StackTrace + " " + exp.Message + ". " + message_to_user, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult(false, message_to_user);
            }
        }


        /// <summary>
        /// Returns the primary TS object (either target or source)
        /// </summary>
        public SM_Pair_TimeSeries getPrimary_TimeSeries()
        {
            // The primary series provides the date and the regime for each step of training and
            // prediction. The secondary series is then read at the lag-shifted date.
            if (this.Source_is_Primary)
            {
                return this.TS_Source;
            }

            return this.TS_Target;
        }

        /// <summary>
        /// Returns the secondary TS object (either target or source)
        /// </summary>
        public SM_Pair_TimeSeries getSecondary_TimeSeries()
        {
            if (this.Source_is_Primary)
            {
                return this.TS_Target;
            }

            return this.TS_Source;
        }

        /// <summary>
        /// Train the prediction model for all regimes at once, using the flowtime estimation and the regimes declared
        /// The training is performed only at those dates where flow-time has been estimated, and for regimes for which estimation was performed
        /// Single_Prediction_Model when true trains a single model instead of a model by flow regime
        /// </summary>
        /// <param name="model_type"></param>
        /// <param name="Start_Date_For_PredictionModel_Training"></param>
        /// <param name="End_Date_For_PredictionModel_Training"></param>
        /// <param name="NN_nr_segments"></param>
        /// <param name="NN_prediction_bandwidth"></param>
        /// <param name="Single_Prediction_Model"></param>
        /// <param name="NN_alpha_trim_for_range"></param>
        public SM_Definitions.SM_OperationResult train_Prediction_Model(SM_Definitions.SM_Pair_Prediction_Type model_type, DateTime Start_Date_For_PredictionModel_Training, DateTime End_Date_For_PredictionModel_Training, int NN_nr_segments, double NN_prediction_bandwidth, bool Single_Prediction_Model, double NN_alpha_trim_for_range=0.01)
        {
            try
            {
                if (SM_Definitions.LOGS_TO_DEBUG)
                {
                    Logger.Log(Pair_Name_for_Logger + "Training prediction models by regime", SM_Definitions.SM_Log_Entry_Type.Info);
                }


                // Fit_Results_Obj must exist, either from perform_Fit or from a copy.
                // Parameters_Defined is not required here.
                if (Fit_Results_Obj == null || !SM_State.Regimes_Defined || !SM_State.Source_Data_Defined || !SM_State.Target_Data_Defined)
                {
                    throw new Exception("Cannot train prediction models, Source and Target time series must be defined, Regimes must be defined and Flow time estimation object must not be null");
                }
                else
                {
                    // The running state is set before the argument checks, so a rejected argument
                    // leaves the code at State_3. Only the returned result and the log show the
                    // failure.
                    this.SM_State.update(SM_Definitions.SM_Pair_State_Code.State_3_PredictionModel_Training_Running, "Training prediction Models");
                    // Dates, model type and the single-model switch are stored even when a check
                    // below rejects the call.
                    this.Start_Date_For_Prediction_Model_Train = Start_Date_For_PredictionModel_Training;
                    this.End_Date_For_Prediction_Model_Train = End_Date_For_PredictionModel_Training;
                    this.Prediction_Model_Type = model_type;
                    this.Single_Prediction_Model = Single_Prediction_Model;
                    // Bandwidth and segment count are checked for every model type, although only
                    // nearest neighbour models receive them.
                    if (NN_prediction_bandwidth < 0.01 || NN_prediction_bandwidth > 0.5)
                    {
                        throw new Exception("NN_prediction_bandwidth must be between 0.01 and 0.5");
                    }
                    if (NN_nr_segments < 50 || NN_nr_segments > 1000)
                    {
                        throw new Exception("NN_nr_segments must be between 50 and 1000");
                    }

                    // For per-regime nearest neighbour models,
                    // SM_Pair_Predictor_Nearest_Neighbours.ERRORS_FILTER_LATEST_PERCENT must be
                    // zero; any positive value rejects the call.
                    if (!this.Single_Prediction_Model && this.Prediction_Model_Type == SM_Definitions.SM_Pair_Prediction_Type.Neareast_Neighbours && SM_Pair_Predictor_Nearest_Neighbours.ERRORS_FILTER_LATEST_PERCENT > 0.0)
                    {
                        throw new Exception(" Training Nearest Neighbours, with more than a single prediction model, and the constant SM_Pair_Predictor_Nearest_Neighbours.ERRORS_FILTER_LATEST_PERCENT is set to a value larger than zero, however this combination is not handled!");
                    }

                    this.Prediction_NN_Bandwidth = NN_prediction_bandwidth;
                    this.Prediction_NN_Number_of_Segments = NN_nr_segments;
                    this.Prediction_NN_alpha_trim_percent = NN_alpha_trim_for_range;

                    SM_Pair_TimeSeries primary_series = this.getPrimary_TimeSeries();
                    SM_Pair_TimeSeries secondary_series = this.getSecondary_TimeSeries();
                    

                    List<double>[] X_List_by_Regime;
                    List<double>[] X_List_by_Regime_only_if_No_Flow_time;
                    List<double>[] Y_List_by_Regime;

                    DateTime cur_date = Start_Date_For_PredictionModel_Training;
                    DateTime cur_date_minus_lag;
                    DateTime date_of_Y;
                    DateTime data_of_X;

                    // One model slot per regime name, or a single slot in single-model mode.
                    int number_of_segments = this.FlowRegime_Names.Length;
                    if(this.Single_Prediction_Model)
                    {
                        number_of_segments = 1;
                    }
                            

                    // The old models are replaced as soon as training starts. If a later step
                    // throws, the arrays hold partly built models.
                    this.Prediction_Models = new SM_Pair_Predictor[number_of_segments];
                    this.Prediction_Models_No_Lag_Correction = new SM_Pair_Predictor[number_of_segments];
                    this.Number_of_Observations_for_each_Prediction_Model = new int[number_of_segments];
                    this.Number_of_Observations_for_each_Lagless_Prediction_Model = new int[number_of_segments];

                    int i = 0;

                    bool running = true;
                    double cur_flowtime;
                    // The inner loop always leaves running false, so the outer body runs exactly
                    // once.
                    while (running)
                    {
                        X_List_by_Regime = new List<double>[number_of_segments];
                        X_List_by_Regime_only_if_No_Flow_time = new List<double>[number_of_segments];
                        Y_List_by_Regime = new List<double>[number_of_segments];
                        for (i = 0; i < number_of_segments; i++)
                        {
                            X_List_by_Regime[i] = new List<double>();
                            X_List_by_Regime_only_if_No_Flow_time[i] = new List<double>();
                            Y_List_by_Regime[i] = new List<double>();
                        }

                        long number_of_records = 0;
                        long number_of_records_valid = 0;

                        running = true;

                        while (running)
                        {
                            // The end test runs before the date advances. Visited dates therefore
                            // start one bin after the start and finish one bin past the end: with
                            // start 00:00, end 00:30 and 10-minute bins, the dates are 00:10,
                            // 00:20, 00:30 and 00:40.
                            if (cur_date.Ticks >= End_Date_For_PredictionModel_Training.Ticks)
                            {
                                running = false;
                            }
                            // Progress is logged at records 1, 10001, 20001 and so on.
                            if (number_of_records % 10000 == 1 && SM_Definitions.LOGS_TO_DEBUG)
                            {
                                this.Logger.Log(this.Pair_Name_for_Logger + "Parsing Entry:" + number_of_records + " , out of which are valid: " + number_of_records_valid, SM_Definitions.SM_Log_Entry_Type.Info);
                            }
                            number_of_records++;

                            cur_date = cur_date.AddMinutes(BinSize_In_Minutes);

                            // A date is used only if the primary series has a bin there and that
                            // bin has no event. These date checks read the raw bins, so the limit
                            // and constant-value filters of getSeries_from_Dates do not apply
                            // here.
                            if ( primary_series.isData_Available_for_Date(cur_date) && !primary_series.getEvent_at_Date(cur_date) )
                            {
                                // For the filtering we need the primary series at current time and regime                         
                                int regime_of_primary = primary_series.getRegime_at_Date(cur_date);

                                primary_series.getValue_at_Date(cur_date, true);

                                // The fit object must match the series the regime came from:
                                // regimes by target when the target is primary, regimes by source
                                // when the source is primary.
                                if (!this.Source_is_Primary)
                                {
                                    cur_flowtime = Fit_Results_Obj.Selected_Delay_Time_in_Minutes_by_Regime[regime_of_primary];
                                }
                                else
                                {
                                    cur_flowtime = Fit_Results_Obj_Regimes_by_Source.Selected_Delay_Time_in_Minutes_by_Regime[regime_of_primary];
                                }

                                // Need to compute time according to source/target as primary. IF Source is primary then used computed flow time estimation.
                                // If target is primary, then flowtime map must be computed from target to source to get source to target estimate

                                if (this.Source_is_Primary)
                                {
                                    // With a primary source the target is reached later. A source
                                    // bin at 10:00 with a flow time of 30 minutes pairs with the
                                    // target at 10:30.
                                    cur_date_minus_lag = cur_date.AddMinutes(cur_flowtime);
                                }
                                else
                                {
                                    // With a primary target the source is looked up earlier. A
                                    // target at 10:30 with a flow time of 30 minutes reads the
                                    // source at 10:00.
                                    cur_date_minus_lag = cur_date.AddMinutes(-1.0 * cur_flowtime);
                                }

                                // We have an acceptable X and and acceptable computed delay time  for prediction variable of X
                                // However, what is necessary is  to obtain valid Source and Target observations
                                if (secondary_series.isData_Available_for_Date(cur_date_minus_lag) && !secondary_series.getEvent_at_Date(cur_date_minus_lag))
                                {                                  
                                    // In single-model mode every pair goes to slot 0, after the
                                    // regime has already chosen the flow time.
                                    if(this.Single_Prediction_Model)
                                    {
                                        regime_of_primary = 0;
                                    }

                                    // In both directions X comes from the source at the earlier
                                    // date and Y from the target at the later date. Models
                                    // therefore always map a source value to the target value it
                                    // leads to.
                                    if (this.Source_is_Primary)
                                    {
                                        date_of_Y = cur_date_minus_lag;
                                        data_of_X = cur_date;
                                    }
                                    else
                                    {
                                        date_of_Y = cur_date;
                                        data_of_X = cur_date_minus_lag;
                                    }

                                    // With lagless models on, a pair is kept only if the source
                                    // also has an event-free bin at Y's date. This keeps the
                                    // lagged and lagless X lists the same length as the shared Y
                                    // list.
                                    if (!SM_Definitions.MODEL_BUILT_MODEL_NO_FLOWTIME || (TS_Source.isData_Available_for_Date(date_of_Y) && !TS_Source.getEvent_at_Date(date_of_Y)))
                                    {
                                        // Source values are read smoothed: the median over this
                                        // bin and the one before it when both exist.
                                        X_List_by_Regime[regime_of_primary].Add(TS_Source.getValue_at_Date(data_of_X, true));
                                        if (SM_Definitions.MODEL_BUILT_MODEL_NO_FLOWTIME)
                                        {
                                            // Lagless X is the source value at the same time as Y,
                                            // with no shift.
                                            X_List_by_Regime_only_if_No_Flow_time[regime_of_primary].Add(TS_Source.getValue_at_Date(date_of_Y, true));
                                        }

                                        Y_List_by_Regime[regime_of_primary].Add(TS_Target.getValue_at_Date(date_of_Y, true));
                                        number_of_records_valid++;
                                    }
                                }
                            }

                        }

                        // Train Models
                        double[] X_Vector;
                        double[] X_Vector_only_if_No_Flow_Time = null;
                        double[] Y_Vector;

                        // Each slot gets its own X and Y arrays, built from the lists collected
                        // for that regime.
                        for (i = 0; i < number_of_segments; i++)
                        {
                            X_Vector = X_List_by_Regime[i].ToArray();
                            Y_Vector = Y_List_by_Regime[i].ToArray();
                            if (SM_Definitions.MODEL_BUILT_MODEL_NO_FLOWTIME)
                            {
                                X_Vector_only_if_No_Flow_Time = X_List_by_Regime_only_if_No_Flow_time[i].ToArray();
                            }

                            // The model class follows the type. A type matching none of the three
                            // branches leaves the slot null, and training it throws, which turns
                            // into a failure result.
                            if (this.Prediction_Model_Type == SM_Definitions.SM_Pair_Prediction_Type.Absolute_Shift)
                            {
                                this.Prediction_Models[i] = new SM_Pair_Predictor_Shift(this.Logger);
                                if (SM_Definitions.MODEL_BUILT_MODEL_NO_FLOWTIME)
                                {
                                    this.Prediction_Models_No_Lag_Correction[i] = new SM_Pair_Predictor_Shift(this.Logger);
                                }
                            }

                            if (this.Prediction_Model_Type == SM_Definitions.SM_Pair_Prediction_Type.Linear_Model)
                            {
                                this.Prediction_Models[i] = new SM_Pair_Predictor_Linear(this.Logger);
                                if (SM_Definitions.MODEL_BUILT_MODEL_NO_FLOWTIME)
                                {
                                    this.Prediction_Models_No_Lag_Correction[i] = new SM_Pair_Predictor_Linear(this.Logger);
                                }
                            }
                            // Nearest neighbour models receive the segment count, bandwidth and
                            // trim fraction stored above.
                            if (this.Prediction_Model_Type == SM_Definitions.SM_Pair_Prediction_Type.Neareast_Neighbours)
                            {
                                this.Prediction_Models[i] = new SM_Pair_Predictor_Nearest_Neighbours(this.Logger);
                                ((SM_Pair_Predictor_Nearest_Neighbours) this.Prediction_Models[i]).NN_segments = Prediction_NN_Number_of_Segments;
                                ((SM_Pair_Predictor_Nearest_Neighbours) this.Prediction_Models[i]).BandWidth_in_Percent = Prediction_NN_Bandwidth;
                                ((SM_Pair_Predictor_Nearest_Neighbours) this.Prediction_Models[i]).alpha_trim_for_range = Prediction_NN_alpha_trim_percent;

                                if (SM_Definitions.MODEL_BUILT_MODEL_NO_FLOWTIME)
                                {
                                    this.Prediction_Models_No_Lag_Correction[i] = new SM_Pair_Predictor_Nearest_Neighbours(this.Logger);
                                    ((SM_Pair_Predictor_Nearest_Neighbours)this.Prediction_Models_No_Lag_Correction[i]).NN_segments = Prediction_NN_Number_of_Segments;
                                    ((SM_Pair_Predictor_Nearest_Neighbours)this.Prediction_Models_No_Lag_Correction[i]).BandWidth_in_Percent = Prediction_NN_Bandwidth;
                                    ((SM_Pair_Predictor_Nearest_Neighbours)this.Prediction_Models_No_Lag_Correction[i]).alpha_trim_for_range = Prediction_NN_alpha_trim_percent;
                                }
                            }

                            // The minimum observation count is enforced only in single-model mode.
                            // Per-regime models with few or no observations go straight to the
                            // model's own train call.
                            if (X_Vector.Length < SM_Definitions.MODEL_MINIMAL_NUMBER_OF_OBSERVATIONS_FOR_MODEL_UNIFIED_REGIMES & this.Single_Prediction_Model) 
                            {
                                throw new Exception("Error building model: trying to build a single prediction model with " + X_Vector.Length + " observations, while at least " + SM_Definitions.MODEL_MINIMAL_NUMBER_OF_OBSERVATIONS_FOR_MODEL_UNIFIED_REGIMES + " are required.");
                            }

                            // A failed train call stops the whole training. Models already trained
                            // for earlier regimes stay in the arrays.
                            SM_Definitions.SM_OperationResult train_model_operation_result = this.Prediction_Models[i].train(X_Vector, Y_Vector);
                            if (!train_model_operation_result.is_Success)
                            {
                                throw new Exception("Could not train prediction model for regime " + i + ": " + train_model_operation_result.Description);
                            }
                            this.Number_of_Observations_for_each_Prediction_Model[i] = X_Vector.Length;

                                if (SM_Definitions.MODEL_BUILT_MODEL_NO_FLOWTIME)
                                {

                                    // The same minimum applies to the lagless single model.
                                    if (X_Vector_only_if_No_Flow_Time.Length < SM_Definitions.MODEL_MINIMAL_NUMBER_OF_OBSERVATIONS_FOR_MODEL_UNIFIED_REGIMES & this.Single_Prediction_Model)
                                    {
                                        throw new Exception("Error building LAGLESS model: trying to build a single lagless prediction model with " + X_Vector_only_if_No_Flow_Time.Length + " observations, while at least " + SM_Definitions.MODEL_MINIMAL_NUMBER_OF_OBSERVATIONS_FOR_MODEL_UNIFIED_REGIMES + " are required.");
                                    }

                                    train_model_operation_result = this.Prediction_Models_No_Lag_Correction[i].train(X_Vector_only_if_No_Flow_Time, Y_Vector);
                                    if (!train_model_operation_result.is_Success)
                                    {
                                        throw new Exception("Could not train prediction model for regime " + i + ": " + train_model_operation_result.Description);
                                    }
                                    this.Number_of_Observations_for_each_Lagless_Prediction_Model[i] = X_Vector_only_if_No_Flow_Time.Length;
                                }

                            if (SM_Definitions.LOGS_TO_DEBUG)
                            {
                                string rname = this.FlowRegime_Names[i];
                                if(this.Single_Prediction_Model)
                                {
                                    // In single-model mode slot 0 does not stand for the first
                                    // regime name, so the log uses a fixed label instead.
                                    rname = "SINGLE_MODEL_USED";
                                }
                                this.Logger.Log(this.Pair_Name_for_Logger + "Model for regime " + i + ": " + rname + " trained with " + X_Vector.Length + " observations.", SM_Definitions.SM_Log_Entry_Type.Info);
                            }

                        }
                    }

                    if (SM_Definitions.LOGS_TO_DEBUG)
                    {
                        Logger.Log(Pair_Name_for_Logger + "Done training models for regimes", SM_Definitions.SM_Log_Entry_Type.Info);
                    }

                    // The training time and State_4 are recorded only after every model has
                    // trained. get_Pearson_for_training_data requires State_4.
                    this.LastTime_Prediction_Model_Training = DateTime.Now;
                    this.SM_State.update(SM_Definitions.SM_Pair_State_Code.State_4_PredictionModel_Training_Complete, "Prediction models trained");
  
                    return new SM_Definitions.SM_OperationResult(true, "Prediction models trained");
                }
            }
            catch (Exception exp)
            {
                Logger.Log(Pair_Name_for_Logger + "Error in train_Prediction_Model:" + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult(false, "Prediction models not trained, see log for details");
            }
        }

        /// <summary>
        /// Description function, describes past data of SM_pair to log.
        /// </summary>
        public SM_Definitions.SM_OperationResult describe_Prediction_Models_to_Directory(string directory)
        {
            // Dump normally the regular model
            SM_Definitions.SM_OperationResult or_return_val = this.describe_Prediction_Models_to_Directory_Specific_Lag(directory, false);
            // The regular models are written first; a failure there stops before the lagless ones
            // are written.
            if(!or_return_val.is_Success)
            {
                return or_return_val;
            }

            // Lagless models are written only when the same constant that controls their training
            // is set.
            if (SM_Definitions.MODEL_BUILT_MODEL_NO_FLOWTIME)
            {
                // Dump also the lagless models
                return or_return_val = this.describe_Prediction_Models_to_Directory_Specific_Lag(directory, true);
            }

            return or_return_val;
        }

        /// <summary>
        /// Dumps models, if describe_lagless_model is true will dump the lagless model
        /// </summary>
        private SM_Definitions.SM_OperationResult describe_Prediction_Models_to_Directory_Specific_Lag(string directory, bool describe_lagless_model = false)
        {
            try
            {
                // Fails before any training, or when lagless output is requested but no lagless
                // array exists.
                if (Prediction_Models == null)
                {
                    throw new Exception("Prediction_Models is null, no prediction models to describe");
                }
                else if (describe_lagless_model && Prediction_Models_No_Lag_Correction == null )
                {
                    throw new Exception("Prediction_Models_No_Lag_Correction is null, no lagless prediction models to describe");
                }

                SM_Pair_Predictor[] b = this.Prediction_Models;
                string add_lag_file_name = "";
                if (describe_lagless_model)
                {
                    b = this.Prediction_Models_No_Lag_Correction;
                    add_lag_file_name = "Lagless_";
                }

                for (int i = 0; i < b.Length; i++)
                {
                    // get raw data
                    (double[] R_X, double[] R_Y) raw_data = b[i].getRawData();
                    double[] R_X = raw_data.R_X;
                    double[] R_Y = raw_data.R_Y;
                    
                    double[] residuals = b[i].getErrorDistribution();

                    // For directory "out", slot 2 and lagless output, the file is
                    // "out/Prediction_Model_Lagless_Regime_2_X.csv"; without lagless output the
                    // "Lagless_" part is dropped. Each slot writes X, Y and residual files.
                    SM_CSV_Operations.writeArrayToFile_1D<double>(R_X, new string[] { "X"}, directory + "/Prediction_Model_" + add_lag_file_name + "Regime_" + i + "_X.csv");
                    SM_CSV_Operations.writeArrayToFile_1D<double>(R_Y, new string[] { "X"}, directory + "/Prediction_Model_" + add_lag_file_name + "Regime_" + i + "_Y.csv");
                    SM_CSV_Operations.writeArrayToFile_1D<double>(residuals, new string[] { "Error" }, directory + "/Prediction_Model_" + add_lag_file_name + "Regime_" +i+"_Residuals.csv");
                 
                }
                return new SM_Definitions.SM_OperationResult(true, "SM_Pair described to log.");
            }
            catch (Exception exp)
            {
                Logger.Log(Pair_Name_for_Logger + "error in describe_FlowTime_Estimation_to_Directory: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult(false, "Error while describing FlowTime_Estimation to dir, see log for details");
            }
        }


        /// <summary>
        /// Output parameters, method and results to log file
        /// </summary>
        public SM_Definitions.SM_OperationResult describe_Parameters_to_Directory(string directory)
        {
            try
            {
                // 24 name/value rows written as one two-column file. Adding a row requires raising
                // the first dimension to match.
                string[,] out_params = new string[24, 2];
                out_params[0,0]="SPADescription";
                out_params[0,1]=this.Pair_Name_for_Logger;
                out_params[1,0]="SPAObjectType";
                out_params[1,1]="1";
                out_params[2,0]="StationAName";
                out_params[2,1]=this.StationName_Source;
                out_params[3,0]="StationBName";
                out_params[3,1]=this.StationName_Target;
                out_params[4,0]="MaximumTime_in_Minutes_Measurement_is_Constant";
                out_params[4,1] = this.MaximumTime_in_Minutes_Measurement_is_Constant.ToString();
                out_params[5,0]="Valid_LowerLimit_Source";
                // The limits come through the getters, which return the pair's fields rather than
                // the copies held by the series.
                out_params[5,1] = get_Valid_Lower_Limit_Source().ToString();
                out_params[6,0]="Valid_HighLimit_Source";
                out_params[6,1] = get_Valid_Upper_Limit_Source().ToString();
                out_params[7,0]="Valid_LowerLimit_Target";
                out_params[7,1] = get_Valid_Lower_Limit_Target().ToString();
                out_params[8,0]="Valid_HighLimit_Target";
                out_params[8,1] = get_Valid_Upper_Limit_Target().ToString();
                out_params[9,0]="LearningStartDate";
                // Dates are formatted by SM_Util.print_DateTime_DM_format. Dates never set hold
                // DateTime.MinValue.
                out_params[9,1] = SM_Util.print_DateTime_DM_format(this.Start_Date_For_FlowTime_Estimation);
                out_params[10,0]="LearningEndDate";
                out_params[10,1] = SM_Util.print_DateTime_DM_format(this.End_Date_For_FlowTime_Estimation);
                out_params[11,0]="WindowsSize";
                out_params[11,1] = this.Window_Size_In_Minutes.ToString();
                out_params[12,0]="Start_Date_For_Prediction_Model_Train";
                out_params[12,1] = SM_Util.print_DateTime_DM_format(this.Start_Date_For_Prediction_Model_Train);
                out_params[13,0]="End_Date_For_Prediction_Model_Train";
                out_params[13,1] = SM_Util.print_DateTime_DM_format(this.End_Date_For_Prediction_Model_Train);
                out_params[14,0]="BinSize_In_Minutes";
                out_params[14,1] = this.BinSize_In_Minutes.ToString();
                out_params[15,0]="Windows_Step";
                out_params[15,1] = this.WindowStep_In_Minutes.ToString();
                out_params[16,0]="LagTime_Resolution";
                out_params[16,1] = this.Lag_Time_Resolution_In_Minutes.ToString();
                out_params[17,0]="Minimum_Lag";
                out_params[17,1] = this.Minimal_Lag_Time_In_Minutes.ToString();
                out_params[18,0]="Maximum_Lag";
                out_params[18,1] = this.Maximal_Lag_Time_In_Minutes.ToString();
                out_params[19,0]="NR_Partitions_for_Flow_Time_Estimation";
                out_params[19,1] = Number_Of_Partitions_For_Flow_Time_Estimation.ToString();
                out_params[20, 0] = "NN_NR_Segments";
                out_params[20, 1] = Prediction_NN_Number_of_Segments.ToString();
                out_params[21, 0] = "NN_Kernal_Size";
                out_params[21, 1] = Prediction_NN_Bandwidth.ToString();
                out_params[22, 0] = "Source_is_Primary";
                out_params[22, 1] = Source_is_Primary.ToString();
                out_params[23, 0] = "Flowtime_selection_by_max";
                out_params[23, 1] = Flowtime_selection_by_max.ToString();


                SM_CSV_Operations.writeArrayToFile_2D<string>(out_params, new string[] { "Parameter", "Value" }, directory + "/Parameters_File.csv");
                return new SM_Definitions.SM_OperationResult(true, "Success");
            }
            catch (Exception exp)
            {
                Logger.Log(this.Pair_Name_for_Logger + "error in describe_Parameters_to_Directory: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                 new SM_Definitions.SM_OperationResult(false, "Error while describing Pair parameters to dir, see log for details");
                return new SM_Definitions.SM_OperationResult(false, "Failure - See log for additional details.");
            }
        }

        /// <summary>
        /// Provides prediction to the static_comparison_pair_wise link for showing predictions.
        /// Method for the prediction are Nearest kernel density estimator and Linear Prediction. 
        /// Neither is perfect but results that differ suggest the prediction shouldn't be used.
        /// Source_is_Primary - flag indicating which one of the two water systems (target or source) is primary. This shift is for comparisons that the link performs.
        /// </summary>
        public SM_Pair_Prediction_Result predict_Value_at_Target
            (DateTime PredictionTime, 
            double alpha_lower, 
            double alpha_upper, 
            bool predict_using_lagless = false, 
            double minimal_CI_half_size = 0.0)
        {
            try
            {
                // A fit result is needed even for lagless prediction, because the regime's flow
                // time is read from it in every case.
                if (Fit_Results_Obj == null)
                {
                    throw new Exception("Flow time estimation not available for SM_Pair, cannot predict");
                }

                // Only the model array for the requested kind must exist.
                if (Prediction_Models == null && !predict_using_lagless)
                {
                    throw new Exception("Prediction models not available for SM_Pair, cannot predict");
                }

                if (Prediction_Models_No_Lag_Correction == null & predict_using_lagless)
                {
                    throw new Exception("Lagless Prediction models not available for SM_Pair, cannot predict");
                }

                SM_Pair_TimeSeries pts = this.getPrimary_TimeSeries();
                SM_Pair_TimeSeries sts = this.getSecondary_TimeSeries();
                string which_is_primary = "Target"; if (this.Source_is_Primary) { which_is_primary = "Source"; }

                SM_Pair_Prediction_Result R = new SM_Pair_Prediction_Result();

                // Availability here means only that a raw bin exists. Events are not checked at
                // prediction time, unlike in training.
                if (!pts.isData_Available_for_Date(PredictionTime))
                {
                    throw new Exception(" Data not available for primary node at required date. The primary node is defined by the Source_is_Primary argument and is:" + which_is_primary);
                }
               
                // At primary we have valid data, obtain the Lag
                int cur_regime_pts = pts.getRegime_at_Date(PredictionTime);
                double cur_flowtime;
                // The regime comes from the primary series at the prediction date and selects the
                // fit object in the same way as in training.
                if (!this.Source_is_Primary)
                {
                    cur_flowtime = Fit_Results_Obj.Selected_Delay_Time_in_Minutes_by_Regime[cur_regime_pts];
                }
                else
                {
                    cur_flowtime = Fit_Results_Obj_Regimes_by_Source.Selected_Delay_Time_in_Minutes_by_Regime[cur_regime_pts];
                }

                // Smoothed value: the median over this bin and the previous one when both exist.
                double value_at_PredictionTime_to_primary = pts.getValue_at_Date(PredictionTime, true);

                // Obtain the lag, check its availability.
                DateTime PT_adjusted_to_secondary_with_Lag = PredictionTime;

                DateTime date_in_target;

                DateTime date_in_source;

                double Secondary_Observation = double.NaN;
                double Source_Observation = double.NaN;
                double Target_Observation = double.NaN;



                // With a primary target the source is read one flow time earlier: a prediction at
                // 12:00 with 45 minutes reads the source at 11:15.
                if (!this.Source_is_Primary && !predict_using_lagless)
                {
                    PT_adjusted_to_secondary_with_Lag = PT_adjusted_to_secondary_with_Lag.AddMinutes(-1.0*cur_flowtime); 
                    date_in_target = PredictionTime;
                    date_in_source = PT_adjusted_to_secondary_with_Lag;
                }
                else if (this.Source_is_Primary && !predict_using_lagless)
                {
                    // With a primary source the target is read one flow time later, and the
                    // prediction date is the source date.
                    PT_adjusted_to_secondary_with_Lag = PT_adjusted_to_secondary_with_Lag.AddMinutes(cur_flowtime);
                    date_in_source = PredictionTime;
                    date_in_target = PT_adjusted_to_secondary_with_Lag;
                }
                else
                {
                    // Lagless case: no shift is applied, both reported dates equal PredictionTime,
                    // and the source value is taken at that date.
                    date_in_target = PredictionTime;
                    date_in_source = PT_adjusted_to_secondary_with_Lag;
                }

                // A missing secondary value throws only when the target is primary, because the
                // secondary value is then the source input. With a primary source, a missing
                // target bin leaves Target_Actual as NaN and the prediction still runs.
                if (!this.Source_is_Primary && !sts.isData_Available_for_Date(PT_adjusted_to_secondary_with_Lag))
                {
                    throw new Exception("Data not available for source at required date: for predicting data at " + SM_Util.print_DateTime_DM_format(PredictionTime)+ " at the target station, need to adjust for lag = " + cur_flowtime + " minutes, however no source data at time " + SM_Util.print_DateTime_DM_format(PT_adjusted_to_secondary_with_Lag) );
                }

                if (sts.isData_Available_for_Date(PT_adjusted_to_secondary_with_Lag))
                {
                    Secondary_Observation = sts.getValue_at_Date(PT_adjusted_to_secondary_with_Lag, true);
                }

                if (!this.Source_is_Primary)
                {
                    Target_Observation = value_at_PredictionTime_to_primary;
                    Source_Observation = Secondary_Observation;
                }
                else
                {
                    Target_Observation = Secondary_Observation;
                    Source_Observation = value_at_PredictionTime_to_primary;
                }

                // In single-model mode slot 0 is used, after the regime has already chosen the
                // flow time.
                if (this.Single_Prediction_Model)
                {
                    cur_regime_pts = 0;
                }

                double prediction_value, PI_low_out, PI_high_out;
                if (!predict_using_lagless)
                {
                    // The model input is always the source value. The target value is returned
                    // only for comparison.
                    this.Prediction_Models[cur_regime_pts].predict(Source_Observation, alpha_lower, alpha_upper, out prediction_value, out PI_low_out, out PI_high_out);
                    // The training set size is taken as the length of the model's error
                    // distribution.
                    R.Number_of_Observations_in_Training_Set = this.Prediction_Models[cur_regime_pts].getErrorDistribution().Length;
                }
                else
                {
                    // Needed because the lagless array exists even when the constant is off; its
                    // entries are then null.
                    if (!SM_Definitions.MODEL_BUILT_MODEL_NO_FLOWTIME)
                    {
                        throw new Exception("Asking for lagless prediciton but SM_Definitions.MODEL_BUILT_MODEL_NO_FLOWTIME is set to FALSE!");
                    }
                    
                    this.Prediction_Models_No_Lag_Correction[cur_regime_pts].predict(Source_Observation, alpha_lower, alpha_upper, out prediction_value, out PI_low_out, out PI_high_out);
                    R.Number_of_Observations_in_Training_Set = this.Prediction_Models_No_Lag_Correction[cur_regime_pts].getErrorDistribution().Length;
                }

                R.prediction_computed = true;
                R.Alpha_L = alpha_lower;
                R.Alpha_U = alpha_upper;
                R.Prediction_Value = prediction_value;
                // The interval is widened to at least minimal_CI_half_size on each side.
                // Prediction 10 with interval 9.8 to 10.3 and half size 0.5 gives 9.5 to 10.5; a
                // wider model bound is kept as it is.
                R.PredictionInterval_Low = Math.Min(PI_low_out, prediction_value - minimal_CI_half_size);
                R.PredictionInterval_High = Math.Max(PI_high_out, prediction_value + minimal_CI_half_size);

                R.Target_Actual = Target_Observation;
                // The flow time is reported even for lagless predictions, where it was not
                // applied.
                R.Lag_Used_in_Prediction_in_Minutes = cur_flowtime;
                R.Source_Actual = Source_Observation;
                R.DateTime_in_Source = date_in_source;
                R.DateTime_in_Target = date_in_target;

                return R;
            }
            catch (Exception exp)
            {
                string error_description = "Error computing prediction at predict_Value_at_Target:" + exp.Message;
                // On failure the caller gets a result with prediction_computed false and the
                // message, not an exception.
                SM_Pair_Prediction_Result R = new SM_Pair_Prediction_Result();
                R.prediction_computed = false; 
             
                R.error_description = error_description;
                Logger.Log(this.Pair_Name_for_Logger + "Error computing prediction at predict_Value_at_Target: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return R;
               
            }
        }

        /// <summary>
        /// Pull error distribution for use by link
        /// </summary>
        public double[] get_Distribution_of_Errors_by_Regime_Index(int Regime_ID)
        {
            try
            {

                // Returns null before training. A regime index outside the array throws, is
                // logged, and also gives null.
                if (Prediction_Models == null)
                {
                    return null;
                }

                return Prediction_Models[Regime_ID].getErrorDistribution();
            }
            catch (Exception exp)
            {
                Logger.Log(this.Pair_Name_for_Logger + "Error in get_Distribution_of_Errors_by_Regime_Index:" + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return null;
            }
        }
        /// <summary>
        /// Pull error distribution for use by link - by regime name
        /// </summary>
        public double[] get_Distribution_of_Errors_by_Regime_Name(String Regime_Name)
        {
            try
            {
                if (Prediction_Models == null)
                {
                    return null;
                }

                int reg_ind = find_Regime_by_name(Regime_Name);

                if (reg_ind == -1)
                {
                    throw new Exception("Regime " + Regime_Name + " not found");
                }


                return Prediction_Models[reg_ind].getErrorDistribution();
            }
            catch (Exception exp)
            {
                Logger.Log(this.Pair_Name_for_Logger + "Error in get_Distribution_of_Errors_by_Regime_Name:" + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return null;
            }
        }

        /// <summary>
        /// Pull error distribution for use by link
        /// </summary>
        public double[] get_Distribution_of_Errors()
        {
            try
            {
                if (Prediction_Models == null)
                {
                    return null;
                }
                // Residuals of every model, joined in slot order.
                List<double> R = new List<double>();
                for (int i = 0; i < Prediction_Models.Length; i++)
                {
                    R.AddRange(Prediction_Models[i].getErrorDistribution());
                }

                return R.ToArray();
            }
            catch (Exception exp)
            {
                Logger.Log(this.Pair_Name_for_Logger + "Error in get_Distribution_of_Errors:" + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return null;
            }
        }

        /// <summary>
        /// Save SM_Pair object (this) to file, without including the logger.
        /// </summary>
        /// <param name="FileName">Name of file in which to keep serialized SM_Pair object</param>
        public SM_Definitions.SM_OperationResult save_to_File(string FileName)
        {
            System.IO.Stream stream = null;
            // Records whether the file was opened, so the catch closes the stream only in that
            // case.
            bool outputstream_set = false;
            try
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // FileMode.Create replaces an existing file of the same name.
                stream = new System.IO.FileStream(FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                outputstream_set = true;
                
                // Serializes the whole object graph, including both series, the fit results and
                // the models. The pair's NonSerialized logger is skipped.
                formatter.Serialize(stream, this);
                stream.Close();

                return new SM_Definitions.SM_OperationResult(true, "Pair object saved to file");
            }
            catch(Exception exp)
            {
                if(outputstream_set) { stream.Close(); }
                Logger.Log(Pair_Name_for_Logger + "Error in save_to_File: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult(false, "Error saving Pair Object to file, see log");

            }
        }

        /// <summary>
        /// Load a SM_Pair object  and associate it with a provided logger.
        /// </summary>
        /// <param name="FileName">Filename to load (deserialize) an SM_Pair object from file.</param>
        /// <param name="Logger_to_Set">SM_Logger object to associate with this.Logger</param>
        public static SM_Pair load_from_File(string FileName, SM_Logger Logger_to_Set)
        {
            try
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                SM_Pair R;
                // The using block closes the file even when deserialization throws.
                using (System.IO.Stream stream = new System.IO.FileStream(FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    R = (SM_Pair)formatter.Deserialize(stream);
                }

               

                // The logger is set before its result is checked, so the models below receive the
                // same logger.
                SM_Definitions.SM_OperationResult SM_R = R.setLogger(Logger_to_Set);

                // Lagless models are visited only when regular models exist.
                if (R.Prediction_Models != null)
                {
                    for(int i=0;i < R.Prediction_Models.Length;i++)
                    {
                        R.Prediction_Models[i].set_Logger(Logger_to_Set);
                    }
                    if (R.Prediction_Models_No_Lag_Correction != null)
                    {
                        for (int i = 0; i < R.Prediction_Models_No_Lag_Correction.Length; i++)
                        {
                            R.Prediction_Models_No_Lag_Correction[i].set_Logger(Logger_to_Set);
                        }
                    }

                }

              
                // A failure to set the logger becomes an exception, and the method returns null
                // instead of the loaded pair.
                if (!SM_R.is_Success)
                {
                    throw new Exception("Could not set logger to recovered object");
                }
                return R;
            }
            catch(Exception exp)
            {
                Logger_to_Set.Log("Error in static method load_from_File: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return null;
            }
        }

        /// <summary>
        /// Get the last time the source_adjusted_by_lag and target were updated - for use by link - to determine time range 
        /// </summary>
        /// <returns></returns>
        public DateTime get_Last_Time_Updated_Source()
        {
            // Latest raw timestamp inserted into the source series, or the latest one left after
            // forgetting. TS_Source is null until the first source insert, so calling earlier
            // throws NullReferenceException.
            return this.TS_Source.LastUpdatedTime;
        }

        /// <summary>
        /// Get the last time the source_adjusted_by_lag and target were updated - for use by link - to determine time range 
        /// </summary>
        /// <returns></returns>
        public DateTime get_Last_Time_Updated_Target()
        {
            return this.TS_Target.LastUpdatedTime;
        }

        /// <summary>
        /// Set a new logger object (e.g., after loading from disk
        /// </summary>
        /// <returns></returns>
        public SM_Definitions.SM_OperationResult setLogger(SM_Logger new_logger)
        {
            try
            {
                // Only the pair's own logger changes here; load_from_File sets the models' loggers
                // separately.
                if (new_logger == null)
                {
                    return new SM_Definitions.SM_OperationResult(false, "new logger is null, cannot set");
                }
                this.Logger = new_logger;
                return new SM_Definitions.SM_OperationResult(true, "New logger set");
            }
            catch (Exception exp)
            {
                if(this.Logger != null)
                {
                    this.Logger.Log(Pair_Name_for_Logger + "Error in setLogger:" + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                }
                return new SM_Definitions.SM_OperationResult(false, "Error setting new logger.");
            }
        }

        /// <summary>
        /// Returns the X and Y arrays of one trained slot via getRawData. Any error, including
        /// missing models or a bad index, returns two empty arrays.
        /// </summary>
        public (double[],double[]) get_Values_for_SourceAdjustedForLagtime_and_Target_used_for_training(int model_regime = 0)
        {
            try
            {
                return this.Prediction_Models[model_regime].getRawData();
            }
            catch(Exception exp)
            {
                Logger.Log("Error in get_SourceAdjusted_for_Lagtime_and_Target_Values_used_for_training: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return (new double[0], new double[0]);
            }
            
        }

        /// <summary>
        /// Clean data no accessible for current prediction requests and from training ds.
        /// </summary>
        public SM_Definitions.SM_OperationResult forget_Data_before_Date(DateTime to_forget_before, bool forget_model_training_data = false)
        {
            try
            {
                // Both series drop whole bins whose id is below the cutoff's bin. The bin
                // containing the cutoff is kept.
                bool source_ = TS_Source.forget_Data_Before_DateTime(to_forget_before);
                bool target_ = TS_Target.forget_Data_Before_DateTime(to_forget_before);

                bool prediction_model = true;
                // With the flag set, each model is asked to drop training data it does not need
                // for prediction. Because of &&, the remaining calls are skipped after the first
                // false.
                if (forget_model_training_data)
                {
                    for (int i = 0; i < this.Prediction_Models.Length; i++)
                    {
                        prediction_model = prediction_model && this.Prediction_Models[i].forget_training_data_not_needed_for_prediction();
                        prediction_model = prediction_model && this.Prediction_Models_No_Lag_Correction[i].forget_training_data_not_needed_for_prediction();
                    }
                }

                // Fit results are never touched. Only series data, and optionally model data,
                // shrink.
                if (source_ && target_ && prediction_model)
                {
                    return new SM_Definitions.SM_OperationResult(true, "Data deleted successfully");
                }
                else
                {
                    return new SM_Definitions.SM_OperationResult(false, "Error deleting data, object not consistent - rebuild object!");
                }
            }
            catch(Exception exp)
            {
                Logger.Log("Error in forget_Data_before_Date: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                return new SM_Definitions.SM_OperationResult(false, "Error deleting data, object not consistent - rebuild object!");
            }
        }

        /// <summary>
        /// Bin id of a time given in ticks, for bins of binsize_in_ticks
        /// </summary>
        internal static long bin_id_from_datetime_long(long time, long binsize_in_ticks)
        {
            // Ceiling division. With 100-tick bins, times 201 to 300 all map to bin 3, so bin k
            // covers (k-1)*size exclusive to k*size inclusive. Series with the same bin size share
            // ids, so source and target bins can be matched by id.
            return (long)Math.Ceiling((double)time / (double)binsize_in_ticks);
        }

        /// <summary>
        /// Index of regime by its name, -1 if not found
        /// </summary>
        private int find_Regime_by_name(string name)
        {
            // Linear search using ordinal, case-sensitive Equals. The first match wins if names
            // repeat.
            for (int i = 0; i < this.FlowRegime_Names.Length; i++)
            {
                if (this.FlowRegime_Names[i].Equals(name))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the stored array itself, not a copy.
        /// </summary>
        internal string[] get_Regime_Names()
        {
            return this.FlowRegime_Names;
        }

        internal string get_Pair_Name_for_Logger()
        {
            return this.Pair_Name_for_Logger;
        }

        internal double get_Valid_Lower_Limit_Source()
        {
            return this.Valid_LowerLimit_Source;
        }

        internal double get_Valid_Upper_Limit_Source()
        {
            return this.Valid_UpperLimit_Source;
        }

        internal double get_Valid_Lower_Limit_Target()
        {
            return this.Valid_LowerLimit_Target;
        }

        internal double get_Valid_Upper_Limit_Target()
        {
            return this.Valid_UpperLimit_Target;
        }

        /// <summary>
        /// Pearson correlation of the training data of a model, -999 if not available
        /// </summary>
        public double get_Pearson_for_training_data(int model_index = 0, bool lagless = false)
        {
            // -999 marks each refusal. Training must have completed, and no later step may have
            // changed the state code since.
            if (this.SM_State.Current_State_Code != SM_Definitions.SM_Pair_State_Code.State_4_PredictionModel_Training_Complete)
            {
                Logger.Log("Cannot get Pearson for training data, models not built yet!", SM_Definitions.SM_Log_Entry_Type.Error);
                return -999.0;
            }
            if (!SM_Definitions.MODEL_BUILT_MODEL_NO_FLOWTIME & lagless)
            {
                Logger.Log("Lagless models were not built, but Pearson for lagless model requested", SM_Definitions.SM_Log_Entry_Type.Error);
                return -999.0;
            }
            if (model_index >= this.FlowRegime_Names.Length)
            {
                Logger.Log("User requested model with index " + model_index + ", but maximum index is " + (this.FlowRegime_Names.Length - 1), SM_Definitions.SM_Log_Entry_Type.Error);
                return -999.0;
            }
            if (lagless)
            {
                return this.Prediction_Models_No_Lag_Correction[model_index].get_Training_Data_Correlation();
            }
            return this.Prediction_Models[model_index].get_Training_Data_Correlation();
        }

        /// <summary>
        /// Set by a successful perform_Fit or by copy_FlowTime_Estimation_From_Pair; until then it
        /// keeps its initial value.
        /// </summary>
        public DateTime get_Last_Time_Flowtime_Estimated()
        {
            return this.LastTime_FlowTime_Estimation;
        }

        public DateTime get_Last_Time_Prediction_Model_Trained()
        {
            return this.LastTime_Prediction_Model_Training;
        }

        /// <summary>
        /// Class for pairing a_corr times series based data structure
        /// </summary>
        [Serializable]
        public class SM_Pair_TimeSeries
        {
            /// <summary>
            /// Parallel arrays with one entry per bin between the requested dates. Entries whose
            /// data_available is false were never filled from data, or were filtered out.
            /// </summary>
            [Serializable]
            internal class SM_Pair_FlattenSeries_Object
            {
                /// <summary>
                /// Bin ids in ascending order, since the dates are generated in increasing steps.
                /// </summary>
                internal long[] sorted_time_id;
                internal double[] values;
                internal bool[] has_Event;
                internal int[] flow_regime;
                internal bool[] data_available;              
            }


            /// <summary>
            /// Logger - needed in order to log, should be passed from link
            /// </summary>
            private SM_Logger Logger;

            /// <summary>
            /// BinSize_In_Minutes - discard of the time series is performed by binning and reprenting by mean value
            /// </summary>
            private double BinSize_In_Minutes;


            /// <summary>
            /// MaximumTime_in_Minutes_Measurement_is_Constant - MaximumTime_in_Minutes_Measurement_is_Constant  used to filter out data if the the measurement hasn't changed 
            /// </summary>
            private double Max_Time_Measurement_is_Constant_in_Minutes;

            /// <summary>
            /// Valid_LowerLimit - Valid_LowerLimit  lower limit discard data from the time series (setting to NaN)
            /// </summary>
            private double Valid_LowerLimit;

            /// <summary>
            /// Valid_UpperLimit - Valid_UpperLimit  upper limit discard data from the time series (setting to NaN)
            /// </summary>
            private double Valid_UpperLimit;

           


            /// <summary>
            ///  Hold flattened time series of format: time -> map (value at measurement instance -> time series) for timing bins
            /// </summary>
            SortedDictionary<long, SortedList<long, double>> TimeSeries_Map_Value = new SortedDictionary<long, SortedList<long, double>>();
            /// <summary>
            /// The event and regime maps mirror the value map, with the same bin keys and the same
            /// tick keys inside each bin, because insertMeasurements always writes all three
            /// together.
            /// </summary>
            SortedDictionary<long, SortedList<long, bool>> TimeSeries_Map_Event = new SortedDictionary<long, SortedList<long, bool>>();
            SortedDictionary<long, SortedList<long, int>> TimeSeries_Map_Regime = new SortedDictionary<long, SortedList<long, int>>();

            /// <summary>
            /// Flattened versions at bin time
            /// </summary>
            SortedDictionary<long, double> TimeSeries_Flattened_Value = new SortedDictionary<long, double>();
            /// <summary>
            /// Per-bin results of flatten_TimesSeries: the median value, one regime, and a flag
            /// that is true if any reading had an event.
            /// </summary>
            SortedDictionary<long, int> TimeSeries_Flattened_Regime = new SortedDictionary<long, int>();
            SortedDictionary<long, bool> TimeSeries_Flattened_Event = new SortedDictionary<long, bool>();
            /// <summary>
            /// Bins touched by inserts. flatten_TimesSeries recomputes every entry whose value is
            /// true.
            /// </summary>
            SortedDictionary<long, bool> TimeSeries_Flattened_Bin_Updated = new SortedDictionary<long, bool>();
            /// <summary>
            /// Set by each insert and cleared by a successful flatten. Readers flatten first
            /// whenever it is set.
            /// </summary>
            bool Data_Needs_Flattening = true;

            /// <summary>
            /// Earliest and latest raw timestamps inserted. forget_Data_Before_DateTime recomputes
            /// them.
            /// </summary>
            public DateTime LastUpdatedTime;
            public DateTime FirstUpdatedTime;

            public SM_Pair_TimeSeries(SM_Logger logger, double BinSize_In_Minutes, double Max_Time_Measurement_is_Constant_in_Minutes, double Valid_LowerLimit, double Valid_UpperLimit)
            {
                // Start at opposite extremes so that the first inserted date replaces both.
                this.LastUpdatedTime = DateTime.MinValue;
                this.FirstUpdatedTime = DateTime.MaxValue;

                this.Logger = logger;
                this.BinSize_In_Minutes = BinSize_In_Minutes;
                // Bin width in DateTime ticks, truncated to a whole number.
                this.BinSize_In_Ticks = (long)(SM_Definitions.NUMBER_OF_TICKS_IN_MINUTE * this.BinSize_In_Minutes);

                this.Max_Time_Measurement_is_Constant_in_Minutes = Max_Time_Measurement_is_Constant_in_Minutes;
                this.Valid_LowerLimit = Valid_LowerLimit;
                this.Valid_UpperLimit = Valid_UpperLimit;
            }

            /// <summary>
            /// Adding new values to  Time series, arrays provided for dates, values corresponding to the  flow regimes at the date and if has an event - 1:1 correspondance between the arrays.
            /// </summary>
            public SM_Definitions.SM_OperationResult insertMeasurements(DateTime[] dates, double[] values, int[] regime, bool[] hasEvent)
            {
                try
                {
                    if (dates.Length != values.Length || values.Length != regime.Length || regime.Length != hasEvent.Length)
                    {
                        string error_description = "Data arrays to insert no same length";
                        this.Logger.Log(error_description, SM_Definitions.SM_Log_Entry_Type.Error);
                        return new SM_Definitions.SM_OperationResult(false, error_description);
                    }

                    // We need to find which particular bin is the time in now
                    long cur_ticks, cur_bin_id;
                    double cur_value;
                    int cur_regime;
                    bool cur_hasEvent;
                    SortedList<long, double> cur_values_bin_content;
                    SortedList<long, int> cur_regime_bin_content;
                    SortedList<long, bool> cur_hasEvent_bin_content;
                    bool toAdd;

                    for (int i = 0; i < dates.Length; i++)
                    {
                        cur_ticks = dates[i].Ticks;
                        // The bin id groups every timestamp that falls in the same bin; the tick
                        // value is the key inside the bin.
                        cur_bin_id = bin_id_from_datetime_long(cur_ticks, this.BinSize_In_Ticks);

                        cur_value = values[i];
                        cur_regime = regime[i];
                        cur_hasEvent = hasEvent[i];



                        toAdd = false;

                        // A new bin gets three fresh lists, which are attached to the maps after
                        // the reading is added.
                        if (!this.TimeSeries_Map_Value.ContainsKey(cur_bin_id))
                        {
                            // No content yet
                            cur_values_bin_content = new SortedList<long, double>();
                            cur_regime_bin_content = new SortedList<long, int>();
                            cur_hasEvent_bin_content = new SortedList<long, bool>();
                            toAdd = true;
                        }
                        else
                        {
                            // Bin exists, this is another insertion time at this time point
                            if (!this.TimeSeries_Map_Value.TryGetValue(cur_bin_id, out cur_values_bin_content))
                            {
                                throw new Exception("Could not retreive bin for values previously created");
                            }
                            if (!this.TimeSeries_Map_Regime.TryGetValue(cur_bin_id, out cur_regime_bin_content))
                            {
                                throw new Exception("Could not retreive bin for regimes previously created");
                            }
                            if (!this.TimeSeries_Map_Event.TryGetValue(cur_bin_id, out cur_hasEvent_bin_content))
                            {
                                throw new Exception("Could not retreive bin for events previously created");
                            }
                        }



                        // A timestamp already present in the bin is skipped. The first value
                        // inserted for a tick wins, and later duplicates are ignored, along with
                        // their regime and event.
                        if (!cur_values_bin_content.ContainsKey(cur_ticks))
                        {
                            cur_values_bin_content.Add(cur_ticks, cur_value);
                            cur_regime_bin_content.Add(cur_ticks, cur_regime);
                            cur_hasEvent_bin_content.Add(cur_ticks, cur_hasEvent);
                        }

                        // The lists are reference types, so the reading added above is already in
                        // them when they are stored.
                        if (toAdd)
                        {
                            // If new bin add to time series
                            this.TimeSeries_Map_Value.Add(cur_bin_id, cur_values_bin_content);
                            this.TimeSeries_Map_Regime.Add(cur_bin_id, cur_regime_bin_content);
                            this.TimeSeries_Map_Event.Add(cur_bin_id, cur_hasEvent_bin_content);
                        }
                        // Removing and then adding marks the bin true whether or not it was
                        // already tracked.
                        if (this.TimeSeries_Flattened_Bin_Updated.ContainsKey(cur_bin_id))
                        {
                            this.TimeSeries_Flattened_Bin_Updated.Remove(cur_bin_id);
                        }
                        this.TimeSeries_Flattened_Bin_Updated.Add(cur_bin_id, true);


                        // Using <= and >= keeps both bounds correct for input that arrives out of
                        // order.
                        if (this.LastUpdatedTime.Ticks <= dates[i].Ticks)
                        {
                            this.LastUpdatedTime = dates[i];
                        }
                        if (this.FirstUpdatedTime.Ticks >= dates[i].Ticks)
                        {
                            this.FirstUpdatedTime = dates[i];
                        }
                    }

                    // Any insert, even one of zero readings, makes the next read flatten again.
                    this.Data_Needs_Flattening = true;

                    if (SM_Definitions.LOGS_TO_DEBUG) { this.Logger.Log(dates.Length + " measurements inserted (pending filtration)", SM_Definitions.SM_Log_Entry_Type.Info); }


                    return new SM_Definitions.SM_OperationResult(true, "");
                }
                catch (Exception exp)
                {
                    string error_description = "Error in insertMeasurements:" + exp.StackTrace + " " + exp.Message;
                    this.Logger.Log(error_description, SM_Definitions.SM_Log_Entry_Type.Error);
                    return new SM_Definitions.SM_OperationResult(false, error_description);
                }
            }

            /// <summary>
            /// Flatten time series - makes all bins with a single representative value
            /// </summary>
            private bool flatten_TimesSeries()
            {
                try
                {
                    if (SM_Definitions.LOGS_TO_DEBUG) { this.Logger.Log("Flattenning TS, Nr Bins: " + TimeSeries_Flattened_Bin_Updated.Keys.Count, SM_Definitions.SM_Log_Entry_Type.Info); }

                    long cur_bind;
                    double[] cur_bin_values_doubles;
                    bool[] cur_bin_values_bools;
                    int[] cur_bin_values_regimes;
                    double median;
                    int regime;
                    bool has_event;

                    int idx_of_median;

                    long cnto = 0;
                    long cntoflat = 0;

                    // Entries are never set back to false, so every pass recomputes all bins still
                    // tracked, not only the new ones.
                    foreach (KeyValuePair<long, bool> K in this.TimeSeries_Flattened_Bin_Updated)
                    {
                        if (SM_Definitions.LOGS_TO_DEBUG && cnto % (this.TimeSeries_Flattened_Bin_Updated.Keys.Count / 5) == 0) { this.Logger.Log("Flattening Bin nr: (" + cnto + "/" + this.TimeSeries_Flattened_Bin_Updated.Keys.Count + ")", SM_Definitions.SM_Log_Entry_Type.Info); }
                        if (K.Value) // Needs updating
                        {
                            cur_bind = K.Key;

                            // Old flattened values for this bin are removed so that the Add calls
                            // below do not hit a duplicate key.
                            if (this.TimeSeries_Flattened_Value.ContainsKey(cur_bind))
                            {
                                this.TimeSeries_Flattened_Value.Remove(cur_bind);
                                this.TimeSeries_Flattened_Regime.Remove(cur_bind);
                                this.TimeSeries_Flattened_Event.Remove(cur_bind);
                            }

                            // Values come out of each SortedList in tick order.
                            cur_bin_values_doubles = new double[this.TimeSeries_Map_Value[cur_bind].Values.Count];
                            cur_bin_values_bools = new bool[this.TimeSeries_Map_Event[cur_bind].Values.Count];
                            cur_bin_values_regimes = new int[this.TimeSeries_Map_Regime[cur_bind].Values.Count];

                            this.TimeSeries_Map_Value[cur_bind].Values.CopyTo(cur_bin_values_doubles, 0);
                            this.TimeSeries_Map_Event[cur_bind].Values.CopyTo(cur_bin_values_bools, 0);
                            this.TimeSeries_Map_Regime[cur_bind].Values.CopyTo(cur_bin_values_regimes, 0);

                            // The bin value is the median of all raw readings in it, as computed
                            // by SM_Util.computeMedian.
                            median = SM_Util.computeMedian(cur_bin_values_doubles);

                            // The regime is the one recorded at the position
                            // SM_Util.index_of_median gives for the reading count, taken from the
                            // time-ordered entries. It is not the most frequent regime.
                            idx_of_median = SM_Util.index_of_median(cur_bin_values_regimes.Length);
                            regime = cur_bin_values_regimes[idx_of_median];
                            // A bin has an event if any reading in it had one.
                            has_event = false;
                            for (int j = 0; j < cur_bin_values_bools.Length; j++)
                            {
                                has_event = has_event || cur_bin_values_bools[j];
                            }

                            this.TimeSeries_Flattened_Value.Add(cur_bind, median);
                            this.TimeSeries_Flattened_Regime.Add(cur_bind, regime);
                            this.TimeSeries_Flattened_Event.Add(cur_bind, has_event);
                            cntoflat++;
                        }
                        cnto++;
                    }
                    if (SM_Definitions.LOGS_TO_DEBUG)
                    {
                        this.Logger.Log("Nr bins in flattenned series: " + cnto + " , " + cntoflat + " of have been updated", SM_Definitions.SM_Log_Entry_Type.Info);
                    }
                    // Cleared only after every bin is processed. A failure leaves it set, so the
                    // next read tries again.
                    this.Data_Needs_Flattening = false;
                    return true;
                }
                catch (Exception exp)
                {
                    this.Logger.Log("Error in flatten_TimesSeries:" + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                    return false;
                }
            }

            /// <summary>
            /// Obtains fixed-sized series by supplying start and end times, the structure is SM_Pair_FlattenSeries_Object
            /// </summary>
            /// <param name="Start"></param>
            /// <param name="End"></param>
            /// <returns></returns>
            internal SM_Pair_FlattenSeries_Object getSeries_from_Dates(DateTime Start, DateTime End)
            {
                try
                {
                    long n_discarded_range = 0;
                    long n_discarded_fixed = 0;

                    if (this.Data_Needs_Flattening)
                    {
                        if (!this.flatten_TimesSeries())
                        {
                            throw new Exception("Error in getValue_at_Date, could not flatten time series");
                        }
                    }

                    DateTime cur_date = Start;

                    List<long> ln_sorted_ids = new List<long>();
                    // Bin ids for Start, Start + bin and so on, while below End: Start 00:00, End
                    // 01:00 and 10-minute bins give 6 ids. Both this path and the insert path go
                    // through bin_id_from_datetime_long, so the ids agree.
                    while (cur_date.Ticks < End.Ticks)
                    {
                        ln_sorted_ids.Add(bin_id_from_datetime_long(cur_date.Ticks, this.BinSize_In_Ticks));
                        cur_date = cur_date.AddMinutes(this.BinSize_In_Minutes);
                    }
                    long[] sorted_ids = ln_sorted_ids.ToArray();

                    SM_Pair_FlattenSeries_Object R = new SM_Pair_FlattenSeries_Object();
                    R.sorted_time_id = sorted_ids;
                    R.values = new double[sorted_ids.Length];
                    R.has_Event = new bool[sorted_ids.Length];
                    R.data_available = new bool[sorted_ids.Length];
                    R.flow_regime = new int[sorted_ids.Length];

                    long cnt = 0;
                    // Bins with no data stay at value 0, regime 0, no event and data_available
                    // false.
                    for (int i = 0; i < sorted_ids.Length; i++)
                    {
                        if (this.TimeSeries_Flattened_Value.ContainsKey(sorted_ids[i]))
                        {
                            R.values[i] = this.TimeSeries_Flattened_Value[sorted_ids[i]];
                            R.flow_regime[i] = this.TimeSeries_Flattened_Regime[sorted_ids[i]];
                            R.has_Event[i] = this.TimeSeries_Flattened_Event[sorted_ids[i]];
                            R.data_available[i] = true;
                            cnt++;
                        }
                        else
                        {
                            R.data_available[i] = false;
                        }
                    }

                    for (int i = 0; i < sorted_ids.Length; i++)
                    {
                        // Values on or beyond either limit count as out of range. They are marked
                        // unavailable only when
                        // SM_Definitions.MODEL_DO_FILTRATION_VALUES_OUT_OF_VALID_LIMITS is set.
                        // Bins with no data hold 0 and are tested too.
                        if (R.values[i] >= this.Valid_UpperLimit ||
                            R.values[i] <= this.Valid_LowerLimit)
                        {
                            if (SM_Definitions.MODEL_DO_FILTRATION_VALUES_OUT_OF_VALID_LIMITS)
                            {
                                R.data_available[i] = false;
                            }
                            n_discarded_range++;
                        }
                    }

                    // Constant-value filter. Each consecutive bin with exactly the same value adds
                    // one bin width to the run length; once the run reaches the limit, those bins
                    // are marked unavailable when
                    // SM_Definitions.MODEL_DO_FILTRATION_FIXED_FOR_LONG_TIME is set.
                    long max_ticks_of_constant_value = (long)(SM_Definitions.NUMBER_OF_TICKS_IN_MINUTE * (this.Max_Time_Measurement_is_Constant_in_Minutes));
                    // Holds the value of the current run, starting from the first bin.
                    double ticks_of_stationary_values = -1;
                    long cur_ticks = 0;
                    for (int i = 0; i < sorted_ids.Length; i++)
                    {
                        if (i == 0) { ticks_of_stationary_values = R.values[i]; }
                        else
                        {
                            if (ticks_of_stationary_values == R.values[i])
                            {
                                cur_ticks = cur_ticks + BinSize_In_Ticks;
                                // With 10-minute bins and a 30-minute limit, five equal values
                                // keep the first three bins and drop the fourth and fifth, whose
                                // run lengths reach 30 and 40 minutes. Missing bins, all 0, form
                                // runs in the same way.
                                if (cur_ticks >= max_ticks_of_constant_value)
                                {
                                    if (SM_Definitions.MODEL_DO_FILTRATION_FIXED_FOR_LONG_TIME)
                                    {
                                        R.data_available[i] = false;
                                    }
                                    n_discarded_fixed++;
                                }
                            }
                            else
                            {
                                // A changed value starts a new run at length zero.
                                cur_ticks = 0;
                                ticks_of_stationary_values = R.values[i];
                            }
                        }
                    }

                    if (SM_Definitions.LOGS_TO_DEBUG)
                    {
                        this.Logger.Log("# Nr bins removed due to limits: " + n_discarded_range + " , # Nr bins removed due to constant values: " + n_discarded_fixed + ", substantial overlap may occur", SM_Definitions.SM_Log_Entry_Type.Info);
                    }

                    // Filtering changes only this returned object; the stored bins and the
                    // date-based accessors are unaffected.
                    return R;
                }
                catch (Exception exp)
                {
                    this.Logger.Log("Error in SM_Pair_FlattenSeries_Object: " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                    return null;
                }
            }



            internal bool isData_Available_for_Date(DateTime date)
            {
                return this.isData_Available_for_Ticks(date.Ticks);
            }

            internal bool isData_Available_for_Ticks(long ticks)
            {

                // The only test is whether a raw bin exists. Events, limits and constant runs are
                // not considered.
                long bid = bin_id_from_datetime_long(ticks, this.BinSize_In_Ticks);
                return this.TimeSeries_Map_Value.ContainsKey(bid);
            }

            /// <summary>
            /// Get value at Date if data available for date, else will throw exception (check first with is_data_available_for_date)
            /// </summary>
            internal double getValue_at_Date(DateTime date, bool smoothed = true)
            {
                // Callers must check availability first; a missing bin throws.
                if (!this.isData_Available_for_Date(date))
                {
                    throw new Exception("Error in getValue_at_Date, data not available for date");
                }

                if (this.Data_Needs_Flattening)
                {
                    if (!this.flatten_TimesSeries())
                    {
                        throw new Exception("Error in getValue_at_Date, could not flatten time series");
                    }
                }
                long bid = bin_id_from_datetime_long(date.Ticks, this.BinSize_In_Ticks);

                // Smoothed value: SM_Util.computeMedian over the raw readings of this bin and the
                // one before it. With readings 4 and 6 in the previous bin and 8 here, it takes
                // the median of {8, 4, 6}. With no previous bin, or with smoothed false, the
                // flattened median of this bin alone is returned.
                if (smoothed && this.TimeSeries_Flattened_Value.ContainsKey(bid - 1))
                {
                    List<double> cur_doubles = new List<double>();
                    cur_doubles.AddRange(this.TimeSeries_Map_Value[bid].Values);
                    cur_doubles.AddRange(this.TimeSeries_Map_Value[bid - 1].Values);
                    return SM_Util.computeMedian(cur_doubles.ToArray());
                }
                else
                {
                    return this.TimeSeries_Flattened_Value[bid];
                }

            }

            internal int getRegime_at_Date(DateTime date)
            {
                if (!this.isData_Available_for_Date(date))
                {
                    throw new Exception("Error in getRegime_at_Date, data not available for date");
                }

                if (this.Data_Needs_Flattening)
                {
                    if (!this.flatten_TimesSeries())
                    {
                        throw new Exception("Error in getRegime_at_Date, could not flatten time series");
                    }
                }
                long bid = bin_id_from_datetime_long(date.Ticks, this.BinSize_In_Ticks);
                // The regime chosen when the bin was flattened.
                return this.TimeSeries_Flattened_Regime[bid];
            }

            internal bool getEvent_at_Date(DateTime date)
            {
                if (!this.isData_Available_for_Date(date))
                {
                    throw new Exception("Error in getEvent_at_Date, data not available for date");
                }

                if (this.Data_Needs_Flattening)
                {
                    if (!this.flatten_TimesSeries())
                    {
                        throw new Exception("Error in getEvent_at_Date, could not flatten time series");
                    }
                }
                long bid = bin_id_from_datetime_long(date.Ticks, this.BinSize_In_Ticks);
                // True if any reading in the bin had an event.
                return this.TimeSeries_Flattened_Event[bid];
            }








            /// <summary>
            /// Set once in the constructor from BinSize_In_Minutes.
            /// </summary>
            private long BinSize_In_Ticks;
            /// <summary>
            /// Compute_lag_Async passes the source series' value to every worker for both series,
            /// which relies on both series sharing the pair's bin size.
            /// </summary>
            public long get_Binsize_in_Ticks()
            {
                return this.BinSize_In_Ticks;
            }

            internal bool forget_Data_Before_DateTime(DateTime forget_before)
            {
                try
                {
                    // The comparison is between bin ids. Everything in bins strictly below the
                    // cutoff's bin is dropped, so readings earlier than the cutoff but inside its
                    // bin remain.
                    long forget_before_in_bin_ticks = bin_id_from_datetime_long(forget_before.Ticks, this.BinSize_In_Ticks);
                    var sorted_ids = this.TimeSeries_Map_Value.Keys;
                    var sorted_ids_2 = this.TimeSeries_Flattened_Value.Keys;


                    List<long> rem = new List<long>();

                    // Keys to drop are gathered first, because removing from a SortedDictionary
                    // while enumerating its keys throws.
                    foreach (var ki in sorted_ids)
                    {
                        if (ki < forget_before_in_bin_ticks)
                        {
                            rem.Add(ki);
                        }
                    }
                    // All three raw maps lose the same bins, which keeps them aligned.
                    foreach (var k in rem)
                    {
                        this.TimeSeries_Map_Value.Remove(k);
                        this.TimeSeries_Map_Event.Remove(k);
                        this.TimeSeries_Map_Regime.Remove(k);

                    }


                    // The same removal for flattened values and the update tracking.
                    rem = new List<long>();
                    foreach (var ki in sorted_ids_2)
                    {
                        if (ki < forget_before_in_bin_ticks)
                        {
                            rem.Add(ki);
                        }
                    }
                    foreach (var k in rem)
                    {
                        this.TimeSeries_Flattened_Value.Remove(k);
                        this.TimeSeries_Flattened_Regime.Remove(k);
                        this.TimeSeries_Flattened_Event.Remove(k);
                        this.TimeSeries_Flattened_Bin_Updated.Remove(k);
                    }

                    // Reset to extremes, then recomputed from the readings that remain. If nothing
                    // remains, they keep these values.
                    this.FirstUpdatedTime = new DateTime(2100, 1, 1);
                    this.LastUpdatedTime = new DateTime(1900, 1, 1);    

                    if (this.TimeSeries_Map_Value.Count > 0)
                    {
                        var sorted_keys = this.TimeSeries_Map_Value.Keys;
                        long[] sorted_k;
                        sorted_k = new long[sorted_keys.Count];
                        sorted_keys.CopyTo(sorted_k, 0);
                        // The first and last bins hold the earliest and latest timestamps. Each of
                        // those bins' own timestamps is scanned for the extreme value.
                        Array.Sort(sorted_k);

                        long first_ticks = sorted_k[0];
                        long last_ticks = sorted_k[sorted_k.Length - 1];
                        var first_keys = this.TimeSeries_Map_Value[first_ticks].Keys;
                        var last_keys = this.TimeSeries_Map_Value[last_ticks].Keys;

                        foreach (var f in first_keys)
                        {
                            if (f < this.FirstUpdatedTime.Ticks)
                            {
                                this.FirstUpdatedTime = new DateTime(f);
                            }
                        }
                        foreach (var l in last_keys)
                        {
                            if (l > this.LastUpdatedTime.Ticks)
                            {
                                this.LastUpdatedTime = new DateTime(l);
                            }
                        }
                    }
                    return true;
                }
                catch (Exception exp)
                {
                    this.Logger.Log("Error in forget_Data_Before_DateTime: Object data storage may not be consistent, rebuild object. " + exp.StackTrace + " " + exp.Message, SM_Definitions.SM_Log_Entry_Type.Error);
                    return false;
                }
            }
        }





       

        /// <summary>
        /// One scored window: its lag, the regime and partition it was assigned, its correlation,
        /// and the number of bins the SM_Util correlation used.
        /// </summary>
        internal class FlowTime_Computation_Result_Window_Result
        {
            internal int lag_in_bins;
            internal int regime;
            internal double Window_Correlation;
            internal int N_bins_in_window;
            internal int Partition_Number;
        }

        /// <summary>
        /// Worker object for fitting model
        /// </summary>
        public class FlowTime_Computation_Worker
        {
            /// <summary>
            /// Filled entirely by the constructor, with one entry per window that fits inside both
            /// series.
            /// </summary>
            internal List<FlowTime_Computation_Result_Window_Result> Corr_List = new List<FlowTime_Computation_Result_Window_Result>();
            public FlowTime_Computation_Worker(
                double[] vec1, 
                double[] vec2, 
                bool[] data_available_1, 
                bool[] data_available_2, 
                int[] regime_1, 
                int[] regime_2, 
                int lag_in_bins, 
                int window_size_in_bins, 
                int window_step, 
                int Nr_partitions, 
                SM_Definitions.SM_Correlation_Type corr_type, 
                bool regime_by_target, 
                long binsize_in_ticks, 
                long consequent_secs_for_partition_block)
            {
                bool break_out = true;

                // vec1 starts lag_in_bins positions behind vec2, so each window pairs source bin j
                // with target bin j + lag, the source leading the target by the lag.
                int cur_pos_1 = -1 * lag_in_bins;
                int cur_pos_2 = 0;

                double[] local_subset_vec1 = new double[window_size_in_bins];
                double[] local_subset_vec2 = new double[window_size_in_bins];

                bool[] avail_1 = new bool[window_size_in_bins];
                bool[] avail_2 = new bool[window_size_in_bins];
                int median_idx = SM_Util.index_of_median(window_size_in_bins);

                int regime;

                double correlation = 0.0;
                int number_of_bins_for_correlation = 0;

                long partition_number = -1;

                TimeSpan binsize = new TimeSpan(binsize_in_ticks);
                // Partition block length in bins, rounded up: blocks of 3600 s with 600 s bins
                // give 6 bins.
                long consequent_bins_for_partition_block = (long)Math.Ceiling(consequent_secs_for_partition_block / binsize.TotalSeconds);

                // Do analysis on the lags
                while (break_out)
                {
                    // A window is scored only when both start positions are above zero and the
                    // window ends before the array end. For lag 3 and step 2, positions (-3, 0)
                    // and (-1, 2) are skipped, and the first scored window starts at source 1 and
                    // target 4.
                    if (cur_pos_1 > 0 && (cur_pos_1 + window_size_in_bins < vec1.Length) &&
                        cur_pos_2 > 0 && (cur_pos_2 + window_size_in_bins < vec2.Length))
                    {
                        // The buffers are reused across windows; each copy overwrites the previous
                        // window.
                        Array.Copy(vec1, cur_pos_1, local_subset_vec1, 0, window_size_in_bins);
                        Array.Copy(vec2, cur_pos_2, local_subset_vec2, 0, window_size_in_bins);
                        Array.Copy(data_available_1, cur_pos_1, avail_1, 0, window_size_in_bins);
                        Array.Copy(data_available_2, cur_pos_2, avail_2, 0, window_size_in_bins);
                                         
                        // The enum selects the correlation kind. Each SM_Util call also returns
                        // the number of bins it used.
                        if (corr_type == SM_Definitions.SM_Correlation_Type.Pearson) 
                        {
                            (correlation, number_of_bins_for_correlation) = SM_Util.compute_Pearson(local_subset_vec1, avail_1, local_subset_vec2, avail_2, false);
                        }
                        if (corr_type == SM_Definitions.SM_Correlation_Type.Spearman) 
                        {
                            (correlation, number_of_bins_for_correlation) = SM_Util.compute_Spearman(local_subset_vec1, avail_1, local_subset_vec2, avail_2);
                        }
                        if (corr_type == SM_Definitions.SM_Correlation_Type.Kendalls) 
                        {
                            (correlation, number_of_bins_for_correlation) = SM_Util.compute_Kendall(local_subset_vec1, avail_1, local_subset_vec2, avail_2);

                        }

                        // The regime and partition come from the first bin of the window, in
                        // either the target or the source series.
                        if (regime_by_target)
                        {
                            regime = regime_2[cur_pos_2];
                            // Partition = (start position / bins per block) mod Nr_partitions.
                            // Start 15 with 6-bin blocks and 4 partitions gives 15 / 6 = 2, then 2
                            // mod 4 = 2, so consecutive blocks rotate through the partitions.
                            partition_number = (cur_pos_2 / consequent_bins_for_partition_block) % Nr_partitions;
                        }
                        else
                        {
                            regime = regime_1[cur_pos_1];
                            partition_number = (cur_pos_1 / consequent_bins_for_partition_block) % Nr_partitions;
                        }

                        FlowTime_Computation_Result_Window_Result W = new FlowTime_Computation_Result_Window_Result();
                        W.N_bins_in_window = number_of_bins_for_correlation;
                        W.Window_Correlation = correlation;
                        W.lag_in_bins = lag_in_bins;
                        W.regime = regime;
                        W.Partition_Number = (int)partition_number;
                        this.Corr_List.Add(W);
                    }

                    // Both positions advance by the same step, so the lag stays fixed within one
                    // worker. The loop ends once a position passes the series length; both vectors
                    // have equal length when called from perform_Fit.
                    cur_pos_1 = cur_pos_1 + window_step;
                    cur_pos_2 = cur_pos_2 + window_step;
                    if (cur_pos_1 > vec1.Length || cur_pos_2 > vec1.Length)
                    {
                        break_out = false;
                    }

                }
            }
        }

        /// <summary>
        /// SM_fit_results will hold all results related to fit in Flow time estimation - no access to training model operation.
        /// </summary>
        [Serializable]
        public class SM_Fit_results
        {
            /// <summary>
            /// Candidate lags in minutes and in bins, using the same index as the first dimension
            /// of the score and window-count arrays.
            /// </summary>
            public double[] DelayTime_in_Minutes_by_index;
            public int[] DelayTime_in_Bins_by_index;
            /// <summary>
            /// Chosen flow time per regime, either from the fit or set by hand; the manual flags
            /// sit alongside it.
            /// </summary>
            public double[] Selected_Delay_Time_in_Minutes_by_Regime;
            public bool[] Selected_Delay_Time_Set_Manually;
            /// <summary>
            /// Average window correlation for each lag and regime. The partition array holds each
            /// partition's share of that average, so the shares add up to it.
            /// </summary>
            public double[,] Score_by_Delay_Time_Index_and_Regime;
            public double[,,] Partition_Scores_by_Index_and_Regime_and_Partition;

            /// <summary>
            /// Lag chosen for each regime and partition when that partition is left out.
            /// </summary>
            public double[,] Selected_Partition_Delay_time_in_minutes_by_Regime_and_Partition;
            public int[,] Selected_Partition_Delay_time_in_Bins_by_Regime_and_Partition;

            /// <summary>
            /// Half the interquartile range of the per-partition choices for each regime.
            /// </summary>
            public double[] Error_Estimation_by_regime;

            /// <summary>
            /// Window counts at the chosen lags, overall and per partition.
            /// </summary>
            public int[] Number_of_Windows_by_Regime;
            public int[,] Partition_Number_of_Windows_by_Regime_and_Partition;

            /// <summary>
            /// Window counts for every lag, overall and per partition.
            /// </summary>
            public int[,] Number_of_Windows_by_Delay_Time_Index_and_Regime;
            public int[,,] Partition_Number_of_Windows_by_Delay_Time_Index_and_Regime_and_Partition;

            /// <summary>
            /// Basic constructor - call object will be updated at the implementation
            /// </summary>
            public SM_Fit_results()
            {

            }

            /// <summary>
            /// Copy constructor
            /// </summary>
            public SM_Fit_results(SM_Fit_results create_from)
            {
                // Every array is newly allocated and copied, so the new object shares no storage
                // with create_from. Any array still null in create_from makes the copy throw.
                this.DelayTime_in_Bins_by_index = new int[create_from.DelayTime_in_Bins_by_index.GetLength(0)];
                create_from.DelayTime_in_Bins_by_index.CopyTo(this.DelayTime_in_Bins_by_index, 0);

                this.DelayTime_in_Minutes_by_index = new double[create_from.DelayTime_in_Minutes_by_index.GetLength(0)];
                create_from.DelayTime_in_Minutes_by_index.CopyTo(this.DelayTime_in_Minutes_by_index, 0);

                this.Selected_Delay_Time_in_Minutes_by_Regime = new double[create_from.Selected_Delay_Time_in_Minutes_by_Regime.GetLength(0)];
                create_from.Selected_Delay_Time_in_Minutes_by_Regime.CopyTo(this.Selected_Delay_Time_in_Minutes_by_Regime, 0);

                this.Selected_Delay_Time_Set_Manually = new bool[create_from.Selected_Delay_Time_Set_Manually.GetLength(0)];
                create_from.Selected_Delay_Time_Set_Manually.CopyTo(this.Selected_Delay_Time_Set_Manually, 0);

                this.Score_by_Delay_Time_Index_and_Regime = new double[create_from.Score_by_Delay_Time_Index_and_Regime.GetLength(0), create_from.Score_by_Delay_Time_Index_and_Regime.GetLength(1)];
                // Array.Copy treats multi-dimensional arrays as flat in row-major order. This
                // works because the new array has identical dimensions.
                Array.Copy(create_from.Score_by_Delay_Time_Index_and_Regime, this.Score_by_Delay_Time_Index_and_Regime, create_from.Score_by_Delay_Time_Index_and_Regime.Length);

                this.Partition_Scores_by_Index_and_Regime_and_Partition = new double[create_from.Partition_Scores_by_Index_and_Regime_and_Partition.GetLength(0), create_from.Partition_Scores_by_Index_and_Regime_and_Partition.GetLength(1), create_from.Partition_Scores_by_Index_and_Regime_and_Partition.GetLength(2)];
                Array.Copy(create_from.Partition_Scores_by_Index_and_Regime_and_Partition, this.Partition_Scores_by_Index_and_Regime_and_Partition, create_from.Partition_Scores_by_Index_and_Regime_and_Partition.Length);

                this.Selected_Partition_Delay_time_in_minutes_by_Regime_and_Partition = new double[create_from.Selected_Partition_Delay_time_in_minutes_by_Regime_and_Partition.GetLength(0), create_from.Selected_Partition_Delay_time_in_minutes_by_Regime_and_Partition.GetLength(1)];
                Array.Copy(create_from.Selected_Partition_Delay_time_in_minutes_by_Regime_and_Partition, this.Selected_Partition_Delay_time_in_minutes_by_Regime_and_Partition, create_from.Selected_Partition_Delay_time_in_minutes_by_Regime_and_Partition.Length);

                this.Selected_Partition_Delay_time_in_Bins_by_Regime_and_Partition = new int[create_from.Selected_Partition_Delay_time_in_Bins_by_Regime_and_Partition.GetLength(0), create_from.Selected_Partition_Delay_time_in_Bins_by_Regime_and_Partition.GetLength(1)];
                Array.Copy(create_from.Selected_Partition_Delay_time_in_Bins_by_Regime_and_Partition, this.Selected_Partition_Delay_time_in_Bins_by_Regime_and_Partition, create_from.Selected_Partition_Delay_time_in_Bins_by_Regime_and_Partition.Length);

                this.Error_Estimation_by_regime = new double[create_from.Error_Estimation_by_regime.Length];
                create_from.Error_Estimation_by_regime.CopyTo(this.Error_Estimation_by_regime, 0);

                this.Number_of_Windows_by_Regime = new int[create_from.Number_of_Windows_by_Regime.Length];
                create_from.Number_of_Windows_by_Regime.CopyTo(this.Number_of_Windows_by_Regime, 0);

                this.Partition_Number_of_Windows_by_Regime_and_Partition = new int[create_from.Partition_Number_of_Windows_by_Regime_and_Partition.GetLength(0), create_from.Partition_Number_of_Windows_by_Regime_and_Partition.GetLength(1)];
                Array.Copy(create_from.Partition_Number_of_Windows_by_Regime_and_Partition, this.Partition_Number_of_Windows_by_Regime_and_Partition, create_from.Partition_Number_of_Windows_by_Regime_and_Partition.Length);

                this.Number_of_Windows_by_Delay_Time_Index_and_Regime = new int[create_from.Number_of_Windows_by_Delay_Time_Index_and_Regime.GetLength(0), create_from.Number_of_Windows_by_Delay_Time_Index_and_Regime.GetLength(1)];
                Array.Copy(create_from.Number_of_Windows_by_Delay_Time_Index_and_Regime, this.Number_of_Windows_by_Delay_Time_Index_and_Regime, create_from.Number_of_Windows_by_Delay_Time_Index_and_Regime.Length);

                this.Partition_Number_of_Windows_by_Delay_Time_Index_and_Regime_and_Partition = new int[create_from.Partition_Number_of_Windows_by_Delay_Time_Index_and_Regime_and_Partition.GetLength(0), create_from.Partition_Number_of_Windows_by_Delay_Time_Index_and_Regime_and_Partition.GetLength(1), create_from.Partition_Number_of_Windows_by_Delay_Time_Index_and_Regime_and_Partition.GetLength(2)];
                Array.Copy(create_from.Partition_Number_of_Windows_by_Delay_Time_Index_and_Regime_and_Partition, this.Partition_Number_of_Windows_by_Delay_Time_Index_and_Regime_and_Partition, create_from.Partition_Number_of_Windows_by_Delay_Time_Index_and_Regime_and_Partition.Length);
            }
        }

        /// <summary>
        /// SM_Pair_Prediction_Result will hold all results related to prediction for a given observation
        /// </summary>
        public class SM_Pair_Prediction_Result
        {
            /// <summary>
            /// Stays false unless predict_Value_at_Target finished; when false, error_description
            /// holds the reason.
            /// </summary>
            public bool prediction_computed;
            public double Prediction_Value;
            public double PredictionInterval_Low;
            public double PredictionInterval_High;
            public double Alpha_L;
            public double Alpha_U;
            public string error_description;

            /// <summary>
            /// NaN when the target value at the needed date is missing.
            /// </summary>
            public double Target_Actual; // wont be always available
            public int Number_of_Observations_in_Training_Set;
            public double Source_Actual;

            /// <summary>
            /// Flow time applied, and the dates at which the source and target values were read.
            /// </summary>
            public double Lag_Used_in_Prediction_in_Minutes;
            public DateTime DateTime_in_Source;
            public DateTime DateTime_in_Target;
           
        }
        /// <summary>
        /// Collection of flags to describe the current state of the object
        /// </summary>
        [Serializable]
        public class SM_Pair_State
        {
            /// <summary>
            /// Flags raised by the define and add methods and checked by later steps. The code and
            /// description below track fit and training progress separately from them.
            /// </summary>
            public bool Regimes_Defined;
            public bool Source_Data_Defined;
            public bool Target_Data_Defined;
            public bool Parameters_Defined;
            public SM_Pair_State()
            {
                Current_State_Code = SM_Definitions.SM_Pair_State_Code.State_0_NotInitialized;
                Current_State_Description = "Not initialized";
            }

            public SM_Definitions.SM_Pair_State_Code Current_State_Code { get; set; }
            public string Current_State_Description { get; set; }

            /// <summary>
            /// Sets the code and the text together so the description always belongs to the current
            /// code.
            /// </summary>
            internal void update(SM_Definitions.SM_Pair_State_Code new_state, string new_description)
            {
                this.Current_State_Code = new_state;
                this.Current_State_Description = new_description;
            }
        }
    }
}
