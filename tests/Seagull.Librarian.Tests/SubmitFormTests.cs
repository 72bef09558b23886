using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Seagull.Librarian.Tests
{
	/// <summary>
	/// The check-in and comment dialog, shown modally (under Xvfb). Without a vault database only
	/// the comment modes, which ask the vault nothing, come up.
	/// </summary>
	[Collection("Machine files")]
	public class SubmitFormTests
	{
		[Fact]
		public void APathOutsideTheVault_ClosesTheDialogAtOnce()
		{
			using (SubmitForm form = new SubmitForm(Path.Combine(Path.GetTempPath(), "a.btw"), SubmitForm.SubmitMode.CheckIn))
			{
				Assert.Equal(DialogResult.Cancel, form.ShowDialog());
			}
		}

		[Fact]
		public void EditComment_TakesTheCommentOnlyWhenItIsNotBlank()
		{
			using (SubmitForm form = new SubmitForm("lib://Labels/a.btw?r2", SubmitForm.SubmitMode.EditComment))
			{
				RichTextBox comments = null;
				Button submit = null;
				bool enabledAtFirst = true, enabledByBlank = false, openAfterBlank = false;
				string title = null, file = null;
				int messages;
				DialogResult result = Ui.Drive(form, form.ShowDialog, null, out messages,
					() =>
					{
						comments = Ui.Find<RichTextBox>(form, "textBoxComments");
						submit = Ui.Find<Button>(form, "buttonSubmit");
						title = form.Text;
						file = Ui.Find<TextBox>(form, "textBoxFile").Text;
						enabledAtFirst = submit.Enabled;
						comments.Text = "   ";
						enabledByBlank = submit.Enabled;
						submit.PerformClick();
					},
					() =>
					{
						openAfterBlank = form.Visible && !submit.Enabled;
						comments.Text = "New logo";
						submit.PerformClick();
					});

				Assert.Equal("Edit Comment", title);
				Assert.Equal("lib://Labels/a.btw", file);
				Assert.False(enabledAtFirst);
				// Typing checks only the length; the click checks the text itself.
				Assert.True(enabledByBlank);
				Assert.True(openAfterBlank);
				Assert.Equal(DialogResult.OK, result);
				Assert.Equal("New logo", form.Comments);
				Assert.Equal(0, messages);
			}
		}

		[Fact]
		public void WithoutTheRightToComment_TheDialogClosesWithAMessage()
		{
			// Everyone may view and edit, but not comment (0x200).
			MachineFiles.WriteSecurity("12");
			try
			{
				using (SubmitForm form = new SubmitForm("lib://Labels/a.btw", SubmitForm.SubmitMode.EditComment))
				{
					int messages;
					DialogResult result = Ui.Drive(form, form.ShowDialog, new[] { "OK" }, out messages);

					Assert.Equal(DialogResult.Cancel, result);
					Assert.Equal(1, messages);
				}
			}
			finally
			{
				File.Delete(MachineFiles.SecurityFile);
			}
		}
	}
}
