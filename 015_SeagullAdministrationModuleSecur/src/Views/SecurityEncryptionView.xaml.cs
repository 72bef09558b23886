using System.Windows.Controls;

namespace Seagull.Administration.Module.Security.Views
{
    /// <summary>
    /// Interaction logic for SecurityEncryptionView.xaml
    /// </summary>
    public partial class SecurityEncryptionView : UserControl
    {
        public SecurityEncryptionView()
        {
            // Builds the NewKey, DeleteKey and EncryptDocuments controls declared in the XAML.
            InitializeComponent();
        }
    }
}
