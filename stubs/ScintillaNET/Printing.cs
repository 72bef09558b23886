// Stand-in for ScintillaNET 2.x: printing the editor's text in its font, page by page.
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace ScintillaNET
{
	public class Printing
	{
		private readonly Scintilla _s;
		private int _nextLine;

		internal Printing(Scintilla scintilla)
		{
			_s = scintilla;
			PrintDocument = new PrintDocument();
			PrintDocument.BeginPrint += (sender, e) => _nextLine = 0;
			PrintDocument.PrintPage += PrintPage;
		}

		/// <summary>The document that prints the text; its DocumentName is the job's name.</summary>
		public PrintDocument PrintDocument { get; private set; }

		/// <summary>Prints the text, first asking for the printer when showPrintDialog is set.</summary>
		public void Print(bool showPrintDialog)
		{
			if (showPrintDialog)
			{
				using (PrintDialog dialog = new PrintDialog { Document = PrintDocument, UseEXDialog = true })
				{
					if (dialog.ShowDialog(_s.FindForm()) != DialogResult.OK)
					{
						return;
					}
				}
			}
			PrintDocument.Print();
		}

		public void PrintPreview()
		{
			using (PrintPreviewDialog dialog = new PrintPreviewDialog { Document = PrintDocument })
			{
				dialog.ShowDialog(_s.FindForm());
			}
		}

		private void PrintPage(object sender, PrintPageEventArgs e)
		{
			string[] lines = _s.Text.Replace("\t", new string(' ', System.Math.Max(1, _s.Indentation.TabWidth))).Split('\n');
			float lineHeight = _s.Font.GetHeight(e.Graphics);
			float y = e.MarginBounds.Top;
			while (_nextLine < lines.Length && y + lineHeight <= e.MarginBounds.Bottom)
			{
				e.Graphics.DrawString(lines[_nextLine++], _s.Font, Brushes.Black, e.MarginBounds.Left, y, StringFormat.GenericTypographic);
				y += lineHeight;
			}
			e.HasMorePages = _nextLine < lines.Length;
		}
	}
}
