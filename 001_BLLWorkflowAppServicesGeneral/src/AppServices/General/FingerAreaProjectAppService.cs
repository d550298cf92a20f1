/*
 * Manages finger-area projects and their units: lookups, a single-record save guarded by duplicate
 * checks, removal, and bulk import from Excel workbooks. Each upload opens the first worksheet of
 * the given bytes and turns every row from row 2 onward into a DTO. Each row is validated against
 * the database as it is read, and the collected list is mapped to entities and added as one batch
 * before a single Commit. A failing row throws a CustomException before the batch is added, so a
 * bad file adds nothing. Save and Remove hand LogData to the unit of work before committing.
 */
using AutoMapper;
using DAL.Workflow;
using DAL.Workflow.Entities.General;
using DAL.Workflow.Entities;
using DAL.Workflow.Models;
using Microsoft.EntityFrameworkCore;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL.Workflow._IAppServices;
using BLL.Workflow._IAppServices.General;
using DALTATO.Exceptions;
using Models.Workflow.General;
using Models.Workflow.Resource;
using Models.Workflow;

namespace BLL.Workflow.AppServices.General
{
    public class FingerAreaProjectAppService : IFingerAreaProjectAppService, ILogData
    {
        private readonly IMapper _mapper;
        private readonly IUnitOfWork _unitOfWork;
        public LogData LogData { get; set; }
        public FingerAreaProjectAppService(IUnitOfWork unitOfWork, IMapper mapper)
        {
            _unitOfWork = unitOfWork;
            _mapper = mapper;
        }
        public FingerAreaProjectFAPDto GetById(int id)
        {
            var FingerArea = _unitOfWork.FingerAreaProjectRepo.GetById(id);
            return _mapper.Map<FingerAreaProjectFAPDto>(FingerArea);
        }

        /// <summary>
        /// Builds lightweight DTOs holding only the key and display names, with the project code
        /// appended after a hyphen. For example, Name "Tower" with ProjectCode "P01" becomes
        /// "Tower-P01". The fingerAreaCode filter, including the default 0, is passed straight to
        /// the repository.
        /// </summary>
        public IList<FingerAreaProjectFAPDto> GetAll(int fingerAreaCode = 0)
        {
            return _unitOfWork.FingerAreaProjectRepo.GetAll(fingerAreaCode).Select(x => new FingerAreaProjectFAPDto {
                FingerAreaProjectsCode = x.FingerAreaProjectsCode,
                ArabicName = x.ArabicName + "-" + x.ProjectCode,
                Name=x.Name+ "-"+ x.ProjectCode
            }).ToList();
        }
        /// <summary>
        /// Parameterless overload: returns every project fully mapped with AutoMapper, with no name
        /// decoration.
        /// </summary>
        public List<FingerAreaProjectsDto> GetAll()
        {
            List<FingerAreaProject> projectList = _unitOfWork.FingerAreaProjectRepo.GetAll();
            return _mapper.Map<List<FingerAreaProject>, List<FingerAreaProjectsDto>>(projectList);
        }

        public List<FingerAreaProjectFAPDto> GetAllSearch(FingerAreaProjectsSerchModel search)
        {
            List<FingerAreaProject> projectList = _unitOfWork.FingerAreaProjectRepo.GetAll(search);
            return _mapper.Map<List<FingerAreaProjectFAPDto>>(projectList);
        }

        /// <summary>
        /// Maps the model to an entity and runs both uniqueness checks on it before deciding
        /// between insert and update. An id of 0 means insert; any other id becomes the entity's
        /// key, so the update path ignores whatever key the model itself carried. Returns the value
        /// of Commit.
        /// </summary>
        public int Save(FingerAreaProjectFAPDto model, int id = 0)
        {
            // LogData is copied onto the unit of work before any change is tracked, so the Commit
            // below sees it.
            _unitOfWork.LogData = LogData;
            FingerAreaProject fingerArea = _mapper.Map<FingerAreaProject>(model);
            if (_unitOfWork.FingerAreaProjectRepo.IsProjectCodeExist(fingerArea))
            {
                throw new CustomException(WorkflowCommonRes.ProjectCodeAlreadyExist);
            }
            if (_unitOfWork.FingerAreaProjectRepo.CheckUsedCostCenterInAnotherProject(fingerArea))
            {
                throw new CustomException(WorkflowCommonRes.MsgCantUsedCostCenterInAnotherProject);
            }

            if (id == 0)
            {
                _unitOfWork.FingerAreaProjectRepo.Add(fingerArea);
            }
            else
            {
                fingerArea.FingerAreaProjectsCode = id;
                _unitOfWork.FingerAreaProjectRepo.Edit(fingerArea);
            }
            var result = _unitOfWork.Commit();
            // Written back after Commit so the caller's model carries the entity's key, including
            // for a newly inserted row.
            model.FingerAreaProjectsCode = fingerArea.FingerAreaProjectsCode;

            return result;

        }

       

