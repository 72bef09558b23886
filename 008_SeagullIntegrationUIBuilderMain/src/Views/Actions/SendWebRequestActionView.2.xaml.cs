/*
 * Code-behind for the web-request action view; the constructor only calls InitializeComponent, so
 * all behavior lives in the XAML markup and its bindings.
 */
using Seagull.IntegrationUI.Builder.Main.Models;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Properties;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// SendWebRequestActionView.xaml 的交互逻辑
    /// </summary>
    public partial class SendWebRequestActionView : UserControl
    {
        public SendWebRequestActionView()
        {
            InitializeComponent();
        }
    }
}
