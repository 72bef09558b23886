// Stand-in for ScintillaNET 2.x: the find and replace window, the incremental search box and the
// go-to-line dialog.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ScintillaNET
{
	/// <summary>Finds and replaces text in the editor.</summary>
	public class FindReplace
	{
		private readonly Scintilla _s;
		private IncrementalSearcher _searcher;
		private FindReplaceDialog _window;

		internal FindReplace(Scintilla scintilla)
		{
			_s = scintilla;
		}

		/// <summary>The search box shown over the editor by <see cref="IncrementalSearch"/>.</summary>
		public IncrementalSearcher IncrementalSearcher
		{
			get
			{
				if (_searcher == null)
				{
					_searcher = new IncrementalSearcher(this) { Visible = false };
					_s.Controls.Add(_searcher);
				}
				return _searcher;
			}
		}

		/// <summary>The find and replace window; created hidden.</summary>
		public FindReplaceDialog Window
		{
			get { return _window ?? (_window = new FindReplaceDialog(this)); }
		}

		/// <summary>Shows the window for finding; replacing is offered only when editable.</summary>
		public void ShowFind(IWin32Window owner, bool rightToLeft, bool editable)
		{
			Show(owner, rightToLeft, editable);
		}

		public void ShowReplace(IWin32Window owner)
		{
			Show(owner, false, true);
		}

		private void Show(IWin32Window owner, bool rightToLeft, bool replace)
		{
			Window.RightToLeft = rightToLeft ? RightToLeft.Yes : RightToLeft.No;
			Window.ReplaceEnabled = replace && !_s.ReadOnly;
			if (_s.SelectionLength > 0 && _s.SelectedText.IndexOf('\n') < 0)
			{
				Window.FindText = _s.SelectedText;
			}
			if (!Window.Visible)
			{
				Window.Show(owner);
			}
			Window.Activate();
		}

		/// <summary>Shows the search box and gives it the focus.</summary>
		public void IncrementalSearch()
		{
			IncrementalSearcher.Start(_s.SelectionStart);
		}

		/// <summary>Selects the next (or previous) match, wrapping around; false when there is none.</summary>
		internal bool Find(string text, bool forward, bool matchCase, int from)
		{
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
			// Search here is plain text with an ordinal comparison over the whole Text and always
			// wraps around; ScintillaNET's dialog also offers whole word and regular expression
			// searches, which are missing here.
			StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			string all = _s.Text;
			int at;
			if (forward)
			{
				at = from <= all.Length ? all.IndexOf(text, from, comparison) : -1;
				if (at < 0)
				{
					at = all.IndexOf(text, comparison);
				}
			}
			else
			{
				at = from > 0 ? all.LastIndexOf(text, from - 1, comparison) : -1;
				if (at < 0)
				{
					at = all.LastIndexOf(text, comparison);
				}
			}
			if (at < 0)
			{
				return false;
			}
			_s.SetSel(at, at + text.Length);
			_s.ScrollToCaret();
			return true;
		}

		/// <summary>Replaces the selected match and finds the next one.</summary>
		internal bool Replace(string text, string with, bool matchCase)
		{
			if (_s.SelectionLength > 0 && string.Equals(_s.SelectedText, text, matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
			{
				_s.ReplaceRange(_s.SelectionStart, _s.SelectionLength, with);
			}
			return Find(text, true, matchCase, _s.SelectionStart + _s.SelectionLength);
		}

		/// <summary>Replaces every match; returns how many were replaced.</summary>
		internal int ReplaceAll(string text, string with, bool matchCase)
		{
			int count = 0;
			int at = 0;
			StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			while (!string.IsNullOrEmpty(text) && (at = _s.Text.IndexOf(text, at, comparison)) >= 0)
			{
				_s.ReplaceRange(at, text.Length, with);
				at += with.Length;
				count++;
			}
			return count;
		}

		internal Scintilla Scintilla
		{
			get { return _s; }
		}
	}

	/// <summary>The find and replace window. Closing it only hides it.</summary>
	public class FindReplaceDialog : Form
	{
		private readonly FindReplace _owner;
		private readonly TextBox _find = new TextBox { Left = 90, Top = 12, Width = 200 };
		private readonly TextBox _replace = new TextBox { Left = 90, Top = 40, Width = 200 };
		private readonly CheckBox _matchCase = new CheckBox { Text = "Match case", Left = 10, Top = 70, Width = 120 };
		private readonly Button[] _replaceButtons;

		internal FindReplaceDialog(FindReplace owner)
		{
			_owner = owner;
			Text = "Find and Replace";
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			ClientSize = new Size(400, 100);
			Button next = new Button { Text = "Find Next", Left = 300, Top = 10, Width = 90 };
			Button previous = new Button { Text = "Find Previous", Left = 300, Top = 38, Width = 90 };
			Button replace = new Button { Text = "Replace", Left = 200, Top = 68, Width = 90 };
			Button replaceAll = new Button { Text = "Replace All", Left = 300, Top = 68, Width = 90 };
			next.Click += (s, e) => FindNext();
			previous.Click += (s, e) => FindPrevious();
			replace.Click += (s, e) => _owner.Replace(_find.Text, _replace.Text, _matchCase.Checked);
			replaceAll.Click += (s, e) => _owner.ReplaceAll(_find.Text, _replace.Text, _matchCase.Checked);
			_replaceButtons = new[] { replace, replaceAll };
			Controls.AddRange(new Control[] { new Label { Text = "Find what:", Left = 10, Top = 15, Width = 80 }, _find, new Label { Text = "Replace with:", Left = 10, Top = 43, Width = 80 }, _replace, _matchCase, next, previous, replace, replaceAll });
			AcceptButton = next;
		}

		internal string FindText
		{
			get { return _find.Text; }
			set { _find.Text = value; }
		}

		internal bool ReplaceEnabled
		{
			set
			{
				_replace.Enabled = value;
				foreach (Button button in _replaceButtons)
				{
					button.Enabled = value;
				}
			}
		}

		public void FindNext()
		{
			_owner.Find(_find.Text, true, _matchCase.Checked, _owner.Scintilla.SelectionStart + _owner.Scintilla.SelectionLength);
		}

		public void FindPrevious()
		{
			_owner.Find(_find.Text, false, _matchCase.Checked, _owner.Scintilla.SelectionStart);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.None)
			{
				e.Cancel = true;
				Hide();
			}
			base.OnFormClosing(e);
		}
	}

	/// <summary>A search box over the editor that selects the first match as the text is typed.</summary>
	public class IncrementalSearcher : UserControl
	{
		private readonly FindReplace _owner;
		private readonly TextBox _text = new TextBox { Dock = DockStyle.Fill };
		private int _start;

		internal IncrementalSearcher(FindReplace owner)
		{
			_owner = owner;
			Size = new Size(200, _text.PreferredHeight);
			Controls.Add(_text);
			_text.TextChanged += (s, e) => _owner.Find(_text.Text, true, false, _start);
			_text.KeyDown += Text_KeyDown;
		}

		internal void Start(int position)
		{
			_start = position;
			Visible = true;
			BringToFront();
			_text.Focus();
			_text.SelectAll();
		}

		private void Text_KeyDown(object sender, KeyEventArgs e)
		{
			Scintilla s = _owner.Scintilla;
			switch (e.KeyCode)
			{
				case Keys.Enter:
					_owner.Find(_text.Text, !e.Shift, false, e.Shift ? s.SelectionStart : s.SelectionStart + s.SelectionLength);
					break;
				case Keys.Escape:
					Visible = false;
					s.Focus();
					break;
				default:
					return;
			}
			e.Handled = true;
			e.SuppressKeyPress = true;
		}
	}

	/// <summary>Asks for a line number and moves the caret there.</summary>
	public class GoTo
	{
		private readonly Scintilla _s;

		internal GoTo(Scintilla scintilla)
		{
			_s = scintilla;
		}

		public void ShowGoToDialog(bool rightToLeft)
		{
			int lines = _s.Lines.Count;
			using (Form form = new Form { Text = "Go To Line", FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(250, 70), RightToLeft = rightToLeft ? RightToLeft.Yes : RightToLeft.No })
			{
				NumericUpDown line = new NumericUpDown { Left = 140, Top = 10, Width = 100, Minimum = 1, Maximum = lines, Value = _s.Caret.LineNumber + 1 };
				Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 80, Top = 40 };
				Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 165, Top = 40 };
				form.Controls.AddRange(new Control[] { new Label { Text = "Line number (1 - " + lines + "):", Left = 10, Top = 13, Width = 130 }, line, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				if (form.ShowDialog(_s.FindForm()) == DialogResult.OK)
				{
					_s.Caret.LineNumber = (int)line.Value - 1;
					_s.Caret.EnsureVisible();
				}
			}
		}
	}
}
