/*
 * Code-behind for the integration summary view; the constructor only loads the XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;
using Seagull.IntegrationUI.Management.ViewModels;

namespace Seagull.IntegrationUI.Management.Views.Integration
{
    /// <summary>
    ///     Interaction logic for Integration.SummaryView.xaml
    /// </summary>
    public partial class SummaryView : UserControl
    {
        public SummaryView()
        {
            InitializeComponent();
        }
    }
}
