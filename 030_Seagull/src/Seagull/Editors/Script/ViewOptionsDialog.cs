/*
 * Edits a ViewOptions through a modal form. DataIn copies a ViewOptions into the controls and
 * keeps a reference to it. DataOut writes the control values back into that same instance and
 * returns it. The theme and font-style dropdowns hold localized resource strings, and both
 * directions map values by comparing the selected text with those same strings. The OK and Cancel
 * handlers only set DialogResult and close the form; neither data method calls SaveAllValues.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Seagull.Editors.Script.Resources;

using BarTender.Diagnostics;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using BarTender.Support;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// Dialog for displaying the view options settings.
    /// </summary>
    public partial class ViewOptionsDialog : XtraForm
    {
        #region Fields

        /// <summary>
        /// The instance given to DataIn; DataOut changes it in place, so the caller's object sees
        /// the edits.
        /// </summary>
        private ViewOptions _viewOptions;

        #endregion

        #region Constructor

        /// <summary>
        /// Items are added after InitializeComponent, because the dropdowns are created there. The
        /// style list holds the four combinations that DataIn and DataOut match on.
        /// </summary>
        public ViewOptionsDialog()
        {
            InitializeComponent();

            // add themes in display order
            _colorThemeDropdown.Properties.Items.Add(Resources.Resources.Light);
            _colorThemeDropdown.Properties.Items.Add(Resources.Resources.Dark);
            _colorThemeDropdown.Properties.Items.Add(Resources.Resources.Monochrome);

            // set dropdown items
            _fontStyleDropdown.Properties.Items.Add(Resources.Resources.Regular);
            _fontStyleDropdown.Properties.Items.Add(Resources.Resources.Bold);
            _fontStyleDropdown.Properties.Items.Add(Resources.Resources.Italic);
            _fontStyleDropdown.Properties.Items.Add(Resources.Resources.BoldItalic);

            // set the focus to the OK button which will give it the default state
            _okButton.Select();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Displays user-defined settings.
        /// </summary>
        /// <param name="options">User-defined settings.</param>
        public void DataIn(ViewOptions options)
        {
            if (options == null) throw new ArgumentNullException("options");

            // A reference is kept rather than a copy.
            _viewOptions = options;

            // get tab settings
            if (_viewOptions.UseSpacesAsTabs)
            {
                _insertSpacesRadioButton.Checked = true;
            }
            else
            {
                _keepTabsRadioButton.Checked = true;
            }

            _tabSizeSpinEdit.Value = _viewOptions.TabSize;
            _showGuidesCheckbox.Checked = _viewOptions.ShowGuides;

            // set the font controls
            if (_viewOptions.Font != null)
            {
                _fontTypefaceDropdown.Text = _viewOptions.Font.Name;

                // get the font size in points and select it
                string fontSize = ((int)_viewOptions.Font.SizeInPoints).ToString();
                _fontSizeDropdown.SelectedItem = fontSize;
                _fontSizeDropdown.Text = fontSize;

                // get the style
                if (_viewOptions.Font.Bold && _viewOptions.Font.Italic)
                {
                    _fontStyleDropdown.SelectedItem = Resources.Resources.BoldItalic;
                }
                else if (_viewOptions.Font.Bold)
                {
                    _fontStyleDropdown.SelectedItem = Resources.Resources.Bold;
                }
                else if (_viewOptions.Font.Italic)
                {
                    _fontStyleDropdown.SelectedItem = Resources.Resources.Italic;
                }
                else
                {
                    _fontStyleDropdown.SelectedItem = Resources.Resources.Regular;
                }
            }
            else
            {
                // With no font, the same defaults ReadAllValues uses are shown: Courier New, 10,
                // Regular.
                _fontTypefaceDropdown.Text = "Courier New";
                _fontSizeDropdown.SelectedItem = "10";
                _fontStyleDropdown.SelectedItem = Resources.Resources.Regular;
            }

            // get the theme
            switch (_viewOptions.Theme)
            {
                // The disabled theme variants reach default and are shown as Light.
                case Themes.Dark:
                    _colorThemeDropdown.SelectedItem = Resources.Resources.Dark;
                    break;
                case Themes.Monochrome:
                    _colorThemeDropdown.SelectedItem = Resources.Resources.Monochrome;
                    break;
                case Themes.Light:
                default:
                    _colorThemeDropdown.SelectedItem = Resources.Resources.Light;
                    break;
            }
        }

        /// <summary>
        /// Returns user-specified settings.
        /// </summary>
        /// <returns>User-specified settings.</returns>
        public ViewOptions DataOut()
        {
            // When DataIn was never called, a new ViewOptions is created, whose constructor reads
            // the stored settings; the lines below then overwrite them.
            if (_viewOptions == null)
            {
                _viewOptions = new ViewOptions();
            }

            _viewOptions.TabSize = (int)_tabSizeSpinEdit.Value;
            _viewOptions.UseSpacesAsTabs = _insertSpacesRadioButton.Checked;
            _viewOptions.ShowGuides = _showGuidesCheckbox.Checked;

            // create the font object
            string fontName = "Courier New";
            // These defaults stay when the matching control is empty or has no selection.
            int fontSize = 10;
            FontStyle fontStyle = FontStyle.Regular;

            if (!string.IsNullOrEmpty(_fontTypefaceDropdown.Text))
            {
                fontName = _fontTypefaceDropdown.Text;
            }

            // sanitize size
            if (_fontSizeDropdown.SelectedItem != null)
            {
                // A failed parse sets fontSize to 0, which the clamp below raises to 1. Values are
                // clamped to 1–1000, so "2000" becomes 1000. With no selected item, the size stays
                // 10.
                int.TryParse(_fontSizeDropdown.SelectedItem.ToString(), out fontSize);

                if (fontSize < 1)
                {
                    fontSize = 1;
                }

                if (fontSize > 1000)
                {
                    fontSize = 1000;
                }
            }

            if (_fontStyleDropdown.SelectedItem != null)
            {
                // An unmatched text, including Regular, leaves fontStyle as Regular.
                var fontStyleText = _fontStyleDropdown.SelectedItem.ToString();
                if (fontStyleText == Resources.Resources.BoldItalic)
                {
                    fontStyle = fontStyle | FontStyle.Bold;
                    fontStyle = fontStyle | FontStyle.Italic;
                }
                else if (fontStyleText == Resources.Resources.Bold)
                {
                    fontStyle = FontStyle.Bold;
                }
                else if (fontStyleText == Resources.Resources.Italic)
                {
                    fontStyle = FontStyle.Italic;
                }
            }

            _viewOptions.Font = new Font(fontName, fontSize, fontStyle);

            // get the theme
            if (Convert.ToString(_colorThemeDropdown.SelectedItem) == Resources.Resources.Dark)
            {
                _viewOptions.Theme = Themes.Dark;
            }
            else if (Convert.ToString(_colorThemeDropdown.SelectedItem) == Resources.Resources.Monochrome)
            {
                _viewOptions.Theme = Themes.Monochrome;
            }
            else
            {
                _viewOptions.Theme = Themes.Light;
            }

            // The same instance passed to DataIn, or the newly created one.
            return _viewOptions;
        }

        /// <summary>
        /// Handles the Cancel button's Click event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // The designer also gives this button DialogResult.Cancel and makes it the form's
            // CancelButton.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Handles the OK button's Click event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OKButton_Click(object sender, EventArgs e)
        {
            // The OK button has no DialogResult set in the designer, so this line is what reports
            // OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Handles the FontSizeDropdown's KeyPress event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void FontSizeDropdown_Properties_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Marking the key as handled keeps it out of the box. Char.IsNumber also accepts
            // Unicode numerals other than 0–9.
            if (!Char.IsNumber(e.KeyChar) && e.KeyChar != '\b') // only accept numbers and the backspace character
                e.Handled = true;
        }

        #endregion
    }
}
