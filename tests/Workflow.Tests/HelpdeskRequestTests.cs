/*
 * HTTP tests for the helpdesk request API. Posting adds the request with its signer path, a mail
 * for the first signer and an audit line; edits, deletes, localized details, paged search and
 * lookups are tested too. Each action is also checked against the privilege codes it accepts.
 * Requests go through clients that act as user 5 with chosen privileges, and most tests post for
 * an employee code of their own so that searches by employee see only their own rows.
 */
using Models.Workflow;
using Models.Workflow.BasicData.Dto;
using Models.Workflow.Helpdesk;
using SharedKernel.Global.Dto;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Xunit;

namespace Workflow.Tests
{
    [Collection("api")]
    public class HelpdeskRequestTests
    {
        /// <summary>
        /// Privilege codes for the helpdesk actions, and 30, the request type of helpdesk requests,
        /// which Seed gives a signer path.
        /// </summary>
        public const int Add = 15679, Edit = 15680, Delete = 15681, View = 15682, SqAdd = 15683, HelpdeskType = 30;
        private readonly WorkflowApi _api;
        private readonly HttpClient _client;

        public HelpdeskRequestTests(WorkflowApi api)
        {
            _api = api;
            // Acts as user 5 with the add, edit, delete and view privileges, but not SqAdd.
            _client = api.Client(5, Add, Edit, Delete, View);
            Seed(api);
        }

        /// <summary>
        /// Helpdesk requests (type 30) are signed by user 21, then user 22.
        /// </summary>
        internal static void Seed(WorkflowApi api)
        {
            // INSERT OR IGNORE lets every test class instance reseed the fixed keys; users 21 and
            // 22 are linked to employees 702 and 703, and employee 701 serves the details test.
            api.Scalar("INSERT OR IGNORE INTO Employees (EmployeeCode, Name, Arabic_Name) VALUES (701, 'Omar', 'عمر'), (702, 'Huda', 'هدى'), (703, 'Majed', 'ماجد');" +
                "INSERT OR IGNORE INTO SecurityUsers (UserCode, UserName, EmployeeCode) VALUES (21, 'huda', 702), (22, 'majed', 703);" +
                "INSERT OR IGNORE INTO WF_SignaturePath (SignaturePathCode, RequestTypeCode, UserCode, SignatureOrder) VALUES (1, 30, 21, 1), (2, 30, 22, 2);" +
                "INSERT OR IGNORE INTO WF_HelpdeskType (HelpdeskTypeCode, Name, Arabic_Name) VALUES (1, 'Fault', 'عطل');" +
                "INSERT OR IGNORE INTO AppModules (AppModuleCode, Name, Arabic_Name) VALUES (1, 'Human Resources', 'الموارد البشرية');" +
                "INSERT OR IGNORE INTO SystemMenu (SystemMenuCode, Name, Arabic_Name) VALUES (1255, 'Helpdesk', 'الدعم الفني');" +
                "INSERT OR IGNORE INTO WF_RequestType (RequestTypeCode, RequestTypeName, RequestTypeNameEn, SystemMenuCode) VALUES (30, 'طلب دعم', 'Helpdesk request', 1255)");
        }

        /// <summary>
        /// Posts a helpdesk request for the employee and returns its code, the newest of theirs.
        /// </summary>
        internal static async Task<int> Post(HttpClient client, int employee, string title = "Printer jams")
        {
            // Only the fields a helpdesk request needs; the title is required, as the refusal test
            // shows.
            var request = new WfMasterRequestDto { RequestTypeCode = HelpdeskType, EmployeeCode = employee, Notes = "third floor",
                HelpdeskRequestNavigation = new HelpdeskRequestDto { Title = title, AppModuleCode = 1, HelpdeskTypeCode = 1, HelpdeskStatusCode = 1 } };
            (await client.PostAsJsonAsync("api/HelpdeskRequest", request)).EnsureSuccessStatusCode();
            // Relies on the search listing the employee's newest request first, which the paging
            // test also expects.
            var page = await (await client.PostAsJsonAsync("api/HelpdeskRequest/SearchHelpdeskRequest", new RequestSearchDto { SrchEmployeeCode = employee }))
                .Content.ReadFromJsonAsync<PagingResult<HelpdeskRequestDetailsDto>>();
            return page.Items.First().MasterRequestCode;
        }

        [Fact]
        public async Task Post_adds_the_request_with_its_signer_path_and_queues_a_mail_for_the_first_signer()
        {
            int id = await Post(_client, 710);
            var request = await _client.GetFromJsonAsync<WfMasterRequestDto>($"api/HelpdeskRequest/{id}");
            Assert.Equal(("Printer jams", 1, 5), (request.HelpdeskRequestNavigation.Title, request.RequestStatusCode, request.Audit.CreatedBy));
            // Signer 21, who is first in order, holds the turn while 22 waits.
            Assert.Equal(new[] { "21:1", "22:0" }, request.WfMasterRequestsSignatures.OrderBy(x => x.SignatureOrder).Select(x => $"{x.UserCode}:{x.Turn}"));
            // The notification is keyed by the request code, stored as text in RequestCodes.
            Assert.Equal(21L, _api.Scalar($"SELECT SendToUserCode FROM WF_EmailNotification WHERE RequestCodes = '{id}'"));
            // The audit line names the entity, the new key and the acting user 5.
            Assert.Contains(_api.Logs, line => line.StartsWith("Audit: WfMasterRequest Added key " + id + " by user 5"));
        }

