/*
 * Drives the rich text editor dialog through its own ribbon and menu items and checks the RTF it
 * hands back. The items are reached by reflection on private field names. Each test builds the
 * form and hands Drive an action that runs on a timer tick once the modal dialog is shown. Results
 * are captured in locals and asserted after ShowDialog returns. An exception inside the action is
 * caught and rethrown only after the dialog closes. TextOf and CreateForm convert between plain
 * text and RTF with a throwaway RichTextBox.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Xunit;

namespace Seagull.Editors.RichText.Tests
{
	/// <summary>
	/// The rich text dialog as the label designer opens it: text in, formatting and merge fields
	/// through the ribbon, text out on Save and Exit.
	/// </summary>
	public class RichTextEditorFormTests
	{
		/// <summary>
		/// GetField returns null for an unknown name, so renaming a designer field breaks these
		/// tests at run time with a NullReferenceException, not at compile time.
		/// </summary>
		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		/// <summary>
		/// Shows the dialog and runs the action once it is up; the dialog is closed afterwards unless
		/// the action closed it.
		/// </summary>
		private static DialogResult Drive(Form form, Action action)
		{
			Exception failure = null;
			// This is the Windows Forms timer, so Tick runs on the UI thread inside the dialog's
			// message loop, where the controls may be touched.
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (sender, e) =>
			{
				// Stopped before the action so a slow action is not entered again by a later tick.
				timer.Stop();
				try
				{
					action();
				}
				catch (Exception ex)
				{
					// Held until ShowDialog has returned, so the dialog still gets closed first
					// and the failure then reaches the test with the original as inner exception.
					failure = ex;
				}
				// Abort closes a dialog the action left open, so a test never hangs. A test that
				// clicked Save and Exit or Exit without saving sees the form's own result instead.
				if (form.Visible)
					form.DialogResult = DialogResult.Abort;
			};
			// The timer starts only when Shown fires, so the action never runs before the dialog
			// is on screen.
			form.Shown += (sender, e) => timer.Start();
			DialogResult result;
			// The timer is disposed once ShowDialog returns, so no tick fires into a closed form.
			using (timer)
				result = form.ShowDialog();
			if (failure != null)
				throw new Exception("The action failed: " + failure.Message, failure);
			return result;
		}

		/// <summary>
		/// The plain text of an RTF document (Mono's rich text box adds line ends at the end).
		/// </summary>
		private static string TextOf(string rtf)
		{
			using (RichTextBox box = new RichTextBox { Rtf = rtf })
				return box.Text.TrimEnd('\n');
		}

		private static RichTextEditorForm CreateForm(string text)
		{
			RichTextEditorForm form = new RichTextEditorForm();
			// Letting a RichTextBox produce the RTF gives the form valid RTF for plain text
			// without writing control words by hand.
			using (RichTextBox box = new RichTextBox { Text = text })
				form.Rtf = box.Rtf;
			return form;
		}

		[Fact]
		public void Formatting_AndSaveAndExit_ReturnTheFormattedText()
		{
			bool bold = false;
			string rtf = null;
			using (RichTextEditorForm form = CreateForm("Best before date"))
			{
				SRichEditControl editor = Field<SRichEditControl>(form, "richEditControl");
				DialogResult result = Drive(form, () =>
				{
					// Offsets 0 to 4 select "Best", the word bold and upper case then act on.
					editor.Select(0, 4);
					Field<BarItem>(form, "ribbonGroupFont_toggleFontBoldItem").PerformClick();
					// Read while "Best" is still selected, before the case change.
					bold = editor.SelectionFont.Bold;
					Field<BarItem>(form, "caseMenuItem_Upper").PerformClick();
					Field<BarItem>(form, "applicationButtonSaveAndExit").PerformClick();
				});
				Assert.Equal(DialogResult.OK, result);
				rtf = form.Rtf;
			}
			Assert.True(bold);
			// Only the selection is upper-cased: "Best" becomes "BEST" and the rest is left alone.
			// The \b control word shows the bold survived the save.
			Assert.Equal("BEST before date", TextOf(rtf));
			Assert.Contains(@"\b", rtf);
		}

		[Fact]
		public void OpenAndSaveAndExit_GiveBackTheHostsTextAsItWas()
		{
			// The \'ab and \'bb hex escapes are the same chevron characters the merge field test
			// expects around a saved field name.
			const string host = @"{\rtf1\ansi Dear \'abName\'bb, \b welcome\b0 .\par}";
			string rtf;
			using (RichTextEditorForm form = new RichTextEditorForm { Rtf = host })
			{
				Drive(form, () => Field<BarItem>(form, "applicationButtonSaveAndExit").PerformClick());
				rtf = form.Rtf;
			}
			// Both RTF strings are reduced to plain text by the same RichTextBox and compared,
			// since the saved RTF need not match the host's byte for byte. Only the bold run is
			// then checked literally.
			using (RichTextBox expected = new RichTextBox { Rtf = host })
			using (RichTextBox saved = new RichTextBox { Rtf = rtf })
				Assert.Equal(expected.Text, saved.Text);
			Assert.Contains(@"\b welcome\b0", rtf);
		}

		[Fact]
		public void FontName_FollowsASelectionThatRunsPastTheEmptyLastLine()
		{
			object fontName = null;
			string editorFont = null;
			using (RichTextEditorForm form = CreateForm("Best before\n"))
			{
				SRichEditControl editor = Field<SRichEditControl>(form, "richEditControl");
				Drive(form, () =>
				{
					editor.Select(0, 4);
					Field<BarItem>(form, "ribbonGroupFont_toggleFontBoldItem").PerformClick();
					// Starts at the end of the text and runs two characters past it, beyond the
					// empty last line; the font name box must then match the editor's own font.
					editor.Select(editor.TextLength, 2);
					fontName = Field<BarEditItem>(form, "ribbonGroupFont_changeFontNameItem").EditValue;
					editorFont = editor.Font.Name;
				});
			}
			Assert.Equal(editorFont, fontName);
		}

		[Fact]
		public void MergeFields_AreInsertedByName_AndShownAsCodesOrRecordValues()
		{
			string codes = null, first = null, second = null;
			bool readOnly = false, insertInMerged = true;
			string rtf;
			// Offset 5 in "Dear , welcome." is just before the comma, where the field goes.
			using (RichTextEditorForm form = CreateForm("Dear , welcome."))
			{
				// City has no record values and is not inserted; only Name is filled per record.
				form.DatabaseFields.AddRange(new[] { "Name", "City" });
				form.Records.Add(new Dictionary<string, string> { { "Name", "Ann" } });
				form.Records.Add(new Dictionary<string, string> { { "Name", "Bob" } });
				SRichEditControl editor = Field<SRichEditControl>(form, "richEditControl");
				Drive(form, () =>
				{
					editor.Select(5, 0);
					PopupMenu fields = Field<PopupMenu>(form, "popupMenuDatabaseFields");
					// The field is picked from the popup by caption, so its menu items are
					// expected to carry the database field names.
					fields.ItemLinks.Single(link => link.Item.Caption == "Name").Item.PerformClick();

					Field<BarItem>(form, "ribbonGroupView_FieldCodesItem").PerformClick();
					codes = editor.Text.TrimEnd('\n');
					// Merged view shows the first record, Ann, makes the editor read only and
					// disables field insertion; Next then moves to Bob.
					Field<BarItem>(form, "ribbonGroupView_MergedDataItem").PerformClick();
					first = editor.Text.TrimEnd('\n');
					readOnly = editor.ReadOnly;
					insertInMerged = Field<BarItem>(form, "ribbonGroupMergedFields_insertDatabaseField").Enabled;
					Field<BarItem>(form, "ribbonButtonItem_Next").PerformClick();
					second = editor.Text.TrimEnd('\n');
					Field<BarItem>(form, "applicationButtonSaveAndExit").PerformClick();
				});
				rtf = form.Rtf;
			}
			Assert.Equal("Dear { MERGEFIELD Name }, welcome.", codes);
			Assert.Equal("Dear Ann, welcome.", first);
			Assert.Equal("Dear Bob, welcome.", second);
			Assert.True(readOnly);
			Assert.False(insertInMerged);
			// Saving from merged view still writes the field, not a record value: the name between
			// chevrons.
			Assert.Equal("Dear \u00abName\u00bb, welcome.", TextOf(rtf));
		}

		[Fact]
		public void Zoom_StepsThroughTheMenuValues_AndShowsInTheStatusBar()
		{
			float zoomIn = 0, zoomOut = 0;
			string caption = null;
			using (RichTextEditorForm form = CreateForm("x"))
			{
				SRichEditControl editor = Field<SRichEditControl>(form, "richEditControl");
				Drive(form, () =>
				{
					// From 150 %, Zoom In steps to the next menu value, 200 %, seen as factor 2
					// and as the caption "200 %". From 25 %, Zoom Out stays at 0.25 and does not
					// go below it.
					Field<BarItem>(form, "zoomMenuItem_150").PerformClick();
					Field<BarItem>(form, "zoomMenuItem_In").PerformClick();
					zoomIn = editor.ZoomFactor;
					caption = Field<BarItem>(form, "ribbonButtonItem_Zoom").Caption;
					Field<BarItem>(form, "zoomMenuItem_25").PerformClick();
					Field<BarItem>(form, "zoomMenuItem_Out").PerformClick();
					zoomOut = editor.ZoomFactor;
				});
			}
			Assert.Equal(2f, zoomIn);
			Assert.Equal("200 %", caption);
			Assert.Equal(0.25f, zoomOut);
		}

		[Fact]
		public void FormatPainter_GivesTheNextSelectionTheFormatPickedUp()
		{
			bool painted = false, stillOn = true;
			using (RichTextEditorForm form = CreateForm("one two"))
			{
				SRichEditControl editor = Field<SRichEditControl>(form, "richEditControl");
				Drive(form, () =>
				{
					editor.Select(0, 3);
					editor.SelectionFont = new Font(editor.Font, FontStyle.Italic);
					BarCheckItem painter = Field<BarCheckItem>(form, "ribbonGroupClipboard_FormatPainter");
					painter.PerformClick();
					editor.Select(4, 3);
					// OnMouseUp is protected, so it is invoked by reflection to raise the mouse-up
					// on the newly selected "two" that the painter acts on.
					MethodInfo mouseUp = typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
					mouseUp.Invoke(editor, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
					painted = editor.SelectionFont.Italic;
					// The painter works once: after applying the italic it is unchecked.
					stillOn = painter.Checked;
				});
			}
			Assert.True(painted);
			Assert.False(stillOn);
		}

		[Fact]
		public void QuickAccessMenu_AddsAndRemovesToolbarCommands()
		{
			int withClear = 0, without = 0;
			bool undoChecked = false;
			using (RichTextEditorForm form = CreateForm("x"))
			{
				DevExpress.XtraBars.Ribbon.RibbonControl ribbon = Field<DevExpress.XtraBars.Ribbon.RibbonControl>(form, "ribbonControl");
				BarItem clear = Field<BarItem>(form, "applicationButtonClear");
				DialogResult result = Drive(form, () =>
				{
					// Undo starts on the quick access toolbar, so its menu item is already
					// checked.
					undoChecked = Field<BarCheckItem>(form, "quickAccessMenuItem_Undo").Checked;
					// The Clear item toggles: the first click adds exactly one toolbar link for
					// the Clear button, the second removes it.
					Field<BarItem>(form, "quickAccessMenuItem_Clear").PerformClick();
					withClear = ribbon.Toolbar.ItemLinks.Count(link => link.Item == clear);
					Field<BarItem>(form, "quickAccessMenuItem_Clear").PerformClick();
					without = ribbon.Toolbar.ItemLinks.Count(link => link.Item == clear);
					// Exit without saving closes the dialog with Cancel, so Drive's Abort is never
					// needed here.
					Field<BarItem>(form, "applicationButtonExitWithoutSaving").PerformClick();
				});
				Assert.Equal(DialogResult.Cancel, result);
			}
			Assert.True(undoChecked);
			Assert.Equal(1, withClear);
			Assert.Equal(0, without);
		}
	}
}
