// Stand-in for DevExpress WinForms: the rich editor's ribbon pages, groups and command items, and
// the controller that ties the items to the editor. Commands the WinForms rich text box cannot
// carry out (tables, numbered lists, page layout) stay disabled.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Commands.Ribbon;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraRichEdit.UI
{
	/// <summary>An item that acts on the editor its controller assigns.</summary>
	internal interface IRichEditItem
	{
		void Attach(RichEditControl control);
		void UpdateState();
	}

	/// <summary>A button running a command on the editor; Checked reports a toggle's state.</summary>
	public class RichEditCommandItem : BarButtonItem, IRichEditItem
	{
		private readonly Action<RichEditControl> _execute;
		private readonly Func<RichEditControl, bool> _checked, _canExecute;

		internal RichEditCommandItem(string caption, Action<RichEditControl> execute, Func<RichEditControl, bool> isChecked = null, Func<RichEditControl, bool> canExecute = null)
		{
			Caption = caption;
			_execute = execute;
			_checked = isChecked;
			_canExecute = canExecute;
			Enabled = false;
		}

		/// <summary>The editor the item acts on.</summary>
		public RichEditControl Control { get; private set; }

		void IRichEditItem.Attach(RichEditControl control) { Control = control; UpdateState(); }

		public void UpdateState()
		{
			Enabled = Control != null && _execute != null && (_canExecute == null || _canExecute(Control));
			if (_checked != null && Control != null) Down = _checked(Control);
		}

		protected internal override void OnClick(BarItemLink link)
		{
			if (Control == null || _execute == null || !Enabled) return;
			_execute(Control);
			base.OnClick(link);
			UpdateState();
		}

		internal static bool CanEdit(RichEditControl c) { return !c.ReadOnly; }

		internal static void ToggleAlign(RichEditControl c, HorizontalAlignment a) { c.SelectionAlignment = a; }

		internal static void PickColor(RichEditControl c, bool back)
		{
			using (var d = new ColorDialog { Color = back ? c.SelectionBackColor : c.SelectionColor })
				if (d.ShowDialog(c.FindForm()) == DialogResult.OK) { if (back) c.SelectionBackColor = d.Color; else c.SelectionColor = d.Color; }
		}

		/// <summary>Asks for a search text (and a replacement) and finds or replaces the next match after the caret.</summary>
		internal static void FindText(RichEditControl c, bool replace)
		{
			// This dialog finds or replaces one match at a time and has no case or whole-word
			// options. It searches from the caret, or from just past a selection that already
			// equals the text, and wraps to the start. The DevExpress Find and Replace form also
			// offers Replace All and those options.
			using (var f = new Form { Text = replace ? "Replace" : "Find", FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(320, replace ? 100 : 70) })
			{
				var find = new TextBox { Left = 10, Top = 10, Width = 300, Text = c.SelectedText };
				var with = new TextBox { Left = 10, Top = 40, Width = 300, Visible = replace };
				var ok = new Button { Text = replace ? "Replace" : "Find Next", DialogResult = DialogResult.OK, Left = 150, Top = replace ? 70 : 40, Width = 80 };
				var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 235, Top = ok.Top, Width = 75 };
				f.Controls.AddRange(new Control[] { find, with, ok, cancel });
				f.AcceptButton = ok;
				f.CancelButton = cancel;
				if (f.ShowDialog(c.FindForm()) != DialogResult.OK || find.Text.Length == 0) return;
				int start = c.SelectionLength > 0 && string.Equals(c.SelectedText, find.Text, StringComparison.CurrentCultureIgnoreCase) && !replace ? c.SelectionStart + c.SelectionLength : c.SelectionStart;
				int at = start < c.TextLength ? c.Find(find.Text, start, RichTextBoxFinds.None) : -1;
				if (at < 0) at = c.Find(find.Text, 0, RichTextBoxFinds.None);
				if (at < 0) { MessageBox.Show(c.FindForm(), "The search text was not found.", f.Text); return; }
				if (replace) c.SelectedText = with.Text;
			}
		}

		internal static void ShowFontDialog(RichEditControl c)
		{
			// Uses the WinForms FontDialog, which has no superscript, subscript or double
			// underline, while the DevExpress Font form includes these effects.
			using (var d = new FontDialog { Font = c.SelectionFont ?? c.Font, ShowColor = true, Color = c.SelectionColor })
				if (d.ShowDialog(c.FindForm()) == DialogResult.OK) { c.SelectionFont = d.Font; c.SelectionColor = d.Color; }
		}
	}

	public class CutItem : RichEditCommandItem { public CutItem() : base("Cut", c => c.Cut(), null, c => CanEdit(c) && c.SelectionLength > 0) { } }
	public class CopyItem : RichEditCommandItem { public CopyItem() : base("Copy", c => c.Copy(), null, c => c.SelectionLength > 0) { } }
	public class PasteItem : RichEditCommandItem { public PasteItem() : base("Paste", c => c.Paste(), null, CanEdit) { } }
	public class UndoItem : RichEditCommandItem { public UndoItem() : base("Undo", c => c.Undo(), null, c => c.CanUndo) { } }
	public class RedoItem : RichEditCommandItem { public RedoItem() : base("Redo", c => c.Redo(), null, c => c.CanRedo) { } }
	public class FileNewItem : RichEditCommandItem { public FileNewItem() : base("New", c => c.Clear(), null, c => c.Options.Behavior.CreateNew != DocumentCapability.Disabled) { } }
	public class FindItem : RichEditCommandItem { public FindItem() : base("Find", c => FindText(c, false)) { } }
	public class ReplaceItem : RichEditCommandItem { public ReplaceItem() : base("Replace", c => FindText(c, true), null, CanEdit) { } }
	public class ToggleFontBoldItem : RichEditCommandItem { public ToggleFontBoldItem() : base("Bold", c => c.ToggleStyle(FontStyle.Bold), c => c.HasStyle(FontStyle.Bold), CanEdit) { } }
	public class ToggleFontItalicItem : RichEditCommandItem { public ToggleFontItalicItem() : base("Italic", c => c.ToggleStyle(FontStyle.Italic), c => c.HasStyle(FontStyle.Italic), CanEdit) { } }
	public class ToggleFontUnderlineItem : RichEditCommandItem { public ToggleFontUnderlineItem() : base("Underline", c => c.ToggleStyle(FontStyle.Underline), c => c.HasStyle(FontStyle.Underline), CanEdit) { } }
	public class ToggleFontStrikeoutItem : RichEditCommandItem { public ToggleFontStrikeoutItem() : base("Strikethrough", c => c.ToggleStyle(FontStyle.Strikeout), c => c.HasStyle(FontStyle.Strikeout), CanEdit) { } }
	/// <summary>
	/// Some null-command items here are not tables, lists or page layout: double underline and
	/// strikethrough, Justify, Paragraph..., Shading and Show/Hide ¶. They are never enabled,
	/// because UpdateState needs a command before it enables an item, although DevExpress carries
	/// these commands out.
	/// </summary>
	public class ToggleFontDoubleUnderlineItem : RichEditCommandItem { public ToggleFontDoubleUnderlineItem() : base("Double Underline", null) { } }
	public class ToggleFontDoubleStrikeoutItem : RichEditCommandItem { public ToggleFontDoubleStrikeoutItem() : base("Double Strikethrough", null) { } }
	/// <summary>
	/// Superscript and subscript only shift the baseline up or down by 4 and leave the font size as
	/// it is, while DevExpress superscript and subscript also draw the text smaller.
	/// </summary>
	public class ToggleFontSuperscriptItem : RichEditCommandItem { public ToggleFontSuperscriptItem() : base("Superscript", c => c.SelectionCharOffset = c.SelectionCharOffset > 0 ? 0 : 4, c => c.SelectionCharOffset > 0, CanEdit) { } }
	public class ToggleFontSubscriptItem : RichEditCommandItem { public ToggleFontSubscriptItem() : base("Subscript", c => c.SelectionCharOffset = c.SelectionCharOffset < 0 ? 0 : -4, c => c.SelectionCharOffset < 0, CanEdit) { } }
	public class FontSizeIncreaseItem : RichEditCommandItem { public FontSizeIncreaseItem() : base("Grow Font", c => c.StepFontSize(true), null, CanEdit) { } }
	public class FontSizeDecreaseItem : RichEditCommandItem { public FontSizeDecreaseItem() : base("Shrink Font", c => c.StepFontSize(false), null, CanEdit) { } }
	public class ClearFormattingItem : RichEditCommandItem { public ClearFormattingItem() : base("Clear Formatting", c => c.ClearFormatting(), null, CanEdit) { } }
	public class ShowFontFormItem : RichEditCommandItem { public ShowFontFormItem() : base("Font...", ShowFontDialog, null, CanEdit) { } }
	public class ChangeFontColorItem : RichEditCommandItem { public ChangeFontColorItem() : base("Font Color", c => PickColor(c, false), null, CanEdit) { } }
	public class ChangeFontBackColorItem : RichEditCommandItem { public ChangeFontBackColorItem() : base("Text Highlight Color", c => PickColor(c, true), null, CanEdit) { } }
	public class ToggleParagraphAlignmentLeftItem : RichEditCommandItem { public ToggleParagraphAlignmentLeftItem() : base("Align Text Left", c => ToggleAlign(c, HorizontalAlignment.Left), c => c.SelectionAlignment == HorizontalAlignment.Left, CanEdit) { } }
	public class ToggleParagraphAlignmentCenterItem : RichEditCommandItem { public ToggleParagraphAlignmentCenterItem() : base("Center", c => ToggleAlign(c, HorizontalAlignment.Center), c => c.SelectionAlignment == HorizontalAlignment.Center, CanEdit) { } }
	public class ToggleParagraphAlignmentRightItem : RichEditCommandItem { public ToggleParagraphAlignmentRightItem() : base("Align Text Right", c => ToggleAlign(c, HorizontalAlignment.Right), c => c.SelectionAlignment == HorizontalAlignment.Right, CanEdit) { } }
	public class ToggleParagraphAlignmentJustifyItem : RichEditCommandItem { public ToggleParagraphAlignmentJustifyItem() : base("Justify", null) { } }
	public class ToggleBulletedListItem : RichEditCommandItem { public ToggleBulletedListItem() : base("Bullets", c => c.SelectionBullet = !c.SelectionBullet, c => c.SelectionBullet, CanEdit) { } }
	public class ToggleNumberingListItem : RichEditCommandItem { public ToggleNumberingListItem() : base("Numbering", null) { } }
	public class ToggleMultiLevelListItem : RichEditCommandItem { public ToggleMultiLevelListItem() : base("Multilevel List", null) { } }
	public class IncreaseIndentItem : RichEditCommandItem { public IncreaseIndentItem() : base("Increase Indent", c => c.SelectionIndent += 36, null, CanEdit) { } }
	public class DecreaseIndentItem : RichEditCommandItem { public DecreaseIndentItem() : base("Decrease Indent", c => c.SelectionIndent = Math.Max(0, c.SelectionIndent - 36), null, CanEdit) { } }
	public class ShowParagraphFormItem : RichEditCommandItem { public ShowParagraphFormItem() : base("Paragraph...", null) { } }
	public class ChangeParagraphBackColorItem : RichEditCommandItem { public ChangeParagraphBackColorItem() : base("Shading", null) { } }
	public class ToggleShowWhitespaceItem : RichEditCommandItem { public ToggleShowWhitespaceItem() : base("Show/Hide \u00b6", null) { } }
	public class ChangeSectionPageMarginsItem : RichEditCommandItem { public ChangeSectionPageMarginsItem() : base("Margins", null) { } }
	public class InsertTableItem : RichEditCommandItem { public InsertTableItem() : base("Table", null) { } }
	public class ToggleShowTableGridLinesItem : RichEditCommandItem { public ToggleShowTableGridLinesItem() : base("View Gridlines", null) { } }
	public class ShowTablePropertiesFormItem : RichEditCommandItem { public ShowTablePropertiesFormItem() : base("Properties", null) { } }
	public class SelectTableCellItem : RichEditCommandItem { public SelectTableCellItem() : base("Select Cell", null) { } }
	public class SelectTableColumnItem : RichEditCommandItem { public SelectTableColumnItem() : base("Select Column", null) { } }
	public class SelectTableRowItem : RichEditCommandItem { public SelectTableRowItem() : base("Select Row", null) { } }
	public class SelectTableItem : RichEditCommandItem { public SelectTableItem() : base("Select Table", null) { } }
	public class ShowDeleteTableCellsFormItem : RichEditCommandItem { public ShowDeleteTableCellsFormItem() : base("Delete Cells...", null) { } }
	public class DeleteTableColumnsItem : RichEditCommandItem { public DeleteTableColumnsItem() : base("Delete Columns", null) { } }
	public class DeleteTableRowsItem : RichEditCommandItem { public DeleteTableRowsItem() : base("Delete Rows", null) { } }
	public class DeleteTableItem : RichEditCommandItem { public DeleteTableItem() : base("Delete Table", null) { } }
	public class InsertTableRowAboveItem : RichEditCommandItem { public InsertTableRowAboveItem() : base("Insert Above", null) { } }
	public class InsertTableRowBelowItem : RichEditCommandItem { public InsertTableRowBelowItem() : base("Insert Below", null) { } }
	public class InsertTableColumnToLeftItem : RichEditCommandItem { public InsertTableColumnToLeftItem() : base("Insert Left", null) { } }
	public class InsertTableColumnToRightItem : RichEditCommandItem { public InsertTableColumnToRightItem() : base("Insert Right", null) { } }
	public class ShowInsertTableCellsFormItem : RichEditCommandItem { public ShowInsertTableCellsFormItem() : base("Insert Cells...", null) { } }
	public class MergeTableCellsItem : RichEditCommandItem { public MergeTableCellsItem() : base("Merge Cells", null) { } }
	public class ShowSplitTableCellsForm : RichEditCommandItem { public ShowSplitTableCellsForm() : base("Split Cells", null) { } }
	public class SplitTableItem : RichEditCommandItem { public SplitTableItem() : base("Split Table", null) { } }
	public class ToggleTableCellsTopLeftAlignmentItem : RichEditCommandItem { public ToggleTableCellsTopLeftAlignmentItem() : base("Align Top Left", null) { } }
	public class ToggleTableCellsTopCenterAlignmentItem : RichEditCommandItem { public ToggleTableCellsTopCenterAlignmentItem() : base("Align Top Center", null) { } }
	public class ToggleTableCellsTopRightAlignmentItem : RichEditCommandItem { public ToggleTableCellsTopRightAlignmentItem() : base("Align Top Right", null) { } }
	public class ToggleTableCellsMiddleLeftAlignmentItem : RichEditCommandItem { public ToggleTableCellsMiddleLeftAlignmentItem() : base("Align Center Left", null) { } }
	public class ToggleTableCellsMiddleCenterAlignmentItem : RichEditCommandItem { public ToggleTableCellsMiddleCenterAlignmentItem() : base("Align Center", null) { } }
	public class ToggleTableCellsMiddleRightAlignmentItem : RichEditCommandItem { public ToggleTableCellsMiddleRightAlignmentItem() : base("Align Center Right", null) { } }
	public class ToggleTableCellsBottomLeftAlignmentItem : RichEditCommandItem { public ToggleTableCellsBottomLeftAlignmentItem() : base("Align Bottom Left", null) { } }
	public class ToggleTableCellsBottomCenterAlignmentItem : RichEditCommandItem { public ToggleTableCellsBottomCenterAlignmentItem() : base("Align Bottom Center", null) { } }
	public class ToggleTableCellsBottomRightAlignmentItem : RichEditCommandItem { public ToggleTableCellsBottomRightAlignmentItem() : base("Align Bottom Right", null) { } }
	public class ToggleTableCellsAllBordersItem : RichEditCommandItem { public ToggleTableCellsAllBordersItem() : base("All Borders", null) { } }
	public class ToggleTableCellsTopBorderItem : RichEditCommandItem { public ToggleTableCellsTopBorderItem() : base("Top Border", null) { } }
	public class ToggleTableCellsBottomBorderItem : RichEditCommandItem { public ToggleTableCellsBottomBorderItem() : base("Bottom Border", null) { } }
	public class ToggleTableCellsLeftBorderItem : RichEditCommandItem { public ToggleTableCellsLeftBorderItem() : base("Left Border", null) { } }
	public class ToggleTableCellsRightBorderItem : RichEditCommandItem { public ToggleTableCellsRightBorderItem() : base("Right Border", null) { } }
	public class ToggleTableCellsOutsideBorderItem : RichEditCommandItem { public ToggleTableCellsOutsideBorderItem() : base("Outside Borders", null) { } }
	public class ToggleTableCellsInsideBorderItem : RichEditCommandItem { public ToggleTableCellsInsideBorderItem() : base("Inside Borders", null) { } }
	public class ToggleTableCellsInsideHorizontalBorderItem : RichEditCommandItem { public ToggleTableCellsInsideHorizontalBorderItem() : base("Inside Horizontal Border", null) { } }
	public class ToggleTableCellsInsideVerticalBorderItem : RichEditCommandItem { public ToggleTableCellsInsideVerticalBorderItem() : base("Inside Vertical Border", null) { } }
	public class ResetTableCellsAllBordersItem : RichEditCommandItem { public ResetTableCellsAllBordersItem() : base("No Border", null) { } }
	public class ChangeTableCellsShadingItem : RichEditCommandItem { public ChangeTableCellsShadingItem() : base("Shading", null) { } }
	public class ChangeTableBorderColorItem : RichEditCommandItem { public ChangeTableBorderColorItem() : base("Pen Color", null) { } }

	/// <summary>A submenu of table commands; tables are not supported, so it stays disabled.</summary>
	public class RichEditTableSubItem : BarSubItem, IRichEditItem
	{
		internal RichEditTableSubItem(string caption) { Caption = caption; Enabled = false; }
		void IRichEditItem.Attach(RichEditControl control) { }
		void IRichEditItem.UpdateState() { }
	}

	public class ChangeTableBordersItem : RichEditTableSubItem { public ChangeTableBordersItem() : base("Borders") { } }
	public class DeleteTableElementsItem : RichEditTableSubItem { public DeleteTableElementsItem() : base("Delete") { } }
	public class SelectTableElementsItem : RichEditTableSubItem { public SelectTableElementsItem() : base("Select") { } }

	/// <summary>A bar editor whose value is applied to the selection and follows it.</summary>
	public class RichEditEditItem : BarEditItem, IRichEditItem
	{
		private readonly Func<RichEditControl, object> _read;
		private readonly Action<RichEditControl, object> _apply;
		private bool _updating;

		internal RichEditEditItem(string caption, Func<RichEditControl, object> read, Action<RichEditControl, object> apply)
		{
			Caption = caption;
			_read = read;
			_apply = apply;
			Enabled = false;
			EditValueChanged += (s, e) => { if (!_updating && Control != null && _apply != null) { _apply(Control, EditValue); Control.Focus(); } };
		}

		public RichEditControl Control { get; private set; }

		void IRichEditItem.Attach(RichEditControl control) { Control = control; UpdateState(); }

		public void UpdateState()
		{
			Enabled = Control != null && _apply != null && !Control.ReadOnly;
			if (Control == null || _read == null) return;
			_updating = true;
			try { EditValue = _read(Control); }
			finally { _updating = false; }
		}
	}

	public class ChangeFontNameItem : RichEditEditItem
	{
		public ChangeFontNameItem() : base("Font", c => (c.SelectionFont ?? c.Font).Name, (c, v) => c.SetFontName(v as string)) { }
	}

	public class ChangeFontSizeItem : RichEditEditItem
	{
		public ChangeFontSizeItem() : base("Font Size", c => (c.SelectionFont ?? c.Font).Size.ToString(CultureInfo.CurrentCulture), (c, v) =>
		{
			float size;
			if (float.TryParse(Convert.ToString(v, CultureInfo.CurrentCulture), NumberStyles.Float, CultureInfo.CurrentCulture, out size)) c.SetFontSize(size);
		}) { }
	}

	public class ChangeTableBorderLineStyleItem : RichEditEditItem { public ChangeTableBorderLineStyleItem() : base("Line Style", null, null) { } }
	public class ChangeTableBorderLineWeightItem : RichEditEditItem { public ChangeTableBorderLineWeightItem() : base("Line Weight", null, null) { } }

	public class BarItemCollection : Collection<BarItem> { }

	/// <summary>Ties bar items to a rich editor and keeps their state in line with its selection.</summary>
	public class RichEditBarController : Component, ISupportInitialize
	{
		private RichEditControl _control;

		public RichEditBarController() { BarItems = new BarItemCollection(); }

		public BarItemCollection BarItems { get; private set; }

		public RichEditControl Control
		{
			get { return _control; }
			set
			{
				if (_control != null) { _control.SelectionChanged -= Control_Changed; _control.TextChanged -= Control_Changed; }
				_control = value;
				if (_control != null) { _control.SelectionChanged += Control_Changed; _control.TextChanged += Control_Changed; }
				foreach (BarItem item in BarItems) (item as IRichEditItem)?.Attach(_control);
			}
		}

		private void Control_Changed(object sender, EventArgs e)
		{
			foreach (BarItem item in BarItems) (item as IRichEditItem)?.UpdateState();
		}

		public void BeginInit() { }
		public void EndInit() { Control = _control; }
	}

	#region Ribbon pages and groups

	public class HomeRibbonPage : RibbonPage { public HomeRibbonPage() { Text = "Home"; } }
	public class InsertRibbonPage : RibbonPage { public InsertRibbonPage() { Text = "Insert"; } }
	public class TableLayoutRibbonPage : RibbonPage { public TableLayoutRibbonPage() { Text = "Layout"; } }

	public class RichEditRibbonPageGroup : RibbonPageGroup
	{
		internal RichEditRibbonPageGroup(string text) { Text = text; }
		public ShowCaptionButtonMode ShowCaptionButtonMode { get; set; }
	}

	public class ClipboardRibbonPageGroup : RichEditRibbonPageGroup { public ClipboardRibbonPageGroup() : base("Clipboard") { } }
	public class FontRibbonPageGroup : RichEditRibbonPageGroup { public FontRibbonPageGroup() : base("Font") { } }
	public class ParagraphRibbonPageGroup : RichEditRibbonPageGroup { public ParagraphRibbonPageGroup() : base("Paragraph") { } }
	public class EditingRibbonPageGroup : RichEditRibbonPageGroup { public EditingRibbonPageGroup() : base("Editing") { } }
	public class IllustrationsRibbonPageGroup : RichEditRibbonPageGroup { public IllustrationsRibbonPageGroup() : base("Illustrations") { } }
	public class MailMergeRibbonPageGroup : RichEditRibbonPageGroup { public MailMergeRibbonPageGroup() : base("Mail Merge") { } }
	public class TableTableRibbonPageGroup : RichEditRibbonPageGroup { public TableTableRibbonPageGroup() : base("Table") { } }
	public class TableRowsAndColumnsRibbonPageGroup : RichEditRibbonPageGroup { public TableRowsAndColumnsRibbonPageGroup() : base("Rows & Columns") { } }
	public class TableMergeRibbonPageGroup : RichEditRibbonPageGroup { public TableMergeRibbonPageGroup() : base("Merge") { } }
	public class TableAlignmentRibbonPageGroup : RichEditRibbonPageGroup { public TableAlignmentRibbonPageGroup() : base("Alignment") { } }
	public class TableStylesRibbonPageGroup : RichEditRibbonPageGroup { public TableStylesRibbonPageGroup() : base("Table Styles") { } }

	#endregion
}
