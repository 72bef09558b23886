/*
 * Polls the local Windows service named by _btSystemServiceId and exposes its state as a
 * SystemServiceStatus with change notifications. The constructor assigns a polling Action and
 * interval to the inherited RecurringAction, then calls Start, so a new instance begins reporting
 * without further calls. Each poll refreshes the shared ServiceController under _lock, converts
 * its status and writes Status, whose setter also raises notifications for the five derived Is*
 * flags. StartSystemService and StopSystemService take the same lock, so they never refresh or
 * command the controller while a poll is reading it.
 */
namespace Seagull.Administration.Common.Models
{
    using System;
    using System.Linq.Expressions;
    using System.ServiceProcess;
    using Caliburn.Micro;
    using Seagull.Administration.Common.ValueConverters;
    using Seagull.Wpf.Mvvm;

    /// <summary>
    /// View model for the status of the BarTender System Service:
    /// - whether it is installed
    /// - whether it is running
    /// - start the service.
    /// </summary>
    public class SystemServiceStatusModel :
        RecurringAction, ISystemServiceStatusModel
    {
        private const string _btSystemServiceId = "BarTender System Service";
        private const int _updateInterval = 500;

        // BarTender System Service (it is checked frequently!)
        private readonly ServiceController _controller;

        /// <summary>
        /// ServiceControllerStatus and SystemServiceStatus number their states differently
        /// (ServiceControllerStatus.Stopped is 1, which here is ContinuePending), so the value goes
        /// through this converter instead of a cast.
        /// </summary>
        private readonly ServiceControllerStatusToSystemServiceStatusConverter _converter;

        // Same property may be updated via service controller and through UI
        // interaction - make it lock-protected.
        private readonly AutoNotifyProperty<SystemServiceStatus> _status;

        /// <summary>
        /// Initializes a new instance of the SystemServiceStatusModel class.
        /// </summary>
        public SystemServiceStatusModel()
        {
            _converter = new ServiceControllerStatusToSystemServiceStatusConverter();

            _controller = new ServiceController(_btSystemServiceId);
            _status = new AutoNotifyProperty<SystemServiceStatus>(() => Status, this.NotifyOfPropertyChange, true);

            Interval = _updateInterval;

            Action = () =>
                {
                    try
                    {
                        ServiceControllerStatus status;
                        lock(_lock)
                        {
                            // ServiceController caches Status, so Refresh is needed before each
                            // read or the poll would keep reporting the first value it saw.
                            _controller.Refresh();
                            status = _controller.Status;
                        }

                        Status =
                            (SystemServiceStatus)_converter.Convert(status, typeof(SystemServiceStatus), null, null);
                    }
                    catch (InvalidOperationException)
                    {
                        // Reading Status throws InvalidOperationException when no service with
                        // this name exists on the machine, and that case is reported as
                        // NotInstalled.
                        Status = SystemServiceStatus.NotInstalled;
                    }
                };

            Start();
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="SystemServiceStatusModel"/> class.
        /// </summary>
        ~SystemServiceStatusModel()
        {
            if (_isStarted)
            {
                Cancel();
            }
        }

        /// <inheritdoc/>
        public bool IsInstalled
        {
            get
            {
                // True for every state except value 0, which NotInstalled shares with its aliases
                // Undefined and Uninstalled.
                return !(Status == SystemServiceStatus.NotInstalled);
            }
        }

        /// <inheritdoc/>
        public bool IsRunning
        {
            get
            {
                return Status == SystemServiceStatus.Running;
            }
        }

        /// <inheritdoc/>
        public bool IsStopped
        {
            get
            {
                return Status == SystemServiceStatus.Stopped;
            }
        }

        /// <inheritdoc/>
        public bool IsStarting
        {
            get
            {
                return Status == SystemServiceStatus.StartPending;
            }
        }

        /// <inheritdoc/>
        public bool IsStopping
        {
            get
            {
                return Status == SystemServiceStatus.StopPending;
            }
        }

        /// <inheritdoc/>
        public SystemServiceStatus Status
        {
            get
            {
                return _status.Value;
            }

            private set
            {
                _status.Value = value;

                // The Is* properties are computed from Status and have no setters of their own, so
                // each change must raise their notifications here for bound views to update.
                NotifyOfPropertyChange(() => IsInstalled);
                NotifyOfPropertyChange(() => IsRunning);
                NotifyOfPropertyChange(() => IsStopped);
                NotifyOfPropertyChange(() => IsStarting);
                NotifyOfPropertyChange(() => IsStopping);
            }
        }

        /// <inheritdoc/>
        public void StartSystemService()
        {
            lock (_lock)
            {
                _controller.Refresh();

                // Only a fully stopped service is started; in paused or pending states the call
                // does nothing.
                if (_controller.Status == ServiceControllerStatus.Stopped)
                {
                    _controller.Start();
                }
            }
        }

        /// <inheritdoc/>
        public void StopSystemService()
        {
            lock (_lock)
            {
                _controller.Refresh();

                // Stop is skipped when the service is already stopped or stopping; every other
                // state, including paused or start pending, issues it.
                if ((_controller.Status != ServiceControllerStatus.StopPending)
                 && (_controller.Status != ServiceControllerStatus.Stopped))
                {
                    _controller.Stop();
                }
            }
        }
    }
}
