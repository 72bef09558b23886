using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Caliburn.Micro;
using Ninject;
using Seagull.Framework;
using Seagull.Wpf;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Management.Models;
using Seagull.IntegrationUI.Management.Utilities;
using Seagull.IntegrationUI.Management.ViewModels.Messages;
using Seagull.Performance.CounterDataSets;
using IntegrationActionStatus = BarTender.Services.Integrations.IntegrationActionStatus;

namespace Seagull.IntegrationUI.Management.ViewModels
{
    /// <summary>
    /// View model for one Integration. Most properties read straight through to the model. Model
    /// property changes are re-raised to the view, and CanStart/CanStop changes also go to the
    /// parent collection through the event aggregator.
    /// </summary>
    public class IntegrationViewModel : Screen
    {
        #region Protected/Private Properties
        private readonly IEventAggregator _eventAggregator;
        #endregion

        #region Constructor
        [Inject]
        public IntegrationViewModel(AppSource appSource, Integration integration)
        {
            _appSource = appSource;

            _eventAggregator = IoC.Get<IEventAggregator>();

            // A null integration is replaced by an empty one, so the pass-through getters never
            // dereference null.
            Integration = (integration == null) ? new Integration() : integration;

            // Each instance gets its own counter data set under a new GUID, so two view models
            // never share event samples.
            _eventsCounterDataSet = CounterDataSetManager.CreateNewCounterDataSet(Guid.NewGuid().ToString());
        }
        #endregion

        #region Properties
        private static Log _log = new Log();

        /// <summary>
        /// Checks to see if integration can be started.
        /// </summary>
        public bool CanStart
        {
            get { return Integration.CanStart; }         
        }

        /// <summary>
        /// Checks to see if integration can be stopped.
        /// </summary>
        public bool CanStop
        {
            get { return Integration.CanStop; }        
        }

        /// <summary>
        /// Determines whether or not to show Error hyperlink.
        /// </summary>
        public bool ShowErrorMessageToolTip
        {
            get 
            {
                if (!String.IsNullOrEmpty(Integration.LastErrorMessage))
                {
                    return true;
                }
                
                return false;
            }
        }

