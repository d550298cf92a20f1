/*
 * Integration tests for the finger-area project app service, run against the shared WorkflowApi.
 * They cover single saves, lookups by area, cost center and code, bulk adds from xlsx project and
 * unit files, removal, and refusals that must leave the data untouched. Each test uses project
 * codes of its own so tests that share the database don't collide.
 */
using BLL.Workflow._IAppServices.General;
using DAL.Workflow.Models;
using DALTATO.Exceptions;
using Models.Workflow;
using Models.Workflow.General;
using OfficeOpenXml;
using System;
using System.Linq;
using Xunit;

namespace Workflow.Tests
{
    /// <summary>
    /// Tests in the api collection share one WorkflowApi instance and run one after another.
    /// </summary>
    [Collection("api")]
    public class FingerAreaProjectTests
    {
        private readonly WorkflowApi _api;
        public FingerAreaProjectTests(WorkflowApi api)
        {
            _api = api;
            // xUnit builds the class once per test, so INSERT OR IGNORE keeps the repeated seeding
            // from failing on keys that already exist.
            _api.Scalar("INSERT OR IGNORE INTO CostCenter (CostCenter, Name) VALUES ('CC-1', 'One'), ('CC-2', 'Two'), ('CC-3', 'Three'), ('CC-4', 'Four')");
        }

        private IFingerAreaProjectAppService Service => _api.Get<IFingerAreaProjectAppService>();

        private FingerAreaProjectFAPDto Add(string projectCode, string costCenter = null, int? area = null)
        {
            var model = new FingerAreaProjectFAPDto { Name = "Name " + projectCode, ArabicName = "اسم", ProjectCode = projectCode, CostCenterCode = costCenter,
                FingerAreaCode = area, IsActive = true, Audit = new CreateModifyDto { CreatedBy = 1, CreationDate = DateTime.Now } };
            // Save fills FingerAreaProjectsCode on the model passed in, and callers then use that
            // value as the new key.
            Service.Save(model);
            return model;
        }

        /// <summary>
        /// An xlsx whose first row is a header.
        /// </summary>
        private static byte[] Sheet(params string[][] rows)
        {
            // EPPlus refuses to build a package until a license context is set.
            ExcelPackage.LicenseContext = LicenseContext.Commercial;
            using var package = new ExcelPackage();
            var sheet = package.Workbook.Worksheets.Add("Data");
            sheet.Cells[1, 1].Value = "Header";
            // Data row r goes to sheet row r + 2, below the header, and column c goes to column c
            // + 1, since cells are 1-based.
            for (int r = 0; r < rows.Length; r++)
                for (int c = 0; c < rows[r].Length; c++)
                    sheet.Cells[r + 2, c + 1].Value = rows[r][c];
            return package.GetAsByteArray();
        }

        [Fact]
        public void Save_adds_with_the_new_key_and_edits_the_given_id()
        {
            var model = Add("S-1");
            Assert.True(model.FingerAreaProjectsCode > 0);
            model.Name = "Renamed";
            Service.Save(model, model.FingerAreaProjectsCode);
            Assert.Equal("Renamed", Service.GetById(model.FingerAreaProjectsCode).Name);
        }

        [Fact]
        public void GetAll_by_area_shows_name_and_code_and_zero_gives_every_area()
        {
            Add("A-7", area: 7);
            var south = Add("A-8", area: 8);
            var inArea = Service.GetAll(7);
            // Area 7 lists only A-7, and its Name shows as the name, a hyphen and the project
            // code, so Name A-7 becomes Name A-7-A-7.
            Assert.Equal(new[] { "Name A-7-A-7" }, inArea.Select(x => x.Name));
            Assert.Contains(Service.GetAll(0), x => x.FingerAreaProjectsCode == south.FingerAreaProjectsCode);
        }

        [Fact]
        public void GetAll_and_the_search_list_projects()
        {
            var model = Add("Q-1", "CC-3");
            Assert.Contains(Service.GetAll(), x => x.ProjectCode == "Q-1" && x.CostCenterCode == "CC-3");
            Assert.Equal(new[] { model.FingerAreaProjectsCode }, Service.GetAllSearch(new FingerAreaProjectsSerchModel { CostCenterCode = "CC-3" }).Select(x => x.FingerAreaProjectsCode));
        }

        [Fact]
        public void Uploads_add_every_row_of_the_projects_file_and_the_units_file()
        {
            // Project rows hold the Arabic name, name, cost center and project code; unit rows
            // hold the project code, unit code and unit number. Each upload returns the number of
            // rows it added.
            Assert.Equal(2, Service.UploadProjectFile(Sheet(new[] { "أ", "Up One", "CC-1", "U-1" }, new[] { "ب", "Up Two", "CC-2", "U-2" }), 3, DateTime.Now));
            Assert.Equal(1, Service.UploadProjectUnitFile(Sheet(new[] { "U-1", "B", "12" }), 3, DateTime.Now));
            int projectCode = Service.GetAll().Single(x => x.ProjectCode == "U-1").FingerAreaProjectsCode;
            // A unit is matched on project, unit code and number together, so 12 exists and 13
            // does not.
            Assert.True(Service.IsFingerAreaUnitsCodeExist(new FingerAreaUnitModel { FingerAreaProjectCode = projectCode, UnitCode = "B", UnitNumber = "12" }));
            Assert.False(Service.IsFingerAreaUnitsCodeExist(new FingerAreaUnitModel { FingerAreaProjectCode = projectCode, UnitCode = "B", UnitNumber = "13" }));
        }

        [Fact]
        public void Remove_deletes_the_project()
        {
            var model = Add("R-1");
            Service.Remove(model.FingerAreaProjectsCode);
            Assert.Null(Service.GetById(model.FingerAreaProjectsCode));
        }

        [Fact]
        public void Refusals_write_nothing()
        {
            var taken = Add("D-1", "CC-4");
            int count = Service.GetAll().Count;
            Assert.Equal("The project code already exists.", Assert.Throws<CustomException>(() => Add("D-1")).Message);
            Assert.Equal("The cost center is used by another project.", Assert.Throws<CustomException>(() => Add("D-2", "CC-4")).Message);
            // The good first row must not survive the bad second one, because an unknown cost
            // center refuses the whole file.
            var badProjects = Sheet(new[] { "ج", "Good", "CC-1", "D-3" }, new[] { "د", "Bad", "CC-9", "D-4" });
            Assert.Equal("The cost center CC-9 does not exist.", Assert.Throws<CustomException>(() => Service.UploadProjectFile(badProjects, 3, DateTime.Now)).Message);
            // In the same way the D-1 unit must not be kept when D-9 is unknown, which the last
            // assertion checks.
            var badUnits = Sheet(new[] { "D-1", "A", "1" }, new[] { "D-9", "A", "2" });
            Assert.Equal("No project has the code D-9.", Assert.Throws<CustomException>(() => Service.UploadProjectUnitFile(badUnits, 3, DateTime.Now)).Message);
            Assert.Throws<CustomException>(() => Service.Remove(987654));
            // None of the refusals above changed the project count.
            Assert.Equal(count, Service.GetAll().Count);
            Assert.False(Service.IsFingerAreaUnitsCodeExist(new FingerAreaUnitModel { FingerAreaProjectCode = taken.FingerAreaProjectsCode, UnitCode = "A", UnitNumber = "1" }));
        }
    }
}
