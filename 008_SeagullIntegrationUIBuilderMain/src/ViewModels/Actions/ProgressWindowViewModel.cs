/*
 * Shows a modal progress dialog that closes itself when a task finishes. Setting RunningTask
 * attaches a continuation that calls OKClicked, which closes the dialog with true. OnViewLoaded
 * closes the dialog at once if the task ended before the view appeared. ShowDialog blocks until
 * the dialog closes, and if the user cancelled, it runs the caller's cancel action.
 */
using Caliburn.Micro;
using Action = System.Action;
using System;
using System.Threading.Tasks;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class ProgressWindowViewModel : Screen
    {
        private string _title;
        private string _message;

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                NotifyOfPropertyChange(() => Title);
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        /// <summary>
        /// The Cancel button closes with false, which makes ShowDialog run the cancel action.
        /// </summary>
        public void CancelClicked()
        {
            this.TryClose(false);
        }

        public void OKClicked()
        {
            this.TryClose(true);
        }

        private Task _runningTask;
        public Task RunningTask
        {
            get { return _runningTask; }
            // The continuation runs when the task completes, faults or is cancelled, so any
            // outcome closes the dialog as OK. Setting null attaches nothing.
            set
            {
                _runningTask = value;
                if (_runningTask != null)
                {
                    _runningTask
                        .ContinueWith(_ => OKClicked());
                }
            }
        }

        public bool ShowDialog(Action cancelAction)
        {
            var windowManager = IoC.Get<IWindowManager>();
            // Reads Value from the nullable dialog result, and a result of false is treated as a
            // cancellation.
            var result = windowManager.ShowDialog(this).Value;
            if (!result && cancelAction != null)
            {
                cancelAction();
            }
            return result;
        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // This covers a task that finished before the view loaded, when the continuation's
            // close came too early to take effect.
            if (RunningTask != null)
            {
                if (RunningTask.IsCompleted || RunningTask.IsCanceled || RunningTask.IsFaulted)
                {
                    TryClose(true);
                }
            }
        }
    }
}
