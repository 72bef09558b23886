/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// GotoActionView.xaml 的互動邏輯
    /// </summary>
    public partial class GotoActionView : UserControl
    {
        #region CONSTRUCTOR
        public GotoActionView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
