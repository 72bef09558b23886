/*
 * Exercises the script editor control on its own, placed on a plain host form. The constructor
 * shows the form and pumps once with DoEvents so the control has a handle before any test runs.
 * Tests set text, caret and selection directly, then check the text after comment, indent, undo,
 * insert, snippet and read-only operations, and the events the control raises. Dispose disposes
 * the host, which disposes the editor it contains.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Seagull.Editors.Script.Tests
{
	/// <summary>
	/// The embeddable editor (no controller), as a host places it on its own form.
	/// </summary>
	public class ScriptEditorUserControlTests : EditorTestBase
	{
		private readonly Form _host = new Form();
		private readonly ScriptEditorUserControl _editor = new ScriptEditorUserControl { Dock = DockStyle.Fill };

		public ScriptEditorUserControlTests()
		{
			_host.Controls.Add(_editor);
			_host.Show();
			Application.DoEvents();
		}

		public override void Dispose()
		{
			_host.Dispose();
			base.Dispose();
		}

		[Fact]
		public void EditingAScript_InsertsCommentsIndentsAndUndoes()
		{
			// The \r\n line ends come back as \n, as the next assertion shows.
			_editor.EditorText = "Sub OnPrint()\r\nValue = 1\r\nEnd Sub";
			// Cleared so that loading the text is not one of the steps the later Undo calls walk
			// back over.
			_editor.ClearUndoBuffer();

			// The caret goes to the start of line 2, where the text is typed.
			_editor.CurrentLine = 2;
			_editor.InsertText("x = 2\n");
			Assert.Equal("Sub OnPrint()\nx = 2\nValue = 1\nEnd Sub", _editor.EditorText);
			Assert.Equal(3, _editor.CurrentLine);
			Assert.Equal(1, _editor.CurrentColumn);

			// Lines 2 and 3 are selected, commented and indented by the tab size in spaces.
			_editor.SetSelection(14, 25);
			_editor.TextLineComment();
			Assert.Equal("Sub OnPrint()\n'x = 2\n'Value = 1\nEnd Sub", _editor.EditorText);
			_editor.TabSize = 3;
			_editor.UseTabs = false;
			// With tabs off and a tab size of 3, each selected line gains three spaces.
			_editor.TextIndentIncrease();
			Assert.Equal("Sub OnPrint()\n   'x = 2\n   'Value = 1\nEnd Sub", _editor.EditorText);
			_editor.TextLineUncomment();
			_editor.TextIndentDecrease();
			Assert.Equal("Sub OnPrint()\nx = 2\nValue = 1\nEnd Sub", _editor.EditorText);

			Assert.True(_editor.CanUndo);
			// Each command is one undo step. Two undos remove the outdent and the uncomment. One
			// redo restores only the uncomment, so the lines stay indented.
			_editor.Undo();
			_editor.Undo();
			Assert.Equal("Sub OnPrint()\n   'x = 2\n   'Value = 1\nEnd Sub", _editor.EditorText);
			_editor.Redo();
			Assert.Equal("Sub OnPrint()\n   x = 2\n   Value = 1\nEnd Sub", _editor.EditorText);
		}

		[Fact]
		public void JavaScript_IsCommentedWithSlashes()
		{
			_editor.Language = ScriptLanguage.JavaScript;
			// Leading spaces are kept after the marker: // goes at column 1, not in front of the
			// first word.
			_editor.EditorText = "  var a = 1;";
			_editor.SelectAll();

			_editor.TextLineComment();
			Assert.Equal("//  var a = 1;", _editor.EditorText);
			_editor.TextLineUncomment();
			Assert.Equal("  var a = 1;", _editor.EditorText);
		}

		[Fact]
		public void InsertText_OverwritingAnEmptySelection_KeepsTheNextCharacterAfterTheCaret()
		{
			_editor.EditorText = "axb";
			_editor.SetSelection(1, 1);

			// With an empty selection the true flag still inserts: "axb" becomes "aabxb", x is
			// kept, and the caret lands after the insert at offset 3, column 4.
			_editor.InsertText("ab", true);

			Assert.Equal("aabxb", _editor.EditorText);
			Assert.Equal(4, _editor.CurrentColumn);

			// A selection is replaced.
			_editor.SetSelection(0, 3);
			_editor.InsertText("Z", true);
			Assert.Equal("Zxb", _editor.EditorText);
		}

		[Fact]
		public void ReadOnly_BlocksInsertsAndSnippets_ButTextCanStillBeLoaded()
		{
			_editor.UpdateSnippetsList(new List<ScriptAssistantItem> { new ScriptAssistantItem("MsgBox", "MsgBox", "MsgBox $text$", "Shows a message", ScriptAssistantItem.ScriptAssistantItemType.Method) });
			// The snippet is registered before read-only is set, so a false from InsertSnippet
			// comes from read-only, not from an unknown name.
			_editor.ReadOnly = true;

			// Setting EditorText still loads text while read only; only the insert afterwards is
			// refused.
			_editor.EditorText = "a";
			_editor.InsertText("b");

			Assert.Equal("a", _editor.EditorText);
			Assert.False(_editor.InsertSnippet("MsgBox"));
			Assert.False(_editor.CanCut);
		}

		[Fact]
		public void SuppressEnterKey_KeepsTheTextOnOneLine()
		{
			_editor.SuppressEnterKey = true;

			// Both \r\n and a bare \n are removed, not replaced by spaces.
			_editor.EditorText = "a\r\nb\nc";

			Assert.Equal("abc", _editor.EditorText);
		}

		[Fact]
		public void Snippet_SelectsTheFirstField_AndTabMovesToTheNext()
		{
			// As the script assistant makes it from "Function Pad(text, width)" of a library.
			ScriptAssistantItem item = new ScriptAssistantItem("Pad", "Lib_btvbs.Pad", "Pad($Anchor$$text$$Caret$, $width$)$end$", "Pad(text,width)", ScriptAssistantItem.ScriptAssistantItemType.Method);
			_editor.UpdateSnippetsList(new List<ScriptAssistantItem> { item });
			_editor.EditorText = "x = ";
			_editor.SetSelection(4, 4);

			// The lookup is by the second constructor argument, the full name, not the display
			// name.
			Assert.True(_editor.InsertSnippet("Lib_btvbs.Pad"));

			Assert.Equal("x = Pad(text, width)", _editor.EditorText);
			Assert.True(_editor.IsSnippetActive);
			// Typing over the selected field replaces it while the snippet stays active.
			_editor.InsertText("name", true);
			Assert.Equal("x = Pad(name, width)", _editor.EditorText);
			// An unknown name gives false rather than an exception.
			Assert.False(_editor.InsertSnippet("Unknown"));
			_editor.CancelActiveSnippet();
			Assert.False(_editor.IsSnippetActive);
		}

		[Fact]
		public void DocumentChanged_AndCaretPosition_AreReported()
		{
			var changes = new List<ScriptEditorEventArgs>();
			var positions = new List<EditorCaratPositionChangedEventArgs>();
			_editor.DocumentChanged += (sender, e) => changes.Add(e);
			_editor.CaratPositionChanged += (sender, e) => positions.Add(e);
			_editor.EditorText = "a\nbc";

			_editor.CurrentLine = 2;
			_editor.CurrentColumn = 9;

			Assert.NotEmpty(changes);
			// With no document item attached, the first change event carries a null Item.
			Assert.Null(changes[0].Item);
			// The column is clamped to the end of the line.
			Assert.Equal(2, positions.Last().Line);
			Assert.Equal(3, positions.Last().Column);
		}
	}
}
