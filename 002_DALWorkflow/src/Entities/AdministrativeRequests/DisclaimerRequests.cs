/*
 * Two workflow lookups, a disclaimer condition and a disclaimer request signature, each keyed by
 * its code and each listing the DisclaimerSignatureCondition rows that tie it to a user type.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Workflow.Entities.AdministrativeRequests
{
    [Table("WF_DisclaimerCondition")]
    public class DisclaimerCondition
    {
        [Key]
        public int DisclaimerConditionCode { get; set; }
        public List<DisclaimerSignatureCondition> DisclaimerSignatureConditions { get; set; }
    }

    [Table("WF_DisclaimerRequestSignature")]
    public class DisclaimerRequestSignature
    {
        [Key]
        public int DisclaimerRequestSignatureCode { get; set; }
        public List<DisclaimerSignatureCondition> DisclaimerSignatureConditions { get; set; }
    }
}
