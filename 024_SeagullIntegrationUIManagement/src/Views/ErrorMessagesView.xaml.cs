using System.Windows.Controls;

namespace Seagull.IntegrationUI.Management.Views
{
    /// <summary>
    /// The last error of an integration or action, shown in a dialog.
    /// </summary>
    public partial class ErrorMessagesView : UserControl
    {
        public ErrorMessagesView()
        {
            InitializeComponent();
        }
    }
}
