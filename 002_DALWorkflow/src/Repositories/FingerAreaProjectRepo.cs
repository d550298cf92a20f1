/*
 * Queries and duplicate checks over attendance-area projects and their units, built on the generic
 * Repository. The checks skip the row's own key, so one method serves both new and edited rows.
 * Adding units only stages them until UnitOfWork.Commit saves.
 */
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities.General;
using DAL.Workflow.Models;
using System.Collections.Generic;
using System.Linq;

namespace DAL.Workflow.Repositories
{
    public class FingerAreaProjectRepo : Repository<FingerAreaProject>
    {
        public FingerAreaProjectRepo(WorkflowContext context) : base(context)
        {
        }

        /// <summary>
        /// The projects of one attendance area; 0 gives the projects of every area.
        /// </summary>
        public List<FingerAreaProject> GetAll(int fingerAreaCode)
        {
            // Example: GetAll(5) returns projects whose FingerAreaCode is 5; a project with a null
            // area is returned only by GetAll(0).
            return _context.FingerAreaProjects.Where(x => fingerAreaCode == 0 || x.FingerAreaCode == fingerAreaCode).ToList();
        }

        public List<FingerAreaProject> GetAll()
        {
            return _context.FingerAreaProjects.ToList();
        }

        /// <summary>
        /// Each filter applies only when it is given; names match a part of either name.
        /// </summary>
        public List<FingerAreaProject> GetAll(FingerAreaProjectsSerchModel search)
        {
            var query = _context.FingerAreaProjects.AsQueryable();
            // Filters stack: with Name "port" and ProjectCode "P1", a row must contain "port" in
            // one of its names and also have code P1.
            if (!string.IsNullOrEmpty(search.Name))
                query = query.Where(x => x.Name.Contains(search.Name) || x.ArabicName.Contains(search.Name));
            if (!string.IsNullOrEmpty(search.ProjectCode))
                query = query.Where(x => x.ProjectCode == search.ProjectCode);
            if (!string.IsNullOrEmpty(search.CostCenterCode))
                query = query.Where(x => x.CostCenterCode == search.CostCenterCode);
            return query.ToList();
        }

        public bool IsProjectCodeExist(FingerAreaProject project)
        {
            // An unsaved project has key 0, so every stored row with the same code counts; on edit
            // the row itself is skipped.
            return _context.FingerAreaProjects.Any(x => x.ProjectCode == project.ProjectCode && x.FingerAreaProjectsCode != project.FingerAreaProjectsCode);
        }

        public bool CheckUsedCostCenterInAnotherProject(FingerAreaProject project)
        {
            // A null or empty cost center never conflicts and runs no query, so many projects may
            // have none.
            return !string.IsNullOrEmpty(project.CostCenterCode) && _context.FingerAreaProjects
                .Any(x => x.CostCenterCode == project.CostCenterCode && x.FingerAreaProjectsCode != project.FingerAreaProjectsCode);
        }

        /// <summary>
        /// Overloads the base Add for units, whose element type differs; it only stages them.
        /// </summary>
        public void Add(List<FingerAreaUnit> units)
        {
            _context.FingerAreaUnits.AddRange(units);
        }

        /// <summary>
        /// True when another unit of the same project has the same unit code and number.
        /// </summary>
        public bool IsFingerAreaUnitsCodeExist(FingerAreaUnit unit)
        {
            // Example: code "A" with number "1" in project 3 clashes with another such unit in
            // project 3, not with one in project 4.
            return _context.FingerAreaUnits.Any(x => x.FingerAreaProjectCode == unit.FingerAreaProjectCode && x.UnitCode == unit.UnitCode
                && x.UnitNumber == unit.UnitNumber && x.FingerAreaUnitCode != unit.FingerAreaUnitCode);
        }
    }
}
