/*
 * Adds two loan-viewing privileges to the SecurityPrivilege table when this WorkflowContext
 * migration is applied, using raw SQL with fixed IDs.
 */
using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260524150302_LoansForEmployeeAndTeam_ConfigParameter")]
    public partial class LoansForEmployeeAndTeam_ConfigParameter : Migration
    {
        public LoansForEmployeeAndTeam_ConfigParameter()
        {
        }

        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each row sets its ID explicitly, with Arabic and English descriptions as Unicode
            // literals, a menu code of 3 or 613, and privilege type 2.
            migrationBuilder.Sql(@"INSERT [dbo].[SecurityPrivilege] ([ID], [DescriptionAR], [DescriptionEN], [SystemMenuCode], [PrivilegeType]) 
                VALUES (3997, N'عرض السلف', N'View Loans', 3, 2)
                Go
                INSERT [dbo].[SecurityPrivilege] ([ID], [DescriptionAR], [DescriptionEN], [SystemMenuCode], [PrivilegeType]) 
                VALUES (1451, N'عرض سلف موظفيني', N'View MyEmployees Loans', 613, 2)
                Go", suppressTransaction: false);
        }
        /// <summary>
        /// Left empty, so reverting this migration keeps both privilege rows.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
