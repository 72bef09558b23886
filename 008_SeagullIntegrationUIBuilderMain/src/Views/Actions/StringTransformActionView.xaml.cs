/*
 * Code-behind for a user control with no logic of its own; the constructor only loads its XAML
 * content.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for StringTransformActionView.xaml
    /// </summary>
    public partial class StringTransformActionView : UserControl
    {
        public StringTransformActionView()
        {
            InitializeComponent();
        }
    }
}
