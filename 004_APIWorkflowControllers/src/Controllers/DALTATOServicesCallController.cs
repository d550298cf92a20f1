/*
 * Exposes one POST action that passes the DALTATOServicesDto body to the injected app service and
 * then sends that same object back through GetOk. Any exception is turned into the action result
 * returned by DALTATOException.GetException.
 */
using BLL.Workflow._IAppServices;
using BLL.Workflow._IAppServices.ProcessDALTATO;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow.ProcessDALTATO;
using SharedKernel.Global.Exceptions;
using DALTATO.Integration;
using System;
using System.Threading.Tasks;

namespace API.Workflow.Controllers
{
    public class DALTATOServicesCallController : WorkflowBaseController
    {
        private readonly ISSTServicesCallAppService _appService;
        public DALTATOServicesCallController(ISSTServicesCallAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpPost]
        [Route("DALTATOServicesExec")]
        public async Task<IActionResult> DALTATOServicesExec([FromBody] DALTATOServicesDto value)
        {
            try
            {
                _appService.DALTATOServicesExec(value);
                // The response is the request body itself rather than a result from the service,
                // in whatever state the object is after the call.
                return GetOk(value);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }
    }
}
