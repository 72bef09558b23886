// Stand-in for DevExpress WinForms: the rich text editor, built on the WinForms rich text box, its
// options, and the repository items of its bar editors.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraRichEdit
{
	public enum DocumentCapability { Default, Disabled, Enabled, Hidden }

	public enum FieldsHighlightMode { Auto, Never, Always }

	public class BehaviorOptions { public DocumentCapability CreateNew { get; set; } }

	public class DocumentCapabilitiesOptions
	{
		public DocumentCapability Bookmarks { get; set; }
		public DocumentCapability Hyperlinks { get; set; }
	}

	public class FieldOptions
	{
		public Color HighlightColor { get; set; }
		public FieldsHighlightMode HighlightMode { get; set; }
		public bool UseCurrentCultureDateTimeFormat { get; set; } = true;
	}

	public class MailMergeOptions { public bool KeepLastParagraph { get; set; } = true; }

	public class RichEditControlOptions
	{
		public BehaviorOptions Behavior { get; } = new BehaviorOptions();
		public DocumentCapabilitiesOptions DocumentCapabilities { get; } = new DocumentCapabilitiesOptions();
		public FieldOptions Fields { get; } = new FieldOptions();
		public MailMergeOptions MailMerge { get; } = new MailMergeOptions();
	}

	public class PrintLayoutView { public int MaxHorizontalPageCount { get; set; } }

	public class RichEditViewRepository { public PrintLayoutView PrintLayoutView { get; } = new PrintLayoutView(); }

	/// <summary>The context menu about to be shown; a handler may change or remove it.</summary>
	public class PopupMenuShowingEventArgs : EventArgs
	{
		internal PopupMenuShowingEventArgs(DXPopupMenu menu) { Menu = menu; }
		public DXPopupMenu Menu { get; set; }
	}

	public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

	/// <summary>Drawing over the document after it was painted.</summary>
	public class RichEditViewCustomDrawEventArgs : EventArgs
	{
		internal RichEditViewCustomDrawEventArgs(Graphics graphics, Rectangle bounds) { Graphics = graphics; Bounds = bounds; }
		public Graphics Graphics { get; private set; }
		public Rectangle Bounds { get; private set; }
	}

	public delegate void RichEditViewCustomDrawEventHandler(object sender, RichEditViewCustomDrawEventArgs e);

	/// <summary>A rich text editor.</summary>
	public class RichEditControl : RichTextBox
	{
		private static readonly Regex LastParagraphMark = new Regex(@"\\par\s*\}\s*$");
		private BorderStyles _border;
		private float _zoom = 1f;
		private string _rtfBeforeHandle;

		public RichEditControl()
		{
			LookAndFeel = new UserLookAndFeel();
			Options = new RichEditControlOptions();
			Views = new RichEditViewRepository();
			HideSelection = false;
		}

		public UserLookAndFeel LookAndFeel { get; private set; }
		public IDXMenuManager MenuManager { get; set; }
		public RichEditControlOptions Options { get; private set; }
		public RichEditViewRepository Views { get; private set; }

		public new BorderStyles BorderStyle
		{
			get { return _border; }
			set { _border = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
		}

		/// <summary>
		/// The document in RTF. Mono's rich text box writes one paragraph mark more than the text
		/// has line ends, so each read written back added an empty line; that last mark is left out.
		/// </summary>
		public new string Rtf
		{
			get { return LastParagraphMark.Replace(base.Rtf, "}"); }
			set
			{
				base.Rtf = value;
				_rtfBeforeHandle = IsHandleCreated ? null : value;
			}
		}

		/// <summary>
		/// Mono's rich text box mixes up the formatting of a document set before its window exists,
		/// so that document is set again once the window is made (unless the text changed since).
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			string rtf = _rtfBeforeHandle;
			base.OnHandleCreated(e);
			if (rtf != null) base.Rtf = rtf;
		}

		/// <summary>
		/// The font of the selection, or null when it has more than one. Mono's rich text box
		/// throws when the selection it keeps runs past an empty last line (after a selection is
		/// cleared or selected past the end); that is answered as no single font.
		/// </summary>
		public new Font SelectionFont
		{
			get
			{
				try { return base.SelectionFont; }
				catch (NullReferenceException) { return null; }
			}
			set { base.SelectionFont = value; }
		}

		/// <summary>The zoom; setting it raises ZoomChanged.</summary>
		public new float ZoomFactor
		{
			get { return _zoom; }
			set
			{
				float z = Math.Max(0.1f, Math.Min(value, 8f));
				if (z == _zoom) return;
				_zoom = z;
				base.ZoomFactor = z;
				ZoomChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public event EventHandler ContentChanged;
		public event EventHandler ZoomChanged;
		public event PopupMenuShowingEventHandler PopupMenuShowing;
		public event RichEditViewCustomDrawEventHandler CustomDrawActiveView;

		protected override void OnTextChanged(EventArgs e)
		{
			_rtfBeforeHandle = null;
			base.OnTextChanged(e);
			ContentChanged?.Invoke(this, e);
		}

		/// <summary>Ctrl+wheel zooms.</summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if ((ModifierKeys & Keys.Control) != 0) ZoomFactor = _zoom + (e.Delta > 0 ? 0.1f : -0.1f);
			else base.OnMouseWheel(e);
		}

		/// <summary>A right click builds the Cut/Copy/Paste menu, lets PopupMenuShowing change it and shows it.</summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button != MouseButtons.Right) return;
			var menu = new DXPopupMenu();
			menu.Items.Add(new DXMenuItem("Cut", (s, a) => Cut()) { Enabled = SelectionLength > 0 && !ReadOnly });
			menu.Items.Add(new DXMenuItem("Copy", (s, a) => Copy()) { Enabled = SelectionLength > 0 });
			menu.Items.Add(new DXMenuItem("Paste", (s, a) => Paste()) { Enabled = !ReadOnly });
			var args = new PopupMenuShowingEventArgs(menu);
			PopupMenuShowing?.Invoke(this, args);
			args.Menu?.ShowMenu(this, e.Location);
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			const int WM_PAINT = 0x000F;
			if (m.Msg == WM_PAINT && CustomDrawActiveView != null && IsHandleCreated)
				using (Graphics g = CreateGraphics()) CustomDrawActiveView(this, new RichEditViewCustomDrawEventArgs(g, ClientRectangle));
		}

		#region Formatting of the selection, used by the bar items

		internal bool HasStyle(FontStyle style) { Font f = SelectionFont; return f != null && (f.Style & style) == style; }

		internal void ToggleStyle(FontStyle style)
		{
			Font f = SelectionFont ?? Font;
			SelectionFont = new Font(f, HasStyle(style) ? f.Style & ~style : f.Style | style);
		}

		internal void SetFontName(string name)
		{
			if (string.IsNullOrEmpty(name)) return;
			Font f = SelectionFont ?? Font;
			try { SelectionFont = new Font(name, f.Size, f.Style); } catch (ArgumentException) { }
		}

		internal void SetFontSize(float size)
		{
			Font f = SelectionFont ?? Font;
			if (size > 0) SelectionFont = new Font(f.FontFamily, size, f.Style);
		}

		internal static readonly float[] FontSizes = { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

		/// <summary>Steps the font size to the next listed size up or down.</summary>
		internal void StepFontSize(bool up)
		{
			float size = (SelectionFont ?? Font).Size;
			float next = size;
			foreach (float s in FontSizes) { if (up && s > size) { next = s; break; } if (!up && s < size) next = s; }
			SetFontSize(up && next == size ? size + 2 : next);
		}

		internal void ClearFormatting()
		{
			SelectionFont = Font;
			SelectionColor = ForeColor;
			SelectionBackColor = BackColor;
			SelectionCharOffset = 0;
		}

		#endregion
	}
}

namespace DevExpress.XtraRichEdit.Model
{
	public enum BorderLineStyle { None, Single, Thick, Double, Dotted, Dashed, DotDash, DotDotDash }

	public class BorderInfo
	{
		public Color Color { get; set; }
		public bool Frame { get; set; }
		public int Offset { get; set; }
		public bool Shadow { get; set; }
		public BorderLineStyle Style { get; set; }
		public int Width { get; set; }
	}
}

namespace DevExpress.XtraRichEdit.Design
{
	/// <summary>The font size list of the rich editor's bar.</summary>
	public class RepositoryItemRichEditFontSizeEdit : RepositoryItemComboBox
	{
		public RepositoryItemRichEditFontSizeEdit()
		{
			foreach (float s in RichEditControl.FontSizes) Items.Add(s.ToString(System.Globalization.CultureInfo.CurrentCulture));
		}

		public RichEditControl Control { get; set; }
	}
}

namespace DevExpress.XtraRichEdit.Forms.Design
{
	/// <summary>The border line style list of the table bar.</summary>
	public class RepositoryItemBorderLineStyle : RepositoryItemComboBox
	{
		public RichEditControl Control { get; set; }
	}

	/// <summary>The border line weight list of the table bar.</summary>
	public class RepositoryItemBorderLineWeight : RepositoryItemComboBox
	{
		public RichEditControl Control { get; set; }
	}
}
