/*
 * Covers the script document model built from XML and in code. It also covers the view options
 * round trip through storage and their dialog, and the name check of the new library dialog. The
 * XML test shows which flags default when elements are missing and that an unknown language throws
 * XmlException. The folder test shows that object name, data source position and read-only set on
 * a folder reach the scripts below it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Seagull.Editors.Script.Tests
{
	/// <summary>
	/// The documents and view settings the editor works on, and the new-library dialog.
	/// </summary>
	public class ScriptModelTests : EditorTestBase
	{
		[Fact]
		public void DocumentXml_FlagsDefaultToTrue_AndNamesLoseTheirDots()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<ScriptDocumentItem><Name>Text.1</Name><Description /><Language>JavaScript</Language><IsDressed>false</IsDressed>" +
				"<ItemType>item,objectscript</ItemType><DataSourceGUID>0f8fad5b-d9cb-469f-a165-70867728950e</DataSourceGUID><Code>a = 1;</Code></ScriptDocumentItem>");

			// ReadOnly and IsSelectable are absent from this XML, so both default to true.
			ScriptDocumentItem item = new ScriptDocumentItem(doc.DocumentElement);

			// The dot in Text.1 becomes an underscore.
			Assert.Equal("Text_1", item.Name);
			Assert.Equal(ScriptLanguage.JavaScript, item.Language);
			Assert.True(item.ReadOnly);
			Assert.True(item.IsSelectable);
			Assert.False(item.IsDressed);
			// Not dressed, so DressedCode is the code as written, and the caret starts after it at
			// 6, the length of "a = 1;".
			Assert.Equal("a = 1;", item.DressedCode);
			Assert.Equal(6, item.CaretPosition);
			Assert.Equal(ScriptDocumentItem.ScriptDocumentItemType.Item | ScriptDocumentItem.ScriptDocumentItemType.ObjectScript, item.ItemType);
			Assert.Equal(new Guid("0f8fad5b-d9cb-469f-a165-70867728950e"), item.DataSourceGuid);

			doc.LoadXml("<ScriptDocumentItem><Name>x</Name><Description /><Language>perl</Language></ScriptDocumentItem>");
			// perl is not a known language, so construction throws.
			Assert.Throws<XmlException>(() => new ScriptDocumentItem(doc.DocumentElement));
		}

		[Fact]
		public void ObjectFolder_GivesItsScriptsItsObjectName_AndReadOnlyIsInherited()
		{
			ScriptDocumentFolder root = new ScriptDocumentFolder("Document", string.Empty);
			ScriptDocumentFolder text = new ScriptDocumentFolder("Text 1", string.Empty) { ObjectName = "Text 1", DataSourcePosition = 2 };
			ScriptDocumentItem script = new ScriptDocumentItem("OnIdentify", string.Empty, ScriptLanguage.VBScript, true);
			root.Add(text);
			text.Add(script);

			// Set on the root after the tree is built, yet the script then reads true, so
			// read-only is reached through the parents.
			root.ReadOnly = true;

			Assert.Equal("Text 1", script.ObjectName);
			Assert.Equal(2, script.DataSourcePosition);
			Assert.True(script.ReadOnly);
			// The full name joins the folder names and the item name with dots, root first.
			Assert.Equal("Document.Text 1.OnIdentify", script.GetFullName());
			// Folders derive from items, so the subfolder is listed along with the script.
			Assert.Equal(new ScriptDocumentItem[] { text, script }, root.AllScriptDocumentItems);
			// The empty code of this dressed script comes out as an empty Sub named after it, with
			// \r line ends.
			Assert.Equal("Sub OnIdentify()\rEnd Sub\r", script.DressedCode);
		}

		[Fact]
		public void ViewOptions_AreStoredAndReadBack_AndTheDialogShowsAndReturnsThem()
		{
			ViewOptions options = new ViewOptions { TabSize = 5, UseSpacesAsTabs = false, ShowGuides = true, ShowLineNumbers = true, Theme = Themes.Dark, Font = new Font("Courier New", 12, FontStyle.Bold) };
			// A fresh instance reads these values back, so the constructor loads from the stored
			// settings.
			options.SaveAllValues();

			ViewOptions read = new ViewOptions();
			Assert.Equal(5, read.TabSize);
			Assert.False(read.UseSpacesAsTabs);
			Assert.True(read.ShowGuides);
			Assert.True(read.ShowLineNumbers);
			Assert.Equal(Themes.Dark, read.Theme);
			Assert.Equal(12, read.Font.SizeInPoints);
			Assert.True(read.Font.Bold);

			using (ViewOptionsDialog dialog = new ViewOptionsDialog())
			{
				dialog.DataIn(read);
				ViewOptions result = dialog.DataOut();
				// DataOut returns the very object given to DataIn, updated from the dialog, not a
				// copy.
				Assert.Same(read, result);
				Assert.Equal(5, result.TabSize);
				Assert.False(result.UseSpacesAsTabs);
				Assert.Equal(Themes.Dark, result.Theme);
				Assert.Equal(12, result.Font.SizeInPoints);
				Assert.True(result.Font.Bold);
				Assert.False(result.Font.Italic);
			}
		}

		[Fact]
		public void NewLibraryDialog_RefusesANameInUse_AfterEscapingIt()
		{
			string folder = Path.Combine(Path.GetTempPath(), "NewLibrary" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				// This file stands for the name a:b with its colon escaped as &#3A;, so the typed
				// name must be escaped the same way to find the clash.
				File.WriteAllText(Path.Combine(folder, "a&#3A;b.BTVBScript"), string.Empty);
				using (NewScriptLibraryDialog dialog = new NewScriptLibraryDialog(new FolderLibraryStore(), folder))
				{
					Button ok = Field<Button>(dialog, "_ok");
					Label error = Field<Label>(dialog, "_errorMessagelabel");

					dialog.ScriptLibraryName = "a:b";
					Assert.False(ok.Enabled);
					// The message quotes the name as typed, unescaped.
					Assert.Equal("A library with the name 'a:b' already exists. Enter a different name.", error.Text);

					dialog.ScriptLibraryName = "c";
					Assert.True(ok.Enabled);
					// A name of only spaces is refused too.
					dialog.ScriptLibraryName = "  ";
					Assert.False(ok.Enabled);
				}
			}
			finally
			{
				// Deleted in finally so a failed assertion does not leave the folder behind.
				Directory.Delete(folder, true);
			}
		}
	}
}
