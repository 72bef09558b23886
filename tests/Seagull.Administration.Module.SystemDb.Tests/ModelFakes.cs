/*
 * Fakes of the system database models for the page tests: each exposes its settings as plain
 * settable properties and records the calls a page makes on it as strings in a Calls list, which
 * tests compare with expected sequences. The FakeModel subclasses raise nothing until a test sets
 * values and calls Report, so a page then reads them all as if the model had loaded them.
 * AdminTasksModel stands apart and keeps its own Calls list under a lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Caliburn.Micro;
using Seagull.Administration.Module.SystemDb.Models;
using Seagull.BtSystem;

namespace Seagull.Administration.Module.SystemDb.Tests
{
    /// <summary>
    /// Models holding their values; Report raises every property, as a model does when it has
    /// read the stored values.
    /// </summary>
    public abstract class FakeModel : PropertyChangedBase
    {
        /// <summary>
        /// Entries are appended in call order, so tests can assert on exact sequences such as
        /// StartRefreshing followed by Run.
        /// </summary>
        public readonly List<string> Calls = new List<string>();

        public void Report()
        {
            // GetType() is the runtime subclass, so its own properties are raised along with any
            // public ones it inherits; Calls is a field and is not raised.
            foreach (var property in GetType().GetProperties())
            {
                NotifyOfPropertyChange(property.Name);
            }
        }

        /// <summary>
        /// These three only record their names; StartRefreshing is what a page's activation is
        /// expected to call.
        /// </summary>
        public void StartRefreshing() { Calls.Add("StartRefreshing"); }
        public void StopRefreshing() { Calls.Add("StopRefreshing"); }
        public void Save() { Calls.Add("Save"); }
    }

    public class ConnectionModel : FakeModel, IConnectionStatusModel
    {
        public bool DatabaseIsSetUp { get; set; }
        public string DatabaseServerName { get; set; }
        public string DatabaseName { get; set; }
        public string DatabaseVersion { get; set; }
    }

    public class SetupModel : FakeModel, ISystemDbSetupModel
    {
        public bool LogToEventLog { get; set; }
        public TraceLevel EventLogTraceLevel { get; set; }
        public bool LogToSystemDb { get; set; }
        public TraceLevel SystemDbTraceLevel { get; set; }
        public bool IsCacheEnabled { get; set; }
        public int CacheSize { get; set; }
    }

    public class MaintenanceSetupModel : FakeModel, IMaintenanceSetupModel
    {
        public bool IsMaintenanceEnabled { get; set; }
        public int DeleteAfterAge { get; set; }
        public PeriodUnitType DeleteAfterAgeUnit { get; set; }
        public bool ArchiveDeletedRecords { get; set; }
        public string ArchiveFile { get; set; }
        public bool AppendDateAndTimeToArchive { get; set; }
        public DataServiceMaintenanceTasksTaskFrequencyType MaintenanceRecurrence { get; set; }
        public DateTime MaintenanceStartTime { get; set; }
        public DayOfWeek MaintenanceDayOfWeek { get; set; }
    }

    public class MaintenanceStatusModel : FakeModel, IMaintenanceStatusModel
    {
        public DateTime? NextRunTime { get; set; }
        public DateTime? LastRunTime { get; set; }
        public RunStatus? LastRunStatus { get; set; }
        public bool IsLocalMaintenanceRunning { get; set; }
        public bool IsMaintenanceRunning { get; set; }
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Records Run, the same entry AdminTasksModel uses for this call.
        /// </summary>
        public void RunScheduledMaintenance() { Calls.Add("Run"); }
    }

    public class AdminTasksModel : IAdminTasksModel
    {
        public readonly List<string> Calls = new List<string>();
        public string BackupPath { get; set; }
        public bool IsLocalServer { get; set; }
        public bool IsMaintenanceRunning { get; set; }
        /// <summary>
        /// Each add is locked because a restore can record from a thread other than the test's,
        /// which keeps polling meanwhile.
        /// </summary>
        public void BackupDatabase(string fileName) { lock (Calls) Calls.Add("Backup " + fileName); }
        /// <summary>
        /// A restore takes a moment, as a real one does.
        /// </summary>
        public void RestoreDatabase(string fileName)
        {
            // The delay keeps the restore running long enough for a test to still see
            // IsMaintenanceInProgress true right after Restore returns.
            System.Threading.Thread.Sleep(200);
            // Throwing before the record means a failed restore adds no Restore entry.
            if (RestoreError != null) throw RestoreError;
            lock (Calls) Calls.Add("Restore " + fileName);
        }
        /// <summary>
        /// Thrown by a restore when set, as a restore of a file that holds no backup fails.
        /// </summary>
        public Exception RestoreError { get; set; }
        public void PurgeDatabase() { lock (Calls) Calls.Add("Purge"); }
        public void RunScheduledMaintenance() { lock (Calls) Calls.Add("Run"); }
    }
}
