using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(DAL.Workflow.ApplicationContext.WorkflowContext))]
    [Migration("20260505081813_AddVacationTypeGeneralTypes")]
    public partial class AddVacationTypeGeneralTypes : Migration
    {
        /// <summary>
        /// The name gives no statement to run, so this step changes nothing.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }
}
