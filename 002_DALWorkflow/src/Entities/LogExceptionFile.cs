/*
 * Maps exception-file log rows and the two lookups they may point to, request types and system
 * menus. Each log row links to at most one of each through nullable codes, and each lookup lists
 * the rows that point to it. The AddTabelLogExceptionFile migration creates the matching table,
 * keys and indexes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Workflow.Entities
{
    public class LogExceptionFile
    {
        public int LogExceptionFilesCode { get; set; }
        public string FileName { get; set; }
        public int EntityCode { get; set; }
        public int AppModuleCode { get; set; }
        /// <summary>
        /// Both codes are nullable, so a row may name neither a request type nor a menu; the
        /// matching navigations are then null.
        /// </summary>
        public int? RequestTypeCode { get; set; }
        public int? SystemMenuCode { get; set; }
        public string Title { get; set; }
        public string ErrorMessage { get; set; }
        public string SourceFile { get; set; }
        public string DestinationFile { get; set; }
        /// <summary>
        /// Stored as tinyint with default 0 by the migration.
        /// </summary>
        public byte SyncStatus { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime? ResolvedDate { get; set; }
        public WfRequestType RequestTypeCodeNavigation { get; set; }
        public SystemMenu SystemMenuCodeNavigation { get; set; }
    }

    /// <summary>
    /// A kind of request, with the system menu that its screens belong to.
    /// </summary>
    [Table("WF_RequestType")]
    public class WfRequestType
    {
        [Key]
        public int RequestTypeCode { get; set; }
        public string RequestTypeName { get; set; }
        public string RequestTypeNameEn { get; set; }
        public int SystemMenuCode { get; set; }
        public List<LogExceptionFile> LogExceptionFiles { get; set; }
    }

    [Table("SystemMenu")]
    public class SystemMenu
    {
        [Key]
        public int SystemMenuCode { get; set; }
        public string Name { get; set; }
        public string Arabic_Name { get; set; }
        public List<LogExceptionFile> LogExceptionFiles { get; set; }
    }
}
