using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using DAL.Workflow.ApplicationContext;
namespace Migrations.Workflow.Migrations
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(DAL.Workflow.ApplicationContext.WorkflowContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20260601105347_isFromRequirement_Column_JobOffer_Table")]
    public partial class isFromRequirement_Column_JobOffer_Table : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <summary>
        /// EF Core finds migrations by reflection and creates them without arguments, so this
        /// constructor must stay public and parameterless.
        /// </summary>
        public isFromRequirement_Column_JobOffer_Table() { }
    }
}
