-- MindsetDetectorSystem: the list of models (sites). Read by SQLManager.UpdateModelsStatus.
CREATE TABLE ModelsList (ModelName nvarchar(100) NOT NULL, ModelStatus int NOT NULL DEFAULT 0,
  ModelDescription nvarchar(255), Domain nvarchar(100), GIS_Lat real, GIS_Lon real, LastProcessedTimeStamp datetime,
  ModelAlarmStatus int, SiteType int);
CREATE TABLE VarColorScale (VarName nvarchar(100) NOT NULL, VarColor nvarchar(6), MinScale float, MaxScale float);
