/*
 * Startup for the workflow API: it stores the Branch and Payroll connection strings in
 * ConnectionManager, registers the workflow DbContext, repositories, app services, AutoMapper and
 * JWT bearer authentication, then builds and runs the app. The SqlServerStandIn setting points
 * both the Dapper connection factory and the DbContext at StandInConnection over SQLite, and after
 * the build it also creates the schemas. The static connection strings are set first because
 * everything after reads them.
 */
using BLL.Workflow._IAppServices;
using BLL.Workflow._IAppServices.General;
using BLL.Workflow._IAppServices.Helpdesk;
using BLL.Workflow._IAppServices.ProcessDALTATO;
using BLL.Workflow.AppServices;
using BLL.Workflow.AppServices.General;
using BLL.Workflow.AppServices.Helpdesk;
using BLL.Workflow.AppServices.ProcessDALTATO;
using BLL.Workflow.Mapping;
using DAL.Workflow;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.IRepositories.General;
using DAL.Workflow.Repositories;
using DALTATO.Dapper;
using DALTATO.Integration;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Builder;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;
using SqlServerStandIn;
using System.Text;

var builder = WebApplication.CreateBuilder(args);
var configuration = builder.Configuration;
ConnectionManager.BranchConnectionString = configuration.GetConnectionString("Branch");
ConnectionManager.PayrollConnectionString = configuration.GetConnectionString("Payroll");
// With SqlServerStandIn both databases are SQLite files (stubs/SqlServerStandIn).
bool sqlServerStandIn = configuration.GetValue<bool>("SqlServerStandIn");
if (sqlServerStandIn)
    DapperDataLayer.CreateConnection = connectionString => new StandInConnection(connectionString);

var services = builder.Services;
services.AddDbContext<WorkflowContext>(options =>
{
    if (sqlServerStandIn)
        options.UseSqlite(new StandInConnection(ConnectionManager.BranchConnectionString), true);
    else
        options.UseSqlServer(ConnectionManager.BranchConnectionString, x => x.MigrationsAssembly("Migrations.Workflow"));
});
services.AddScoped<FingerAreaProjectRepo>();
services.AddScoped<LogExceptionFileRepo>();
services.AddScoped<WfCommenRepo>();
services.AddScoped<WfMasterRequestRepo>();
services.AddScoped<IFingerPrintInOutProjectRepo, FingerPrintInOutProjectRepo>();
services.AddScoped<IUnitOfWork, UnitOfWork>();
services.AddScoped<IFingerAreaProjectAppService, FingerAreaProjectAppService>();
services.AddScoped<ILogExceptionFileAppService, LogExceptionFileAppService>();
services.AddScoped<IHelpdeskRequestAppService, HelpdeskRequestAppService>();
services.AddScoped<IMasterRequestsSignatureAppService, MasterRequestsSignatureAppService>();
services.AddScoped<IMobileAppVersionAppService, MobileAppVersionAppService>();
services.AddScoped<ISSTServicesCallAppService, SSTServicesCallAppService>();
// A single IntegrationManagerForCore serves every request, unlike the scoped services above, which
// last for one request.
services.AddSingleton<IIntegrationManagerForCore, IntegrationManagerForCore>();
services.AddAutoMapper(typeof(WorkflowProfile));
services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
    options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidateIssuer = false,
        ValidateAudience = false,
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration["Jwt:Key"]))
    });
services.AddControllers();

var app = builder.Build();
if (sqlServerStandIn)
{
    // A scope is needed because the context is registered as scoped and can't be taken from the
    // root provider; EnsureCreated builds the tables from the model only when the database has
    // none yet.
    using (var scope = app.Services.CreateScope())
        scope.ServiceProvider.GetRequiredService<WorkflowContext>().Database.EnsureCreated();
    StandInSchema.Create(ConnectionManager.BranchConnectionString, false);
    StandInSchema.Create(ConnectionManager.PayrollConnectionString, true);
}
// An Accept-Language of ar switches the request culture to Arabic, and a language that isn't
// supported falls back to en.
app.UseRequestLocalization(options => options.SetDefaultCulture("en").AddSupportedCultures("en", "ar").AddSupportedUICultures("en", "ar"));
// Sets HttpContext.User from the bearer token before the controllers run, and the DALTATO
// authorization attributes read that user.
app.UseAuthentication();
app.MapControllers();
app.Run();

public partial class Program
{
}
