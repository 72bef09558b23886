/*
 * Code-behind for the script action view. Its constructor only loads the XAML layout, so the
 * view's content comes from the markup.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    using System.Windows.Controls;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;

    /// <summary>
    /// Interaction logic for ScriptActionView.xaml
    /// </summary>
    public partial class ScriptActionView : UserControl
    {
        public ScriptActionView()
        {
            this.InitializeComponent();
        }
    }
}
