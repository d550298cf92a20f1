/*
 * Records manual check-in and check-out pairs for employees on work projects and mirrors each pair
 * into payroll tables. Branch-database rows hold the punches (FingerAreaCheckPointLogs), the pair
 * that joins a check-in (LoginId) to its later check-out (LogoutId) and project (FingerAreaLogs),
 * and the pair's task and unit lists. Payroll-database rows hold one time punch per check-point
 * row, linked back through TimeCheckInOutPureDataId, and one CostSplitHours row per pair keyed by
 * FingerAreaLogId. A check-in must be saved first: SaveFingerPrintInProject validates it and adds
 * or edits it, and SaveFingerPrintOutProject then closes the pair and fills in the cost split end
 * time. SyncTimeCheckInOutToPayroll rebuilds the payroll rows on a background thread for closed
 * pairs that are not yet marked as synced.
 */
#region Using

using Dapper;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.IRepositories.General;
using DAL.Workflow.Models;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Transactions;
using DALTATO.Dapper;
using System.Threading;

#endregion



namespace DAL.Workflow.Repositories
{
    /// <summary>
    /// Mixes two kinds of data access: most reads and writes go through DapperDataLayer with the
    /// branch or payroll connection string, while the injected context is used to read one
    /// configuration value.
    /// </summary>
    public class FingerPrintInOutProjectRepo : IFingerPrintInOutProjectRepo, IDisposable
    {

        /// <summary>
        /// Used only through GetSqlQueryScalar to read the period start day; disposing it has no
        /// effect on the DapperDataLayer connections that the other methods open.
        /// </summary>
        private WorkflowContext _context;
        public FingerPrintInOutProjectRepo(WorkflowContext context)
        {
            // The repository takes ownership of the context: Dispose disposes it, so the caller
            // should not keep using the same context after disposing this repository.
            _context = context;
        }
        #region Dispose

        /// <summary>
        /// Follows the standard dispose pattern; SuppressFinalize has nothing to cancel because the
        /// class declares no finalizer, but it keeps subclasses consistent.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // With disposing false there is nothing to release, because the only resource held is
            // the managed context.
            if (!disposing)
                return;

            if (_context == null)
                return;

            _context.Dispose();
            // Clearing the field makes a second Dispose call return at the null check instead of
            // disposing the context twice.
            _context = null;
        }


        #endregion

        #region Finger Print In Out Project

        /// <summary>
        /// Returns one page of check-in rows together with their project, area and check-out data,
        /// and puts the total match count on the first element of the page. It builds a count query
        /// and a page query with identical joins and filters so the total agrees with the rows the
        /// pages can reach.
        /// </summary>
        public List<EmployeeFingerAreaPointgModel> GetFingerPrintInOutProject(RequestSearchModel search)
        {


            // One connection is opened here and used for both queries; it is disposed when the
            // method returns.
            using (var currentConnection = DapperDataLayer.CreateConnection(ConnectionManager.BranchConnectionString))
            {


                StringBuilder query = new StringBuilder();
                query.Append("SELECT COUNT(*) FROM [dbo].[FingerAreaCheckPointLogs] AS empFingerArea ");
                query.Append("INNER JOIN Employees AS emp ON emp.EmployeeCode = empFingerArea.EmployeeCode ");
                query.Append("left JOIN Sections AS sec ON emp.SectionCode = sec.SectionCode ");
                query.Append("  left JOIN Departments AS dep ON emp.DepartmentCode = dep.DepartmentCode  ");
                query.Append("  left JOIN Divisions AS div ON emp.DivisionCode = div.DivisionCode    ");
                query.Append("INNER JOIN FingerAreaLogs  ON FingerAreaLogs.LoginId  = empFingerArea.FingerAreaCheckPointLogCode ");
                // A check-in row qualifies when it was entered manually for a positive employee
                // code, when its pair has no check-out yet, or when the pair is not yet synced;
                // DirectionType 0 is the value AddFingerPrintInProject writes for check-in rows,
                // so check-out rows never appear as rows of their own.
                query.Append("WHERE ((empFingerArea.IsManual=1 AND empFingerArea.EmployeeCode > 0) or FingerAreaLogs.LogoutId IS NULL or  FingerAreaLogs.IsSynced =0) and DirectionType='0' ");

                // The page query adds the display columns: employee and area names in both
                // languages, project names, and the check-out time.
                StringBuilder query2 = new StringBuilder();
                query2.Append("SELECT empFingerArea.EmployeeCode, empFingerArea.CheckDateTime, empFingerArea.FingerAreaCheckPointLogCode, empFingerArea.CheckDateTime, empFingerArea.Longitude, empFingerArea.Latitude, ");
                query2.Append(" empFingerArea.DeviceMacAddress, emp.Name AS EmployeeNameEn, emp.Arabic_Name AS EmployeeNameAr, empFingerArea.CheckPointURL, ");
                query2.Append(" FingerArea.Name AS FingerAreaNameEn, FingerArea.Arabic_Name AS FingerAreaNameAr,empFingerArea.IsManual,FingerAreaLogs.LogoutId ");
                query2.Append(" ,Project.Name as ProjectNameEn,Project.ArabicName as ProjectNameAr ");
                query2.Append(" ,logOut.CheckDateTime CheckDateOutTime ");
                query2.Append("FROM [dbo].[FingerAreaCheckPointLogs] AS empFingerArea ");
                query2.Append("INNER JOIN Employees AS emp ON emp.EmployeeCode = empFingerArea.EmployeeCode ");
                query2.Append("left JOIN Sections AS sec ON emp.SectionCode = sec.SectionCode ");
                query2.Append("  left JOIN Departments AS dep ON emp.DepartmentCode = dep.DepartmentCode  ");
                query2.Append("  left JOIN Divisions AS div ON emp.DivisionCode = div.DivisionCode    ");
                query2.Append("INNER JOIN FingerAreaLogs  ON FingerAreaLogs.LoginId  = empFingerArea.FingerAreaCheckPointLogCode ");
                // A left join is used so that open pairs still appear, with CheckDateOutTime
                // coming back as null.
                query2.Append(" left JOIN [FingerAreaCheckPointLogs] as logOut  ON FingerAreaLogs.LogoutId  = logOut.FingerAreaCheckPointLogCode ");
                query2.Append("  left JOIN FingerAreaProjects Project  ON FingerAreaLogs.FingerAreaProjectsCode  = Project.FingerAreaProjectsCode  ");
                query2.Append("left JOIN FingerArea AS FingerArea ON FingerArea.FingerAreaCode = empFingerArea.FingerAreaCode ");
                query2.Append("WHERE ((empFingerArea.IsManual=1 AND empFingerArea.EmployeeCode > 0) or FingerAreaLogs.LogoutId IS NULL or  FingerAreaLogs.IsSynced =0) and empFingerArea.DirectionType='0' ");

                // The same parameter set is passed to both queries, which is why every filter
                // below appends the same text to query and query2.
                var parameters = new DynamicParameters();

                #region Search Filter
                // A null or empty filter string leaves that filter out entirely, so an empty
                // search model returns every qualifying row.
                if (!string.IsNullOrEmpty(search.SrchDivision))
                {

                    string div = " AND emp.DivisionCode = @SrchDivision";
                    parameters.Add("SrchDivision", search.SrchDivision);
                    query.Append(div);
                    query2.Append(div);

                }
                if (!string.IsNullOrEmpty(search.SrchSection))
                {

                    string sec = " AND emp.SectionCode = @SrchSection";
                    parameters.Add("SrchSection", search.SrchSection);
                    query.Append(sec);
                    query2.Append(sec);

                }
                if (!string.IsNullOrEmpty(search.SrchDepartment))
                {
                    string dep = " AND emp.DepartmentCode = @SrchDepartment";
                    parameters.Add("SrchDepartment", search.SrchDepartment);

                    query.Append(dep);
                    query2.Append(dep);
                }
                // The employee filter applies only for a positive id, and the value is formatted
                // into the SQL text rather than added as a parameter.
                if (search.SrchEmployeeId != null && search.SrchEmployeeId > 0)
                {
                    string emp = string.Format(" AND empFingerArea.EmployeeCode = {0}", search.SrchEmployeeId);


                    query.Append(emp);
                    query2.Append(emp);
                }
                // A missing date and DateTime.MinValue both mean that no lower bound is applied.
                if (search.SrchFromDate.HasValue)
                {
                    if (search.SrchFromDate.Value > DateTime.MinValue)
                    {
                        // Both sides are compared as dates, so the bound covers the whole day: a
                        // from-date of day 10 at 15:00 still includes a check-in at 08:00 on day
                        // 10.
                        string fromDate = " AND CONVERT(DATE, empFingerArea.CheckDateTime) >= '" + search.SrchFromDate.GetValueOrDefault().ToString("yyyy-MM-dd") + "'";
                        query.Append(fromDate);
                        query2.Append(fromDate);
                    }
                }

                if (search.SrchToDate.HasValue)
                {
                    if (search.SrchToDate.Value > DateTime.MinValue)
                    {
                        // The upper bound is inclusive for the whole day as well, because
                        // CONVERT(DATE) drops the time: a check-in at 23:59 on the to-date still
                        // matches.
                        string toDate = " AND CONVERT(DATE, empFingerArea.CheckDateTime) <= '" + search.SrchToDate.GetValueOrDefault().ToString("yyyy-MM-dd") + "'";
                        query.Append(toDate);
                        query2.Append(toDate);
                    }
                }



                #endregion

                // The count runs before ORDER BY and OFFSET are appended, because those clauses
                // apply only to the page query.
                int totalRecords = currentConnection.QuerySingle<int>(query.ToString(), parameters);

                // Page is treated as 1-based, and a page size of zero or less falls back to 100.
                // Example: Page 3 with PageSize 0 gives PageSize 100 and Offset (3-1)*100 = 200,
                // so rows 201 to 300 are returned.
                int PageSize = search.PagingRequest.PageSize > 0 ? search.PagingRequest.PageSize : 100;
                int Offset = (search.PagingRequest.Page - 1) * PageSize;

                // SQL Server requires ORDER BY before OFFSET/FETCH, and ordering by check-in time
                // keeps the pages stable from one request to the next.
                query2.Append(" ORDER BY empFingerArea.CheckDateTime ");
                query2.Append(string.Format(" OFFSET {0} ROWS FETCH NEXT {1} ROWS ONLY", Offset, PageSize));

                var returnResult = currentConnection.Query<EmployeeFingerAreaPointgModel>(query2.ToString(), parameters).ToList();

                // Only the first element carries TotalCount; when the page is empty the caller
                // gets an empty list and no total.
                if (returnResult != null && returnResult.Count > 0)
                {
                    returnResult.FirstOrDefault().TotalCount = totalRecords;
                }
                return returnResult.ToList();
            }
        }
        /// <summary>
        /// Runs three checks against existing check-ins for the same employee and returns the code
        /// of the first check that fails: -2 for a duplicate minute, -1 for an open pair on the
        /// same day, -3 for a time inside a closed pair; 1 means all checks passed. When editing,
        /// the row's own code is excluded from every check.
        /// </summary>
        int ValidateSaveFingerPrintInProject(FingerPrintInProjectModel model)
        {
            var validateSRequest = new StringBuilder();

            validateSRequest.Append("SELECT COUNT(*)  from [dbo].[FingerAreaCheckPointLogs] AS empFingerArea");
            // Both times are formatted to minutes, so seconds are ignored: 08:15:10 and 08:15:55
            // count as the same punch.
            validateSRequest.Append(" WHERE FORMAT( empFingerArea.CheckDateTime, 'yyyy-MM-dd HH:mm')  = FORMAT(CONVERT(datetime,@CheckDateTime),'yyyy-MM-dd HH:mm')  ");
            validateSRequest.Append(" AND empFingerArea.EmployeeCode = @EmployeeCode ");

            // Excluding the edited row lets an unchanged time be saved again without being
            // reported as its own duplicate.
            if (model.FingerAreaCheckPointLogCode.HasValue)
                validateSRequest.Append("AND FingerAreaCheckPointLogCode != @FingerAreaCheckPointLogCode");


            var resRequestEx = DapperDataLayer.Query<int>(ConnectionManager.BranchConnectionString, validateSRequest.ToString(), new Dictionary<string, object>
                 {
                  { "CheckDateTime", model.CheckDateTime },
                  { "EmployeeCode",model.EmployeeCode },
                  { "FingerAreaCheckPointLogCode",model.FingerAreaCheckPointLogCode },

                 }).FirstOrDefault();

            // A same-minute punch for the same employee stops validation at once with -2.
            if (resRequestEx > 0)
                return -2;

            var validateSI_In = new StringBuilder();

            validateSI_In.Append("SELECT COUNT(*) FROM [dbo].[FingerAreaCheckPointLogs] AS empFingerArea ");
            validateSI_In.Append("INNER JOIN FingerAreaLogs ON FingerAreaLogs.LoginId = empFingerArea.FingerAreaCheckPointLogCode ");
            // Looks for a check-in on the same calendar day whose pair has no check-out yet; any
            // such row blocks a new check-in with -1.
            validateSI_In.Append("WHERE CONVERT(DATE, empFingerArea.CheckDateTime)  = @CheckDateTime AND empFingerArea.EmployeeCode = @EmployeeCode AND FingerAreaLogs.LogoutId IS NULL AND DirectionType = '0'");

            if (model.FingerAreaCheckPointLogCode.HasValue)
                validateSI_In.Append("AND FingerAreaCheckPointLogCode != @FingerAreaCheckPointLogCode");
            // Only the date part of CheckDateTime is passed here, which matches the CONVERT(DATE)
            // on the column side.
            var dicData = new Dictionary<string, object> {
                  { "CheckDateTime", model.CheckDateTime.Date },
                       { "EmployeeCode",model.EmployeeCode },
                  { "FingerAreaCheckPointLogCode",model.FingerAreaCheckPointLogCode }
                        };
            var validateSInOutRes = DapperDataLayer.Query<int>(ConnectionManager.BranchConnectionString, validateSI_In.ToString(), dicData).FirstOrDefault();
            if (validateSInOutRes > 0)
                return -1;


            var validateSI_InOut = new StringBuilder();
            validateSI_InOut.Append("SELECT COUNT(*) FROM [dbo].[FingerAreaCheckPointLogs] AS empFingerArea");
            validateSI_InOut.Append(" INNER JOIN Employees AS emp ON emp.EmployeeCode = empFingerArea.EmployeeCode  ");
            validateSI_InOut.Append(" INNER JOIN FingerAreaLogs  ON FingerAreaLogs.LoginId  = empFingerArea.FingerAreaCheckPointLogCode  ");
            // The inner join to the check-out row limits this check to closed pairs, since open
            // pairs were already handled by the check above.
            validateSI_InOut.Append(" INNER JOIN [FingerAreaCheckPointLogs] as logOut  ON FingerAreaLogs.LogoutId  = logOut.FingerAreaCheckPointLogCode  ");
            validateSI_InOut.Append(" WHERE empFingerArea.EmployeeCode=@EmployeeCode and empFingerArea.DirectionType='0' ");
            // The times are compared as 'yyyy-MM-dd HH:mm' strings; that format is fixed-width
            // with the most significant part first, so string BETWEEN orders the same way as time.
            // Both ends are inclusive: with a pair from 08:00 to 12:00, a new check-in at 12:00
            // falls inside it.
            validateSI_InOut.Append(" and  FORMAT(CONVERT(datetime,@CheckDateTime),'yyyy-MM-dd HH:mm')   ");
            validateSI_InOut.Append(" between FORMAT( empFingerArea.CheckDateTime, 'yyyy-MM-dd HH:mm')   and FORMAT( logOut.CheckDateTime, 'yyyy-MM-dd HH:mm')  ");

            if (model.FingerAreaCheckPointLogCode.HasValue)
                validateSI_InOut.Append("AND empFingerArea.FingerAreaCheckPointLogCode != @FingerAreaCheckPointLogCode");

            var resSInOutRes = DapperDataLayer.Query<int>(ConnectionManager.BranchConnectionString, validateSI_InOut.ToString(), new Dictionary<string, object>
                 {
                     { "CheckDateTime", model.CheckDateTime },
                  { "EmployeeCode",model.EmployeeCode },
                  { "FingerAreaCheckPointLogCode",model.FingerAreaCheckPointLogCode },

                 }).FirstOrDefault();

            // A new check-in inside an existing closed pair is rejected with -3.
            if (resSInOutRes > 0)
                return -3;


            // Callers only test for a negative value, so any non-negative result means the save
            // can proceed.
            return 1;
        }
        /// <summary>
        /// Validates first and returns a negative code without writing anything. Otherwise a
        /// present FingerAreaCheckPointLogCode means an edit and its absence means a new check-in;
        /// the same field is what lets validation exclude the row being edited.
        /// </summary>
        public int SaveFingerPrintInProject(int actionBy, FingerPrintInProjectModel model)
        {
            int res = ValidateSaveFingerPrintInProject(model);
            if (res < 0)
            {
                return res;
            }


            if (model.FingerAreaCheckPointLogCode.HasValue)
            {

                return EditFingerPrintInProject(actionBy, model);
            }
            else
            {

                return AddFingerPrintInProject(actionBy, model);
            }

        }


