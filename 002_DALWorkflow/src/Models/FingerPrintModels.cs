/*
 * Plain data carriers for project attendance: a paged search filter, result rows for the log list,
 * check-in and check-out inputs, area points, check-point log rows, login and logout pairs, and a
 * project filter. They hold no logic. Check-ins and check-outs are linked by ids, with the logout
 * id nullable in every model that carries it.
 */
using SharedKernel.Global.Dto;
using System;
using System.Collections.Generic;

namespace DAL.Workflow.Models
{
    public class RequestSearchModel
    {
        public string SrchDivision { get; set; }
        public string SrchSection { get; set; }
        public string SrchDepartment { get; set; }
        public int? SrchEmployeeId { get; set; }
        public DateTime? SrchFromDate { get; set; }
        public DateTime? SrchToDate { get; set; }
        /// <summary>
        /// Initialized so a search that sets no paging still asks for page 1; other PagingRequest
        /// values keep their own defaults.
        /// </summary>
        public PagingRequest PagingRequest { get; set; } = new PagingRequest { Page = 1 };
    }

    public class EmployeeFingerAreaPointgModel
    {
        public int EmployeeCode { get; set; }
        public DateTime CheckDateTime { get; set; }
        public int FingerAreaCheckPointLogCode { get; set; }
        /// <summary>
        /// Longitude comes before Latitude here, the reverse of the other models, so set them by
        /// name.
        /// </summary>
        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public string DeviceMacAddress { get; set; }
        public string EmployeeNameEn { get; set; }
        public string EmployeeNameAr { get; set; }
        public string CheckPointURL { get; set; }
        public string FingerAreaNameEn { get; set; }
        public string FingerAreaNameAr { get; set; }
        public bool IsManual { get; set; }
        public int? LogoutId { get; set; }
        public string ProjectNameEn { get; set; }
        public string ProjectNameAr { get; set; }
        public DateTime? CheckDateOutTime { get; set; }
        public int TotalCount { get; set; }
    }

    public class FingerPrintInProjectModel
    {
        public int? FingerAreaCheckPointLogCode { get; set; }
        public int EmployeeCode { get; set; }
        public DateTime CheckDateTime { get; set; }
        /// <summary>
        /// A plain DateTime, so when not set it is DateTime.MinValue rather than null.
        /// </summary>
        public DateTime CheckDateTimeOut { get; set; }
        public int FingerAreaCode { get; set; }
        public int FingerAreaProjectsCode { get; set; }
        public int FingerAreaLogId { get; set; }
        public int? LogoutId { get; set; }
        /// <summary>
        /// Neither list is initialized; both stay null unless the caller sets them.
        /// </summary>
        public List<int> PositionTasksCodeLst { get; set; }
        public List<int> FingerAreaUnitsCodeLst { get; set; }
    }

    public class FingerPrintOutProjectModel
    {
        public int LogInId { get; set; }
        public int? LogoutId { get; set; }
        public DateTime CheckDateTimeOut { get; set; }
    }

    public class FingerAreaPointModel
    {
        public int FingerAreaCode { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>
    /// A row of FingerAreaCheckPointLogs: a check-in (DirectionType 0) or a check-out (1).
    /// </summary>
    public class FingerAreaCheckPointLogModel
    {
        public int? FingerAreaCheckPointLogCode { get; set; }
        public int EmployeeCode { get; set; }
        public int DirectionType { get; set; }
        public DateTime CheckDateTime { get; set; }
        public string DeviceMacAddress { get; set; }
        public int FingerAreaCode { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>
        /// Only stored here; nothing in this model computes it from the coordinates.
        /// </summary>
        public bool IsCheckPointInPolygon { get; set; }
        public bool IsManual { get; set; }
        public string CheckPointURL { get; set; }
        /// <summary>
        /// CreatedBy and CreationDate always hold a value; ModifiedBy and ModificationDate are
        /// nullable.
        /// </summary>
        public int CreatedBy { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime? ModificationDate { get; set; }
        public int? ModifiedBy { get; set; }
        public string Note { get; set; }
        public int? TimeCheckInOutPureDataId { get; set; }
    }

    public class FingerAreaLogsModel
    {
        public int FingerAreaLogId { get; set; }
        public int FingerAreaProjectsCode { get; set; }
        public int LoginId { get; set; }
        public int? LogoutId { get; set; }
        public bool IsSynced { get; set; }
    }

    /// <summary>
    /// Filter for FingerAreaProjectRepo.GetAll(search): a null or empty field is skipped there,
    /// Name matches part of either project name, and the two codes must match exactly.
    /// </summary>
    public class FingerAreaProjectsSerchModel
    {
        public string Name { get; set; }
        public string ProjectCode { get; set; }
        public string CostCenterCode { get; set; }
    }
}
