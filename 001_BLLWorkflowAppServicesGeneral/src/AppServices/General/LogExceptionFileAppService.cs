/*
 * Serves exception-log file records through a paged grid list with optional quick search, a detail
 * view, a plain lookup, save and delete. Menu, request type, module and sync status names are
 * shown in Arabic when the current application language is Arabic, otherwise in English. Module
 * names are not part of the database projection; they are matched in memory from the app-module
 * list. Save and Delete hand LogData to the unit of work before committing.
 */
using AutoMapper;
using DAL.Workflow;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using BLL.Workflow._IAppServices;
using BLL.Workflow._IAppServices.General;
using DALTATO.ExtensionMethods.Paging;
using SharedKernel.Global.Dto;
using Models.Workflow.General;
using Models.Workflow.Resource;
using SharedKernel.Global.Entities;
using DALTATO.Exceptions;
using SharedKernel.Global.Resource;
using DAL.Workflow.Entities;
using System.Linq.Expressions;

namespace BLL.Workflow.AppServices.General
{
    public class LogExceptionFileAppService : ILogExceptionFileAppService, ILogData
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMapper _mapper;
        public LogData LogData { get; set; }
        public LogExceptionFileAppService(IUnitOfWork unitOfWork, IMapper mapper)
        {
            _unitOfWork = unitOfWork;
            _mapper = mapper;
        }

        /// <summary>
        /// The query runs read-only with AsNoTracking. Quick search applies only when IsQuickSearch
        /// is set and the text is non-empty. It matches a substring of FileName or of EntityCode's
        /// text, so "12" finds entity 412. The projection is then paged with search.PagingRequest.
        /// </summary>
        public PagingResult<LogExceptionFileGridDto> GetAll(QuickSearchDto search)
        {
            var queryData = _unitOfWork.LogExceptionFileRepo.GetAllQueryable().AsNoTracking();

            if (!string.IsNullOrEmpty(search.SrchQuickSearch) && search.IsQuickSearch)
                queryData = queryData.Where(x => x.FileName.Contains(search.SrchQuickSearch) || x.EntityCode.ToString().Contains(search.SrchQuickSearch));

            bool isArabic = ApplicationContext.AppConfiguration.CurrentLanguage == Languages.Arabic;
            var appModuleLst = _unitOfWork.WfCommenRepo.GetAllAppModules();
            // Sync status maps 0 to New and 1 to Resolved; every other value shows as Failed.
            var results = queryData.Select(x => new LogExceptionFileGridDto()
            {
                LogExceptionFilesCode = x.LogExceptionFilesCode,
                FileName = x.FileName,
                EntityCode = x.EntityCode,
                AppModuleCode = x.AppModuleCode,
                RequestTypeCode = x.RequestTypeCode,
                Title = x.Title,
                ErrorMessage = x.ErrorMessage,
                SourceFile = x.SourceFile,
                DestinationFile = x.DestinationFile,
                SystemMenuCode = x.SystemMenuCode,
                SyncStatus = x.SyncStatus,
                SystemMenuName = x.SystemMenuCodeNavigation == null ? string.Empty : (isArabic ? x.SystemMenuCodeNavigation.Arabic_Name : x.SystemMenuCodeNavigation.Name),
                RequestTypeName = x.RequestTypeCodeNavigation == null ? string.Empty : (isArabic ? x.RequestTypeCodeNavigation.RequestTypeName : x.RequestTypeCodeNavigation.RequestTypeNameEn),
                SyncStatusName = x.SyncStatus == 0 ? WorkflowCommonRes.StatusNew : (x.SyncStatus == 1 ? WorkflowCommonRes.StatusResolved : WorkflowCommonRes.StatusFailed),
            }).ToPagingResult(search.PagingRequest);

            // Module names are filled only for the items on the returned page. ToDictionary throws
            // if two modules share an AppModuleCode. A code missing from the dictionary gets an
            // empty name, and every item's IsRTL follows the current language.
            var modulesDict = appModuleLst.ToDictionary(z => z.AppModuleCode);
            foreach (var result in results.Items)
            {
                result.IsRTL = isArabic;
                if (modulesDict.TryGetValue(result.AppModuleCode, out AppModule appModule))
                {
                    result.SystemModuleName = isArabic ? appModule.Arabic_Name : appModule.Name;
                }
                else
                {
                    result.SystemModuleName = string.Empty;
                }
            }
            return results;
        }

