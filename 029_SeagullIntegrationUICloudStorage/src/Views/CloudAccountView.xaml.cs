/*
 * Code-behind for the cloud account user control; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.CloudStorage.Views
{
    /// <summary>
    /// Interaction logic for CloudAccountView.xaml
    /// </summary>
    public partial class CloudAccountView : UserControl
    {
        #region Contructor

        public CloudAccountView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
