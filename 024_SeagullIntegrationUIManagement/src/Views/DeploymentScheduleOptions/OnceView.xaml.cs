/*
 * Code-behind for a one-time schedule view with separate date and time editors. Editing either
 * editor joins the date part of one with the time of day of the other, to whole seconds, and
 * publishes the result as the StartDate of a DeploymentScheduleOptionsPropertyChangedMessage;
 * StartTime is left null. Nothing is published until both editors hold a DateTime.
 */
using System;
using System.Windows.Controls;
using Caliburn.Micro;
using Seagull.IntegrationUI.Management.ViewModels;
using Seagull.IntegrationUI.Management.ViewModels.Messages;

namespace Seagull.IntegrationUI.Management.Views.DeploymentScheduleOptions
{
    /// <summary>
    /// Interaction logic for OnceView.xaml
    /// </summary>
    public partial class OnceView : UserControl
    {
        #region Constructor
        public OnceView()
        {
            // The aggregator is fetched before InitializeComponent, so the field is already set if
            // an editor raises TextChanged while the XAML loads.
            _eventAggregator = IoC.Get<IEventAggregator>();
            InitializeComponent();
        }
        #endregion

        #region Private
        private readonly IEventAggregator _eventAggregator;
        #endregion

        #region TextChanged Combined Implementation
        /// <summary>
        /// Combines the date part of StartDateEdit with the time of StartTimeEdit. Milliseconds are
        /// dropped: date D with time 14:30:15.250 gives D at 14:30:15. If either editor holds no
        /// DateTime, nothing is published.
        /// </summary>
        private void StartDateEdit_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != StartDateEdit)
            {
                return;
            }
            if (!(StartDateEdit.EditValue is DateTime) || !(StartTimeEdit.EditValue is DateTime))
            {
                return;
            }
            var startDate = (DateTime)StartDateEdit.EditValue;
            var startTime = (DateTime)StartTimeEdit.EditValue;

            var combined = new DateTime(startDate.Year, startDate.Month, startDate.Day, startTime.Hour, startTime.Minute, startTime.Second);

            _eventAggregator.Publish(new DeploymentScheduleOptionsPropertyChangedMessage(startDate: combined));
        }

        /// <summary>
        /// Mirrors the date handler, so an edit to either editor publishes the same combined value.
        /// </summary>
        private void StartTimeEdit_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender != StartTimeEdit)
            {
                return;
            }
            if (!(StartTimeEdit.EditValue is DateTime) || !(StartDateEdit.EditValue is DateTime))
            {
                return;
            }
            var startTime = (DateTime)StartTimeEdit.EditValue;
            var startDate = (DateTime)StartDateEdit.EditValue;

            var combined = new DateTime(startDate.Year, startDate.Month, startDate.Day, startTime.Hour, startTime.Minute, startTime.Second);

            // The time is sent inside the combined StartDate, not in the message's StartTime,
            // which stays null.
            _eventAggregator.Publish(new DeploymentScheduleOptionsPropertyChangedMessage(startDate: combined));
        }
        #endregion
    }
}
