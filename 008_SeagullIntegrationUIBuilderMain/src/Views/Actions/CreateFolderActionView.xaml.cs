using DevExpress.Xpf.Editors;
using Seagull.Wpf.Mvvm;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for CreateFolderActionView.xaml
    /// </summary>
    public partial class CreateFolderActionView : UserControl
    {
        public CreateFolderActionView()
        {
            // Loads the markup, which binds the target folder and the general options to the view
            // model.
            InitializeComponent();
        }
    }
}
