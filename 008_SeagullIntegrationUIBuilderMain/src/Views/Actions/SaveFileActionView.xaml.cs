/*
 * Code-behind whose only work is loading the view's XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    public partial class SaveFileActionView : UserControl
    {
        public SaveFileActionView()
        {
            InitializeComponent();
        }
    }
}
