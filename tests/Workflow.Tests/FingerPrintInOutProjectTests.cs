/*
 * Integration tests for the project check-in/out repository. A check-in writes a log with its
 * tasks and units, a payroll punch and a cost-split row, and a check-out closes the pair and
 * counts its minutes. Edits move or recompute a pair, negative codes refuse clashing punches, and
 * removal and the payroll sync act on both databases. Each test works on a day of its own so
 * punches from other tests sharing the database don't clash.
 */
using DAL.Workflow.IRepositories.General;
using DAL.Workflow.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Workflow.Tests
{
    [Collection("api")]
    public class FingerPrintInOutProjectTests
    {
        /// <summary>
        /// Two seeded projects with their own cost centers, CC-B and CC-T, and the seeded area,
        /// which has one GPS point.
        /// </summary>
        private const int Bridge = 9001, Tower = 9002, Area = 10;
        private readonly WorkflowApi _api;
        public FingerPrintInOutProjectTests(WorkflowApi api)
        {
            _api = api;
            _api.Scalar("INSERT OR IGNORE INTO Employees (EmployeeCode, Name, Arabic_Name, DivisionCode, CostCenter) VALUES (601, 'Sami', 'سامي', 3, 'CC-E'), (602, 'Lina', 'لينا', 4, 'CC-E');" +
                "INSERT OR IGNORE INTO FingerAreaProjects (FingerAreaProjectsCode, Name, ArabicName, ProjectCode, CostCenterCode, IsMainOffice, IsActive) VALUES (9001, 'Bridge', 'جسر', 'PB', 'CC-B', 0, 1), (9002, 'Tower', 'برج', 'PT', 'CC-T', 0, 1);" +
                "INSERT OR IGNORE INTO FingerArea (FingerAreaCode, Name, Arabic_Name, ShortName) VALUES (10, 'Site', 'موقع', 'SITE-ALPHA');" +
                "INSERT OR IGNORE INTO FingerAreaPoint (FingerAreaPointCode, FingerAreaCode, Latitude, Longitude) VALUES (1, 10, 24.7, 46.6)");
        }

        private IFingerPrintInOutProjectRepo Repo => _api.Get<IFingerPrintInOutProjectRepo>();

        /// <summary>
        /// Returns the new check-in's code, or a negative code when the punch is refused; every
        /// check-in made here carries tasks 1 and 2 and unit 3.
        /// </summary>
        private int In(int employee, string time, int project = Bridge, int area = Area)
        {
            return Repo.SaveFingerPrintInProject(1, new FingerPrintInProjectModel { EmployeeCode = employee, CheckDateTime = DateTime.Parse(time),
                FingerAreaCode = area, FingerAreaProjectsCode = project, PositionTasksCodeLst = new List<int> { 1, 2 }, FingerAreaUnitsCodeLst = new List<int> { 3 } });
        }

        private int Out(int logIn, string time)
        {
            return Repo.SaveFingerPrintOutProject(1, new FingerPrintOutProjectModel { LogInId = logIn, CheckDateTimeOut = DateTime.Parse(time) });
        }

        /// <summary>
        /// The true flag sends the query to the payroll tables, and the result is turned into text
        /// so that counts and joined fields compare as strings.
        /// </summary>
        private string Payroll(string sql) => Convert.ToString(_api.Scalar(sql, true));

        [Fact]
        public void A_check_in_writes_its_log_tasks_units_payroll_punch_and_cost_split()
        {
            int code = In(601, "2026-03-10 08:00:40");
            var model = Repo.GetById(code);
            // An open check-in stores a check-out time equal to its check-in time.
            Assert.Equal((Bridge, "1,2|3", model.CheckDateTime), (model.FingerAreaProjectsCode, string.Join(",", model.PositionTasksCodeLst) + "|" + string.Join(",", model.FingerAreaUnitsCodeLst), model.CheckDateTimeOut));
            // The punch's machine number is the area's short name cut to five characters, so
            // SITE-ALPHA gives SITE-, and InOut 0 marks a check-in.
            Assert.Equal("SITE-|0", Payroll("SELECT MachineNumber || '|' || InOut FROM TimeCheckInOutPureData WHERE EmployeeCode = 601 AND MyTime = '08:00:40'"));
            // The cost split starts at the check-in minute with the seconds dropped, so 08:00:40
            // gives 08:00; it is booked under the project's cost center and the check-in's payroll
            // year and period, here period 3.
            Assert.Equal("CC-B|08:00|2026|3", Payroll($"SELECT CostCenter || '|' || FromTime || '|' || PYear || '|' || Period FROM CostSplitHours WHERE FingerAreaLogId = {model.FingerAreaLogId}"));
        }

        [Fact]
        public void A_check_out_closes_the_pair_and_counts_whole_minutes()
        {
            int code = In(601, "2026-03-11 08:00:59");
            Assert.True(Out(code, "2026-03-11 08:30:10") > 0);
            var model = Repo.GetById(code);
            Assert.Equal(DateTime.Parse("2026-03-11 08:30:10"), model.CheckDateTimeOut);
            // Minutes are counted between whole minutes: 08:00:59 to 08:30:10 becomes 08:00 to
            // 08:30, which gives 30 rather than 29.
            Assert.Equal("08:30|30", Payroll($"SELECT ToTime || '|' || MinutesCount FROM CostSplitHours WHERE FingerAreaLogId = {model.FingerAreaLogId}"));
            Assert.Equal("1", Payroll("SELECT InOut FROM TimeCheckInOutPureData WHERE EmployeeCode = 601 AND MyTime = '08:30:10'"));
        }

        [Fact]
        public void Editing_a_check_in_moves_it_to_the_other_project()
        {
            int code = In(601, "2026-03-12 09:00:00");
            // Passing an existing FingerAreaCheckPointLogCode edits that check-in and returns the
            // same code.
            Assert.Equal(code, Repo.SaveFingerPrintInProject(1, new FingerPrintInProjectModel { FingerAreaCheckPointLogCode = code, EmployeeCode = 601,
                CheckDateTime = DateTime.Parse("2026-03-12 09:15:00"), FingerAreaCode = Area, FingerAreaProjectsCode = Tower }));
            var model = Repo.GetById(code);
            // The edit sends no task list, and afterwards the check-in has no tasks left.
            Assert.Equal((Tower, 0, DateTime.Parse("2026-03-12 09:15:00")), (model.FingerAreaProjectsCode, model.PositionTasksCodeLst.Count, model.CheckDateTime));
            Assert.Equal("CC-T|09:15", Payroll($"SELECT CostCenter || '|' || FromTime FROM CostSplitHours WHERE FingerAreaLogId = {model.FingerAreaLogId}"));
            int closed = In(601, "2026-03-13 08:00:00");
            Out(closed, "2026-03-13 09:00:00");
            // Editing a closed pair recomputes its split: moving the 08:00 check-in to 08:20 with
            // the 09:00 check-out leaves 40 minutes.
            Repo.SaveFingerPrintInProject(1, new FingerPrintInProjectModel { FingerAreaCheckPointLogCode = closed, EmployeeCode = 601,
                CheckDateTime = DateTime.Parse("2026-03-13 08:20:00"), FingerAreaCode = Area, FingerAreaProjectsCode = Bridge });
            Assert.Equal("08:20|09:00|40", Payroll($"SELECT FromTime || '|' || ToTime || '|' || MinutesCount FROM CostSplitHours WHERE FingerAreaLogId = {Repo.GetById(closed).FingerAreaLogId}"));
        }

        [Fact]
        public void The_validation_codes_refuse_clashing_punches()
        {
            // The steps below expect these refusal codes. A second check-in 40 seconds after an
            // open one gets -2. A later check-in to the same open project gets -1, and so does a
            // check-out before its check-in. A check-in inside a closed pair gets -3. A check-out
            // gets -2 once other punches lie between it and its check-in.
            int open = In(602, "2026-04-01 08:00:10");
            Assert.Equal(-2, In(602, "2026-04-01 08:00:50"));
            Assert.Equal(-1, In(602, "2026-04-01 10:00:00"));
            Assert.Equal(-1, Out(open, "2026-04-01 07:00:00"));
            Out(open, "2026-04-01 12:00:00");
            Assert.Equal(-3, In(602, "2026-04-01 11:00:00"));
            int late = In(602, "2026-04-01 13:00:00", Tower);
            Assert.True(late > 0);
            int before = In(602, "2026-04-02 08:00:00");
            // Written through AddFingerPrintInProject to put a Tower check-in between the 08:00
            // check-in and its check-out below.
            Repo.AddFingerPrintInProject(1, new FingerPrintInProjectModel { EmployeeCode = 602, CheckDateTime = DateTime.Parse("2026-04-02 09:00:00"), FingerAreaCode = Area, FingerAreaProjectsCode = Tower });
            Out(In(602, "2026-04-03 08:00:00"), "2026-04-03 09:00:00");
            Assert.Equal(-2, Out(before, "2026-04-02 10:00:00"));
            Assert.Equal(-2, Out(late, "2026-04-03 10:00:00"));
        }

        [Fact]
        public void An_unknown_area_is_refused_before_anything_is_written()
        {
            string count = Payroll("SELECT COUNT(*) FROM TimeCheckInOutPureData");
            // Area 99 has no row, and only the exact type Exception is expected; the counts show
            // that neither database gained a row.
            Assert.Throws<Exception>(() => In(601, "2026-05-01 08:00:00", area: 99));
            Assert.Equal(0L, _api.Scalar("SELECT COUNT(*) FROM FingerAreaCheckPointLogs WHERE EmployeeCode = 601 AND CheckDateTime LIKE '2026-05-01%'"));
            Assert.Equal(count, Payroll("SELECT COUNT(*) FROM TimeCheckInOutPureData"));
        }

        [Fact]
        public void The_list_filters_and_pages_with_the_total_on_the_first_row()
        {
            Out(In(601, "2026-06-01 08:00:00"), "2026-06-01 09:00:00");
            In(601, "2026-06-02 08:00:00");
            In(602, "2026-06-02 08:00:00");
            // Employee 601 is in division 3, so 602 drops out; both of 601's rows are expected
            // even though their times lie outside the hours given in the bounds.
            var search = new RequestSearchModel { SrchDivision = "3", SrchFromDate = DateTime.Parse("2026-06-01 17:00"), SrchToDate = DateTime.Parse("2026-06-02 07:00") };
            search.PagingRequest.PageSize = 1;
            var page = Repo.GetFingerPrintInOutProject(search);
            // With a page size of 1, the first row carries the total of 2 and holds the earlier,
            // closed pair with its check-out time.
            Assert.Equal((2, "Sami", "Bridge", (DateTime?)DateTime.Parse("2026-06-01 09:00")), (page[0].TotalCount, page[0].EmployeeNameEn, page[0].ProjectNameEn, page[0].CheckDateOutTime));
            search.PagingRequest.Page = 2;
            Assert.Equal(DateTime.Parse("2026-06-02 08:00"), Repo.GetFingerPrintInOutProject(search).Single().CheckDateTime);
        }

        [Fact]
        public void Remove_deletes_the_pair_from_both_databases()
        {
            int code = In(602, "2026-07-01 08:00:00");
            Out(code, "2026-07-01 09:00:00");
            int logId = Repo.GetById(code).FingerAreaLogId;
            Assert.True(Repo.Remove(code) > 0);
            // The log and its units must be gone from the workflow database, and the cost split
            // and that day's punches from the payroll one.
            Assert.Equal(0L, _api.Scalar($"SELECT (SELECT COUNT(*) FROM FingerAreaLogs WHERE FingerAreaLogId = {logId}) + (SELECT COUNT(*) FROM FingerAreaLogUnits WHERE FingerAreaLogId = {logId})"));
            Assert.Equal("0|0", Payroll($"SELECT (SELECT COUNT(*) FROM CostSplitHours WHERE FingerAreaLogId = {logId}) || '|' || (SELECT COUNT(*) FROM TimeCheckInOutPureData WHERE EmployeeCode = 602 AND MyDate LIKE '2026-07-01%')"));
        }

        [Fact]
        public void The_earlier_open_check_in_of_the_same_project_is_found()
        {
            In(601, "2026-08-01 08:00:00");
            int second = In(601, "2026-08-01 09:00:00", Tower);
            // The Tower check-in has no earlier open check-in in Tower, so the answer is null; the
            // 10:00 Bridge check-in gets the 08:00 Bridge check-in and skips the Tower one in
            // between.
            Assert.Null(Repo.GetDateTimeLogInSequentialInSameProject(1, new FingerPrintOutProjectModel { LogInId = second }));
            int third = Repo.AddFingerPrintInProject(1, new FingerPrintInProjectModel { EmployeeCode = 601, CheckDateTime = DateTime.Parse("2026-08-01 10:00:00"), FingerAreaCode = Area, FingerAreaProjectsCode = Bridge });
            Assert.Equal(DateTime.Parse("2026-08-01 08:00:00"), Repo.GetDateTimeLogInSequentialInSameProject(1, new FingerPrintOutProjectModel { LogInId = third }));
        }

        [Fact]
        public async Task The_payroll_sync_runs_by_name_and_places_punches_in_their_period()
        {
            int onDay = In(602, "2026-12-25 08:00:00");
            Out(onDay, "2026-12-25 16:00:00");
            int afterDay = In(601, "2026-12-26 22:00:00", Tower);
            Out(afterDay, "2026-12-27 06:00:00");
            var client = _api.CreateClient();
            // An unknown service name is refused with 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsJsonAsync("api/DALTATOServicesCall/DALTATOServicesExec", new { serviceName = "Nothing" })).StatusCode);
            var ran = await client.PostAsJsonAsync("api/DALTATOServicesCall/DALTATOServicesExec", new { serviceName = "SyncTimeCheckInOutToPayroll" });
            Assert.Equal(HttpStatusCode.OK, ran.StatusCode);
            int logId = Repo.GetById(afterDay).FingerAreaLogId;
            // The sync answers 200 before the logs are marked, so the test polls up to 100 times
            // at 100 ms, about 10 seconds in all, until the log is marked synced.
            for (int i = 0; i < 100 && Convert.ToInt64(_api.Scalar($"SELECT IsSynced FROM FingerAreaLogs WHERE FingerAreaLogId = {logId}")) == 0; i++)
                Thread.Sleep(100);
            Assert.Equal(0L, _api.Scalar("SELECT COUNT(*) FROM FingerAreaLogs WHERE IsSynced = 0 AND LogoutId IS NOT NULL"));
            // Both pairs last 480 minutes, the later one across midnight from 22:00 to 06:00. It
            // is booked to period 1 of the next payroll year while the pair a day earlier stays in
            // period 12, so a period boundary lies between those two days.
            Assert.Equal("2027|1|480", Payroll($"SELECT PYear || '|' || Period || '|' || MinutesCount FROM CostSplitHours WHERE FingerAreaLogId = {logId}"));
            Assert.Equal("2026|12|480", Payroll($"SELECT PYear || '|' || Period || '|' || MinutesCount FROM CostSplitHours WHERE FingerAreaLogId = {Repo.GetById(onDay).FingerAreaLogId}"));
        }
    }
}
