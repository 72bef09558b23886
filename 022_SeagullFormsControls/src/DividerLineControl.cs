using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Seagull.Forms.Controls
{
	/// <summary>
	/// An etched divider made of a highlight line and a shadow line. An optional caption breaks a
	/// horizontal line, and a square area draws vertically.
	/// </summary>
	public class DividerLineControl : System.Windows.Forms.Control, ITransparentControl
	{
		public DividerLineControl()
		{
			// This control shouldn't receive focus.
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		public DataEntryControlAlignment Alignment { get; set; }

		private const float Thickness = 2.0f;

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (this.BackColor == Color.Transparent)
			{
				// A transparent control paints the form's background itself instead of using the
				// base fill.
				DataEntryControlUtility.PaintFormBackground(this, e);
			}
			else
			{
				base.OnPaintBackground(e);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle r = this.ClientRectangle;
			Pen hilitePen = new Pen(SystemColors.ButtonHighlight, Thickness);
			Pen shadowPen = new Pen(SystemColors.ButtonShadow, 1.0f);

			if (r.Height >= r.Width)
			{
				// vertical
				int left = r.Left + (r.Width/2);
				// The two-pixel highlight sits one pixel right of the shadow, which ends two
				// pixels short, to give the sunken look.
				e.Graphics.DrawLine(hilitePen, left+1, r.Top, left+1, r.Bottom);
				e.Graphics.DrawLine(shadowPen, left, r.Top, left, r.Bottom-2);
			}
			else
			{
				// horizontal
				int top = r.Top + (r.Height/2);

				if (!string.IsNullOrEmpty(this.Text))
				{
					// we'll reserve a certain amount of space at each end
					// for the text.  The rest will be occupied by the divider
					// line.
					SizeF textSize = e.Graphics.MeasureString(Text, Font);
					// Adding one pixel covers the fraction lost when truncating the measured
					// width.
					int width = ((int)textSize.Width)+1;

					// 7 pixels on each side to exclude from the divider area - separation
					// from any label.
					Rectangle textRectangle = Rectangle.Inflate(r, -7, 0);
					StringFormat sfCustomText = new StringFormat();
					// The caption stays on one line and is not cut off if it overruns its
					// rectangle.
					sfCustomText.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
					sfCustomText.LineAlignment = StringAlignment.Near;
					if (this.RightToLeft == RightToLeft.Yes)
					{
						sfCustomText.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
					}

					// Default alignment follows RightToLeft: left-to-right puts the caption at the
					// left.
					if (Alignment == DataEntryControlAlignment.Left ||
						Alignment == DataEntryControlAlignment.Default && RightToLeft == RightToLeft.No)
					{
						// The divider line should start at the left, with the text immediately after it.
						textRectangle.Width = width;
					}
					else if (Alignment == DataEntryControlAlignment.Right ||
						Alignment == DataEntryControlAlignment.Default && RightToLeft == RightToLeft.Yes)
					{
						// the divider line should start at the right, with the text immediately before it.
						textRectangle.X = textRectangle.Right - width;
						textRectangle.Width = width;
					}
					else
					{
						// the divider line should be centered, with the text immediately in the center.
						textRectangle.X = textRectangle.Left + (textRectangle.Width-width)/2;
						// For example, a 200-pixel inset area with a 50-pixel caption puts it 75
						// pixels in from the inset left edge.
						textRectangle.Width = width;
					}
					e.Graphics.DrawLine(hilitePen, r.Left, top+1, textRectangle.Left, top+1);
					e.Graphics.DrawLine(shadowPen, r.Left, top, textRectangle.Left, top);
					e.Graphics.DrawString(Text, Font, new SolidBrush(ForeColor), textRectangle, sfCustomText);
					e.Graphics.DrawLine(hilitePen, textRectangle.Right, top+1, r.Right, top+1);
					e.Graphics.DrawLine(shadowPen, textRectangle.Right, top, r.Right-2, top);
				}
				else
				{
					e.Graphics.DrawLine(hilitePen, r.Left, top+1, r.Right, top+1);
					e.Graphics.DrawLine(shadowPen, r.Left, top, r.Right-2, top);
				}
			}
		}
	}
}
