/*
 * Adds a required bit column to SecurityGroups, and Down drops it again along with any values set
 * since.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260412104500_SecurityGroups_AddColumn_ShowDALTATONews")]
    public partial class SecurityGroups_AddColumn_ShowDALTATONews : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing groups get false.
            migrationBuilder.AddColumn<bool>(
                name: "ShowDALTATONews",
                table: "SecurityGroups",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // On SQL Server, EF drops the default constraint that Up created before it drops the
            // column, so the default does not block the rollback.
            migrationBuilder.DropColumn(
                name: "ShowDALTATONews",
                table: "SecurityGroups");
        }
    }
}
