using DAL.Workflow;

namespace BLL.Workflow._IAppServices
{
    /// <summary>
    /// Who is acting, for the audit lines of the service's writes.
    /// </summary>
    public interface ILogData
    {
        LogData LogData { get; set; }
    }

    /// <summary>
    /// Whether the service's writes queue a mail for the user whose turn it is.
    /// </summary>
    public interface ISendMailData
    {
        SendMailData SendMailData { get; set; }
    }
}
