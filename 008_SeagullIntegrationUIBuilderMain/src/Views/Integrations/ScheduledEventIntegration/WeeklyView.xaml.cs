/*
 * Code-behind for the weekly schedule view of the scheduled-event integration.
 */
using System.Windows.Controls;
using System.Windows;
using Caliburn.Micro;
using Seagull.Wpf.Controls.Calendar;
using Seagull.IntegrationUI.Builder.Main.MetaData.DevExApis;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.ScheduledEventIntegration
{
    /// <summary>
    /// Interaction logic for WeeklyView.xaml
    /// </summary>
    public partial class WeeklyView : UserControl
    {
        public WeeklyView()
        {
            // InitializeComponent builds the XAML tree and must run before any named element in it
            // is used.
            InitializeComponent();
        }        
    }
}
