/*
 * Takes a dotted mobile app version string, trims it to three parts and packs it into one integer.
 * That integer is passed to the app service together with MobileApiVersionNumber, IsEnforceUpdate
 * and NeedUpdate from the base controller.
 */
using BLL.Workflow._IAppServices;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using SharedKernel.Global.Exceptions;
using DALTATO.Integration;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace API.Workflow.Controllers
{
    public class MobileAppVersionController : WorkflowBaseController
    {
        private readonly IMobileAppVersionAppService _appService;
        public MobileAppVersionController(IMobileAppVersionAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        [Route("CheckWorkFlowMobileAppVersionNumber")]
        public async Task<IActionResult> CheckWorkFlowMobileAppVersionNumber(string mobileAppVersionNumber)
        {
            try
            {
                // A null version makes Split throw, and the catch maps that like any other
                // failure.
                var lstMobileAppVersionNumber = mobileAppVersionNumber.Split('.').ToList();
                if (lstMobileAppVersionNumber.Count == 4)// remove last x.x.x.1 to x.x.x
                {
                    mobileAppVersionNumber = mobileAppVersionNumber.Substring(0, mobileAppVersionNumber.LastIndexOf('.'));
                }
                // Each part takes two decimal digits, so 2.1.5 gives ((0*100+2)*100+1)*100+5 =
                // 20105 and parts must stay below 100. A non-numeric part makes int.Parse throw.
                int intVersionNumber = mobileAppVersionNumber.Split('.').Aggregate(0, (number, part) => number * 100 + int.Parse(part));// two digits a part: 1.2.3 to 10203

                var data = _appService.CheckWorkFlowMobileAppVersionNumber(intVersionNumber,MobileApiVersionNumber,IsEnforceUpdate,NeedUpdate);
                return GetOk(data);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }

    }
}
