/*
 * Code-behind for the shell command action view; its constructor only loads the XAML layout
 * through InitializeComponent.
 */
using System.Windows.Controls;
using System.Windows;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for ShellCommandActionView.xaml
    /// </summary>
    public partial class ShellCommandActionView : UserControl
    {
        public ShellCommandActionView()
        {
            InitializeComponent();
        }
    }
}