        /// <summary>
        /// Inserts a manual check-in, its pair row, and its task and unit links inside a
        /// transaction scope, then writes the payroll punch and the opening cost-split row. Returns
        /// the new check-in code. The isFromRequest flag only changes the Note text.
        /// </summary>
        public int AddFingerPrintInProject(int actionBy, FingerPrintInProjectModel model, bool isFromRequest = false)
        {

            int checkInID = 0;
            int logId = 0;
            // Perform all DB operations in transaction for data integrity
            using (var scope = new TransactionScope())
            {
                try
                {
                    // The area point supplies the coordinates stored on the check-in; an unknown
                    // area code raises ArgumentException, which the catch below wraps.
                    var point = DapperDataLayer.Query<FingerAreaPointModel>(ConnectionManager.BranchConnectionString, string.Format("select * from FingerAreaPoint where FingerAreaCode={0}", model.FingerAreaCode), null)?.FirstOrDefault();

                    if (point == null)
                        throw new ArgumentException("Finger area point not found for the given code.");

                    // A manual check-in has no device data: the MAC address and URL are empty, the
                    // position is the area point's, it is marked as inside the polygon, and
                    // DirectionType is 0, the value for check-in rows.
                    var checkInLog = new FingerAreaCheckPointLogModel
                    {
                        EmployeeCode = model.EmployeeCode,
                        DirectionType = 0,
                        CheckDateTime = model.CheckDateTime,
                        DeviceMacAddress = string.Empty,
                        FingerAreaCode = model.FingerAreaCode,
                        Longitude = point.Longitude,
                        Latitude = point.Latitude,
                        IsCheckPointInPolygon = true,
                        IsManual = true,
                        CheckPointURL = string.Empty,
                        CreatedBy = actionBy,
                        CreationDate = DateTime.Now,
                        ModificationDate = null,
                        ModifiedBy = null,
                        Note = isFromRequest ? "Add From FingerPrint Request" : string.Empty
                    };

                    const string insertFingerAreaCheckPointLogSql = @"INSERT INTO FingerAreaCheckPointLogs (EmployeeCode,DirectionType,CheckDateTime,DeviceMacAddress,
                            FingerAreaCode,Latitude,Longitude,IsCheckPointInPolygon,
                            CheckPointURL,CreatedBy,CreationDate,ModificationDate,
                            ModifiedBy, IsManual,Note)
                    VALUES (@EmployeeCode, @DirectionType, @CheckDateTime, @DeviceMacAddress,
                            @FingerAreaCode, @Latitude, @Longitude, @IsCheckPointInPolygon,
                            @CheckPointURL, @CreatedBy, @CreationDate, @ModificationDate,
                            @ModifiedBy, @IsManual,@Note);
                  SELECT SCOPE_IDENTITY() as INT;";

                    // The INSERT and SCOPE_IDENTITY run in one batch, so the value read back is
                    // the identity of the row just inserted.
                    var fingerAreaCheckPointLogCode = DapperDataLayer.Query<int>(ConnectionManager.BranchConnectionString,
                        insertFingerAreaCheckPointLogSql,
                        new Dictionary<string, object>
                        {
                    { "EmployeeCode", checkInLog.EmployeeCode },
                    { "DirectionType", checkInLog.DirectionType },
                    { "CheckDateTime", checkInLog.CheckDateTime },
                    { "DeviceMacAddress", checkInLog.DeviceMacAddress },
                    { "FingerAreaCode", checkInLog.FingerAreaCode },
                    { "Longitude", checkInLog.Longitude },
                    { "Latitude", checkInLog.Latitude },
                    { "IsCheckPointInPolygon", checkInLog.IsCheckPointInPolygon },
                    { "CheckPointURL", checkInLog.CheckPointURL },
                    { "CreatedBy", checkInLog.CreatedBy },
                    { "CreationDate", checkInLog.CreationDate },
                    { "ModificationDate", checkInLog.ModificationDate },
                    { "ModifiedBy", checkInLog.ModifiedBy },
                    { "IsManual", checkInLog.IsManual },
                    { "Note", checkInLog.Note }
                        }).FirstOrDefault();

                    // A non-positive id is treated as a failed insert; throwing here prevents
                    // scope.Complete from being reached.
                    if (fingerAreaCheckPointLogCode <= 0)
                        throw new Exception("Failed to insert FingerAreaCheckPointLogs record.");

                    checkInID = fingerAreaCheckPointLogCode;

                    // The pair row is created with only the project and the check-in; LogoutId
                    // stays empty until SaveFingerPrintOutProject fills it.
                    const string insertFingerAreaLogsSql = @"INSERT INTO [dbo].[FingerAreaLogs] (FingerAreaProjectsCode, LoginId)
                    VALUES (@FingerAreaProjectsCode, @LoginId);
                  SELECT SCOPE_IDENTITY() as INT;";

                    logId = DapperDataLayer.Query<int>(
                        ConnectionManager.BranchConnectionString,
                        insertFingerAreaLogsSql,
                        new Dictionary<string, object>
                        {
                            { "FingerAreaProjectsCode", model.FingerAreaProjectsCode },
                            { "LoginId", fingerAreaCheckPointLogCode }
                        }).FirstOrDefault();

                    if (logId <= 0)
                        throw new Exception("Failed to insert FingerAreaLogs record.");

                    // All task links are sent as one batch of INSERT statements, with the new pair
                    // id and each task code formatted into the text.
                    if (model.PositionTasksCodeLst != null && model.PositionTasksCodeLst.Count > 0)
                    {
                        StringBuilder sqlQuery = new StringBuilder();
                        foreach (var itemCode in model.PositionTasksCodeLst)
                        {
                            sqlQuery.AppendLine(" INSERT INTO [dbo].[FingerAreaLogTasks] ([FingerAreaLogId], [PositionTasksCode])  ");
                            sqlQuery.AppendLine($" VALUES ({logId}, {itemCode}) ");
                        }
                        // The affected-row count is only checked to be positive, so the batch
                        // counts as a success when any of its rows was inserted.
                        int insertedRows = DapperDataLayer.Execute(ConnectionManager.BranchConnectionString, sqlQuery.ToString());
                        if (insertedRows <= 0)
                            throw new Exception("Failed to insert FingerAreaLogTasks record.");
                    }

                    // Unit links follow the same pattern; a null or empty list inserts nothing and
                    // is not an error.
                    if (model.FingerAreaUnitsCodeLst != null && model.FingerAreaUnitsCodeLst.Count > 0)
                    {
                        StringBuilder sqlQuery = new StringBuilder();
                        foreach (var itemCode in model.FingerAreaUnitsCodeLst)
                        {
                            sqlQuery.AppendLine(" INSERT INTO [dbo].[FingerAreaLogUnits] ([FingerAreaLogId], [FingerAreaUnitCode])  ");
                            sqlQuery.AppendLine($" VALUES ({logId}, {itemCode}) ");
                        }
                        int insertedRows = DapperDataLayer.Execute(ConnectionManager.BranchConnectionString, sqlQuery.ToString());
                        if (insertedRows <= 0)
                            throw new Exception("Failed to insert FingerAreaLogUnits record.");
                    }
                    // Commit the transaction
                    scope.Complete();
                }
                catch (Exception ex)
                {
                    // Scope will rollback automatically on exception (no Complete called)
                    throw new Exception("Error saving fingerprint data: " + ex.Message, ex);
                }
            }



