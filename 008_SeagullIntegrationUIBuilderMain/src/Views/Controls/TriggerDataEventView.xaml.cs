/*
 * Code-behind for the trigger data event layout group; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Interaction logic for TriggerDataEventView.xaml
    /// </summary>
    public partial class TriggerDataEventView : DevExpress.Xpf.LayoutControl.LayoutGroup
    {
        public TriggerDataEventView()
        {
            InitializeComponent();
        }
    }
}
