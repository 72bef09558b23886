using System;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;

namespace Seagull.Wpf.Mvvm
{
    /// <summary>
    /// Runs <see cref="Action"/> on a background thread every <see cref="Interval"/> milliseconds,
    /// from Start until Cancel.
    /// </summary>
    public class RecurringAction : PropertyChangedBase
    {
        /// <summary>
        /// Guards the start and stop of the run; derived classes may take it too.
        /// </summary>
        protected readonly object _lock = new object();

        /// <summary>
        /// Whether the run was started and not cancelled since.
        /// </summary>
        protected bool _isStarted;

        private CancellationTokenSource _cancellation;

        private Task _task;

        /// <summary>
        /// Gets or sets the time between two runs of the action, in milliseconds.
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// Gets or sets the action to run.
        /// </summary>
        public System.Action Action { get; set; }

        /// <summary>
        /// Gets a value indicating whether the run was started and not cancelled since.
        /// </summary>
        public bool IsStarted
        {
            get
            {
                return _isStarted;
            }
        }

        /// <summary>
        /// Starts running the action: at once, then after every interval. Starting a started run
        /// returns its task. An exception thrown by the action ends the run and faults the task.
        /// </summary>
        /// <returns>The task of the run; it ends when the run is cancelled.</returns>
        public Task Start()
        {
            lock (_lock)
            {
                if (_isStarted)
                {
                    return _task;
                }

                _cancellation = new CancellationTokenSource();
                var token = _cancellation.Token;
                var action = Action;
                var interval = Interval;
                _task = Task.Factory.StartNew(() =>
                                                  {
                                                      while (!token.IsCancellationRequested)
                                                      {
                                                          action();
                                                          token.WaitHandle.WaitOne(interval);
                                                      }
                                                  },
                                              token,
                                              TaskCreationOptions.LongRunning,
                                              TaskScheduler.Default);
                _isStarted = true;
            }

            NotifyOfPropertyChange(() => IsStarted);
            return _task;
        }

        /// <summary>
        /// Stops the run; the action is not run again.
        /// </summary>
        public void Cancel()
        {
            lock (_lock)
            {
                if (!_isStarted)
                {
                    return;
                }

                _cancellation.Cancel();
                _isStarted = false;
            }

            NotifyOfPropertyChange(() => IsStarted);
        }
    }
}
