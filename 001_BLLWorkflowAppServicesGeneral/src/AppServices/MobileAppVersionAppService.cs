using BLL.Workflow._IAppServices;
using Models.Workflow;

namespace BLL.Workflow.AppServices
{
    public class MobileAppVersionAppService : IMobileAppVersionAppService
    {
        /// <summary>
        /// An app older than the API's version gets the configured update flags; a current or
        /// newer one needs no update.
        /// </summary>
        public MobileAppVersionDto CheckWorkFlowMobileAppVersionNumber(int versionNumber, int mobileApiVersionNumber, bool isEnforceUpdate, bool needUpdate)
        {
            bool isOlder = versionNumber < mobileApiVersionNumber;
            return new MobileAppVersionDto { NeedUpdate = isOlder && needUpdate, IsEnforceUpdate = isOlder && isEnforceUpdate };
        }
    }
}
