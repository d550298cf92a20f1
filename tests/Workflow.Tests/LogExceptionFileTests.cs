/*
 * Exercises the log-exception-file application service through the dependency injection container
 * rather than over HTTP. Each test writes its rows through the Save helper. Save stores a record
 * and then recovers its generated code by a quick search on the file name, so every file name must
 * be unique in the shared database. The tests cover adding versus editing, the detail lookup with
 * resolved names, delete, paging with search, and names that depend on the UI culture.
 */
using BLL.Workflow._IAppServices.General;
using DALTATO.Exceptions;
using Models.Workflow.General;
using SharedKernel.Global.Dto;
using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace Workflow.Tests
{
    [Collection("api")]
    public class LogExceptionFileTests
    {
        private readonly WorkflowApi _api;
        public LogExceptionFileTests(WorkflowApi api)
        {
            _api = api;
            // This runs for every test because xUnit builds a new instance of the class per test,
            // while the WorkflowApi fixture and its database are shared by the whole collection.
            HelpdeskRequestTests.Seed(api);
        }

        /// <summary>
        /// The service is resolved again on every access, so each call gets its own scope from Get.
        /// </summary>
        private ILogExceptionFileAppService Service => _api.Get<ILogExceptionFileAppService>();

        /// <summary>
        /// No LogExceptionFilesCode is set, so Service.Save adds a row. The code is then found by a
        /// quick search on the file name. Single throws if the name matches no row or more than
        /// one, for example when two tests reuse a file name.
        /// </summary>
        private int Save(string fileName, byte syncStatus = 0)
        {
            Service.Save(new LogExceptionFileDto { FileName = fileName, EntityCode = 4711, AppModuleCode = 1, RequestTypeCode = 30, SystemMenuCode = 1255,
                SourceFile = "in/" + fileName, DestinationFile = "out/" + fileName, ErrorMessage = "Access denied", SyncStatus = syncStatus, CreationDate = DateTime.Now });
            return Service.GetAll(new QuickSearchDto { IsQuickSearch = true, SrchQuickSearch = fileName }).Items.Single().LogExceptionFilesCode;
        }

        [Fact]
        public void Save_adds_without_a_code_and_edits_with_one()
        {
            // The DTO fetched here carries its code, so passing it back to Save edits the row
            // instead of adding one.
            var saved = Service.GetById(Save("save-1.pdf"));
            saved.SyncStatus = 1;
            Service.Save(saved);
            Assert.Equal(1, Service.GetById(saved.LogExceptionFilesCode.Value).SyncStatus);
        }

        [Fact]
        public void The_detail_names_module_menu_request_type_and_status()
        {
            // Every name is resolved from the codes Save stores, with sync status 5 passed in
            // here.
            var detail = Service.GetDetailById(Save("detail-1.pdf", 5));
            Assert.Equal(new[] { "Human Resources", "Helpdesk", "Helpdesk request", "Failed" },
                new[] { detail.SystemModuleName, detail.SystemMenuName, detail.RequestTypeName, detail.SyncStatusName });
            // An unknown id gives null from GetDetailById instead of an exception, unlike Delete
            // below.
            Assert.Null(Service.GetDetailById(987654));
        }

        [Fact]
        public void Delete_removes_and_refuses_an_unknown_id()
        {
            int code = Save("delete-1.pdf");
            Service.Delete(code);
            Assert.Null(Service.GetById(code));
            // The row is already gone, so the second delete of the same code must throw
            // CustomException with exactly this message.
            Assert.Equal("No data was found.", Assert.Throws<CustomException>(() => Service.Delete(code)).Message);
        }

        [Fact]
        public void GetAll_pages_and_searches_only_when_asked()
        {
            Save("page-a.pdf");
            Save("page-b.pdf");
            Save("page-c.pdf");
            Save("other-1.pdf");
            // Three rows match "page-". With a page size of 2, page 2 holds only the third.
            // TotalCount counts all three matches, not just the rows on the page.
            var page = Service.GetAll(new QuickSearchDto { IsQuickSearch = true, SrchQuickSearch = "page-", PagingRequest = new PagingRequest { Page = 2, PageSize = 2 } });
            Assert.Equal(3, page.TotalCount);
            Assert.Single(page.Items);
            // With IsQuickSearch false the search text is ignored. The count therefore covers
            // other-1 and the rows from other tests as well, which is why the check is "> 3" and
            // not an exact number.
            var all = Service.GetAll(new QuickSearchDto { IsQuickSearch = false, SrchQuickSearch = "page-" });
            Assert.True(all.TotalCount > 3);
            // Save's default sync status of 0 is shown as "New".
            Assert.Equal("New", page.Items[0].SyncStatusName);
        }

        [Fact]
        public void Arabic_requests_get_arabic_names()
        {
            Save("arabic-1.pdf");
            var previous = CultureInfo.CurrentUICulture;
            // The service is called synchronously on this thread, so it sees the changed UI
            // culture. The finally block restores the culture so that a failed assert does not
            // leave Arabic in place for the tests that run after it.
            CultureInfo.CurrentUICulture = new CultureInfo("ar");
            try
            {
                var item = Service.GetAll(new QuickSearchDto { IsQuickSearch = true, SrchQuickSearch = "arabic-1" }).Items.Single();
                Assert.True(item.IsRTL);
                Assert.Equal(new[] { "الموارد البشرية", "الدعم الفني", "طلب دعم" }, new[] { item.SystemModuleName, item.SystemMenuName, item.RequestTypeName });
            }
            finally
            {
                CultureInfo.CurrentUICulture = previous;
            }
        }
    }
}
