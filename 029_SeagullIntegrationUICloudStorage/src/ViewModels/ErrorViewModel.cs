/*
 * Screen that shows error text. While it is active, a timer publishes GetStorageAccountsMessage
 * through the event aggregator, once right away and then every five seconds. Deactivating disposes
 * the timer, which stops the messages.
 */
using Caliburn.Micro;
using Seagull.IntegrationUI.CloudStorage.Messages;
using System.Threading;

namespace Seagull.IntegrationUI.CloudStorage.ViewModels
{
    public class ErrorViewModel : Screen
    {
        private IEventAggregator _eventAggregator = null;
        private Timer _updateViewTimer;
        private string _errorText = string.Empty;

        public ErrorViewModel()
        {
            // If no aggregator is registered this stays null, and UpdateView then publishes
            // nothing.
            _eventAggregator = IoC.Get<IEventAggregator>();
        }
        public string ErrorText
        {
            get { return _errorText; }
            set
            {
                _errorText = value;
                NotifyOfPropertyChange(() => ErrorText);
            }
        }


        protected override void OnActivate()
        {
            // Due time 0 fires the first tick immediately and the period repeats it every 5000 ms.
            // A System.Threading.Timer runs the callback on thread-pool threads.
            _updateViewTimer = new Timer(UpdateView, null, 0, 5000);
            base.OnActivate();
        }

        protected override void OnDeactivate(bool close)
        {
            if (_updateViewTimer != null)
            {
                _updateViewTimer.Dispose();
                // Setting the field to null lets the next activation create a fresh timer.
                _updateViewTimer = null;
            }
            base.OnDeactivate(close);
        }


        #region Private functions

        private void UpdateView(object state)
        {
            if (_eventAggregator != null)
            {
                _eventAggregator.Publish(new GetStorageAccountsMessage());
            }
        }

        #endregion
    }
}
