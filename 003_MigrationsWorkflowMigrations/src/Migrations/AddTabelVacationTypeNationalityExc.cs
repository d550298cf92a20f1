/*
 * Entity Framework Core migration for WorkflowContext that creates the
 * WF_VacationTypeNationalityExc table, pairing a VacationType code with a Nationality code under a
 * generated integer key. Up creates the table with two restricting foreign keys and indexes each
 * foreign key column; Down drops the table again.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using DAL.Workflow.ApplicationContext;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260601110609_AddTabelVacationTypeNationalityExc")]
    public partial class AddTabelVacationTypeNationalityExc : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The table must exist before the CreateIndex calls below can refer to it.
            migrationBuilder.CreateTable(
                name: "WF_VacationTypeNationalityExc",
                columns: table => new
                {
                    VacationTypeNationalitynCode = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    VacationCode = table.Column<byte>(type: "tinyint", nullable: false),
                    NationalityCode = table.Column<byte>(type: "tinyint", nullable: false)
                },
                constraints: table =>
                {
                    // The key is the identity column (seed 1, step 1), so the same VacationCode
                    // and NationalityCode pair can be inserted more than once.
                    table.PrimaryKey("PK_WF_VacationTypeNationalityExc", x => x.VacationTypeNationalitynCode);
                    // Restrict means a Nationality row still referenced here cannot be deleted.
                    table.ForeignKey(
                        name: "FK_WF_VacationTypeNationalityExc_Nationality",
                        column: x => x.NationalityCode,
                        principalTable: "Nationality",
                        principalColumn: "NationalityCode",
                        onDelete: ReferentialAction.Restrict);
                    // The same rule applies to VacationType rows.
                    table.ForeignKey(
                        name: "FK_WF_VacationTypeNationalityExc_VacationType",
                        column: x => x.VacationCode,
                        principalTable: "VacationType",
                        principalColumn: "VacationCode",
                        onDelete: ReferentialAction.Restrict);
                });

            // This index is not unique and speeds lookups by nationality and the restrict checks.
            migrationBuilder.CreateIndex(
                name: "IX_WF_VacationTypeNationalityExc_NationalityCode",
                table: "WF_VacationTypeNationalityExc",
                column: "NationalityCode");

            migrationBuilder.CreateIndex(
                name: "IX_WF_VacationTypeNationalityExc_VacationCode",
                table: "WF_VacationTypeNationalityExc",
                column: "VacationCode");
        }

        /// <summary>
        /// Dropping the table also removes its keys and indexes, and any rows stored in it are
        /// lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "WF_VacationTypeNationalityExc");
        }
    }
}
