/*
 * Code-behind for InboxOptionsView; its constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.EmailTriggerIntegration
{
    /// <summary>
    /// Interaction logic for InboxOptionsView.xaml
    /// </summary>
    public partial class InboxOptionsView : UserControl
    {
        public InboxOptionsView()
        {
            InitializeComponent();
        }

    }
}
