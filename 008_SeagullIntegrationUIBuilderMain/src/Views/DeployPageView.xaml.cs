/*
 * Code-behind for the deploy page view; its constructor only loads the layout defined in XAML.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class DeployPageView : UserControl
    {
        #region Constructor

        public DeployPageView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
