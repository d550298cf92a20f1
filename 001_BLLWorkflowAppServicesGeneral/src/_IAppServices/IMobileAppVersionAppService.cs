/*
 * Contract for checking mobile app version numbers, answering with NeedUpdate and IsEnforceUpdate
 * flags.
 */
using Models.Workflow;

namespace BLL.Workflow._IAppServices
{
    public interface IMobileAppVersionAppService
    {
        MobileAppVersionDto CheckWorkFlowMobileAppVersionNumber(int versionNumber, int mobileApiVersionNumber, bool isEnforceUpdate, bool needUpdate);
    }
}
