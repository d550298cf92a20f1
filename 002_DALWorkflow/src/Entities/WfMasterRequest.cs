using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Workflow.Entities
{
    public enum RequestStatus
    {
        Pending = 1,
        Approved = 2,
        Rejected = 3,
        Canceled = 4
    }

    /// <summary>
    /// A request of any type, signed in order by the signers that its type's path lists.
    /// </summary>
    [Table("WF_MasterRequest")]
    public class WfMasterRequest
    {
        [Key]
        public int MasterRequestCode { get; set; }
        public int RequestTypeCode { get; set; }
        public int EmployeeCode { get; set; }
        public DateTime RequestDate { get; set; }
        public int RequestStatusCode { get; set; }
        public string Notes { get; set; }
        public Audit Audit { get; set; }
        public HelpdeskRequest HelpdeskRequestNavigation { get; set; }
        public List<WfMasterRequestsSignature> WfMasterRequestsSignatures { get; set; }
    }

    public class HelpdeskRequest
    {
        public int MasterRequestCode { get; set; }
        public string Title { get; set; }
        public int AppModuleCode { get; set; }
        public int HelpdeskTypeCode { get; set; }
        public int HelpdeskStatusCode { get; set; }
        public int? AzureDevOpsWorkItemId { get; set; }
        public string AzureDevOpsUrl { get; set; }
        public string CustomerComment { get; set; }
        public DateTime? SyncedAt { get; set; }
        public WfMasterRequest MasterRequestCodeNavigation { get; set; }
    }

    /// <summary>
    /// One signer's place on a request. Turn is 1 on the one signature that waits for its signer;
    /// SignatureStatusCode stays null until that signer approves or rejects.
    /// </summary>
    [Table("WF_MasterRequestsSignature")]
    public class WfMasterRequestsSignature
    {
        [Key]
        public int MasterRequestsSignatureCode { get; set; }
        public int MasterRequestCode { get; set; }
        public int UserCode { get; set; }
        public int SignatureOrder { get; set; }
        public int Turn { get; set; }
        public int? SignatureStatusCode { get; set; }
        public DateTime? SignatureDate { get; set; }
        public string SignatureTime { get; set; }
        public string SignatureDateHijri { get; set; }
        public string Notes { get; set; }
        [ForeignKey(nameof(MasterRequestCode))]
        public WfMasterRequest MasterRequestCodeNavigation { get; set; }
    }

    /// <summary>
    /// The signers of a request type, in signing order.
    /// </summary>
    [Table("WF_SignaturePath")]
    public class WfSignaturePath
    {
        [Key]
        public int SignaturePathCode { get; set; }
        public int RequestTypeCode { get; set; }
        public int UserCode { get; set; }
        public int SignatureOrder { get; set; }
    }

    [Table("WF_HelpdeskType")]
    public class HelpdeskType
    {
        [Key]
        public int HelpdeskTypeCode { get; set; }
        public string Name { get; set; }
        public string Arabic_Name { get; set; }
    }

    /// <summary>
    /// A mail waiting to be sent by the mail program to the user whose turn it is.
    /// </summary>
    [Table("WF_EmailNotification")]
    public class EmailNotification
    {
        [Key]
        public int EmailNotificationCode { get; set; }
        public int RequestTypeCode { get; set; }
        public DateTime NotificationDate { get; set; }
        public int PendingCount { get; set; }
        public int SendToUserCode { get; set; }
        public int SendToLevel { get; set; }
        public bool PendingForSent { get; set; }
        public string RequestCodes { get; set; }
    }
}
