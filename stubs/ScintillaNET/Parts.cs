// Stand-in for ScintillaNET 2.x: the editor's sub-objects (caret, lines, selection, undo, clipboard,
// indentation, key bindings, styles and lexing, margins, configuration).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ScintillaNET
{
	/// <summary>Where the editor's configuration comes from; no configuration file is read.</summary>
	public class ConfigurationManager
	{
		public string CustomLocation { get; set; }
		public string Language { get; set; }
	}

	public class Margin
	{
		public int Width { get; set; }
	}

	/// <summary>The margins' widths and colours; they are kept, not drawn.</summary>
	public class Margins
	{
		public Margin Margin0 { get; } = new Margin();
		public Margin Margin1 { get; } = new Margin();
		public Margin Margin2 { get; } = new Margin();
		public Color FoldMarginColor { get; set; }
		public Color FoldMarginHighlightColor { get; set; }
	}

	public class Folding
	{
		public bool IsEnabled { get; set; }
	}

	public enum SmartIndent
	{
		None,
		Simple
	}

	/// <summary>Tab and indent settings that Tab, Shift+Tab and Enter follow.</summary>
	public class Indentation
	{
		public int IndentWidth { get; set; } = 4;
		public int TabWidth { get; set; } = 4;
		public bool UseTabs { get; set; } = true;
		public bool ShowGuides { get; set; }
		public bool TabIndents { get; set; }
		public SmartIndent SmartIndentType { get; set; }
	}

	/// <summary>The horizontal scroll offset; kept, as the text box offers no way to set it.</summary>
	public class Scrolling
	{
		public int XOffset { get; set; }
	}

	public class Style
	{
		public Font Font { get; set; }
		public Color ForeColor { get; set; }
		public Color BackColor { get; set; }
	}

	/// <summary>The styles by number; style 32 is the default style.</summary>
	public class Styles
	{
		private readonly Dictionary<int, Style> _styles = new Dictionary<int, Style>();

		public Style this[int index]
		{
			get
			{
				Style style;
				if (!_styles.TryGetValue(index, out style))
				{
					_styles[index] = style = new Style();
				}
				return style;
			}
		}

		public Style Default
		{
			get { return this[32]; }
		}
	}

	public enum BindableCommand
	{
		IncrementalSearch,
		ShowFind,
		ShowReplace,
		ShowSnippetList
	}

	/// <summary>Key bindings; Ctrl+F, Ctrl+H and Ctrl+J are bound at the start.</summary>
	public class Commands
	{
		private readonly Scintilla _scintilla;
		private readonly Dictionary<Keys, BindableCommand> _bindings = new Dictionary<Keys, BindableCommand>();

		internal Commands(Scintilla scintilla)
		{
			_scintilla = scintilla;
			AddBinding(Keys.F, Keys.Control, BindableCommand.ShowFind);
			AddBinding(Keys.H, Keys.Control, BindableCommand.ShowReplace);
			AddBinding(Keys.J, Keys.Control, BindableCommand.ShowSnippetList);
		}

		public void AddBinding(Keys shortcut, Keys modifiers, BindableCommand command)
		{
			_bindings[shortcut | modifiers] = command;
		}

		public void RemoveBinding(Keys shortcut, Keys modifiers)
		{
			_bindings.Remove(shortcut | modifiers);
		}

		internal bool Execute(Keys keyData)
		{
			BindableCommand command;
			if (!_bindings.TryGetValue(keyData, out command))
			{
				return false;
			}
			switch (command)
			{
				case BindableCommand.IncrementalSearch:
					_scintilla.FindReplace.IncrementalSearch();
					break;
				case BindableCommand.ShowFind:
					_scintilla.FindReplace.ShowFind(_scintilla.FindForm(), false, !_scintilla.ReadOnly);
					break;
				case BindableCommand.ShowReplace:
					_scintilla.FindReplace.ShowReplace(_scintilla.FindForm());
					break;
				case BindableCommand.ShowSnippetList:
					_scintilla.Snippets.ShowSnippetList();
					break;
			}
			return true;
		}
	}

	/// <summary>The caret (Position) and the fixed end of the selection (Anchor).</summary>
	public class Caret
	{
		private readonly Scintilla _s;

		internal Caret(Scintilla scintilla)
		{
			_s = scintilla;
		}

		public Color Color { get; set; }

		public int Position
		{
			get { return _s.SelectionLength == 0 || _s._anchor == _s.SelectionStart ? _s.SelectionStart + _s.SelectionLength : _s.SelectionStart; }
			set { _s.SetSel(Anchor, value); }
		}

		public int Anchor
		{
			get { return _s.SelectionLength == 0 || _s._anchor == _s.SelectionStart ? _s.SelectionStart : _s.SelectionStart + _s.SelectionLength; }
			set { _s.SetSel(value, Position); }
		}

		public int LineNumber
		{
			get { return _s.GetLineFromCharIndex(Position); }
			set { Goto(_s.GetFirstCharIndexFromLine(Math.Max(0, Math.Min(value, _s.Lines.Count - 1)))); }
		}

		public void Goto(int position)
		{
			_s.SetSel(position, position);
		}

		public void EnsureVisible()
		{
			_s.ScrollToCaret();
		}
	}

	public class Line
	{
		internal Line(int startPosition, int endPosition)
		{
			StartPosition = startPosition;
			EndPosition = endPosition;
		}

		public int StartPosition { get; private set; }

		/// <summary>The position of the line's end, before its line break.</summary>
		public int EndPosition { get; private set; }
	}

	public class Lines
	{
		private readonly Scintilla _s;

		internal Lines(Scintilla scintilla)
		{
			_s = scintilla;
		}

		internal int Count
		{
			get { return _s.GetLineFromCharIndex(_s.TextLength) + 1; }
		}

		/// <summary>The line of the caret.</summary>
		public Line Current
		{
			get
			{
				int start = _s.LineStart(_s.Caret.Position);
				return new Line(start, _s.LineEnd(start));
			}
		}

		/// <summary>The first line in view; setting it scrolls that line into view.</summary>
		public int FirstVisibleIndex
		{
			get { return _s.IsHandleCreated ? _s.GetLineFromCharIndex(_s.GetCharIndexFromPosition(new Point(1, 1))) : 0; }
			set
			{
				int anchor = _s.Caret.Anchor, position = _s.Caret.Position;
				_s.Caret.Goto(_s.TextLength);
				_s.ScrollToCaret();
				_s.Caret.Goto(_s.GetFirstCharIndexFromLine(Math.Max(0, Math.Min(value, Count - 1))));
				_s.ScrollToCaret();
				_s.SetSel(anchor, position);
			}
		}
	}

	public class Selection
	{
		private readonly Scintilla _s;

		internal Selection(Scintilla scintilla)
		{
			_s = scintilla;
		}

		public int Start
		{
			get { return _s.SelectionStart; }
		}

		public int End
		{
			get { return _s.SelectionStart + _s.SelectionLength; }
		}

		public int Length
		{
			get { return _s.SelectionLength; }
		}

		/// <summary>Deletes the selected text or, with nothing selected, the character after the caret.</summary>
		public void Clear()
		{
			_s.ReplaceRange(Start, Length == 0 && Start < _s.TextLength ? 1 : Length, string.Empty);
		}
	}

	public class UndoRedo
	{
		private readonly Scintilla _s;

		internal UndoRedo(Scintilla scintilla)
		{
			_s = scintilla;
		}

		public bool CanUndo
		{
			get { return _s.CanUndoStep(false); }
		}

		public bool CanRedo
		{
			get { return _s.CanUndoStep(true); }
		}

		public void Undo()
		{
			if (CanUndo && !_s.ReadOnly)
			{
				_s.Undo(false);
			}
		}

		public void Redo()
		{
			if (CanRedo && !_s.ReadOnly)
			{
				_s.Undo(true);
			}
		}

		public void EmptyUndoBuffer()
		{
			_s.ClearUndo();
		}
	}

	/// <summary>Cut, copy and paste of plain text through the system clipboard.</summary>
	public class Clipboard
	{
		private readonly Scintilla _s;

		internal Clipboard(Scintilla scintilla)
		{
			_s = scintilla;
		}

		public bool CanPaste
		{
			get { return !_s.ReadOnly && System.Windows.Forms.Clipboard.ContainsText(); }
		}

		public void Copy()
		{
			if (_s.SelectionLength > 0)
			{
				System.Windows.Forms.Clipboard.SetText(_s.SelectedText);
			}
		}

		public void Cut()
		{
			if (_s.SelectionLength > 0 && !_s.ReadOnly)
			{
				Copy();
				_s.Selection.Clear();
			}
		}

		public void Paste()
		{
			if (CanPaste)
			{
				_s.ReplaceRange(_s.SelectionStart, _s.SelectionLength, System.Windows.Forms.Clipboard.GetText().Replace("\r\n", "\n"));
			}
		}
	}

	/// <summary>Editing commands by their native names.</summary>
	public class NativeInterface
	{
		private readonly Scintilla _s;

		internal NativeInterface(Scintilla scintilla)
		{
			_s = scintilla;
		}

		public void SelectAll()
		{
			_s.SetSel(0, _s.TextLength);
		}

		/// <summary>
		/// Indents every line of a selection that spans lines; otherwise inserts a tab, or spaces up
		/// to the next indent stop.
		/// </summary>
		public void Tab()
		{
			Indentation ind = _s.Indentation;
			if (_s.SelectionLength > 0 && _s.SelectedText.IndexOf('\n') >= 0)
			{
				ChangeLines(line => (ind.UseTabs ? "\t" : new string(' ', ind.IndentWidth)) + line);
				return;
			}
			int width = Math.Max(1, ind.IndentWidth);
			string text = ind.UseTabs ? "\t" : new string(' ', width - _s.GetColumn(_s.SelectionStart) % width);
			_s.ReplaceRange(_s.SelectionStart, _s.SelectionLength, text);
		}

		/// <summary>Removes one indent level (a tab, or up to an indent width of spaces) from each selected line.</summary>
		public void BackTab()
		{
			int width = Math.Max(1, _s.Indentation.IndentWidth);
			ChangeLines(line =>
			{
				if (line.StartsWith("\t"))
				{
					return line.Substring(1);
				}
				int n = 0;
				while (n < width && n < line.Length && line[n] == ' ')
				{
					n++;
				}
				return line.Substring(n);
			});
		}

		/// <summary>Rewrites each line touched by the selection as one step and selects those lines.</summary>
		internal void ChangeLines(Func<string, string> change)
		{
			int start = _s.LineStart(_s.SelectionStart);
			int lastChar = _s.SelectionLength > 0 ? _s.SelectionStart + _s.SelectionLength - 1 : _s.SelectionStart;
			int end = _s.LineEnd(Math.Max(start, lastChar));
			string[] lines = _s.Text.Substring(start, end - start).Split('\n');
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < lines.Length; i++)
			{
				sb.Append(i > 0 ? "\n" : string.Empty).Append(change(lines[i]));
			}
			_s.ReplaceRange(start, end - start, sb.ToString());
			_s.SetSel(start, start + sb.Length);
		}
	}

	public enum Lexer
	{
		VBScript,
		EScript
	}

	/// <summary>
	/// The language of the text: its style names and its line comment. Setting the lexer applies
	/// the default style (font and colours) to the whole text; tokens are not coloured.
	/// </summary>
	public class Lexing
	{
		private static readonly string[] VBScriptStyles = { "DEFAULT", "COMMENT", "NUMBER", "WORD", "STRING", "PREPROCESSOR", "OPERATOR", "IDENTIFIER", "DATE", "STRINGEOL", "WORD2", "WORD3", "WORD4" };
		private static readonly string[] EScriptStyles = { "DEFAULT", "COMMENT", "COMMENTLINE", "COMMENTDOC", "NUMBER", "WORD", "STRING", "OPERATOR", "IDENTIFIER", "BRACE", "WORD2", "WORD3" };
		private readonly Scintilla _s;
		private Lexer _lexer;

		internal Lexing(Scintilla scintilla)
		{
			_s = scintilla;
			Lexer = Lexer.VBScript;
		}

		/// <summary>Style numbers by style name for the current lexer.</summary>
		public Dictionary<string, int> StyleNameMap { get; } = new Dictionary<string, int>();

		public Lexer Lexer
		{
			get { return _lexer; }
			set
			{
				_lexer = value;
				StyleNameMap.Clear();
				string[] names = value == Lexer.EScript ? EScriptStyles : VBScriptStyles;
				for (int i = 0; i < names.Length; i++)
				{
					StyleNameMap[names[i]] = i;
				}
				Style style = _s.Styles.Default;
				if (style.Font != null)
				{
					_s.Font = style.Font;
				}
				if (!style.ForeColor.IsEmpty)
				{
					_s.ForeColor = style.ForeColor;
				}
				if (!style.BackColor.IsEmpty)
				{
					_s.BackColor = style.BackColor;
				}
			}
		}

		internal string LineCommentPrefix
		{
			get { return _lexer == Lexer.EScript ? "//" : "'"; }
		}

		/// <summary>Puts the line comment mark in front of each selected line.</summary>
		public void LineComment()
		{
			_s.NativeInterface.ChangeLines(line => LineCommentPrefix + line);
		}

		/// <summary>Removes the line comment mark (after any indentation) from each selected line that has one.</summary>
		public void LineUncomment()
		{
			string prefix = LineCommentPrefix;
			_s.NativeInterface.ChangeLines(line =>
			{
				string body = line.TrimStart(' ', '\t');
				return body.StartsWith(prefix) ? line.Substring(0, line.Length - body.Length) + body.Substring(prefix.Length) : line;
			});
		}
	}
}
