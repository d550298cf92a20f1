using DALTATO.Dapper;
using System.Collections.Generic;
using System.Linq;

namespace DAL.Workflow
{
    /// <summary>
    /// Who made a change and from where, for the audit lines that Commit writes.
    /// </summary>
    public class LogData
    {
        public string IPAddress { get; set; }
        public int ActionBy { get; set; }
        public int MenuCode { get; set; }
        public string WinUserName { get; set; }
        public bool IsAuditingDataEnabled { get; set; }
    }

    public class SendMailData
    {
        public bool IsSendMail { get; set; }
        public bool IsGeneralPassword { get; set; }
    }

    /// <summary>
    /// Builds the per-request data that controllers hand to the services.
    /// </summary>
    public static class HeaderData
    {
        public static LogData CreateLogData(string ipAddress, int actionBy, int menuCode, string winUserName, bool isAuditingDataEnabled)
        {
            return new LogData
            {
                IPAddress = ipAddress,
                ActionBy = actionBy,
                MenuCode = menuCode,
                WinUserName = winUserName,
                IsAuditingDataEnabled = isAuditingDataEnabled
            };
        }

        public static DAL.Workflow.SendMailData SendMailData(bool isSendMail, bool isGeneralPassword)
        {
            return new DAL.Workflow.SendMailData { IsSendMail = isSendMail, IsGeneralPassword = isGeneralPassword };
        }

        /// <summary>
        /// The system menu of a request type; 0 for an unknown type.
        /// </summary>
        public static int GetSystemMenuCode(int requestTypeCode)
        {
            return DapperDataLayer.Query<int>(ConnectionManager.BranchConnectionString,
                "SELECT SystemMenuCode FROM WF_RequestType WHERE RequestTypeCode = @RequestTypeCode",
                new Dictionary<string, object> { { "RequestTypeCode", requestTypeCode } }).FirstOrDefault();
        }
    }
}
