using System.Windows.Controls;

namespace Seagull.IntegrationUI.Management.Views
{
    /// <summary>
    /// The integrations of the selected file, each with start and stop.
    /// </summary>
    public partial class IntegrationCollectionView : UserControl
    {
        public IntegrationCollectionView()
        {
            InitializeComponent();
        }
    }
}
