/*
 * Hosts three screens (an error panel, the storage account manager and a waiting panel) and keeps
 * one of them active. Activation starts a background account fetch once and shows the waiting
 * screen. When the worker finishes, an error fills the error panel; otherwise the accounts are
 * reloaded and the named account reselected. Event aggregator messages mark unsaved changes,
 * restart the fetch or recheck the permission. When the worker finishes without permission, the
 * no-permission message replaces any result. SaveAccounts clears the change flag and saves only
 * while the manager screen is active.
 */
using System;
using System.Security.Principal;

using Caliburn.Micro;
using Seagull.Framework.Logging;
using Seagull.IntegrationUI.CloudStorage.Messages;
using Seagull.IntegrationUI.CloudStorage.Model;
using Seagull.Security;

namespace Seagull.IntegrationUI.CloudStorage.ViewModels
{

	public class ControllerViewModel : Conductor<IScreen>.Collection.OneActive, IHandle<HasChangedMessage>, IHandle<GetStorageAccountsMessage>, IHandle<Administration.Common.Messages.CurrentUserPermissionsChangedMessage>
	{
		private ErrorViewModel _errorView;
		private StorageAccountManagerViewModel _storageAccounts;
		private WaitingViewModel _waitingView;
		private GetStorageAccountsBackgroundWorker _getAccountWorker = new GetStorageAccountsBackgroundWorker();

		private IWindowManager _windowManager;

        /// <summary>
        /// Stops OnActivate from starting another fetch. It is reset after a failed fetch, so the
        /// next activation retries.
        /// </summary>
        private bool _attemptedAccountRetrieval = false;


        private bool _hasDataChanged = false;
        /// <summary>
        /// Starts true, so until CheckPermissions runs the user is treated as permitted.
        /// </summary>
        private bool _hasPermission = true;
        public ControllerViewModel(IWindowManager windowManager)
        {
            _windowManager = windowManager;

			_errorView = new ErrorViewModel();
			// Default text, shown if the error screen appears before any fetch result replaces it.
			_errorView.ErrorText = Properties.Resources.BarTenderSystemServiceNotRunning;

			_storageAccounts = new StorageAccountManagerViewModel(_windowManager);
			// Ties the manager screen's activation lifecycle to this conductor.
			_storageAccounts.ConductWith(this);

			_waitingView = new WaitingViewModel();

			this.Items.Add(_errorView);
			this.Items.Add(_storageAccounts);
			this.Items.Add(_waitingView);

			_getAccountWorker.OnFinished += new GetStorageAccountsOnFinishEventHandler(_getAccountWorker_OnFinished);
            
            IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();
            // Registers the three Handle methods for their message types.
            eventAggregator.Subscribe(this);
        }

	    public string SelectedAccountName { get; set; }

	    private void _getAccountWorker_OnFinished(object sender, GetStorageAccountsEventArgs e)
	    {
            // Without permission the fetched result, success or error, is dropped.
            if (!_hasPermission)
            {
                ShowNoPermissionsMessage();                
                return;
            }

            if (!ReferenceEquals(e.Error, null))
	        {
                    string message = e.Error.Message;

                    // This exception means the service endpoint could not be reached, so its
                    // message is wrapped in the service-not-running text. Any other error is shown
                    // verbatim.
                    if (e.Error is System.ServiceModel.EndpointNotFoundException)
					{
                        _errorView.ErrorText = string.Format(Properties.Resources.BarTenderSystemServiceNotRunningWithDetails, message);  
                    }
                    else
					{
						_errorView.ErrorText = message;
					}

					_log.Error(message);
	                ActivateItem(_errorView);
                    // Reset so the next OnActivate starts a fresh fetch.
                    _attemptedAccountRetrieval = false;
                    return;
	            }
            

            // Clearing first keeps a repeated fetch from duplicating accounts. SelectedAccountName
            // then restores the chosen entry.
            _storageAccounts.ClearAccounts();
	        _storageAccounts.AddAccounts(e.Accounts);
            _storageAccounts.SelectAccount(this.SelectedAccountName);
            
            ActivateItem(_storageAccounts);
	    }

		protected override void OnActivate()
		{
			if (!_attemptedAccountRetrieval)
			{
				// The fetch starts before the permission check, so it runs even when its result
				// will be dropped.
				_getAccountWorker.Start();
                
                if(!_hasPermission)
                {
                    ShowNoPermissionsMessage();
                }
                else
                {
                    ActivateItem(_waitingView);
                }
				
			    _attemptedAccountRetrieval = true;
			}
            
            base.OnActivate();
		}

        public string SaveAccounts()
        {
            // Cleared before the screen check, so the flag resets even when nothing is saved and
            // an empty string is returned.
            this.HasDataChanged = false;
            if (this.ActiveItem == _storageAccounts)
            {
                return _storageAccounts.SaveAccounts();
            }
            
            return string.Empty;
        }

		public bool HasDataChanged
		{
			get
			{
				return this._hasDataChanged;
			}
			set
			{
                this._hasDataChanged = value;
                NotifyOfPropertyChange(() => HasDataChanged);
			}
		}

		public void Handle(HasChangedMessage message)
		{
            this.HasDataChanged = true;
		}


		public void Handle(GetStorageAccountsMessage message)
		{
			// Refetches regardless of the activation guard. The waiting screen is not shown for
			// this path.
			_getAccountWorker.Start();
			
            _attemptedAccountRetrieval = true;
		}

        public void Handle(Administration.Common.Messages.CurrentUserPermissionsChangedMessage message)
        {
            CheckPermissions();
        }

        public void CheckPermissions()
        {
            // Re-evaluated on each permission change. Regaining permission does not by itself move
            // off the error screen.
            _hasPermission = SecurityManager.Instance.HasPermission(SecurityPermission.PerformIntegrationTask);
            if (!_hasPermission)
            {
                ShowNoPermissionsMessage();
            }
        }

        private void ShowNoPermissionsMessage()
        {
            // Builds the text from the current Windows user name and the permission's display
            // text, then shows the error screen.
            _errorView.ErrorText = SecurityMessage.GetDescription(SecurityMessage.MsgNum.Msg1015NoUserPermission, WindowsIdentity.GetCurrent().Name, SecurityManager.SecurityPermissionText(SecurityPermission.PerformIntegrationTask), SecurityManager.SecurityApplicationText(SecurityPermission.PerformIntegrationTask));
            ActivateItem(_errorView);
        }
        
        static private Log _log = new Log();

	}
}
