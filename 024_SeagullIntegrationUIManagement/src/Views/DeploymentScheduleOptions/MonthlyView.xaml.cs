/*
 * Code-behind for the monthly schedule editor. When the start-time editor's text changes, it
 * publishes a DeploymentScheduleOptionsPropertyChangedMessage with the new start time and null as
 * the first argument, using the event aggregator taken from IoC.
 */
using System;
using System.Windows.Controls;
using Caliburn.Micro;
using Seagull.IntegrationUI.Management.ViewModels.Messages;

namespace Seagull.IntegrationUI.Management.Views.DeploymentScheduleOptions
{
    /// <summary>
    ///     Interaction logic for MonthlyView.xaml
    /// </summary>
    public partial class MonthlyView : UserControl
    {
        private readonly IEventAggregator _eventAggregator;

        public MonthlyView()
        {
            _eventAggregator = IoC.Get<IEventAggregator>();

            InitializeComponent();
        }

        /// <summary>
        /// Edits that leave EditValue as something other than a DateTime publish nothing.
        /// </summary>
        private void StartTimeDateEdit_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == StartTimeDateEdit && StartTimeDateEdit.EditValue is DateTime)
            {
                _eventAggregator.Publish(new DeploymentScheduleOptionsPropertyChangedMessage(null, (DateTime)StartTimeDateEdit.EditValue));
            }
        }
    }
}