            // From here on the work runs after the scope has been disposed, so none of it is part
            // of the transaction; if the payroll insert below throws, the branch rows above stay
            // committed. Only the first five characters of the area's short name are used, and "0"
            // is used when the area has none.
            var shortName = DapperDataLayer.Query<string>(ConnectionManager.BranchConnectionString, string.Format("SELECT LEFT(ShortName, 5) AS ShortName FROM FingerArea WHERE FingerAreaCode={0}", model.FingerAreaCode), null)?.FirstOrDefault();

            var timePureDataSql = @"INSERT INTO TimeCheckInOutPureData
                      (EmployeeCode, MyDate, CHECKTIMEText, MyTime, MachineNumber, InOut, AddBy, MDT)
                       VALUES
                      (@EmployeeCode, @MyDate, @CHECKTIMEText, @MyTime, @MachineNumber, @InOut, @AddBy, @MDT);
                      SELECT SCOPE_IDENTITY() as INT;";


            // The payroll punch keeps the date, a full "yyyy/MM/dd HH:mm:ss" text and a "HH:mm:ss"
            // time. Example: a check-in at 08:05:30 gives MyTime "08:05:30". InOut "0" marks it as
            // the in punch.
            var serialAuto = DapperDataLayer.Query<int>(ConnectionManager.PayrollConnectionString,
                timePureDataSql,
                new Dictionary<string, object>
                {
                    { "EmployeeCode", model.EmployeeCode },
                    { "MyDate", model.CheckDateTime.Date },
                    { "CHECKTIMEText", model.CheckDateTime.ToString("yyyy/MM/dd HH:mm:ss") },
                    { "MyTime", model.CheckDateTime.ToString("HH:mm:ss") },
                    { "MachineNumber", shortName ?? "0" },
                    { "InOut", "0" },
                    { "AddBy", "GPS" },
                    { "MDT", DateTime.Now }
                }).FirstOrDefault();




            // This throw sits outside the try block, so the exception is raised without the "Error
            // saving fingerprint data" wrapper.
            if (serialAuto <= 0)
                throw new Exception("Failed to insert TimeCheckInOutPureData record.");

            // Storing the payroll id on the check-in row is what later lets
            // EditFingerPrintInProject and Remove find the payroll punch.
            var sqlUpdate = string.Format("UPDATE FingerAreaCheckPointLogs set TimeCheckInOutPureDataId= {0}  WHERE FingerAreaCheckPointLogCode= {1} ", serialAuto, checkInID);

            DapperDataLayer.Execute(ConnectionManager.BranchConnectionString, sqlUpdate);

