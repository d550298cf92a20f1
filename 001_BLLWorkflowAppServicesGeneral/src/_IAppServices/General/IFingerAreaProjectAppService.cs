/*
 * Contract for finger area projects: lookups, search, saving, removal, file uploads for projects
 * and units, and a unit-code existence check.
 */
using DAL.Workflow.Models;
using Models.Workflow.General;
using System;
using System.Collections.Generic;

namespace BLL.Workflow._IAppServices.General
{
    public interface IFingerAreaProjectAppService
    {
        FingerAreaProjectFAPDto GetById(int id);
        IList<FingerAreaProjectFAPDto> GetAll(int fingerAreaCode = 0);
        /// <summary>
        /// A bare GetAll() call binds to this overload, since C# prefers the candidate that needs
        /// no default argument.
        /// </summary>
        List<FingerAreaProjectsDto> GetAll();
        List<FingerAreaProjectFAPDto> GetAllSearch(FingerAreaProjectsSerchModel search);
        int Save(FingerAreaProjectFAPDto model, int id = 0);
        int UploadProjectFile(byte[] bytes, int actionBy, DateTime actionDate);
        int UploadProjectUnitFile(byte[] bytes, int actionBy, DateTime actionDate);
        int Remove(int id);
        bool IsFingerAreaUnitsCodeExist(FingerAreaUnitModel model);
    }
}
