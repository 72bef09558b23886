/*
 * Drives the script editor window on a small project loaded from XML. The project has a Document
 * folder with the OnPrint event script and a Libraries folder with one VBScript library file,
 * written to a per-instance temp folder. CreateForm wires in a FolderLibraryStore, that folder,
 * the document root and a one-item assistant tree. Each test then selects navigator nodes and
 * works the editor, assistant or menus inside Drive. SetLicensedEdition changes the edition
 * between forms. The store's vault, check-out answer and check-in list script the source control
 * side.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Xunit;

namespace Seagull.Editors.Script.Tests
{
	/// <summary>
	/// The editor window as the label designer opens it: the host hands in the documents, the
	/// script assistant items and the library store; the user works through the navigator, the
	/// editor, the assistant and the menus.
	/// </summary>
	public class ScriptEditorFormTests : EditorTestBase
	{
		/// <summary>
		/// ItemType is a comma-separated flag list. OnPrint is dressed, so its DressedCode wraps
		/// the code in a Sub.
		/// </summary>
		private const string Project =
			"<ScriptDocumentFolder><Name>Document</Name><Description /><ReadOnly>false</ReadOnly><ItemType>folder</ItemType>" +
			"<ScriptDocumentFolder><Name>Document Events</Name><Description /><ReadOnly>false</ReadOnly><ItemType>folder</ItemType>" +
			"<ScriptDocumentItem><Name>OnPrint</Name><Description>Runs before printing</Description><Language>VBScript</Language>" +
			"<IsDressed>true</IsDressed><ReadOnly>false</ReadOnly><HasErrors>false</HasErrors><ItemType>item,documentscript,event</ItemType><Code>Value = 1</Code></ScriptDocumentItem>" +
			"</ScriptDocumentFolder></ScriptDocumentFolder>";

		private const string Assistant =
			"<ScriptAssistantFolder Name='Root'><ScriptAssistantFolder Name='Functions' StartExpanded='true'>" +
			"<ScriptAssistantItem Name='Now' Type='method'><InsertText>Now()</InsertText><Description>The current date and time</Description></ScriptAssistantItem>" +
			"</ScriptAssistantFolder></ScriptAssistantFolder>";

		/// <summary>
		/// Pad is a public function after a plain comment. Helper follows an &lt;InsertIgnore&gt;
		/// comment, and Reset is a Private sub written on one line with a colon. The assistant
		/// listing test relies on these three cases.
		/// </summary>
		private const string LibraryCode =
			"' Pads text to a width\r\nFunction Pad(text, width)\r\n  Pad = Left(text & Space(width), width)\r\nEnd Function\r\n" +
			"' <InsertIgnore>\r\nSub Helper()\r\nEnd Sub\r\nPrivate Sub Reset : End Sub\r\n";

		private readonly string _folder = Path.Combine(Path.GetTempPath(), "ScriptLibraries" + Guid.NewGuid().ToString("N"));
		private readonly FolderLibraryStore _store = new FolderLibraryStore();
		private readonly ScriptDocumentFolder _root;
		private readonly ScriptDocumentItem _onPrint;
		private readonly ScriptDocumentItem _library;

		public ScriptEditorFormTests()
		{
			Directory.CreateDirectory(_folder);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Project);
			_root = new ScriptDocumentFolder(doc.DocumentElement);
			_onPrint = _root.AllScriptDocumentItems.Single(item => item.Name == "OnPrint");

			ScriptDocumentFolder libraries = new ScriptDocumentFolder("Libraries", string.Empty);
			// The ScriptLibraries flag marks this folder, and the item below, as library content
			// rather than document scripts.
			libraries.ItemType |= ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries;
			string path = Path.Combine(_folder, "Common.BTVBScript");
			File.WriteAllText(path, LibraryCode);
			// The item's name is the full file path; tests read the file back through it and use
			// it as the vault key.
			_library = new ScriptDocumentItem(path, string.Empty, ScriptLanguage.VBScript, false);
			_library.ItemType = ScriptDocumentItem.ScriptDocumentItemType.Item | ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries;
			// The item holds \n line ends while the file keeps \r\n, and the editor is expected to
			// show the \n form.
			_library.Code = LibraryCode.Replace("\r\n", "\n");
			libraries.Add(_library);
			_root.Add(libraries);
		}

		public override void Dispose()
		{
			// Recursive delete takes the library file and anything a test wrote there.
			Directory.Delete(_folder, true);
			base.Dispose();
		}

		private ScriptEditorForm CreateForm()
		{
			ScriptEditorForm form = new ScriptEditorForm();
			// Closing the window then keeps the edits without asking.
			form.ShowOkCancelButtons = false;
			form.ScriptLibraryFile = _store;
			form.ScriptLibrariesFolderPath = _folder;
			// Set before the form is shown, so the navigator and assistant are filled by the time
			// Drive's action runs.
			form.Controller.DocumentRootFolder = _root;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Assistant);
			form.Controller.ScriptAssistantRootFolder = new ScriptAssistantFolder(doc.DocumentElement);
			return form;
		}

		private static void Choose(ScriptEditorForm form, string text)
		{
			TreeView navigator = (TreeView)form.Controller.ScriptNavigator.Control;
			// Picks the first node with that text anywhere in the tree; selecting it opens that
			// document in the editor.
			navigator.SelectedNode = AllNodes(navigator.Nodes).First(node => node.Text == text);
		}

		private static ScriptEditorUserControl Editor(ScriptEditorForm form)
		{
			// Single fails the test if no editor, or more than one, is open on the document form.
			return form.Controller.DocumentForm.Controls.OfType<ScriptEditorUserControl>().Single();
		}

		[Fact]
		public void EditingAScript_AndOk_StoresTheTextInTheDocument()
		{
			string shown = null;
			bool editEnabled = false;
			using (ScriptEditorForm form = CreateForm())
			{
				// Turned back on here so the OK button is shown and its click decides the result.
				form.ShowOkCancelButtons = true;
				DialogResult result = Drive(form, () =>
				{
					Choose(form, "OnPrint");
					ScriptEditorUserControl editor = Editor(form);
					shown = editor.EditorText;
					editEnabled = Field<BarSubItem>(form, "_editMenu").Enabled;
					// Caret at the very start, so the inserted line goes above "Value = 1".
					editor.SetSelection(0, 0);
					editor.InsertText("x = 2\n");
					form.Controller.SelectAll();
					// SelectAll then CommentLines prefixes each line with a quote, giving "'x =
					// 2\n'Value = 1".
					form.Controller.CommentLines();
					// The bare \r in the message is expected to show as \r\n in the output box.
					form.OutputMessage = "Line 1\rLine 2";
					Field<SimpleButton>(form, "_okButton").PerformClick();
				});

				Assert.Equal(DialogResult.OK, result);
				Assert.Equal("Line 1\r\nLine 2", Field<MemoEdit>(form, "_scriptOutputTextBox").Text);
			}
			Assert.Equal("Value = 1", shown);
			Assert.True(editEnabled);
			Assert.Equal("'x = 2\n'Value = 1", _onPrint.Code);
			Assert.True(_onPrint.HasChanged);
			// DressedCode wraps the stored body in Sub OnPrint() and End Sub with \r line ends,
			// while the body keeps its own \n.
			Assert.Equal("Sub OnPrint()\r'x = 2\n'Value = 1\rEnd Sub\r", _onPrint.DressedCode);
		}

		[Fact]
		public void ScriptAssistant_InsertsTheChosenItemAtTheCaret()
		{
			string text = null, description = null;
			using (ScriptEditorForm form = CreateForm())
			{
				Drive(form, () =>
				{
					Choose(form, "OnPrint");
					ScriptEditorUserControl editor = Editor(form);
					editor.SetSelection(0, 0);
					ScriptAssistantUserControl assistant = (ScriptAssistantUserControl)form.Controller.ScriptAssistant.Control;
					TreeView tree = Field<TreeView>(assistant, "_scriptAssistantObjectTree");
					// Selecting Now fills the description box, and Insert puts its InsertText at
					// the caret, in front of the existing text.
					tree.SelectedNode = AllNodes(tree.Nodes).First(node => node.Text == "Now");
					description = Field<MemoEdit>(assistant, "_scriptAssistantItemDescription").Text;
					Field<BarButtonItem>(assistant, "_scriptAssistantInsertScriptButton").PerformClick();
					text = editor.EditorText;
				});
			}
			Assert.Equal("The current date and time", description);
			Assert.Equal("Now()Value = 1", text);
		}

		[Fact]
		public void LibraryCommands_FollowTheLicensedEdition()
		{
			// Initial values are the opposite of the expected ones, so an action that never ran
			// cannot pass.
			BarItemVisibility unlicensed = BarItemVisibility.Always, licensed = BarItemVisibility.Never;
			bool saveEnabled = true;
			using (ScriptEditorForm form = CreateForm())
			{
				Drive(form, () =>
				{
					Choose(form, "OnPrint");
					unlicensed = Field<BarButtonItem>(form, "_fileMenu_Add_New_Library").Visibility;
				});
			}
			// The second form is built after the edition changes, so the same menu item is
			// compared across editions.
			SetLicensedEdition("Automation");
			using (ScriptEditorForm form = CreateForm())
			{
				Drive(form, () =>
				{
					Choose(form, "OnPrint");
					licensed = Field<BarButtonItem>(form, "_fileMenu_Add_New_Library").Visibility;
					saveEnabled = Field<BarButtonItem>(form, "_fileMenu_Save_Library").Enabled;
				});
			}
			Assert.Equal(BarItemVisibility.Never, unlicensed);
			Assert.Equal(BarItemVisibility.Always, licensed);
			Assert.False(saveEnabled);
		}

		[Fact]
		public void VaultLibrary_IsChangedOnlyOnceCheckedOut_AndSavedAndCheckedIn()
		{
			SetLicensedEdition("Automation");
			// With the library's path in the vault, edits need a check-out first.
			_store.Vault.Add(_library.Name);
			string refused = null, accepted = null;
			bool saveAndCheckIn = false;
			using (ScriptEditorForm form = CreateForm())
			{
				Drive(form, () =>
				{
					Choose(form, "Common");
					ScriptEditorUserControl editor = Editor(form);
					editor.SetSelection(0, 0);
					// The store refuses the check-out at first, so the text must stay exactly as
					// loaded from disk.
					form.Controller.CommentLines();
					refused = editor.EditorText;

					_store.AnswerCheckOut = true;
					// Once the check-out is accepted, the same command comments the caret's line.
					// The first line already starts with a quote, so it becomes "'' Pads text".
					form.Controller.CommentLines();
					accepted = editor.EditorText;
					saveAndCheckIn = Field<BarButtonItem>(form, "_fileMenu_SaveAndCheckin_Library").Enabled;
					// Writes the file to disk and records the path in the store's CheckedIn list.
					form.Controller.SaveAndCheckinLibrary();
				});
			}
			Assert.Equal(LibraryCode.Replace("\r\n", "\n"), refused);
			Assert.StartsWith("'' Pads text", accepted);
			Assert.True(saveAndCheckIn);
			Assert.StartsWith("'' Pads text", File.ReadAllText(_library.Name));
			Assert.Equal(new[] { _library.Name }, _store.CheckedIn);
		}

		[Fact]
		public void ReloadMessage_ReadsTheLibraryAgain()
		{
			string reloaded = null;
			using (ScriptEditorForm form = CreateForm())
			{
				Drive(form, () =>
				{
					Choose(form, "Common");
					// The file is changed on disk behind the editor; the message that follows
					// makes the form read it again.
					File.WriteAllText(_library.Name, "Sub Changed()\r\nEnd Sub");
					// 0x0400 is the start of the application-defined window message range. WndProc
					// is protected, so the message is handed to it directly by reflection rather
					// than posted.
					Message message = Message.Create(form.Handle, 0x0400 + 43, IntPtr.Zero, IntPtr.Zero);
					typeof(ScriptEditorForm).GetMethod("WndProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(form, new object[] { message });
					// The reloaded text comes back with \n line ends, and the item no longer
					// counts as changed.
					reloaded = Editor(form).EditorText;
				});
			}
			Assert.Equal("Sub Changed()\nEnd Sub", reloaded);
			Assert.False(_library.HasChanged);
		}

		[Fact]
		public void ScriptLibraries_AreListedInTheAssistant_FromProfessionalOn()
		{
			string[] unlicensed = null, licensed = null;
			using (ScriptEditorForm form = CreateForm())
			{
				// The form is never shown here, so the assistant is expected to be filled while
				// the form is built.
				unlicensed = AssistantNodes(form);
			}
			SetLicensedEdition("Professional");
			using (ScriptEditorForm form = CreateForm())
			{
				licensed = AssistantNodes(form);
			}
			Assert.DoesNotContain("Common", unlicensed);
			// Helper is marked <InsertIgnore>; "Sub Reset : End Sub" is split at the colon.
			Assert.Equal(new[] { "Functions", "Now", "Library", "Common", "Pad", "Reset" }, licensed);
		}

		private static string[] AssistantNodes(ScriptEditorForm form)
		{
			ScriptAssistantUserControl assistant = (ScriptAssistantUserControl)form.Controller.ScriptAssistant.Control;
			// Compared as an ordered array, so the order in which AllNodes walks the tree matters
			// to the assertion.
			return AllNodes(Field<TreeView>(assistant, "_scriptAssistantObjectTree").Nodes).Select(node => node.Text).ToArray();
		}
	}
}
