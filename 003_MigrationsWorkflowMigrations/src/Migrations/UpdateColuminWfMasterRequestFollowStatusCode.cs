/*
 * Defines an Entity Framework Core migration that the attributes bind to WorkflowContext, and the
 * timestamped identifier sets its place among the other migrations when they are applied or
 * listed.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using DAL.Workflow.ApplicationContext;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260518073351_UpdateColuminWfMasterRequestFollowStatusCode")]
    public partial class UpdateColuminWfMasterRequestFollowStatusCode : Migration
    {
        /// <summary>
        /// An empty parameterless constructor, so creating the migration sets up no state before Up
        /// runs.
        /// </summary>
        public UpdateColuminWfMasterRequestFollowStatusCode()
        {
        }

        /// <summary>
        /// The name gives no statement to run, so this step changes nothing.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }
    }
}
