/*
 * Dialog window for editing condition operands, whose code-behind only turns its buttons into a
 * result: OK sets DialogResult to true and Cancel sets it to false.
 */
using DevExpress.Xpf.Core;
using System.Windows;

namespace Seagull.IntegrationUI.Builder.Main.Views.Dialogs.EditConditionOperandsDialog
{
    /// <summary>
    /// <para>Prompts the user to edit conditions (operands only)</para>
    /// <seealso cref="Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.EditConditionDialog.EditConditionOperandsDialogViewModel"/>
    /// </summary>
    public partial class EditConditionOperandsDialogView : DXWindow
    {
         public EditConditionOperandsDialogView()
        {
            InitializeComponent();
        }
         private void OkButton_Click(object sender, RoutedEventArgs e)
         {
             // In WPF, setting DialogResult on a window shown with ShowDialog also closes it.
             DialogResult = true;
         }

         private void CancelButton_Click(object sender, RoutedEventArgs e)
         {
             DialogResult = false;
         }
    }
}
