using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.FileTriggerIntegration
{
    /// <summary>
    /// View's CodeBehind for showing the options fields of a folder trigger
    /// </summary>
    public partial class FolderOptionsView : UserControl
    {
        /// <summary>
        /// Constructor for the view's CodeBehind
        /// </summary>
        public FolderOptionsView()
        {
            // Creates the success and failure option groups declared in the XAML.
            InitializeComponent();
        }

    }
}
