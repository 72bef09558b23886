/*
 * Runs a ribbon-driven rich text editor dialog around one SRichEditControl, which nearly every
 * handler reads or changes. The host fills DatabaseFields, NamedSubStrings and Records and sets
 * Rtf before showing the form, because Load builds the merge field menus from those lists only
 * once. The editor's field view (codes, names or merged data) is the main shared state:
 * SetFieldView switches it, and UpdateMergeItems re-derives from it which merge, view and record
 * items are enabled, visible and pressed. Every close, import, export and clear first returns to
 * field names. Private fields remember choices between clicks: the record shown, the last line
 * spacing, the last border and insert commands, and the format painter's captured format.
 */
namespace Seagull.Editors.RichText
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Ribbon;
    using DevExpress.XtraRichEdit;
    using Seagull.Editors.RichText.Properties;

    /// <summary>
    /// The rich text editor dialog of a text object. The host sets the text (Rtf), the database
    /// fields and named substrings that can be merged into it, and sample records for the merged
    /// data view; Save and Exit closes with OK, and Rtf then holds the edited text with its merge
    /// fields by name («Name»).
    /// </summary>
    public partial class RichTextEditorForm
    {
        /// <summary>
        /// Must stay in ascending order, because zoom in takes the first step above the current
        /// zoom and zoom out takes the last step below it. Each step also has a fixed zoom item and
        /// a zoom menu entry with the same value.
        /// </summary>
        private static readonly float[] ZoomSteps = { 0.25f, 0.5f, 0.75f, 1f, 1.5f, 2f, 4f, 8f };

        /// <summary>
        /// Zero-based index into Records of the record the merged data view shows. ShowRecord keeps
        /// it in range; SetFieldView checks it against Records.Count before use, because the host
        /// owns the list's contents.
        /// </summary>
        private int _recordIndex;
        /// <summary>
        /// The spacing chosen last through SetLineSpacing, starting at single. The spacing menu
        /// marks this value, not the spacing of the paragraph at the caret.
        /// </summary>
        private float _lineSpacing = 1f;
        /// <summary>
        /// The border command picked last from the borders menu; the borders button repeats it. It
        /// stays null until one is picked.
        /// </summary>
        private BarItem _lastBorderItem;
        /// <summary>
        /// The insert command picked last from the insert menu, repeated by the insert button; null
        /// until one is picked.
        /// </summary>
        private BarItem _lastInsertItem;
        /// <summary>
        /// The format captured when the painter is switched on. It is applied at each later
        /// mouse-up while the painter stays on.
        /// </summary>
        private Font _painterFont;
        private Color _painterColor, _painterBackColor;
        private HorizontalAlignment _painterAlignment;
        /// <summary>
        /// True after a double click on the painter, which then stays on after applying a format
        /// instead of switching off. Every single click resets it.
        /// </summary>
        private bool _painterSticky;

        public RichTextEditorForm()
        {
            // Comes first, because every line below uses items the designer creates.
            InitializeComponent();
            // Empty lists, so the form also works with nothing to merge. The host fills them
            // before Load reads them.
            DatabaseFields = new List<string>();
            NamedSubStrings = new List<string>();
            Records = new List<Dictionary<string, string>>();
            // The size combo's two items are the same resource strings that FixedSize compares and
            // writes, so the edit value is one of them whenever FixedSize set it.
            repositoryItemImageComboBox_SizeAndScaleOptions.Items.AddRange(new object[] { Resources.GrowWithText, Resources.FixedSize });
            // The dialog starts as grow-with-text.
            FixedSize = false;
            // The three spacing items of type CommandLineSpacing are given the editor to act on
            // here.
            foreach (CommandLineSpacing item in new[] { spacingMenuItem_Single, spacingMenuItem_Sesquialteral, spacingMenuItem_Double })
            {
                item.RichEditControl = richEditControl;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer's non-visual components are disposed only on an explicit Dispose, not
            // when called from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Host API

        /// <summary>
        /// The text in RTF, with its merge fields by name.
        /// </summary>
        public string Rtf
        {
            // Set it before showing the form. Load clears the undo history, so the text set here
            // becomes the starting point that Undo cannot go behind.
            get { return richEditControl.DocumentRtf; }
            set { richEditControl.DocumentRtf = value; }
        }

        /// <summary>
        /// The database fields offered by Insert Database Field.
        /// </summary>
        public List<string> DatabaseFields { get; private set; }

        /// <summary>
        /// The named substrings (named data sources) offered by Insert Named Data Source.
        /// </summary>
        public List<string> NamedSubStrings { get; private set; }

        /// <summary>
        /// Field values by field name, one entry per record, shown by the merged data view.
        /// </summary>
        public List<Dictionary<string, string>> Records { get; private set; }

        public decimal Columns
        {
            // A null edit value counts as one column. The conversion uses the invariant culture,
            // so a stored "3" reads as 3 under any user locale.
            get { return Convert.ToDecimal(ribbonGroupDimensions_Columns.EditValue ?? 1, CultureInfo.InvariantCulture); }
            set { ribbonGroupDimensions_Columns.EditValue = value; }
        }

        /// <summary>
        /// True when the object keeps a fixed size (height, columns and column spacing apply);
        /// otherwise it grows with its text.
        /// </summary>
        public bool FixedSize
        {
            // This is plain equality with the resource string, so any other edit value, null
            // included, reads as grow-with-text.
            get { return Equals(ribbonGroupSizeandScaling_SizeandScalingOptions.EditValue, Resources.FixedSize); }
            set { ribbonGroupSizeandScaling_SizeandScalingOptions.EditValue = value ? Resources.FixedSize : Resources.GrowWithText; }
        }

        #endregion

        #region Form

        /// <summary>
        /// Fills the merge field menus, starts in the field names view at 100 %, and keeps the
        /// quick access menu in step with the toolbar.
        /// </summary>
        private void RichTextEditorForm_Load(object sender, EventArgs e)
        {
            // Each menu is filled once from the lists as they are now. Names added later get no
            // item, and a second fill would list every name twice.
            FillFieldMenu(popupMenuDatabaseFields, DatabaseFields);
            FillFieldMenu(popupMenuNumberedSubstrings, NamedSubStrings);
            // Matches the pressed buttons to the field names view the editor starts in.
            // UpdateMergeItems below re-derives them from the editor's actual view.
            ribbonGroupView_FieldNamesItem.Down = true;
            ribbonGroupView_MergedDataItem.Down = false;
            // Applies the fixed-size rule to the starting value; the size option handler applies
            // it on later changes.
            ribbonGroupDimensions_Height.Enabled = ribbonGroupDimensions_Columns.Enabled = ribbonGroupDimensions_ColumnSpacing.Enabled = FixedSize;
            // The scanner item is usable only where the image acquisition ProgID resolves to a
            // type.
            embeddedPictureMenuItem_Scanner.Enabled = ScannerDialogType() != null;
            quickAccessMenuItem_Undo.Checked = true;
            quickAccessMenuItem_Redo.Checked = true;
            // Clears the undo history so that Undo cannot step back past the text the host set
            // through Rtf.
            richEditControl.ClearUndo();
            UpdateMergeItems();
            // Called directly so the zoom caption and the View page zoom buttons show the starting
            // zoom before any zoom change happens.
            richEditControl_ZoomChanged(richEditControl, EventArgs.Empty);
        }

        /// <summary>
        /// Any close ends the field views, so that Rtf holds the fields by name.
        /// </summary>
        private void RichTextEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs for every way out: Save and Exit, Exit without Saving and the window's close
            // box all pass here.
            SetFieldView(MergeFieldView.FieldNames);
        }

        private void applicationButtonSaveAndExit_ItemPress(object sender, ItemClickEventArgs e)
        {
            // DialogResult is set before Close so the host's ShowDialog returns OK. FormClosing
            // then switches to field names.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void applicationButtonExitWithoutSaving_ItemPress(object sender, ItemClickEventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Clears the text.
        /// </summary>
        private void applicationButtonNew_ItemPress(object sender, ItemClickEventArgs e)
        {
            // Leaves any merged data view first, so the clear acts on the text with its fields
            // rather than on a preview.
            SetFieldView(MergeFieldView.FieldNames);
            richEditControl.SelectAll();
            richEditControl.SelectedText = string.Empty;
        }

        /// <summary>
        /// Replaces the text with an RTF or plain text file.
        /// </summary>
        private void CommonGroupItem_Import_ItemPress(object sender, ItemClickEventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = Resources.TextFileFilter })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Switches the view before loading, so the loaded file appears in the field
                    // names view.
                    SetFieldView(MergeFieldView.FieldNames);
                    // Example: "Notes.TXT" loads as plain text, while "label.rtf", or a file with
                    // any other extension, loads as RTF.
                    richEditControl.LoadFile(dialog.FileName, IsPlainText(dialog.FileName) ? RichTextBoxStreamType.PlainText : RichTextBoxStreamType.RichText);
                }
            }
        }

        /// <summary>
        /// Writes the text, with its fields by name, to an RTF or plain text file.
        /// </summary>
        private void CommonGroupItem_Export_ItemPress(object sender, ItemClickEventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = Resources.TextFileFilter })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    SetFieldView(MergeFieldView.FieldNames);
                    // Switching first is what makes the saved file hold field names rather than
                    // merged record values.
                    richEditControl.SaveFile(dialog.FileName, IsPlainText(dialog.FileName) ? RichTextBoxStreamType.PlainText : RichTextBoxStreamType.RichText);
                }
            }
        }

        private static bool IsPlainText(string path)
        {
            // Only the last extension counts, case-insensitively. "a.Txt" is plain text,
            // "a.txt.rtf" is RTF, and a name without an extension is RTF.
            return string.Equals(Path.GetExtension(path), ".txt", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Help goes to the host, which knows the help file.
        /// </summary>
        private void barButtonItemHelp_ItemPress(object sender, ItemClickEventArgs e)
        {
            // MousePosition is in screen coordinates. OnHelpRequested raises the form's
            // HelpRequested event for the host's handler.
            OnHelpRequested(new HelpEventArgs(MousePosition));
        }

        #endregion

        #region Quick access toolbar

        /// <summary>
        /// Each quick access menu check adds its command to the quick access toolbar or removes it,
        /// using the check state after the click.
        /// </summary>
        private void quickAccessMenuItem_Undo_ItemClick(object sender, ItemClickEventArgs e) { ShowOnToolbar(ribbonGroupEditing_undoItem, quickAccessMenuItem_Undo.Checked); }
        private void quickAccessMenuItem_Redo_ItemClick(object sender, ItemClickEventArgs e) { ShowOnToolbar(ribbonGroupEditing_redoItem, quickAccessMenuItem_Redo.Checked); }
        private void quickAccessMenuItem_Clear_ItemClick(object sender, ItemClickEventArgs e) { ShowOnToolbar(applicationButtonClear, quickAccessMenuItem_Clear.Checked); }
        private void quickAccessMenuItem_Import_ItemClick(object sender, ItemClickEventArgs e) { ShowOnToolbar(applicationButtonImport, quickAccessMenuItem_Import.Checked); }
        private void quickAccessMenuItem_Export_ItemClick(object sender, ItemClickEventArgs e) { ShowOnToolbar(applicationButtonExport, quickAccessMenuItem_Export.Checked); }
        private void quickAccessMenuItem_SaveAndExit_ItemClick(object sender, ItemClickEventArgs e) { ShowOnToolbar(applicationButtonSaveAndExit, quickAccessMenuItem_SaveAndExit.Checked); }
        private void quickAccessMenuItem_ExitWithoutSaving_ItemClick(object sender, ItemClickEventArgs e) { ShowOnToolbar(applicationButtonExitWithoutSaving, quickAccessMenuItem_ExitWithoutSaving.Checked); }

        /// <summary>
        /// Adds a command to the quick access toolbar, or takes it off.
        /// </summary>
        private void ShowOnToolbar(BarItem item, bool show)
        {
            // Looks for an existing link first, so a command is never added twice and removing an
            // absent one does nothing.
            BarItemLink link = ribbonControl.Toolbar.ItemLinks.FirstOrDefault(l => l.Item == item);
            if (show && link == null)
            {
                ribbonControl.Toolbar.ItemLinks.Add(item);
            }
            else if (!show && link != null)
            {
                ribbonControl.Toolbar.ItemLinks.Remove(link);
            }
        }

        private void quickAccessMenuItem_ShowBelowRibbon_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Flips between Below and Above; any other location becomes Below.
            ribbonControl.ToolbarLocation = ribbonControl.ToolbarLocation == RibbonQuickAccessToolbarLocation.Below ? RibbonQuickAccessToolbarLocation.Above : RibbonQuickAccessToolbarLocation.Below;
        }

        private void quickAccessMenuItem_MinimizeRibbon_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            ribbonControl.Minimized = quickAccessMenuItem_MinimizeRibbon.Checked;
        }

        /// <summary>
        /// Keeps the menu's Minimize check in step with the ribbon before the menu shows.
        /// </summary>
        private void ribbonControl_ShowCustomizationMenu(object sender, RibbonCustomizationMenuEventArgs e)
        {
            quickAccessMenuItem_MinimizeRibbon.Checked = ribbonControl.Minimized;
        }

        #endregion

        #region Editing

        private void PasteMenuItem_Paste_ItemPress(object sender, ItemClickEventArgs e)
        {
            // The item itself is a PasteItem command; this handler only gives focus back to the
            // editor.
            richEditControl.Focus();
        }

        /// <summary>
        /// Pastes the clipboard's text without its formatting.
        /// </summary>
        private void PasteMenuItem_PasteUnformatted_ItemPress(object sender, ItemClickEventArgs e)
        {
            // Nothing is pasted into a read-only editor or when the clipboard holds no text.
            // GetText takes the plain text, so any formatting is dropped.
            if (!richEditControl.ReadOnly && Clipboard.ContainsText())
            {
                richEditControl.SelectedText = Clipboard.GetText();
            }
            richEditControl.Focus();
        }

        private void barButtonItemCase_Lower_ItemPress(object sender, ItemClickEventArgs e)
        {
            ChangeCase(text => text.ToLower(CultureInfo.CurrentCulture));
        }

        private void barButtonItemCase_Upper_ItemPress(object sender, ItemClickEventArgs e)
        {
            ChangeCase(text => text.ToUpper(CultureInfo.CurrentCulture));
        }

        private void barButtonItemCase_Toggle_ItemPress(object sender, ItemClickEventArgs e)
        {
            // Each character flips on its own: "Hello 1" becomes "hELLO 1". Characters without
            // case go through ToUpper and come out unchanged.
            ChangeCase(text => new string(text.Select(c => char.IsUpper(c) ? char.ToLower(c, CultureInfo.CurrentCulture) : char.ToUpper(c, CultureInfo.CurrentCulture)).ToArray()));
        }

        /// <summary>
        /// Changes the case of the selected text and keeps it selected.
        /// </summary>
        private void ChangeCase(Func<string, string> change)
        {
            // Does nothing without a selection, so case commands never act on the word at the
            // caret.
            if (richEditControl.ReadOnly || richEditControl.SelectionLength == 0)
            {
                return;
            }
            // The start is saved before replacing, because setting SelectedText moves the caret.
            // The reselect uses the new text's length in case the change altered it.
            int start = richEditControl.SelectionStart;
            string text = change(richEditControl.SelectedText);
            richEditControl.SelectedText = text;
            richEditControl.Select(start, text.Length);
        }

        /// <summary>
        /// Lets the user pick a character and inserts it in place of the selection.
        /// </summary>
        private void ribbonGroupSpecialCharacters_InsertSymbol_ItemClick(object sender, ItemClickEventArgs e)
        {
            // A read-only editor gets no dialog at all.
            if (richEditControl.ReadOnly)
            {
                return;
            }
            // The dialog is built in code and disposed, together with its list, when the using
            // block ends.
            using (Form dialog = new Form { Text = ribbonGroupSpecialCharacters_InsertSymbol.Caption, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(420, 260), ShowInTaskbar = false })
            {
                // Shows 12-point glyphs in the editor's font family, so characters look as they
                // will in the text.
                ListBox symbols = new ListBox { Dock = DockStyle.Fill, MultiColumn = true, ColumnWidth = 28, Font = new Font(richEditControl.Font.FontFamily, 12f) };
                // Lists '!' through U+00FF but skips the control characters U+007F to U+009F and
                // the no-break space. The space and everything below '!' are never offered, and
                // the char loop ends once c reaches U+0100.
                for (char c = '!'; c <= '\u00ff'; c++)
                {
                    if (!char.IsControl(c) && c != '\u00a0')
                    {
                        symbols.Items.Add(c);
                    }
                }
                // Only a double click closes with OK. Closing the window any other way gives
                // Cancel, and nothing is inserted.
                symbols.DoubleClick += (s, a) => dialog.DialogResult = DialogResult.OK;
                dialog.Controls.Add(symbols);
                // Also requires a selected item, so OK with nothing selected inserts nothing.
                if (dialog.ShowDialog(this) == DialogResult.OK && symbols.SelectedItem != null)
                {
                    richEditControl.SelectedText = symbols.SelectedItem.ToString();
                }
            }
        }

        /// <summary>
        /// Puts a column break at the caret.
        /// </summary>
        private void ColumnsGroupItem_ColumnBreak_ItemPress(object sender, ItemClickEventArgs e)
        {
            if (!richEditControl.ReadOnly)
            {
                // An RTF fragment holding only the \column control word replaces the selection, so
                // any selected text is overwritten by the break.
                richEditControl.SelectedRtf = @"{\rtf1\ansi \column }";
            }
        }

        private void embeddedPictureMenuItem_File_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = Resources.PictureFileFilter })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The image is disposed once inserted, which also releases the file.
                    using (Image picture = Image.FromFile(dialog.FileName))
                    {
                        InsertPicture(picture);
                    }
                }
            }
        }

        /// <summary>
        /// Takes a picture from a scanner through the Windows Image Acquisition dialog.
        /// </summary>
        private void embeddedPictureMenuItem_Scanner_ItemClick(object sender, ItemClickEventArgs e)
        {
            Type type = ScannerDialogType();
            if (type == null)
            {
                return;
            }
            // The COM dialog is created and called late-bound through dynamic, so no interop
            // assembly is referenced.
            dynamic wia = Activator.CreateInstance(type);
            dynamic file = wia.ShowAcquireImage();
            // A null result means no picture was acquired, and nothing is inserted.
            if (file == null)
            {
                return;
            }
            // The acquired file's bytes are decoded by Image.FromStream, which accepts any format
            // GDI+ can read.
            byte[] data = (byte[])file.FileData.BinaryData;
            using (Image picture = Image.FromStream(new MemoryStream(data)))
            {
                InsertPicture(picture);
            }
        }

        /// <summary>
        /// The Windows Image Acquisition dialog, or null where there is none (no COM on Mono).
        /// </summary>
        private static Type ScannerDialogType()
        {
            try
            {
                // GetTypeFromProgID returns null when the ProgID is not registered. Both Load and
                // the scanner click treat null as no scanner.
                return Type.GetTypeFromProgID("WIA.CommonDialog");
            }
            catch (NotImplementedException)
            {
                return null;
            }
        }

        /// <summary>
        /// Pastes a picture in place of the selection, through the clipboard.
        /// </summary>
        private void InsertPicture(Image picture)
        {
            if (richEditControl.ReadOnly)
            {
                return;
            }
            // The picture goes through the clipboard, so afterwards the clipboard holds the
            // picture instead of whatever the user had copied.
            Clipboard.SetImage(picture);
            richEditControl.Paste(DataFormats.GetFormat(DataFormats.Bitmap));
        }

        #endregion

        #region Format painter

        /// <summary>
        /// A click picks up the selection's format for the next selection; a double click keeps
        /// the painter on until it is clicked again or Escape is pressed.
        /// </summary>
        private void ribbonGroupClipboard_FormatPainter_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Every click clears sticky mode, so a single click after a double click turns the
            // painter off.
            _painterSticky = false;
            // Checked is read after the click has toggled it. On means capture the format now; off
            // means the painter was just switched off.
            if (ribbonGroupClipboard_FormatPainter.Checked)
            {
                // When the selection has no single font (SelectionFont is null), the editor's font
                // is captured instead.
                _painterFont = richEditControl.SelectionFont ?? richEditControl.Font;
                _painterColor = richEditControl.SelectionColor;
                _painterBackColor = richEditControl.SelectionBackColor;
                _painterAlignment = richEditControl.SelectionAlignment;
            }
        }

        private void ribbonGroupClipboard_FormatPainter_ItemDoubleClick(object sender, ItemClickEventArgs e)
        {
            if (!ribbonGroupClipboard_FormatPainter.Checked)
            {
                // Switches the painter on through a normal click, so the format is captured as
                // usual, before marking it sticky.
                ribbonGroupClipboard_FormatPainter.PerformClick();
            }
            _painterSticky = true;
        }

        /// <summary>
        /// With the painter on, the format picked up goes to the text just selected.
        /// </summary>
        private void richEditControl_MouseUp(object sender, MouseEventArgs e)
        {
            // Applies only when the painter is on, the mouse-up ends a non-empty selection and the
            // text is editable. A plain click that only places the caret leaves the painter on.
            if (!ribbonGroupClipboard_FormatPainter.Checked || richEditControl.SelectionLength == 0 || richEditControl.ReadOnly)
            {
                return;
            }
            richEditControl.SelectionFont = _painterFont;
            richEditControl.SelectionColor = _painterColor;
            richEditControl.SelectionBackColor = _painterBackColor;
            richEditControl.SelectionAlignment = _painterAlignment;
            // A non-sticky painter switches itself off after one use.
            if (!_painterSticky)
            {
                ribbonGroupClipboard_FormatPainter.Checked = false;
            }
        }

        private void richEditControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape && ribbonGroupClipboard_FormatPainter.Checked)
            {
                ribbonGroupClipboard_FormatPainter.Checked = false;
                // Marked handled so the editor does not act on this Escape too. Without the
                // painter on, Escape reaches the editor as usual.
                e.Handled = true;
            }
        }

        #endregion

        #region Paragraph spacing

        /// <summary>
        /// These values must match those in the spacing popup's dictionary, or the chosen item is
        /// not marked.
        /// </summary>
        private void barItemSpacing_Single_ItemPress(object sender, ItemClickEventArgs e) { SetLineSpacing(1f); }
        private void barItemSpacing_115_ItemPress(object sender, ItemClickEventArgs e) { SetLineSpacing(1.15f); }
        private void barItemSpacing_Sesquialteral_ItemPress(object sender, ItemClickEventArgs e) { SetLineSpacing(1.5f); }
        private void barItemSpacing_Double_ItemPress(object sender, ItemClickEventArgs e) { SetLineSpacing(2f); }
        private void barItemSpacing_250_ItemPress(object sender, ItemClickEventArgs e) { SetLineSpacing(2.5f); }
        private void barItemSpacing_300_ItemPress(object sender, ItemClickEventArgs e) { SetLineSpacing(3f); }

        /// <summary>
        /// Gives the selected paragraphs a line spacing (a multiple of single spacing), written as
        /// RTF paragraph spacing.
        /// </summary>
        private void SetLineSpacing(float lines)
        {
            if (richEditControl.ReadOnly)
            {
                return;
            }
            // Recorded before the RTF is changed, so the spacing menu marks this choice.
            _lineSpacing = lines;
            // With \slmult1, \slN gives spacing of N/240 of single spacing: 1.5 writes
            // \sl360\slmult1 and 2 writes \sl480\slmult1. The int cast drops any fraction.
            string spacing = @"\sl" + ((int)(240 * lines)).ToString(CultureInfo.InvariantCulture) + @"\slmult1 ";
            string rtf = richEditControl.SelectedRtf;
            // The control words go after every \pard in the selection's RTF, so each paragraph the
            // selection covers gets the spacing. The rewritten fragment then replaces the
            // selection.
            richEditControl.SelectedRtf = rtf.Replace(@"\pard", @"\pard" + spacing);
        }

        /// <summary>
        /// Marks the spacing last set.
        /// </summary>
        private void ParagraghGroupItem_Spacing_Popup(object sender, EventArgs e)
        {
            MarkChoice(new Dictionary<BarItem, float> { { spacingMenuItem_Single, 1f }, { spacingMenuItem_115, 1.15f }, { spacingMenuItem_Sesquialteral, 1.5f }, { spacingMenuItem_Double, 2f }, { spacingMenuItem_250, 2.5f }, { spacingMenuItem_300, 3f } }, _lineSpacing);
        }

        private static void MarkChoice(Dictionary<BarItem, float> choices, float current)
        {
            foreach (KeyValuePair<BarItem, float> choice in choices)
            {
                // A tolerance of 0.001 absorbs float rounding. A value between choices, such as a
                // zoom of 1.2, marks no item, and every non-matching item's glyph is cleared.
                choice.Key.Glyph = Math.Abs(choice.Value - current) < 0.001f ? Resources.MenuRadioChecked : null;
            }
        }

        #endregion

        #region Zoom

        /// <summary>
        /// Each fixed zoom matches one ZoomSteps value and one zoom menu entry, so MarkChoice finds
        /// it when the menu opens.
        /// </summary>
        private void barItemZoom_25_ItemPress(object sender, ItemClickEventArgs e) { richEditControl.ZoomFactor = 0.25f; }
        private void barItemZoom_50_ItemPress(object sender, ItemClickEventArgs e) { richEditControl.ZoomFactor = 0.5f; }
        private void barItemZoom_75_ItemPress(object sender, ItemClickEventArgs e) { richEditControl.ZoomFactor = 0.75f; }
        private void barItemZoom_100_ItemPress(object sender, ItemClickEventArgs e) { richEditControl.ZoomFactor = 1f; }
        private void barItemZoom_150_ItemPress(object sender, ItemClickEventArgs e) { richEditControl.ZoomFactor = 1.5f; }
        private void barItemZoom_200_ItemPress(object sender, ItemClickEventArgs e) { richEditControl.ZoomFactor = 2f; }
        private void barItemZoom_400_ItemPress(object sender, ItemClickEventArgs e) { richEditControl.ZoomFactor = 4f; }
        private void barItemZoom_800_ItemPress(object sender, ItemClickEventArgs e) { richEditControl.ZoomFactor = 8f; }
        private void ribbonGroupView_Zoom100_ItemClick(object sender, ItemClickEventArgs e) { richEditControl.ZoomFactor = 1f; }
        private void ribbonGroupView_Zoom200_ItemClick(object sender, ItemClickEventArgs e) { richEditControl.ZoomFactor = 2f; }
        private void ribbonGroupView_Zoom400_ItemClick(object sender, ItemClickEventArgs e) { richEditControl.ZoomFactor = 4f; }

        /// <summary>
        /// Zooms in to the next step of the zoom menu.
        /// </summary>
        private void barItemZoom_In_ItemPress(object sender, ItemClickEventArgs e)
        {
            float zoom = richEditControl.ZoomFactor;
            // Example: at 1.0 the first step above 1.001 is 1.5, and at 1.2 it is also 1.5. At 8
            // no step is higher, FirstOrDefault yields 0 and the zoom stays at 8. The 0.001 margin
            // keeps a zoom a hair below a step from landing on that same step.
            richEditControl.ZoomFactor = ZoomSteps.FirstOrDefault(step => step > zoom + 0.001f) > 0 ? ZoomSteps.First(step => step > zoom + 0.001f) : zoom;
        }

        private void barItemZoom_Out_ItemPress(object sender, ItemClickEventArgs e)
        {
            float zoom = richEditControl.ZoomFactor;
            // Mirrors zoom in. At 1.0 the last step below 0.999 is 0.75. At 0.25 no step is lower,
            // LastOrDefault yields 0 and the zoom stays.
            richEditControl.ZoomFactor = ZoomSteps.LastOrDefault(step => step < zoom - 0.001f) > 0 ? ZoomSteps.Last(step => step < zoom - 0.001f) : zoom;
        }

        /// <summary>
        /// Marks the current zoom in the zoom menu.
        /// </summary>
        private void popupMenuZoom_BeforePopup(object sender, CancelEventArgs e)
        {
            MarkChoice(new Dictionary<BarItem, float> { { zoomMenuItem_25, 0.25f }, { zoomMenuItem_50, 0.5f }, { zoomMenuItem_75, 0.75f }, { zoomMenuItem_100, 1f }, { zoomMenuItem_150, 1.5f }, { zoomMenuItem_200, 2f }, { zoomMenuItem_400, 4f }, { zoomMenuItem_800, 8f } }, richEditControl.ZoomFactor);
        }

        /// <summary>
        /// Shows the zoom in the status bar and on the View page.
        /// </summary>
        private void richEditControl_ZoomChanged(object sender, EventArgs e)
        {
            float zoom = richEditControl.ZoomFactor;
            // Rounded to whole percent: 1.5 shows "150 %" and 0.333 shows "33 %".
            ribbonButtonItem_Zoom.Caption = ((int)Math.Round(zoom * 100)).ToString(CultureInfo.CurrentCulture) + " %";
            // Pressed only within 0.001 of an exact zoom, so at 1.5 none of the three is pressed.
            ribbonGroupView_Zoom100.Down = Math.Abs(zoom - 1f) < 0.001f;
            ribbonGroupView_Zoom200.Down = Math.Abs(zoom - 2f) < 0.001f;
            ribbonGroupView_Zoom400.Down = Math.Abs(zoom - 4f) < 0.001f;
        }

        #endregion

        #region Tables

        /// <summary>
        /// Each border command records itself when clicked, so the borders button can repeat it.
        /// </summary>
        private void toggleTableCellsAllBordersItem1_ItemClick(object sender, ItemClickEventArgs e) { _lastBorderItem = e.Item; }
        private void toggleTableCellsBottomBorderItem1_ItemClick(object sender, ItemClickEventArgs e) { _lastBorderItem = e.Item; }
        private void toggleTableCellsInsideBorderItem1_ItemClick(object sender, ItemClickEventArgs e) { _lastBorderItem = e.Item; }
        private void toggleTableCellsInsideHorizontalBorderItem1_ItemClick(object sender, ItemClickEventArgs e) { _lastBorderItem = e.Item; }
        private void toggleTableCellsInsideVerticalBorderItem1_ItemClick(object sender, ItemClickEventArgs e) { _lastBorderItem = e.Item; }
        private void toggleTableCellsLeftBorderItem1_ItemClick(object sender, ItemClickEventArgs e) { _lastBorderItem = e.Item; }
        private void toggleTableCellsOutsideBorderItem1_ItemClick(object sender, ItemClickEventArgs e) { _lastBorderItem = e.Item; }
        private void toggleTableCellsRightBorderItem1_ItemClick(object sender, ItemClickEventArgs e) { _lastBorderItem = e.Item; }
        private void toggleTableCellsTopBorderItem1_ItemClick(object sender, ItemClickEventArgs e) { _lastBorderItem = e.Item; }
        private void resetTableCellsAllBordersItem1_ItemClick(object sender, ItemClickEventArgs e) { _lastBorderItem = e.Item; }

        /// <summary>
        /// Repeats the border command chosen last from the borders menu.
        /// </summary>
        private void borderStylesButton1_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Null until a border command has been clicked; until then the button does nothing.
            if (_lastBorderItem != null)
            {
                _lastBorderItem.PerformClick();
            }
        }

        /// <summary>
        /// Insert commands record themselves the same way for the insert button.
        /// </summary>
        private void insertTableRowAboveItem1_ItemClick(object sender, ItemClickEventArgs e) { _lastInsertItem = e.Item; }
        private void insertTableRowBelowItem1_ItemClick(object sender, ItemClickEventArgs e) { _lastInsertItem = e.Item; }
        private void insertTableColumnToLeftItem1_ItemClick(object sender, ItemClickEventArgs e) { _lastInsertItem = e.Item; }
        private void insertTableColumnToRightItem1_ItemClick(object sender, ItemClickEventArgs e) { _lastInsertItem = e.Item; }
        private void showInsertTableCellsFormItem1_ItemClick(object sender, ItemClickEventArgs e) { _lastInsertItem = e.Item; }

        /// <summary>
        /// Repeats the insert command chosen last from the insert menu.
        /// </summary>
        private void insertMenuButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Null until an insert command has been clicked; until then the button does nothing.
            if (_lastInsertItem != null)
            {
                _lastInsertItem.PerformClick();
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// Height, columns and column spacing apply only to an object of fixed size.
        /// </summary>
        private void ribbonGroupSizeandScaling_SizeandScalingOptions_EditValueChanged(object sender, EventArgs e)
        {
            // Runs whenever the size option changes, including through the FixedSize setter.
            ribbonGroupDimensions_Height.Enabled = ribbonGroupDimensions_Columns.Enabled = ribbonGroupDimensions_ColumnSpacing.Enabled = FixedSize;
        }

        #endregion

        #region Merge fields

        private void FillFieldMenu(PopupMenu menu, IEnumerable<string> names)
        {
            foreach (string name in names)
            {
                // The name is kept in Tag as well as in Caption. The click handler reads Tag, so
                // it inserts the name even if the caption is changed.
                BarButtonItem item = new BarButtonItem { Caption = name, Tag = name };
                item.ItemClick += (sender, e) =>
                {
                    // Inserts the named field at the caret, then takes focus back from the menu to
                    // the editor.
                    richEditControl.InsertMergeField((string)e.Item.Tag);
                    richEditControl.Focus();
                };
                menu.ItemLinks.Add(item);
            }
        }

        private void ribbonGroupView_FieldCodesItem_ItemClick(object sender, ItemClickEventArgs e) { SetFieldView(MergeFieldView.FieldCodes); }
        private void ribbonGroupView_FieldNamesItem_ItemClick(object sender, ItemClickEventArgs e) { SetFieldView(MergeFieldView.FieldNames); }
        private void ribbonGroupView_MergedDataItem_ItemClick(object sender, ItemClickEventArgs e) { SetFieldView(MergeFieldView.MergedData); }

        private void SetFieldView(MergeFieldView view)
        {
            if (view == MergeFieldView.MergedData)
            {
                // The record is chosen before the view changes. With no records, or an index past
                // the end, the view gets null.
                richEditControl.MergeRecord = _recordIndex < Records.Count ? Records[_recordIndex] : null;
            }
            richEditControl.FieldView = view;
            // Refreshes after every switch, so pressed buttons and record controls follow the new
            // view.
            UpdateMergeItems();
        }

        private void ribbonButtonItem_First_ItemClick(object sender, ItemClickEventArgs e) { ShowRecord(0); }
        /// <summary>
        /// The browse buttons pass raw indexes; ShowRecord clamps them into range.
        /// </summary>
        private void ribbonButtonItem_Previous_ItemClick(object sender, ItemClickEventArgs e) { ShowRecord(_recordIndex - 1); }
        private void ribbonButtonItem_Next_ItemClick(object sender, ItemClickEventArgs e) { ShowRecord(_recordIndex + 1); }
        private void ribbonButtonItem_Last_ItemClick(object sender, ItemClickEventArgs e) { ShowRecord(Records.Count - 1); }

        /// <summary>
        /// Shows the merged data of another record.
        /// </summary>
        private void ShowRecord(int index)
        {
            // With an empty list, nothing changes.
            if (Records.Count == 0)
            {
                return;
            }
            // Clamped to the list. With 3 records, Previous at index 0 asks for -1 and stays on 0,
            // and Next at index 2 asks for 3 and stays on 2.
            _recordIndex = Math.Max(0, Math.Min(index, Records.Count - 1));
            richEditControl.MergeRecord = Records[_recordIndex];
            UpdateMergeItems();
        }

        /// <summary>
        /// Fields are inserted only outside the merged data view; the views are offered when the
        /// text has fields or there are fields to insert; records are browsed in the merged data view.
        /// </summary>
        private void UpdateMergeItems()
        {
            MergeFieldView view = richEditControl.FieldView;
            bool merged = view == MergeFieldView.MergedData;
            // Field insertion is disabled in the merged data view and when there are no names to
            // offer.
            ribbonGroupMergedFields_insertDatabaseField.Enabled = !merged && DatabaseFields.Count > 0;
            ribbonGroupMergedFields_insertNamedSubString.Enabled = !merged && NamedSubStrings.Count > 0;
            // The view buttons are needed when there are fields to insert or the text already
            // holds some (HasFields), for example text brought in through Rtf or Import.
            bool views = DatabaseFields.Count > 0 || NamedSubStrings.Count > 0 || richEditControl.HasFields;
            ribbonGroupView_FieldCodesItem.Enabled = ribbonGroupView_FieldNamesItem.Enabled = ribbonGroupView_MergedDataItem.Enabled = views;
            // The field codes button is hidden as well as disabled when there is nothing to view.
            ribbonGroupView_FieldCodesItem.Visibility = views ? BarItemVisibility.Always : BarItemVisibility.Never;
            ribbonGroupView_FieldCodesItem.Down = view == MergeFieldView.FieldCodes;
            ribbonGroupView_FieldNamesItem.Down = view == MergeFieldView.FieldNames;
            ribbonGroupView_MergedDataItem.Down = merged;
            // Record browsing shows only in the merged data view, and only when there is at least
            // one record.
            BarItemVisibility records = merged && Records.Count > 0 ? BarItemVisibility.Always : BarItemVisibility.Never;
            foreach (BarItem item in new BarItem[] { ribbonTextItem_Record, ribbonButtonItem_First, ribbonButtonItem_Previous, ribbonEditItem_Record, ribbonButtonItem_Next, ribbonButtonItem_Last })
            {
                item.Visibility = records;
            }
            // Shown one-based, so index 0 reads "1".
            ribbonEditItem_Record.EditValue = (_recordIndex + 1).ToString(CultureInfo.CurrentCulture);
            ribbonButtonItem_First.Enabled = ribbonButtonItem_Previous.Enabled = _recordIndex > 0;
            // With one record both pairs are disabled. With no records, Count - 1 is -1, so Next
            // and Last are disabled too.
            ribbonButtonItem_Next.Enabled = ribbonButtonItem_Last.Enabled = _recordIndex < Records.Count - 1;
        }

        private void ribbonControl_SelectedPageChanged(object sender, EventArgs e)
        {
            // Re-syncs the merge items whenever another ribbon page is selected.
            UpdateMergeItems();
        }

        private void richEditControl_ContentChanged(object sender, EventArgs e)
        {
            // Skipped while the editor is switching views, so content changes made by the switch
            // itself trigger no refresh; SetFieldView refreshes once on its own.
            if (!richEditControl.ChangingView)
            {
                UpdateMergeItems();
            }
        }

        private void richEditControl_SelectionChanged(object sender, EventArgs e)
        {
            if (!richEditControl.ChangingView)
            {
                // Only the database field button is updated here, and from ReadOnly rather than
                // from the view.
                ribbonGroupMergedFields_insertDatabaseField.Enabled = !richEditControl.ReadOnly && DatabaseFields.Count > 0;
            }
        }

        /// <summary>
        /// The merged data view is read-only, so it has no context menu.
        /// </summary>
        private void richEditControl_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (richEditControl.FieldView == MergeFieldView.MergedData)
            {
                // Setting Menu to null stops any menu from showing.
                e.Menu = null;
            }
        }

        /// <summary>
        /// Highlights the fields in the field highlight colour.
        /// </summary>
        private void richEditControl_CustomDrawActiveView(object sender, RichEditViewCustomDrawEventArgs e)
        {
            // An alpha of 96 out of 255 keeps the highlight translucent over the text. The brush
            // is disposed after each paint.
            using (Brush brush = new SolidBrush(Color.FromArgb(96, richEditControl.Options.Fields.HighlightColor)))
            {
                foreach (CharacterRange field in richEditControl.FieldRanges())
                {
                    Point start = richEditControl.GetPositionFromCharIndex(field.First);
                    // Position of the field's last character.
                    Point end = richEditControl.GetPositionFromCharIndex(field.First + field.Length - 1);
                    Font font = richEditControl.Font;
                    int height = (int)(font.GetHeight(e.Graphics) * richEditControl.ZoomFactor);
                    // The width runs from the first to the last character plus half a line height,
                    // so the last glyph is covered, and it is never below 4 pixels. Example: start
                    // X 10, end X 50 and height 20 give a width of 50. The height uses the
                    // editor's font scaled by zoom, not the field's own font.
                    e.Graphics.FillRectangle(brush, start.X, start.Y, Math.Max(4, end.X - start.X + height / 2), height);
                }
            }
        }

        #endregion

        #region Designer fields

        /// <summary>
        /// Owns the designer's non-visual components; disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private DevExpress.XtraBars.Ribbon.ApplicationMenu applicationMenu;
        private DevExpress.XtraBars.BarButtonItem applicationButtonClear;
        private DevExpress.XtraBars.BarButtonItem applicationButtonImport;
        private DevExpress.XtraBars.BarButtonItem applicationButtonExport;
        private DevExpress.XtraBars.BarButtonItem applicationButtonSaveAndExit;
        private DevExpress.XtraBars.BarButtonItem applicationButtonExitWithoutSaving;
        private DevExpress.XtraBars.DefaultBarAndDockingController defaultBarAndDockingController1;
        private DevExpress.XtraRichEdit.UI.ChangeFontNameItem ribbonGroupFont_changeFontNameItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemFontEdit repositoryItemFontEdit1;
        private DevExpress.XtraRichEdit.UI.ChangeFontSizeItem ribbonGroupFont_changeFontSizeItem;
        private DevExpress.XtraRichEdit.Design.RepositoryItemRichEditFontSizeEdit repositoryItemRichEditFontSizeEdit1;
        /// <summary>
        /// The editor that nearly every handler acts on. It supplies the field views, merge record,
        /// field ranges and merge field insertion used above.
        /// </summary>
        private Seagull.Editors.RichText.SRichEditControl richEditControl;
        private DevExpress.XtraRichEdit.UI.ChangeFontColorItem ribbonGroupFont_changeFontColorItem;
        private DevExpress.XtraRichEdit.UI.ChangeFontBackColorItem ribbonGroupFont_changeFontBackColorItem;
        private DevExpress.XtraRichEdit.UI.ToggleFontBoldItem ribbonGroupFont_toggleFontBoldItem;
        private DevExpress.XtraRichEdit.UI.ToggleFontItalicItem ribbonGroupFont_toggleFontItalicItem;
        private DevExpress.XtraRichEdit.UI.ToggleFontUnderlineItem ribbonGroupFont_toggleFontUnderlineItem;
        private DevExpress.XtraRichEdit.UI.ToggleFontDoubleUnderlineItem ribbonGroupFont_toggleFontDoubleUnderlineItem;
        private DevExpress.XtraRichEdit.UI.ToggleFontStrikeoutItem ribbonGroupFont_toggleFontStrikeoutItem;
        private DevExpress.XtraRichEdit.UI.ToggleFontDoubleStrikeoutItem ribbonGroupFont_toggleFontDoubleStrikeoutItem;
        private DevExpress.XtraRichEdit.UI.ToggleFontSuperscriptItem ribbonGroupFont_toggleFontSuperscriptItem;
        private DevExpress.XtraRichEdit.UI.ToggleFontSubscriptItem ribbonGroupFont_toggleFontSubscriptItem;
        private DevExpress.XtraRichEdit.UI.FontSizeIncreaseItem ribbonGroupFont_fontSizeIncreaseItem;
        private DevExpress.XtraRichEdit.UI.FontSizeDecreaseItem ribbonGroupFont_fontSizeDecreaseItem;
        private DevExpress.XtraRichEdit.UI.ClearFormattingItem ribbonGroupFont_clearFormattingItem;
        private DevExpress.XtraRichEdit.UI.ShowFontFormItem showFontFormItem1;
        private DevExpress.XtraBars.BarButtonGroup ribbonGroupFont_FontStyleBar;
        private DevExpress.XtraBars.BarButtonGroup ribbonGroupFont_FontColorBar;
        private DevExpress.XtraBars.BarButtonGroup ribbonGroupFont_FontSizingBar;
        private DevExpress.XtraRichEdit.UI.CutItem ribbonGroupClipboard_cutItem;
        private DevExpress.XtraRichEdit.UI.CopyItem ribbonGroupClipboard_copyItem;
        private DevExpress.XtraRichEdit.UI.PasteItem ribbonGroupClipboard_pasteItem;
        private DevExpress.XtraBars.PopupMenu popupMenuPaste;
        private DevExpress.XtraRichEdit.UI.PasteItem pasteMenuItem_Paste;
        private DevExpress.XtraBars.BarButtonItem pasteMenuItem_PasteUnformatted;
        private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentLeftItem ribbonGroupParagraph_toggleParagraphAlignmentLeftItem;
        private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentCenterItem ribbonGroupParagraph_toggleParagraphAlignmentCenterItem;
        private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentRightItem ribbonGroupParagraph_toggleParagraphAlignmentRightItem;
        private DevExpress.XtraRichEdit.UI.ToggleParagraphAlignmentJustifyItem ribbonGroupParagraph_toggleParagraphAlignmentJustifyItem;
        private DevExpress.XtraRichEdit.UI.ToggleNumberingListItem ribbonGroupParagraph_toggleNumberingListItem;
        private DevExpress.XtraRichEdit.UI.ToggleBulletedListItem ribbonGroupParagraph_toggleBulletedListItem;
        private DevExpress.XtraRichEdit.UI.ToggleMultiLevelListItem ribbonGroupParagraph_toggleMultiLevelListItem;
        private DevExpress.XtraRichEdit.UI.DecreaseIndentItem ribbonGroupParagraph_decreaseIndentItem;
        private DevExpress.XtraRichEdit.UI.IncreaseIndentItem ribbonGroupParagraph_increaseIndentItem;
        private DevExpress.XtraRichEdit.UI.ToggleShowWhitespaceItem ribbonGroupParagraph_toggleShowWhitespaceItem;
        private DevExpress.XtraRichEdit.UI.ShowParagraphFormItem showParagraphFormItem1;
        private DevExpress.XtraBars.BarButtonGroup ribbonGroupParagraph_BulletsBar;
        private DevExpress.XtraBars.BarButtonGroup ribbonGroupParagraph_IndentsBar;
        private DevExpress.XtraBars.BarButtonGroup ribbonGroupParagraph_AlignmentBar;
        private DevExpress.XtraRichEdit.UI.FindItem ribbonGroupEditing_findItem;
        private DevExpress.XtraRichEdit.UI.ReplaceItem ribbonGroupEditing_replaceItem;
        private DevExpress.XtraRichEdit.UI.FileNewItem ribbonGroupEditing_fileClearItem;
        private DevExpress.XtraRichEdit.UI.UndoItem ribbonGroupEditing_undoItem;
        private DevExpress.XtraRichEdit.UI.RedoItem ribbonGroupEditing_redoItem;
        private DevExpress.XtraBars.BarSubItem ribbonGroupEditing_changeCaseBar;
        private DevExpress.XtraBars.BarButtonItem caseMenuItem_Lower;
        private DevExpress.XtraBars.BarButtonItem caseMenuItem_Upper;
        private DevExpress.XtraBars.BarButtonItem caseMenuItem_Toggle;
        private DevExpress.XtraBars.BarButtonItem zoomMenuItem_50;
        /// <summary>
        /// Read through the Columns property, where a null value counts as one column. Enabled only
        /// for a fixed-size object.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem ribbonGroupDimensions_Columns;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraBars.BarEditItem ribbonGroupDimensions_Width;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_Width;
        private DevExpress.XtraBars.BarEditItem ribbonGroupDimensions_Height;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_Height;
        private DevExpress.XtraBars.BarEditItem ribbonGroupDimensions_ColumnSpacing;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_ColumnSpacing;
        private DevExpress.XtraBars.BarButtonItem ribbonGroupFile_Import;
        private DevExpress.XtraBars.BarButtonItem ribbonGroupFile_Export;
        private DevExpress.XtraBars.BarButtonItem ribbonGroupSpecialCharacters_InsertSymbol;
        private DevExpress.XtraBars.BarButtonItem zoomMenuItem_75;
        private DevExpress.XtraBars.BarButtonItem zoomMenuItem_100;
        private DevExpress.XtraBars.BarButtonItem zoomMenuItem_150;
        private DevExpress.XtraBars.BarButtonItem zoomMenuItem_200;
        private DevExpress.XtraBars.BarButtonItem zoomMenuItem_25;
        private DevExpress.XtraBars.BarButtonItem zoomMenuItem_400;
        private DevExpress.XtraBars.BarButtonItem zoomMenuItem_800;
        private DevExpress.XtraBars.BarButtonItem zoomMenuItem_In;
        private DevExpress.XtraBars.BarButtonItem zoomMenuItem_Out;
        private DevExpress.XtraBars.BarButtonGroup ribbonGroupParagraph_ParagraphBar;
        private DevExpress.XtraBars.BarButtonGroup ribbonGroupFont_ClearBar;
        private DevExpress.XtraBars.BarSubItem ribbonGroupParagraph_Spacing;
        /// <summary>
        /// Given richEditControl in the constructor, as are the other two CommandLineSpacing items.
        /// </summary>
        private Seagull.Editors.RichText.CommandLineSpacing spacingMenuItem_Single;
        private DevExpress.XtraBars.BarButtonItem spacingMenuItem_115;
        private Seagull.Editors.RichText.CommandLineSpacing spacingMenuItem_Sesquialteral;
        private Seagull.Editors.RichText.CommandLineSpacing spacingMenuItem_Double;
        private DevExpress.XtraBars.BarButtonItem spacingMenuItem_250;
        private DevExpress.XtraBars.BarButtonItem spacingMenuItem_300;
        private DevExpress.XtraBars.BarButtonGroup ribbonGroupParagraph_SpacingBar;
        private DevExpress.XtraRichEdit.UI.ChangeParagraphBackColorItem changeParagraphBackColorItem;
        /// <summary>
        /// Its Checked state is the format painter's on/off state, which the painter handlers read
        /// and reset.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem ribbonGroupClipboard_FormatPainter;
        private DevExpress.XtraBars.BarButtonItem ribbonGroupSpecialCharacters_ColumnBreak;
        private DevExpress.XtraBars.BarButtonItem ribbonGroupPictures_EmbeddedPicture;
        private DevExpress.XtraBars.PopupMenu popupMenuEmbeddedPictures;
        private DevExpress.XtraBars.BarButtonItem embeddedPictureMenuItem_File;
        private DevExpress.XtraBars.BarButtonItem embeddedPictureMenuItem_Scanner;
        private DevExpress.XtraBars.BarButtonItem ribbonGroupMergedFields_insertNamedSubString;
        /// <summary>
        /// Filled at Load with NamedSubStrings.
        /// </summary>
        private DevExpress.XtraBars.PopupMenu popupMenuNumberedSubstrings;
        /// <summary>
        /// This label and the browse and record items below are visible only in the merged data
        /// view with records.
        /// </summary>
        private DevExpress.XtraBars.BarStaticItem ribbonTextItem_Record;
        private DevExpress.XtraBars.BarButtonItem ribbonButtonItem_First;
        private DevExpress.XtraBars.BarButtonItem ribbonButtonItem_Previous;
        /// <summary>
        /// Shows the current record one-based; UpdateMergeItems writes it.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem ribbonEditItem_Record;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraBars.BarButtonItem ribbonButtonItem_Next;
        private DevExpress.XtraBars.BarButtonItem ribbonButtonItem_Last;
        /// <summary>
        /// Its caption is the zoom percentage written by richEditControl_ZoomChanged.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem ribbonButtonItem_Zoom;
        private DevExpress.XtraBars.PopupMenu popupMenuZoom;
        private DevExpress.XtraBars.BarButtonItem ribbonGroupView_FieldCodesItem;
        private DevExpress.XtraBars.BarButtonItem ribbonGroupView_FieldNamesItem;
        private DevExpress.XtraBars.BarButtonItem ribbonGroupView_MergedDataItem;
        private DevExpress.XtraBars.BarButtonItem ribbonGroupMergedFields_insertDatabaseField;
        /// <summary>
        /// Filled at Load with DatabaseFields.
        /// </summary>
        private DevExpress.XtraBars.PopupMenu popupMenuDatabaseFields;
        /// <summary>
        /// Each quick access check adds or removes its command on the quick access toolbar. Undo
        /// and Redo are checked at Load.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem quickAccessMenuItem_Undo;
        private DevExpress.XtraBars.BarCheckItem quickAccessMenuItem_Redo;
        private DevExpress.XtraBars.BarCheckItem quickAccessMenuItem_Clear;
        private DevExpress.XtraBars.BarCheckItem quickAccessMenuItem_Import;
        private DevExpress.XtraBars.BarCheckItem quickAccessMenuItem_SaveAndExit;
        private DevExpress.XtraBars.BarCheckItem quickAccessMenuItem_Export;
        private DevExpress.XtraBars.BarCheckItem quickAccessMenuItem_ExitWithoutSaving;
        private DevExpress.XtraBars.BarButtonItem quickAccessMenuItem_ShowBelowRibbon;
        private DevExpress.XtraBars.BarCheckItem quickAccessMenuItem_MinimizeRibbon;
        /// <summary>
        /// Pressed by richEditControl_ZoomChanged only at 100, 200 and 400 %.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem ribbonGroupView_Zoom100;
        private DevExpress.XtraBars.BarButtonItem ribbonGroupView_Zoom200;
        private DevExpress.XtraBars.BarButtonItem ribbonGroupView_Zoom400;
        /// <summary>
        /// Its edit value is one of the two size resource strings, which FixedSize reads and
        /// writes.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem ribbonGroupSizeandScaling_SizeandScalingOptions;
        /// <summary>
        /// Its two items are added in the constructor.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox_SizeAndScaleOptions;
        private DevExpress.XtraBars.BarStaticItem barStaticPlaceholder;
        private DevExpress.XtraRichEdit.UI.InsertTableItem ribbonGroupTables_Table;
        private DevExpress.XtraRichEdit.UI.ChangeTableCellsShadingItem changeTableCellsShadingItem1;
        private DevExpress.XtraRichEdit.UI.ChangeTableBordersItem changeTableBordersItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsBottomBorderItem toggleTableCellsBottomBorderItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsTopBorderItem toggleTableCellsTopBorderItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsLeftBorderItem toggleTableCellsLeftBorderItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsRightBorderItem toggleTableCellsRightBorderItem1;
        private DevExpress.XtraRichEdit.UI.ResetTableCellsAllBordersItem resetTableCellsAllBordersItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsAllBordersItem toggleTableCellsAllBordersItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsOutsideBorderItem toggleTableCellsOutsideBorderItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsInsideBorderItem toggleTableCellsInsideBorderItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsInsideHorizontalBorderItem toggleTableCellsInsideHorizontalBorderItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsInsideVerticalBorderItem toggleTableCellsInsideVerticalBorderItem1;
        private DevExpress.XtraRichEdit.UI.ToggleShowTableGridLinesItem toggleShowTableGridLinesItem1;
        private DevExpress.XtraRichEdit.UI.ChangeTableBorderLineStyleItem changeTableBorderLineStyleItem1;
        private DevExpress.XtraRichEdit.Forms.Design.RepositoryItemBorderLineStyle repositoryItemBorderLineStyle1;
        private DevExpress.XtraRichEdit.UI.ChangeTableBorderLineWeightItem changeTableBorderLineWeightItem1;
        private DevExpress.XtraRichEdit.Forms.Design.RepositoryItemBorderLineWeight repositoryItemBorderLineWeight1;
        private DevExpress.XtraRichEdit.UI.ChangeTableBorderColorItem changeTableBorderColorItem1;
        private DevExpress.XtraRichEdit.UI.SelectTableElementsItem selectTableElementsItem1;
        private DevExpress.XtraRichEdit.UI.SelectTableCellItem selectTableMenu_SelectCell;
        private DevExpress.XtraRichEdit.UI.SelectTableColumnItem selectTableMenu_SelectColumn;
        private DevExpress.XtraRichEdit.UI.SelectTableRowItem selectTableMenu_SelectRow;
        private DevExpress.XtraRichEdit.UI.SelectTableItem selectTableMenu_SelectTable;
        private DevExpress.XtraRichEdit.UI.DeleteTableElementsItem deleteTableElementsItem1;
        private DevExpress.XtraRichEdit.UI.ShowDeleteTableCellsFormItem deleteTableMenu_DeleteCells;
        private DevExpress.XtraRichEdit.UI.DeleteTableColumnsItem deleteTableMenu_DeleteColumns;
        private DevExpress.XtraRichEdit.UI.DeleteTableRowsItem deleteTableMenu_DeleteRows;
        private DevExpress.XtraRichEdit.UI.DeleteTableItem deleteTableMenu_DeleteTable;
        private DevExpress.XtraRichEdit.UI.InsertTableRowAboveItem insertTableElementMenuItem_InsertRowsAbove;
        private DevExpress.XtraRichEdit.UI.InsertTableRowBelowItem insertTableElementMenuItem_InsertRowsBelow;
        private DevExpress.XtraRichEdit.UI.InsertTableColumnToLeftItem insertTableElementMenuItem_InsertColumnToLeft;
        private DevExpress.XtraRichEdit.UI.InsertTableColumnToRightItem insertTableElementMenuItem_InsertColumnsToRight;
        private DevExpress.XtraRichEdit.UI.ShowInsertTableCellsFormItem InsertTableElementMenuItem_InsertCells;
        private DevExpress.XtraRichEdit.UI.MergeTableCellsItem mergeTableCellsItem1;
        private DevExpress.XtraRichEdit.UI.ShowSplitTableCellsForm showSplitTableCellsForm1;
        private DevExpress.XtraRichEdit.UI.SplitTableItem splitTableItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsTopLeftAlignmentItem toggleTableCellsTopLeftAlignmentItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsTopCenterAlignmentItem toggleTableCellsTopCenterAlignmentItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsTopRightAlignmentItem toggleTableCellsTopRightAlignmentItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsMiddleLeftAlignmentItem toggleTableCellsMiddleLeftAlignmentItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsMiddleCenterAlignmentItem toggleTableCellsMiddleCenterAlignmentItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsMiddleRightAlignmentItem toggleTableCellsMiddleRightAlignmentItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsBottomLeftAlignmentItem toggleTableCellsBottomLeftAlignmentItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsBottomCenterAlignmentItem toggleTableCellsBottomCenterAlignmentItem1;
        private DevExpress.XtraRichEdit.UI.ToggleTableCellsBottomRightAlignmentItem toggleTableCellsBottomRightAlignmentItem1;
        private DevExpress.XtraBars.BarSubItem insertTableElements1;
        /// <summary>
        /// Repeats _lastBorderItem when clicked.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem borderStylesButton1;
        private DevExpress.XtraBars.PopupMenu popupMenu_BorderStyle;
        /// <summary>
        /// Repeats _lastInsertItem when clicked.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem insertMenuButton;
        private DevExpress.XtraBars.PopupMenu insertPopupMenu;
        private DevExpress.XtraRichEdit.UI.ShowTablePropertiesFormItem showTablePropertiesFormItem1;
        /// <summary>
        /// Raises HelpRequested for the host at the mouse position.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem barButtonItemHelp;
        private DevExpress.XtraRichEdit.UI.InsertTableItem insertTableItem;
        private DevExpress.XtraRichEdit.UI.HomeRibbonPage ribbonPageHome;
        private DevExpress.XtraRichEdit.UI.ClipboardRibbonPageGroup ribbonGroup_Home_Clipboard;
        private DevExpress.XtraRichEdit.UI.FontRibbonPageGroup ribbonGroup_Home_Font;
        private DevExpress.XtraRichEdit.UI.ParagraphRibbonPageGroup ribbonGroup_Home_Paragraph;
        private DevExpress.XtraRichEdit.UI.EditingRibbonPageGroup ribbonGroup_Home_Editing;
        private DevExpress.XtraRichEdit.UI.InsertRibbonPage ribbonPageInsert;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonGroup_Insert_Breaks;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonGroup_Insert_Tables;
        private DevExpress.XtraRichEdit.UI.IllustrationsRibbonPageGroup ribbonGroup_Insert_Pictures;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonGroup_Insert_MergeFields;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonGroup_Insert_Symbols;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageMergeFields;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonGroup_MergeFields_Insert;
        private DevExpress.XtraRichEdit.UI.MailMergeRibbonPageGroup ribbonGroup_MergeFields_View;
        private DevExpress.XtraRichEdit.UI.TableLayoutRibbonPage tableLayoutRibbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup tableInsertPageGroup1;
        private DevExpress.XtraRichEdit.UI.TableTableRibbonPageGroup tableTableRibbonPageGroup1;
        private DevExpress.XtraRichEdit.UI.TableMergeRibbonPageGroup tableMergeRibbonPageGroup1;
        private DevExpress.XtraRichEdit.UI.TableRowsAndColumnsRibbonPageGroup tableRowsAndColumnsRibbonPageGroup1;
        private DevExpress.XtraRichEdit.UI.TableAlignmentRibbonPageGroup tableAlignmentRibbonPageGroup1;
        private DevExpress.XtraRichEdit.UI.TableStylesRibbonPageGroup tableStylesRibbonPageGroup1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup tableBorderGroup1;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageLayout;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonGroup_Layout_SizeandScaling;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonGroup_Layout_Columns;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageView;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonGroup_View_View;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemZoomTrackBar repositoryItemZoomTrackBar1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit5;
        private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup repositoryItemRadioGroup1;
        private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup repositoryItemRadioGroup2;
        private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup repositoryItemRadioGroup3;
        private DevExpress.XtraEditors.Repository.RepositoryItemRangeTrackBar repositoryItemRangeTrackBar1;
        private DevExpress.XtraEditors.Repository.RepositoryItemZoomTrackBar repositoryItemZoomTrackBar2;
        private DevExpress.XtraEditors.Repository.RepositoryItemTrackBar repositoryItemTrackBar1;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar1;
        private DevExpress.XtraBars.PopupControlContainer tablePopupControlContainer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraRichEdit.UI.RichEditBarController richEditBarController1;
        private DevExpress.XtraRichEdit.UI.ChangeSectionPageMarginsItem changeSectionPageMarginsItem1;
        private DevExpress.XtraBars.PopupMenu popupMenuQuickAccessBar;

        #endregion
    }
}
