using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.LayoutControl;

// ReSharper disable once CheckNamespace
namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.FileTriggerIntegration
{
    /// <summary>
    /// Interaction logic for FolderOptionsView.xaml
    /// </summary>
    public partial class FolderOptionsView : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout; this view has no code-behind logic.
        /// </summary>
        public FolderOptionsView()
        {
            InitializeComponent();
        }
    }
}
