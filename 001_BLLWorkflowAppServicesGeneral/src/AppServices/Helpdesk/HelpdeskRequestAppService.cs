/*
 * Serves helpdesk requests, which are master requests that carry a helpdesk row, and treats a
 * master request without that row as missing. Reads go through GetHelpdeskRequest or a filtered
 * query. List shapes pass through ToDetails, which resolves employee, type and module names in
 * bulk. Writes copy LogData into the unit of work first and end with Commit, and Add and Edit
 * check the title before anything else. The caller sets LogData and SendMailData on the service,
 * and both must be in place before any write.
 */
using AutoMapper;
using BLL.Workflow._IAppServices;
using BLL.Workflow._IAppServices.Helpdesk;
using BLL.Workflow.Helper;
using DAL.Workflow;
using DAL.Workflow.Entities;
using DALTATO.Exceptions;
using DALTATO.ExtensionMethods.Paging;
using Models.Workflow;
using Models.Workflow.BasicData.Dto;
using Models.Workflow.BasicData.Resource;
using Models.Workflow.Helpdesk;
using Models.Workflow.Resource;
using SharedKernel.Global.Dto;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BLL.Workflow.AppServices.Helpdesk
{
    /// <summary>
    /// Helpdesk requests: a master request with its helpdesk row, signed along the signer path of
    /// its request type.
    /// </summary>
    public class HelpdeskRequestAppService : IHelpdeskRequestAppService, ILogData, ISendMailData
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMapper _mapper;
        public LogData LogData { get; set; }
        /// <summary>
        /// Read only by Add, which passes it to AddEmailNotification.
        /// </summary>
        public SendMailData SendMailData { get; set; }

        public HelpdeskRequestAppService(IUnitOfWork unitOfWork, IMapper mapper)
        {
            _unitOfWork = unitOfWork;
            _mapper = mapper;
        }

        public PagingResult<HelpdeskRequestDetailsDto> GetAll(RequestSearchDto search)
        {
            // Only rows with a helpdesk row reach Search, so both the page and TotalCount count
            // helpdesk requests alone.
            var page = _unitOfWork.WfMasterRequestRepo.GetWithDetailsQueryable()
                .Where(x => x.HelpdeskRequestNavigation != null).Search(search).ToPagingResult(search.PagingRequest);
            return new PagingResult<HelpdeskRequestDetailsDto> { Items = ToDetails(page.Items), TotalCount = page.TotalCount };
        }

        public Task<HelpdeskRequestDetailsDto> GetDetails(int id)
        {
            // Wrapping one request in a list lets it share ToDetails with the page;
            // GetHelpdeskRequest has already thrown for a missing id, so First always finds an
            // item.
            return Task.FromResult(ToDetails(new List<WfMasterRequest> { GetHelpdeskRequest(id) }).First());
        }

        public Task<HelpdeskRequestDto> GetHelpdesk(int id)
        {
            return Task.FromResult(_mapper.Map<HelpdeskRequestDto>(GetHelpdeskRequest(id).HelpdeskRequestNavigation));
        }

        public WfMasterRequestDto GetWithOutSigById(int id)
        {
            var request = _mapper.Map<WfMasterRequestDto>(GetHelpdeskRequest(id));
            // The signatures are loaded and mapped as usual; only the returned list is set to
            // null, not emptied.
            request.WfMasterRequestsSignatures = null;
            return request;
        }

        public Task<WfMasterRequestDto> GetById(int id)
        {
            return Task.FromResult(_mapper.Map<WfMasterRequestDto>(GetHelpdeskRequest(id)));
        }

        /// <summary>
        /// Adds the request as pending, with its signatures copied from the signer path. The mail
        /// to the first signer is queued after the first save, once the request has its code.
        /// </summary>
        public Task Add(WfMasterRequestDto value)
        {
            // Runs before any mapping, so a missing helpdesk row or a blank title leaves the unit
            // of work untouched.
            CheckTitle(value);
            _unitOfWork.LogData = LogData;
            var request = _mapper.Map<WfMasterRequest>(value);
            // value.Audit must be non-null here, or this line throws.
            request.RequestDate = value.Audit.CreationDate;
            request.RequestStatusCode = (int)RequestStatus.Pending;
            _unitOfWork.WfMasterRequestRepo.AddSignatures(request);
            _unitOfWork.WfMasterRequestRepo.Add(request);
            _unitOfWork.Commit();
            _unitOfWork.WfMasterRequestRepo.AddEmailNotification(request, SendMailData);
            _unitOfWork.Commit();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Changes the helpdesk data and the notes; the creation data and the signatures stay.
        /// </summary>
        public Task Edit(WfMasterRequestDto value)
        {
            CheckTitle(value);
            _unitOfWork.LogData = LogData;
            var request = GetHelpdeskRequest(value.MasterRequestCode);
            // CheckTitle has already proved the helpdesk row non-null. Pinning its key to the
            // stored request's code keeps the mapping below from writing whatever code the client
            // sent into the loaded row.
            value.HelpdeskRequestNavigation.MasterRequestCode = request.MasterRequestCode;
            _mapper.Map(value.HelpdeskRequestNavigation, request.HelpdeskRequestNavigation);
            request.Notes = value.Notes;
            request.Audit.ModifiedBy = value.Audit.ModifiedBy;
            request.Audit.ModificationDate = value.Audit.ModificationDate;
            _unitOfWork.Commit();
            return Task.CompletedTask;
        }

        public Task Remove(int id, int actionBy)
        {
            _unitOfWork.LogData = LogData;
            // GetHelpdeskRequest throws for ids without a helpdesk row, so this path cannot remove
            // a request of another type.
            _unitOfWork.WfMasterRequestRepo.RemoveWithDetails(GetHelpdeskRequest(id));
            _unitOfWork.Commit();
            return Task.CompletedTask;
        }

        public List<LookupDto> GetHelpdeskTypeList()
        {
            // Each name is picked by the current language through LocalName; the codes stay the
            // same in every language.
            return _unitOfWork.WfCommenRepo.GetHelpdeskTypes()
                .Select(x => new LookupDto { Code = x.HelpdeskTypeCode, Name = WorkflowHelper.LocalName(x.Name, x.Arabic_Name) }).ToList();
        }

        private static void CheckTitle(WfMasterRequestDto value)
        {
            // The null-conditional makes a missing helpdesk row fail with the same title message
            // as an empty or whitespace title.
            if (string.IsNullOrWhiteSpace(value.HelpdeskRequestNavigation?.Title))
                throw new CustomException(WorkflowCommonRes.TitleRequired);
        }

        private WfMasterRequest GetHelpdeskRequest(int id)
        {
            return _unitOfWork.WfMasterRequestRepo.GetWithDetailsQueryable()
                .FirstOrDefault(x => x.MasterRequestCode == id && x.HelpdeskRequestNavigation != null)
                ?? throw new CustomException(BasicDataRes.NotExistdata);
        }

        private List<HelpdeskRequestDetailsDto> ToDetails(List<WfMasterRequest> requests)
        {
            // Employees load in one query for all codes, and types and modules load whole once.
            // Rows are then matched in memory: rows by employees 7, 7 and 9 cause one query that
            // returns employees 7 and 9.
            var employeeCodes = requests.Select(x => x.EmployeeCode).ToList();
            var employees = _unitOfWork.WfCommenRepo.GetEmployeesQueryable().Where(x => employeeCodes.Contains(x.EmployeeCode)).ToList();
            var types = _unitOfWork.WfCommenRepo.GetHelpdeskTypes();
            var modules = _unitOfWork.WfCommenRepo.GetAllAppModules();
            return requests.Select(x =>
            {
                var helpdesk = x.HelpdeskRequestNavigation;
                var employee = employees.FirstOrDefault(e => e.EmployeeCode == x.EmployeeCode);
                // helpdesk is never null here, since both callers pass only requests that have a
                // helpdesk row.
                var type = types.FirstOrDefault(t => t.HelpdeskTypeCode == helpdesk.HelpdeskTypeCode);
                var module = modules.FirstOrDefault(m => m.AppModuleCode == helpdesk.AppModuleCode);
                // A missing employee, type or module gives an empty name rather than an error.
                return new HelpdeskRequestDetailsDto
                {
                    MasterRequestCode = x.MasterRequestCode,
                    RequestDate = x.RequestDate,
                    RequestStatusCode = x.RequestStatusCode,
                    Notes = x.Notes,
                    EmployeeCode = x.EmployeeCode,
                    EmployeeName = employee == null ? string.Empty : WorkflowHelper.LocalName(employee.Name, employee.Arabic_Name),
                    Title = helpdesk.Title,
                    HelpdeskTypeCode = helpdesk.HelpdeskTypeCode,
                    HelpdeskTypeName = type == null ? string.Empty : WorkflowHelper.LocalName(type.Name, type.Arabic_Name),
                    AppModuleCode = helpdesk.AppModuleCode,
                    AppModuleName = module == null ? string.Empty : WorkflowHelper.LocalName(module.Name, module.Arabic_Name),
                    HelpdeskStatusCode = helpdesk.HelpdeskStatusCode,
                    CustomerComment = helpdesk.CustomerComment
                };
            }).ToList();
        }
    }
}
