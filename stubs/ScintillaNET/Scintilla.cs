// Stand-in for ScintillaNET 2.x: the Scintilla editor control, on a WinForms RichTextBox. Lines end
// in "\n"; undo and redo keep their own snapshots of the text; keys are bound to commands.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ScintillaNET
{
	/// <summary>
	/// A plain-text code editor. The sub-objects (Caret, Lines, Selection, Snippets, ...) act on this
	/// control's text and selection.
	/// </summary>
	public class Scintilla : RichTextBox
	{
		private readonly Stack<KeyValuePair<string, int>> _undo = new Stack<KeyValuePair<string, int>>();
		private readonly Stack<KeyValuePair<string, int>> _redo = new Stack<KeyValuePair<string, int>>();
		private string _lastText = string.Empty;
		private int _lastCaret;
		private bool _restoring;
		internal int _anchor;

		public Scintilla()
		{
			Multiline = true;
			AcceptsTab = true;
			WordWrap = false;
			HideSelection = false;
			DetectUrls = false;
			ScrollBars = RichTextBoxScrollBars.Both;

			ConfigurationManager = new ConfigurationManager();
			Margins = new Margins();
			Folding = new Folding();
			Indentation = new Indentation();
			Scrolling = new Scrolling();
			Styles = new Styles();
			Commands = new Commands(this);
			Caret = new Caret(this);
			Lines = new Lines(this);
			Selection = new Selection(this);
			UndoRedo = new UndoRedo(this);
			Clipboard = new Clipboard(this);
			NativeInterface = new NativeInterface(this);
			Lexing = new Lexing(this);
			Snippets = new Snippets(this);
			AutoComplete = new AutoComplete(this);
			FindReplace = new FindReplace(this);
			GoTo = new GoTo(this);
			Printing = new Printing(this);
		}

		public ConfigurationManager ConfigurationManager { get; private set; }
		public Margins Margins { get; private set; }
		public Folding Folding { get; private set; }
		public Indentation Indentation { get; private set; }
		public Scrolling Scrolling { get; private set; }
		public Styles Styles { get; private set; }
		public Commands Commands { get; private set; }
		public Caret Caret { get; private set; }
		public new Lines Lines { get; private set; }
		public Selection Selection { get; private set; }
		public UndoRedo UndoRedo { get; private set; }
		public Clipboard Clipboard { get; private set; }
		public NativeInterface NativeInterface { get; private set; }
		public Lexing Lexing { get; private set; }
		public Snippets Snippets { get; private set; }
		public AutoComplete AutoComplete { get; private set; }
		public FindReplace FindReplace { get; private set; }
		public GoTo GoTo { get; private set; }
		public Printing Printing { get; private set; }

		/// <summary>Raised after each change of the text.</summary>
		public event EventHandler<NativeScintillaEventArgs> DocumentChange;

		/// <summary>Raised when the view scrolls.</summary>
		public event EventHandler<ScrollEventArgs> Scroll;

		/// <summary>The text; "\r\n" and lone "\r" are stored as "\n". A read-only text is not replaced.</summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				if (!ReadOnly)
				{
					base.Text = (value ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n');
				}
			}
		}

		public bool IsReadOnly
		{
			get { return ReadOnly; }
			set { ReadOnly = value; }
		}

		/// <summary>The caret position.</summary>
		public int CurrentPos
		{
			get { return Caret.Position; }
		}

		/// <summary>The zero-based column of a position, with tabs counted up to the next tab stop.</summary>
		public int GetColumn(int position)
		{
			string text = Text;
			position = Math.Max(0, Math.Min(position, text.Length));
			int column = 0;
			int tabWidth = Math.Max(1, Indentation.TabWidth);
			for (int i = LineStart(position); i < position; i++)
			{
				column = text[i] == '\t' ? (column / tabWidth + 1) * tabWidth : column + 1;
			}
			return column;
		}

		/// <summary>Inserts text at a position; a caret after that position moves along with its text.</summary>
		public void InsertText(int position, string text)
		{
			int caret = Caret.Position;
			ReplaceRange(position, 0, text);
			caret = caret > position ? caret + text.Length : caret;
			SetSel(caret, caret);
		}

		#region Text helpers of the sub-objects

		internal int LineStart(int position)
		{
			position = Math.Min(position, TextLength);
			return position <= 0 ? 0 : Text.LastIndexOf('\n', position - 1) + 1;
		}

		internal int LineEnd(int position)
		{
			int i = Text.IndexOf('\n', Math.Max(0, Math.Min(position, TextLength)));
			return i < 0 ? TextLength : i;
		}

		/// <summary>
		/// Replaces a range of the text as one undo step, leaving the caret after the new text; a
		/// read-only text is left as it is.
		/// </summary>
		internal void ReplaceRange(int start, int length, string text)
		{
			if (ReadOnly)
			{
				return;
			}
			base.Select(start, length);
			SelectedText = text ?? string.Empty;
		}

		/// <summary>Selects from anchor to caret; the anchor is remembered for a backward selection.</summary>
		internal void SetSel(int anchor, int caret)
		{
			int length = TextLength;
			anchor = Math.Max(0, Math.Min(anchor, length));
			caret = Math.Max(0, Math.Min(caret, length));
			base.Select(Math.Min(anchor, caret), Math.Abs(caret - anchor));
			_anchor = anchor;
		}

		internal void Undo(bool redo)
		{
			Stack<KeyValuePair<string, int>> from = redo ? _redo : _undo;
			if (from.Count == 0)
			{
				return;
			}
			KeyValuePair<string, int> state = from.Pop();
			(redo ? _undo : _redo).Push(new KeyValuePair<string, int>(Text, SelectionStart));
			_restoring = true;
			try
			{
				base.Text = state.Key;
				SetSel(state.Value, state.Value);
			}
			finally
			{
				_restoring = false;
			}
		}

		internal bool CanUndoStep(bool redo)
		{
			return (redo ? _redo : _undo).Count > 0;
		}

		internal new void ClearUndo()
		{
			_undo.Clear();
			_redo.Clear();
		}

		#endregion

		protected override void OnTextChanged(EventArgs e)
		{
			string text = Text;
			if (!_restoring && text != _lastText)
			{
				_undo.Push(new KeyValuePair<string, int>(_lastText, _lastCaret));
				_redo.Clear();
			}
			_lastText = text;
			base.OnTextChanged(e);
			if (DocumentChange != null)
			{
				DocumentChange(this, new NativeScintillaEventArgs());
			}
		}

		protected override void OnSelectionChanged(EventArgs e)
		{
			if (SelectionLength == 0)
			{
				_anchor = SelectionStart;
			}
			_lastCaret = SelectionStart;
			base.OnSelectionChanged(e);
		}

		protected override void OnVScroll(EventArgs e)
		{
			base.OnVScroll(e);
			if (Scroll != null)
			{
				Scroll(this, new ScrollEventArgs(ScrollEventType.ThumbPosition, Lines.FirstVisibleIndex, ScrollOrientation.VerticalScroll));
			}
		}

		protected override void OnHScroll(EventArgs e)
		{
			base.OnHScroll(e);
			if (Scroll != null)
			{
				Scroll(this, new ScrollEventArgs(ScrollEventType.ThumbPosition, Scrolling.XOffset, ScrollOrientation.HorizontalScroll));
			}
		}

		/// <summary>Bound commands, undo and redo run before the text box sees the keys.</summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (Commands.Execute(keyData))
			{
				return true;
			}
			switch (keyData)
			{
				case Keys.Control | Keys.Z:
					UndoRedo.Undo();
					return true;
				case Keys.Control | Keys.Y:
					UndoRedo.Redo();
					return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// After the KeyDown handlers (which may suppress the key), Tab and Shift+Tab indent and
		/// outdent, Tab moves to the next snippet field, Escape ends the snippet, and with simple
		/// smart indent Enter keeps the indentation of the line.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled || e.SuppressKeyPress || ReadOnly)
			{
				return;
			}
			bool done = true;
			if (e.KeyData == Keys.Tab && Snippets.IsActive)
			{
				Snippets.NextField();
			}
			else if (e.KeyData == Keys.Escape && Snippets.IsActive)
			{
				Snippets.CancelActiveSnippets();
			}
			else if (e.KeyData == Keys.Tab)
			{
				NativeInterface.Tab();
			}
			else if (e.KeyData == (Keys.Shift | Keys.Tab))
			{
				NativeInterface.BackTab();
			}
			else if (e.KeyData == Keys.Enter && Indentation.SmartIndentType == SmartIndent.Simple)
			{
				int start = LineStart(SelectionStart);
				string line = Text.Substring(start, SelectionStart - start);
				ReplaceRange(SelectionStart, SelectionLength, "\n" + line.Substring(0, line.Length - line.TrimStart(' ', '\t').Length));
			}
			else
			{
				done = false;
			}
			if (done)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
		}

	}

	/// <summary>Arguments of <see cref="Scintilla.DocumentChange"/>.</summary>
	public class NativeScintillaEventArgs : EventArgs
	{
		internal NativeScintillaEventArgs()
		{
		}
	}
}
