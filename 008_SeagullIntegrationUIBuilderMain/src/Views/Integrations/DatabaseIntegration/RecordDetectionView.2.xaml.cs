/*
 * Code-behind for the database record-detection view; the constructor only loads the layout
 * defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.DatabaseIntegration
{
    /// <summary>
    /// Interaction logic for RecordDetectionView.xaml
    /// </summary>
    public partial class RecordDetectionView : UserControl
    {
        public RecordDetectionView()
        {
            InitializeComponent();
        }

    }
}
