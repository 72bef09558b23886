using System.Windows.Forms;

namespace Seagull.Framework.About
{
	/// <summary>
	/// The About box: the program description with an OK button.
	/// </summary>
	public class AboutDialog : AboutBase
	{
		/// <summary>
		/// Creates the dialog.
		/// </summary>
		public AboutDialog()
		{
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = ok;
		}
	}
}
