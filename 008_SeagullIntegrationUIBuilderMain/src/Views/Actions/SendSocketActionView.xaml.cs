/*
 * WPF user control code-behind whose constructor only loads the XAML markup and adds no logic.
 */
using System.Windows.Controls;


namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for SendSocketActionView.xaml
    /// </summary>
    public partial class SendSocketActionView : UserControl
    {
        public SendSocketActionView()
        {
            InitializeComponent();
        }
    }
}