        public LogExceptionFileDto GetById(int id)
        {
            var LogExceptionFile = _unitOfWork.LogExceptionFileRepo.GetById(id);
            return _mapper.Map<LogExceptionFileDto>(LogExceptionFile);
        }

        /// <summary>
        /// The navigations are loaded with Include because this entity is read outside a query
        /// projection. A missing id returns null here, whereas Delete throws. Null source or
        /// destination files become empty strings, and the module is found by a linear search of
        /// all modules.
        /// </summary>
        public LogExceptionFileDetailDto GetDetailById(int id)
        {
            var entity = _unitOfWork.LogExceptionFileRepo.GetAllQueryable().Include(x=>x.RequestTypeCodeNavigation).Include(x=>x.SystemMenuCodeNavigation).AsNoTracking().FirstOrDefault(x => x.LogExceptionFilesCode == id);
            if (entity == null) return null;
            bool isArabic = ApplicationContext.AppConfiguration.CurrentLanguage == Languages.Arabic;
            var appModule = _unitOfWork.WfCommenRepo.GetAllAppModules().FirstOrDefault(z => z.AppModuleCode == entity.AppModuleCode);
            return new LogExceptionFileDetailDto
            {
                LogExceptionFilesCode = entity.LogExceptionFilesCode,
                EntityCode = entity.EntityCode,
                FileName = entity.FileName,
                Title = entity.Title,
                ErrorMessage = entity.ErrorMessage,
                DestinationFile = entity.DestinationFile??string.Empty,
                SourceFile = entity.SourceFile ?? string.Empty,
                SyncStatus = entity.SyncStatus,
                SystemModuleName = appModule == null ? string.Empty : (isArabic ? appModule.Arabic_Name : appModule.Name),
                SystemMenuName = entity.SystemMenuCodeNavigation == null ? string.Empty : (isArabic ? entity.SystemMenuCodeNavigation.Arabic_Name : entity.SystemMenuCodeNavigation.Name),
                RequestTypeName = entity.RequestTypeCodeNavigation == null ? string.Empty : (isArabic ? entity.RequestTypeCodeNavigation.RequestTypeName : entity.RequestTypeCodeNavigation.RequestTypeNameEn),
                SyncStatusName = entity.SyncStatus==0?WorkflowCommonRes.StatusNew: (entity.SyncStatus == 1? WorkflowCommonRes.StatusResolved:WorkflowCommonRes.StatusFailed),
            };
        }
        /// <summary>
        /// Whether model.LogExceptionFilesCode has a value decides between Edit and Add; Edit takes
        /// the key from the mapped entity. Commit's result is not returned.
        /// </summary>
        public void Save(LogExceptionFileDto model)
        {
            _unitOfWork.LogData = LogData;
            var entity = _mapper.Map<LogExceptionFile>(model);
            if (model.LogExceptionFilesCode.HasValue)
            {
                _unitOfWork.LogExceptionFileRepo.Edit(entity.LogExceptionFilesCode, entity);
            }
            else
            {
                _unitOfWork.LogExceptionFileRepo.Add(entity);
            }
            _unitOfWork.Commit();
        }

        /// <summary>
        /// A missing id throws a CustomException carrying the no-data message before anything is
        /// removed.
        /// </summary>
        public void Delete(int id)
        {
            _unitOfWork.LogData = LogData;
            var model = _unitOfWork.LogExceptionFileRepo.GetById(id) ?? throw new CustomException(CommonRes.MsgNoData);
            _unitOfWork.LogExceptionFileRepo.Remove(model);
            _unitOfWork.Commit();
        }
    }
}
