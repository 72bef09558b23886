/*
 * Makes a check box that stands for one of two strings in data entry. Reading BoundValue gives
 * CheckedValue or UncheckedValue, and assigning it sets Checked. Every Checked change raises
 * BoundValueChanged. UpdateSize fits the control either to its preferred size or to the glyph plus
 * the wrapped text. A transparent back colour is handled by painting the form and sibling controls
 * first.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Seagull.Forms;
using Seagull.Forms.Controls;

namespace Seagull.Forms.Controls
{
   public class DataEntryCheckBox : CheckBox, IDataEntrySingleBinding, IAutoSizableDataEntryControl, ITransparentControl
   {
      public string UncheckedValue
      {
         get;
         set;
      }

      public string CheckedValue
      {
         get;
         set;
      }

      public bool IsAutoWidth
      {
         get;
         set;
      }

      /// <summary>
      /// The base handler runs first, so listeners see the new Checked state. Setting BoundValue
      /// also raises this event whenever it changes Checked.
      /// </summary>
      protected override void OnCheckedChanged(EventArgs e)
      {
         base.OnCheckedChanged(e);

         if( BoundValueChanged != null )
         {
            BoundValueChanged(this, e);
         }
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         // The form background and overlapping siblings are drawn before the normal paint, so the
         // box appears to sit on whatever lies behind it.
         if( this.BackColor == Color.Transparent )
         {
            DataEntryControlUtility.PaintFormBackground(this, e);

            DataEntryControlUtility.DrawSiblingsOnBackground(this, e.Graphics);
         }

         base.OnPaint(e);
      }

      #region IDataEntrySingleBinding Members

      public event EventHandler BoundValueChanged;

      public string BoundValue
      {
         get
         {
            return (Checked) ? CheckedValue : UncheckedValue;
         }
         set
         {
            // The comparison ignores case, and any value other than CheckedValue leaves the box
            // unchecked.
            Checked = (String.Compare(value, CheckedValue, true) == 0);
         }
      }

      #endregion

      public void UpdateSize()
      {
         if( IsAutoWidth )
         {
            this.Size = this.PreferredSize;
         }
         else
         {
            // With a fixed width, the text wraps within the space left after the glyph. The height
            // follows the text, and the width only ever grows.
            Size checkBoxSize;
            using( Graphics g = this.CreateGraphics() )
            {
               checkBoxSize = CheckBoxRenderer.GetGlyphSize(g, System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
            }

            if( !String.IsNullOrEmpty(this.Text) )
            {
               int horizontalPadding = 6;
               int verticalPadding = 5;
               int minWidth = checkBoxSize.Width + horizontalPadding;
               // For example, a 13-pixel glyph gives minWidth 19, so a 100-pixel box wraps its
               // text in 81 pixels. Math.Max keeps the width at 1 or more.
               int textWidth = Math.Max(1, this.Width - minWidth);
               SizeF textSize = DataEntryControlUtility.MeasureText(this, this.Text, textWidth);
               this.Height = Math.Max(checkBoxSize.Height, (int)(textSize.Height) + verticalPadding);
               if( this.Width < (minWidth + (int)(textSize.Width)) )
               {
                  this.Width = minWidth + (int)(textSize.Width);
               }
            }
            else
            {
               this.Height = checkBoxSize.Height;
               if( this.Width < checkBoxSize.Width )
               {
                  this.Width = checkBoxSize.Width;
               }
            }
         }
      }
   }
}
