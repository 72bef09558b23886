using System.Windows.Forms;
using Seagull.Framework.Utility;

namespace Seagull.Framework.Controls
{
	/// <summary>
	/// Base of the framework's Windows Forms: the chosen user interface language is applied before the
	/// form loads its resources.
	/// </summary>
	public class FrameworkForm : Form
	{
		/// <summary>
		/// Creates the form.
		/// </summary>
		public FrameworkForm()
		{
			CultureSupport.UpdateCurrentUICulture();
		}
	}
}
