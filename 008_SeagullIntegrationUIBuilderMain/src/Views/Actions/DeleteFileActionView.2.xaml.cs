/*
 * Code-behind for the delete-file action view; it only builds the XAML-defined UI through
 * InitializeComponent and holds no logic.
 */
using Seagull.IntegrationUI.Builder.Main.Models;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// DeleteFileActionView.xaml 的交互逻辑
    /// </summary>
    public partial class DeleteFileActionView : UserControl
    {
        public DeleteFileActionView()
        {
            InitializeComponent();
        }
    }
}
