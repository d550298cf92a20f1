/*
 * Workflow signature endpoints read requests and signatures, list signatures by user, list request
 * history, cancel a request, save a signature, and check or rebuild a request's signature records,
 * all through the injected signature app service. Most actions carry DALTATOAuthorizationAction,
 * but GetRequestById, CheckHaveAnySignatureDone, GetPreviousSignatureDone and
 * RemoveAndAddSignatureByRequestCode carry none. The write actions share one sequence: pick a menu
 * code, which for mobile callers comes from the RequestTypeCode header; give the service its log
 * and mail settings through ILogData and ISendMailData; then call the service. Exceptions inside
 * the try blocks become the response returned by DALTATOException.GetException.
 */
using BLL.Workflow._IAppServices;
using BLL.Workflow.Helper;
using DAL.Workflow;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;
using Models.Workflow;
using SharedKernel.Global.Exceptions;
using SharedKernel.Global.Filters;
using DALTATO.Integration;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace API.Workflow.Controllers
{
    public class MasterRequestsSignaturesController : WorkflowBaseController
    {
        private readonly IMasterRequestsSignatureAppService _appServiceSignature;
        public MasterRequestsSignaturesController(IMasterRequestsSignatureAppService appServiceSignature, IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
            _appServiceSignature = appServiceSignature;
        }
        [HttpGet]
        [Route("GetRequestById/{id}")]//this for workflow
        public async Task<IActionResult> GetRequestById(int id)
        {
            try
            {
                // These workflow reads run synchronously inside the async action, and only the
                // exception mapping is awaited.
                var data = _appServiceSignature.GetRequestById(id);
                return GetOk(data);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }
        /// <summary>
        /// Requires DALTATOAuthorizationAction, unlike GetRequestById above, though both serve the
        /// workflow.
        /// </summary>
        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetSignatureById/{id}")]//this for workflow
        public async Task<IActionResult> GetSignatureById(int id)
        {
            try
            {
                var data = _appServiceSignature.GetSignatureById(id);
                return GetOk(data);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }


        [DALTATOAuthorizationAction]
        [HttpGet]
        [Route("GetMasterRequestsSignatures/{id}")]//this is for workflow only
        public async Task<IActionResult> GetMasterRequestsSignatures(int id)
        {
            try
            {
                // This is the only read that also passes IsFromMobile to the service.
                var data = await _appServiceSignature.GetMasterRequestsSignatures(id, IsFromMobile);
                return GetOk(data);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }

        [HttpPost]
        [Route("GetRequestSignaturesByUser")]
        [DALTATOAuthorizationAction]
        public async Task<IActionResult> GetRequestSignaturesByUser([FromBody] RequestSearchDto search)
        {
            try
            {
                // Fill Start Time To Search Date ...
                search.SrchActionDate = ActionDate;
                var data = _appServiceSignature.GetRequestSignaturesByUser(search);
                return GetOk(data);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }
        [HttpPost]
        [Route("GetRequestHistory")]
        [DALTATOAuthorizationAction]
        public async Task<IActionResult> GetRequestHistory([FromBody] RequestSearchDto search)
        {
            try
            {
                // Unlike GetRequestSignaturesByUser, this action leaves the search date as the
                // client sent it.
                var data = _appServiceSignature.GetRequestHistoryForEmployee(search);
                return GetOk(data);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }

        [HttpPost]
        [Route("CancelRequest")]
        [DALTATOAuthorizationAction]
        public async Task<IActionResult> CancelRequest([FromBody] WfMasterRequestDto value)
        {
            // Audit data is stamped before the try block, so a failure here is not mapped by
            // DALTATOException.
            value.SetAuditProperties(CreateModifyDto.CreateFactory(ActionBy, ActionDate, CreateModifyDto.FillOptions.CreateData), false);
            try
            {
                // The initial empty list is always replaced through the out argument of
                // CancelRequest, and the replacement list becomes the response body.
                List<EmployeeDto> lstEmployees = new List<EmployeeDto>();
                // Web callers log under the base controller's MenuCode, while mobile callers
                // derive the menu code from the request type instead.
                var menuCode = MenuCode;
                if (IsFromMobile)
                {
                    // Without a RequestTypeCode header the type stays 0, and GetSystemMenuCode is
                    // called with 0.
                    var typeCode = 0;
                    if (Request.Headers.TryGetValue("RequestTypeCode", out StringValues requestTypeCode))
                    {
                        // A non-numeric header value makes Convert.ToInt32 throw, and the catch
                        // turns that into the error response.
                        typeCode = Convert.ToInt32(requestTypeCode);
                    }
                    menuCode = HeaderData.GetSystemMenuCode(typeCode);
                }
                (_appServiceSignature as ILogData).LogData = HeaderData.CreateLogData(IPAddress, ActionBy, menuCode, WinUserName, IsAuditingDataEnabled);
                (_appServiceSignature as ISendMailData).SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);
                // Synchronous call that passes ActionBy and ActionDate explicitly, in addition to
                // the audit data already on the DTO.
                _appServiceSignature.CancelRequest(value, out lstEmployees,ActionBy, ActionDate);
                return GetOk(lstEmployees);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }
        [DALTATOAuthorizationAction][HttpPost]
        [Route("SaveSignature")]
        public async Task<IActionResult> SaveSignature([FromBody] WfMasterRequestsSignatureDto value)
        {
            try
            {
                // Same menu code choice as CancelRequest: header-based for mobile callers,
                // MenuCode otherwise.
                var menuCode = MenuCode;
                if (IsFromMobile)
                {
                    var typeCode = 0;
                    if (Request.Headers.TryGetValue("RequestTypeCode", out StringValues requestTypeCode))
                    {
                        typeCode = Convert.ToInt32(requestTypeCode);
                    }
                    menuCode = HeaderData.GetSystemMenuCode(typeCode);
                }
                (_appServiceSignature as ILogData).LogData = HeaderData.CreateLogData(IPAddress, ActionBy, menuCode, WinUserName, IsAuditingDataEnabled);
                (_appServiceSignature as ISendMailData).SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                // Turn is always set to 1 and UserCode to the acting user, overriding whatever the
                // client posted.
                value.Turn =  1;// Add Turn to it For Mobile...
                value.UserCode = ActionBy;
                // The signing time comes from the server's UTC clock passed through
                // GetClientDateTime, so the client cannot supply its own time.
                var currentDateTime = GetClientDateTime(System.DateTime.UtcNow);


                // The date, the HH:mm:ss time and the Hijri date all come from the same instant;
                // for example, 14:05:09 yields a SignatureTime of "14:05:09".
                value.SignatureDate = currentDateTime;
                value.SignatureTime = currentDateTime.ToString("HH:mm:ss");
                value.SignatureDateHijri = DateUtilities.ConvertDateToHijri(currentDateTime);

                var id = await _appServiceSignature.SaveSignature(value);
                return GetOk(id);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }

        [HttpGet]
        [Route("CheckHaveAnySignatureDone")]//this for workflow
        public async Task<IActionResult> CheckHaveAnySignatureDone(int masterRequestCode)
        {
            try
            {
                // The route has no segment for masterRequestCode, so it binds from the query
                // string.
                var data = _appServiceSignature.CheckHaveAnySignatureDone(masterRequestCode);
                return GetOk(data);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }
        [HttpGet]
        [Route("GetPreviousSignatureDone")]//this for workflow
        public async Task<IActionResult> GetPreviousSignatureDone(int masterRequestCode)
        {
            try
            {
                // The query value named masterRequestCode is passed to GetPrevSignatureById.
                var data = _appServiceSignature.GetPrevSignatureById(masterRequestCode);
                return GetOk(data);
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }

        /// <summary>
        /// Although this is a POST, id has no route segment or body binding, so it is read from the
        /// query string.
        /// </summary>
        [HttpPost]
        [Route("RemoveAndAddSignatureByRequestCode")]//this for workflow
        public async Task<IActionResult> RemoveAndAddSignatureByRequestCode(int id)
        {
            try
            {
                var menuCode = MenuCode;
                if (IsFromMobile)
                {
                    var typeCode = 0;
                    if (Request.Headers.TryGetValue("RequestTypeCode", out StringValues requestTypeCode))
                    {
                        typeCode = Convert.ToInt32(requestTypeCode);
                    }
                    menuCode = HeaderData.GetSystemMenuCode(typeCode);
                }
                (_appServiceSignature as ILogData).LogData = HeaderData.CreateLogData(IPAddress, ActionBy, menuCode, WinUserName, IsAuditingDataEnabled);
                (_appServiceSignature as ISendMailData).SendMailData = HeaderData.SendMailData(IsSendMail, IsGeneralPassword);

                _appServiceSignature.RemoveAndAddSignatureByRequestCode(id, ActionBy);
                // Returns a bare 200 through Ok() rather than GetOk, so the response has no body.
                return Ok();
            }
            catch (Exception ex)
            {
                var exp = await DALTATOException.GetException(ex);
                return exp;
            }
        }
    }
}
