using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace Migrations.Workflow
{
    /// <summary>
    /// Lets dotnet ef build the context on a machine with no database: the scripts only need the
    /// SQL Server provider, never a connection.
    /// </summary>
    public class WorkflowContextFactory : IDesignTimeDbContextFactory<WorkflowContext>
    {
        public WorkflowContext CreateDbContext(string[] args)
        {
            return new WorkflowContext(new DbContextOptionsBuilder<WorkflowContext>()
                .UseSqlServer("Server=localhost;Database=Branch;Integrated Security=true;TrustServerCertificate=true",
                    x => x.MigrationsAssembly("Migrations.Workflow"))
                .Options);
        }
    }
}
