/*
 * Backs the dialog that creates, duplicates or edits a deployment plan holding one integration
 * deployment. A constructor fills the bindable properties either with defaults or from an existing
 * plan. AddDeploymentPlan then copies the schedule options into a DeploymentSchedule, builds a
 * DeploymentPlan with one IntegrationDeploymentSettings, and sends it to
 * IntegrationDeploymentServiceClient as an add or an update. In edit mode, each property change
 * other than IsOKEnabled, and each schedule-options message from the event aggregator, reruns
 * CheckForPropertyChanges, which compares the fields with the loaded plan and sets IsOKEnabled.
 * The retry properties read and write through DeploymentRetrySettings, so that object must be set
 * before they are used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using Caliburn.Micro;
using Ninject;
using Seagull.IntegrationUI.Management.ViewModels.Messages;
using Seagull.Repository.FileTargets;
using Seagull.Services.Integration.Management;
using Seagull.IntegrationUI.Management.Utilities;
using Seagull.Services.Deployment;
using Seagull.Wpf.Mvvm.Services;
using Seagull.Framework.Logging;
using Seagull.IntegrationUI.Management.Models;
using DeploymentPlan = BarTender.Services.Integrations.DeploymentPlan;
using DeploymentRetrySettings = BarTender.Services.Integrations.DeploymentRetrySettings;
using DeploymentSchedule = BarTender.Services.Integrations.DeploymentSchedule;
using DeploymentScheduleMethod = BarTender.Services.Integrations.DeploymentScheduleMethod;
using IntegrationDeploymentSettings = BarTender.Services.Integrations.IntegrationDeploymentSettings;
using IntegrationFile = Seagull.Services.Integration.Management.IntegrationFile;

namespace Seagull.IntegrationUI.Management.ViewModels
{
    /// <summary>
    /// Implementing IHandle lets the event aggregator deliver schedule-option messages to Handle,
    /// but only after the plan constructor subscribes this instance.
    /// </summary>
    public class AddDeploymentPlanViewModel : Screen, Interfaces.IHelpIndexProvider,
        Caliburn.Micro.IHandle<Messages.DeploymentScheduleOptionsPropertyChangedMessage>
    {
        private readonly IWindowManager _windowManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly INotification _notification;

        /// <summary>
        /// Copied into the saved plan only for edit and duplicate. Edit keeps the loaded position,
        /// and duplicate uses the next one.
        /// </summary>
        private int _positionID;
        /// <summary>
        /// Set only in edit mode. CheckForPropertyChanges returns at once while it is null.
        /// </summary>
        private DeploymentPlan _originalDeploymentPlan;
        private static Log _log = new Log();
        /// <summary>
        /// Combines the Windows user name and the current session ID, as in
        /// Desktop-{user}-{session}.
        /// </summary>
        private string _desktopInstanceName = string.Format("Desktop-{0}-{1}", Environment.UserName, Process.GetCurrentProcess().SessionId);
        private DeploymentScheduleOptionsViewModel _deploymentScheduleOptionsViewModel;
        /// <summary>
        /// Applied to the file dialog in SelectIntegrationFile only when it is not blank.
        /// </summary>
        private string _integrationFileDialogFilter = Properties.Resources.Deployment_XmlExtensionForPlans;
        private string _name = string.Empty;
        private string _deploymentName = string.Empty;
        private string _sourcePath = string.Empty;
        /// <summary>
        /// Starts as an empty collection so that both constructors can add servers to it directly.
        /// </summary>
        private ObservableCollection<string> _targetServers = new ObservableCollection<string>();
        private bool _overwrite = false;

        /// <summary>
        /// Sets up a new plan: OK is enabled from the start, the schedule runs Immediately, and
        /// fresh schedule and retry objects are created so the retry properties have something to
        /// write into. This constructor does not subscribe to the event aggregator.
        /// </summary>
        [Inject]
        public AddDeploymentPlanViewModel()
        {
            DisplayName = Properties.Resources.Deployment_NewDeploymentPlan;
            this.DeploymentPlanType = DeploymentPlanType.New;

            IsOKEnabled = true;
            _windowManager = IoC.Get<IWindowManager>();
            _eventAggregator = IoC.Get<IEventAggregator>();
            _notification = IoC.Get<INotification>();
            DeploymentScheduleOptionsViewModel = new DeploymentScheduleOptionsViewModel();
            DeploymentScheduleOptionsViewModel.DeploymentScheduleMethod = DeploymentScheduleMethod.Immediately;
            DeploymentSchedule = new DeploymentSchedule();
            DeploymentRetrySettings = new DeploymentRetrySettings();

            //- Add host name as target server to new plan
            //
            IPHostEntry hostEntry = Dns.GetHostEntry(Dns.GetHostName());
            // Pre-fills the local machine's resolved host name as the first target server, but
            // only when DNS returns a non-blank name.
            if ((hostEntry != null) &&
                (!string.IsNullOrWhiteSpace(hostEntry.HostName)))
            {
                TargetServers.Add(hostEntry.HostName);
            }
        }

        /// <summary>
        /// Loads an existing plan for editing or duplicating. Schedule, retry and server fields are
        /// read only when the plan has exactly one deployment. Otherwise the schedule options view
        /// model and DeploymentRetrySettings are never assigned and stay null.
        /// </summary>
        [Inject]
        public AddDeploymentPlanViewModel(DeploymentPlan plan, DeploymentPlanType planType)
        {
            this.DeploymentPlanType = planType;

            _windowManager = IoC.Get<IWindowManager>();
            _eventAggregator = IoC.Get<IEventAggregator>();
            _notification = IoC.Get<INotification>();

            // Needed so that Handle receives DeploymentScheduleOptionsPropertyChangedMessage from
            // the schedule options view.
            _eventAggregator.Subscribe(this);

            if (this.DeploymentPlanType == DeploymentPlanType.Edit)
            {
                DisplayName = Properties.Resources.Deployment_EditDeploymentPlan;
                this.GUID = plan.GUID;
                _positionID = plan.PositionID;
                // OK stays disabled until CheckForPropertyChanges finds a field that differs from
                // the loaded plan.
                IsOKEnabled = false;
                // Kept as the baseline that CheckForPropertyChanges compares against.
                _originalDeploymentPlan = plan;
            }
            else if (this.DeploymentPlanType == DeploymentPlanType.Duplicate)
            {
                DisplayName = Properties.Resources.Deployment_NewDeploymentPlan;
                // Places the copy right after its source, for example a plan at position 3 yields
                // a duplicate at position 4.
                _positionID = plan.PositionID + 1;
                IsOKEnabled = true;
            }

            // Both names are copied for edit and for duplicate, so a duplicate starts with the
            // source plan's names.
            Name = plan.Name;
            DeploymentName = plan.DeploymentName;

            if ((plan.Deployments != null) &&
                (plan.Deployments.Count == 1))
            {
                IntegrationDeploymentSettings settings = plan.Deployments[0];
                SourcePath = settings.SourcePath;
                Overwrite = settings.Overwrite;
                foreach (var server in settings.TargetServers)
                {
                    TargetServers.Add(server);
                }

                DeploymentScheduleOptionsViewModel = new DeploymentScheduleOptionsViewModel();
                DeploymentSchedule = new DeploymentSchedule();
                // With no stored schedule, the new options view model keeps its own defaults.
                if (settings.DeploymentSchedule != null)
                {
                    DeploymentScheduleOptionsViewModel.DeploymentScheduleMethod = settings.DeploymentSchedule.DeploymentScheduleMethod;
                    // Immediately needs no start time or recurrence fields, so all of them are
                    // skipped.
                    if (settings.DeploymentSchedule.DeploymentScheduleMethod != DeploymentScheduleMethod.Immediately)
                    {
                        // A one-time date schedule keeps the full stored date and time.
                        if (settings.DeploymentSchedule.DeploymentScheduleMethod == DeploymentScheduleMethod.OnSpecifiedDate)
                            DeploymentScheduleOptionsViewModel.StartTime = settings.DeploymentSchedule.Schedule.StartTime;
                        else
                        {
                            // Recurring schedules only use the time of day. The date already in
                            // the new options view model is kept, and only hour, minute and second
                            // come from storage. For example, a stored 08:30:15 becomes 08:30:15
                            // on that date, and milliseconds are dropped.
                            TimeSpan dayTime = new TimeSpan(settings.DeploymentSchedule.Schedule.StartTime.Hour,
                                                    settings.DeploymentSchedule.Schedule.StartTime.Minute,
                                                    settings.DeploymentSchedule.Schedule.StartTime.Second);
                            DeploymentScheduleOptionsViewModel.StartTime = DeploymentScheduleOptionsViewModel.StartTime.Date + dayTime;
                        }
                        DeploymentScheduleOptionsViewModel.WeeksInterval = settings.DeploymentSchedule.Schedule.WeeksInterval;
                        // Only the first entry of the stored DaysOfMonth list is loaded, cast to
                        // MonthDays.
                        DeploymentScheduleOptionsViewModel.DayOfMonth = (MonthDays)settings.DeploymentSchedule.Schedule.DaysOfMonth[0];
                        DeploymentScheduleOptionsViewModel.DaysOfWeek = settings.DeploymentSchedule.Schedule.DaysOfWeek;
                        DeploymentScheduleOptionsViewModel.MonthsOfYear = settings.DeploymentSchedule.Schedule.MonthsOfYear;
                        DeploymentScheduleOptionsViewModel.WeeksOfMonth = settings.DeploymentSchedule.Schedule.WeeksOfMonth;
                        DeploymentScheduleOptionsViewModel.RunOnLastDayOfMonth = settings.DeploymentSchedule.Schedule.RunOnLastDayOfMonth;
                    }
                }

                // A fresh retry object is created even when the stored settings are null, so the
                // retry properties below can still read it.
                DeploymentRetrySettings = new DeploymentRetrySettings();
                if (settings.DeploymentRetrySettings != null)
                {
                    RetryDeployment = settings.DeploymentRetrySettings.RetryDeployment;
                    RetryWhenServiceStarts = settings.DeploymentRetrySettings.RetryWhenServiceStarts;
                    DeploymentRetries = settings.DeploymentRetrySettings.DeploymentRetries;
                    TimeBetweenRetries = settings.DeploymentRetrySettings.TimeBetweenRetries;
                }

                // Subscribed only after every field is loaded, so the setters called above do not
                // trigger comparisons during construction.
                if (this.DeploymentPlanType == DeploymentPlanType.Edit)
                {
                    this.PropertyChanged += OnPropertyChanged;
                }
            }
        }

        // This is the GUID that is Key in the DeploymentPlans 
        //      collection in the IntegrationDeploymentService
        //
        public Guid GUID { get; set; }

        /// <summary>
        /// <see cref="Name"/> holds the value that aggregates 
        /// Integrations in the Plan
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyOfPropertyChange(() => Name);
            }
        }

        /// <summary>
        /// <see cref="DeploymentName"/> holds the value that you create to 
        ///     describe the Intergations in the Plan.
        /// </summary>
        public string DeploymentName
        {
            get { return _deploymentName; }
            set
            {
                _deploymentName = value;
                NotifyOfPropertyChange(() => DeploymentName);
            }
        }

        /// <summary>
        /// Tells whether the Plan is new, being edited or being duplicated
        /// </summary>
        public DeploymentPlanType DeploymentPlanType { get; set; }

        /// <summary>
        /// <see cref="DeploymentScheduleOptionsViewModel"/> viewmodel that represents
        /// the UI display
        /// </summary>
        public DeploymentScheduleOptionsViewModel DeploymentScheduleOptionsViewModel
        {
            get { return _deploymentScheduleOptionsViewModel; }
            set
            {
                _deploymentScheduleOptionsViewModel = value;
                NotifyOfPropertyChange(() => this.DeploymentScheduleOptionsViewModel);
            }
        }

        /// <summary>
        /// <see cref="SourcePath"/> holds the location of the Integration folder
        /// to be deployed.
        /// </summary>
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
        /// <see cref="DeploymentSchedule"/> are the options the user has set about
        /// when the plan will run
        /// </summary>
        public DeploymentSchedule DeploymentSchedule { get; set; }

        public IntegrationFile ServiceIntegrationFile { get; set; }

        /// <summary>
        /// <see cref="RetryDeployment"/> holds the value if this Integration deployment
        ///     should be retried if it fails to deploy
        /// </summary>
        public bool RetryDeployment
        {
            // Reads and writes straight through DeploymentRetrySettings, and so do
            // RetryWhenServiceStarts, DeploymentRetries and TimeBetweenRetries. A null
            // DeploymentRetrySettings makes each of them throw.
            get { return DeploymentRetrySettings.RetryDeployment; }
            set
            {
                DeploymentRetrySettings.RetryDeployment = value;
                NotifyOfPropertyChange(() => RetryDeployment);
            }
        }

        /// <summary>
        /// <see cref="RetryWhenServiceStarts"/> holds the value if this Integration 
        ///     deployment should be retried when the service starts
        /// </summary>
        public bool RetryWhenServiceStarts
        {
            get { return DeploymentRetrySettings.RetryWhenServiceStarts; }
            set
            {
                DeploymentRetrySettings.RetryWhenServiceStarts = value;
                NotifyOfPropertyChange(() => RetryWhenServiceStarts);
            }
        }

        /// <summary>
        /// <see cref="DeploymentRetries"/> holds the value of number of retries to attempt
        /// </summary>
        public int DeploymentRetries
        {
            get { return DeploymentRetrySettings.DeploymentRetries; }
            set
            {
                DeploymentRetrySettings.DeploymentRetries = value;
                NotifyOfPropertyChange(() => DeploymentRetries);
            }
        }

        /// <summary>
        /// <see cref="TimeBetweenRetries"/> holds the value of number of minutes to wait between retries
        /// </summary>
        public int TimeBetweenRetries
        {
            get { return DeploymentRetrySettings.TimeBetweenRetries; }
            set
            {
                DeploymentRetrySettings.TimeBetweenRetries = value;
                NotifyOfPropertyChange(() => TimeBetweenRetries);
            }
        }

        public DeploymentRetrySettings DeploymentRetrySettings { get; set; }

        /// <summary>
        /// <see cref="TargetServers"/> holds the collection of servers to deploy this Integration to
        /// </summary>
        public ObservableCollection<string> TargetServers
        {
            get { return _targetServers; }
            set
            {
                _targetServers = value;
                NotifyOfPropertyChange(() => TargetServers);
            }
        }

        /// <summary>
        /// <see cref="Overwrite"/> holds the value on whether to overwrite this Integration in once deployed
        /// </summary>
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
        /// Builds a new FileTarget from the current SourcePath on every read and returns its
        /// FileSystem.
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
        /// A plain auto-property that raises no notification itself, so CheckForPropertyChanges
        /// raises one for it by hand.
        /// </summary>
        public bool IsOKEnabled { get; set; }

        /// <summary>
        /// Returns true once the service call completes, and false after a blank name or any
        /// exception; it never returns null. The schedule is copied before the name is validated,
        /// so DeploymentSchedule is updated even when the method returns false.
        /// </summary>
        public bool? AddDeploymentPlan()
        {
            try
            {

                if (DeploymentScheduleOptionsViewModel != null)
                {
                    // Start time, week interval, months and last-day flag are copied for every
                    // non-immediate method. The switch then adds only the fields that this method
                    // uses. OnSpecifiedDate has no case, so it uses just the common fields.
                    DeploymentSchedule.DeploymentScheduleMethod = DeploymentScheduleOptionsViewModel.DeploymentScheduleMethod;
                    if (DeploymentSchedule.DeploymentScheduleMethod != DeploymentScheduleMethod.Immediately)
                    {
                        DeploymentSchedule.Schedule.StartTime = DeploymentScheduleOptionsViewModel.StartTime;
                        DeploymentSchedule.Schedule.WeeksInterval = DeploymentScheduleOptionsViewModel.WeeksInterval;
                        DeploymentSchedule.Schedule.MonthsOfYear = DeploymentScheduleOptionsViewModel.MonthsOfYear;
                        DeploymentSchedule.Schedule.RunOnLastDayOfMonth = DeploymentScheduleOptionsViewModel.RunOnLastDayOfMonth;
                        switch (DeploymentSchedule.DeploymentScheduleMethod)
                        {
                            case DeploymentScheduleMethod.OnSpecifiedDayOfWeek:
                                DeploymentSchedule.Schedule.DaysOfWeek = DeploymentScheduleOptionsViewModel.DaysOfWeek;
                                break;

                            case DeploymentScheduleMethod.OnSpecifiedDayOfMonth:
                                // Copies the options view model's DaysOfMonth list, while the
                                // constructor loads, and CheckForPropertyChanges compares, its
                                // single DayOfMonth value.
                                DeploymentSchedule.Schedule.DaysOfMonth = DeploymentScheduleOptionsViewModel.DaysOfMonth;
                                break;

                            case DeploymentScheduleMethod.OnSpecifiedWeekDayOfMonth:
                                DeploymentSchedule.Schedule.WeeksOfMonth = DeploymentScheduleOptionsViewModel.WeeksOfMonth;
                                DeploymentSchedule.Schedule.DaysOfWeek = DeploymentScheduleOptionsViewModel.DaysOfWeek;
                                break;
                        }

                    }

                }

                DeploymentPlan plan = new DeploymentPlan();

                string errorMessage;
                // Validation happens before any service call. A null or empty name shows an error
                // and stops without sending anything.
                if (string.IsNullOrEmpty(Name))
                {
                    errorMessage = string.Format(Properties.Resources.Deployment_PlanName_Invalid, Name);
                    _notification.Notify(errorMessage, Properties.Resources.MessageHeader, NotificationResultOption.OK, NotificationImage.Error, NotificationResult.OK);
                    return false;

                }
                plan.Name = Name;

                plan.DeploymentName = DeploymentName;
                if (this.DeploymentPlanType == DeploymentPlanType.Edit)
                {
                    // Only edit carries the loaded GUID, so the service can find the plan to
                    // update. New and duplicate plans keep whatever GUID the new DeploymentPlan
                    // has.
                    plan.GUID = GUID;
                }

                // A new plan leaves PositionID as the new DeploymentPlan sets it.
                if ((this.DeploymentPlanType == DeploymentPlanType.Edit) ||
                    (this.DeploymentPlanType == DeploymentPlanType.Duplicate))
                {
                    plan.PositionID = _positionID;
                }

                IntegrationDeploymentSettings settings = new IntegrationDeploymentSettings();
                // The deployment takes the plan's DeploymentName as its own Name, which is what
                // CheckForPropertyChanges compares DeploymentName against.
                settings.Name = plan.DeploymentName;
                settings.SourcePath = SourcePath;
                // Copies the servers into the settings' list, so later edits to TargetServers do
                // not change the plan being sent.
                settings.TargetServers.AddRange(TargetServers.ToList<string>());
                settings.IsTest = false;
                settings.DeploymentSchedule = DeploymentSchedule;
                // Stamped with local time at the moment OK is pressed.
                settings.DeploymentTimestamp = DateTime.Now;
                settings.DeploymentRetrySettings = DeploymentRetrySettings;
                settings.DeploymentPlanName = Name;
                settings.Overwrite = Overwrite;

                // Runs on the chosen source path and the settings before the deployment is added
                // to the plan. An exception thrown here ends in the catch below.
                Utility.GetIntegrationFileXMLContent(settings.SourcePath, settings);

                plan.Deployments.Add(settings);

                // A new client is created for each save. The second AddDeploymentPlan argument is
                // false for a new plan and true for a duplicate.
                IntegrationDeploymentServiceClient proxy = new IntegrationDeploymentServiceClient();

                if (this.DeploymentPlanType == DeploymentPlanType.New)
                {
                    proxy.AddDeploymentPlan(plan, false);
                }
                else if (this.DeploymentPlanType == DeploymentPlanType.Duplicate)
                {
                    proxy.AddDeploymentPlan(plan, true);
                }
                else if (this.DeploymentPlanType == DeploymentPlanType.Edit)
                {
                    proxy.UpdateDeploymentPlan(plan);
                }
            }
            catch (Exception ex)
            {
                string errorMessage = string.Empty;
                if (this.DeploymentPlanType == DeploymentPlanType.New)
                    errorMessage = string.Format(Properties.Resources.Deployment_AddDeploymentPlan_Failed, Name, ex.Message);
                else
                    errorMessage = string.Format(Properties.Resources.Deployment_UpdateDeploymentPlan_Failed, Name, ex.Message);

                _notification.Notify(errorMessage, Properties.Resources.MessageHeader, NotificationResultOption.OK, NotificationImage.Error, NotificationResult.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens the dialog modally without a taskbar entry, using the application's
        /// DialogWindowStyle resource, and returns the window manager's result.
        /// </summary>
        public bool? ShowDialog()
        {
            IDictionary<string, object> windowSettings = new Dictionary<string, object>();
            windowSettings.Add("ShowInTaskbar", false);
            windowSettings.Add("Style", System.Windows.Application.Current.FindResource("DialogWindowStyle"));
            // A blank name is replaced before showing, with a unique name asked from the service
            // using an empty seed.
            if (string.IsNullOrWhiteSpace(Name))
            {
                IntegrationDeploymentServiceClient proxy = new IntegrationDeploymentServiceClient();
                Name = proxy.GetUniqueDeploymentPlanName(string.Empty);
            }

            return _windowManager.ShowDialog(this, null, windowSettings);
        }

        /// <summary>
        /// Shows the integration file dialog, starting in the folder of the current source path
        /// when one is set.
        /// </summary>
        public void SelectIntegrationFile(object scanFolder)
        {
            IntegrationFileDialog openFileDialog = IoC.Get<IntegrationFileDialog>();

            if (!string.IsNullOrWhiteSpace(_integrationFileDialogFilter))
                openFileDialog.Filter = _integrationFileDialogFilter;

            if (!string.IsNullOrWhiteSpace(SourcePath))
                openFileDialog.InitialDirectory = Seagull.Repository.Path.GetDirectory(SourcePath);

            // The callback assigns the chosen file to SourcePath. Its setter raises a
            // notification, which in edit mode reruns the change check.
            openFileDialog.Open((string selectedFile) =>
                {
                    this.SourcePath = selectedFile;
                });
        }

        /// <summary>
        /// Asks for one server name, and adds it only when the dialog returns true and the name is
        /// not blank.
        /// </summary>
        public void AddTargetServer()
        {
            AddTargetServerViewModel addTargetServerViewModel = new AddTargetServerViewModel(true);
            bool? result = addTargetServerViewModel.ShowDialog();
            if ((result.HasValue) &&
                (result.GetValueOrDefault()) &&
                (!string.IsNullOrWhiteSpace(addTargetServerViewModel.TargetServer)))
            {
                // The duplicate check ignores case, so "server01" and "SERVER01" count as the same
                // server and the second one only shows a notice.
                if (TargetServers.Where(name => string.Compare(name, addTargetServerViewModel.TargetServer, true) == 0).Count() == 0)
                {
                    TargetServers.Add(addTargetServerViewModel.TargetServer);
                    // Adding to the collection raises no PropertyChanged on this view model, so
                    // this call is what makes edit mode rerun CheckForPropertyChanges.
                    NotifyOfPropertyChange(() => TargetServers);
                }
                else
                    _notification.Notify(Properties.Resources.Deployment_TargerServer_Exists, string.Empty, NotificationResultOption.OK, NotificationImage.Information, NotificationResult.OK);

            }
        }

        public void RemoveTargetServer(object serverName)
        {
            // Removal matches the exact string, case included. A name that is not in the list
            // leaves the collection unchanged, but the notification below still reruns the change
            // check.
            TargetServers.Remove(Convert.ToString(serverName));
            NotifyOfPropertyChange(() => TargetServers);
        }

        /// <summary>
        /// Recomputes IsOKEnabled from scratch against the loaded plan, so undoing an edit disables
        /// OK again. For example, changing a daily 08:00 schedule to 09:00 enables OK, and setting
        /// it back to 08:00 disables it. Only edit dialogs have an original plan. The original must
        /// have at least one deployment. A schedule or retry settings it lacks were loaded as the
        /// defaults, and are compared as those.
        /// </summary>
        public void CheckForPropertyChanges(DateTime? startDate = null, DateTime? startTime = null)
        {
            if (_originalDeploymentPlan == null)
                return;

            bool hasChanged = false;
            // Only the first deployment is compared, matching the single deployment the
            // constructor loads.
            IntegrationDeploymentSettings originalDeployment = _originalDeploymentPlan.Deployments[0];
            if (originalDeployment == null)
                return;
            DeploymentSchedule originalSchedule = originalDeployment.DeploymentSchedule ?? new DeploymentSchedule();
            DeploymentRetrySettings originalRetrySettings = originalDeployment.DeploymentRetrySettings ?? new DeploymentRetrySettings();

            // Switching the schedule method counts as a change on its own, whatever the other
            // fields hold.
            if (this.DeploymentScheduleOptionsViewModel.DeploymentScheduleMethod != originalSchedule.DeploymentScheduleMethod)
                hasChanged = true;

            // Each method compares only the fields it uses. A one-time date compares the full date
            // and time, while recurring methods compare only the time of day, so moving a weekly
            // 08:00 run to another date with the same time is no change.
            switch (DeploymentScheduleOptionsViewModel.DeploymentScheduleMethod)
            {
                case DeploymentScheduleMethod.OnSpecifiedDate:
                    DateTime dayTime = DeploymentScheduleOptionsViewModel.StartTime;
                    if (dayTime.CompareTo(originalSchedule.Schedule.StartTime) != 0)
                        hasChanged = true;
                    break;
                case DeploymentScheduleMethod.OnSpecifiedDayOfWeek:
                    if ((DeploymentScheduleOptionsViewModel.DaysOfWeek != originalSchedule.Schedule.DaysOfWeek) ||
                        (this.DeploymentScheduleOptionsViewModel.StartTime.TimeOfDay.CompareTo(originalSchedule.Schedule.StartTime.TimeOfDay) != 0))
                        hasChanged = true;
                    break;
                case DeploymentScheduleMethod.OnSpecifiedDayOfMonth:
                    if ((DeploymentScheduleOptionsViewModel.DayOfMonth != (MonthDays)originalSchedule.Schedule.DaysOfMonth[0]) ||
                        (this.DeploymentScheduleOptionsViewModel.StartTime.TimeOfDay.CompareTo(originalSchedule.Schedule.StartTime.TimeOfDay) != 0))
                        hasChanged = true;
                    break;
                case DeploymentScheduleMethod.OnSpecifiedWeekDayOfMonth:
                    if ((DeploymentScheduleOptionsViewModel.WeeksOfMonth != originalSchedule.Schedule.WeeksOfMonth) ||
                        (DeploymentScheduleOptionsViewModel.DaysOfWeek != originalSchedule.Schedule.DaysOfWeek) ||
                        (this.DeploymentScheduleOptionsViewModel.StartTime.TimeOfDay.CompareTo(originalSchedule.Schedule.StartTime.TimeOfDay) != 0))
                        hasChanged = true;
                    break;
            }

            // A time from a schedule-options message counts as a change when its time of day
            // differs from the original. When the time of day matches and the method is
            // OnSpecifiedDate, the full start time in the options view model is compared instead.
            if (startTime != null)
            {
                if (originalSchedule.Schedule.StartTime.TimeOfDay.CompareTo(((DateTime)startTime).TimeOfDay) != 0)
                    hasChanged = true;
                else if (this.DeploymentScheduleOptionsViewModel.DeploymentScheduleMethod == DeploymentScheduleMethod.OnSpecifiedDate)
                {
                    if (this.DeploymentScheduleOptionsViewModel.StartTime.CompareTo(originalSchedule.Schedule.StartTime) != 0)
                        hasChanged = true;
                }
            }

            // A date from a schedule-options message is compared as a full date and time against
            // the original start.
            if (startDate != null)
            {
                DateTime setStartTime = (DateTime)startDate;
                if (originalSchedule.Schedule.StartTime.CompareTo(setStartTime) != 0)
                    hasChanged = true;
            }

            // Plan and deployment names compare case-sensitively and the source path ignores case.
            // Target servers must match in order too, so [A, B] against [B, A] counts as a change.
            // Retry fields are compared only when DeploymentRetrySettings is set.
            if ((string.Compare(DeploymentName, originalDeployment.Name, false) != 0) ||
                (string.Compare(Name, _originalDeploymentPlan.Name, false) != 0) ||
                (string.Compare(SourcePath, originalDeployment.SourcePath, true) != 0) ||
                (Overwrite != originalDeployment.Overwrite) ||
                (!originalDeployment.TargetServers.SequenceEqual(TargetServers)) ||
                ((DeploymentRetrySettings != null) && RetryDeployment != originalRetrySettings.RetryDeployment) ||
                ((DeploymentRetrySettings != null) && RetryWhenServiceStarts != originalRetrySettings.RetryWhenServiceStarts) ||
                ((DeploymentRetrySettings != null) && DeploymentRetries != originalRetrySettings.DeploymentRetries) ||
                ((DeploymentRetrySettings != null) && TimeBetweenRetries != originalRetrySettings.TimeBetweenRetries) ||
                (hasChanged))
            {
                IsOKEnabled = true;
            }
            else
            {
                IsOKEnabled = false;
            }

            // Raised by hand because IsOKEnabled is an auto-property. OnPropertyChanged skips this
            // name, which prevents an endless loop.
            NotifyOfPropertyChange(() => IsOKEnabled);
        }

        /// <summary>
        /// Help topic of the dialog, depending on whether a plan is added or edited.
        /// See <see cref="IHelpIndexProvider.HelpIndex"/>
        /// </summary>
        public virtual string HelpIndex
        {
            get
            {
                // New and duplicate dialogs both use the new-plan title, so both get the new-plan
                // topic; only edit gets the edit topic.
                string helpIndex = (DisplayName == Properties.Resources.Deployment_NewDeploymentPlan) ? "Deploy_NewPlanDialog.htm"
                            : "Deploy_EditPlanDialog.htm";

                return Utility.AdjustHelpIndex(helpIndex);
            }
        }

        #region IHelpIndexProvider Interface Implementation
        /// <summary>
        /// See <see cref="IHelpIndexProvider.DoHelp()"/>.
        /// </summary>
        public virtual void DoHelp()
        {
            // Opens the localized help file found from HelpPath at the topic from HelpIndex, with
            // no parent control.
            System.Windows.Forms.Help.ShowHelp(null, Seagull.Framework.Utility.HelpUtility.GetLocalizedHelpFilePath(HelpPath), HelpIndex);
        }

        /// <summary>
        /// See <see cref="IHelpIndexProvider.HelpPath"/>.
        /// </summary>
        public string HelpPath
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Attached only in edit mode. IsOKEnabled is excluded because CheckForPropertyChanges
        /// raises that notification itself.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((this.DeploymentPlanType == DeploymentPlanType.Edit) &&
                (e.PropertyName != "IsOKEnabled"))
            {
                CheckForPropertyChanges();
            }
        }

        public void Handle(DeploymentScheduleOptionsPropertyChangedMessage message)
        {
            // Must check in on all properties in the Schedule options
            //
            if (message == null)
                return;

            // Passes the message's start date and time along, so the check can compare values that
            // the view has not yet written to the options view model.
            if (this.DeploymentPlanType == DeploymentPlanType.Edit)
            {
                CheckForPropertyChanges(message.StartDate, message.StartTime);
            }
        }
    }
}
