/*
 * An Entity Framework Core migration for WorkflowContext that, when applied, changes every
 * Emp_FingerPrint row with FingerPrintType 2 to FingerPrintType 3.
 */
namespace Migrations.Workflow.Migrations
{
    using DAL.Workflow.ApplicationContext;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(WorkflowContext))]
    [Migration("20260430104159_updateFingerPrintTypeDepartmentToSection")]
    public partial class updateFingerPrintTypeDepartmentToSection : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The UPDATE runs only if some row has type 2, so a second run finds none and changes
            // nothing; afterwards, values 2 and 3 can no longer be told apart.
            migrationBuilder.Sql(@"
                IF EXISTS (SELECT 1 FROM Emp_FingerPrint WHERE FingerPrintType = 2)
                BEGIN
                    UPDATE Emp_FingerPrint SET FingerPrintType = 3 WHERE FingerPrintType = 2;
                END
            ");
        }
    }
}
