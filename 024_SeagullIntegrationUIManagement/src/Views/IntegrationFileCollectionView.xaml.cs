using System.Windows.Controls;

namespace Seagull.IntegrationUI.Management.Views
{
    /// <summary>
    /// The integration files of a service, with load, remove and reload, and the performance of the integration asked for.
    /// </summary>
    public partial class IntegrationFileCollectionView : UserControl
    {
        public IntegrationFileCollectionView()
        {
            InitializeComponent();
        }
    }
}
