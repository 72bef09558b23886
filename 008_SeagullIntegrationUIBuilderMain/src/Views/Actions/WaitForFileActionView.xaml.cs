/*
 * Code-behind for the wait-for-file action view. It only loads its XAML, and everything else comes
 * from the markup and its data context.
 */
using System.Windows;
using System.Windows.Controls;
using System.Dynamic;
using Seagull.Wpf.Mvvm;
using BarTender.Services.Integrations;
using Seagull.Framework;
using Seagull.Wpf.Mvvm.Views;
using Seagull.IntegrationUI.Builder.Main;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for WaitForFileActionView.xaml.
    /// </summary>
    public partial class WaitForFileActionView : UserControl
    {
        public WaitForFileActionView()
        {
            InitializeComponent();
        }
    }
}
