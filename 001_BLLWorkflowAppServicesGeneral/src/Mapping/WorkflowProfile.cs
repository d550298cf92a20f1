/*
 * Declares the AutoMapper maps between workflow entities and their DTOs; ReverseMap pairs map both
 * ways, and the others map only from the left type to the right.
 */
using AutoMapper;
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.General;
using Models.Workflow;
using Models.Workflow.General;
using Models.Workflow.Helpdesk;

namespace BLL.Workflow.Mapping
{
    public class WorkflowProfile : Profile
    {
        public WorkflowProfile()
        {
            // Lets the nested Audit of a request map to and from its CreateModifyDto.
            CreateMap<CreateModifyDto, Audit>().ReverseMap();
            CreateMap<FingerAreaProject, FingerAreaProjectFAPDto>().ReverseMap();
            CreateMap<FingerAreaProject, FingerAreaProjectsDto>();
            CreateMap<FingerAreaUnitFAPDto, FingerAreaUnit>();
            CreateMap<FingerAreaUnitModel, FingerAreaUnit>();
            CreateMap<LogExceptionFile, LogExceptionFileDto>().ReverseMap();
            CreateMap<WfMasterRequest, WfMasterRequestDto>().ReverseMap();
            CreateMap<HelpdeskRequest, HelpdeskRequestDto>().ReverseMap();
            CreateMap<WfMasterRequestsSignature, WfMasterRequestsSignatureDto>().ReverseMap();
            // One way only; used to build the employee list of a canceled request.
            CreateMap<Employee, EmployeeDto>();
        }
    }
}
