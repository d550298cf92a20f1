/*
 * Drives the signing of master requests of any type. SaveSignature records one decision, then
 * either gives the next signer the turn or closes the request. CancelRequest ends a pending
 * request, and RemoveAndAddSignatureByRequestCode rebuilds the whole path. Each write copies
 * LogData into the unit of work first and ends with one Commit; SendMailData must be set before
 * any write that can queue a mail. All reads of a single request go through GetRequest, which
 * throws for unknown codes.
 */
using AutoMapper;
using BLL.Workflow._IAppServices;
using BLL.Workflow.Helper;
using DAL.Workflow;
using DAL.Workflow.Entities;
using DALTATO.Exceptions;
using DALTATO.ExtensionMethods.Paging;
using Models.Workflow;
using Models.Workflow.BasicData.Resource;
using Models.Workflow.Resource;
using SharedKernel.Global.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BLL.Workflow.AppServices
{
    /// <summary>
    /// Signing of requests of any type. The signature whose Turn is 1 waits for its signer; an
    /// approval passes the turn to the next signer in order, and the request closes approved after
    /// the last approval, or rejected at the first rejection.
    /// </summary>
    public class MasterRequestsSignatureAppService : IMasterRequestsSignatureAppService, ILogData, ISendMailData
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMapper _mapper;
        public LogData LogData { get; set; }
        public SendMailData SendMailData { get; set; }

        public MasterRequestsSignatureAppService(IUnitOfWork unitOfWork, IMapper mapper)
        {
            _unitOfWork = unitOfWork;
            _mapper = mapper;
        }

        public WfMasterRequestDto GetRequestById(int id)
        {
            return _mapper.Map<WfMasterRequestDto>(GetRequest(id));
        }

        public WfMasterRequestsSignatureDto GetSignatureById(int id)
        {
            // Looked up across all requests; the one-item list lets it reuse the name lookup of
            // ToSignatureDtos.
            var signature = _unitOfWork.WfMasterRequestRepo.GetSignaturesQueryable().FirstOrDefault(x => x.MasterRequestsSignatureCode == id)
                ?? throw new CustomException(BasicDataRes.NotExistdata);
            return ToSignatureDtos(new List<WfMasterRequestsSignature> { signature }).First();
        }

        public Task<List<WfMasterRequestsSignatureDto>> GetMasterRequestsSignatures(int id, bool isFromMobile)
        {
            return Task.FromResult(ToSignatureDtos(GetRequest(id).WfMasterRequestsSignatures.OrderBy(x => x.SignatureOrder).ToList()));
        }

        /// <summary>
        /// Pending requests whose turn is held by SrchUserCode.
        /// </summary>
        public PagingResult<WfMasterRequestDto> GetRequestSignaturesByUser(RequestSearchDto search)
        {
            return ToPage(_unitOfWork.WfMasterRequestRepo.GetWithDetailsQueryable()
                .Where(x => x.RequestStatusCode == (int)RequestStatus.Pending && x.WfMasterRequestsSignatures.Any(s => s.Turn == 1 && s.UserCode == search.SrchUserCode))
                .Search(search), search);
        }

        public PagingResult<WfMasterRequestDto> GetRequestHistoryForEmployee(RequestSearchDto search)
        {
            // Only the Search filters apply, so with no employee code set it pages requests of
            // every employee and type.
            return ToPage(_unitOfWork.WfMasterRequestRepo.GetWithDetailsQueryable().Search(search), search);
        }

        /// <summary>
        /// Cancels a pending request; employees lists the signers who signed or hold the turn.
        /// </summary>
        public void CancelRequest(WfMasterRequestDto value, out List<EmployeeDto> employees, int actionBy, DateTime actionDate)
        {
            _unitOfWork.LogData = LogData;
            var request = GetRequest(value.MasterRequestCode);
            // Any status other than Pending stops here, so a second cancel fails.
            if (request.RequestStatusCode != (int)RequestStatus.Pending)
                throw new CustomException(WorkflowCommonRes.MsgRequestNotPending);
            request.RequestStatusCode = (int)RequestStatus.Canceled;
            request.Audit.ModifiedBy = actionBy;
            request.Audit.ModificationDate = actionDate;
            // Signers who signed or hold the turn are kept and those still waiting are not: with A
            // approved, B holding the turn and C waiting, the list is A and B.
            var userCodes = request.WfMasterRequestsSignatures.Where(x => x.SignatureStatusCode.HasValue || x.Turn == 1).Select(x => x.UserCode).ToList();
            // Read before Commit; users missing from the security users are left out of the list.
            employees = _mapper.Map<List<EmployeeDto>>(_unitOfWork.WfCommenRepo.GetSecurityUsersQueryable()
                .Where(x => userCodes.Contains(x.UserCode)).Select(x => x.EmployeeNavigation).ToList());
            _unitOfWork.Commit();
        }

        /// <summary>
        /// Records the caller's approval or rejection on the signature that holds the turn for
        /// them, and returns that signature's code.
        /// </summary>
        public Task<int> SaveSignature(WfMasterRequestsSignatureDto value)
        {
            _unitOfWork.LogData = LogData;
            // A null or any other status is refused, which also guarantees SignatureStatusCode has
            // a value when .Value is read below.
            if (value.SignatureStatusCode != (int)RequestStatus.Approved && value.SignatureStatusCode != (int)RequestStatus.Rejected)
                throw new CustomException(WorkflowCommonRes.MsgSignatureStatusRequired);
            var request = GetRequest(value.MasterRequestCode);
            // A request that is no longer pending yields no signature, so it fails with the same
            // not-your-turn error as a wrong user or turn.
            var signature = request.RequestStatusCode != (int)RequestStatus.Pending ? null
                : request.WfMasterRequestsSignatures.FirstOrDefault(x => x.UserCode == value.UserCode && x.Turn == value.Turn);
            if (signature == null)
                throw new CustomException(WorkflowCommonRes.MsgNotYourTurn);
            signature.SignatureStatusCode = value.SignatureStatusCode;
            signature.SignatureDate = value.SignatureDate;
            signature.SignatureTime = value.SignatureTime;
            signature.SignatureDateHijri = value.SignatureDateHijri;
            signature.Notes = value.Notes;
            signature.Turn = 0;
            // The next signer is the lowest SignatureOrder above this one, so gaps between order
            // numbers do not matter.
            var next = request.WfMasterRequestsSignatures.Where(x => x.SignatureOrder > signature.SignatureOrder).OrderBy(x => x.SignatureOrder).FirstOrDefault();
            // With orders 1, 2 and 3: approval at 2 gives order 3 the turn and queues a mail.
            // Approval at 3 finds no next signer and sets the request Approved. Rejection at 1
            // sets it Rejected, and 2 and 3 never get the turn.
            if (value.SignatureStatusCode == (int)RequestStatus.Rejected || next == null)
            {
                // Request and signature statuses share RequestStatus values, so the decision
                // itself becomes the request's status.
                request.RequestStatusCode = value.SignatureStatusCode.Value;
            }
            else
            {
                next.Turn = 1;
                _unitOfWork.WfMasterRequestRepo.AddEmailNotification(request, SendMailData);
            }
            _unitOfWork.Commit();
            return Task.FromResult(signature.MasterRequestsSignatureCode);
        }

        public bool CheckHaveAnySignatureDone(int masterRequestCode)
        {
            // Queries the signatures alone, so an unknown request code gives false instead of
            // throwing.
            return _unitOfWork.WfMasterRequestRepo.GetSignaturesQueryable().Any(x => x.MasterRequestCode == masterRequestCode && x.SignatureStatusCode.HasValue);
        }

        /// <summary>
        /// The last signature done on the request, or null when none is.
        /// </summary>
        public WfMasterRequestsSignatureDto GetPrevSignatureById(int masterRequestCode)
        {
            // Done signatures rank by SignatureOrder, not by date.
            return _mapper.Map<WfMasterRequestsSignatureDto>(_unitOfWork.WfMasterRequestRepo.GetSignaturesQueryable()
                .Where(x => x.MasterRequestCode == masterRequestCode && x.SignatureStatusCode.HasValue)
                .OrderByDescending(x => x.SignatureOrder).FirstOrDefault());
        }

        /// <summary>
        /// Rebuilds the signatures from the signer path, with the turn back at the first signer.
        /// </summary>
        public void RemoveAndAddSignatureByRequestCode(int id, int actionBy)
        {
            _unitOfWork.LogData = LogData;
            var request = GetRequest(id);
            // The old signatures go, with any decisions on them, before the new ones are built;
            // the request's status is not touched.
            _unitOfWork.WfMasterRequestRepo.RemoveSignatures(request);
            _unitOfWork.WfMasterRequestRepo.AddSignatures(request);
            request.Audit.ModifiedBy = actionBy;
            // Uses the server clock, unlike CancelRequest, which takes the date from its caller.
            request.Audit.ModificationDate = DateTime.Now;
            _unitOfWork.WfMasterRequestRepo.AddEmailNotification(request, SendMailData);
            _unitOfWork.Commit();
        }

        private WfMasterRequest GetRequest(int id)
        {
            return _unitOfWork.WfMasterRequestRepo.GetWithDetailsQueryable().FirstOrDefault(x => x.MasterRequestCode == id)
                ?? throw new CustomException(BasicDataRes.NotExistdata);
        }

        private PagingResult<WfMasterRequestDto> ToPage(IQueryable<WfMasterRequest> query, RequestSearchDto search)
        {
            var page = query.ToPagingResult(search.PagingRequest);
            return new PagingResult<WfMasterRequestDto> { Items = _mapper.Map<List<WfMasterRequestDto>>(page.Items), TotalCount = page.TotalCount };
        }

        /// <summary>
        /// Maps signatures with the names of their signers' employees in the request's language.
        /// </summary>
        private List<WfMasterRequestsSignatureDto> ToSignatureDtos(List<WfMasterRequestsSignature> signatures)
        {
            var userCodes = signatures.Select(x => x.UserCode).ToList();
            var users = _unitOfWork.WfCommenRepo.GetSecurityUsersQueryable().Where(x => userCodes.Contains(x.UserCode)).ToList();
            // Signers load in one query for the whole list; a user with no security user or no
            // employee gets an empty name.
            var result = _mapper.Map<List<WfMasterRequestsSignatureDto>>(signatures);
            foreach (var signature in result)
            {
                var employee = users.FirstOrDefault(x => x.UserCode == signature.UserCode)?.EmployeeNavigation;
                signature.UserName = employee == null ? string.Empty : WorkflowHelper.LocalName(employee.Name, employee.Arabic_Name);
            }
            return result;
        }
    }
}
