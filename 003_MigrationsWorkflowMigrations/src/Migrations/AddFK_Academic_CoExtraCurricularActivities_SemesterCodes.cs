/*
 * Adds a foreign key from Academic_CoExtraCurricularActivities.SemesterCode to
 * SemesterCodes.SemesterCode, and Down drops it by name. Up fails if any existing row holds a
 * semester code that SemesterCodes lacks.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using DAL.Workflow.ApplicationContext;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(WorkflowContext))]
    [Migration("20210209091629_AddFK_Academic_CoExtraCurricularActivities_SemesterCodes")]
    public partial class AddFK_Academic_CoExtraCurricularActivities_SemesterCodes : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No onDelete is given, so the default NoAction applies and a semester that rows still
            // reference cannot be deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_Academic_CoExtraCurricularActivities_SemesterCodes",
                table: "Academic_CoExtraCurricularActivities",
                column: "SemesterCode",
                principalTable: "SemesterCodes",
                principalColumn: "SemesterCode");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The name must match the one Up created, or rollback cannot find the constraint.
            migrationBuilder.DropForeignKey(
                name: "FK_Academic_CoExtraCurricularActivities_SemesterCodes",
                table: "Academic_CoExtraCurricularActivities");
        }
    }
}