        /// <summary>
        /// Determines whether or not to show Error hyperlink.
        /// </summary>
        public Visibility ShowLastErrorMessage
        {
            get
            {
                if (!String.IsNullOrEmpty(Integration.LastErrorMessage))
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gets the integration's status.
        /// </summary>
        public IntegrationActionStatus Status { get { return Integration.Status; } }

        /// <summary>
        /// Gets the integration's status string.
        /// </summary>
        public String StatusString { get { return Integration.StatusString; } }

        /// <summary>
        /// Gets the integration's name.
        /// </summary>
        public String Name { get { return Integration.Name; } }

        /// <summary>
        /// Gets the integration's description.
        /// </summary>
        public String Description { get { return Integration.Description; } }

        /// <summary>
        /// Gets the integration's last error message.
        /// </summary>
        public String LastErrorMessage { get { return Integration.LastErrorMessage; } }

        /// <summary>
        /// Gets the integration's error count since the task has started.
        /// </summary>
        public int ErrorCountSinceStart { get { return Integration.ErrorCountSinceStart; } }

        /// <summary>
        /// Gets the integration's event count since the task has started.
        /// </summary>
        public int EventCountSinceStart { get { return Integration.EventCountSinceStart; } }

        /// <summary>
        /// Gets the integration's last run time.
        /// </summary>
        public String LastRunTime { get { return Integration.LastRunTime; } }

        /// <summary>
        /// Gets the integration's last executed event time.
        /// </summary>
        public String LastExecutedEventTime { get { return Integration.LastExecutedEventTime; } }

        /// <summary>
        /// Gets the integration's current run time.
        /// </summary>
        public TimeSpan RunTime { get { return Integration.RunTime; } }

        /// <summary>
        /// Gets or sets the integration's events per second.
        /// </summary>
        public int EventsPerSecond { get; set; }

        /// <summary>
        /// Gets or sets whether or not this IntegrationViewModel should show a navigation button or not.
        /// Some UI surfaces may need to show the integration's name but not neccesarrily have to hook up to the MainShellViewModel
        /// to navigate to the DetailView for it.
        /// </summary>
        public bool ShowNavigationButton { get; set; }

        private bool _showErrorMessagesDialog;

        public bool ShowErrorMessagesDialog
        {
            get { return _showErrorMessagesDialog; }
            set
            {
                _showErrorMessagesDialog = value;
                NotifyOfPropertyChange(() => ShowErrorMessagesDialog);

                // Setting true shows the error dialog with the current name and last error.
                if (_showErrorMessagesDialog)
                {
                    ErrorMessagesViewModel errorMessagesViewModel = new ErrorMessagesViewModel()
                    {
                        Name = Integration.Name,
                        LastErrorMessage = LastErrorMessage
                    };

                    errorMessagesViewModel.ShowDialog();
                }

                // The flag is set back to false and notified again once ShowDialog returns, so a
                // bound toggle returns to off and can open the dialog again.
                _showErrorMessagesDialog = false;
                this.NotifyOfPropertyChange(() => ShowErrorMessagesDialog);

            }
        }

        /// <summary>
        /// Gets the type of the integration (Scheduled/Daemon).
        /// </summary>
        public String TypeName { get { return Integration.TypeName; } }

        public List<CounterRecord> EventsDataSet
        {
            get
            {
                if (_eventsCounterDataSet != null)
                {
                    // A new list is built on every read, so bindings get a fresh instance when
                    // EventsDataSet is notified. Returns null only if no data set was created.
                    return new List<CounterRecord>(_eventsCounterDataSet.GetAllRecords());
                }

                return null;
            }
        }

        public IntegrationActionStatusColor StatusColor { get { return Integration.StatusColor; } }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the integration.
        /// </summary>
        public void Start()
        {
            // In the admin console, users without permission to administer integrations are
            // ignored without any message.
            if (_appSource == AppSource.AdminConsole 
                && !Utility.HasPermissionToAdministerIntegrations())
            {
                return;
            }

            //Caliburn seems to lock up the UI (veyr briefly) so showing hour glass somehow helps this.
            BusyCursor.Wait();

            Integration.Start();

            //Start counting events
            if (_updateEventsDataSetTimer != null && !_updateEventsDataSetTimer.Enabled)
            {
                // Clearing the flag makes the next EventCountSinceStart change reset the baseline.
                // The first sample after a restart is then a one-second delta, not the whole
                // count.
                _eventsCountPrevSet = false;
                _updateEventsDataSetTimer.Start();
            }

            // Tells the parent collection that CanStart may have changed.
            _eventAggregator.Publish(new NotifyParentCollectionPropertyChangeMessage(PropertyUtility.GetPropertyName(() => this.CanStart)));
        }

        /// <summary>
        /// Stops the integration.
        /// </summary>
        public void Stop()
        {
            if (_appSource == AppSource.AdminConsole
                && !Utility.HasPermissionToAdministerIntegrations())
            {
                return;
            }

            //Caliburn seems to lock up the UI (veyr briefly) so showing hour glass somehow helps this.
            BusyCursor.Wait();

            Integration.Stop();

            //Stop counting events
            if (_updateEventsDataSetTimer != null && _updateEventsDataSetTimer.Enabled)
            {
                _updateEventsDataSetTimer.Stop();
            }

            // Tells the parent collection that CanStop may have changed.
            _eventAggregator.Publish(new NotifyParentCollectionPropertyChangeMessage(PropertyUtility.GetPropertyName(() => this.CanStop)));
        }

        public void ShowIntegration()
        {
            if (_eventAggregator != null)
            {
                _eventAggregator.Publish(new SelectIntegrationMessage(this.Integration));
            }
        }

        /// <summary>
        /// Gets or sets the Integration. 
        /// </summary>
        public Integration Integration
        {
            get
            {
                return _integration;
            }
            set
            {
                //Stop listening to old adapter events.
                if (_integration != null)
                {
                    // Detaching from the old model stops its changes from reaching this view model
                    // after it is replaced.
                    _integration.PropertyChanged -= Integration_PropertyChanged;
                }

                _integration = value;

                //Attach new adapter events.
                if (_integration != null)
                {
                    _integration.PropertyChanged += Integration_PropertyChanged;
                }

                // An empty property name raises a change for all properties, since every
                // pass-through getter now reads a different model.
                this.NotifyOfPropertyChange(string.Empty);
            }
        }

        /// <summary>
        /// Runs once per timer tick. Without a SynchronizingObject, System.Timers.Timer raises
        /// Elapsed on a thread-pool thread. Example: counts of 120 and then 150 give
        /// EventsPerSecond = 30.
        /// </summary>
        public void UpdateEventsDataTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs args)
        {
            EventsPerSecond = EventCountSinceStart - _eventsCountPrev;
            _eventsCounterDataSet.AddRecord(EventsPerSecond);
            _eventsCountPrev = EventCountSinceStart;

            NotifyOfPropertyChange(() => EventsDataSet);
            NotifyOfPropertyChange(() => EventsPerSecond);
        }

        public void CreateTimer()
        {
            //For eph timeline
            _updateEventsDataSetTimer = new System.Timers.Timer(1000);
            _updateEventsDataSetTimer.Elapsed += new System.Timers.ElapsedEventHandler(UpdateEventsDataTimer_Elapsed);
            _updateEventsDataSetTimer.Start();
        }

        /// <summary>
        /// Does nothing if CreateTimer was never called.
        /// </summary>
        public void DisposeTimer()
        {
            if (_updateEventsDataSetTimer != null)
            {
                _updateEventsDataSetTimer.Stop();
                _updateEventsDataSetTimer.Dispose();
            }
        }

        #region Property Change Notification Events

        private void Integration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only CanStart and CanStop changes are passed on to the parent collection.
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => this.CanStop) ||
                e.PropertyName == PropertyUtility.GetPropertyName(() => this.CanStart))
            {
                _eventAggregator.Publish(new NotifyParentCollectionPropertyChangeMessage(e.PropertyName));
            }
            else if (e.PropertyName == PropertyUtility.GetPropertyName(() => this.LastErrorMessage))
            {
                // The two error-visibility properties derive from LastErrorMessage and get no
                // change of their own.
                NotifyOfPropertyChange(() => ShowLastErrorMessage);
                NotifyOfPropertyChange(() => ShowErrorMessageToolTip);
            }
            else if (e.PropertyName == PropertyUtility.GetPropertyName(() => this.EventCountSinceStart) 
                && _eventsCountPrevSet == false)
            {
                // The first count change after a start sets the baseline for the per-second delta.
                _eventsCountPrev = EventCountSinceStart;
                _eventsCountPrevSet = true;
            }

            // Re-raised under the model's name, which matches because the pass-through properties
            // use the same names.
            this.NotifyOfPropertyChange(e.PropertyName);
        }

        #endregion

        #region Private Properties
        private System.Timers.Timer _updateEventsDataSetTimer;
        private CounterDataSet _eventsCounterDataSet;
        private int _eventsCountPrev;
        private bool _eventsCountPrevSet;
        private AppSource _appSource;
        private Integration _integration;
        #endregion
        #endregion
    }
}
