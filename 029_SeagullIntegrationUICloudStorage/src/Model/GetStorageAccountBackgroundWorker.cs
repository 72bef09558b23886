/*
 * Loads the full list of storage accounts from the server on a BackgroundWorker and reports the
 * outcome through the OnFinished event. Start queues nothing: it is ignored while a run is in
 * progress. Cancel only raises a flag. Every run, whether it succeeds, fails or is cancelled, ends
 * in one OnFinished call with a GetStorageAccountsEventArgs. Error is set on failure, Accounts on
 * success, and neither is set when the run was cancelled.
 */
using Seagull.Services.StorageSite.Accounts;
using Seagull.Services.StorageSite.Client;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Seagull.IntegrationUI.CloudStorage.Model
{
    /// <summary>
    /// Holds the result of one fetch. At most one of Error and Accounts is filled, and both stay
    /// null after a cancelled run.
    /// </summary>
    public class GetStorageAccountsEventArgs
    {
        public Exception Error
        {
            get;
            set;
        }
        public List<StorageAccount> Accounts
        {
            get;
            set;
        }
    }

    public class GetStorageAccountsBackgroundWorker
    {
        #region Public events
        //
        // Events
        //
        public event GetStorageAccountsOnFinishEventHandler OnFinished;
        #endregion

        #region Private fields

        private BackgroundWorker _worker = new BackgroundWorker();

        #endregion

        #region Contructor

        /// <summary>
        /// Handlers are wired once here, so the same worker is reused for every Start call.
        /// </summary>
        public GetStorageAccountsBackgroundWorker()
        {
            _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            _worker.DoWork += Worker_DoWork;
            _worker.WorkerSupportsCancellation = true;
        }

        #endregion

        #region Background Worker callback functions

        /// <summary>
        /// Runs on a thread-pool thread. Any exception from the vault propagates out and shows up
        /// as e.Error in the completion handler.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Interact with server.
            CloudAccountVault vault = new CloudAccountVault();
            // Turning caching off makes each call go to the server instead of returning earlier
            // results.
            vault.UseCaching = false;    // Always go to server and get live data.
            List<StorageAccount> accounts = vault.GetAllAccounts();

            // Cancellation is checked only after GetAllAccounts returns, so a cancel cannot
            // shorten the server call; it only discards the fetched list.
            if (_worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            
            e.Result = accounts;
            e.Cancel = false;
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            GetStorageAccountsEventArgs eventArg = new GetStorageAccountsEventArgs();

            // Error is checked before Result and Result is read only when not cancelled, because
            // reading RunWorkerCompletedEventArgs.Result in either of those states throws.
            if (!object.ReferenceEquals(e.Error, null))
            {
                // An error happened.
                eventArg.Error = e.Error;
            }
            else if (!e.Cancelled)
            {
                // If the result is not a List<StorageAccount>, the as-cast leaves Accounts null.
                eventArg.Accounts = e.Result as List<StorageAccount>;
            }

            // Signal that we're done.
            if (this.OnFinished != null)
            {
                this.OnFinished(this, eventArg);
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Returns true of the background worker is busy.
        /// </summary>
        public bool IsBusy
        {
            get { return _worker.IsBusy; }
        }

        /// <summary>
        /// Cancels the background thread.
        /// </summary>
        public void Cancel()
        {
            if (_worker.IsBusy)
            {
                _worker.CancelAsync();
            }
        }

        /// <summary>
        /// Starts the background thread if not already
        /// running.
        /// </summary>
        public void Start()
        {
            if (!_worker.IsBusy)
            {
                _worker.RunWorkerAsync();
            }
        }

        #endregion
    }
}
