/*
 * Code-behind whose constructor only loads the view's XAML layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.EmailTriggerIntegration
{
    public partial class EventDataView : UserControl
    {
        public EventDataView()
        {
            InitializeComponent();
        }
    }
}
