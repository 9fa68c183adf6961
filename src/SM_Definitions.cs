namespace DetectorThinClient
    {
    /// <summary>
    /// Holds shared constants and enums. The public static fields can be changed at runtime and
    /// affect every user.
    /// </summary>
    public class SM_Definitions
    {
        public class SM_OperationResult
        {
            public bool is_Success { get; }
            public string Description { get; }
            public SM_OperationResult(bool is_success, string description)
            {
                Description = description;
                is_Success = is_success;
            }

        }

        public enum SM_Triplet_Type
        {
            Line = 0,
            Fork = 1,
            Reveresed_Fork = 2
        }

        public enum SM_Triplet_State_Code// State code for triplet center model
        {

            /// <summary>
            /// State_E is 3 here, but 999 in SM_Pair_State_Code, so the numeric codes are not
            /// comparable across the two enums.
            /// </summary>
            State_0_NotInitialized = 0,
            State_1_DataInserted = 1,
            State_2_TripletDensityTableBuilt = 2,
            State_E_Error_See_Description = 3
        }

        public enum  SM_Pair_State_Code// State code for Pair_Linking_Model
        {
            State_0_NotInitialized = 0,
            State_1_Running_Flow_Time_Estimation = 1,
            State_2_FlowTimeEstimation_Complete = 2,
            State_3_PredictionModel_Training_Running = 3,
            State_4_PredictionModel_Training_Complete = 4,

            State_E_Error_See_Description = 999
        }


        public const long NUMBER_OF_SECONDS_IN_WEEK = 604800;
        public const long NUMBER_OF_TICKS_IN_MINUTE = System.TimeSpan.TicksPerMinute;

        public static bool LOGS_TO_DEBUG = true; // if false, will not write to debug log
        public static bool LOGS_PRINT_TO_CONSOLE = true;

        /// <summary>
        /// This is an absolute Windows path that must end with a backslash for string concatenation
        /// to work.
        /// </summary>
        public static string PATH_TO_DEVELOPMENT_WORKBENCH = @"C:\SpatialModel_Project\Workbench\";

        public enum SM_Log_Entry_Type
        {
            Error = 0,
            Warning = 1,
            Info = 2
        }

        // TEMP Model options
        public static bool MODEL_BUILT_MODEL_NO_FLOWTIME = true; // if true will Build models without calculating flowtime
// ------------ Model Props  ----
        public static bool MODEL_DO_FILTRATION_FIXED_FOR_LONG_TIME = true;
        public static bool MODEL_DO_FILTRATION_VALUES_OUT_OF_VALID_LIMITS = true;
        public static int MODEL_MINIMAL_NUMBER_OF_OBSERVATIONS_FOR_MODEL_UNIFIED_REGIMES = 200;

        //---------------------
        //NN ---
        public static double MODEL_NN_FALLBACK_BINWIDTH_VALUE = 0.1; // on cases with no binwidth colletion (for example no healthy data, we will use this value as as a fallback bin width)



        // INFO -----
        public static double VERSION_SM = 1.19;

        // Pair model options
        public enum SM_Pair_Prediction_Type
        {
            Shift_Model = 0,
            Absolute_Shift = Shift_Model,
            Linear_Model = 1,
            Neareast_Neighbours = 2
        }


        public enum SM_Correlation_Type
        {
            Pearson = 0,
            Spearman = 1,
            Kendalls = 2
        }

    }
}
