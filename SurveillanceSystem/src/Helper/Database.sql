-- Schema of Database.db and DatabaseTmp.db. SQLiteDatabaseHelper.CreateDatabase runs this script
-- on a missing file. IDs are never inserted by the code: each insert reads its new ID back as
-- MAX(ID), so every ID keeps growing. Booleans are the text 'True'/'False' that bool.ToString()
-- writes; times and map coordinates are culture-formatted text.

CREATE TABLE User (ID INTEGER PRIMARY KEY AUTOINCREMENT, LoginName TEXT, Password TEXT, Name TEXT, Sex INTEGER, Information TEXT, SystemDirectory TEXT, PopedomID INTEGER, FaceStyleNo INTEGER);
CREATE TABLE Popedom (ID INTEGER PRIMARY KEY AUTOINCREMENT, DeviceManage TEXT, SystemConfig TEXT, RecordVideoConfig TEXT, DeviceConfig TEXT, MapConfig TEXT, TaskScheduleConfig TEXT, DecodeCardConfig TEXT, PtzControl TEXT, AlarmVideoRecordConfig TEXT, UserConfig TEXT, AlarmConfig TEXT, Decoder TEXT, SoftDecodeServer TEXT, ExpandScreenManage TEXT);
CREATE TABLE Option (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserID INTEGER, VideoProgramPackingTime INTEGER, IsAutoLoginDevice TEXT, IsAutoStartVideoProgram TEXT, PictureSavedPath TEXT, VideoSavedPath TEXT, FaceStyleNo INTEGER);
CREATE TABLE Log (ID INTEGER PRIMARY KEY AUTOINCREMENT, LogTypeID INTEGER, UserName TEXT, StartTime TEXT, EndTime TEXT, Detail TEXT);

CREATE TABLE Device (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserID INTEGER, Manufacturers INTEGER, Name TEXT, Description TEXT, IP TEXT, Port INTEGER, UserName TEXT, Password TEXT, Mac TEXT, LoginStyle TEXT, SetServerAddr TEXT, SetLoginDNS TEXT, DNSPort INTEGER, DNSPassword TEXT, IsSetServer TEXT);
CREATE TABLE Channel (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserID INTEGER, DeviceID INTEGER, No INTEGER, Name TEXT, CodeStreamTypeID INTEGER, IsDynamicDetectionArming TEXT, IsVideoLossArming TEXT, IsVideoShadingArming TEXT, EnableAlarmInfoOutput TEXT, AdditionalInfo TEXT);
CREATE TABLE AlarmInput (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserID INTEGER, DeviceID INTEGER, Name TEXT, No INTEGER, IsArming TEXT, EnableAlarmInfoOutput TEXT, AdditionalInfo TEXT);
CREATE TABLE AlarmOutput (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserID INTEGER, DeviceID INTEGER, Name TEXT, IsArming TEXT);

CREATE TABLE Period (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserID INTEGER, StartHour INTEGER, StartMinute INTEGER, EndHour INTEGER, EndMinute INTEGER);
CREATE TABLE ScheduleTemplate (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserID INTEGER, Name TEXT, PeriodID1 INTEGER, PeriodID2 INTEGER, PeriodID3 INTEGER, PeriodID4 INTEGER, PeriodID5 INTEGER, PeriodID6 INTEGER);
CREATE TABLE VideoProgram (ID INTEGER PRIMARY KEY AUTOINCREMENT, ChannelID INTEGER, ScheduleTemplateIDOfMonday INTEGER, ScheduleTemplateIDOfTuesday INTEGER, ScheduleTemplateIDOfWednesday INTEGER, ScheduleTemplateIDOfThursday INTEGER, ScheduleTemplateIDOfFriday INTEGER, ScheduleTemplateIDOfSaturday INTEGER, ScheduleTemplateIDOfSunday INTEGER);
CREATE TABLE ArmingProgram (ID INTEGER PRIMARY KEY AUTOINCREMENT, ChannelID INTEGER, AlarmInputID INTEGER, ScheduleTemplateIDOfMonday INTEGER, ScheduleTemplateIDOfTuesday INTEGER, ScheduleTemplateIDOfWednesday INTEGER, ScheduleTemplateIDOfThursday INTEGER, ScheduleTemplateIDOfFriday INTEGER, ScheduleTemplateIDOfSaturday INTEGER, ScheduleTemplateIDOfSunday INTEGER);

