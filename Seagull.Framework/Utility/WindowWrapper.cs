using System;
using System.Windows.Forms;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Lets a window handle (for example of a WPF window) own a Windows Forms dialog.
	/// </summary>
	public class WindowWrapper : IWin32Window
	{
		/// <summary>
		/// Wraps a window handle.
		/// </summary>
		public WindowWrapper(IntPtr handle)
		{
			Handle = handle;
		}

		/// <inheritdoc/>
		public IntPtr Handle { get; private set; }
	}
}
