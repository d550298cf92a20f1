/*
 * EF Core migration for the workflow context that runs one raw SQL update, setting category code 1
 * on a configuration parameter.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace Migrations.Workflow.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260427123923_DecimalPointVacationBalance_Update_ConfigParameter")]
    public partial class DecimalPointVacationBalance_Update_ConfigParameter : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Matches on the key alone, so every row with it changes; with no match the migration
            // still succeeds.
            migrationBuilder.Sql("update ConfigParameter set ConfigCategoryCode =1 where ConfigKey = N'DecimalPointVacationBalance'");
        }

        /// <summary>
        /// Rolling back leaves the category as Up set it.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
