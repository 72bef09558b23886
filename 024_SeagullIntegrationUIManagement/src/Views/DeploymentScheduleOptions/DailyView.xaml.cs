using Caliburn.Micro;
using Seagull.IntegrationUI.Management.ViewModels.Messages;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Management.Views.DeploymentScheduleOptions
{
    /// <summary>
    /// Interaction logic for DailyView.xaml
    /// </summary>
    public partial class DailyView : UserControl
    {
        #region Fields

        private readonly IEventAggregator _eventAggregator;

        #endregion

        #region Constructors

        public DailyView()
        {
            // Resolved before InitializeComponent so the aggregator is ready if TextChanged fires
            // while the XAML loads.
            _eventAggregator = IoC.Get<IEventAggregator>();
            InitializeComponent();
        }
        #endregion

        #region EventHandlers

        private void StartTimeDateEdit_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(sender == StartTimeDateEdit && StartTimeDateEdit.EditValue is DateTime)
            {
                // Publishes only the new start time, with null as the first argument. Nothing is
                // published while EditValue does not hold a DateTime.
                _eventAggregator.Publish(new DeploymentScheduleOptionsPropertyChangedMessage(null, (DateTime)StartTimeDateEdit.EditValue));
            }
        }
        #endregion
    }
}
