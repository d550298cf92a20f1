/*
 * Logged file errors in three shapes: the editable record, a detail view with names resolved, and
 * a grid row that adds the raw codes back.
 */
using System;

namespace Models.Workflow.General
{
    public class LogExceptionFileDto
    {
        /// <summary>
        /// Nullable here, unlike in the detail shapes.
        /// </summary>
        public int? LogExceptionFilesCode { get; set; }
        public string FileName { get; set; }
        public int EntityCode { get; set; }
        public int AppModuleCode { get; set; }
        public int? RequestTypeCode { get; set; }
        public int? SystemMenuCode { get; set; }
        public string Title { get; set; }
        public string ErrorMessage { get; set; }
        public string SourceFile { get; set; }
        public string DestinationFile { get; set; }
        /// <summary>
        /// Kept as a raw byte; the detail shapes add its display name beside it.
        /// </summary>
        public byte SyncStatus { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime? ResolvedDate { get; set; }
    }

    /// <summary>
    /// Holds names in place of the record's AppModuleCode, RequestTypeCode and SystemMenuCode.
    /// </summary>
    public class LogExceptionFileDetailDto
    {
        public int LogExceptionFilesCode { get; set; }
        public string FileName { get; set; }
        public int EntityCode { get; set; }
        public string Title { get; set; }
        public string ErrorMessage { get; set; }
        public string SourceFile { get; set; }
        public string DestinationFile { get; set; }
        public byte SyncStatus { get; set; }
        public string SyncStatusName { get; set; }
        public string SystemModuleName { get; set; }
        public string SystemMenuName { get; set; }
        public string RequestTypeName { get; set; }
    }

    /// <summary>
    /// Inherits the detail shape and adds the codes back, together with IsRTL.
    /// </summary>
    public class LogExceptionFileGridDto : LogExceptionFileDetailDto
    {
        public int AppModuleCode { get; set; }
        public int? RequestTypeCode { get; set; }
        public int? SystemMenuCode { get; set; }
        public bool IsRTL { get; set; }
    }
}
