/*
 * WPF user control code-behind; the constructor only builds the view from its XAML, adding no
 * logic.
 */
using System.Windows.Controls;


namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations
{
    /// <summary>
    /// Interaction logic for IntegrationGeneralOptionsView.xaml
    /// </summary>
    public partial class IntegrationGeneralOptionsView : UserControl
    {
        public IntegrationGeneralOptionsView()
        {
            InitializeComponent();
        }
    }
}
