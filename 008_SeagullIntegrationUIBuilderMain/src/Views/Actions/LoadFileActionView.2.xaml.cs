/*
 * Code-behind for the load-file action view; its constructor builds the control from its XAML
 * markup.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for LoadFileActionView.xaml
    /// </summary>
    public partial class LoadFileActionView : UserControl
    {
        public LoadFileActionView()
        {
            this.InitializeComponent();
        }
    }
}
