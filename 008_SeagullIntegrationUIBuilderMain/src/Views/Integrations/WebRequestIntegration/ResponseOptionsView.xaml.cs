/*
 * Code-behind for the web request response options view; it only loads the XAML content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.WebRequestIntegration
{
    /// <summary>
    /// Interaction logic for ResponseOptionsView.xaml
    /// </summary>
    public partial class ResponseOptionsView
    {
        public ResponseOptionsView()
        {
            this.InitializeComponent();
        }
    }
}
