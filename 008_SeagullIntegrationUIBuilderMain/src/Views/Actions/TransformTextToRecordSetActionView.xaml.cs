/*
 * Code-behind for a user control whose constructor only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Seagull.IntegrationUI.Builder.Main.Views.Actions
{
    /// <summary>
    /// Interaction logic for TransformTextToRecordSetActionView.xaml
    /// </summary>
    public partial class TransformTextToRecordSetActionView : UserControl
    {

        public TransformTextToRecordSetActionView()
        {
            // Builds the control tree declared in the markup.
            InitializeComponent();
        }

       
    }
}
