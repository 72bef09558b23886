/*
 * Code-behind for the action group view; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    public partial class ActionGroupView : UserControl
    {
        #region lifecycle methods

        public ActionGroupView()
        {
            InitializeComponent();
        }

        #endregion lifecycle methods
    }
}
