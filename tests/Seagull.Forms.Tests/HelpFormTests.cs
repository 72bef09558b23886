/*
 * Tests the help dialog. HelpText turns line feeds into Windows line breaks and ignores null or
 * empty values. A single close button is both the accept and the cancel button, and clicking it
 * ends a modal showing with Cancel.
 */
using System.Windows.Forms;
using Xunit;

namespace Seagull.Forms.Tests
{
	public class HelpFormTests
	{
		[Fact]
		public void HelpTextIsShownWithWindowsLineBreaksAndKeptWhenEmpty()
		{
			using (var form = new HelpForm())
			{
				Control text = form.Controls["textBoxHelp"];
				form.HelpText = "First line\nSecond line";
				form.HelpText = null;
				form.HelpText = "";

				Assert.Equal("First line\r\nSecond line", text.Text);
				Assert.True(((TextBox)text).Multiline);
				Assert.Equal("Help", form.Text);
			}
		}

		[Fact]
		public void CloseButtonClosesTheDialogAsCancel()
		{
			using (var form = new HelpForm())
			{
				var close = (Button)form.Controls["buttonClose"];
				Assert.Same(close, form.AcceptButton);
				Assert.Same(close, form.CancelButton);

				form.Shown += (sender, e) => close.PerformClick();
				Assert.Equal(DialogResult.Cancel, form.ShowDialog());
			}
		}
	}
}
