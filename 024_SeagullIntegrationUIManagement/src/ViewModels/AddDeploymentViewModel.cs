/*
 * View model for a dialog that adds a new scheduled integration deployment or edits an existing
 * one. The two add constructors start from defaults with the local host as the target server. The
 * edit constructor copies a ScheduledIntegrationDeployment into the dialog's fields, subscribes to
 * the event aggregator and hooks its own PropertyChanged. From then on, every field change and
 * every DeploymentScheduleOptionsPropertyChangedMessage runs CheckForPropertyChanges, which
 * enables OK only while some value differs from the original. ShowDialog opens the window modally
 * and, when it closes with OK, copies the schedule options into DeploymentSchedule for the caller
 * to read.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Windows;

using Caliburn.Micro;
using Microsoft.Win32;
using Ninject;

using Seagull.Framework.Logging;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Management.Models;

using Seagull.IntegrationUI.Management.Utilities;
using Seagull.IntegrationUI.Management.ViewModels.Interfaces;
using Seagull.IntegrationUI.Management.ViewModels.Messages;
using Seagull.IntegrationUI.Messaging;
using Seagull.Repository;
using Seagull.Repository.FileTargets;
using Seagull.Services.Deployment;
using Seagull.Services.Integration.Management;
using Seagull.Wpf.Mvvm.Services;

using ResourceStrings = Seagull.IntegrationUI.Management.Properties.Resources;

namespace Seagull.IntegrationUI.Management.ViewModels
{
    // Added HandleMessage interface for the DeploymentScheduleOptionsPropertyChangedMessage
    public class AddDeploymentViewModel : Screen, IHelpIndexProvider, IHandle<DeploymentScheduleOptionsPropertyChangedMessage>
    {
        static Log _log = new Log();

        readonly IWindowManager _windowManager;
		readonly IEventAggregator _eventAggregator;
		readonly INotification _notification;
        /// <summary>
        /// True only when built by the edit constructor. It gates both OnPropertyChanged and
        /// Handle, so new deployments never run change detection.
        /// </summary>
        private bool _isEditingDeployment;

        // used to compare the original integration deployment to the edited deployment to see if
        // the IsOkButtonEnabled should be true or false
        private ScheduledIntegrationDeployment _originalScheduledDeployment;
        
        #region "Public Properties"

        // The properties for the Add Deploymnet Dialog
        private string _deploymentName = string.Empty;
        public string DeploymentName
        {
            get { return _deploymentName; }
            set
            {
                _deploymentName = value;
                NotifyOfPropertyChange(() => DeploymentName);
            }
        }

        private string _deploymentDescription = string.Empty;
        public string DeploymentDescription
        {
            get { return _deploymentDescription; }
            set
            {
                _deploymentDescription = value;
                NotifyOfPropertyChange(() => DeploymentDescription);
            }
        }

        private ObservableCollection<string> _targetServers = new ObservableCollection<string>();
        public ObservableCollection<string> TargetServers
        {
            get { return _targetServers; }
            set
            {
                _targetServers = value;
                NotifyOfPropertyChange(() => TargetServers);
            }
        }

        private DeploymentScheduleOptionsViewModel _deploymentScheduleOptionsViewModel;
        public DeploymentScheduleOptionsViewModel DeploymentScheduleOptionsViewModel
        {
            get { return _deploymentScheduleOptionsViewModel; }
            set
            {
                _deploymentScheduleOptionsViewModel = value;
                NotifyOfPropertyChange(() => DeploymentScheduleOptionsViewModel);
            }
        }

        private string _sourcePath = string.Empty;
        public string SourcePath
        {
            get { return _sourcePath; }
            set
            {
                _sourcePath = value;
                NotifyOfPropertyChange(() => SourcePath);
            }
        }

        /// <summary>
        /// Filled from the schedule options only by ShowDialog after OK; before that it holds
        /// whatever the constructor created.
        /// </summary>
        public DeploymentSchedule DeploymentSchedule { get; set; }

        public IntegrationFile ServiceIntegrationFile { get; set; }

        #region "Properties for Deployment Retries"

        /// <summary>
        /// The four retry properties read and write straight through DeploymentRetrySettings, so
        /// that object must exist before any of them is used; every constructor creates it first.
        /// </summary>
        public bool RetryDeployment
        {
            get
            {
				return DeploymentRetrySettings.RetryDeployment;
            }

            set
            {
				DeploymentRetrySettings.RetryDeployment = value;
                NotifyOfPropertyChange(() => RetryDeployment);
            }
        }

        public bool RetryWhenServiceStarts
        {
            get
            {
                return DeploymentRetrySettings.RetryWhenServiceStarts;
            }

            set
            {
					DeploymentRetrySettings.RetryWhenServiceStarts = value;
					NotifyOfPropertyChange(() => RetryWhenServiceStarts);
            }
        }

        public int DeploymentRetries
        {
            get
            {
				return DeploymentRetrySettings.DeploymentRetries;
            }

            set
            {
				DeploymentRetrySettings.DeploymentRetries = value;
                NotifyOfPropertyChange(() => DeploymentRetries);
            }
        }

        public int TimeBetweenRetries
        {
            get
            {
				return DeploymentRetrySettings.TimeBetweenRetries;
            }

            set
            {
				DeploymentRetrySettings.TimeBetweenRetries = value;
                NotifyOfPropertyChange(() => TimeBetweenRetries);
            }
        }

        public DeploymentRetrySettings DeploymentRetrySettings { get; set; }

        #endregion

        private bool _overwrite;
        public bool Overwrite 
        {
            get { return _overwrite; }
            set
            {
                _overwrite = value;
                NotifyOfPropertyChange(() => Overwrite);
            }
        }

        /// <summary>
        /// Rebuilt on every read from a new FileTarget over the current SourcePath; nothing is
        /// cached.
        /// </summary>
        public FileSystem FileSystem
        {
            get
            {
                FileTarget target = new FileTarget { Path = SourcePath };
                return target.FileSystem;
            }
        }

        /// <summary>
        /// An auto-property that raises no notification of its own, so CheckForPropertyChanges
        /// raises it explicitly after setting it.
        /// </summary>
        public bool IsOKEnabled { get; set; }

		#endregion

		#region "Construtors"

		/// <summary>
		/// Ninject uses this constructor, but the services themselves are fetched through
		/// Caliburn's IoC rather than injected.
		/// </summary>
		[Inject]
        public AddDeploymentViewModel()
        {
            _isEditingDeployment = false;
            IsOKEnabled = true;

            DisplayName = ResourceStrings.Deployment_NewDeployment;

            _windowManager = IoC.Get<IWindowManager>();
			_eventAggregator = IoC.Get<IEventAggregator>();
			_notification = IoC.Get<INotification>();

            // We need to initialize the DeploymentScheduleOptionsViewModel with at least one deployment method
            // default to the first in the list. User overrides by changing the ScheduleBy option.
            DeploymentScheduleOptionsViewModel = new DeploymentScheduleOptionsViewModel();
            DeploymentScheduleOptionsViewModel.DeploymentScheduleMethod = DeploymentScheduleMethod.RunNow;

            DeploymentSchedule = new DeploymentSchedule();

            DeploymentRetrySettings = new DeploymentRetrySettings();

            Overwrite = false;

            // Adds the resolved local host name as the default target, and only when the name is
            // not blank.
            var hostEntry = Dns.GetHostEntry(Dns.GetHostName());
            if (hostEntry != null && !string.IsNullOrWhiteSpace(hostEntry.HostName))
            {
                TargetServers.Add(hostEntry.HostName);
            }
        }

		/// <summary>
		/// This constructor is used when the user wishes to edit an existing ScheduledIntegrationDeployment instead of adding a new
		/// one.
		/// </summary>
		/// <param name="integrationDeployment"></param>
		public AddDeploymentViewModel(ScheduledIntegrationDeployment integrationDeployment)
        {
			// Subscribe this ViewModel to listen for the DeploymentScheduleOptionsPropertyChangedMessage message
			// so we can check if the IsOKButtonEnabled value should be true or false
		    _deploymentName = string.Empty;
		    _deploymentDescription = string.Empty;
		    _targetServers = new ObservableCollection<string>();
		    _sourcePath = string.Empty;
		    _isEditingDeployment = true;
			IsOKEnabled = false;
			// The original is kept by reference for later comparisons. OK starts disabled because
			// nothing has been edited yet.
			_originalScheduledDeployment = integrationDeployment;

			DisplayName = ResourceStrings.Deployment_EditDeployment;

			// MVVM
			_windowManager = IoC.Get<IWindowManager>();
			_eventAggregator = IoC.Get<IEventAggregator>();
			_notification = IoC.Get<INotification>();

			// Only this constructor subscribes, so only edit dialogs receive schedule-option
			// messages in Handle.
			_eventAggregator.Subscribe(this); // HandleMessage

			DeploymentName = integrationDeployment.Name;
			SourcePath = integrationDeployment.SourcePath;
			DeploymentDescription = integrationDeployment.Description;
		    Overwrite = integrationDeployment.Overwrite;

			// TargetServers is the fresh collection created above, so adding to it leaves the
			// original deployment's list untouched.
			foreach (string s in integrationDeployment.TargetServers)
			{
				TargetServers.Add(s);
			}

			DeploymentScheduleOptionsViewModel = new DeploymentScheduleOptionsViewModel();

			DeploymentSchedule = new DeploymentSchedule();

			// With no stored schedule, the options view model keeps its own defaults. For RunNow,
			// only the method itself is copied.
			if (integrationDeployment.DeploymentSchedule != null)
			{
				DeploymentScheduleOptionsViewModel.DeploymentScheduleMethod = integrationDeployment.DeploymentSchedule.DeploymentScheduleMethod;

				// DeploymentScheduleMethod.RunNow is handled by default
				if (integrationDeployment.DeploymentSchedule.DeploymentScheduleMethod != DeploymentScheduleMethod.RunNow)
				{
					if (integrationDeployment.DeploymentSchedule.DeploymentScheduleMethod == DeploymentScheduleMethod.RunOnce)
					{
						// For Run Once deployment we need to set the DeploymentScheduleOptionsViewModel.StartTime
						// so the popup calendar displays this date the next time the user goes to view it
						DeploymentScheduleOptionsViewModel.StartTime = integrationDeployment.DeploymentSchedule.Schedule.StartTime;
					}
					else
					{
						// We need to set the DeploymentScheduleOptionsViewModel.StartTime
						// so the popup TimePicker displays this date the next time the user goes to view it
						TimeSpan time = new TimeSpan(integrationDeployment.DeploymentSchedule.Schedule.StartTime.Hour,
										integrationDeployment.DeploymentSchedule.Schedule.StartTime.Minute,
										integrationDeployment.DeploymentSchedule.Schedule.StartTime.Second);

						// Put the time into the Datetime held within the DeploymentScheduleOptionsViewModel
						DeploymentScheduleOptionsViewModel.StartTime = DeploymentScheduleOptionsViewModel.StartTime.Date + time;
					}

					DeploymentScheduleOptionsViewModel.WeeksInterval = integrationDeployment.DeploymentSchedule.Schedule.WeeksInterval;
					// Only the first DaysOfMonth entry is loaded, cast to MonthDays, so the stored
					// array is expected to hold at least one entry.
					DeploymentScheduleOptionsViewModel.DayOfMonth = (MonthDays)integrationDeployment.DeploymentSchedule.Schedule.DaysOfMonth[0];
					DeploymentScheduleOptionsViewModel.DaysOfWeek = integrationDeployment.DeploymentSchedule.Schedule.DaysOfWeek;
					DeploymentScheduleOptionsViewModel.MonthsOfYear = integrationDeployment.DeploymentSchedule.Schedule.MonthsOfYear;
					DeploymentScheduleOptionsViewModel.WeeksOfMonth = integrationDeployment.DeploymentSchedule.Schedule.WeeksOfMonth;
					DeploymentScheduleOptionsViewModel.RunOnLastDayOfMonth = integrationDeployment.DeploymentSchedule.Schedule.RunOnLastDayOfMonth;
				}
			}

			DeploymentRetrySettings = new DeploymentRetrySettings();

			// Without stored retry settings, the new defaults created just above stay in place.
			if (integrationDeployment.DeploymentRetrySettings != null)
			{
				RetryDeployment = integrationDeployment.DeploymentRetrySettings.RetryDeployment;
				RetryWhenServiceStarts = integrationDeployment.DeploymentRetrySettings.RetryWhenServiceStarts;
				DeploymentRetries = integrationDeployment.DeploymentRetrySettings.DeploymentRetries;
				TimeBetweenRetries = integrationDeployment.DeploymentRetrySettings.TimeBetweenRetries;
			}

			// check for changes in the properties of this dialog window
			PropertyChanged += OnPropertyChanged;
		}

		/// <summary>
		/// This constructor is used when the user wishes to add a new integration file instead of editing an existing one
		/// </summary>
		/// <param name="sourcePath"></param>
		/// <param name="deploymentName"></param>
		public AddDeploymentViewModel(string sourcePath, string deploymentName)
        {
            _isEditingDeployment = false;
            IsOKEnabled = true;

            DisplayName = ResourceStrings.Deployment_NewDeployment;

            _windowManager = IoC.Get<IWindowManager>();
			_eventAggregator = IoC.Get<IEventAggregator>();
			_notification = IoC.Get<INotification>();

			DeploymentName = deploymentName;
            SourcePath = sourcePath;

            // Unlike the parameterless constructor, this one does not set the schedule method, so
            // it stays at the options view model's default.
            DeploymentScheduleOptionsViewModel = new DeploymentScheduleOptionsViewModel();
            DeploymentSchedule = new DeploymentSchedule();

            DeploymentRetrySettings = new DeploymentRetrySettings();
            Overwrite = false;

            var hostEntry = Dns.GetHostEntry(Dns.GetHostName());
            if (hostEntry != null && !string.IsNullOrWhiteSpace(hostEntry.HostName))
            {
                TargetServers.Add(hostEntry.HostName);
            }
        }

        #endregion

        #region "Public Methods"

        public bool? ShowDialog()
        {
			// Keeps the dialog off the taskbar and applies the DialogWindowStyle resource from the
			// application.
			var settings = new System.Collections.Generic.Dictionary<string, object>
			{
				{ "ShowInTaskbar", false }, { "Style", Application.Current.FindResource("DialogWindowStyle") }
			};

            var dialogResult = _windowManager.ShowDialog(this, null, settings);

            // GetValueOrDefault treats a null result, a window closed without a result, the same
            // as cancel, so the schedule is left unchanged.
            if (dialogResult.GetValueOrDefault())
            {

                if (DeploymentScheduleOptionsViewModel != null)
                {
                    // Setup the DeploymentScheduleOptions
                    DeploymentSchedule.DeploymentScheduleMethod = DeploymentScheduleOptionsViewModel.DeploymentScheduleMethod;

					// For RunNow, the Schedule object is not touched at all.
					if (DeploymentSchedule.DeploymentScheduleMethod != DeploymentScheduleMethod.RunNow)
					{
						// These four values are copied for every method other than RunNow. The
						// switch below then adds the fields specific to each method; RunOnce gets
						// nothing more.
						DeploymentSchedule.Schedule.StartTime = DeploymentScheduleOptionsViewModel.StartTime;
						DeploymentSchedule.Schedule.WeeksInterval = DeploymentScheduleOptionsViewModel.WeeksInterval;
						DeploymentSchedule.Schedule.MonthsOfYear = DeploymentScheduleOptionsViewModel.MonthsOfYear;
						DeploymentSchedule.Schedule.RunOnLastDayOfMonth = DeploymentScheduleOptionsViewModel.RunOnLastDayOfMonth;

						switch (DeploymentSchedule.DeploymentScheduleMethod)
						{
							case DeploymentScheduleMethod.Weekly:
								DeploymentSchedule.Schedule.DaysOfWeek = DeploymentScheduleOptionsViewModel.DaysOfWeek;
								break;

							case DeploymentScheduleMethod.Monthly:
								DeploymentSchedule.Schedule.DaysOfMonth = DeploymentScheduleOptionsViewModel.DaysOfMonth;
								break;

							case DeploymentScheduleMethod.Yearly:
								DeploymentSchedule.Schedule.WeeksOfMonth = DeploymentScheduleOptionsViewModel.WeeksOfMonth;
								DeploymentSchedule.Schedule.DaysOfWeek = DeploymentScheduleOptionsViewModel.DaysOfWeek;
								break;
						}
					}
                }
            }

            return dialogResult;
        }

        public void SelectIntegrationFile(object scanFolder)
        {
            var integrationFileDialog = IoC.Get<IntegrationFileDialog>();

            if (!string.IsNullOrWhiteSpace(SourcePath))
            {
                // Opens the picker in the folder of the current source path when one is set.
                integrationFileDialog.InitialDirectory = Path.GetDirectory(SourcePath);
            }

            integrationFileDialog.Open(selectedFile =>
            {
				// Setting SourcePath raises PropertyChanged, which in edit mode re-runs the change
				// check.
				SourcePath = selectedFile;
            });
        }

        public void AddTargetServer()
        {
            var addTargetServerViewModel = new AddTargetServerViewModel(true);
            var result = addTargetServerViewModel.ShowDialog();
            // A cancelled sub-dialog or a blank name does nothing.
            if (result.GetValueOrDefault() && !string.IsNullOrWhiteSpace(addTargetServerViewModel.TargetServer))
            {
                // The duplicate check ignores case, so entering SERVER1 when server1 is listed
                // shows the error notification instead of adding it.
                if (
                    TargetServers.Where(name => string.Compare(name, addTargetServerViewModel.TargetServer, true) == 0)
                                 .Count() == 0)
                {
                    TargetServers.Add(addTargetServerViewModel.TargetServer);
                    // Adding to the ObservableCollection raises only CollectionChanged, so this
                    // explicit notification is what routes the change through OnPropertyChanged
                    // into the edit-mode change check.
                    NotifyOfPropertyChange(() => TargetServers);
                }
                else
                {
                    _notification.Notify(
                        ResourceStrings.Deployment_TargerServer_Exists,
                        string.Empty,
                        NotificationResultOption.Ok,
                        NotificationImage.Error,
                        NotificationResult.Ok);
                }
            }
        }

        public void RemoveTargetServer(object serverName)
        {
            // Removes by exact string; a name not in the list leaves the collection unchanged,
            // though the notification is still raised.
            TargetServers.Remove(Convert.ToString(serverName));
            NotifyOfPropertyChange(() => TargetServers);
        }

        #endregion

        /// <summary>
        /// Sets IsOKEnabled to true when any field or schedule value differs from the original
        /// deployment, and false otherwise. The optional arguments carry the date and time reported
        /// by a schedule-options message.
        /// </summary>
        public void CheckForPropertyChanges(DateTime? startDate = null, DateTime? startTime = null)
        {
			// don't check until the integration file dialog is displayed and the original scheduled deployment is set
			if (_originalScheduledDeployment == null)
			{
				// In add mode no original exists, so the method returns without touching
				// IsOKEnabled.
				return;
			}

			bool isChanged = false;
			// A schedule or retry settings the original lacks were loaded as the defaults, and are compared as those.
			DeploymentSchedule originalSchedule = _originalScheduledDeployment.DeploymentSchedule ?? new DeploymentSchedule();
			DeploymentRetrySettings originalRetrySettings = _originalScheduledDeployment.DeploymentRetrySettings ?? new DeploymentRetrySettings();

			// If the DeploymentScheduleMethod has changed
			if (DeploymentScheduleOptionsViewModel.DeploymentScheduleMethod != originalSchedule.DeploymentScheduleMethod)
            {
				isChanged = true;
            }

			// Check if individual setting changed for different schedule method types
			switch (DeploymentScheduleOptionsViewModel.DeploymentScheduleMethod)
			{
				case DeploymentScheduleMethod.RunOnce:
					// RunOnce compares the full date and time. The periodic methods below compare
					// only the time of day plus their own fields.
					if (DeploymentScheduleOptionsViewModel.StartTime.CompareTo(originalSchedule.Schedule.StartTime) != 0)
					{
						isChanged = true;
					}
					break;
				case DeploymentScheduleMethod.Weekly:
					// For example, a stored Weekly schedule on Monday at 09:00 against current
					// flags of Monday and Tuesday at 09:00 differs in DaysOfWeek, so it counts as
					// changed.
					if (DeploymentScheduleOptionsViewModel.DaysOfWeek != originalSchedule.Schedule.DaysOfWeek
						|| DeploymentScheduleOptionsViewModel.StartTime.TimeOfDay.CompareTo(originalSchedule.Schedule.StartTime.TimeOfDay) != 0)
					{
						isChanged = true;
					}
					break;
				case DeploymentScheduleMethod.Monthly:
					// Only the first stored day of the month is compared, matching what the edit
					// constructor loaded.
					if (DeploymentScheduleOptionsViewModel.DayOfMonth != (MonthDays)originalSchedule.Schedule.DaysOfMonth[0]
						|| DeploymentScheduleOptionsViewModel.StartTime.TimeOfDay.CompareTo(originalSchedule.Schedule.StartTime.TimeOfDay) != 0)
						
					{
						isChanged = true;
					}
					break;
				case DeploymentScheduleMethod.Yearly:
					if (DeploymentScheduleOptionsViewModel.WeeksOfMonth != originalSchedule.Schedule.WeeksOfMonth
						|| DeploymentScheduleOptionsViewModel.DaysOfWeek != originalSchedule.Schedule.DaysOfWeek
						|| DeploymentScheduleOptionsViewModel.StartTime.TimeOfDay.CompareTo(originalSchedule.Schedule.StartTime.TimeOfDay) != 0)
					{
						isChanged = true;
					}
					break;
			}

			// A start time from the message counts as a change when its time of day differs. If it
			// matches, RunOnce still compares the full date and time.
			if (startTime != null)
			{
				var time = (DateTime)startTime;
				if (originalSchedule.Schedule.StartTime.TimeOfDay.CompareTo(time.TimeOfDay) != 0)
				{
					isChanged = true;
				}
				else if (DeploymentScheduleOptionsViewModel.DeploymentScheduleMethod == DeploymentScheduleMethod.RunOnce)
				{
					if (DeploymentScheduleOptionsViewModel.StartTime.CompareTo(originalSchedule.Schedule.StartTime) != 0)
					{
						isChanged = true;
					}
				}
			}

			if (startDate != null)
			{
				var date = (DateTime)startDate;
				// The message's date is compared with the full stored start, time of day included,
				// so any difference in either part counts as a change.
				if (originalSchedule.Schedule.StartTime.CompareTo(date) != 0)
				{
					isChanged = true;
				}
			}

			// Name and description are compared case-sensitively, and the source path ignores
			// case. SequenceEqual makes a mere reordering of target servers count as a change.
			// Because && binds tighter than ||, the four retry fields are compared only when
			// DeploymentRetrySettings is not null.
			if (string.Compare(DeploymentName, _originalScheduledDeployment.Name, false) != 0
				|| string.Compare(DeploymentDescription, _originalScheduledDeployment.Description, false) != 0
				|| string.Compare(SourcePath, _originalScheduledDeployment.SourcePath, true) != 0
				|| Overwrite != _originalScheduledDeployment.Overwrite
				|| !_originalScheduledDeployment.TargetServers.SequenceEqual(TargetServers)
				|| DeploymentRetrySettings != null
				&& (RetryDeployment != originalRetrySettings.RetryDeployment
				|| RetryWhenServiceStarts != originalRetrySettings.RetryWhenServiceStarts
				|| DeploymentRetries != originalRetrySettings.DeploymentRetries
				|| TimeBetweenRetries != originalRetrySettings.TimeBetweenRetries)
				|| isChanged)
			{
				IsOKEnabled = true;
			}
			else
			{
				IsOKEnabled = false;
			}

			// Needed because IsOKEnabled is an auto-property with no notification of its own.
			NotifyOfPropertyChange(() => IsOKEnabled);
        }

        #region IHelpIndexProvider

        public virtual string HelpIndex
        {
            get
            {
                // Picks the help topic by comparing DisplayName with the new-deployment title that
                // the add constructors set.
                var helpTopic = DisplayName == ResourceStrings.Deployment_NewDeployment
                                           ? "Deploy_NewDeploymentDialog.htm"
                                           : "Deploy_EditDeploymentDialog.htm";
                return Utilities.Utility.AdjustHelpIndex(helpTopic);
            }
        }

        public virtual void DoHelp()
        {
            var helpFile = HelpPath;
            // Opens the localized help file resolved from HelpPath, at the topic given by
            // HelpIndex, with no parent control.
            System.Windows.Forms.Help.ShowHelp(null, HelpUtility.GetLocalizedHelpFilePath(helpFile), HelpIndex);
        }

        #endregion

        // interface implementation for HelpPath
        public string HelpPath { get; set; }

		/// <summary>
		/// Events
		/// </summary>

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Excluding IsOKEnabled matters because CheckForPropertyChanges raises that
			// notification itself; without this check, each run would trigger the next without
			// end.
			if (_isEditingDeployment && e.PropertyName != "IsOKEnabled")
			{
				CheckForPropertyChanges();
			}
		}

		/// <summary>
		/// Interface implementation for IHandle 
		/// </summary>
		/// <param name="message"></param>
		public void Handle(DeploymentScheduleOptionsPropertyChangedMessage message)
		{
			// A null message is ignored, and only edit dialogs pass the message's date and time on
			// to the change check.
			if (message == null) return;

			if (_isEditingDeployment)
			{
				CheckForPropertyChanges(message.StartDate, message.StartTime);
			}
		}
    }
}
