/*
 * Table layout panel that first allows and then applies a transparent background; WinForms rejects
 * Transparent unless the style is enabled first.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Seagull.Forms.Controls
{
    public class TransparentTableLayoutPanel : TableLayoutPanel, ITransparentControl
    {
        public TransparentTableLayoutPanel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }
    }
}
