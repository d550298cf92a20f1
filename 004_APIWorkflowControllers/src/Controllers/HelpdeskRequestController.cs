/*
 * HTTP endpoints for helpdesk requests cover search, detail lookups, create, update, delete and a
 * type lookup. Each one hands the work to the injected helpdesk app service and wraps the result
 * with GetOk. Reads and writes are gated by DALTATOPermissionAction attributes that use the codes
 * below, while GetWithOutSigById and GetHelpdeskTypes carry no such attribute. Write actions first
 * stamp audit fields on the DTO, then give the service its logging and mail settings through the
 * ILogData and ISendMailData properties, and only then call the service method. Every exception is
 * routed to DALTATOException.GetException, whose result becomes the response.
 */
using BLL.Workflow._IAppServices;
using BLL.Workflow._IAppServices.Helpdesk;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Models.Workflow;
using Models.Workflow.BasicData.Dto;
using Models.Workflow.Helpdesk;
using SharedKernel.Global.Exceptions;
using SharedKernel.Global.Filters;
using DALTATO.Integration;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace API.Workflow.Controllers
{
    
    public class HelpdeskRequestController : WorkflowBaseController
    {
        /// <summary>
        /// Permission codes passed to DALTATOPermissionAction; the menu code below goes into the
        /// audit log data built for writes.
        /// </summary>
        private const int HelpDeskRequestsAdd = 15679;
        private const int HelpDeskRequestsEdit = 15680;
        private const int HelpDeskRequestsDelete = 15681;
        private const int HelpDeskRequestsView = 15682;
        private const int HelpDeskRequestsSQAdd = 15683;
        private const int HelpdeskRequestsMenu = 1255;

        private readonly IHelpdeskRequestAppService _appService;
        public HelpdeskRequestController(IHelpdeskRequestAppService appService, IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appService = appService;
        }

        [HttpGet]
        [DALTATOPermissionAction(HelpDeskRequestsView)]
        public IActionResult GetHelpdeskRequest()
        {
            // Returns the fixed value 1 without calling the service.
            return GetOk(1);
        }

        [HttpPost]
        [Route("SearchHelpdeskRequest")]
        [DALTATOPermissionAction(HelpDeskRequestsView)]
        public async Task<IActionResult> SearchHelpdeskRequest([FromBody] RequestSearchDto search)
        {
            try
            {
                // The search date is overwritten with the server-side ActionDate, so any value
                // sent by the client is ignored.
                search.SrchActionDate = ActionDate;
                var data = _appService.GetAll(search);
                return GetOk(data);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }
        
        [HttpGet]
        [Route("GetDetails/{id}")]
        [DALTATOPermissionAction(HelpDeskRequestsView)]
        public async Task<IActionResult> GetDetails(int id)
        {
            try
            {
                var data = await _appService.GetDetails(id);
                return GetOk(data);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }
        
        
        [HttpGet]
        [Route("GetHelpdesk/{id}")]
        [DALTATOPermissionAction(HelpDeskRequestsView)]
        public async Task<IActionResult> GetHelpdesk(int id)
        {
            try
            {
                var data = await _appService.GetHelpdesk(id);
                return GetOk(data);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }

        [HttpGet]
        [Route("GetWithOutSigById/{id}")]//this for workflow
        public async Task<IActionResult> GetWithOutSigById(int id)
        {
            try
            {
                // Called synchronously and left without a permission attribute; the route comment
                // marks it for workflow use.
                var data = _appService.GetWithOutSigById(id);
                return GetOk(data);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }
        // GET: api/HelpdeskRequest/5
        [HttpGet("{id}")]
        [DALTATOPermissionAction(HelpDeskRequestsView, HelpDeskRequestsEdit)]
        public async Task<IActionResult> Get(int id)
        {
            try
            {
                var data = await _appService.GetById(id);
                return GetOk(data);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }

        // PUT: api/HelpdeskRequest/5
        [DALTATOPermissionAction(HelpDeskRequestsView, HelpDeskRequestsEdit)]
        [HttpPut("{id}")]
        public async Task<IActionResult> Put(int id, WfMasterRequestDto value)
        {
            // Audit fields are set before the try block, so a failure here bypasses the
            // DALTATOException mapping and reaches the framework's own handling.
            value.SetEditAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.LastModifyData));
            // The service must implement both ILogData and ISendMailData, because a failed as-cast
            // yields null and the property set then throws, which the catch maps. Both properties
            // are set before Edit so the service has this call's log and mail settings when it
            // runs.
            try
            {
                (_appService as ILogData).LogData = HeaderData.CreateLogData(IPAddress, ActionBy, HelpdeskRequestsMenu, WinUserName, IsAuditingDataEnabled);
                (_appService as ISendMailData).SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // The route id overrides any MasterRequestCode in the body, so PUT
                // api/HelpdeskRequest/5 edits request 5 whatever the body says.
                value.MasterRequestCode = id;
                await _appService.Edit(value);
                // The body is the status enum value OK rather than the edited data.
                return GetOk(System.Net.HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }

        // POST: api/HelpdeskRequest
        [DALTATOPermissionAction(HelpDeskRequestsAdd, HelpDeskRequestsSQAdd)]
        [HttpPost]
        public async Task<IActionResult> Post([FromBody] WfMasterRequestDto value)
        {
            // Create audit data is applied with the second argument false, and as in Put this runs
            // outside the try block.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.CreateData), false);
            try
            {
                (_appService as ILogData).LogData = HeaderData.CreateLogData(IPAddress, ActionBy, HelpdeskRequestsMenu, WinUserName, IsAuditingDataEnabled);
                (_appService as ISendMailData).SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                await _appService.Add(value);
                return GetOk(System.Net.HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }

        // DELETE: api/HelpdeskRequest/5
        [DALTATOPermissionAction(HelpDeskRequestsView, HelpDeskRequestsDelete)]
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            try
            {
                (_appService as ILogData).LogData = HeaderData.CreateLogData(IPAddress, ActionBy, HelpdeskRequestsMenu, WinUserName, IsAuditingDataEnabled);
                (_appService as ISendMailData).SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // Removal receives the acting user from ActionBy as well as the route id.
                await _appService.Remove(id, ActionBy);
                return GetOk(System.Net.HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }

        [HttpGet("GetHelpdeskTypes")]
        public async Task<IActionResult> GetHelpdeskTypes()
        {
            try
            {
                // The helpdesk type lookup list is returned as the service gives it, and no
                // permission attribute applies.
                List<LookupDto> data = _appService.GetHelpdeskTypeList();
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
