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
            // Builds the key list, the NewKey, DeleteKey, ModifyKey and EncryptDocuments controls and
            // the active key choice declared in the XAML.
            InitializeComponent();
        }
    }
}
