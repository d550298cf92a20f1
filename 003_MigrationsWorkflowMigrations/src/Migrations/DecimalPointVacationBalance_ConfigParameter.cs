/*
 * Adds a configuration row to the workflow database through EF Core, keyed
 * DecimalPointVacationBalance with the text value 2, by running one raw SQL INSERT when the
 * migration is applied.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using DAL.Workflow.ApplicationContext;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260427120158_DecimalPointVacationBalance_ConfigParameter")]
    public partial class DecimalPointVacationBalance_ConfigParameter : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The INSERT does not check whether the key already exists, so it relies on EF Core
            // applying each migration once per database, as tracked in its migrations history
            // table.
            migrationBuilder.Sql("INSERT [dbo].[ConfigParameter] ([ConfigKey], [Name], [Arabic_Name], [ConfigValue], [ConfigCategoryCode], [OrderNo], [ConfigType], [IsVisible], [ModifiedBy], [ModificationDate], [RequestTypeId], [ConfigDescription]) VALUES (N'DecimalPointVacationBalance', N'Decimal Point Vacation Balance', N'عدد الارقام العشرية في الارصدة', N'2', 11, 7, 2, 1, NULL, NULL, NULL, N'عدد الارقام العشرية في الارصدة')");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
