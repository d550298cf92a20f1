/*
 * Contract of MasterRequestsSignatureAppService: request and signature reads, the signer's queue
 * and the request history as pages, and the cancel, sign and rebuild steps.
 */
using Models.Workflow;
using SharedKernel.Global.Dto;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLL.Workflow._IAppServices
{
    public interface IMasterRequestsSignatureAppService
    {
        WfMasterRequestDto GetRequestById(int id);
        WfMasterRequestsSignatureDto GetSignatureById(int id);
        Task<List<WfMasterRequestsSignatureDto>> GetMasterRequestsSignatures(int id, bool isFromMobile);
        PagingResult<WfMasterRequestDto> GetRequestSignaturesByUser(RequestSearchDto search);
        PagingResult<WfMasterRequestDto> GetRequestHistoryForEmployee(RequestSearchDto search);
        /// <summary>
        /// employees comes back through out because the method returns void; it is filled before
        /// the commit.
        /// </summary>
        void CancelRequest(WfMasterRequestDto value, out List<EmployeeDto> employees, int actionBy, DateTime actionDate);
        Task<int> SaveSignature(WfMasterRequestsSignatureDto value);
        bool CheckHaveAnySignatureDone(int masterRequestCode);
        WfMasterRequestsSignatureDto GetPrevSignatureById(int masterRequestCode);
        /// <summary>
        /// Rebuilds the path without changing the request's status.
        /// </summary>
        void RemoveAndAddSignatureByRequestCode(int id, int actionBy);
    }
}
