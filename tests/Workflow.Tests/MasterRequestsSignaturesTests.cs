/*
 * Drives the signature workflow end to end over HTTP with bearer clients for three users: a
 * requester holding the add and view privileges, and signers 21 and 22. Each test posts a fresh
 * helpdesk request through HelpdeskRequestTests.Post with its own employee code, so tests in the
 * shared database do not see each other's requests. It then signs, cancels or queries that request
 * through the MasterRequestsSignatures routes. Together the expectations describe the rules: 21
 * signs before 22, one rejection closes the request, and the request reads back as status 1 while
 * signatures are outstanding and 4 after a cancel.
 */
using Models.Workflow;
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
    public class MasterRequestsSignaturesTests
    {
        /// <summary>
        /// These are the signature status codes that Sign sends. Any other value, such as 7, is
        /// refused with 400.
        /// </summary>
        private const int Approved = 2, Rejected = 3;
        private const string Api = "api/MasterRequestsSignatures/";
        private readonly WorkflowApi _api;
        private readonly HttpClient _requester, _first, _second;

        public MasterRequestsSignaturesTests(WorkflowApi api)
        {
            _api = api;
            HelpdeskRequestTests.Seed(api);
            // The requester is user 5 with both privileges from HelpdeskRequestTests. The signers
            // carry no privilege codes, and their signature calls below still succeed.
            _requester = api.Client(5, HelpdeskRequestTests.Add, HelpdeskRequestTests.View);
            _first = api.Client(21);
            _second = api.Client(22);
        }

        /// <summary>
        /// Returns the raw response without checking its status, so tests can assert on refusals.
        /// Tests that expect success call EnsureSuccessStatusCode themselves.
        /// </summary>
        private static Task<HttpResponseMessage> Sign(HttpClient signer, int id, int status)
        {
            return signer.PostAsJsonAsync(Api + "SaveSignature", new WfMasterRequestsSignatureDto { MasterRequestCode = id, SignatureStatusCode = status });
        }

        /// <summary>
        /// Reads the request as the requester, who holds the view privilege.
        /// </summary>
        private Task<WfMasterRequestDto> Request(int id) => _requester.GetFromJsonAsync<WfMasterRequestDto>(Api + "GetRequestById/" + id);

        [Fact]
        public async Task Two_approvals_close_the_request_approved_and_each_signature_is_dated()
        {
            int id = await HelpdeskRequestTests.Post(_requester, 720);
            // SaveSignature answers with the new signature's code, which is read as an int and
            // used later with GetSignatureById.
            int signature = await (await Sign(_first, id, Approved)).Content.ReadFromJsonAsync<int>();
            // After the first approval, the newest email notification for this request goes to
            // user 22, the next signer. The query reads the branch database directly, and
            // RequestCodes is compared as text. This relies on IsSendMail being on in WorkflowApi.
            Assert.Equal(22L, _api.Scalar($"SELECT SendToUserCode FROM WF_EmailNotification WHERE RequestCodes = '{id}' ORDER BY EmailNotificationCode DESC"));
            // One approval out of two leaves the request at status 1.
            Assert.Equal(1, (await Request(id)).RequestStatusCode);
            (await Sign(_second, id, Approved)).EnsureSuccessStatusCode();
            Assert.Equal(Approved, (await Request(id)).RequestStatusCode);
            var signed = await _first.GetFromJsonAsync<WfMasterRequestsSignatureDto>(Api + "GetSignatureById/" + signature);
            Assert.Equal((21, Approved, "Huda"), (signed.UserCode, signed.SignatureStatusCode, signed.UserName));
            // The Hijri date must be a four-digit year starting with 14, then a two-digit month
            // and a two-digit day, separated by slashes.
            Assert.Matches(@"^14\d\d/\d\d/\d\d$", signed.SignatureDateHijri);
            Assert.NotNull(signed.SignatureTime);
        }

        [Fact]
        public async Task A_rejection_closes_the_request_at_once()
        {
            int id = await HelpdeskRequestTests.Post(_requester, 721);
            (await Sign(_first, id, Rejected)).EnsureSuccessStatusCode();
            Assert.Equal(Rejected, (await Request(id)).RequestStatusCode);
            // Once the request is rejected, the remaining signer is refused with 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await Sign(_second, id, Approved)).StatusCode);
        }

        [Fact]
        public async Task Only_the_turn_holder_signs_once_with_approve_or_reject()
        {
            int id = await HelpdeskRequestTests.Post(_requester, 722);
            var early = await Sign(_second, id, Approved);
            // User 22 signing before 21 gets 400, and the body is the message as plain text.
            Assert.Equal((HttpStatusCode.BadRequest, "The request is not waiting for your signature."), (early.StatusCode, await early.Content.ReadAsStringAsync()));
            Assert.Equal(HttpStatusCode.BadRequest, (await Sign(_first, id, 7)).StatusCode);
            (await Sign(_first, id, Approved)).EnsureSuccessStatusCode();
            // A second signature by the same user is refused once the turn has moved on.
            Assert.Equal(HttpStatusCode.BadRequest, (await Sign(_first, id, Approved)).StatusCode);
        }

        [Fact]
        public async Task Cancel_names_who_signed_or_holds_the_turn_and_refuses_a_closed_request()
        {
            int id = await HelpdeskRequestTests.Post(_requester, 723);
            (await Sign(_first, id, Approved)).EnsureSuccessStatusCode();
            // CancelRequest answers with the employees involved, here 702 and 703. They are sorted
            // before comparing because the response order is not asserted.
            var employees = await (await _requester.PostAsJsonAsync(Api + "CancelRequest", new WfMasterRequestDto { MasterRequestCode = id })).Content.ReadFromJsonAsync<EmployeeDto[]>();
            Assert.Equal(new[] { 702, 703 }, employees.Select(x => x.EmployeeCode).OrderBy(x => x));
            Assert.Equal(4, (await Request(id)).RequestStatusCode);
            var again = await _requester.PostAsJsonAsync(Api + "CancelRequest", new WfMasterRequestDto { MasterRequestCode = id });
            // A cancelled request is at status 4 and cannot be cancelled again.
            Assert.Equal((HttpStatusCode.BadRequest, "The request is no longer pending."), (again.StatusCode, await again.Content.ReadAsStringAsync()));
        }

        [Fact]
        public async Task The_signatures_list_in_order_with_the_signers_names()
        {
            int id = await HelpdeskRequestTests.Post(_requester, 724);
            var message = new HttpRequestMessage(HttpMethod.Get, Api + "GetMasterRequestsSignatures/" + id);
            // The Arabic Accept-Language header makes the names come back in Arabic. They are
            // listed in signature order, the first signer before the second.
            message.Headers.AcceptLanguage.ParseAdd("ar");
            var signatures = await (await _first.SendAsync(message)).Content.ReadFromJsonAsync<WfMasterRequestsSignatureDto[]>();
            Assert.Equal(new[] { "هدى", "ماجد" }, signatures.Select(x => x.UserName));
        }

        [Fact]
        public async Task The_waiting_list_follows_the_turn_and_the_history_shows_the_status()
        {
            int id = await HelpdeskRequestTests.Post(_requester, 725);
            // This is user 22's waiting list, filtered to this test's employee code. It stays
            // empty until 21 has signed, because the turn starts with 21.
            var waiting = new RequestSearchDto { SrchEmployeeCode = 725, SrchUserCode = 22 };
            Assert.Equal(0, (await (await _second.PostAsJsonAsync(Api + "GetRequestSignaturesByUser", waiting)).Content.ReadFromJsonAsync<PagingResult<WfMasterRequestDto>>()).TotalCount);
            (await Sign(_first, id, Approved)).EnsureSuccessStatusCode();
            var page = await (await _second.PostAsJsonAsync(Api + "GetRequestSignaturesByUser", waiting)).Content.ReadFromJsonAsync<PagingResult<WfMasterRequestDto>>();
            Assert.Equal(id, page.Items.Single().MasterRequestCode);
            var history = await (await _requester.PostAsJsonAsync(Api + "GetRequestHistory", new RequestSearchDto { SrchEmployeeCode = 725 })).Content.ReadFromJsonAsync<PagingResult<WfMasterRequestDto>>();
            // The history shows the request still open at status 1 after one of two approvals.
            Assert.Equal((id, 1), (history.Items.Single().MasterRequestCode, history.Items.Single().RequestStatusCode));
        }

        [Fact]
        public async Task The_previous_signature_and_the_rebuild_of_the_signatures()
        {
            int id = await HelpdeskRequestTests.Post(_requester, 726);
            // CheckHaveAnySignatureDone is false until someone has signed.
            Assert.False(await _first.GetFromJsonAsync<bool>(Api + "CheckHaveAnySignatureDone?masterRequestCode=" + id));
            (await Sign(_first, id, Approved)).EnsureSuccessStatusCode();
            Assert.True(await _first.GetFromJsonAsync<bool>(Api + "CheckHaveAnySignatureDone?masterRequestCode=" + id));
            Assert.Equal(21, (await _first.GetFromJsonAsync<WfMasterRequestsSignatureDto>(Api + "GetPreviousSignatureDone?masterRequestCode=" + id)).UserCode);
            (await _requester.PostAsync(Api + "RemoveAndAddSignatureByRequestCode?id=" + id, null)).EnsureSuccessStatusCode();
            var signatures = (await Request(id)).WfMasterRequestsSignatures.OrderBy(x => x.SignatureOrder);
            Assert.Equal(new[] { "21:1:", "22:0:" }, signatures.Select(x => $"{x.UserCode}:{x.Turn}:{x.SignatureStatusCode}"));
        }

        [Fact]
        public async Task From_mobile_the_audit_menu_comes_from_the_request_type()
        {
            int id = await HelpdeskRequestTests.Post(_requester, 727);
            var message = new HttpRequestMessage(HttpMethod.Post, Api + "SaveSignature") { Content = JsonContent.Create(new WfMasterRequestsSignatureDto { MasterRequestCode = id, SignatureStatusCode = Approved }) };
            // These two headers mark the call as coming from mobile. The audit line then carries
            // menu 1255, the same SystemMenuCode that goes with request type 30 elsewhere in these
            // tests.
            message.Headers.Add("IsFromMobile", "true");
            message.Headers.Add("RequestTypeCode", "30");
            (await _first.SendAsync(message)).EnsureSuccessStatusCode();
            // This check works because LogCollector keeps every line the API logs.
            Assert.Contains(_api.Logs, line => line.StartsWith("Audit: WfMasterRequestsSignature Modified") && line.Contains("by user 21") && line.Contains("menu 1255"));
        }
    }
}
