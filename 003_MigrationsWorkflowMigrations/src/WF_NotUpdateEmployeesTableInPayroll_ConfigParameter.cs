using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(DAL.Workflow.ApplicationContext.WorkflowContext))]
    [Migration("20260503111738_WF_NotUpdateEmployeesTableInPayroll_ConfigParameter")]
    public partial class WF_NotUpdateEmployeesTableInPayroll_ConfigParameter : Migration
    {
    }
}
