/*
 * Code-behind for the weekly schedule view of scheduled-event integrations; its constructor only
 * loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.ScheduledEventIntegration
{
    public partial class WeeklyView : UserControl
    {
        #region lifecycle methods

        public WeeklyView()
        {
            InitializeComponent();
        }

        #endregion lifecycle methods
    }
}
