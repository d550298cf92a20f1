/*
 * Holds the shared language pick for names and the filter and order used by every request list.
 */
using DAL.Workflow.Entities;
using Models.Workflow;
using SharedKernel.Global.Resource;
using System.Linq;

namespace BLL.Workflow.Helper
{
    public static class WorkflowHelper
    {
        /// <summary>
        /// The name in the request's language.
        /// </summary>
        public static string LocalName(string name, string arabicName)
        {
            // Any language other than Arabic gets name.
            return ApplicationContext.AppConfiguration.CurrentLanguage == Languages.Arabic ? arabicName : name;
        }

        /// <summary>
        /// Applies the given filters (employee, request dates inclusive by day, status), newest first.
        /// </summary>
        public static IQueryable<WfMasterRequest> Search(this IQueryable<WfMasterRequest> query, RequestSearchDto search)
        {
            if (search.SrchEmployeeCode.HasValue)
                query = query.Where(x => x.EmployeeCode == search.SrchEmployeeCode);
            if (search.SrchFromDate.HasValue)
                query = query.Where(x => x.RequestDate >= search.SrchFromDate.Value.Date);
            // A to-date of day D at 15:30 is cut to D and moved to the start of D+1, so a request
            // at 23:59 on D is kept.
            if (search.SrchToDate.HasValue)
                query = query.Where(x => x.RequestDate < search.SrchToDate.Value.Date.AddDays(1));
            if (search.SrchStatusCode.HasValue)
                query = query.Where(x => x.RequestStatusCode == search.SrchStatusCode);
            // Ties on RequestDate are broken by code, so paging over equal dates stays stable.
            return query.OrderByDescending(x => x.RequestDate).ThenByDescending(x => x.MasterRequestCode);
        }
    }
}
