/*
 * Code-behind for the action group view; the kernel binds it as a singleton, so one instance is
 * shared.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for ActionGroupView.xaml
    /// </summary>
    public partial class ActionGroupView : UserControl
    {
        public ActionGroupView()
        {
            InitializeComponent();
        }
    }
}
