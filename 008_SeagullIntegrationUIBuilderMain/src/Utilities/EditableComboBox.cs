using System.Windows;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Attached settings for the editable combo boxes of a view.
    /// </summary>
    public static class EditableComboBox
    {
        /// <summary>
        /// The drop target helper that variables dropped onto the editable combo boxes use. Set on a
        /// view, it is inherited by the combo boxes inside it.
        /// </summary>
        public static readonly DependencyProperty VariableDropTargetHelperProperty =
            DependencyProperty.RegisterAttached("VariableDropTargetHelper", typeof(DropTargetHelper), typeof(EditableComboBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static DropTargetHelper GetVariableDropTargetHelper(DependencyObject element)
        {
            return (DropTargetHelper)element.GetValue(VariableDropTargetHelperProperty);
        }

        public static void SetVariableDropTargetHelper(DependencyObject element, DropTargetHelper value)
        {
            element.SetValue(VariableDropTargetHelperProperty, value);
        }
    }
}
