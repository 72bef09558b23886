using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Seagull.Forms.Controls
{
	/// <summary>
	/// Draws its Image scaled to fill the client area over whatever lies behind it.
	/// </summary>
	public class DataEntryStaticImage : Control
	{
		/// <summary>
		/// Gets or sets the image to be drawn in the background of this control.
		/// </summary>
		public Image Image { get; set; }

		public DataEntryStaticImage()
		{
			// This control shouldn't be able to get focus.
			this.SetStyle(ControlStyles.Selectable, false);
			this.SetStyle(ControlStyles.UserPaint
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.Image == null)
				return;

			Rectangle imageRectangle = new Rectangle(0, 0, this.Image.Width, this.Image.Height);
			// In a high-resolution environment, the frames encompassing the Data Entry Header were
			// being drawn incorrectly to account for the original low resolution width of the header. The frames were
			// being streched to accomodate the hi-res graphics. To correct this we need to update the source rectangle
			// coordinates to compensate for the 1px horizontal and 1px vertical differences between the 
			// Data Entry Header image-width/height and the width/height of its parent control. 
			if (Image.Width == ClientRectangle.Width + 1)
			{
				imageRectangle.X += 1;
				imageRectangle.Width -= 1;
			}
			if (Image.Height == ClientRectangle.Height + 1)
			{
				imageRectangle.Y += 1;
				imageRectangle.Height -= 1;
			}
			e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
			// Nearest-neighbour sampling keeps pixel edges hard when the image is scaled to the
			// client area.
			e.Graphics.DrawImage(Image, ClientRectangle, imageRectangle, GraphicsUnit.Pixel);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
			// The form background goes down first, then sibling controls, so the image is drawn
			// over what is actually behind it.
			DataEntryControlUtility.PaintFormBackground(this, e);
			DataEntryControlUtility.DrawSiblingsOnBackground(this, e.Graphics);
		}
	}
}
