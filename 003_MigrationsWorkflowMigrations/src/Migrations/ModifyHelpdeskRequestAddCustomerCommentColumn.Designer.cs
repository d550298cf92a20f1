using Microsoft.EntityFrameworkCore.Migrations;

namespace Migrations.Workflow.Migrations
{
    public partial class ModifyHelpdeskRequestAddCustomerCommentColumn : Migration
    {
    }
}
