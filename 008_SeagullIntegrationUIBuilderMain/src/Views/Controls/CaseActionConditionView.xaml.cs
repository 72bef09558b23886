/*
 * Code-behind for the case action condition layout group; its constructor only loads the
 * XAML-defined content.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Interaction logic for CaseActionConditionView.xaml
    /// </summary>
    public partial class CaseActionConditionView : DevExpress.Xpf.LayoutControl.LayoutGroup
    {
        public CaseActionConditionView()
        {
            InitializeComponent();
        }
    }
}
