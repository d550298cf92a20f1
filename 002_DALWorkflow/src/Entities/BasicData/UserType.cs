/*
 * A user type keyed by its code, listing the disclaimer signature conditions that use it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DAL.Workflow.Entities.BasicData
{
    public class UserType
    {
        [Key]
        public int UserTypeCode { get; set; }
        public List<DisclaimerSignatureCondition> DisclaimerSignatureConditions { get; set; }
    }
}
