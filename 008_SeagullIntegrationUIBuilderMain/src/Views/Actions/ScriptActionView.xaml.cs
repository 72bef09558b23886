/*
 * Code-behind for a WPF user control whose only work is loading the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    public partial class ScriptActionView : UserControl
    {
        #region CONSTRUCTOR

        public ScriptActionView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
