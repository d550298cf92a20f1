/*
 * Generic repository over exception-file log rows, adding nothing to the base operations.
 */
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;

namespace DAL.Workflow.Repositories
{
    public class LogExceptionFileRepo : Repository<LogExceptionFile>
    {
        public LogExceptionFileRepo(WorkflowContext context) : base(context)
        {
        }
    }
}
