using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(WorkflowContext))]
    [Migration("20260608115139_DisclaimerRequestSignature_NewColumn_DecisionStatus")]
    /// <inheritdoc />
    public partial class DisclaimerRequestSignature_NewColumn_DecisionStatus : Migration
    {
    }
}
