/*
 * A FlowLayoutPanel that starts with a transparent BackColor.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Seagull.Forms.Controls
{
	public class TransparentFlowLayoutPanel : FlowLayoutPanel, ITransparentControl
	{
		public TransparentFlowLayoutPanel()
		{
			// The TransparentFlowLayoutPanel will allow a transparent BackColor
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			// This must come after the style is enabled, or WinForms rejects the transparent
			// color.
			this.BackColor = Color.Transparent;
		}
	}
}
