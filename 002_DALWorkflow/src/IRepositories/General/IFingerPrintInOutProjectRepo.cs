/*
 * Contract for project attendance. It covers a paged, filtered search over check-in and check-out
 * logs, and writes of check-ins and check-outs on behalf of an acting user. It also covers
 * follow-up work that recomputes cost-split hours for one log and pushes check times to payroll.
 */
using DAL.Workflow.Models;
using System;
using System.Collections.Generic;

namespace DAL.Workflow.IRepositories.General
{
    public interface IFingerPrintInOutProjectRepo
    {
        List<EmployeeFingerAreaPointgModel> GetFingerPrintInOutProject(RequestSearchModel search);
        int SaveFingerPrintInProject(int actionBy, FingerPrintInProjectModel model);
        int AddFingerPrintInProject(int actionBy, FingerPrintInProjectModel model, bool isFromRequest = false);
        FingerPrintInProjectModel GetById(int id);
        int Remove(int id);
        DateTime? GetDateTimeLogInSequentialInSameProject(int actionBy, FingerPrintOutProjectModel model);
        int SaveFingerPrintOutProject(int actionBy, FingerPrintOutProjectModel model);
        void UpdateCostSplitHours(int fingerAreaLogId);
        void SyncTimeCheckInOutToPayroll();
    }
}