            // AddDataToCostSplitHours reads only the project code and pair id from this model.
            var fingerlog = new FingerAreaLogsModel();
            fingerlog.FingerAreaProjectsCode = model.FingerAreaProjectsCode;
            fingerlog.FingerAreaLogId = logId;
            AddDataToCostSplitHours(fingerlog, model);
            return checkInID;
        }
        /// <summary>
        /// Inserts the opening CostSplitHours row for a pair, with FromTime only;
        /// UpdateCostSplitHours fills ToTime and MinutesCount once a check-out exists. Every
        /// exception is swallowed, so a failure here leaves no cost-split row but does not undo or
        /// fail the save that called it.
        /// </summary>
        void AddDataToCostSplitHours(FingerAreaLogsModel fingerAreaLogs, FingerPrintInProjectModel model)
        {

            try
            {
                // The project's cost center is used only when the project is not flagged as main
                // office; when that yields nothing, the employee's own cost center is used.
                string costCenter = DapperDataLayer.Query<string>(ConnectionManager.BranchConnectionString, string.Format("Select [CostCenterCode] from [FingerAreaProjects] where IsMainOffice=0 and  [FingerAreaProjectsCode] ={0}", fingerAreaLogs.FingerAreaProjectsCode), null)?.FirstOrDefault();

                if (string.IsNullOrEmpty(costCenter))
                {
                    costCenter = DapperDataLayer.Query<string>(ConnectionManager.BranchConnectionString, string.Format("Select [CostCenter] from Employees where [EmployeeCode] ={0}", model.EmployeeCode), null)?.FirstOrDefault();
                }

                int PYear = model.CheckDateTime.Year;
                int Period = model.CheckDateTime.Month;

                // The configured day is the last day of the month that still belongs to the
                // current payroll period.
                int oldPeriodDay = Convert.ToInt32(_context.GetSqlQueryScalar(string.Format("SELECT ConfigValue FROM ConfigParameter WHERE ConfigKey='{0}'", "WFStartPeriodTransaction")));
                // Later days move to the next period. Example: with a cut-off of 25, a check-in on
                // day 26 of December gets Period 1 and the following PYear, while day 25 stays in
                // December. Taking Year and Month from AddMonths(1) handles the year rollover.
                if (model.CheckDateTime.Day > oldPeriodDay)
                {
                    PYear = model.CheckDateTime.AddMonths(1).Year;
                    Period = model.CheckDateTime.AddMonths(1).Month;
                }

                string date = model.CheckDateTime.ToString("yyyy-MM-dd");
                // FromTime drops seconds, which matches the minute precision used when
                // MinutesCount is computed.
                string Time = model.CheckDateTime.ToString("HH:mm");



                var sqlInsert = new StringBuilder();
                sqlInsert.Append("INSERT [dbo].[CostSplitHours] ([EmployeeCode], [CostCenter], [MyDate], [FromTime],[RecordAddBy],[RecordAddDate],[MDT],[FingerAreaLogId],[PYear],[Period])");
                // The cost center is passed as a parameter; the employee code, date, time, pair id
                // and period are formatted into the SQL text.
                sqlInsert.Append($" VALUES ({model.EmployeeCode},@CostCenter, CAST(N'{date}' AS date),N'{Time}',N'GPS',GETDATE(),GETDATE(),{fingerAreaLogs.FingerAreaLogId},{PYear},{Period})");

                DapperDataLayer.Execute(ConnectionManager.PayrollConnectionString, sqlInsert.ToString(), new Dictionary<string, object>
                {
                    { "CostCenter", costCenter ?? string.Empty }
                });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Updates an existing manual check-in and its pair: the check-point row, the project, and
        /// the task and unit lists, all inside one scope; then the linked payroll punch and the
        /// cost-split row outside it. Returns the check-in code that was passed in.
        /// </summary>
        private int EditFingerPrintInProject(int actionBy, FingerPrintInProjectModel model)
        {
            // SaveFingerPrintInProject routes here only when the code has a value, so the default
            // of 0 is not expected.
            int checkInID = model.FingerAreaCheckPointLogCode.GetValueOrDefault();
            int logId = 0;

            using (var scope = new TransactionScope())
            {
                try
                {
                    var point = DapperDataLayer.Query<FingerAreaPointModel>(ConnectionManager.BranchConnectionString, string.Format("select * from FingerAreaPoint where FingerAreaCode={0}", model.FingerAreaCode), null)?.FirstOrDefault();

                    if (point == null)
                        throw new ArgumentException("Finger area point not found for the given code.");

                    // CreatedBy, CreationDate and Note are not in the UPDATE below, so they keep
                    // their stored values.
                    var checkInLog = new FingerAreaCheckPointLogModel
                    {
                        FingerAreaCheckPointLogCode = model.FingerAreaCheckPointLogCode,
                        EmployeeCode = model.EmployeeCode,
                        DirectionType = 0,
                        CheckDateTime = model.CheckDateTime,
                        DeviceMacAddress = string.Empty,
                        FingerAreaCode = model.FingerAreaCode,
                        Longitude = point.Longitude,
                        Latitude = point.Latitude,
                        IsCheckPointInPolygon = true,
                        IsManual = true,
                        CheckPointURL = string.Empty,
                        ModificationDate = DateTime.Now,
                        ModifiedBy = actionBy
                    };

                    const string updateFingerAreaCheckPointLogSql = @"UPDATE FingerAreaCheckPointLogs
      SET EmployeeCode = @EmployeeCode,
          DirectionType = @DirectionType,
          CheckDateTime = @CheckDateTime,
          DeviceMacAddress = @DeviceMacAddress,
          FingerAreaCode = @FingerAreaCode,
          Latitude = @Latitude,
          Longitude = @Longitude,
          IsCheckPointInPolygon = @IsCheckPointInPolygon,
          CheckPointURL = @CheckPointURL,
          ModificationDate = @ModificationDate,
          ModifiedBy = @ModifiedBy,
          IsManual = @IsManual
      WHERE FingerAreaCheckPointLogCode = @FingerAreaCheckPointLogCode;";

                    DapperDataLayer.Execute(ConnectionManager.BranchConnectionString,
                        updateFingerAreaCheckPointLogSql,
                        new Dictionary<string, object>
                        {
                    { "EmployeeCode", checkInLog.EmployeeCode },
                    { "DirectionType", checkInLog.DirectionType },
                    { "CheckDateTime", checkInLog.CheckDateTime },
                    { "DeviceMacAddress", checkInLog.DeviceMacAddress },
                    { "FingerAreaCode", checkInLog.FingerAreaCode },
                    { "Longitude", checkInLog.Longitude },
                    { "Latitude", checkInLog.Latitude },
                    { "IsCheckPointInPolygon", checkInLog.IsCheckPointInPolygon },
                    { "CheckPointURL", checkInLog.CheckPointURL },
                    { "ModificationDate", checkInLog.ModificationDate },
                    { "ModifiedBy", checkInLog.ModifiedBy },
                    { "IsManual", checkInLog.IsManual },
                    { "FingerAreaCheckPointLogCode", checkInLog.FingerAreaCheckPointLogCode }
                        });

                    // The pair is found through its check-in code; the id found here is used for
                    // every update, delete and re-insert that follows.
                    logId = DapperDataLayer.Query<int>(ConnectionManager.BranchConnectionString, string.Format("SELECT FingerAreaLogId FROM FingerAreaLogs WHERE LoginId={0}", model.FingerAreaCheckPointLogCode), null).FirstOrDefault();

                    const string updateFingerAreaLogsSql = @"UPDATE FingerAreaLogs
                    SET FingerAreaProjectsCode = @FingerAreaProjectsCode
                    WHERE FingerAreaLogId = @FingerAreaLogId;";

                    DapperDataLayer.Execute(ConnectionManager.BranchConnectionString, updateFingerAreaLogsSql, new Dictionary<string, object>
                    {
                        { "FingerAreaProjectsCode", model.FingerAreaProjectsCode },
                        { "FingerAreaLogId", logId }
                    });

                    // Tasks are replaced, not merged: existing links are deleted first, so a null
                    // or empty list leaves the pair with no tasks.
                    DapperDataLayer.Execute(ConnectionManager.BranchConnectionString, string.Format("delete FingerAreaLogTasks  WHERE FingerAreaLogId={0}", logId));

                    if (model.PositionTasksCodeLst != null && model.PositionTasksCodeLst.Count > 0)
                    {
                        StringBuilder sqlQuery = new StringBuilder();
                        foreach (var itemCode in model.PositionTasksCodeLst)
                        {
                            sqlQuery.AppendLine(" INSERT INTO [dbo].[FingerAreaLogTasks] ([FingerAreaLogId], [PositionTasksCode])  ");
                            sqlQuery.AppendLine($" VALUES ({logId}, {itemCode}) ");
                        }
                        int insertedRows = DapperDataLayer.Execute(ConnectionManager.BranchConnectionString, sqlQuery.ToString());
                        if (insertedRows <= 0)
                            throw new Exception("Failed to insert FingerAreaLogTasks record.");
                    }

                    // Units are replaced the same way as tasks.
                    DapperDataLayer.Execute(ConnectionManager.BranchConnectionString, string.Format("delete FingerAreaLogUnits  WHERE FingerAreaLogId={0}", logId));

                    if (model.FingerAreaUnitsCodeLst != null && model.FingerAreaUnitsCodeLst.Count > 0)
                    {
                        StringBuilder sqlQuery = new StringBuilder();
                        foreach (var itemCode in model.FingerAreaUnitsCodeLst)
                        {
                            sqlQuery.AppendLine(" INSERT INTO [dbo].[FingerAreaLogUnits] ([FingerAreaLogId], [FingerAreaUnitCode])  ");
                            sqlQuery.AppendLine($" VALUES ({logId}, {itemCode}) ");
                        }
                        int insertedRows = DapperDataLayer.Execute(ConnectionManager.BranchConnectionString, sqlQuery.ToString());
                        if (insertedRows <= 0)
                            throw new Exception("Failed to insert FingerAreaLogTasks record.");
                    }
                    // Commit the transaction
                    scope.Complete();
                }
                catch (Exception ex)
                {
                    throw new Exception("Error saving fingerprint data: " + ex.Message, ex);
                }
            }



            // This runs after the scope, as in AddFingerPrintInProject, so the payroll update is
            // outside the transaction.
            var shortName = DapperDataLayer.Query<string>(ConnectionManager.BranchConnectionString, string.Format("SELECT LEFT(ShortName, 5) AS ShortName FROM FingerArea WHERE FingerAreaCode={0}", model.FingerAreaCode), null)?.FirstOrDefault();

            var sqlPureData = string.Format(" Select TimeCheckInOutPureDataId  from FingerAreaCheckPointLogs  WHERE FingerAreaCheckPointLogCode= {0} ", checkInID);
            // A null id means no payroll punch was ever linked; in that case payroll is left
            // untouched rather than a new punch being created.
            int? timePureDataId = DapperDataLayer.Query<int?>(ConnectionManager.BranchConnectionString, sqlPureData, null).FirstOrDefault();

            if (timePureDataId.HasValue)
            {
                var timePureDataSqlEx = @"UPDATE TimeCheckInOutPureData
      SET EmployeeCode = @EmployeeCode,
          MyDate = @MyDate,
          CHECKTIMEText = @CHECKTIMEText,
          MyTime = @MyTime,
          MachineNumber = @MachineNumber,
          InOut = @InOut,
          AddBy = @AddBy,
          MDT = @MDT
      WHERE SerialAuto = @SerialAuto;";

                DapperDataLayer.Execute(ConnectionManager.PayrollConnectionString,
                    timePureDataSqlEx,
                    new Dictionary<string, object>
                    {
                        { "EmployeeCode", model.EmployeeCode },
                        { "MyDate", model.CheckDateTime.Date },
                        { "CHECKTIMEText", model.CheckDateTime.ToString("yyyy/MM/dd HH:mm:ss") },
                        { "MyTime", model.CheckDateTime.ToString("HH:mm:ss") },
                        { "MachineNumber", shortName ?? "0" },
                        { "InOut", "0" },
                        { "AddBy", "GPS" },
                        { "MDT", DateTime.Now },
                        { "SerialAuto", timePureDataId }
                    });
            }

            // The cost split row is rebuilt from the edited check-in, which also picks up a
            // changed project, cost center or period. AddDataToCostSplitHours writes FromTime
            // only; ToTime and MinutesCount are written by UpdateCostSplitHours, here too when the
            // pair already has its check-out.
            DapperDataLayer.Execute(ConnectionManager.PayrollConnectionString, string.Format("delete CostSplitHours  WHERE FingerAreaLogId={0}", logId));

            var fingerlog = new FingerAreaLogsModel();
            fingerlog.FingerAreaProjectsCode = model.FingerAreaProjectsCode;
            fingerlog.FingerAreaLogId = logId;
            AddDataToCostSplitHours(fingerlog, model);
            if (DapperDataLayer.Query<int?>(ConnectionManager.BranchConnectionString, "SELECT LogoutId FROM FingerAreaLogs WHERE FingerAreaLogId=@FingerAreaLogId", new Dictionary<string, object> { { "FingerAreaLogId", logId } }).FirstOrDefault().HasValue)
                UpdateCostSplitHours(logId);
            return checkInID;
        }



        /// <summary>
        /// The id is a check-in code (the pair's LoginId), not a FingerAreaLogId. The method loads
        /// the pair's project, times and area, then its task and unit code lists, then the
        /// check-out time.
        /// </summary>
        public FingerPrintInProjectModel GetById(int id)
        {

            var sql = new StringBuilder();

            sql.Append(" Select FingerAreaCheckPointLogCode, FingerAreaProjectsCode,EmployeeCode,CheckDateTime,FingerAreaCode,FingerAreaLogId,LogoutId ");
            sql.Append(" from [FingerAreaLogs] ");
            sql.Append(" inner join FingerAreaCheckPointLogs  on FingerAreaCheckPointLogs.FingerAreaCheckPointLogCode=FingerAreaLogs.LoginId ");
            sql.Append(string.Format(" where [LoginId] ={0} ", id));




            // Everything below dereferences the model, so the method expects a pair to exist for
            // the given check-in.
            var model = DapperDataLayer.Query<FingerPrintInProjectModel>(ConnectionManager.BranchConnectionString, sql.ToString(), null).FirstOrDefault();



            var sql2 = new StringBuilder();
            sql2.Append(" select PositionTasksCode from FingerAreaLogTasks ");
            sql2.Append(string.Format(" where FingerAreaLogId={0} ", model.FingerAreaLogId));
            model.PositionTasksCodeLst = DapperDataLayer.Query<int>(ConnectionManager.BranchConnectionString, sql2.ToString(), null).ToList();


            var sql3 = new StringBuilder();
            sql3.Append(" select FingerAreaUnitCode from FingerAreaLogUnits ");
            sql3.Append(string.Format(" where FingerAreaLogId={0} ", model.FingerAreaLogId));
            model.FingerAreaUnitsCodeLst = DapperDataLayer.Query<int>(ConnectionManager.BranchConnectionString, sql3.ToString(), null).ToList();


            // CheckDateTimeOut always gets a value: the check-out time for a closed pair, the
            // check-in time for an open pair, and DateTime.MinValue if the check-out row can no
            // longer be found.
            if (model.LogoutId.HasValue)
            {

                var sql4 = new StringBuilder();
                sql4.Append(string.Format(" Select CheckDateTime from FingerAreaCheckPointLogs  WHERE FingerAreaCheckPointLogCode= {0} " ,model.LogoutId));
                var outTime = DapperDataLayer.Query<DateTime?>(ConnectionManager.BranchConnectionString, sql4.ToString(), null).FirstOrDefault();
                model.CheckDateTimeOut = outTime.GetValueOrDefault();
            }
            else
            {
                model.CheckDateTimeOut = model.CheckDateTime;
            }


            return model;
        }



        /// <summary>
        /// Deletes a whole pair given its check-in code: the task and unit links, the pair row and
        /// both check-point rows in one scope, then the payroll punches and the cost-split row.
        /// Returns the total number of affected rows it was told about.
        /// </summary>
        public int Remove(int id)
        {

            // The payroll ids must be read before the deletes, because the check-point rows that
            // hold them are removed below.
            var sqlLogin = string.Format(" Select TimeCheckInOutPureDataId  from FingerAreaCheckPointLogs  WHERE FingerAreaCheckPointLogCode= {0} " , id);
            int? checkInTimePureDataId = DapperDataLayer.Query<int?>(ConnectionManager.BranchConnectionString, sqlLogin, null).FirstOrDefault();



            var sqlLog = string.Format(" select * from FingerAreaLogs  WHERE LoginId={0} " , id);
            var res = DapperDataLayer.Query<FingerAreaLogsModel>(ConnectionManager.BranchConnectionString, sqlLog, null).FirstOrDefault();
            int? checkOutTimePureDataId = null;



            // An open pair has no check-out, so only the check-in punch will be removed from
            // payroll.
            if (res.LogoutId.HasValue)
            {
                var sqlLogout = string.Format(" Select TimeCheckInOutPureDataId  from FingerAreaCheckPointLogs  WHERE FingerAreaCheckPointLogCode= {0} ", res.LogoutId);
                checkOutTimePureDataId = DapperDataLayer.Query<int>(ConnectionManager.BranchConnectionString, sqlLogout, null).FirstOrDefault();
            }



            int deletedResult = 0;
            // Perform the deletes in a transaction
            using (var scope = new TransactionScope())
            {
                try
                {
                    // Delete from FingerAreaLogTasks
                    var sql = new StringBuilder();
                    // Child rows are deleted before the pair row, and the pair row before the
                    // check-point rows it references. The batch mixes formatted values with the
                    // @FingerAreaLogId parameter supplied at execution.
                    sql.AppendLine(string.Format("delete FingerAreaLogTasks  WHERE FingerAreaLogId= {0}", res.FingerAreaLogId));
                    sql.AppendLine("delete FingerAreaLogUnits  WHERE FingerAreaLogId=@FingerAreaLogId");

                    // Delete from FingerAreaLogs
                    sql.AppendLine(string.Format("delete FingerAreaLogs  WHERE FingerAreaLogId={0}", res.FingerAreaLogId));

                    // Delete from FingerAreaCheckPointLogs
                    sql.AppendLine(string.Format("delete FingerAreaCheckPointLogs  WHERE FingerAreaCheckPointLogCode={0}", id));

                    // Delete from FingerAreaCheckPointLogs
                    if (res.LogoutId.HasValue)
                    {
                        sql.AppendLine(string.Format("delete FingerAreaCheckPointLogs  WHERE FingerAreaCheckPointLogCode={0}", res.LogoutId));
                    }



                    // The whole batch runs as one Execute, so deletedResult holds the affected
                    // count reported for all of its statements together.
                    deletedResult = DapperDataLayer.Execute(ConnectionManager.BranchConnectionString, sql.ToString(), new Dictionary<string, object> { { "FingerAreaLogId", res.FingerAreaLogId } });


                }
                catch (Exception ex)
                {
                    throw new Exception("Error removing fingerprint data: " + ex.Message, ex);
                }
                // Complete is reached only when the try block finished, because the catch always
                // rethrows.
                scope.Complete();
            }


            // Payroll rows are removed only when the branch deletes reported rows; these deletes
            // are outside the scope, and their counts are added to the result.
            if (deletedResult > 0)
            {

                if (checkInTimePureDataId.HasValue)
                {
                    deletedResult += DapperDataLayer.Execute(ConnectionManager.PayrollConnectionString, string.Format("delete TimeCheckInOutPureData  WHERE SerialAuto={0}", checkInTimePureDataId));

                }
                if (checkOutTimePureDataId.HasValue)
                {

                    deletedResult += DapperDataLayer.Execute(ConnectionManager.PayrollConnectionString, string.Format("delete TimeCheckInOutPureData  WHERE SerialAuto={0}", checkOutTimePureDataId));
                }

                deletedResult += DapperDataLayer.Execute(ConnectionManager.PayrollConnectionString, string.Format("delete CostSplitHours  WHERE FingerAreaLogId={0}", res.FingerAreaLogId));
            }




            return deletedResult;
        }

        #endregion



        #region Finger Print Log In

        /// <summary>
        /// Returns the time of another open check-in for the same employee, in the same project and
        /// on the same calendar day, at or before the given check-in; returns null when there is
        /// none or when the given check-in has no pair row.
        /// </summary>
        public DateTime? GetDateTimeLogInSequentialInSameProject(int actionBy, FingerPrintOutProjectModel model)
        {

            var sqlLogin = string.Format(" Select *  from FingerAreaCheckPointLogs  WHERE FingerAreaCheckPointLogCode= {0} " ,model.LogInId);
            var logInModel = DapperDataLayer.Query<FingerAreaCheckPointLogModel>(ConnectionManager.BranchConnectionString, sqlLogin, null).FirstOrDefault();
            var project = DapperDataLayer.Query<int?>(ConnectionManager.BranchConnectionString, string.Format("SELECT FingerAreaProjectsCode FROM FingerAreaLogs WHERE LoginId={0}", model.LogInId), null).FirstOrDefault();

            // No pair row means the project is unknown, so there is nothing to compare against.
            if(project == null)
            {
                return null;
            }
          
            // The project code is formatted into the text and the other values are parameters.
            // Without ORDER BY, when several rows match, the first row returned is used.
            var sql = new StringBuilder(string.Format(@"
        SELECT CheckDateTime
        FROM   FingerAreaCheckPointLogs
        inner join FingerAreaLogs on FingerAreaLogs.LoginId=FingerAreaCheckPointLogs.FingerAreaCheckPointLogCode
        WHERE  EmployeeCode    = @EmployeeCode
         AND  CheckDateTime  <=  @DateFrom
         AND  CAST(CheckDateTime AS DATE)  =  @CheckDate
          AND  FingerAreaCheckPointLogCode != @LogInId
         and DirectionType=0 
        and FingerAreaLogs.FingerAreaProjectsCode={0}  and FingerAreaLogs.LogoutId is  null " ,project));

            var dic = new Dictionary<string, object> {
                        { "EmployeeCode", logInModel.EmployeeCode },
                          { "DateFrom",     logInModel.CheckDateTime },
                        { "LogInId", model.LogInId },
                        { "CheckDate", logInModel.CheckDateTime.Date },
                      };


            return DapperDataLayer.Query<DateTime?>(ConnectionManager.BranchConnectionString, sql.ToString(), dic).FirstOrDefault();

        }

        /// <summary>
        /// Returns true when any punch of the employee that belongs to a closed pair lies between
        /// this check-in and the requested check-out, both ends inclusive. Example: closing an
        /// 08:00 check-in at 17:00 is refused when another pair's check-in at 12:00, or any
        /// check-out at 12:00, exists.
        /// </summary>
        private bool ValidateNoOverlappingFingerLogs(FingerAreaCheckPointLogModel logInModel, FingerPrintOutProjectModel model)
        {
            var sql = new StringBuilder(@"
        SELECT COUNT(FingerAreaCheckPointLogCode)
        FROM   FingerAreaCheckPointLogs
        WHERE  EmployeeCode    = @EmployeeCode
          AND  CheckDateTime  >= @DateFrom
          AND  CheckDateTime  <= @DateTo
          AND  FingerAreaCheckPointLogCode != @LogInId
          AND ( FingerAreaCheckPointLogCode in (select LoginId from FingerAreaLogs where LogoutId is not null)  
          or  FingerAreaCheckPointLogCode in (select LogoutId from FingerAreaLogs))  ");

            var dic = new Dictionary<string, object> {
                { "EmployeeCode", logInModel.EmployeeCode },
                  { "DateFrom",     logInModel.CheckDateTime },
                  { "DateTo",     model.CheckDateTimeOut},
                { "LogInId", model.LogInId },


              }
            ;

            // When an existing check-out is being moved, its own row must not count as an overlap
            // with itself.
            if (model.LogoutId.HasValue)
            {
                sql.AppendLine("  AND  FingerAreaCheckPointLogCode != @LogoutId");
                dic.Add("LogoutId", model.LogoutId.Value);
            }

            return DapperDataLayer.Query<int>(ConnectionManager.BranchConnectionString, sql.ToString(), dic).FirstOrDefault() > 0;


        }
        /// <summary>
        /// Returns true when the employee has a check-in in a different project inside the window
        /// from this check-in to the requested check-out. Example: in project A from 08:00, closing
        /// at 17:00 is refused if a project B check-in at 13:00 exists.
        /// </summary>
        private bool ValidateLogInSequentialFingerLogs(FingerAreaCheckPointLogModel logInModel, FingerPrintOutProjectModel model)
        {
            var project = DapperDataLayer.Query<int?>(ConnectionManager.BranchConnectionString, string.Format("SELECT FingerAreaProjectsCode FROM FingerAreaLogs WHERE LoginId={0}", model.LogInId), null).FirstOrDefault();

            if (project == null)
            {
                // With no pair row for the check-in, this check does not block the save.
                return false;
            }

            var sql = new StringBuilder(string.Format(@"
        SELECT COUNT(FingerAreaCheckPointLogCode)
        FROM   FingerAreaCheckPointLogs
        inner join FingerAreaLogs on FingerAreaLogs.LoginId=FingerAreaCheckPointLogs.FingerAreaCheckPointLogCode
        WHERE  EmployeeCode    = @EmployeeCode
          AND  CheckDateTime  >= @DateFrom
          AND  CheckDateTime  <= @DateTo
          AND  FingerAreaCheckPointLogCode != @LogInId
         and DirectionType=0 
        and FingerAreaLogs.FingerAreaProjectsCode!={0}  ",project));


            var dic = new Dictionary<string, object> {
                { "EmployeeCode", logInModel.EmployeeCode },
                  { "DateFrom",     logInModel.CheckDateTime },
                  { "DateTo",     model.CheckDateTimeOut},
                { "LogInId", model.LogInId },


              }
            ;


            return DapperDataLayer.Query<int>(ConnectionManager.BranchConnectionString, sql.ToString(), dic).FirstOrDefault() > 0;


        }
        /// <summary>
        /// Closes a pair or moves its existing check-out. Returns -1 when the check-out is not
        /// after the check-in and -2 when either overlap check finds a conflict. Otherwise it
        /// writes the check-out, updates or creates its payroll punch, and completes the cost-split
        /// row.
        /// </summary>
        public int SaveFingerPrintOutProject(int actionBy, FingerPrintOutProjectModel model)
        {
            int checkOutID = 0;


            var sqlLogin = string.Format(" Select *  from FingerAreaCheckPointLogs  WHERE FingerAreaCheckPointLogCode= {0} ", model.LogInId);
            var logInModel = DapperDataLayer.Query<FingerAreaCheckPointLogModel>(ConnectionManager.BranchConnectionString, sqlLogin, null).FirstOrDefault();

            // Equal times are rejected too: a check-out at exactly the check-in time returns -1.
            if (model.CheckDateTimeOut <= logInModel.CheckDateTime)
            {
                return -1;
            }

            // Both checks use the requested check-out time as the end of the window.
            if (ValidateNoOverlappingFingerLogs(logInModel, model) ||
                ValidateLogInSequentialFingerLogs(logInModel, model))
            {
                return -2;
            }

         

            // The pair id is needed on both paths for UpdateCostSplitHours at the end.
            var logID = DapperDataLayer.Query<int>(ConnectionManager.BranchConnectionString, string.Format("SELECT FingerAreaLogId FROM FingerAreaLogs WHERE LoginId={0}", model.LogInId), null).FirstOrDefault();

            // A known LogoutId means the pair is already closed, so only the check-out time
            // changes; nothing is inserted.
            if (model.LogoutId.HasValue)
            {
                var sqlLogout = string.Format(" Select *  from FingerAreaCheckPointLogs  WHERE FingerAreaCheckPointLogCode= {0} ", model.LogoutId);
                var checkOutModel = DapperDataLayer.Query<FingerAreaCheckPointLogModel>(ConnectionManager.BranchConnectionString, sqlLogout, null).FirstOrDefault();


                var sqlOUt = @"UPDATE FingerAreaCheckPointLogs
      SET EmployeeCode = @EmployeeCode,
          DirectionType = @DirectionType,
          CheckDateTime = @CheckDateTime,
          DeviceMacAddress = @DeviceMacAddress,
          FingerAreaCode = @FingerAreaCode,
          Latitude = @Latitude,
          Longitude = @Longitude,
          IsCheckPointInPolygon = @IsCheckPointInPolygon,
          CheckPointURL = @CheckPointURL,
          ModificationDate = @ModificationDate,
          ModifiedBy = @ModifiedBy,
          IsManual = @IsManual
      WHERE FingerAreaCheckPointLogCode = @FingerAreaCheckPointLogCode;";


                // Every field except the time, ModifiedBy and IsManual is written back from the
                // stored check-out row, including its previous ModificationDate.
                DapperDataLayer.Execute(ConnectionManager.BranchConnectionString,
                    sqlOUt,
                    new Dictionary<string, object>
                    {
                    { "EmployeeCode", checkOutModel.EmployeeCode },
                    { "DirectionType", checkOutModel.DirectionType },
                    { "CheckDateTime", model.CheckDateTimeOut },
                    { "DeviceMacAddress", checkOutModel.DeviceMacAddress },
                    { "FingerAreaCode", checkOutModel.FingerAreaCode },
                    { "Longitude", checkOutModel.Longitude },
                    { "Latitude", checkOutModel.Latitude },
                    { "IsCheckPointInPolygon", checkOutModel.IsCheckPointInPolygon },
                    { "CheckPointURL", checkOutModel.CheckPointURL },
                    { "ModificationDate", checkOutModel.ModificationDate },
                    { "ModifiedBy", actionBy },
                    { "IsManual", true },
                    { "FingerAreaCheckPointLogCode", model.LogoutId }
                    }
                );

                // The payroll punch is updated only when the check-out row is linked to one; InOut
                // "1" marks it as the out punch.
                if (checkOutModel.TimeCheckInOutPureDataId.HasValue)
                {



                    var shortName = DapperDataLayer.Query<string>(ConnectionManager.BranchConnectionString, string.Format("SELECT LEFT(ShortName, 5) AS ShortName FROM FingerArea WHERE FingerAreaCode={0}", checkOutModel.FingerAreaCode), null).FirstOrDefault();


                    var timePureDataSqlEx = @"UPDATE TimeCheckInOutPureData
      SET EmployeeCode = @EmployeeCode,
          MyDate = @MyDate,
          CHECKTIMEText = @CHECKTIMEText,
          MyTime = @MyTime,
          MachineNumber = @MachineNumber,
          InOut = @InOut,
          AddBy = @AddBy,
          MDT = @MDT
      WHERE SerialAuto = @SerialAuto;";



                    var dicData = new Dictionary<string, object>
                    { 
                        { "EmployeeCode", checkOutModel.EmployeeCode },
                        { "MyDate", model.CheckDateTimeOut.Date },
                        { "CHECKTIMEText", model.CheckDateTimeOut.ToString("yyyy/MM/dd HH:mm:ss") },
                        { "MyTime", model.CheckDateTimeOut.ToString("HH:mm:ss") },
                        { "MachineNumber", shortName ?? "0" },
                        { "InOut", "1" },
                        { "AddBy", "GPS" },
                        { "MDT", DateTime.Now },
                        { "SerialAuto", checkOutModel.TimeCheckInOutPureDataId } 
                    };
                    DapperDataLayer.Execute(ConnectionManager.PayrollConnectionString,
                        timePureDataSqlEx,
                        dicData
                    );


                }
            }
            else
            {

                // Wrap DB operations in transaction
                using (var scope = new TransactionScope())
                {
                    try
                    {
                        // Insert new log
                        var insertLogSql = @"INSERT INTO FingerAreaCheckPointLogs (EmployeeCode,DirectionType,CheckDateTime,DeviceMacAddress,
                            FingerAreaCode,Latitude,Longitude,IsCheckPointInPolygon,
                            CheckPointURL,CreatedBy,CreationDate,ModificationDate,
                            ModifiedBy, IsManual)
                    VALUES (@EmployeeCode, @DirectionType, @CheckDateTime, @DeviceMacAddress,
                            @FingerAreaCode, @Latitude, @Longitude, @IsCheckPointInPolygon,
                            @CheckPointURL, @CreatedBy, @CreationDate, @ModificationDate,
                            @ModifiedBy, @IsManual);
                  SELECT SCOPE_IDENTITY() as INT;";

                        // The new check-out copies the employee, device, area, coordinates and URL
                        // from the check-in, and DirectionType "1" distinguishes it from check-in
                        // rows.
                        checkOutID = DapperDataLayer.Query<int>(ConnectionManager.BranchConnectionString, insertLogSql, new Dictionary<string, object>
                        {
                            { "EmployeeCode", logInModel.EmployeeCode },
                            { "DirectionType", "1" },
                            { "CheckDateTime", model.CheckDateTimeOut },
                            { "DeviceMacAddress", logInModel.DeviceMacAddress },
                            { "FingerAreaCode", logInModel.FingerAreaCode },
                            { "Longitude", logInModel.Longitude },
                            { "Latitude", logInModel.Latitude },
                            { "IsCheckPointInPolygon", logInModel.IsCheckPointInPolygon },
                            { "CheckPointURL", logInModel.CheckPointURL },
                            { "CreatedBy", actionBy },
                            { "CreationDate", DateTime.Now },
                            { "ModificationDate", null },
                            { "ModifiedBy", null },
                            { "IsManual", true }
                        }).FirstOrDefault();

                        // Throwing here skips scope.Complete, so neither the check-out nor the
                        // link is kept.
                        if (checkOutID <= 0)
                            throw new Exception("Failed to insert FingerAreaCheckPointLogs record.");

                        // Update existing FingerAreaLogs LogoutId
                        var updateLogSql = @"UPDATE FingerAreaLogs
                    SET LogoutId = @LogoutId
                    WHERE FingerAreaLogId = @FingerAreaLogId;";

                        // Once LogoutId is set the pair is closed: the open-pair checks in
                        // ValidateSaveFingerPrintInProject and
                        // GetDateTimeLogInSequentialInSameProject no longer see it.
                        DapperDataLayer.Execute(ConnectionManager.BranchConnectionString, updateLogSql, new Dictionary<string, object>
                        {
                            { "LogoutId", checkOutID },
                            { "FingerAreaLogId", logID }
                        });
                        scope.Complete();
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Error saving fingerprint out data: " + ex.Message, ex);
                    }
                }



                // This runs after the scope, so the payroll insert and the back-link update are
                // not part of the transaction above.
                var shortName = DapperDataLayer.Query<string>(ConnectionManager.BranchConnectionString, string.Format("SELECT LEFT(ShortName, 5) AS ShortName FROM FingerArea WHERE FingerAreaCode={0}", logInModel.FingerAreaCode), null).FirstOrDefault();


                // Second DB operation: insert time checkout pure data
                var timePureDataSqlEx = @"INSERT INTO TimeCheckInOutPureData
                      (EmployeeCode, MyDate, CHECKTIMEText, MyTime, MachineNumber, InOut, AddBy, MDT)
                       VALUES
                      (@EmployeeCode, @MyDate, @CHECKTIMEText, @MyTime, @MachineNumber, @InOut, @AddBy, @MDT);
                      SELECT SCOPE_IDENTITY() as INT;";

                var checkOutTimeSerialAuto = DapperDataLayer.Query<int>(
                    ConnectionManager.PayrollConnectionString,
                    timePureDataSqlEx,
                    new Dictionary<string, object>
                    {
                            { "EmployeeCode", logInModel.EmployeeCode },
                            { "MyDate", model.CheckDateTimeOut.Date },
                            { "CHECKTIMEText", model.CheckDateTimeOut.ToString("yyyy/MM/dd HH:mm:ss") },
                            { "MyTime", model.CheckDateTimeOut.ToString("HH:mm:ss") },
                            { "MachineNumber", shortName ?? "0" },
                            { "InOut", "1" },
                            { "AddBy", "GPS" },
                            { "MDT", DateTime.Now }
                    }
                ).FirstOrDefault();

                // This throw happens after the branch rows are committed, and UpdateCostSplitHours
                // is not reached.
                if (checkOutTimeSerialAuto <= 0)
                    throw new Exception("Failed to insert TimeCheckInOutPureData record.");



                // The back-link lets a later edit of this check-out update the same payroll punch.
                var sqlUpdate = string.Format("UPDATE FingerAreaCheckPointLogs set TimeCheckInOutPureDataId= {0}  WHERE FingerAreaCheckPointLogCode= {1} ", checkOutTimeSerialAuto, checkOutID);
                DapperDataLayer.Execute(ConnectionManager.BranchConnectionString, sqlUpdate);


            }


            // On the edit path checkOutID is never assigned, so a successful edit returns 0 and
            // only an insert returns the new check-out code.
            UpdateCostSplitHours(logID);
            return checkOutID;
        }
        /// <summary>
        /// Fills ToTime and MinutesCount on the cost-split row of a closed pair, from the pair's
        /// check-in and check-out times. Every exception is swallowed; when no cost-split row
        /// exists the update matches nothing.
        /// </summary>
        public void UpdateCostSplitHours(int fingerAreaLogId)
        {
            try
            {
                var sqlFingerLog = new StringBuilder();
                sqlFingerLog.Append(string.Format("SELECT * FROM FingerAreaLogs where FingerAreaLogId={0}", fingerAreaLogId));

                var fingerLog = DapperDataLayer.Query<FingerAreaLogsModel>(ConnectionManager.BranchConnectionString, sqlFingerLog.ToString(), null).FirstOrDefault();


                // Both times are read through the pair's LoginId and LogoutId; when a row is not
                // found, Query<DateTime> gives DateTime's default value.
                var timeIn = DapperDataLayer.Query<DateTime>(ConnectionManager.BranchConnectionString, string.Format("Select CheckDateTime from[FingerAreaCheckPointLogs] where  FingerAreaCheckPointLogCode = (select LoginId from FingerAreaLogs where FingerAreaLogId={0})", fingerLog.FingerAreaLogId), null).FirstOrDefault();
                var timeOut = DapperDataLayer.Query<DateTime>(ConnectionManager.BranchConnectionString, string.Format("Select CheckDateTime from[FingerAreaCheckPointLogs] where  FingerAreaCheckPointLogCode = (select LogoutId from FingerAreaLogs where FingerAreaLogId={0})", fingerLog.FingerAreaLogId), null).FirstOrDefault();


                // Seconds are dropped before subtracting. Example: in at 08:15:42 and out at
                // 17:03:10 become 08:15 and 17:03, giving 528 minutes.
                DateTime d1 = new DateTime(timeIn.Year, timeIn.Month, timeIn.Day, timeIn.Hour, timeIn.Minute, 0);
                DateTime d2 = new DateTime(timeOut.Year, timeOut.Month, timeOut.Day, timeOut.Hour, timeOut.Minute, 0);
                TimeSpan span = d2 - d1;
                double minutesDifference = span.TotalMinutes;



                // ToTime also drops seconds, to match FromTime as written by
                // AddDataToCostSplitHours.
                string time = timeOut.ToString("HH:mm");



                var sqlUpdate = new StringBuilder();
                sqlUpdate.Append("update [CostSplitHours] set " +
                    " ToTime=N'" + time + "'," +
                    "MinutesCount=" + minutesDifference + "," +
                    "RecordLastChangeBy='GPS'" + ",RecordChangeDate=GETDATE() " +
                    $"where FingerAreaLogId= {fingerLog.FingerAreaLogId}");
               

                DapperDataLayer.Execute(ConnectionManager.PayrollConnectionString, sqlUpdate.ToString());
            }

            catch (Exception) { }

        }

        /// <summary>
        /// Returns right away; the payroll rebuild runs on a background thread, and the caller has
        /// no way to wait for it or see its result.
        /// </summary>
        public void SyncTimeCheckInOutToPayroll()
        {
           // The connection strings and the period day are read on the calling thread, so the
           // thread itself never touches _context, which may be disposed after this method
           // returns.
           var branchConnectionString = ConnectionManager.BranchConnectionString;
                var payRollConnectionString = ConnectionManager.PayrollConnectionString;

            int oldPeriodDay = Convert.ToInt32(_context.GetSqlQueryScalar(
      string.Format("SELECT ConfigValue FROM ConfigParameter WHERE ConfigKey='{0}'", "WFStartPeriodTransaction")));
                    

            // Create and start a background thread
            Thread backgroundThread = new Thread(() =>
            {
                var sqlGet = new StringBuilder();
                // Only closed, unsynced pairs are rebuilt; open pairs wait until a check-out
                // exists.
                sqlGet.Append("SELECT * FROM FingerAreaLogs where IsSynced=0 and LoginId is not null and LogoutId is not null");

                var listResult = DapperDataLayer.Query<FingerAreaLogsModel>(branchConnectionString, sqlGet.ToString(), null).ToList();
                foreach (var fingerLog in listResult)
                {
                    // Each pair has its own try block, so a failure on one pair is written to the
                    // console and the loop moves on to the next.
                    try
                    {

                        var inPunchIn = DapperDataLayer.Query<FingerAreaCheckPointLogModel>(branchConnectionString, string.Format("Select * from [FingerAreaCheckPointLogs] where  FingerAreaCheckPointLogCode = (select LoginId from FingerAreaLogs where FingerAreaLogId={0})", fingerLog.FingerAreaLogId), null).FirstOrDefault();
                        var inPunchOut = DapperDataLayer.Query<FingerAreaCheckPointLogModel>(branchConnectionString, string.Format("Select * from [FingerAreaCheckPointLogs] where  FingerAreaCheckPointLogCode = (select LogoutId from FingerAreaLogs where FingerAreaLogId={0})", fingerLog.FingerAreaLogId), null).FirstOrDefault();
                        // A pair whose check-in or check-out row is gone is skipped and keeps
                        // IsSynced 0.
                        if (inPunchIn == null || inPunchOut == null)
                            continue;

                        var shortName = DapperDataLayer.Query<string>(branchConnectionString, string.Format("SELECT LEFT(ShortName, 5) AS ShortName FROM FingerArea WHERE FingerAreaCode={0}", inPunchIn.FingerAreaCode), null).FirstOrDefault();

                        // The in punch is written with InOut 0 and the out punch with 1, both
                        // using the check-in area's short name.
                        AddOrEditTimePureData(inPunchIn, shortName, 0, branchConnectionString, payRollConnectionString);
                        AddOrEditTimePureData(inPunchOut, shortName, 1, branchConnectionString, payRollConnectionString);



                        // Same cost-center rule as AddDataToCostSplitHours: the project's unless
                        // it is main office or empty, otherwise the employee's.
                        var costCenter = DapperDataLayer.Query<string>(branchConnectionString, string.Format("Select [CostCenterCode] from [FingerAreaProjects] where IsMainOffice=0 and  [FingerAreaProjectsCode] ={0}", fingerLog.FingerAreaProjectsCode), null).FirstOrDefault();
                        if (string.IsNullOrEmpty(costCenter))
                        {
                            costCenter = DapperDataLayer.Query<string>(branchConnectionString, string.Format("Select [CostCenter] from Employees where [EmployeeCode] ={0}", inPunchIn.EmployeeCode), null).FirstOrDefault();
                        }

                        int PYear = inPunchIn.CheckDateTime.Year;
                        int Period = inPunchIn.CheckDateTime.Month;

                        // Same period cut-off as AddDataToCostSplitHours, read once before the
                        // loop and applied to every pair.
                        if (inPunchIn.CheckDateTime.Day > oldPeriodDay)
                        {
                            PYear = inPunchIn.CheckDateTime.AddMonths(1).Year;
                            Period = inPunchIn.CheckDateTime.AddMonths(1).Month;
                        }

                        string date = inPunchIn.CheckDateTime.ToString("yyyy-MM-dd");
                        string fromTime = inPunchIn.CheckDateTime.ToString("HH:mm");


                        DateTime d1 = inPunchIn.CheckDateTime;
                        DateTime d2 = inPunchOut.CheckDateTime;


                         // Seconds are trimmed as in UpdateCostSplitHours, so both paths give the
                         // same MinutesCount for the same pair.
                         DateTime d1Trimmed = new DateTime(d1.Year, d1.Month, d1.Day, d1.Hour, d1.Minute, 0);
                        DateTime d2Trimmed = new DateTime(d2.Year, d2.Month, d2.Day, d2.Hour, d2.Minute, 0);
                        TimeSpan span = d2Trimmed - d1Trimmed;
                        double minutesDifference = span.TotalMinutes;

                        string toTime = d2.ToString("HH:mm");


                        // if exist then delete before insert

                        var deleteQ = string.Format("delete CostSplitHours  WHERE FingerAreaLogId={0}", fingerLog.FingerAreaLogId);
                        // Deleting first makes the rebuild repeatable: running the sync again
                        // replaces the pair's cost-split row instead of adding a second one.
                        DapperDataLayer.Execute(payRollConnectionString, deleteQ);

                        var sqlInsert = new StringBuilder();


                        sqlInsert.Append("INSERT [dbo].[CostSplitHours] ([EmployeeCode], [CostCenter], [MyDate], [FromTime],[RecordAddBy],[RecordAddDate],[MDT],[FingerAreaLogId],[PYear],[Period],[ToTime],[MinutesCount])");
                        // Unlike AddDataToCostSplitHours, this insert writes the whole row, with
                        // ToTime and MinutesCount included.
                        sqlInsert.Append($" VALUES ({inPunchIn.EmployeeCode},@CostCenter, CAST(N'{date}' AS date),N'{fromTime}',N'GPS',GETDATE(),GETDATE(),{fingerLog.FingerAreaLogId},{PYear},{Period},N'{toTime}',N'{minutesDifference}')");
                       
                        var insertedRows = DapperDataLayer.Execute(payRollConnectionString, sqlInsert.ToString(), new Dictionary<string, object>
                        {
                            { "CostCenter", costCenter ?? string.Empty }
                        });

                        // The pair is marked as synced only when exactly one row was inserted;
                        // otherwise IsSynced stays 0 and the next run tries the pair again.
                        if (insertedRows == 1)
                        {
                            var updateLogSql = new StringBuilder();
                            updateLogSql.Append($"Update FingerAreaLogs set IsSynced=1 where FingerAreaLogId={fingerLog.FingerAreaLogId}");
                            DapperDataLayer.Execute(branchConnectionString, updateLogSql.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catch and log any exceptions that might occur during the background operation
                        Console.WriteLine($"Error occurred: {ex.Message}");
                    }



                }
                return;
            });

            // A background thread does not keep the process alive, so a sync still running at
            // shutdown is stopped partway.
            backgroundThread.IsBackground = true;  // Set the thread as a background thread

            // Start the background thread
            backgroundThread.Start();

        }


        /// <summary>
        /// Makes sure one payroll punch exists for a check-point row and that the row links to it.
        /// It first adopts an existing payroll punch with the same employee, date and time to the
        /// second, then updates the linked punch or inserts a new one and stores its id on the row.
        /// </summary>
        private void AddOrEditTimePureData(FingerAreaCheckPointLogModel login, string shortName, int inOut, string branchConnectionString, string payRollConnectionString)
        {
            var machineNum = shortName ?? "0";


            // SerialAuto is read as a nullable double and cast to int below; when no punch
            // matches, the result is null.
            var serialAuto = DapperDataLayer.Query<double?>(payRollConnectionString
                                                            , "SELECT SerialAuto FROM TimeCheckInOutPureData WHERE EmployeeCode  = @EmployeeCode AND MyDate = @MyDate AND MyTime = @MyTime"
                                                    , new Dictionary<string, object>
                                                    {
                                                    {"EmployeeCode",login.EmployeeCode},
                                                    {"MyDate",login.CheckDateTime.Date},
                                                    {"MyTime",login.CheckDateTime.ToString("HH:mm:ss")},
                                                    }).FirstOrDefault();

            // A matching payroll punch takes priority over whatever id the row already held, and
            // the row is relinked to it, so two rows with the same second share one punch.
            if (serialAuto.HasValue)
            {
                login.TimeCheckInOutPureDataId = (int)serialAuto.Value;

                var sqlUpdate = new StringBuilder();
                sqlUpdate.Append($"Update FingerAreaCheckPointLogs set TimeCheckInOutPureDataId={login.TimeCheckInOutPureDataId} where FingerAreaCheckPointLogCode={login.FingerAreaCheckPointLogCode}");
                DapperDataLayer.Execute(branchConnectionString, sqlUpdate.ToString());
            }

            // When a link exists the punch is overwritten with the row's current values, which
            // also corrects InOut and the machine number.
            if (login.TimeCheckInOutPureDataId.HasValue)
            {
                var timePureDataSqlEx = @"UPDATE TimeCheckInOutPureData
      SET EmployeeCode = @EmployeeCode,
          MyDate = @MyDate,
          CHECKTIMEText = @CHECKTIMEText,
          MyTime = @MyTime,
          MachineNumber = @MachineNumber,
          InOut = @InOut,
          AddBy = @AddBy,
          MDT = @MDT
      WHERE SerialAuto = @SerialAuto;";



                DapperDataLayer.Execute(payRollConnectionString,
                    timePureDataSqlEx,
                    new Dictionary<string, object>
                    {
                    { "EmployeeCode", login.EmployeeCode },
                    { "MyDate", login.CheckDateTime.Date },
                    { "CHECKTIMEText", login.CheckDateTime.ToString("yyyy/MM/dd HH:mm:ss") },
                    { "MyTime", login.CheckDateTime.ToString("HH:mm:ss") },
                    { "MachineNumber",machineNum },
                    { "InOut", inOut.ToString() },
                    { "AddBy", "GPS" },
                    { "MDT", DateTime.Now },
                    { "SerialAuto", login.TimeCheckInOutPureDataId}
                   }


                );
            }
            else
            {
                // Only rows with no link and no matching punch reach this insert.
                var timePureDataSql = @"INSERT INTO TimeCheckInOutPureData
                      (EmployeeCode, MyDate, CHECKTIMEText, MyTime, MachineNumber, InOut, AddBy, MDT)
                       VALUES
                      (@EmployeeCode, @MyDate, @CHECKTIMEText, @MyTime, @MachineNumber, @InOut, @AddBy, @MDT);
                      SELECT SCOPE_IDENTITY() as INT;";

                var newserialAuto = DapperDataLayer.Query<int>(payRollConnectionString,
                    timePureDataSql,
                    new Dictionary<string, object>
                    {
                    { "EmployeeCode", login.EmployeeCode },
                    { "MyDate", login.CheckDateTime.Date },
                    { "CHECKTIMEText", login.CheckDateTime.ToString("yyyy/MM/dd HH:mm:ss") },
                    { "MyTime", login.CheckDateTime.ToString("HH:mm:ss") },
                    { "MachineNumber", shortName ?? "0" },
                    { "InOut", inOut },
                    { "AddBy", "GPS" },
                    { "MDT", DateTime.Now }
                }).FirstOrDefault();



                // Inside the sync this exception is caught by the per-pair handler, so the pair
                // stays unsynced.
                if (newserialAuto <= 0)
                    throw new Exception("Failed to insert TimeCheckInOutPureData record.");


                // Linking the new punch means the next sync updates it instead of inserting
                // another.
                var sqlUpdate = string.Format("UPDATE FingerAreaCheckPointLogs set TimeCheckInOutPureDataId= {0}  WHERE FingerAreaCheckPointLogCode= {1} ", newserialAuto, login.FingerAreaCheckPointLogCode);

                DapperDataLayer.Execute(branchConnectionString, sqlUpdate);
            }

        }
        #endregion
    }
}
