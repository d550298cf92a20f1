/*
 * Base for workflow API controllers that turns the current request and the app settings into typed
 * values: who acts (the user code claim), when and from where, the WinUserName, MenuCode and
 * IsFromMobile headers, and feature switches. Every property is read again on each access, so
 * nothing is kept between calls. A missing or unparsable value falls back to 0, false or an empty
 * string rather than throwing.
 */
using DALTATO.Integration;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System;

namespace API.Workflow.Controllers
{
    /// <summary>
    /// What every workflow controller reads from the request (user, headers) and from the settings.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public abstract class WorkflowBaseController : ControllerBase
    {
        /// <summary>
        /// Only the first claim of this type is read by ActionBy; one holding anything but an
        /// integer also gives 0.
        /// </summary>
        public const string UserCodeClaim = "UserCode";
        private readonly IConfiguration _configuration;
        protected readonly IIntegrationManagerForCore _integrationManager;

        protected WorkflowBaseController(IConfiguration configuration, IIntegrationManagerForCore integrationManager)
        {
            _configuration = configuration;
            _integrationManager = integrationManager;
        }

        /// <summary>
        /// The signed-in user's code; 0 when anonymous.
        /// </summary>
        protected int ActionBy => int.TryParse(User.FindFirst(UserCodeClaim)?.Value, out var userCode) ? userCode : 0;
        protected DateTime ActionDate => DateTime.Now;
        protected string IPAddress => HttpContext.Connection.RemoteIpAddress?.ToString();
        protected string WinUserName => Request.Headers["WinUserName"].ToString();
        /// <summary>
        /// A header sent twice reads as its values joined by commas, which fails to parse and gives
        /// 0.
        /// </summary>
        protected int MenuCode => int.TryParse(Request.Headers["MenuCode"], out var menuCode) ? menuCode : 0;
        protected bool IsFromMobile => bool.TryParse(Request.Headers["IsFromMobile"], out var isFromMobile) && isFromMobile;
        /// <summary>
        /// GetValue reads a missing setting as false or 0, so each switch is off unless it is
        /// configured.
        /// </summary>
        protected bool IsAuditingDataEnabled => _configuration.GetValue<bool>("IsAuditingDataEnabled");
        protected bool IsSendMail => _configuration.GetValue<bool>("IsSendMail");
        protected bool IsGeneralPassword => _configuration.GetValue<bool>("IsGeneralPassword");
        protected int MobileApiVersionNumber => _configuration.GetValue<int>("MobileApiVersionNumber");
        protected bool IsEnforceUpdate => _configuration.GetValue<bool>("IsEnforceUpdate");
        protected bool NeedUpdate => _configuration.GetValue<bool>("NeedUpdate");

        protected IActionResult GetOk(object data)
        {
            return Ok(data);
        }

        /// <summary>
        /// The server's local time for a UTC time.
        /// </summary>
        protected DateTime GetClientDateTime(DateTime utc)
        {
            return TimeZoneInfo.ConvertTimeFromUtc(utc, TimeZoneInfo.Local);
        }
    }
}
