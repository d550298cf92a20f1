-- SQL Server stand-in: the tables that only the Dapper SQL touches. Branch first, then Payroll.
CREATE TABLE IF NOT EXISTS Departments (DepartmentCode INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE IF NOT EXISTS Divisions (DivisionCode INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE IF NOT EXISTS FingerArea (FingerAreaCode INTEGER PRIMARY KEY, Name TEXT, Arabic_Name TEXT, ShortName TEXT);
CREATE TABLE IF NOT EXISTS FingerAreaPoint (FingerAreaPointCode INTEGER PRIMARY KEY, FingerAreaCode INTEGER NOT NULL, Latitude REAL, Longitude REAL);
CREATE TABLE IF NOT EXISTS FingerAreaCheckPointLogs (FingerAreaCheckPointLogCode INTEGER PRIMARY KEY AUTOINCREMENT,
    EmployeeCode INTEGER NOT NULL, DirectionType INTEGER NOT NULL, CheckDateTime datetime NOT NULL, DeviceMacAddress TEXT,
    FingerAreaCode INTEGER, Latitude REAL, Longitude REAL, IsCheckPointInPolygon bit, CheckPointURL TEXT, CreatedBy INTEGER,
    CreationDate datetime, ModificationDate datetime, ModifiedBy INTEGER, IsManual bit, Note TEXT, TimeCheckInOutPureDataId INTEGER);
CREATE TABLE IF NOT EXISTS FingerAreaLogs (FingerAreaLogId INTEGER PRIMARY KEY AUTOINCREMENT, FingerAreaProjectsCode INTEGER,
    LoginId INTEGER, LogoutId INTEGER, IsSynced bit NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS FingerAreaLogTasks (FingerAreaLogId INTEGER NOT NULL, PositionTasksCode INTEGER NOT NULL);
CREATE TABLE IF NOT EXISTS FingerAreaLogUnits (FingerAreaLogId INTEGER NOT NULL, FingerAreaUnitCode INTEGER NOT NULL);
CREATE TABLE IF NOT EXISTS ConfigParameter (ConfigKey TEXT PRIMARY KEY, Name TEXT, Arabic_Name TEXT, ConfigValue TEXT,
    ConfigCategoryCode INTEGER, OrderNo INTEGER, ConfigType INTEGER, IsVisible bit, ModifiedBy INTEGER, ModificationDate datetime,
    RequestTypeId INTEGER, ConfigDescription TEXT);
-- Punches after this day of the month belong to the next month's payroll period.
INSERT OR IGNORE INTO ConfigParameter (ConfigKey, Name, ConfigValue) VALUES ('WFStartPeriodTransaction', 'Start Period Transaction', '25');
-- Payroll
CREATE TABLE IF NOT EXISTS TimeCheckInOutPureData (SerialAuto INTEGER PRIMARY KEY AUTOINCREMENT, EmployeeCode INTEGER, MyDate date,
    CHECKTIMEText TEXT, MyTime TEXT, MachineNumber TEXT, InOut INTEGER, AddBy TEXT, MDT datetime);
CREATE TABLE IF NOT EXISTS CostSplitHours (CostSplitHoursCode INTEGER PRIMARY KEY AUTOINCREMENT, EmployeeCode INTEGER, CostCenter TEXT,
    MyDate date, FromTime TEXT, ToTime TEXT, MinutesCount INTEGER, RecordAddBy TEXT, RecordAddDate datetime, RecordLastChangeBy TEXT,
    RecordChangeDate datetime, MDT datetime, FingerAreaLogId INTEGER, PYear INTEGER, Period INTEGER);