        /// <summary>
        /// Reads only Worksheets[0] from the uploaded bytes. All rows are validated into
        /// excelDataList first, and only then mapped to FingerAreaProject entities, added together
        /// and committed once. The return value is Commit's result.
        /// </summary>
        public int UploadProjectFile(byte[] bytes, int actionBy, DateTime actionDate)
        {
            // EPPlus requires a license context to be set before an ExcelPackage is used, so it is
            // set on every call.
            ExcelPackage.LicenseContext = LicenseContext.Commercial;
            using (ExcelPackage package = new ExcelPackage(new MemoryStream(bytes)))
            {
                ExcelWorksheet worksheet = package.Workbook.Worksheets[0];
                List<FingerAreaProjectFAPDto> excelDataList = new List<FingerAreaProjectFAPDto>();
                #region Validate uploaded file data
                ValidateProjectsUploadFile(worksheet, excelDataList, actionBy, actionDate);                
                #endregion
                var Projectrelated = _mapper.Map<List<FingerAreaProject>>(excelDataList);
                _unitOfWork.FingerAreaProjectRepo.Add(Projectrelated);
                return _unitOfWork.Commit();
            }
        }

        /// <summary>
        /// Row 1 is treated as a header; rows 2 through Dimension.End.Row are read. The columns
        /// are: 1 Arabic name, 2 name, 3 cost center code, 4 project code. Every row becomes an
        /// active project whose audit creator and date come from the arguments. Rows are checked
        /// one at a time, and the first bad row stops the loop by throwing.
        /// </summary>
        private void ValidateProjectsUploadFile(ExcelWorksheet worksheet, List<FingerAreaProjectFAPDto> excelDataList, int actionBy, DateTime actionDate)
        {
            // All cost center codes are loaded once, so each row's check is an in-memory list
            // lookup rather than a query.
            var costCenters = _unitOfWork.WfCommenRepo.GetCostCenterQueryable().Select(x => x.CostCenter1).ToList();
            for (int j = 2; j <= worksheet.Dimension.End.Row; j++)
            {
                string ArabicName = worksheet.Cells[j, 1].Text;
                string Name = worksheet.Cells[j, 2].Text;
                string CostCenterCode = worksheet.Cells[j, 3].Text;
                string ProjectCode = worksheet.Cells[j, 4].Text;

                FingerAreaProjectFAPDto ProjectsData = new FingerAreaProjectFAPDto
                {
                    ArabicName = ArabicName,
                    Name = Name,
                    ProjectCode = ProjectCode,
                    CostCenterCode = CostCenterCode,
                    Audit = new CreateModifyDto { CreatedBy = actionBy, CreationDate = actionDate },
                    IsActive = true
                };
                ValidateProjectsData(ProjectsData, costCenters);
                excelDataList.Add(ProjectsData);
            }
        }

        /// <summary>
        /// Checks run in this order: name, Arabic name, project code, cost center present, cost
        /// center known, project code unused. The first failure throws. The cost center match is an
        /// exact string comparison against the preloaded list. The duplicate message appends the
        /// code, e.g. " (P01) ".
        /// </summary>
        private void ValidateProjectsData(FingerAreaProjectFAPDto excelData, List<string> costCenters)
        {
            if (string.IsNullOrEmpty(excelData.Name))
            {
                throw new CustomException(WorkflowCommonRes.NameRequired);
            }
            if (string.IsNullOrEmpty(excelData.ArabicName))
            {
                throw new CustomException(WorkflowCommonRes.Arabic_NameRequired);
            }
            if (string.IsNullOrEmpty(excelData.ProjectCode))
            {
                throw new CustomException(WorkflowCommonRes.ProjectCodeRequired);
            }
            if (string.IsNullOrEmpty(excelData.CostCenterCode))
            {
                throw new CustomException(WorkflowCommonRes.CostCenterRequired);
            }
            if (!string.IsNullOrEmpty(excelData.CostCenterCode) && !costCenters.Any(x => x == excelData.CostCenterCode))
            {
                throw new CustomException(string.Format(WorkflowCommonRes.MsgCostCenterNotExists, excelData.CostCenterCode));
            }
            // The DTO is mapped only because IsProjectCodeExist takes an entity; this instance is
            // not added anywhere.
            var fingerArea = _mapper.Map<FingerAreaProject>(excelData);
            if (_unitOfWork.FingerAreaProjectRepo.IsProjectCodeExist(fingerArea))
            {
                throw new CustomException(WorkflowCommonRes.ProjectCodeAlreadyExist + " ("+ excelData.ProjectCode+") ");
            }
        }

