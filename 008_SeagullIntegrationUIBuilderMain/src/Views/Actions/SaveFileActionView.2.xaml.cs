/*
 * Code-behind for the save-file action view; its constructor builds the control from its XAML
 * markup.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    using System.Windows.Controls;

    /// <summary>
    ///     Interaction logic for SaveFileActionView.xaml
    /// </summary>
    public partial class SaveFileActionView : UserControl
    {
        public SaveFileActionView()
        {
            this.InitializeComponent();
        }
    }
}
