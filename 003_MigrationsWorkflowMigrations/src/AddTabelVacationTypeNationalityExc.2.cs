using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260601110609_AddTabelVacationTypeNationalityExc")]
    public partial class AddTabelVacationTypeNationalityExc : Migration
    {
    }
}
