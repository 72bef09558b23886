using DevExpress.Xpf.Editors;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// <para>A ComboBoxEdit control whose text is constant and whose dropdown opens with
    /// single-click, like a normal ComboBox from the .NET library</para>
    /// <para>Displays a User-defined string instead of the editor value</para>
    /// <seealso cref="ComboBoxEdit"/>
    /// </summary>
    public class OneClickComboBox : ComboBoxEdit
    {
        public OneClickComboBox()
        {
            // Registered once here, so every display-text request shows ConstantText instead of
            // the selected value.
            CustomDisplayText += OnCustomDisplayText;

            // Starts empty, so the box shows no text until ConstantText is set.
            ConstantText = "";
        }

        /// <summary>
        /// The text string to display
        /// </summary>
        public string ConstantText { get; set; }

        private void OnCustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            // Change the Display Text of the editor
            e.DisplayText = ConstantText;
            
            // Ensure the Display Text isn't set anywhere else
            e.Handled = true;
        }
    }
}
