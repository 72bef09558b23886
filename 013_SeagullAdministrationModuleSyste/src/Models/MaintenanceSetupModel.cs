/*
 * Edits the maintenance schedule of the system data service through a working copy. Read loads the
 * enabled flag and the task found by GetTask into fields. The properties read and write only those
 * fields, and Save writes them back into the options file through the client. Nothing reaches the
 * file until Save runs, so changes made after a Save need another Save.
 */
using System;
using Seagull.BtSystem;

namespace Seagull.Administration.Module.SystemDb.Models
{
    /// <summary>
    /// The scheduled maintenance of the system database, kept in the options file of the system
    /// data service of this computer; without a stored task, the defaults of a new one.
    /// </summary>
    public class MaintenanceSetupModel : StoredValuesModel, IMaintenanceSetupModel
    {
        private bool _isMaintenanceEnabled;
        /// <summary>
        /// Working copy of the schedule; this empty task stands until Read replaces it.
        /// </summary>
        private DataServiceMaintenanceTasksTask _task = new DataServiceMaintenanceTasksTask();

        public MaintenanceSetupModel()
            : this(XmlDataService.LocalFileName)
        {
        }

        /// <summary>
        /// Lets an options file other than the local one be used.
        /// </summary>
        internal MaintenanceSetupModel(string optionsFile)
            : base(new DataServiceClient(optionsFile), typeof(IMaintenanceSetupModel))
        {
        }

        public bool IsMaintenanceEnabled
        {
            get { return _isMaintenanceEnabled; }
            set { _isMaintenanceEnabled = value; }
        }

        public int DeleteAfterAge
        {
            get { return _task.DeleteAfterAge; }
            set { _task.DeleteAfterAge = value; }
        }

        public PeriodUnitType DeleteAfterAgeUnit
        {
            get { return _task.DeleteAfterAgeUnit; }
            set { _task.DeleteAfterAgeUnit = value; }
        }

        public bool ArchiveDeletedRecords
        {
            get { return _task.Archive; }
            set { _task.Archive = value; }
        }

        public string ArchiveFile
        {
            get { return _task.ArchiveFile; }
            set { _task.ArchiveFile = value; }
        }

        public bool AppendDateAndTimeToArchive
        {
            get { return _task.AppendDateTime; }
            set { _task.AppendDateTime = value; }
        }

        public DataServiceMaintenanceTasksTaskFrequencyType MaintenanceRecurrence
        {
            get { return _task.Frequency; }
            set { _task.Frequency = value; }
        }

        public DateTime MaintenanceStartTime
        {
            get { return _task.StartTime; }
            set { _task.StartTime = value; }
        }

        public DayOfWeek MaintenanceDayOfWeek
        {
            get { return _task.DayOfWeek; }
            set { _task.DayOfWeek = value; }
        }

        /// <summary>
        /// Stores the values set into the task (made when there is none); the service's notes of
        /// the last run stay.
        /// </summary>
        public void Save()
        {
            // The lambda reads these locals rather than the fields, so it writes this object's
            // values even if Read replaces _task before the lambda runs.
            bool isEnabled = _isMaintenanceEnabled;
            DataServiceMaintenanceTasksTask values = _task;
            Client.SaveOptions(options =>
            {
                // A missing maintenance section or task is created, so the first Save on a fresh
                // file produces one section holding a one-task array.
                if (options.Maintenance == null)
                {
                    options.Maintenance = new DataServiceMaintenance();
                }
                DataServiceMaintenanceTasksTask task = GetTask(options.Maintenance);
                if (task == null)
                {
                    task = new DataServiceMaintenanceTasksTask();
                    options.Maintenance.Tasks = new[] { task };
                }

                // Values are copied field by field into the stored task rather than replacing it.
                // Any field not listed here keeps its stored value.
                options.Maintenance.Enable = isEnabled;
                task.Frequency = values.Frequency;
                task.DayOfWeek = values.DayOfWeek;
                task.StartTime = values.StartTime;
                task.DeleteAfterAge = values.DeleteAfterAge;
                task.DeleteAfterAgeUnit = values.DeleteAfterAgeUnit;
                task.Archive = values.Archive;
                task.ArchiveFile = values.ArchiveFile;
                task.AppendDateTime = values.AppendDateTime;
            });
        }

        protected override void Read(XmlDataService options)
        {
            // A missing maintenance section reads as disabled, with a new task's defaults, which
            // is the same as what Save would create from scratch.
            _isMaintenanceEnabled = options.Maintenance != null && options.Maintenance.Enable;
            _task = GetTask(options.Maintenance) ?? new DataServiceMaintenanceTasksTask();
        }
    }
}
