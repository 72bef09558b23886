using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using Microsoft.Win32;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Window sizes and positions.
	/// </summary>
	public static class WindowUtility
	{
		private const string PositionKeyPath = @"Software\Seagull\Framework\WindowPositions";

		/// <summary>
		/// The size of a WPF element in device pixels.
		/// </summary>
		public static System.Windows.Size GetElementPixelSize(FrameworkElement element)
		{
			Matrix toDevice = Matrix.Identity;
			PresentationSource source = PresentationSource.FromVisual(element);
			if (source != null && source.CompositionTarget != null)
			{
				toDevice = source.CompositionTarget.TransformToDevice;
			}
			return (System.Windows.Size)toDevice.Transform(new Vector(element.ActualWidth, element.ActualHeight));
		}

		/// <summary>
		/// Restores the bounds saved for <paramref name="name"/> when they are on a screen.
		/// </summary>
		public static void LoadPosition(Form form, string name)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(PositionKeyPath + "\\" + name))
			{
				if (key == null)
				{
					return;
				}
				Rectangle bounds = new Rectangle((int)key.GetValue("Left", form.Left), (int)key.GetValue("Top", form.Top),
					(int)key.GetValue("Width", form.Width), (int)key.GetValue("Height", form.Height));
				if (Screen.FromRectangle(bounds).WorkingArea.IntersectsWith(bounds))
				{
					form.StartPosition = FormStartPosition.Manual;
					form.Bounds = bounds;
				}
			}
		}

		/// <summary>
		/// Saves the bounds of the form (its normal bounds when minimized or maximized) under <paramref name="name"/>.
		/// </summary>
		public static void SavePosition(Form form, string name)
		{
			Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(PositionKeyPath + "\\" + name))
			{
				key.SetValue("Left", bounds.Left);
				key.SetValue("Top", bounds.Top);
				key.SetValue("Width", bounds.Width);
				key.SetValue("Height", bounds.Height);
			}
		}
	}
}
