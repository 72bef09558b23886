/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
namespace Seagull.Administration.Module.IntegrationService.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for HistoryMessagesView.xaml
    /// </summary>
    public partial class HistoryMessagesView : UserControl
    {
        public HistoryMessagesView()
        {
            InitializeComponent();
        }
    }
}
