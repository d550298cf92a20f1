/*
 * Entities for attendance-area projects, the units inside a project, and cost centers.
 * FingerAreaProjectRepo reads and filters projects and checks project codes, cost centers and unit
 * codes for duplicates.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Workflow.Entities.General
{
    [Table("FingerAreaProjects")]
    public class FingerAreaProject
    {
        [Key]
        public int FingerAreaProjectsCode { get; set; }
        public string Name { get; set; }
        public string ArabicName { get; set; }
        public string ProjectCode { get; set; }
        public string CostCenterCode { get; set; }
        /// <summary>
        /// Nullable: a project with no area is returned by FingerAreaProjectRepo.GetAll(0) but by
        /// no other area filter.
        /// </summary>
        public int? FingerAreaCode { get; set; }
        public bool IsMainOffice { get; set; }
        public bool IsActive { get; set; }
        public Audit Audit { get; set; }
    }

    [Table("FingerAreaUnits")]
    public class FingerAreaUnit
    {
        [Key]
        public int FingerAreaUnitCode { get; set; }
        /// <summary>
        /// Key of the project that owns the unit; unit code uniqueness is checked only within that
        /// project.
        /// </summary>
        public int FingerAreaProjectCode { get; set; }
        public string UnitCode { get; set; }
        public string UnitNumber { get; set; }
        public Audit Audit { get; set; }
    }

    [Table("CostCenter")]
    public class CostCenter
    {
        /// <summary>
        /// The key column is named CostCenter, and C# forbids a member named like its class, hence
        /// CostCenter1.
        /// </summary>
        [Key]
        [Column("CostCenter")]
        public string CostCenter1 { get; set; }
        public string Name { get; set; }
    }
}
