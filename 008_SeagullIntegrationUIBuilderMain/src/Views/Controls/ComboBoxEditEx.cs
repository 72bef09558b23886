/*
 * Extends the management combo box editor with bindable settings used by this part's views, and
 * checks paths as they are entered. Each setting is a dependency property so that it can be bound
 * or styled. Only ExistOnly and ExistOnlyFilter are read in this class: the Validate handler,
 * added in the constructor, uses them to reject a path that does not exist on disk.
 */
using System.IO;
using System.Windows;
using DevExpress.Xpf.Editors;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// The combo box editor of the management UI (backspace in autocomplete mode drops the rest of
    /// the text) with the settings this part's views give it. With <see cref="ExistOnly"/> the
    /// entered path must exist: a folder when <see cref="ExistOnlyFilter"/> is "Directories", a
    /// file when it is "Files", either otherwise.
    /// </summary>
    public class ComboBoxEditEx : Seagull.IntegrationUI.Management.Views.Controls.ComboBoxEditEx
    {
        /// <summary>
        /// Every property is registered with this class as owner, with a default of null or false,
        /// so nothing is checked until a view sets it.
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(object), typeof(ComboBoxEditEx), new PropertyMetadata(null));

        public static readonly DependencyProperty ExistOnlyProperty =
            DependencyProperty.Register("ExistOnly", typeof(bool), typeof(ComboBoxEditEx), new PropertyMetadata(false));

        public static readonly DependencyProperty ExistOnlyFilterProperty =
            DependencyProperty.Register("ExistOnlyFilter", typeof(string), typeof(ComboBoxEditEx), new PropertyMetadata(null));

        public static readonly DependencyProperty AutoCompleteTokensProperty =
            DependencyProperty.Register("AutoCompleteTokens", typeof(string), typeof(ComboBoxEditEx), new PropertyMetadata(null));

        public static readonly DependencyProperty ConvertEditCasingProperty =
            DependencyProperty.Register("ConvertEditCasing", typeof(bool), typeof(ComboBoxEditEx), new PropertyMetadata(false));

        public static readonly DependencyProperty FindModeProperty =
            DependencyProperty.Register("FindMode", typeof(string), typeof(ComboBoxEditEx), new PropertyMetadata(null));

        public static readonly DependencyProperty FindFilterProperty =
            DependencyProperty.Register("FindFilter", typeof(string), typeof(ComboBoxEditEx), new PropertyMetadata(null));

        public ComboBoxEditEx()
        {
            // The handler is attached per instance, so every editor of this type validates its own
            // value.
            Validate += ComboBoxEditEx_Validate;
        }

        /// <summary>
        /// Caption of the editor in its layout.
        /// </summary>
        public object Label
        {
            get { return GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public bool ExistOnly
        {
            get { return (bool)GetValue(ExistOnlyProperty); }
            set { SetValue(ExistOnlyProperty, value); }
        }

        public string ExistOnlyFilter
        {
            get { return (string)GetValue(ExistOnlyFilterProperty); }
            set { SetValue(ExistOnlyFilterProperty, value); }
        }

        public string AutoCompleteTokens
        {
            get { return (string)GetValue(AutoCompleteTokensProperty); }
            set { SetValue(AutoCompleteTokensProperty, value); }
        }

        public bool ConvertEditCasing
        {
            get { return (bool)GetValue(ConvertEditCasingProperty); }
            set { SetValue(ConvertEditCasingProperty, value); }
        }

        public string FindMode
        {
            get { return (string)GetValue(FindModeProperty); }
            set { SetValue(FindModeProperty, value); }
        }

        public string FindFilter
        {
            get { return (string)GetValue(FindFilterProperty); }
            set { SetValue(FindFilterProperty, value); }
        }

        /// <summary>
        /// An empty value is left to the editor's own rules (AllowNullInput).
        /// </summary>
        private void ComboBoxEditEx_Validate(object sender, ValidationEventArgs e)
        {
            var path = e.Value as string;
            // Checking is skipped when ExistOnly is off or the value is empty or not a string.
            if (!ExistOnly || string.IsNullOrEmpty(path))
            {
                return;
            }

            // The filter is compared exactly and case-sensitively, so "directories" falls through
            // to the check for either kind. For example, with "Files" and a path that names a
            // folder, the result is false. A malformed path also counts as not existing.
            bool exists = ExistOnlyFilter == "Directories" ? Directory.Exists(path)
                : ExistOnlyFilter == "Files" ? File.Exists(path)
                : Directory.Exists(path) || File.Exists(path);
            if (!exists)
            {
                // Marking the value invalid makes the editor show ErrorContent and keep the value
                // from being accepted.
                e.IsValid = false;
                e.ErrorContent = string.Format("'{0}' does not exist.", path);
            }
        }
    }
}
