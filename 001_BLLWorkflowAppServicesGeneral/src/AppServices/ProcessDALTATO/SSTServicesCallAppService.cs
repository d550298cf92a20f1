/*
 * Runs a background job chosen by the name in the request, dispatching to the matching repository
 * method.
 */
using BLL.Workflow._IAppServices.ProcessDALTATO;
using DAL.Workflow.IRepositories.General;
using DALTATO.Exceptions;
using Models.Workflow.ProcessDALTATO;
using Models.Workflow.Resource;

namespace BLL.Workflow.AppServices.ProcessDALTATO
{
    /// <summary>
    /// Starts a background service by name.
    /// </summary>
    public class SSTServicesCallAppService : ISSTServicesCallAppService
    {
        private readonly IFingerPrintInOutProjectRepo _fingerPrintInOutProjectRepo;

        public SSTServicesCallAppService(IFingerPrintInOutProjectRepo fingerPrintInOutProjectRepo)
        {
            _fingerPrintInOutProjectRepo = fingerPrintInOutProjectRepo;
        }

        public void DALTATOServicesExec(DALTATOServicesDto value)
        {
            switch (value.ServiceName)
            {
                // nameof ties the accepted name to the method name, so the client string must
                // match it exactly, including case.
                case nameof(IFingerPrintInOutProjectRepo.SyncTimeCheckInOutToPayroll):
                    _fingerPrintInOutProjectRepo.SyncTimeCheckInOutToPayroll();
                    break;
                default:
                    // Any other name, null included, throws with that name put into the message.
                    throw new CustomException(string.Format(WorkflowCommonRes.MsgServiceNotFound, value.ServiceName));
            }
        }
    }
}
