using DAL.Workflow.ApplicationContext;

using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260524150302_LoansForEmployeeAndTeam_ConfigParameter")]
    public partial class LoansForEmployeeAndTeam_ConfigParameter : Migration
    {
        /// <summary>
        /// EF Core creates migrations by reflection, so keep this public parameterless constructor.
        /// </summary>
        public LoansForEmployeeAndTeam_ConfigParameter()
        {
        }
    }
}
