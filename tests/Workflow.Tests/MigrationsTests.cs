/*
 * Checks the EF Core migrations and model of WorkflowContext without starting the API, building
 * the context through WorkflowContextFactory with no arguments. It is not in the api collection,
 * so it needs no WorkflowApi fixture. One test renders the full upgrade script and checks that
 * every migration is present, in id order. Another generates SQL for one migration's Up operations
 * alone. The last checks that every entity with an IEntityTypeConfiguration in the context's
 * assembly gets a table in the create script.
 */
using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Migrations.Workflow;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Workflow.Tests
{
    public class MigrationsTests
    {
        private static WorkflowContext Context() => new WorkflowContextFactory().CreateDbContext(Array.Empty<string>());

        [Fact]
        public void The_upgrade_script_holds_every_migration_in_id_order()
        {
            using var context = Context();
            var ids = context.Database.GetMigrations().ToList();
            // The exact count of 17 fails as soon as a migration is added or removed, until this
            // number is updated.
            Assert.Equal(17, ids.Count);
            Assert.Contains("20260310093000_AddTabelLogExceptionFile", ids);
            string script = context.GetService<IMigrator>().GenerateScript();
            // Each migration id appears in the script as an N'' literal, so an index of -1 means
            // that migration is missing. If the positions are already sorted, the script order
            // matches the GetMigrations order.
            var positions = ids.Select(id => script.IndexOf("N'" + id + "'", StringComparison.Ordinal)).ToList();
            Assert.DoesNotContain(-1, positions);
            Assert.Equal(positions.OrderBy(x => x), positions);
            Assert.Contains("CREATE TABLE [LogExceptionFiles]", script);
            Assert.Contains("ALTER TABLE [Positions] ADD [BudgetSalary] decimal(18,2) NULL", script);
        }

        [Fact]
        public void The_follow_up_migration_adds_each_column_once_before_the_batch_that_fills_it()
        {
            using var context = Context();
            // Only this migration's Up operations are rendered, by the context's own SQL
            // generator, against the current model.
            var commands = context.GetService<IMigrationsSqlGenerator>().Generate(new Migrations.Workflow.Migrations.addColuminWfMasterRequestFollowStatusCode().UpOperations, context.Model)
                .Select(c => c.CommandText).ToList();
            foreach (var column in new[] { "CatalogueItemUid", "CurrentFollowUserProvinceKey" })
            {
                // Each column must be added exactly once, with optional whitespace and bracket
                // after ADD. The command that adds it must not also contain the "set" that fills
                // it, so the update runs in a later batch.
                Assert.Single(commands, c => Regex.IsMatch(c, @"ADD\s+\[?" + column));
                Assert.DoesNotContain(commands, c => Regex.IsMatch(c, @"ADD\s+\[?" + column) && c.Contains("set " + column, StringComparison.OrdinalIgnoreCase));
            }
            // At least one command must carry this non-ASCII text as an N'' Unicode literal.
            Assert.Contains(commands, c => c.Contains("N'ค่าแบบ'"));
        }

        [Fact]
        public void The_model_maps_every_configured_entity_to_its_table()
        {
            using var context = Context();
            // Collects the T of every IEntityTypeConfiguration<T> implemented anywhere in the
            // assembly. A class configuring two entities contributes both.
            var configured = typeof(WorkflowContext).Assembly.GetTypes().SelectMany(t => t.GetInterfaces())
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEntityTypeConfiguration<>))
                .Select(i => i.GetGenericArguments()[0]).ToList();
            Assert.Equal(7, configured.Count);
            string create = context.Database.GenerateCreateScript();
            foreach (var type in configured)
            {
                var entity = context.Model.FindEntityType(type);
                // The text "[table] (" matches the opening of that table's CREATE TABLE statement.
                Assert.Contains($"[{entity.GetTableName()}] (", create);
            }
        }
    }
}
