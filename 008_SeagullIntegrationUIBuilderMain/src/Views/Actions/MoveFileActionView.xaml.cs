/*
 * Code-behind for the move-file action view. The constructor only loads the XAML layout through
 * InitializeComponent.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    using System.Windows.Controls;
    
    /// <summary>
    /// Interaction logic for MoveFileActionView.xaml
    /// </summary>
    public partial class MoveFileActionView : UserControl
    {
        public MoveFileActionView()
        {
            this.InitializeComponent();
        }
    }
}
