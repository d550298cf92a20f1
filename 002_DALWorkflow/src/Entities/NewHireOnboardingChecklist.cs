/*
 * Entities for new-hire onboarding checklists. Each checklist row ties one checklist type to one
 * new-hire request, a section, a manager employee and a security user, and owns its attached
 * files. Each of those entities lists the rows back, so the same checklist is reachable from any
 * side.
 */
using DAL.Workflow.Entities.RecruitRequests;
using System.Collections.Generic;

namespace DAL.Workflow.Entities
{
    public class NewHireOnboardingChecklist
    {
        public int NewHireOnboardingChecklistCode { get; set; }
        public int OnboardingChecklistTypeCode { get; set; }
        public int NewHireRequestCode { get; set; }
        public int SectionCode { get; set; }
        /// <summary>
        /// Holds an employee code: ManagerNavigation is an Employee, whose
        /// NewHireOnboardingChecklistNavigation lists these rows.
        /// </summary>
        public int ManagerCode { get; set; }
        public int SecurityUserCode { get; set; }
        public bool BeforeNewHire { get; set; }
        public bool Status { get; set; }
        public string Notes { get; set; }
        public NewHireRequest NewHireRequestNavigation { get; set; }
        public OnboardingChecklistType OnboardingChecklistTypeNavigation { get; set; }
        public Section SectionNavigation { get; set; }
        public Employee ManagerNavigation { get; set; }
        public SecurityUser SecurityUserNavigation { get; set; }
        public List<NewHireOnboardingChecklistFile> NewHireOnboardingChecklistFileNavigation { get; set; }
    }

    public class NewHireOnboardingChecklistFile
    {
        public int NewHireOnboardingChecklistFileCode { get; set; }
        /// <summary>
        /// Key of the checklist row this file is attached to.
        /// </summary>
        public int NewHireOnboardingChecklistCode { get; set; }
        public string FileName { get; set; }
        public NewHireOnboardingChecklist NewHireOnboardingChecklistNavigation { get; set; }
    }

    public class OnboardingChecklistType
    {
        public int OnboardingChecklistTypeCode { get; set; }
        public string Name { get; set; }
        public string Arabic_Name { get; set; }
        public bool Closed { get; set; }
        public bool BeforeNewHire { get; set; }
        /// <summary>
        /// Level, section and position codes each sit in one string rather than as related rows, so
        /// no foreign key checks them.
        /// </summary>
        public string LevelCodes { get; set; }
        public string SectionCodes { get; set; }
        public string PositionCodes { get; set; }
        public Audit Audit { get; set; }
        public List<NewHireOnboardingChecklist> NewHireOnboardingChecklistNavigation { get; set; }
    }
}
