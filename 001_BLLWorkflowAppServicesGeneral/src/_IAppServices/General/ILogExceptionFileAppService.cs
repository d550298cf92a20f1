/*
 * Contract for logged file errors: a paged grid, the record and its detail view, saving and
 * deleting.
 */
using Models.Workflow.General;
using SharedKernel.Global.Dto;

namespace BLL.Workflow._IAppServices.General
{
    public interface ILogExceptionFileAppService
    {
        PagingResult<LogExceptionFileGridDto> GetAll(QuickSearchDto search);
        LogExceptionFileDto GetById(int id);
        LogExceptionFileDetailDto GetDetailById(int id);
        void Save(LogExceptionFileDto model);
        void Delete(int id);
    }
}
