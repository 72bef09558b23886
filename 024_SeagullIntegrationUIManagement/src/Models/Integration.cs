/*
 * Client-side model of one integration that the views bind to, raising property-change events
 * through PropertyNotifierBase. Start and Stop forward to the IntegrationServiceClient with the
 * file and integration GUIDs, then update the status and counters. A failing call turns into
 * Faulted with its message. Changing Status also raises StatusString, StatusColor, CanStart and
 * CanStop, which are derived from it.
 */
using System;
using Seagull.Wpf.Mvvm;
using IntegrationActionStatus = BarTender.Services.Integrations.IntegrationActionStatus;

namespace Seagull.IntegrationUI.Management.Models
{
    /// <summary>
    /// An integration of a deployed integration file, started and stopped through the service
    /// client of its file.
    /// </summary>
    public class Integration : PropertyNotifierBase
    {
        private string _name = string.Empty;
        private string _description = string.Empty;
        private IntegrationActionStatus _status = IntegrationActionStatus.Created;
        private string _lastErrorMessage = string.Empty;
        private int _errorCountSinceStart;
        private int _eventCountSinceStart;
        private string _lastRunTime = string.Empty;
        private string _lastExecutedEventTime = string.Empty;
        /// <summary>
        /// Set only by a successful Start; RunTime is measured from it.
        /// </summary>
        private DateTime? _startTime;

        public Integration()
        {
            ActionCollection = new IntegrationActionCollection();
        }

        public Guid GUID { get; set; }

        /// <summary>
        /// The integration's GUID, under which its messages are logged.
        /// </summary>
        public Guid IntegrationGUID
        {
            get { return GUID; }
        }

        public Guid IntegrationFileGUID { get; set; }

        public string TypeName { get; set; }

        public IntegrationActionCollection ActionCollection { get; set; }

        /// <summary>
        /// Must be set before Start or Stop, since both call through it.
        /// </summary>
        public IntegrationServiceClient ServiceClient { get; set; }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, () => Name); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, () => Description); }
        }

        public IntegrationActionStatus Status
        {
            get { return _status; }
            set
            {
                // The result of SetProperty gates the extra notifications, so the derived
                // properties are raised only when the status actually changes.
                if (SetProperty(ref _status, value, () => Status))
                {
                    NotifyOfPropertyChange(() => StatusString);
                    NotifyOfPropertyChange(() => StatusColor);
                    NotifyOfPropertyChange(() => CanStart);
                    NotifyOfPropertyChange(() => CanStop);
                }
            }
        }

        public string StatusString
        {
            get { return Status.ToString(); }
        }

        /// <summary>
        /// Green while running, red after a fault, gray otherwise.
        /// </summary>
        public IntegrationActionStatusColor StatusColor
        {
            get
            {
                switch (Status)
                {
                    case IntegrationActionStatus.Running:
                        return IntegrationActionStatusColor.Green;
                    case IntegrationActionStatus.Faulted:
                        return IntegrationActionStatusColor.Red;
                    default:
                        return IntegrationActionStatusColor.Gray;
                }
            }
        }

        public string LastErrorMessage
        {
            get { return _lastErrorMessage; }
            set { SetProperty(ref _lastErrorMessage, value, () => LastErrorMessage); }
        }

        public int ErrorCountSinceStart
        {
            get { return _errorCountSinceStart; }
            set { SetProperty(ref _errorCountSinceStart, value, () => ErrorCountSinceStart); }
        }

        public int EventCountSinceStart
        {
            get { return _eventCountSinceStart; }
            set { SetProperty(ref _eventCountSinceStart, value, () => EventCountSinceStart); }
        }

        public string LastRunTime
        {
            get { return _lastRunTime; }
            set { SetProperty(ref _lastRunTime, value, () => LastRunTime); }
        }

        public string LastExecutedEventTime
        {
            get { return _lastExecutedEventTime; }
            set { SetProperty(ref _lastExecutedEventTime, value, () => LastExecutedEventTime); }
        }

        /// <summary>
        /// How long the integration has been running; zero while it is not.
        /// </summary>
        public TimeSpan RunTime
        {
            // Zero unless the integration is running and has a start time. For example, started at
            // 10:00 and read at 10:05 while Running, it gives five minutes. After Stop the start
            // time stays, but CanStop is false, so it reads zero. It raises no change event of its
            // own.
            get { return CanStop && _startTime.HasValue ? DateTime.Now - _startTime.Value : TimeSpan.Zero; }
        }

        public bool CanStart
        {
            // Every status other than Running, including Faulted and Canceled, allows a start.
            get { return Status != IntegrationActionStatus.Running; }
        }

        public bool CanStop
        {
            get { return Status == IntegrationActionStatus.Running; }
        }

        /// <summary>
        /// Starts the integration on its service; a failure shows as a fault with its message.
        /// </summary>
        public void Start()
        {
            try
            {
                // The service call comes first, so the counters and start time are reset only once
                // it succeeds. A null ServiceClient also throws here and ends as Faulted.
                ServiceClient.StartIntegration(IntegrationFileGUID, GUID);
                _startTime = DateTime.Now;
                ErrorCountSinceStart = 0;
                EventCountSinceStart = 0;
                // Formatted with the current culture by DateTime.ToString().
                LastRunTime = _startTime.Value.ToString();
                LastErrorMessage = string.Empty;
                // Status is set last, so its dependent notifications go out after the other fields
                // are updated.
                Status = IntegrationActionStatus.Running;
            }
            catch (Exception ex)
            {
                // Only the top-level exception message is kept; the counters and start time keep
                // their old values.
                LastErrorMessage = ex.Message;
                Status = IntegrationActionStatus.Faulted;
            }
        }

        /// <summary>
        /// Stops the integration on its service; a failure shows as a fault with its message.
        /// </summary>
        public void Stop()
        {
            try
            {
                ServiceClient.StopIntegration(IntegrationFileGUID, GUID);
                // Canceled, not Created, marks a stop that succeeded.
                Status = IntegrationActionStatus.Canceled;
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                Status = IntegrationActionStatus.Faulted;
            }
        }
    }
}
