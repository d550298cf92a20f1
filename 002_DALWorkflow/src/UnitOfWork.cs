/*
 * Holds the repositories built on the workflow context and saves all of their staged changes in
 * one SaveChanges call. When a LogData with auditing on has been set, each saved entity is logged
 * with its type, state and key, plus the caller details from LogData.
 */
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Repositories;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System.Linq;

namespace DAL.Workflow
{
    public class UnitOfWork : IUnitOfWork
    {
        private readonly WorkflowContext _context;
        private readonly ILogger<UnitOfWork> _logger;
        /// <summary>
        /// Null until the LogData setter is used; while it is null, Commit logs nothing.
        /// </summary>
        private LogData _logData;

        public UnitOfWork(WorkflowContext context, ILogger<UnitOfWork> logger, FingerAreaProjectRepo fingerAreaProjectRepo,
            LogExceptionFileRepo logExceptionFileRepo, WfCommenRepo wfCommenRepo, WfMasterRequestRepo wfMasterRequestRepo)
        {
            _context = context;
            _logger = logger;
            FingerAreaProjectRepo = fingerAreaProjectRepo;
            LogExceptionFileRepo = logExceptionFileRepo;
            WfCommenRepo = wfCommenRepo;
            WfMasterRequestRepo = wfMasterRequestRepo;
        }

        public FingerAreaProjectRepo FingerAreaProjectRepo { get; }
        public LogExceptionFileRepo LogExceptionFileRepo { get; }
        public WfCommenRepo WfCommenRepo { get; }
        public WfMasterRequestRepo WfMasterRequestRepo { get; }
        public LogData LogData { set { _logData = value; } }

        /// <summary>
        /// Saves every change. With auditing on, one line per added, changed or deleted entity is
        /// logged after the save, so added entities show the key the store gave them.
        /// </summary>
        public int Commit()
        {
            // States are captured before saving, because SaveChanges turns them to Unchanged or
            // detaches deleted entities; owned entries are left out because they are saved with
            // their owner.
            var changes = _context.ChangeTracker.Entries()
                .Where(e => !e.Metadata.IsOwned())
                .Where(e => e.State == EntityState.Added || e.State == EntityState.Modified || e.State == EntityState.Deleted)
                .Select(e => new { Entry = e, e.State }).ToList();
            // If this throws, nothing is logged and the exception goes to the caller.
            int result = _context.SaveChanges();
            if (_logData != null && _logData.IsAuditingDataEnabled)
            {
                foreach (var change in changes)
                {
                    // Key values are read after the save; a composite key of 3 and 7 is logged as
                    // "3,7", and a type with no primary key logs an empty string.
                    var key = change.Entry.Metadata.FindPrimaryKey()?.Properties.Select(p => change.Entry.Property(p.Name).CurrentValue);
                    _logger.LogInformation("Audit: {Entity} {State} key {Key} by user {ActionBy} from {IPAddress}, menu {MenuCode}, Windows user {WinUserName}",
                        change.Entry.Metadata.ClrType.Name, change.State, key == null ? string.Empty : string.Join(",", key),
                        _logData.ActionBy, _logData.IPAddress, _logData.MenuCode, _logData.WinUserName);
                }
            }
            return result;
        }
    }
}
