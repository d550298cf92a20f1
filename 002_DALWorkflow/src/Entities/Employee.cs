/*
 * Table-mapped employees, security users and sections; each one lists the onboarding checklist
 * rows that reference it, so a checklist can be reached from any of them.
 */
using DAL.Workflow.Entities.RecruitRequests;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Workflow.Entities
{
    [Table("Employees")]
    public class Employee
    {
        [Key]
        public int EmployeeCode { get; set; }
        public string Name { get; set; }
        public string Arabic_Name { get; set; }
        /// <summary>
        /// All three codes are nullable, so an employee may have no section, department or
        /// division.
        /// </summary>
        public int? SectionCode { get; set; }
        public int? DepartmentCode { get; set; }
        public int? DivisionCode { get; set; }
        /// <summary>
        /// A cost-center code held as text, the same type as CostCenter's key, but with no
        /// navigation to it.
        /// </summary>
        public string CostCenter { get; set; }
        public List<NewHireOnboardingChecklist> NewHireOnboardingChecklistNavigation { get; set; }
    }

    [Table("SecurityUsers")]
    public class SecurityUser
    {
        [Key]
        public int UserCode { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Non-nullable, so every user needs an employee; the ForeignKey attribute binds this code
        /// to EmployeeNavigation.
        /// </summary>
        public int EmployeeCode { get; set; }
        [ForeignKey(nameof(EmployeeCode))]
        public Employee EmployeeNavigation { get; set; }
        public List<NewHireOnboardingChecklist> NewHireOnboardingChecklistNavigation { get; set; }
    }

    [Table("Sections")]
    public class Section
    {
        [Key]
        public int SectionCode { get; set; }
        public string Name { get; set; }
        public List<NewHireOnboardingChecklist> NewHireOnboardingChecklistNavigation { get; set; }
    }
}
