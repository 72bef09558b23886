namespace Seagull.Data.Configuration.Utility
{
    using System.Collections.Generic;
    using System.Windows;

    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.Settings;

    using Seagull.Data.Configuration.Interfaces;

    /// <summary>   An extension to DevExpress's ComboBoxStyleSettings that adds a custom item on the popup. </summary>
    public class XpfComboBoxStyleSettingsEx : ComboBoxStyleSettings
    {
        /// <summary>   The parent view model property. </summary>
        public static readonly DependencyProperty ParentViewModelProperty = DependencyProperty.Register(
            "ParentViewModel",
            typeof(object),
            typeof(XpfComboBoxStyleSettingsEx),
            new UIPropertyMetadata(null));

        /// <summary>   Gets or sets the parent view model. </summary>
        public object ParentViewModel
        {
            get
            {
                return GetValue(ParentViewModelProperty);
            }

            set
            {
                SetValue(ParentViewModelProperty, value);
            }
        }

        /// <summary>   Applies the current settings to the editor. </summary>
        /// <param name="editor">   The target editor. </param>
        public override void ApplyToEdit(BaseEdit editor)
        {
            // The custom item from GetCustomItems is shown only while ShowCustomItems is true.
            base.ApplyToEdit(editor);
            ((ComboBoxEdit)editor).ShowCustomItems = true;
        }

        /// <summary>   Gets the custom items. </summary>
        /// <param name="editor">       The editor. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the custom items in this collection. </returns>
        protected override IEnumerable<CustomItem> GetCustomItems(LookUpEditBase editor)
        {
            // Each call returns one custom item whose EditValue is the parent view model. The
            // converter and ShowPromptEditor test that value for the prompt provider interface.
            return new List<CustomItem> { new CustomItemWithEditHook { EditValue = ParentViewModel } };
        }
    }

    /// <summary>   Hooks the EditValue so the filter editor can call methods on it. </summary>
    public class CustomItemWithEditHook : CustomItem
    {
        /// <summary>   Shows the prompt editor. </summary>
        /// <param name="promptName">   The name of the prompt to show. </param>
        public void ShowPromptEditor(string promptName)
        {
            // If the view model does not implement the prompt provider, the call does nothing.
            var promptProvider = EditValue as IDxFilterControlPromptProvider;
            if (promptProvider == null)
            {
                return;
            }

            promptProvider.ShowPromptEditor(promptName);
        }
    }
}
