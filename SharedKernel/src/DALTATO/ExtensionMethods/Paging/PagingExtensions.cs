/*
 * Turns a query and a 1-based page request into the total row count plus the items of that page.
 */
using SharedKernel.Global.Dto;
using System.Linq;

namespace DALTATO.ExtensionMethods.Paging
{
    public static class PagingExtensions
    {
        /// <summary>
        /// Pages are 1-based; a size of 0 gives 100 items a page.
        /// </summary>
        public static PagingResult<T> ToPagingResult<T>(this IQueryable<T> query, PagingRequest request)
        {
            int pageSize = request.PageSize > 0 ? request.PageSize : 100;
            int page = request.Page > 0 ? request.Page : 1;
            return new PagingResult<T>
            {
                TotalCount = query.Count(),
                Items = query.Skip((page - 1) * pageSize).Take(pageSize).ToList()
            };
        }
    }
}
