/*
 * Groups the workflow repositories with a write-only audit context and one Commit that saves
 * everything they staged.
 */
using DAL.Workflow.Repositories;

namespace DAL.Workflow
{
    public interface IUnitOfWork
    {
        FingerAreaProjectRepo FingerAreaProjectRepo { get; }
        LogExceptionFileRepo LogExceptionFileRepo { get; }
        WfCommenRepo WfCommenRepo { get; }
        WfMasterRequestRepo WfMasterRequestRepo { get; }
        LogData LogData { set; }
        int Commit();
    }
}
