using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Seagull.Editors.RichText.Tests
{
	/// <summary>
	/// The field views of the editor over a formatted document with several fields on a line.
	/// </summary>
	public class FieldViewTests
	{
		[Fact]
		public void CodesAndMergedData_AreMadeFromTheNamesAndGiveThemBackWithTheirFormatting()
		{
			using (Form form = new Form())
			using (RichTextBox source = new RichTextBox { Text = "Hi \u00abFirst\u00bb,\n\u00abCity\u00bb \u00abZip\u00bb" })
			{
				SRichEditControl editor = new SRichEditControl { Dock = DockStyle.Fill };
				form.Controls.Add(editor);
				form.Show();
				source.Select(0, 2);
				source.SelectionFont = new Font(source.Font, FontStyle.Bold);
				editor.DocumentRtf = source.Rtf;
				string lines = editor.Text;

				editor.FieldView = MergeFieldView.FieldCodes;
				Assert.Equal("Hi { MERGEFIELD First },\n{ MERGEFIELD City } { MERGEFIELD Zip }", editor.Text.TrimEnd('\n'));
				editor.MergeRecord = new Dictionary<string, string> { { "First", "Ann" }, { "City", "Oslo" } };
				editor.FieldView = MergeFieldView.MergedData;
				Assert.Equal("Hi Ann,\nOslo ", editor.Text.TrimEnd('\n'));

				string text = source.Text;
				source.Rtf = editor.DocumentRtf;
				Assert.Equal(text, source.Text.TrimEnd('\n'));
				Assert.Contains(@"\b Hi", source.Rtf);
				// The views and reads of the document add no empty line to it.
				editor.FieldView = MergeFieldView.FieldNames;
				editor.DocumentRtf = editor.DocumentRtf;
				Assert.Equal(lines, editor.Text);
			}
		}
	}
}
