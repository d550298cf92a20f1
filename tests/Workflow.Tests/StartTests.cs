using BLL.Workflow._IAppServices;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Xunit;

namespace Workflow.Tests
{
    [Collection("api")]
    public class StartTests
    {
        private readonly WorkflowApi _api;
        public StartTests(WorkflowApi api) { _api = api; }

        [Theory]
        [InlineData("1.2.3", false)]
        [InlineData("1.2.3.4", false)]
        [InlineData("1.2.2", true)]
        [InlineData("1.1.10", true)]
        public async Task The_version_check_answers_whether_the_app_needs_an_update(string version, bool needUpdate)
        {
            // The client from CreateClient carries no token, so this endpoint needs no signed-in
            // user.
            var answer = await _api.CreateClient().GetFromJsonAsync<Models.Workflow.MobileAppVersionDto>(
                "api/MobileAppVersion/CheckWorkFlowMobileAppVersionNumber?mobileAppVersionNumber=" + version);
            Assert.Equal(needUpdate, answer.NeedUpdate);
            Assert.False(answer.IsEnforceUpdate);
        }

        [Fact]
        public void An_older_app_gets_the_enforce_flag_and_a_newer_one_none()
        {
            var service = _api.Get<IMobileAppVersionAppService>();
            // In the direct call, version 122 below 123 gets IsEnforceUpdate with both flags true.
            // Version 124 above 123 gets neither NeedUpdate nor IsEnforceUpdate.
            Assert.True(service.CheckWorkFlowMobileAppVersionNumber(122, 123, true, true).IsEnforceUpdate);
            var newer = service.CheckWorkFlowMobileAppVersionNumber(124, 123, true, true);
            Assert.False(newer.NeedUpdate || newer.IsEnforceUpdate);
        }

        [Fact]
        public async Task A_user_mistake_answers_400_with_its_message_and_a_fault_500()
        {
            var client = _api.Client(1, 15682);
            var unknown = await client.GetAsync("api/HelpdeskRequest/GetHelpdesk/999999");
            Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
            // A missing helpdesk id is a user error. It comes back as 400 with the message as the
            // whole body.
            Assert.Equal("The data does not exist.", await unknown.Content.ReadAsStringAsync());
            var notANumber = await client.GetAsync("api/MobileAppVersion/CheckWorkFlowMobileAppVersionNumber?mobileAppVersionNumber=abc");
            // A version that is not a number fails as an unhandled fault and yields 500, not 400.
            Assert.Equal(HttpStatusCode.InternalServerError, notANumber.StatusCode);
        }

        [Fact]
        public async Task Guarded_actions_answer_401_without_a_user_and_403_without_the_privilege()
        {
            // Clients without a token get 401 from both guarded routes.
            Assert.Equal(HttpStatusCode.Unauthorized, (await _api.CreateClient().GetAsync("api/MasterRequestsSignatures/GetSignatureById/1")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await _api.CreateClient().GetAsync("api/HelpdeskRequest")).StatusCode);
            // User 1 with privilege 15679 alone is signed in but lacks 15682, so the answer is
            // 403. With 15682 the call passes and the body is "1".
            Assert.Equal(HttpStatusCode.Forbidden, (await _api.Client(1, 15679).GetAsync("api/HelpdeskRequest")).StatusCode);
            Assert.Equal("1", await _api.Client(1, 15682).GetStringAsync("api/HelpdeskRequest"));
        }
    }
}
