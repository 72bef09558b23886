/*
 * Code-behind for the controller user control; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.CloudStorage.Views
{
    /// <summary>
    /// Interaction logic for ControllerView.xaml
    /// </summary>
    public partial class ControllerView : UserControl
    {
        #region Contructor

        public ControllerView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
