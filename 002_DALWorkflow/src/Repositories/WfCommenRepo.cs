/*
 * Read-only lookups shared by the workflow screens. The queryable methods return deferred, tracked
 * queries that callers can filter further before they run; the list methods run at once without
 * tracking.
 */
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.General;
using Microsoft.EntityFrameworkCore;
using SharedKernel.Global.Entities;
using System.Collections.Generic;
using System.Linq;

namespace DAL.Workflow.Repositories
{
    /// <summary>
    /// Lookups that the workflow screens share.
    /// </summary>
    public class WfCommenRepo
    {
        private readonly WorkflowContext _context;

        public WfCommenRepo(WorkflowContext context)
        {
            _context = context;
        }

        public IQueryable<CostCenter> GetCostCenterQueryable()
        {
            return _context.CostCenters;
        }

        public List<AppModule> GetAllAppModules()
        {
            // No tracking: edits made to these rows are not seen by the change tracker, so Commit
            // does not save them.
            return _context.AppModules.AsNoTracking().ToList();
        }

        public List<HelpdeskType> GetHelpdeskTypes()
        {
            return _context.HelpdeskTypes.AsNoTracking().ToList();
        }

        public IQueryable<Employee> GetEmployeesQueryable()
        {
            // Employee has no DbSet on the context, so it is reached through Set<Employee>().
            return _context.Set<Employee>();
        }

        /// <summary>
        /// Users with the employee that each one is.
        /// </summary>
        public IQueryable<SecurityUser> GetSecurityUsersQueryable()
        {
            return _context.SecurityUsers.Include(x => x.EmployeeNavigation);
        }
    }
}
