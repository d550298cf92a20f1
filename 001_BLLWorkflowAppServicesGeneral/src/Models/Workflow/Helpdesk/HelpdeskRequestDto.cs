/*
 * Two helpdesk shapes: the editable row stored with a master request, and a read shape that
 * combines the request and the row with resolved names.
 */
using System;

namespace Models.Workflow.Helpdesk
{
    public class HelpdeskRequestDto
    {
        /// <summary>
        /// Shares the master request's code; Edit overwrites it with the stored request's code
        /// before mapping.
        /// </summary>
        public int MasterRequestCode { get; set; }
        public string Title { get; set; }
        public int AppModuleCode { get; set; }
        public int HelpdeskTypeCode { get; set; }
        public int HelpdeskStatusCode { get; set; }
        public int? AzureDevOpsWorkItemId { get; set; }
        public string AzureDevOpsUrl { get; set; }
        public string CustomerComment { get; set; }
        public DateTime? SyncedAt { get; set; }
    }

    /// <summary>
    /// A helpdesk request with the names of its type, module and employee in the request's language.
    /// </summary>
    public class HelpdeskRequestDetailsDto
    {
        public int MasterRequestCode { get; set; }
        public DateTime RequestDate { get; set; }
        public int RequestStatusCode { get; set; }
        public string Notes { get; set; }
        public int EmployeeCode { get; set; }
        /// <summary>
        /// Empty, not null, when no employee matches; the type and module names behave the same
        /// way.
        /// </summary>
        public string EmployeeName { get; set; }
        public string Title { get; set; }
        public int HelpdeskTypeCode { get; set; }
        public string HelpdeskTypeName { get; set; }
        public int AppModuleCode { get; set; }
        public string AppModuleName { get; set; }
        public int HelpdeskStatusCode { get; set; }
        public string CustomerComment { get; set; }
    }
}
