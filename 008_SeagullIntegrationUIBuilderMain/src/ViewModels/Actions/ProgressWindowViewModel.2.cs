/*
 * Shows a modal progress dialog whose result is true when it is closed by OK or by the attached
 * task finishing, and false when cancelled. Setting RunningTask hooks the task's completion to
 * close the dialog, while OnViewLoaded covers a task that already finished before the view
 * appeared. ShowDialog blocks until the dialog closes and runs the caller's cancel action on a
 * false result.
 */
using System;
using System.Threading.Tasks;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class ProgressWindowViewModel : Caliburn.Micro.Screen
    {
        private string _title;
        private string _message;
        private Task _runningTask;

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                NotifyOfPropertyChange(() => Title);
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        public void CancelClicked()
        {
            TryClose(false);
        }

        public void OKClicked()
        {
            TryClose(true);
        }

        public Task RunningTask {
            get
            {
                return _runningTask;
            }
            set
            {
                _runningTask = value;
                if(_runningTask != null)
                {
                    // The continuation runs whether the task completes, faults or is cancelled, so
                    // any outcome closes the dialog as OK.
                    _runningTask.ContinueWith(_ => OKClicked());
                }
            }
        }

        public bool ShowDialog(Action cancelAction)
        {

            IWindowManager manager = IoC.Get<IWindowManager>();
            bool res = manager.ShowDialog(this).Value;
            // Only a false result triggers cancelAction, and a null action is skipped.
            if(!res && cancelAction != null)
            {
                cancelAction();
            }

            return res;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if(RunningTask != null)
            {
                if(RunningTask.IsCompleted || RunningTask.IsCanceled || RunningTask.IsFaulted)
                {
                    TryClose(true);
                }
            }
        }
    }
}