        [Fact]
        public async Task Put_edits_the_helpdesk_data()
        {
            int id = await Post(_client, 711);
            // This read leaves the signatures out, and the PUT sends the request back without
            // them.
            var request = await _client.GetFromJsonAsync<WfMasterRequestDto>($"api/HelpdeskRequest/GetWithOutSigById/{id}");
            Assert.Null(request.WfMasterRequestsSignatures);
            request.HelpdeskRequestNavigation.CustomerComment = "Fixed, thanks";
            (await _client.PutAsJsonAsync($"api/HelpdeskRequest/{id}", request)).EnsureSuccessStatusCode();
            var helpdesk = await _client.GetFromJsonAsync<HelpdeskRequestDto>($"api/HelpdeskRequest/GetHelpdesk/{id}");
            Assert.Equal("Fixed, thanks", helpdesk.CustomerComment);
        }

        [Fact]
        public async Task Delete_removes_the_request_with_its_signatures()
        {
            int id = await Post(_client, 712);
            (await _client.DeleteAsync($"api/HelpdeskRequest/{id}")).EnsureSuccessStatusCode();
            // Reading a deleted id is answered with 400, not 404.
            Assert.Equal(HttpStatusCode.BadRequest, (await _client.GetAsync($"api/HelpdeskRequest/{id}")).StatusCode);
            Assert.Equal(0L, _api.Scalar($"SELECT COUNT(*) FROM WF_MasterRequestsSignature WHERE MasterRequestCode = {id}"));
        }

        [Fact]
        public async Task The_details_name_type_module_and_employee_in_the_request_language()
        {
            int id = await Post(_client, 701);
            var message = new HttpRequestMessage(HttpMethod.Get, $"api/HelpdeskRequest/GetDetails/{id}");
            // With ar, the localization set up at startup picks Arabic, so the names come from the
            // seeded Arabic_Name columns.
            message.Headers.AcceptLanguage.ParseAdd("ar");
            var details = await (await _client.SendAsync(message)).Content.ReadFromJsonAsync<HelpdeskRequestDetailsDto>();
            Assert.Equal(new[] { "عطل", "الموارد البشرية", "عمر" }, new[] { details.HelpdeskTypeName, details.AppModuleName, details.EmployeeName });
        }

        [Fact]
        public async Task The_search_pages_by_employee_and_status_and_the_types_are_lookups()
        {
            await Post(_client, 713, "First");
            await Post(_client, 713, "Second");
            // Two requests exist for employee 713 at status 1; page 1 with a size of 1 gives the
            // total 2 and the newer request, Second.
            var search = new RequestSearchDto { SrchEmployeeCode = 713, SrchStatusCode = 1, PagingRequest = new PagingRequest { Page = 1, PageSize = 1 } };
            var page = await (await _client.PostAsJsonAsync("api/HelpdeskRequest/SearchHelpdeskRequest", search)).Content.ReadFromJsonAsync<PagingResult<HelpdeskRequestDetailsDto>>();
            Assert.Equal((2, "Second"), (page.TotalCount, page.Items.Single().Title));
            var types = await _client.GetFromJsonAsync<LookupDto[]>("api/HelpdeskRequest/GetHelpdeskTypes");
            Assert.Contains(types, x => x.Code == 1 && x.Name == "Fault");
        }

        [Fact]
        public async Task A_request_without_a_title_and_an_unknown_id_are_refused()
        {
            var noTitle = await _client.PostAsJsonAsync("api/HelpdeskRequest", new WfMasterRequestDto { RequestTypeCode = HelpdeskType, EmployeeCode = 714 });
            // The refusal carries its message as the plain response body.
            Assert.Equal((HttpStatusCode.BadRequest, "The title is required."), (noTitle.StatusCode, await noTitle.Content.ReadAsStringAsync()));
            // Deleting an unknown id is refused with 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await _client.DeleteAsync("api/HelpdeskRequest/987654")).StatusCode);
        }

        /// <summary>
        /// Each row sends one action with a single privilege. View can't post, while SqAdd passes
        /// the privilege check and the empty request is then refused with 400. Add can't edit or
        /// delete, and Edit can't read details.
        /// </summary>
        [Theory]
        [InlineData("POST", "", View, HttpStatusCode.Forbidden)]
        [InlineData("POST", "", SqAdd, HttpStatusCode.BadRequest)]
        [InlineData("PUT", "/1", Add, HttpStatusCode.Forbidden)]
        [InlineData("DELETE", "/1", Add, HttpStatusCode.Forbidden)]
        [InlineData("GET", "/GetDetails/1", Edit, HttpStatusCode.Forbidden)]
        public async Task Each_action_asks_for_its_privileges(string method, string path, int privilege, HttpStatusCode expected)
        {
            var message = new HttpRequestMessage(new HttpMethod(method), "api/HelpdeskRequest" + path) { Content = JsonContent.Create(new WfMasterRequestDto()) };
            // A new client for each row acts as user 5 and holds only the given privilege.
            Assert.Equal(expected, (await _api.Client(5, privilege).SendAsync(message)).StatusCode);
        }
    }
}
