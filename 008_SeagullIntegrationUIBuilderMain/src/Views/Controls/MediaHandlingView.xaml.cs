/*
 * Code-behind for the media handling layout group. It only loads the content defined in its XAML.
 */
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewIntegrationWizard.BasicFileTrigger;
using DevExpress.Xpf.Editors;
using Seagull.Wpf.Controls;
using Seagull.IntegrationUI.Builder.Main.Responsibilities;
using DevExpress.Xpf.LayoutControl;
namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Interaction logic for MediaHandlingView.xaml
    /// </summary>
    public partial class MediaHandlingView : LayoutGroup
    {
        public MediaHandlingView()
        {
            // Builds the controls declared in the matching XAML.
            InitializeComponent();
        }
    }
}
