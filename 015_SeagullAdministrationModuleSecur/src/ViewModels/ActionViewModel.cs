namespace Seagull.Administration.Module.Security.ViewModels {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Controls;
    using Seagull.Administration.Common;
    using Seagull.Administration.Common.Models;
    using Seagull.Administration.Interfaces;
    using Seagull.Administration.Module.Security.Properties;
    using Seagull.Administration.Module.Security.Views;
    using Seagull.Security;
    using Seagull.Security.Licensing;
    using Seagull.Security.SecurityCenter;
    using Seagull.Wpf.Controls;
    using Seagull.Wpf.Mvvm;
    using Caliburn.Micro;
    using Seagull.Administration.Messages;
    using Seagull.Administration.Common.Messages;

	/// <summary>
	/// Base ViewModel for Action Security ViewModels (such as Logging and Signatures).
	/// </summary>
	/// <typeparam name="TViewModel">The type of view model.</typeparam>
    public abstract class ActionViewModel<TViewModel> :
        AdministrationModuleScreen<TViewModel>
        where TViewModel : AdministrationModuleScreen<TViewModel>, IPageModalNotification, ISystemDatabaseWizardClient, IHandle<CurrentUserPermissionsChangedMessage> {

		private readonly SecurityFeatureLicensing.SecurityFeature _securityFeature;

	    private readonly IDictionary<SecurityApplication, ApplicationActionElement> _actionSource;

	    private readonly ISystemServiceStatusModel _systemServiceStatusModel;
		private readonly ISystemDbStatusModel _systemDbStatusModel;
		private readonly SystemDatabaseWizardHelper _systemDatabaseWizardHelper;
		private readonly IEventAggregator _eventAggregator;
		private ObservableDictionaryWithItemAndChangeTracking<SecurityApplication, ActionPermissionsViewModel> _applications;
		private AutoNotifyProperty<string> _listCaption;
		private readonly AutoNotifyProperty<bool> _isEnabled;
		private IEnumerable<SecurityPermission> _currentUserPermissions;

		/// <summary>
		/// Takes the feature's rights per application (Dispatcher left out) as the page's list and
		/// subscribes the page to the console's messages. The page is offered in the editions of
		/// the security pages.
		/// </summary>
		protected ActionViewModel(SecurityFeatureLicensing.SecurityFeature securityFeature,
		                          IDictionary<SecurityApplication, ApplicationActionElement> actionSource,
		                          ISystemServiceStatusModel systemServiceStatusModel,
		                          ISystemDbStatusModel systemDbStatusModel,
		                          SystemDatabaseWizardHelper systemDatabaseWizardHelper,
		                          IEventAggregator eventAggregator) {
			InitializationInProgress = true;
			_securityFeature = securityFeature;
			_actionSource = actionSource;
			_systemServiceStatusModel = systemServiceStatusModel;
			_systemDbStatusModel = systemDbStatusModel;
			_systemDatabaseWizardHelper = systemDatabaseWizardHelper;
			_eventAggregator = eventAggregator;
			_eventAggregator.Subscribe(this);
			_listCaption = new AutoNotifyProperty<string>(() => ListCaption, NotifyOfPropertyChange, false);
			_isEnabled = new AutoNotifyProperty<bool>(() => IsEnabled, NotifyOfPropertyChange, false);
			Applications = new ObservableDictionaryWithItemAndChangeTracking<SecurityApplication, ActionPermissionsViewModel>();
			Applications.ItemChanged += Applications_ItemChanged;
			InitApplications();
			InitializationInProgress = false;
		}

		/// <summary>
		/// Called after any changes have been made to the modal notification properties.
		/// </summary>
		protected abstract void RefreshModalNotifications();

		/// <summary>
		/// Raises the hyperlink click event.
		/// </summary>
		/// <param name="hyperlinkId">The hyperlink id.</param>
		public abstract void OnHyperlinkClick(string hyperlinkId);

		/// <summary>
		/// Detaches the ItemChanged handler that points at this instance when the object is
		/// finalized.
		/// </summary>
		~ActionViewModel() {
			// ReSharper disable once DelegateSubtraction
			Applications.ItemChanged -= Applications_ItemChanged;
		}

		/// <summary>
		/// Subscribes before base initialization so status changes raised during it are seen. Each
		/// model may be absent, hence the null checks.
		/// </summary>
		protected override void OnInitModule() {
			if(_systemServiceStatusModel!=null) {
				_systemServiceStatusModel.PropertyChanged += OnSystemServiceStatusModelPropertyChanged;
			}
			if(_systemDbStatusModel!=null) {
				_systemDbStatusModel.PropertyChanged += OnSystemDbStatusModelPropertyChanged;
			}
			base.OnInitModule();
		}

		/// <summary>
		/// Unsubscribes only on close, so a page that is merely deactivated keeps tracking status.
		/// This pairs with the subscriptions in OnInitModule.
		/// </summary>
		protected override void OnDeactivate(bool close) {
			if(close) {
				if(_systemServiceStatusModel!=null) {
					_systemServiceStatusModel.PropertyChanged -= OnSystemServiceStatusModelPropertyChanged;
				}
				if(_systemDbStatusModel!=null) {
					_systemDbStatusModel.PropertyChanged -= OnSystemDbStatusModelPropertyChanged;
				}	
			}
			base.OnDeactivate(close);			
		}

		/// <summary>
		/// The accepted state becomes the new baseline only after the base save returns. If the
		/// save throws, the tracked changes stay pending.
		/// </summary>
		protected override void OnSave() {
			base.OnSave();
			Applications.AcceptChanges();
		}

		private void OnSystemDbStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e) {
			var iModel = sender as ISystemDbStatusModel;
			if (iModel != null) {
				// A single event carries one property name, so at most one branch runs. Each
				// branch re-raises its own property and then rebuilds the notifications.
				if (e.PropertyName == Framework.Utility.PropertyUtility.GetPropertyName(()=>iModel.Status)) {
					NotifyOfPropertyChange(() => SystemDatabaseStatus);
					RefreshModalNotifications();
				}
				if (e.PropertyName == Framework.Utility.PropertyUtility.GetPropertyName(() => iModel.ConnectionErrorMessage)) {
					NotifyOfPropertyChange(() => ConnectionErrorMessage);
					RefreshModalNotifications();
				}
			}
		}

		void Applications_ItemChanged(object sender, PropertyChangedExEventArgs e) {
			var permissions = e.ChangedInstance as ActionPermissionsViewModel;
			if (permissions!=null) {
				if (e.PropertyName == Framework.Utility.PropertyUtility.GetPropertyName(()=>permissions.Actions)) {
					// Edits made while initializing never mark the page dirty. Because of the |=,
					// a later change cannot clear the flag.
					HasDataChanged |= !InitializationInProgress;
				}
				// AllPermissions is computed, so any item change must re-raise it.
				NotifyOfPropertyChange(()=>AllPermissions);
			}
		}

		private void InitApplications() {
            // Dispatcher gets no entry, so the per-application commands cannot target it.
            var actions = _actionSource.Values.Cast<ApplicationActionElement>()                
                .Where(a => a.Application != SecurityApplication.Dispatcher);

		    foreach (var element in actions) {
		        Applications.Add(element.Application, new ActionPermissionsViewModel(element));
            }
		}

		/// <summary>
		/// Only Status changes matter here. Other property changes on the service model are
		/// ignored.
		/// </summary>
		private void OnSystemServiceStatusModelPropertyChanged(object sender, PropertyChangedEventArgs e) {
			var iModel = sender as ISystemServiceStatusModel;
			if (iModel != null && e.PropertyName == Framework.Utility.PropertyUtility.GetPropertyName(() => iModel.Status)) {
				NotifyOfPropertyChange(() => SystemServiceStatus);
				RefreshModalNotifications();
			}
		}

		/// <summary>
		/// Gets the current status of the database (Does Not Exist, Not Accessible, Up To Date, or New Version)
		/// </summary>
		/// <value>The system database status.</value>
		public SystemDatabaseStatus SystemDatabaseStatus {
			// Requires the database status model to be set; there is no null check here.
			get { return _systemDbStatusModel.Status; }
		}

		/// <summary>
		/// Gets the database connection error message.
		/// </summary>
		/// <value>The database connection error message.</value>
		public string ConnectionErrorMessage {
			get { return _systemDbStatusModel.ConnectionErrorMessage; } 
		}

		/// <summary>
		/// Gets the status of the System Agent Service
		/// </summary>
		/// <value></value>
		public SystemServiceStatus SystemServiceStatus {
			// Requires the service status model to be set; there is no null check here.
			get { return _systemServiceStatusModel.Status; }
		}

		/// <summary>
		/// Gets the application/permissions in a dictionary.
		/// </summary>
		public ObservableDictionaryWithItemAndChangeTracking<SecurityApplication, ActionPermissionsViewModel> Applications {
			get { return _applications; }
			protected set {
				if (value != _applications) {
					_applications = value;
					NotifyOfPropertyChange(() => Applications);
				}
			}
		}

		/// <summary>
		/// Gets the list of permission view models useful for composing lists (or any views that need/want a list of permissions)
		/// </summary>
		public List<ActionPermissionViewModel> AllPermissions { get { return (from perms in Applications.Values from p in perms.Permissions.Values select p).OrderBy(p => p.ApplicationName).ToList(); } }

		/// <summary>
		/// Gets the caption for the current list.  The caption is usually the sum of "All Applications", "Logging", or the application name for the selected entity.
		/// </summary>
		/// <value>The list caption.</value>
		public string ListCaption {
			get { return _listCaption.Value; }
			set { _listCaption.Value = value; }
		}

		/// <summary>
		/// Determines if the control is enabled or not.  Typically only used when application controls are displaying.
		/// </summary>
		/// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
		public bool IsEnabled {
			get { return _isEnabled.Value; }
			protected set {
				 // Notifications are rebuilt on every assignment, even when the value is
				 // unchanged.
				 _isEnabled.Value = value;
				RefreshModalNotifications();
			}
		}

		/// <summary>
		/// Used to determine whether the notifications shown to the user regarding the database 
		/// (in case the database does not exist, or is not all up to date) should be displayed.
		/// </summary>
		/// <value>When overridden to false, the notification panel for the database(s) will not be displayed.</value>
		public virtual bool ShowSystemDbConnectionError {
			get { return true; }
		}


		/// <summary>
		/// Gets a value indicating whether the current user has rights to make changes to the security model.
		/// </summary>
		/// <value><c>true</c> if [current user has rights]; otherwise, <c>false</c>.</value>
		public bool CurrentUserHasRights {
			// Queries SecurityManager on every read and does not use CurrentUserPermissions. The
			// setter only raises the change notification.
			get { return SecurityManager.Instance.HasPermission(SecurityPermission.ModifySecurity); }
		}

		/// <summary>
		/// Gets the current user's effective permissions.
		/// </summary>
		/// <value>
		/// The current user's effective permissions.
		/// </value>
		protected IEnumerable<SecurityPermission> CurrentUserPermissions {
			get { return _currentUserPermissions; }

			// The first assignment is always taken. After that, a null value makes SequenceEqual
			// throw. Order counts, so the same permissions in a different order are treated as a
			// change.
			set {
				// A comparison is required as the underlying value for CurrentUserPermissions often comes back
				// as the same result (and thus, an identical sequence).
				if (_currentUserPermissions == null || !value.SequenceEqual(_currentUserPermissions)) {
					_currentUserPermissions = value;
					NotifyOfPropertyChange(() => CurrentUserHasRights);
					RefreshModalNotifications();
				}
			}
		}

		/// <summary>
		/// Checks all.
		/// </summary>
		public void CheckAll() {
			// AllPermissions builds a new list on each read, so the loop walks a snapshot that
			// change notifications cannot alter.
			foreach (var p in AllPermissions) {
				p.IsSelected = true;
			}
		}

		/// <summary>
		/// Unchecks all.
		/// </summary>
		public void UncheckAll() {
			foreach (var p in AllPermissions) {
				p.IsSelected = false;
			}
		}

		/// <summary>
		/// Select all for application.
		/// </summary>
		/// <param name="application">The application.</param>
		public void SelectAllForApplication(SecurityApplication application) {
			// The application must be one added by InitApplications; Dispatcher never is.
			Applications[application].SelectAll();
		}

		/// <summary>
		/// Deselect all for application.
		/// </summary>
		/// <param name="application">The application.</param>
		public void DeselectAllForApplication(SecurityApplication application) {
			Applications[application].DeselectAll();
		}

		/// <summary>
		/// Goes to the services page.
		/// </summary>
		public void GotoServicesPage() {
			_eventAggregator.Publish(new NavigationRequestMessage("Services"));
		}

		/// <summary>
		/// Indicates if the Modal notification should be displayed or not.
		/// </summary>
		public bool ShowModalNotification { get; protected set; }

		/// <summary>
		/// Gets the type of the modal notification.
		/// </summary>
		/// <value>The type of the modal notification.</value>
		public NotificationPanelType ModalNotificationType { get; protected set; }

		/// <summary>
		/// Gets the modal notification text.
		/// </summary>
		/// <value>The modal notification text.</value>
		public string ModalNotificationText { get; protected set; }

		/// <summary>
		/// Launches the database wizard.
		/// </summary>
		public void LaunchDatabaseWizard() {
			_systemDatabaseWizardHelper.ShowWizard(false);
		}

		/// <summary>
        /// Inform the action VM that the current user's permissions have changed.
        /// </summary>
        /// <param name="message">The message.</param>
	    public void Handle(CurrentUserPermissionsChangedMessage message) {
	        // Goes through the setter so that an identical permission sequence triggers no
	        // refresh.
	        CurrentUserPermissions = message.CurrentUserPermissions;
	    }
	}
}
