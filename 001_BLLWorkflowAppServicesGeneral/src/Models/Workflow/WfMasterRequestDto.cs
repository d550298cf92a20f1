/*
 * The request shapes shared by the workflow services: the master request with its audit, helpdesk
 * row and signatures, one signature, the search filters, and small result types.
 */
using Models.Workflow.Helpdesk;
using SharedKernel.Global.Dto;
using System;
using System.Collections.Generic;

namespace Models.Workflow
{
    public class WfMasterRequestDto
    {
        public int MasterRequestCode { get; set; }
        public int RequestTypeCode { get; set; }
        public int EmployeeCode { get; set; }
        public DateTime RequestDate { get; set; }
        public int RequestStatusCode { get; set; }
        public string Notes { get; set; }
        public CreateModifyDto Audit { get; set; }
        public HelpdeskRequestDto HelpdeskRequestNavigation { get; set; }
        /// <summary>
        /// Set to null by GetWithOutSigById rather than emptied.
        /// </summary>
        public List<WfMasterRequestsSignatureDto> WfMasterRequestsSignatures { get; set; }

        /// <summary>
        /// An edit keeps the creation data already held and takes only who changed it and when.
        /// </summary>
        public void SetAuditProperties(CreateModifyDto audit, bool isEdit)
        {
            // With no Audit yet, even an edit takes the given object whole and keeps the
            // reference: a LastModifyData audit then leaves CreatedBy at 0 and CreationDate at its
            // default.
            if (isEdit && Audit != null)
            {
                Audit.ModifiedBy = audit.ModifiedBy;
                Audit.ModificationDate = audit.ModificationDate;
            }
            else
            {
                Audit = audit;
            }
        }

        public void SetEditAuditProperties(CreateModifyDto audit)
        {
            SetAuditProperties(audit, true);
        }
    }

    public class WfMasterRequestsSignatureDto
    {
        public int MasterRequestsSignatureCode { get; set; }
        public int MasterRequestCode { get; set; }
        public int UserCode { get; set; }
        public string UserName { get; set; }
        public int SignatureOrder { get; set; }
        /// <summary>
        /// Compared with 1 to find the signature awaiting its signer; SaveSignature sets it to 0
        /// once signed.
        /// </summary>
        public int Turn { get; set; }
        /// <summary>
        /// Null until signed; after that it holds an Approved or Rejected RequestStatus value.
        /// </summary>
        public int? SignatureStatusCode { get; set; }
        public DateTime? SignatureDate { get; set; }
        public string SignatureTime { get; set; }
        public string SignatureDateHijri { get; set; }
        public string Notes { get; set; }
    }

    /// <summary>
    /// Filters of the request lists; each applies only when it is given.
    /// </summary>
    public class RequestSearchDto
    {
        public DateTime SrchActionDate { get; set; }
        public int? SrchEmployeeCode { get; set; }
        /// <summary>
        /// Matched against the signer who holds the turn, in the signer's pending list.
        /// </summary>
        public int? SrchUserCode { get; set; }
        public DateTime? SrchFromDate { get; set; }
        public DateTime? SrchToDate { get; set; }
        public int? SrchStatusCode { get; set; }
        /// <summary>
        /// Defaults to a new PagingRequest, so an omitted paging block still gives the paging calls
        /// a request.
        /// </summary>
        public PagingRequest PagingRequest { get; set; } = new PagingRequest();
    }

    public class EmployeeDto
    {
        public int EmployeeCode { get; set; }
        public string Name { get; set; }
        public string Arabic_Name { get; set; }
    }

    public class MobileAppVersionDto
    {
        public bool NeedUpdate { get; set; }
        public bool IsEnforceUpdate { get; set; }
    }
}
