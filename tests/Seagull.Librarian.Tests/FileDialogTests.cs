/*
 * Runs the FileDialog and FolderBrowser forms modally over a temporary folder holding a.xml, b.txt
 * and sub/c.xml. Each test hands Ui.Drive the form, its show method, an array of answers and
 * callbacks that work the controls found by name. The tests then check the listing and filtering,
 * the default extension, the refusal of missing files, the confirmation before replacing, the
 * folder and view remembered under a name, and the browser's result. Dispose removes the folder
 * and the dialog settings file so that remembered settings do not carry into other tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using FileDialog = Seagull.Librarian.FileDialog;

namespace Seagull.Librarian.Tests
{
	/// <summary>
	/// The open/save dialog and the folder browser over local folders, shown modally (under Xvfb).
	/// </summary>
	[Collection("Machine files")]
	public class FileDialogTests : IDisposable
	{
		private readonly TempFolder _folder = new TempFolder();
		private readonly string _sub;

		public FileDialogTests()
		{
			_folder.File("a.xml");
			_folder.File("b.txt");
			_folder.File(Path.Combine("sub", "c.xml"));
			_sub = Path.Combine(_folder.Path, "sub");
		}

		public void Dispose()
		{
			_folder.Dispose();
			File.Delete(MachineFiles.DialogFile);
		}

		/// <summary>
		/// Item texts in display order, so folders and files compare as arrays.
		/// </summary>
		private static string[] Listed(Form dialog)
		{
			return Ui.Find<ListView>(dialog, "listViewFiles").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
		}

		private FileDialog NewDialog()
		{
			// Filter index 0 shows XML files and index 1 shows everything. CheckFileExists makes
			// OK refuse names that do not exist, and DefaultExt turns a bare name into a .xml
			// name.
			return new FileDialog { InitialDirectory = _folder.Path, Filter = "XML Files (*.xml)|*.xml|All (*.*)|*.*", DefaultExt = "xml", CheckFileExists = true };
		}

		[Fact]
		public void Open_ListsFoldersAndMatchingFiles_AndGivesANameTheDefaultExtension()
		{
			using (FileDialog dialog = NewDialog())
			{
				string[] listed = null, all = null;
				bool vaultOffered = true;
				string title = null;
				int messages;
				DialogResult result = Ui.Drive(dialog, dialog.Open, null, out messages,
					() =>
					{
						listed = Listed(dialog);
						title = dialog.Text;
						vaultOffered = Ui.Find<Button>(dialog, "buttonVault").Visible;
						Ui.Find<ComboBox>(dialog, "comboBoxFilter").SelectedIndex = 1;
						all = Listed(dialog);
						Ui.Find<TextBox>(dialog, "textBoxFileName").Text = "a";
						Ui.Find<Button>(dialog, "buttonOK").PerformClick();
					});

				// Folders come before files, and b.txt appears only under the second filter. The
				// typed a gains .xml and is joined to the current folder.
				Assert.Equal(new[] { "sub", "a.xml" }, listed);
				Assert.Equal(new[] { "sub", "a.xml", "b.txt" }, all);
				Assert.Equal("Open a physical file", title);
				Assert.False(vaultOffered);
				Assert.Equal(DialogResult.OK, result);
				Assert.Equal(Path.Combine(_folder.Path, "a.xml"), dialog.FileName);
			}
		}

		[Fact]
		public void Open_RefusesAMissingFile_AndOpensAFolderNamed()
		{
			using (FileDialog dialog = NewDialog())
			{
				bool openAfterMissing = false;
				string folder = null;
				string[] listed = null;
				int messages;
				DialogResult result = Ui.Drive(dialog, dialog.Open, new[] { "OK" }, out messages,
					() =>
					{
						Ui.Find<TextBox>(dialog, "textBoxFileName").Text = "missing";
						Ui.Find<Button>(dialog, "buttonOK").PerformClick();
						openAfterMissing = dialog.Visible;
						Ui.Find<TextBox>(dialog, "textBoxFileName").Text = "sub";
						Ui.Find<Button>(dialog, "buttonOK").PerformClick();
						folder = Ui.Find<TextBox>(dialog, "textBoxFolder").Text;
						listed = Listed(dialog);
					});

				// The missing name gives one message and leaves the dialog open. A folder name
				// navigates into that folder instead of closing the dialog, and the final result
				// is Cancel.
				Assert.Equal(1, messages);
				Assert.True(openAfterMissing);
				Assert.Equal(_sub, folder);
				Assert.Equal(new[] { "c.xml" }, listed);
				Assert.Equal(DialogResult.Cancel, result);
			}
		}

		[Fact]
		public void Save_AsksBeforeReplacingAFile()
		{
			using (FileDialog dialog = NewDialog())
			{
				dialog.FileName = Path.Combine(_folder.Path, "a.xml");
				bool openAfterNo = false;
				string name = null;
				int messages;
				// OK on an existing file asks before replacing it. The first answer, No, keeps the
				// dialog open, and the second OK is answered Yes, giving two messages and a result
				// of OK.
				DialogResult result = Ui.Drive(dialog, dialog.Save, new[] { "No", "Yes" }, out messages,
					() =>
					{
						name = Ui.Find<TextBox>(dialog, "textBoxFileName").Text;
						Ui.Find<Button>(dialog, "buttonOK").PerformClick();
						openAfterNo = dialog.Visible;
					},
					() => Ui.Find<Button>(dialog, "buttonOK").PerformClick());

				Assert.Equal("a.xml", name);
				Assert.True(openAfterNo);
				Assert.Equal(2, messages);
				Assert.Equal(DialogResult.OK, result);
				Assert.Equal(Path.Combine(_folder.Path, "a.xml"), dialog.FileName);
			}
		}

		[Fact]
		public void FolderAndView_AreRememberedUnderAName()
		{
			using (FileDialog dialog = NewDialog())
			{
				int messages;
				Ui.Drive(dialog, dialog.Open, null, out messages,
					() =>
					{
						Ui.Find<ComboBox>(dialog, "comboBoxView").SelectedIndex = 1;
						Ui.Find<TextBox>(dialog, "textBoxFileName").Text = Path.Combine("sub", "c.xml");
						Ui.Find<Button>(dialog, "buttonOK").PerformClick();
					});
				// Saved under Tests. Loading an unknown name leaves InitialDirectory null and the
				// Details view, while loading Tests restores the folder and the List view chosen
				// at index 1.
				dialog.SavePathSettings("Tests");
				dialog.SaveViewSettings("Tests");
			}

			using (FileDialog dialog = new FileDialog())
			{
				dialog.LoadPathSettings("Other");
				dialog.LoadViewSettings("Other");
				Assert.Null(dialog.InitialDirectory);
				Assert.Equal(View.Details, Ui.Find<ListView>(dialog, "listViewFiles").View);

				dialog.LoadPathSettings("Tests");
				dialog.LoadViewSettings("Tests");
				Assert.Equal(_folder.Path, dialog.InitialDirectory);
				Assert.Equal(View.List, Ui.Find<ListView>(dialog, "listViewFiles").View);
			}
		}

		[Fact]
		public void FolderBrowser_GivesTheSelectedFolderElseTheOneShown()
		{
			using (FolderBrowser browser = new FolderBrowser { StartingFolder = _folder.Path })
			{
				string[] listed = null;
				int messages;
				DialogResult result = Ui.Drive(browser, browser.ShowDialog, null, out messages,
					() =>
					{
						listed = Listed(browser);
						Ui.Find<ListView>(browser, "listViewFiles").Items[0].Selected = true;
						Ui.Find<Button>(browser, "buttonOK").PerformClick();
					});

				// Only folders are listed. SelectedPath is the selected item's folder, or with
				// nothing selected the folder shown.
				Assert.Equal(new[] { "sub" }, listed);
				Assert.Equal(DialogResult.OK, result);
				Assert.Equal(_sub, browser.SelectedPath);

				browser.StartingFolder = _folder.Path;
				result = Ui.Drive(browser, browser.ShowDialog, null, out messages,
					() => Ui.Find<Button>(browser, "buttonOK").PerformClick());
				Assert.Equal(_folder.Path, browser.SelectedPath);
			}
		}
	}
}
