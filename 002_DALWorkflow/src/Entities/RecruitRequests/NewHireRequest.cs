/*
 * A new-hire request mapped to WF_NewHireRequest and keyed by its code, listing the onboarding
 * checklist rows made for it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Workflow.Entities.RecruitRequests
{
    [Table("WF_NewHireRequest")]
    public class NewHireRequest
    {
        [Key]
        public int NewHireRequestCode { get; set; }
        public List<NewHireOnboardingChecklist> NewHireOnboardingChecklistNavigation { get; set; }
    }
}
