/*
 * Code-behind for the monthly schedule view, whose class is named MonthlyView. It only loads its
 * XAML.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.ScheduledEventIntegration
{
    /// <summary>
    /// Interaction logic for MonthlyView.xaml
    /// </summary>
    public partial class MonthlyView : UserControl
    {
        public MonthlyView()
        {
            this.InitializeComponent();
        }

    }
}
