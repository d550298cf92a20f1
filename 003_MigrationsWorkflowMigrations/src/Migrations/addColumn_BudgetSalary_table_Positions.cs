/*
 * Schema migration for WorkflowContext that adds an optional BudgetSalary money column to the
 * Positions table and removes it again on rollback; EF Core orders it among the other migrations
 * by the id in its Migration attribute.
 */
using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260520091500_addColumn_BudgetSalary_table_Positions")]
    public partial class addColumn_BudgetSalary_table_Positions : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing positions need no budget.
            migrationBuilder.AddColumn<decimal>(
                name: "BudgetSalary",
                table: "Positions",
                type: "decimal(18,2)",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops the column together with every budget stored in it.
            migrationBuilder.DropColumn(
                name: "BudgetSalary",
                table: "Positions");
        }
    }
}
