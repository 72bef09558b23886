/*
 * Code-behind for the inbox options view that only loads its XAML layout.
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
