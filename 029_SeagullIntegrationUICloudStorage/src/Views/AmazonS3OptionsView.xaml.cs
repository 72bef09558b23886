/*
 * Code-behind for the Amazon S3 options user control; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.CloudStorage.Views
{
    /// <summary>
    /// Interaction logic for AmazonS3OptionsView.xaml
    /// </summary>
    public partial class AmazonS3OptionsView : UserControl
    {
        #region Contructor

        public AmazonS3OptionsView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
