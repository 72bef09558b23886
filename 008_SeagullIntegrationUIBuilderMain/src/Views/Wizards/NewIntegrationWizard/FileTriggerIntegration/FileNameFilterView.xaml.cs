/*
 * Code-behind for the file name filter view of the file trigger wizard; it only loads its XAML
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Wizards.NewIntegrationWizard.FileTriggerIntegration
{
    /// <summary>
    /// FileNameFilterView.xaml 的交互逻辑
    /// </summary>
    public partial class FileNameFilterView : UserControl
    {
        public FileNameFilterView()
        {
            InitializeComponent();
        }
    }
}
