using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(DAL.Workflow.ApplicationContext.WorkflowContext))]
    [Migration("20260427120158_DecimalPointVacationBalance_ConfigParameter")]
    public partial class DecimalPointVacationBalance_ConfigParameter : Migration
    {
    }
}
