/*
 * Code-behind for a user control that only loads its XAML; any behavior comes from markup and
 * bindings.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for SendWebRequestActionView.xaml
    /// </summary>
    public partial class SendWebRequestActionView : UserControl
    {
        public SendWebRequestActionView()
        {
            InitializeComponent();
        }
    }
}
