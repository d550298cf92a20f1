using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using DAL.Workflow.ApplicationContext;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260518083729_ReCreate_EmailNotification_Table_If_Needed")]
    /// <inheritdoc />
    public partial class ReCreate_EmailNotification_Table_If_Needed : Migration
    {
    }
}
