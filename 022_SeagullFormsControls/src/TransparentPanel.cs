/*
 * Makes a panel that allows a transparent back colour and starts with one.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Seagull.Forms.Controls
{
   public class TransparentPanel : Panel, ITransparentControl
   {
      public TransparentPanel()
      {
         SetStyle(ControlStyles.SupportsTransparentBackColor, true);
         BackColor = Color.Transparent;
      }
   }
}
