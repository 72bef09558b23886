/*
 * Code-behind for the shell-command action view; construction only runs InitializeComponent,
 * loading the layout declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using BarTender.Services.Integrations;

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
