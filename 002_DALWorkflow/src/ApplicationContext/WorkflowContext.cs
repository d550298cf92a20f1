/*
 * Entity Framework Core context for the workflow database, exposing the tables the repositories
 * query and a raw SQL scalar helper. FingerAreaProjectRepo, LogExceptionFileRepo and WfCommenRepo
 * each take a WorkflowContext and read or stage changes through it. Nothing reaches the store
 * until SaveChanges runs, which UnitOfWork.Commit calls.
 */
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.General;
using Microsoft.EntityFrameworkCore;
using SharedKernel.Global.Entities;

namespace DAL.Workflow.ApplicationContext
{
    /// <summary>
    /// The workflow (Branch) database. Every configuration in DbConfiguration is applied.
    /// </summary>
    public class WorkflowContext : DbContext
    {
        public WorkflowContext(DbContextOptions<WorkflowContext> options) : base(options)
        {
        }

        public DbSet<FingerAreaProject> FingerAreaProjects { get; set; }
        public DbSet<FingerAreaUnit> FingerAreaUnits { get; set; }
        public DbSet<CostCenter> CostCenters { get; set; }
        public DbSet<AppModule> AppModules { get; set; }
        public DbSet<WfMasterRequest> WfMasterRequests { get; set; }
        public DbSet<WfSignaturePath> WfSignaturePaths { get; set; }
        public DbSet<HelpdeskType> HelpdeskTypes { get; set; }
        public DbSet<EmailNotification> EmailNotifications { get; set; }
        public DbSet<SecurityUser> SecurityUsers { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // Picks up every IEntityTypeConfiguration class in this assembly, so a new mapping
            // needs no edit here.
            modelBuilder.ApplyConfigurationsFromAssembly(typeof(WorkflowContext).Assembly);
        }

        /// <summary>
        /// Runs raw SQL on the context's connection and returns the first column of the first row.
        /// </summary>
        public object GetSqlQueryScalar(string sql)
        {
            Database.OpenConnection();
            try
            {
                using (var command = Database.GetDbConnection().CreateCommand())
                {
                    command.CommandText = sql;
                    // ExecuteScalar yields null when no row comes back and DBNull.Value when the
                    // first column is null, so callers must handle both.
                    return command.ExecuteScalar();
                }
            }
            finally
            {
                Database.CloseConnection();
            }
        }
    }
}
