/*
 * Contract of HelpdeskRequestAppService: paged and single reads in several shapes, writes from a
 * master request DTO, and the helpdesk type lookup list.
 */
using Models.Workflow;
using Models.Workflow.BasicData.Dto;
using Models.Workflow.Helpdesk;
using SharedKernel.Global.Dto;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLL.Workflow._IAppServices.Helpdesk
{
    public interface IHelpdeskRequestAppService
    {
        PagingResult<HelpdeskRequestDetailsDto> GetAll(RequestSearchDto search);
        Task<HelpdeskRequestDetailsDto> GetDetails(int id);
        Task<HelpdeskRequestDto> GetHelpdesk(int id);
        /// <summary>
        /// Same as GetById, except that the signature list comes back null.
        /// </summary>
        WfMasterRequestDto GetWithOutSigById(int id);
        Task<WfMasterRequestDto> GetById(int id);
        Task Add(WfMasterRequestDto value);
        Task Edit(WfMasterRequestDto value);
        Task Remove(int id, int actionBy);
        List<LookupDto> GetHelpdeskTypeList();
    }
}
