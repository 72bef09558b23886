// Stand-in for ScintillaNET 2.x: code snippets with $field$ placeholders, the snippet list and the
// word completion list.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ScintillaNET
{
	/// <summary>
	/// A snippet: a shortcut name and code in which fields are written between two delimiters, as
	/// $name$. $end$ marks where the caret ends, $Anchor$ and $Caret$ bound the first selection,
	/// $selected$ takes the selected text.
	/// </summary>
	public class Snippet
	{
		public Snippet(string shortcut, string code, char delimeter, bool isSurroundsWith)
		{
			Shortcut = shortcut;
			Code = code;
			Delimeter = delimeter;
			IsSurroundsWith = isSurroundsWith;
		}

		public string Shortcut { get; private set; }
		public string Code { get; private set; }
		public char Delimeter { get; private set; }
		public bool IsSurroundsWith { get; private set; }
	}

	/// <summary>Snippets by shortcut.</summary>
	public class SnippetList : KeyedCollection<string, Snippet>
	{
		internal SnippetList()
			: base(StringComparer.OrdinalIgnoreCase)
		{
		}

		protected override string GetKeyForItem(Snippet item)
		{
			return item.Shortcut;
		}

		/// <summary>Orders the snippets by shortcut.</summary>
		public void Sort()
		{
			((List<Snippet>)Items).Sort((a, b) => string.Compare(a.Shortcut, b.Shortcut, StringComparison.OrdinalIgnoreCase));
		}
	}

	/// <summary>
	/// Inserts snippets. While an inserted snippet still has fields to fill, it is active: Tab
	/// selects the next field, and after the last one the caret goes to the $end$ mark.
	/// </summary>
	public class Snippets
	{
		private readonly Scintilla _s;

		// Fields and the end mark are kept as distances from the end of the text, which edits of
		// earlier fields do not change.
		private readonly Queue<KeyValuePair<int, int>> _fields = new Queue<KeyValuePair<int, int>>();
		private int _endFromEnd = -1;

		internal Snippets(Scintilla scintilla)
		{
			_s = scintilla;
			List = new SnippetList();
		}

		public SnippetList List { get; private set; }

		public bool IsActive { get; private set; }

		public void CancelActiveSnippets()
		{
			_fields.Clear();
			_endFromEnd = -1;
			IsActive = false;
		}

		public void InsertSnippet(string shortcut)
		{
			if (!List.Contains(shortcut) || _s.ReadOnly)
			{
				return;
			}
			CancelActiveSnippets();
			Snippet snippet = List[shortcut];
			string d = Regex.Escape(snippet.Delimeter.ToString());
			int start = _s.SelectionStart;
			string selected = _s.SelectedText;
			StringBuilder text = new StringBuilder();
			int anchor = -1, caret = -1, end = -1;
			List<KeyValuePair<int, int>> fields = new List<KeyValuePair<int, int>>();
			int last = 0;
			foreach (Match m in Regex.Matches(snippet.Code, d + "([^" + d + "\r\n]*)" + d))
			{
				text.Append(snippet.Code, last, m.Index - last);
				last = m.Index + m.Length;
				string name = m.Groups[1].Value;
				switch (name.ToLowerInvariant())
				{
					case "end":
						end = text.Length;
						break;
					case "anchor":
						anchor = text.Length;
						break;
					case "caret":
						caret = text.Length;
						break;
					case "selected":
						text.Append(snippet.IsSurroundsWith ? selected : string.Empty);
						break;
					case "":
						text.Append(snippet.Delimeter);
						break;
					default:
						fields.Add(new KeyValuePair<int, int>(text.Length, name.Length));
						text.Append(name);
						break;
				}
			}
			text.Append(snippet.Code, last, snippet.Code.Length - last);
			_s.ReplaceRange(start, _s.SelectionLength, text.ToString().Replace("\r\n", "\n"));

			int total = _s.TextLength, after = total - start - text.Length;
			foreach (KeyValuePair<int, int> field in fields)
			{
				_fields.Enqueue(new KeyValuePair<int, int>(total - start - field.Key, field.Value));
			}
			_endFromEnd = end >= 0 ? total - start - end : after;
			if (anchor >= 0 && caret >= 0)
			{
				_s.SetSel(start + anchor, start + caret);
				if (_fields.Count > 0 && total - _fields.Peek().Key == start + anchor)
				{
					_fields.Dequeue();
				}
				IsActive = true;
			}
			else
			{
				IsActive = true;
				NextField();
			}
		}

		/// <summary>Selects the next field, or ends the snippet at its end mark.</summary>
		internal void NextField()
		{
			int total = _s.TextLength;
			if (_fields.Count > 0)
			{
				KeyValuePair<int, int> field = _fields.Dequeue();
				_s.SetSel(total - field.Key, total - field.Key + field.Value);
				return;
			}
			if (_endFromEnd >= 0)
			{
				_s.Caret.Goto(total - _endFromEnd);
			}
			CancelActiveSnippets();
		}

		/// <summary>Shows the snippet shortcuts at the caret; choosing one inserts it.</summary>
		public void ShowSnippetList()
		{
			ShowChoices(_s, List.Select(snippet => snippet.Shortcut), InsertSnippet);
		}

		internal static void ShowChoices(Scintilla s, IEnumerable<string> choices, Action<string> choose)
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			foreach (string choice in choices)
			{
				string value = choice;
				menu.Items.Add(value, null, (sender, e) => choose(value));
			}
			if (menu.Items.Count > 0 && s.IsHandleCreated)
			{
				menu.Show(s, s.GetPositionFromCharIndex(s.SelectionStart));
			}
		}
	}

	/// <summary>Completes the word before the caret from the words of the text.</summary>
	public class AutoComplete
	{
		private readonly Scintilla _s;

		internal AutoComplete(Scintilla scintilla)
		{
			_s = scintilla;
		}

		public void Show()
		{
			int caret = _s.SelectionStart;
			int start = caret;
			string text = _s.Text;
			while (start > 0 && (char.IsLetterOrDigit(text[start - 1]) || text[start - 1] == '_'))
			{
				start--;
			}
			string prefix = text.Substring(start, caret - start);
			IEnumerable<string> words = Regex.Matches(text, @"[A-Za-z_]\w+").Cast<Match>().Select(m => m.Value)
				.Where(w => w.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && w != prefix)
				.Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(w => w, StringComparer.OrdinalIgnoreCase);
			Snippets.ShowChoices(_s, words, word => _s.ReplaceRange(start, caret - start, word));
		}
	}
}
