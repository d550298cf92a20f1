/*
 * Contract for starting a background service by its name.
 */
using Models.Workflow.ProcessDALTATO;

namespace BLL.Workflow._IAppServices.ProcessDALTATO
{
    public interface ISSTServicesCallAppService
    {
        void DALTATOServicesExec(DALTATOServicesDto value);
    }
}