CREATE TABLE Alarm (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserID INTEGER, Time TEXT, DeviceID INTEGER, ChannelID INTEGER, AlarmInputID INTEGER, AlarmTypeID INTEGER);
CREATE TABLE AlarmRule (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserID INTEGER, EnableAlarmArming TEXT, IsOutputToDevice TEXT, OutputDeviceID INTEGER, OutputMonitorID INTEGER, MaxAlarmLogNumber INTEGER, IsAddUnarmingAlarmToAlarmLog TEXT, EnableDynamicDetectionArming TEXT, EnableVideoLossArming TEXT, EnableVideoShadingArming TEXT, EnableOutsideAlarmArming TEXT, AlarmInfoOutputFormat TEXT, EnableOtherAlarmTypeAlarmInfoOutput TEXT, OtherAlarmTypeAlarmInfoOutputAdditionalInfo TEXT);
CREATE TABLE AlarmTypeAlarmRule (ID INTEGER PRIMARY KEY AUTOINCREMENT, AlarmRuleID INTEGER, AlarmTypeID INTEGER, EnableVoice TEXT, VoiceFilePath TEXT, IsAddToAlarmLog TEXT);
CREATE TABLE LinkageAlarmRule (ID INTEGER PRIMARY KEY AUTOINCREMENT, BehaviorTypeID INTEGER, AlarmChannelID INTEGER, AlarmAlarmInputID INTEGER, AlarmTypeID INTEGER, LinkageDeviceID INTEGER, LinkageChannelID INTEGER, WindowNo INTEGER, PresetPoint INTEGER, Duration INTEGER);

CREATE TABLE Cruise (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserID INTEGER, Name TEXT);
CREATE TABLE CruiseItem (ID INTEGER PRIMARY KEY AUTOINCREMENT, CruiseID INTEGER, PresetPointIndex INTEGER, Duration INTEGER);
CREATE TABLE SurveillanceTask (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserID INTEGER, Name TEXT, WindowNumber INTEGER);
CREATE TABLE SurveillanceItem (ID INTEGER PRIMARY KEY AUTOINCREMENT, SurveillanceTaskID INTEGER, No INTEGER, WindowNo INTEGER, DeviceID INTEGER, ChannelID INTEGER, Duration INTEGER, PresetPointNo INTEGER, CodeStreamTypeID INTEGER);
CREATE TABLE SurveillanceSchedule (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserID INTEGER, Name TEXT, ScheduleRunningTypeID INTEGER);
CREATE TABLE SurveillanceTaskItem (ID INTEGER PRIMARY KEY AUTOINCREMENT, SurveillanceScheduleID INTEGER, SurveillanceTaskID INTEGER, Time TEXT);

CREATE TABLE Map (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserID INTEGER, Name TEXT, Path TEXT);
CREATE TABLE MapItem (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserID INTEGER, ParentMapID INTEGER, MapItemTypeID INTEGER, ItemID INTEGER, CoordinateX TEXT, CoordinateY TEXT);

-- The admin user, with the same ID in both files: the simple login reads it from DatabaseTmp.db
-- and the main window then loads everything else from Database.db by that ID. Its Popedom grants
-- every right. The reserved EmptyTemplate and AllDayTemplate are what AddUser gives every other
-- user: six periods each, all 00:00-00:00 but the all-day template's first, 00:00-24:00.
INSERT INTO Popedom VALUES (1, 'True', 'True', 'True', 'True', 'True', 'True', 'True', 'True', 'True', 'True', 'True', 'True', 'True', 'True');
INSERT INTO User VALUES (1, 'admin', 'admin', 'admin', 0, '', '.\User\admin', 1, 0);
INSERT INTO Period VALUES (1, 1, 0, 0, 0, 0), (2, 1, 0, 0, 0, 0), (3, 1, 0, 0, 0, 0), (4, 1, 0, 0, 0, 0), (5, 1, 0, 0, 0, 0), (6, 1, 0, 0, 0, 0);
INSERT INTO Period VALUES (7, 1, 0, 0, 24, 0), (8, 1, 0, 0, 0, 0), (9, 1, 0, 0, 0, 0), (10, 1, 0, 0, 0, 0), (11, 1, 0, 0, 0, 0), (12, 1, 0, 0, 0, 0);
INSERT INTO ScheduleTemplate VALUES (1, 1, 'EmptyTemplate', 1, 2, 3, 4, 5, 6), (2, 1, 'AllDayTemplate', 7, 8, 9, 10, 11, 12);
