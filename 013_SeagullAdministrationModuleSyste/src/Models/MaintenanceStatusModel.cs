using System;
using System.Threading.Tasks;
using Seagull.BtSystem;
using Seagull.Framework.Extensions;

namespace Seagull.Administration.Module.SystemDb.Models
{
    /// <summary>
    /// The state of the scheduled maintenance: the next run follows from the stored schedule, the
    /// last run is as the system data service noted it in its options file, and whether maintenance
    /// is going on is asked of the service.
    /// </summary>
    public class MaintenanceStatusModel : StoredValuesModel, IMaintenanceStatusModel
    {
        private DateTime? _nextRunTime;
        private DateTime? _lastRunTime;
        private RunStatus? _lastRunStatus;
        private bool _isLocalMaintenanceRunning;
        private bool _isMaintenanceRunning;
        private string _errorMessage;

        /// <summary>
        /// Why the run started from this console failed, when the service could not note it.
        /// </summary>
        private string _localError;

        public MaintenanceStatusModel()
            : this(XmlDataService.LocalFileName)
        {
        }

        internal MaintenanceStatusModel(string optionsFile)
            : base(new DataServiceClient(optionsFile), typeof(IMaintenanceStatusModel))
        {
        }

        public DateTime? NextRunTime
        {
            get { return _nextRunTime; }
        }

        public DateTime? LastRunTime
        {
            get { return _lastRunTime; }
        }

        public RunStatus? LastRunStatus
        {
            get { return _lastRunStatus; }
        }

        public bool IsLocalMaintenanceRunning
        {
            get { return _isLocalMaintenanceRunning; }
        }

        public bool IsMaintenanceRunning
        {
            get { return _isMaintenanceRunning || _isLocalMaintenanceRunning; }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
        }

        /// <summary>
        /// The service runs the maintenance while this model waits in the background; a second
        /// request while it runs is ignored.
        /// </summary>
        public void RunScheduledMaintenance()
        {
            lock (_lock)
            {
                if (_isLocalMaintenanceRunning)
                {
                    return;
                }
                _isLocalMaintenanceRunning = true;
                _localError = null;
            }
            ReadStoredValues();

            Task.Factory.StartNew(() =>
            {
                try
                {
                    Client.GetMaintenance().RunScheduledMaintenance();
                }
                catch (Exception ex)
                {
                    _localError = ex.FlattenMessage();
                }
                finally
                {
                    _isLocalMaintenanceRunning = false;
                    ReadStoredValues();
                }
            });
        }

        protected override void Read(XmlDataService options)
        {
            DataServiceMaintenanceTasksTask task = GetTask(options.Maintenance);
            _isMaintenanceRunning = Client.IsMaintenanceRunning();
            _nextRunTime = GetNextRunTime(options.Maintenance, DateTime.Now);
            _lastRunTime = task == null ? null : task.LastRunTime;
            _errorMessage = !string.IsNullOrEmpty(_localError) ? _localError : task == null ? null : task.LastRunError;
            if (IsMaintenanceRunning)
            {
                _lastRunStatus = RunStatus.InProgress;
            }
            else if (!string.IsNullOrEmpty(_errorMessage))
            {
                _lastRunStatus = RunStatus.Failure;
            }
            else
            {
                _lastRunStatus = _lastRunTime.HasValue ? RunStatus.Success : (RunStatus?)null;
            }
        }

        /// <summary>
        /// The first start time of the schedule after <paramref name="now"/>: today or tomorrow
        /// for a daily task, on the task's weekday for a weekly one; null while maintenance is off.
        /// </summary>
        internal static DateTime? GetNextRunTime(DataServiceMaintenance maintenance, DateTime now)
        {
            DataServiceMaintenanceTasksTask task = GetTask(maintenance);
            if (task == null || !maintenance.Enable)
            {
                return null;
            }

            bool isWeekly = task.Frequency == DataServiceMaintenanceTasksTaskFrequencyType.Weekly;
            DateTime next = now.Date + task.StartTime.TimeOfDay;
            if (isWeekly)
            {
                next = next.AddDays(((int)task.DayOfWeek - (int)now.DayOfWeek + 7) % 7);
            }
            if (next <= now)
            {
                next = next.AddDays(isWeekly ? 7 : 1);
            }
            return next;
        }
    }
}
