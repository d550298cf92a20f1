/*
 * EF Core migration for the workflow context that adds a nullable tinyint DecisionStatus column to
 * WF_DisclaimerRequestSignature on upgrade and removes it on rollback.
 */
using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.Workflow.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260608115139_DisclaimerRequestSignature_NewColumn_DecisionStatus")]
    public partial class DisclaimerRequestSignature_NewColumn_DecisionStatus : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing rows need no default and read as null until set.
            migrationBuilder.AddColumn<byte>(
                name: "DecisionStatus",
                table: "WF_DisclaimerRequestSignature",
                type: "tinyint",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any stored decision values; reapplying Up restores only
            // the empty column.
            migrationBuilder.DropColumn(
                name: "DecisionStatus",
                table: "WF_DisclaimerRequestSignature");
        }
    }
}
