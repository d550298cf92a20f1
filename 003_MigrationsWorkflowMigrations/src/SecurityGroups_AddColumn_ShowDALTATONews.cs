using Microsoft.EntityFrameworkCore.Migrations;
using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore;

namespace Migrations.Workflow.Migrations
{
    public partial class SecurityGroups_AddColumn_ShowDALTATONews : Migration
    {
    }
}
