/*
 * Code-behind for the XSL transform action view; the constructor only loads the XAML-defined
 * content through InitializeComponent.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for XslTransformActionView.xaml
    /// </summary>
    public partial class XslTransformActionView : UserControl
    {
        public XslTransformActionView()
        {
            InitializeComponent();
        }
    }
}
