using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.Workflow.Migrations
{
    /// <inheritdoc />
    public partial class AddTabelLogExceptionFile : Migration
    {
    }
}
