/*
 * Adds an optional CustomerComment column of up to 500 characters to WF_HelpdeskRequests; Down
 * drops it again, with any comments stored in it.
 */
#region

using DAL.Workflow;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#endregion

#nullable disable

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(DAL.Workflow.ApplicationContext.WorkflowContext))]
    [Migration("20260329095536_ModifyHelpdeskRequestAddCustomerCommentColumn")]
    public partial class ModifyHelpdeskRequestAddCustomerCommentColumn : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in the table simply get null and no default is needed;
            // text over 500 characters is rejected on save.
            migrationBuilder.AddColumn<string>(
                name: "CustomerComment",
                table: "WF_HelpdeskRequests",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "CustomerComment",
                table: "WF_HelpdeskRequests");
        }
    }
}
