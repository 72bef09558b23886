/*
 * Makes a label that draws its own text inside Padding and resizes itself to that text. A change
 * to Text or Font, or a resize, runs UpdateSize, which measures with the same format flags that
 * OnPaint draws with. Those flags come from the base Label through reflection, with the renderer's
 * own padding removed. A paragraph label keeps its width and grows in height, while other labels
 * fit both dimensions to the text. A transparent back colour paints the form and sibling controls
 * behind the text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace Seagull.Forms.Controls
{
   public class DataEntryLabel : System.Windows.Forms.Label, ITransparentControl
   {
      /// <summary>
      /// Gets or sets the name of this control's linked control.
      /// </summary>
      public string LinkedControlName
      {
         get;
         set;
      }

      /// <summary>
      /// Gets this control's linked control.
      /// </summary>
      public System.Windows.Forms.Control LinkedControl
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets a value indicating whether to define a multi-line label.
      /// </summary>
      public bool IsParagraph
      {
         get;
         set;
      }

      /// <summary>
      /// For a paragraph label a new width changes the wrapping, so the height is measured again
      /// before the base raises Resize.
      /// </summary>
      protected override void OnResize(EventArgs e)
      {
         UpdateSize();
         base.OnResize(e);
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         // The bounds are shrunk by Padding here, because the format flags have the renderer's own
         // padding removed.
         Rectangle bounds = this.ClientRectangle;
         bounds.X += this.Padding.Left;
         bounds.Y += this.Padding.Top;
         bounds.Width -= this.Padding.Horizontal;
         bounds.Height -= this.Padding.Vertical;
         TextFormatFlags textFormatFlags = GetTextFormatFlags();
         // A disabled label takes its colour from the renderer's internal disabled colour, derived
         // from BackColor, or falls back to ControlDark.
         Color textColor = this.Enabled ? this.ForeColor : GetDisabledTextColor();
         TextRenderer.DrawText(e.Graphics, this.Text, this.Font, bounds, textColor, textFormatFlags);
      }

      protected override void OnPaintBackground(PaintEventArgs e)
      {
         if (this.BackColor == Color.Transparent)
         {
            DataEntryControlUtility.PaintFormBackground(this, e);
            DataEntryControlUtility.DrawSiblingsOnBackground(this, e.Graphics);
         }
         else
         {
            base.OnPaintBackground(e);
         }
      }

      public override string Text
      {
         get
         {
            return base.Text;
         }

         set
         {
            // Re-measuring is skipped when the new text equals the current text, while a null on
            // either side always counts as a change.
            if( base.Text == null || value == null || !base.Text.Equals(value) )
            {
               base.Text = value;
               UpdateSize();
            }
         }
      }

      public override Font Font
      {
         get
         {
            return base.Font;
         }

         set
         {
            if( base.Font == null || value == null || !base.Font.Equals(value) )
            {
               base.Font = value;
               UpdateSize();
            }
         }
      }

      /// <summary>
      /// This method is the only place the label's size is set. Setting Size raises OnResize, which
      /// calls it again, and the size comparison at the end stops that loop once the measured size
      /// is stable.
      /// </summary>
      private void UpdateSize()
      {
         Size size = this.Size;
         using( Graphics g = this.CreateGraphics() )
         {
            TextFormatFlags textFormatFlags = GetTextFormatFlags();
            SizeF textSize;
            if( IsParagraph )
            {
               // A paragraph label wraps to its current width less horizontal padding, and the
               // unbounded height lets every line count. Its width stays unchanged.
               textSize = TextRenderer.MeasureText(g, this.Text, this.Font, new Size(this.Width - this.Padding.Horizontal, Int32.MaxValue), textFormatFlags);
            }
            else
            {
               // Unbounded space gives the single-line extent of the text, so the width is set
               // from the text as well.
               textSize = TextRenderer.MeasureText(g, this.Text, this.Font, new Size(Int32.MaxValue, Int32.MaxValue), textFormatFlags);   
               size.Width = (int)Math.Ceiling(textSize.Width) + this.Padding.Horizontal;
            }
            size.Height = (int)Math.Ceiling(textSize.Height) + this.Padding.Vertical;
         }
         // Assigning only on a real change keeps the OnResize call from running again.
         if( size != this.Size )
         {
            this.Size = size;
         }
      }

      private TextFormatFlags GetTextFormatFlags()
      {
         TextFormatFlags textFormatFlags = TextFormatFlags.Default;
         // The label's own non-public method supplies flags that match its TextAlign, wrapping and
         // mnemonic settings. If it cannot be found, Default is used.
         System.Reflection.MethodInfo createTextFormatFlags = typeof(Label).GetMethod("CreateTextFormatFlags", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null, Type.EmptyTypes, null);
         if( createTextFormatFlags != null )
         {
            textFormatFlags = (TextFormatFlags)createTextFormatFlags.Invoke(this, new object[0]);            
         }
         // Removing the renderer's padding and adding NoPadding makes the measured size equal the
         // drawn size, so Padding alone sets the gap to the edge.
         textFormatFlags &= ~TextFormatFlags.LeftAndRightPadding;
         textFormatFlags |= TextFormatFlags.NoPadding;
         return textFormatFlags;
      }

      private Color GetDisabledTextColor()
      {
         Color color = SystemColors.ControlDark;
         // The TextRenderer.DisabledTextColor method is internal and you cannot access it directly in .NET 4
         System.Reflection.MethodInfo textRendererDisabledTextColor = typeof(TextRenderer).GetMethod("DisabledTextColor", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null, new Type[] { typeof(Color) }, null);
         if( textRendererDisabledTextColor != null )
         {
            color = (Color)textRendererDisabledTextColor.Invoke(null, new object[] { this.BackColor });
         }
         return color;
      }
   }
}
