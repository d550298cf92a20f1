/*
 * Adds the non-nullable bit column IsFromRecruitment to WF_JobOfferRequests for the
 * WorkflowContext schema, and Down drops it again to roll back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

using DAL.Workflow.ApplicationContext;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260601105347_isFromRequirement_Column_JobOffer_Table")]
    public partial class isFromRequirement_Column_JobOffer_Table : Migration
    {
        public isFromRequirement_Column_JobOffer_Table() { }

        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of false fills the new column on existing rows, which a non-nullable
            // column would otherwise leave without a value.
            migrationBuilder.AddColumn<bool>(
                name: "IsFromRecruitment",
                table: "WF_JobOfferRequests",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored IsFromRecruitment value, so Up restores it
            // only as false.
            migrationBuilder.DropColumn(
                name: "IsFromRecruitment",
                table: "WF_JobOfferRequests");
        }
    }
}