        /// <summary>
        /// Same flow as UploadProjectFile, but for units. The mapped FingerAreaUnit list is added
        /// through FingerAreaProjectRepo.
        /// </summary>
        public int UploadProjectUnitFile(byte[] bytes, int actionBy, DateTime actionDate)
        {
            ExcelPackage.LicenseContext = LicenseContext.Commercial;
            using (ExcelPackage package = new ExcelPackage(new MemoryStream(bytes)))
            {
                ExcelWorksheet worksheet = package.Workbook.Worksheets[0];
                List<FingerAreaUnitFAPDto> excelDataList = new List<FingerAreaUnitFAPDto>();
                #region Validate uploaded file data
                ValidateProjectUnitFile(worksheet, excelDataList, actionBy, actionDate);
                #endregion
                var ProjectUnitrelated = _mapper.Map<List<FingerAreaUnit>>(excelDataList);
                _unitOfWork.FingerAreaProjectRepo.Add(ProjectUnitrelated);
                return _unitOfWork.Commit();
            }
        }

        /// <summary>
        /// The columns are: 1 project code, 2 unit code, 3 unit number. Each project code is
        /// resolved to its FingerAreaProjectsCode against all projects loaded once before the loop.
        /// An unknown code throws with the code in the message. The method either returns true or
        /// throws.
        /// </summary>
        private bool ValidateProjectUnitFile(ExcelWorksheet worksheet, List<FingerAreaUnitFAPDto> excelDataList, int actionBy, DateTime actionDate)
        {
            var Projects = _unitOfWork.FingerAreaProjectRepo.GetAll();
            for (int j = 2; j <= worksheet.Dimension.End.Row; j++)
            {
                string ProjectCode = worksheet.Cells[j, 1].Text;
                string UnitCode = worksheet.Cells[j, 2].Text;
                string UnitNumber = worksheet.Cells[j, 3].Text;
                if (string.IsNullOrEmpty(ProjectCode))
                {
                    throw new CustomException(WorkflowCommonRes.ProjectCodeRequired);
                }
                // An exact ProjectCode match is required; if several projects share a code, the
                // first one returned is used.
                var project = Projects.FirstOrDefault(x => x.ProjectCode == ProjectCode);
                if (project == null)
                {
                    throw new CustomException(string.Format(WorkflowCommonRes.ProjectCodeNotFoundFingerAreaProjectMsg, ProjectCode));
                }
                FingerAreaUnitFAPDto ProjectUnitData = new FingerAreaUnitFAPDto
                {
                    FingerAreaProjectCode = project.FingerAreaProjectsCode,
                    UnitCode = UnitCode,
                    UnitNumber = UnitNumber,
                    Audit = new CreateModifyDto { CreatedBy = actionBy, CreationDate = actionDate }
                };
                ValidateProjectUnitData(ProjectUnitData, ProjectCode);
                excelDataList.Add(ProjectUnitData);
            }
            return true;
        }

        /// <summary>
        /// Unit number is required, while an empty unit code is let through here. The duplicate
        /// check uses the repository's unit-code lookup, and its message appends the project code,
        /// not the unit code.
        /// </summary>
        private void ValidateProjectUnitData(FingerAreaUnitFAPDto excelData, string ProjectCode)
        {
            if (string.IsNullOrEmpty(excelData.UnitNumber))
            {
                throw new CustomException(WorkflowCommonRes.UnitNumberRequired);
            }

            var projectUnit = _mapper.Map<FingerAreaUnit>(excelData);
            if (_unitOfWork.FingerAreaProjectRepo.IsFingerAreaUnitsCodeExist(projectUnit))
            {
                throw new CustomException(WorkflowCommonRes.ProjectUnitsAlreadyExistMsg + " (" + ProjectCode + ") ");
            }
        }

        /// <summary>
        /// Throws a CustomException when the id is not found instead of removing nothing; otherwise
        /// returns Commit's result.
        /// </summary>
        public int Remove(int id)
        {
            _unitOfWork.LogData = LogData;
            var FingerAreaProject = _unitOfWork.FingerAreaProjectRepo.GetById(id) ?? throw new CustomException(Models.Workflow.BasicData.Resource.BasicDataRes.NotExistdata);
            _unitOfWork.FingerAreaProjectRepo.Remove(FingerAreaProject);
            return _unitOfWork.Commit();
        }

        /// <summary>
        /// Exposes the same unit-code existence check that the unit upload applies row by row,
        /// taking a model instead of an entity.
        /// </summary>
        public bool IsFingerAreaUnitsCodeExist(FingerAreaUnitModel model)
        {
            var fingerAreaUnits = _mapper.Map<FingerAreaUnit>(model);
            return _unitOfWork.FingerAreaProjectRepo.IsFingerAreaUnitsCodeExist(fingerAreaUnits);
        }
    }
}
