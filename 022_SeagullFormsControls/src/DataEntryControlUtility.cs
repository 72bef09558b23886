using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.Utils;

namespace Seagull.Forms.Controls
{
	/// <summary>
	/// Helpers the data entry controls share: alignment conversion, sizing, lookups, transparent
	/// painting and value-change notices to the hosting window.
	/// </summary>
	public static class DataEntryControlUtility
	{
		private const int WM_COMMAND = 0x0111;

		private const int EN_CHANGE = 0x0300;

		/// <summary>
		/// Converts an editor alignment to a data entry alignment. Near and Far are the reading
		/// order's start and end, so under right-to-left Near is Right.
		/// </summary>
		public static DataEntryControlAlignment AlignmentFromDX(HorzAlignment alignment, RightToLeft rightToLeft)
		{
			bool rtl = rightToLeft == RightToLeft.Yes;
			switch (alignment)
			{
				case HorzAlignment.Near:
					return rtl ? DataEntryControlAlignment.Right : DataEntryControlAlignment.Left;
				case HorzAlignment.Far:
					return rtl ? DataEntryControlAlignment.Left : DataEntryControlAlignment.Right;
				case HorzAlignment.Center:
					return DataEntryControlAlignment.Center;
				default:
					return DataEntryControlAlignment.Auto;
			}
		}

		/// <summary>
		/// Converts a data entry alignment to an editor alignment; Auto and Default leave the
		/// editor's own.
		/// </summary>
		public static HorzAlignment AlignmentToDX(DataEntryControlAlignment alignment, RightToLeft rightToLeft)
		{
			bool rtl = rightToLeft == RightToLeft.Yes;
			switch (alignment)
			{
				case DataEntryControlAlignment.Left:
					return rtl ? HorzAlignment.Far : HorzAlignment.Near;
				case DataEntryControlAlignment.Right:
					return rtl ? HorzAlignment.Near : HorzAlignment.Far;
				case DataEntryControlAlignment.Center:
					return HorzAlignment.Center;
				default:
					return HorzAlignment.Default;
			}
		}

		/// <summary>
		/// Returns the narrowest width an input control can usefully have: room for a few
		/// characters of its font and the borders, and for a drop-down or spin button.
		/// </summary>
		public static int GetInputControlMinimumWidth(Control control, bool hasButton)
		{
			int width = TextRenderer.MeasureText("WWW", control.Font).Width + 8;
			return hasButton ? width + SystemInformation.VerticalScrollBarWidth : width;
		}

		/// <summary>
		/// Measures text in the control's font, wrapped at the given width.
		/// </summary>
		public static SizeF MeasureText(Control control, string text, int width)
		{
			return TextRenderer.MeasureText(text, control.Font, new Size(width, int.MaxValue), TextFormatFlags.WordBreak);
		}

		/// <summary>
		/// Finds the first control with the given name, searching child controls too when
		/// recursive; null when there is none.
		/// </summary>
		public static Control FindControl(Control.ControlCollection controls, string name, bool recursive)
		{
			return FindControl(controls, c => c.Name == name, recursive);
		}

		/// <summary>
		/// Finds the first control of the given type or a type derived from it.
		/// </summary>
		public static Control FindControl(Control.ControlCollection controls, Type type, bool recursive)
		{
			return FindControl(controls, type.IsInstanceOfType, recursive);
		}

		private static Control FindControl(Control.ControlCollection controls, Predicate<Control> match, bool recursive)
		{
			foreach (Control control in controls)
			{
				if (match(control))
				{
					return control;
				}
			}

			if (recursive)
			{
				foreach (Control control in controls)
				{
					Control found = FindControl(control.Controls, match, true);
					if (found != null)
					{
						return found;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Paints, under a control with a transparent back colour, the background of the first
		/// parent that is not transparent, so the form's colour or image shows through.
		/// </summary>
		public static void PaintFormBackground(Control control, PaintEventArgs e)
		{
			Control parent = control.Parent;
			Point offset = control.Location;
			while (parent != null && parent.BackColor == Color.Transparent && parent.Parent != null)
			{
				offset.Offset(parent.Location);
				parent = parent.Parent;
			}

			if (parent == null)
			{
				return;
			}

			using (Brush brush = new SolidBrush(parent.BackColor))
			{
				e.Graphics.FillRectangle(brush, control.ClientRectangle);
			}

			if (parent.BackgroundImage != null)
			{
				e.Graphics.DrawImage(parent.BackgroundImage, -offset.X, -offset.Y);
			}
		}

		/// <summary>
		/// Draws the visible siblings lying under a transparent control onto its background, so
		/// what is beneath it shows through.
		/// </summary>
		public static void DrawSiblingsOnBackground(Control control, Graphics graphics)
		{
			Control parent = control.Parent;
			if (parent == null)
			{
				return;
			}

			// Siblings after the control in the collection are lower in the z-order.
			for (int i = parent.Controls.Count - 1; i > parent.Controls.IndexOf(control); i--)
			{
				Control sibling = parent.Controls[i];
				if (!sibling.Visible || !sibling.Bounds.IntersectsWith(control.Bounds) || sibling.Width <= 0 || sibling.Height <= 0)
				{
					continue;
				}

				using (Bitmap bitmap = new Bitmap(sibling.Width, sibling.Height))
				{
					sibling.DrawToBitmap(bitmap, new Rectangle(Point.Empty, sibling.Size));
					graphics.DrawImage(bitmap, sibling.Left - control.Left, sibling.Top - control.Top);
				}
			}
		}

		/// <summary>
		/// Tells the hosting window that a control's value changed, the way an edit control does:
		/// WM_COMMAND with EN_CHANGE and the control's id. Nothing is sent without a window.
		/// </summary>
		public static void OnControlValueChanged(IntPtr hWndToNotify, int controlId = -1)
		{
			if (hWndToNotify != IntPtr.Zero)
			{
				SendMessage(hWndToNotify, WM_COMMAND, MakeWParam(controlId), IntPtr.Zero);
			}
		}

		/// <summary>
		/// Like OnControlValueChanged, but queues the notice instead of waiting for it.
		/// </summary>
		public static void PostControlValueChanged(IntPtr hWndToNotify, int controlId = -1)
		{
			if (hWndToNotify != IntPtr.Zero)
			{
				PostMessage(hWndToNotify, WM_COMMAND, MakeWParam(controlId), IntPtr.Zero);
			}
		}

		private static IntPtr MakeWParam(int controlId)
		{
			return new IntPtr((EN_CHANGE << 16) | (controlId & 0xFFFF));
		}

		[DllImport("user32.dll")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
	}
}
