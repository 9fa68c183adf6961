-- SpatialModels: spatial (pair/triplet) objects and their alarms. Predictions_NNNNN and Triplet_NNNNN
-- (one per object id, 5 digits) are made like the two examples at the end.
CREATE TABLE SPAObjects (Id integer PRIMARY KEY, SPAObjectType int, SPADescription nvarchar(255), StationAName nvarchar(100),
  StationBName nvarchar(100), StationCName nvarchar(100), SPACluster nvarchar(100), SPAMeasurement1 nvarchar(100),
  SPAMeasurement2 nvarchar(100), SPAMeasurement3 nvarchar(100), SPA_Regim int, LastLearningTimestamp datetime,
  LastTestingTimestamp datetime, LastWhatIfTimeStamp datetime, RangeReduction float, SPAXMLDetails ntext);
CREATE TABLE PublishPairs (id integer PRIMARY KEY, SPA_Cluster nvarchar(100), SPA_ObjectType int, SPA_Status int, StationA nvarchar(100),
  StationB nvarchar(100), Units nvarchar(50), Measurment nvarchar(100), LastRecordTimeStamp datetime, PredictionLowLimit float NOT NULL DEFAULT 0,
  PredictionHighLimit float NOT NULL DEFAULT 0, PredictedValue float NOT NULL DEFAULT 0, ActualValue float NOT NULL DEFAULT 0, LastCPU datetime,
  Remarks nvarchar(255), DelayTime int, AlarmLimitsViolation_AgeMinutes int, LeadingStation int, User_Low float, User_High float);
CREATE TABLE PublishTriplets (id integer PRIMARY KEY, SPA_Cluster nvarchar(100), SPA_ObjectType int, SPA_Status int, StationA nvarchar(100),
  StationB nvarchar(100), StationC nvarchar(100), Measurement nvarchar(100), ModelTime datetime, Critical_T float NOT NULL DEFAULT 0,
  Last_T float NOT NULL DEFAULT 0, Average_T float NOT NULL DEFAULT 0, AlarmTriplets_AgeMinutes int, LastCPU datetime, Triplet_Description nvarchar(255));
CREATE TABLE SPA_Current_Alarms (Object_Id int, Object_Tag nvarchar(255), Notes nvarchar(255), StationA nvarchar(100),
  StationB nvarchar(100), StationC nvarchar(100), SPA_Cluster nvarchar(100), Measurment nvarchar(100), StartTimeStamp datetime,
  TriggerTimeStamp datetime, LastUpdateTimeStamp datetime, AlarmAge int, LimitsViolation int, PoorSPALimits int, PoorPrediction int,
  NoData int, Triplet_T_Value int);
CREATE TABLE SPA_Historical_Alarms (Object_Id int NOT NULL, Object_Tag nvarchar(255) NOT NULL, Object_Type int,
  StationA nvarchar(100), StationB nvarchar(100), StationC nvarchar(100), StartTimeStamp datetime NOT NULL,
  TriggerTimeStamp datetime NOT NULL, EndTimeStamp datetime NOT NULL, LastUpdateTimeStamp datetime NOT NULL, AlarmAge int NOT NULL,
  LimitsViolation int NOT NULL DEFAULT 0, PoorSPALimits int NOT NULL DEFAULT 0, PoorPrediction int NOT NULL DEFAULT 0,
  NoData int NOT NULL DEFAULT 0, Triplet_T_Value int NOT NULL DEFAULT 0);
CREATE TABLE FlowRegims (FlowId integer PRIMARY KEY, FlowName nvarchar(100), Active int, YearMonth nvarchar(100), DaysWeek nvarchar(100),
  StartHour int, EndHour int);
CREATE TABLE SpecialDates (SpecialDate datetime, DateType int);
-- CREATE TABLE Predictions_00001 (id integer PRIMARY KEY, TimeStamp datetime, ActualValue float NOT NULL, PredictedValue float NOT NULL,
--   LowLimit float NOT NULL, HighLimit float NOT NULL, AlarmAgeMinutes int);
-- CREATE TABLE Triplet_00001 (TimeStamp datetime, Calc_T float NOT NULL, AVG_T float NOT NULL, Critical_T float NOT NULL, AlarmAgeMinutes int);
