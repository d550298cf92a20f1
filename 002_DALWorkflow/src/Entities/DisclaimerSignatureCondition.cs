/*
 * Join row tying one user type to one disclaimer condition and one disclaimer request signature;
 * each of those three lists its join rows back through DisclaimerSignatureConditions.
 */
using DAL.Workflow.Entities.AdministrativeRequests;
using DAL.Workflow.Entities.BasicData;

namespace DAL.Workflow.Entities
{
    public class DisclaimerSignatureCondition
    {
        public int DisclaimerSignatureConditionCode { get; set; }
        public int UserTypeCode { get; set; }
        public int DisclaimerConditionCode { get; set; }
        public int DisclaimerRequestSignatureCode { get; set; }
        public UserType UserType { get; set; }
        public DisclaimerCondition DisclaimerCondition { get; set; }
        public DisclaimerRequestSignature DisclaimerRequestSignature { get; set; }
    }
}
