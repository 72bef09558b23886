/*
 * Code-behind for the action collection summary view. Its constructor only loads the XAML content.
 */
using DevExpress.Mvvm.UI;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Management.Views.IntegrationActionCollection
{
    /// <summary>
    /// Interaction logic for SummaryView.xaml
    /// </summary>
    public partial class SummaryView : UserControl
    {
        public SummaryView()
        {
            InitializeComponent();
        }
    }
}
