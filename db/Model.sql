-- Template of a model database (one per model, named after ModelsList.ModelName).
-- ModelData and ModelDensity also get one float column per model variable (named as in the model XML).
CREATE TABLE ModelData (Id integer PRIMARY KEY, TimeStamp datetime NOT NULL, LastProcessTime datetime, Status int, UserTag int, LastUpdate datetime);
CREATE TABLE ModelEvents (Id integer PRIMARY KEY, PendingTimeStamp datetime, TriggerTimeStamp datetime, CloseTimeStamp datetime,
  LastUpdateTimeStamp datetime, CLassificationTimeStamp datetime, AlarmFlages int, EventStatus int, EventSeverity int,
  EventDetails ntext, EventGroupClassification int, SystemEventGroupClassification int, SystemClassification int,
  UserClassification int, UserDetails nvarchar(4000));
CREATE TABLE ModelAlertPolicy (AlarmTypeKey int NOT NULL, AlertKey nvarchar(100) NOT NULL, Active int NOT NULL DEFAULT 1,
  Delay int NOT NULL DEFAULT 0, OperationWait int NOT NULL DEFAULT 0, DelayAfterClose int NOT NULL DEFAULT 0, NotificationPolicy int NOT NULL DEFAULT 0,
  P1 float, P2 float, P3 float, BaseSeverity int, BlockOnRule nvarchar(1000), BlockOffRule nvarchar(1000), AutoCalibrationStr nvarchar(4000),
  AutoTune int, History_TP int, History_FP int, History_FN int, History_NC int, History_OT int,
  AvgPerWeek float, StDevPerWeek float, CountPerWeek nvarchar(4000));
CREATE TABLE ModelAlertPolicyHistory (TimeStamp datetime NOT NULL, AlarmTypeKey int, AlertKey nvarchar(100), Active int,
  Delay int, OperationWait int, DelayAfterClose int, NotificationPolicy int, P1 float, P2 float, P3 float, BaseSeverity int,
  BlockOnRule nvarchar(1000), BlockOffRule nvarchar(1000));
CREATE TABLE ModelAlerts (TimeStamp datetime NOT NULL, AlertKey nvarchar(100), AlertTypeKey int, age int);
CREATE TABLE ModelVersions (Id integer PRIMARY KEY, TimeStamp datetime, ModelXML ntext);
CREATE TABLE ModelParameters (ParameterId int, ParameterDescription nvarchar(100), ParameterValue nvarchar(255));
CREATE TABLE ModelMulti (TimeStamp datetime NOT NULL, Combination nvarchar(100), BM float, PR float, LH float,
  Distance float, Similarity int, Topology float, RelativeSimilarity float, BADDistance float);
CREATE TABLE ModelDensity (RelativeSimilarity float);
CREATE TABLE ManualQualitySamples (TimeStamp datetime NOT NULL, SampleCount int, FreeCL float, TotalCL float, Turbidity float);
