/*
 * Paging request and result shapes plus a quick-search request; zero page values mean the defaults
 * that ToPagingResult applies.
 */
using System.Collections.Generic;

namespace SharedKernel.Global.Dto
{
    public class PagingRequest
    {
        public int Page { get; set; }
        public int PageSize { get; set; }
    }

    public class PagingResult<T>
    {
        public List<T> Items { get; set; }
        public int TotalCount { get; set; }
    }

    public class QuickSearchDto
    {
        public string SrchQuickSearch { get; set; }
        public bool IsQuickSearch { get; set; }
        /// <summary>
        /// Starts with a new request, so callers can set its fields without a null check.
        /// </summary>
        public PagingRequest PagingRequest { get; set; } = new PagingRequest();
    }
}
