/*
 * Shared enums and plain record structs with no behaviour of their own. ModelProperties bundles
 * one model's Variable and Rule arrays with its XML and manager objects. The alarm records are
 * keyed by AlarmType and carry a NotificationPolicy. The pattern structs hold a pattern's
 * settings, its time-series points and window statistics. All of these are structs, so a copy
 * duplicates the value fields but shares arrays, lists and other reference fields with the
 * original.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace DetectorThinClient
{
    // Shared enums and record structs of the program (enum values match the DB codes).
    public class Definitions
    {
        /// <summary>
        /// Every nonzero value is a distinct power of two, so alarm kinds can be combined in one
        /// int with bitwise OR and tested with AND. For example, VAR_FIXED | VAR_ROC = 4 + 16 = 20.
        /// Without a [Flags] attribute, ToString on a combined value prints the number, such as
        /// "20", rather than member names.
        /// </summary>
        public enum AlarmType
        {
            NO_ALARM = 0, VAR_OUT_OF_USER_LIMITS = 1, VAR_OUT_OF_STATSTICAL_LIMITS = 2, VAR_FIXED = 4,
            VAR_LONG_TREND = 8, VAR_ROC = 16, RULE_VIOLATION = 32, NO_SIMILARITY = 64, BAD_SIMILARITY = 128,
            DYNAMIC_CHANGE_RARE = 256, DYNAMIC_CHANGE_BAD = 512, NODATA = 1024, SPATIAL_LINK_DIF = 2048,
            DOMESTIC_SENSOR_DIF = 4096, COMMUNICATION = 8192
        }
        public enum AlarmStatuses { IDLE = 0 }
        /// <summary>
        /// The values are 0, 1, 2 and 4, so casting 3 to this type yields no named member.
        /// </summary>
        public enum EventClassification { GENERAL = 0, COMMUNICATION = 1, OPERATIONAL = 2, OPERATIONAL_and_QUALITY = 4 }
        public enum EventClassifications { None = 0, Low = 1, Medium = 2, Critical = 3 }
        /// <summary>
        /// No values are given, so members are numbered from 0 in declaration order: recovery = 0,
        /// exposure = 1, up to EDSRestart = 18. Inserting or reordering a member changes the number
        /// of every member after it.
        /// </summary>
        public enum EventGroupClassification
        {
            recovery, exposure, threat, unknown, noevent, other, outrage, ferestStandby, forestRelocate, FixProblem,
            rebootOSRestart, worngCanalInLowMode, EDSEndPointDied, BatteryLevel, HVlevel, SegmentedMode, Warmup,
            QualityTest, EDSRestart
        }
        public enum NotificationPolicy { EVERY_EVENT = 0, EVERY_HOUR = 1, EVERY_DAY = 2 }
        public enum ModelStatus { IDLE = 0, RUN = 1, ERROR = 2 }
        public enum Rule_Status { DEACTIVATE = 0, ACTIVATE = 1 }
        public enum SiteType { UNKNOWN = 0 }
        /// <summary>
        /// These four enums have no members, so a field of these types holds 0 by default and any
        /// other value must be cast in.
        /// </summary>
        public enum SPAObjects { }
        public enum TopologyType { }
        public enum PatternStatus { }
        public enum PatternType { }
        /// <summary>
        /// Members are numbered implicitly from LogFile = 0. Code that stores or compares the
        /// numbers depends on this exact order.
        /// </summary>
        public enum Parameters
        {
            LogFile, LOGdir, WorkingDirectory, UpdateAllLimits, IghBaseline, IghLastDate, IghWindow, STDlimit, ezPlan,
            RecycleInterval, RecyckeStatistics, RepopulationDataWindow, HighHighPredictionPeriod, LowLowPredictionPeriod,
            LowLowLastDate, HighHighLastDate, BenchMarkingInterval, DefaultContribution1, BenchMarkingGoOnUntil,
            LastStatRecyckeTime, MaximumDiagnosticLevel, MaximumDiagnosticLevelDiagnostics, MaximumDiagChaser,
            PowerShellLastDate, SF_StartingValue, LastParameter, LastDummy_, Dummy_PowerShellLenskTimeout,
            Dummy_PowerShellFFTime, Dummy_EmailQuery, RecyckeStatistics2
        }
        /// <summary>
        /// The error or critical level is 4 in each of the logging enums below, apart from
        /// eLogging.Exceptions, which is 5.
        /// </summary>
        public enum LogType { LOG_DBUG = 1, Event = 2, ERROR = 4 }
        public enum LogMsgType { Error = 4 }
        public enum LogEventType { ERROR = 4 }
        public enum LoggingLevel { Medium = 2, High = 4 }
        public enum eLogType { FORCED = 3, CRITICAL = 4 }
        public enum AlertLevel { Critical = 4 }
        public class Enumerators { public enum eLogging { Error = 4, Exceptions = 5 } }
        public class Constant { public enum typMessage { Err = 4 } }

        /// <summary>
        /// Arrays, the XmlDocument and the two managers are reference fields. Two copies of a
        /// ModelProperties therefore see each other's edits to, say, Variables[0].
        /// </summary>
        public struct ModelProperties
        {
            public string Name, AlarmStatus, Description, Domain;
            public int Id, Status, StationType;
            public float GIS_Lat, GIS_Lon;
            public DateTime LastRecordTimeStamp, ValidateDate_DetectorPerformence;
            public XmlDocument Modelxml;
            public Variable[] Variables;
            public Rule[] Rules;
            public GUI.AlertPolicyManager myAlertPolicyManager;
            public ParametersManager myParametersManager;
        }
        /// <summary>
        /// Writing to a field through an array element, as in Variables[i].Name = x, changes the
        /// element in place. Writing to a copy taken through a local variable or a foreach loop
        /// does not.
        /// </summary>
        public struct Variable
        {
            public string Name, SemanticName, Units, Format;
            public int VarRole, RoundFactor;
            public double ValidLow, ValidHigh, UserLow, UserHigh, DataLow, DataHigh, Average, Median, STD,
                StatisticsLow, StatisticsHigh, IntervalSize, VarTarget, Chart_Min, Chart_Max, significantChange,
                weight, LowTail, HighTail;
            public bool OperationalVariable, DensityVariable, Chart_autoscale, HideIndication;
            public TopologyType VarTopology;
            public Color Chart_Color;
        }
        public struct Rule
        {
            public string Tag, Description, Logic;
            public int Status;
        }
        /// <summary>
        /// CountPerWeek is a two-dimensional array that stays null until it is assigned.
        /// </summary>
        public struct AlarmPolictRecord
        {
            public AlarmType AlarmTypeKey;
            public string Key, BlockOnRule, BlockOffRule, autocalibration;
            public bool Active, AutoTune;
            public int DelayBeforeTrigger, DelayAfterOperationalChange, DelayBetweenEvents, BaseSeverity, FreqUp,
                History_TP, History_FP, History_FN, History_NC, History_OT;
            public NotificationPolicy NotificationPolicy;
            public double Parameter1, Parameter2, Parameter3, AvgPerWeek, StDevPerWeek;
            public int[,] CountPerWeek;
        }
        /// <summary>
        /// The DateTime fields default to DateTime.MinValue and History defaults to null. A fresh
        /// item therefore has no timestamps or history until they are set.
        /// </summary>
        public struct EventAlarmDetailsItem
        {
            public AlarmType AlarmTypeKey;
            public string Key, Description, ModelName;
            public DateTime StartTimeStamp, TriggerTimeStamp, EndTimeStamp, LastPendingTimeStamp, LastTriggerTimeStamp,
                LastUpdateTimeStamp;
            public bool TriggerringItem, IsOn, IsPending, IsTriggered;
            public double MinValue, MaxValue, TriggerValue1, TriggerValue2, TriggerValue3;
            public int MinimumDelayAlarmSeconds, Severity;
            /// <summary>
            /// Elements are shared between copies of the struct, because the array is a reference
            /// type.
            /// </summary>
            public string[] History;
            public NotificationPolicy NotificationPolicy;
        }
        public struct Pattern
        {
            public int PatternId, YAxisScaleMethod, ZeroIncluded, IRQScale, MedianScale, Precentage_Shift_Scale;
            public string PatternTag, Description, ModelName, Measurement, Properties;
            public PatternStatus Status;
            public PatternType Type;
            public DateTime EventStartTimeStamp, EventEndTimeStamp, DisplayStartTimeStamp, DisplayEndTimeStamp;
            public double YAxisManualMin, YAxisManualMax, TriggerValue, ValidHigh, ValidLow, UserHigh, UserLow,
                StatHigh, StatLow;
        }
        public struct PatternTimeSeries
        {
            public DateTime TimeStamp;
            public double VarVal, PatternResult;
            public bool PatternDetect;
        }
        /// <summary>
        /// A DTW-result counterpart of PatternTimeSeries: it keeps the timestamp and value and
        /// replaces the detection flag with a result and its distance deviation.
        /// </summary>
        public struct DTWTimeSeries
        {
            public DateTime TimeStamp;
            public double VarVal, DTWResult, DTWResultDistanceSTD;
        }
        public struct PatternClassification
        {
            public string Key;
            public double PatternValue, TriggerValue;
            public bool UserClass, SystemClass;
            public int Results;
        }
        public struct PatternWindowStatistics
        {
            public double W_Avg, W_CV1, W_Std, W_Median, W_Max, W_Min, W_HighPointNormal, W_LowPointNormal,
                W_RatioAreaAboveBelow, W_FirstDerivative, W_SecondDerivative;
            public int W_Sample;
            public bool PositiveDerivative, NegativeDerivative, PositiveToNegativeDerivative, NegativeToPositiveDerivative;
        }
        public struct VarColorScale
        {
            public string VarName, VarColor;
            public double MinValue, MaxValue;
        }
        public struct AlarmDelayTimeStatistics
        {
            public string AlarmTypeKey, Key;
            /// <summary>
            /// The array is null by default, so it must be created before any delay is stored.
            /// </summary>
            public int[] Delays;
        }
        public struct AlarmDelayTimeHistogram
        {
            public int Count;
            /// <summary>
            /// The list starts as null in a new struct and needs new SortedList&lt;string,
            /// int&gt;() before use. Keys are kept in ordinal-sorted order, and adding a duplicate
            /// key throws.
            /// </summary>
            public SortedList<string, int> DetectorsDeails;
        }
    }
}
