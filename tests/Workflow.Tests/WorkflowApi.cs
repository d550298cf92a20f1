/*
 * Hosts the API through WebApplicationFactory with both connection strings pointing at database
 * files in a new temp folder, the test signing key, and mail sending switched on. Every log line
 * is collected for assertions. The "api" collection shares one instance across test classes, and
 * the assembly attribute turns off parallel runs, so tests see each other's rows and must use
 * distinct keys. Client mints bearer tokens with the key the server is configured with. Get and
 * Scalar reach services and the database files directly.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SignInStandIn;
using SqlServerStandIn;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Workflow.Tests
{
    /// <summary>
    /// The API as Program.cs builds it, on the SQL Server stand-in with new database files.
    /// </summary>
    public class WorkflowApi : WebApplicationFactory<Program>
    {
        /// <summary>
        /// Both UseSetting("Jwt:Key") and TokenMinter.Mint use this same key, which is why the
        /// server accepts the minted tokens.
        /// </summary>
        public const string Key = "a-signing-key-for-the-tests-of-the-workflow-api";
        /// <summary>
        /// The folder is created once per factory instance, so every run starts from new files.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("workflow-tests").FullName;
        public LogCollector Logs { get; } = new LogCollector();
        public string Branch => $"Data Source={Path.Combine(_folder, "branch.db")}";
        public string Payroll => $"Data Source={Path.Combine(_folder, "payroll.db")}";

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.UseSetting("SqlServerStandIn", "true");
            builder.UseSetting("ConnectionStrings:Branch", Branch);
            builder.UseSetting("ConnectionStrings:Payroll", Payroll);
            builder.UseSetting("Jwt:Key", Key);
            builder.UseSetting("IsSendMail", "true");
            // Adding Logs as a provider routes every log line into the queue that the audit
            // assertion reads.
            builder.ConfigureLogging(logging => logging.AddProvider(Logs));
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Pooled connections can keep the files open. Clearing the pools first lets the
            // recursive delete remove the folder.
            SqliteConnection.ClearAllPools();
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        public HttpClient Client(int userCode, params int[] privilegeCodes)
        {
            var client = CreateClient();
            // The token is for userCode with the given privilege codes. With none, the user is
            // signed in without any privilege.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", TokenMinter.Mint(Key, userCode, privilegeCodes));
            return client;
        }

        /// <summary>
        /// A service as Program.cs registers it, in a scope of its own.
        /// </summary>
        public T Get<T>()
        {
            return Services.CreateScope().ServiceProvider.GetRequiredService<T>();
        }

        public object Scalar(string sql, bool payroll = false)
        {
            // Reading Services builds and starts the host if no test has done so yet, so the app
            // has started before the query runs.
            _ = Services;
            // The payroll flag picks the payroll file, otherwise the branch file. ExecuteScalar
            // returns the first column of the first row.
            using (var connection = new StandInConnection(payroll ? Payroll : Branch))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    return command.ExecuteScalar();
                }
            }
        }
    }

    /// <summary>
    /// Keeps every line that the API logs.
    /// </summary>
    public class LogCollector : ConcurrentQueue<string>, ILoggerProvider, ILogger
    {
        /// <summary>
        /// One object serves as provider and logger for every category. A ConcurrentQueue is used
        /// because server threads log while the test reads.
        /// </summary>
        public ILogger CreateLogger(string categoryName) => this;
        public IDisposable BeginScope<TState>(TState state) => null;
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            => Enqueue(formatter(state, exception));
        public void Dispose() { }
    }

    /// <summary>
    /// Binds the shared WorkflowApi fixture to the Collection("api") attribute used by the test
    /// classes.
    /// </summary>
    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<WorkflowApi>
    {
    }
}
