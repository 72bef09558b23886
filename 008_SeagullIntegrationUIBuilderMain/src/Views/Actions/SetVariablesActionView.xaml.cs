/*
 * Builds a plain UserControl whose layout and bindings live entirely in XAML, and the constructor
 * does nothing but load that markup.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for SetVariablesActionView.xaml
    /// </summary>
    public partial class SetVariablesActionView : UserControl
    {
        #region Constructors

        public SetVariablesActionView()
        {
            this.InitializeComponent();
        }
        #endregion
    }
}
