/*
 * Code-behind for the XSL transform action view. Its constructor only calls InitializeComponent,
 * which builds the control from its XAML, and no other logic is defined here.
 */
using System.Windows;
using System.Windows.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs;
using Seagull.IntegrationUI.Builder.Main.Views.Dialogs;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for XslTransformActionView.xaml
    /// </summary>
    public partial class XslTransformActionView : UserControl
    {
        public XslTransformActionView()
        {
            InitializeComponent();
        }
    }
}
