-- EDSPatterns: patterns and their runs (PatternsManager). P_NNNNN tables are made by the program.
CREATE TABLE PatternsList (Id integer PRIMARY KEY, PatternTag nvarchar(50) NOT NULL, Description nvarchar(200) NOT NULL,
  ModelName nvarchar(100) NOT NULL, Measurement nvarchar(100) NOT NULL, Status int NOT NULL, Type int NOT NULL,
  StartTimeStamp datetime NOT NULL, EndTimeStamp datetime NOT NULL, DisplayStartTime datetime, DisplayEndTime datetime,
  YAxisScaleMethod int, YMinManual float, YMaxManual float, Properties ntext,
  TriggerValue float NOT NULL DEFAULT 0, ZeroIncluded int NOT NULL DEFAULT 0, IRQScale int NOT NULL DEFAULT 0,
  MedianScale int NOT NULL DEFAULT 0, Precentage_Shift_Scale int NOT NULL DEFAULT 0);
CREATE TABLE AutoRunResults (PatternTag nvarchar(50), Measurement nvarchar(100), ModelName nvarchar(100),
  StartTimeStamp datetime, EndTimeStamp datetime, UserPositiveIndication int, MaxDTWDeviation float, DateOfRun datetime,
  DTWTriggerValues float, RelatedEventId int);
CREATE TABLE DTWRunResults (PatternTag nvarchar(50), Measurement nvarchar(100), ModelName nvarchar(100),
  StartTimeStamp datetime, EndTimeStamp datetime, UserPositiveIndication int, MaxDTWDeviation float, DateOfRun datetime,
  DTWTriggerValues float);
CREATE TABLE Pattern_Auto_Parameters (ParameterName nvarchar(100), ParameterValue nvarchar(4000));
CREATE TABLE ModelsScanList (ModelName nvarchar(100), Status int);
