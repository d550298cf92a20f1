/*
 * Finger area project and unit shapes: the FAP DTOs carry an Audit and map both ways or into
 * entities, while the plain ones drop the audit data.
 */
namespace Models.Workflow.General
{
    public class FingerAreaProjectFAPDto
    {
        public int FingerAreaProjectsCode { get; set; }
        public string Name { get; set; }
        public string ArabicName { get; set; }
        public string ProjectCode { get; set; }
        public string CostCenterCode { get; set; }
        /// <summary>
        /// Nullable, so a project can carry no finger area.
        /// </summary>
        public int? FingerAreaCode { get; set; }
        public bool IsMainOffice { get; set; }
        public bool IsActive { get; set; }
        public CreateModifyDto Audit { get; set; }
    }

    /// <summary>
    /// Read-only list shape, mapped only from the entity, without audit or finger area.
    /// </summary>
    public class FingerAreaProjectsDto
    {
        public int FingerAreaProjectsCode { get; set; }
        public string Name { get; set; }
        public string ArabicName { get; set; }
        public string ProjectCode { get; set; }
        public string CostCenterCode { get; set; }
        public bool IsMainOffice { get; set; }
        public bool IsActive { get; set; }
    }

    public class FingerAreaUnitFAPDto
    {
        public int FingerAreaUnitCode { get; set; }
        public int FingerAreaProjectCode { get; set; }
        public string UnitCode { get; set; }
        public string UnitNumber { get; set; }
        public CreateModifyDto Audit { get; set; }
    }

    /// <summary>
    /// Same fields as FingerAreaUnitFAPDto minus the audit; the unit-code existence check takes
    /// this shape.
    /// </summary>
    public class FingerAreaUnitModel
    {
        public int FingerAreaUnitCode { get; set; }
        public int FingerAreaProjectCode { get; set; }
        public string UnitCode { get; set; }
        public string UnitNumber { get; set; }
    }
}
