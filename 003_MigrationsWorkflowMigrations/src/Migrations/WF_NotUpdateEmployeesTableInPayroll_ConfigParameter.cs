/*
 * Seeds one ConfigParameter row under the key WF_NotUpdateEmployeesTableInPayroll, with English
 * and Arabic names and description, and marks it visible.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(DAL.Workflow.ApplicationContext.WorkflowContext))]
    [Migration("20260503111738_WF_NotUpdateEmployeesTableInPayroll_ConfigParameter")]
    public partial class WF_NotUpdateEmployeesTableInPayroll_ConfigParameter : Migration
    {
        /// <summary>
        /// The nine values line up with the nine columns and column types by position, so
        /// reordering one array without the others writes values into the wrong columns.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Seeds the setting off (0).
            migrationBuilder.InsertData(
                table: "ConfigParameter",
                columns: new[] { "ConfigKey", "Name", "Arabic_Name", "ConfigValue", "ConfigCategoryCode", "OrderNo", "ConfigType", "IsVisible", "ConfigDescription" },
                columnTypes: new[] { "nvarchar(100)", "nvarchar(200)", "nvarchar(200)", "nvarchar(max)", "int", "int", "int", "bit", "nvarchar(max)" },
                values: new object[] { "WF_NotUpdateEmployeesTableInPayroll", "Do Not Update Employees Table In Payroll", "عدم تحديث جدول الموظفين في الرواتب", "0", 1, 8, 2, true, "عدم تحديث جدول الموظفين في الرواتب" });
        }
    }
}
