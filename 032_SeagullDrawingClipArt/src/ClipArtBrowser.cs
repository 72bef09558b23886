namespace Seagull.Drawing.ClipArt
{
	/// <summary>
	/// Seagull.Drawing.ClipArt _ClipArtBrowser - accessor to hosting BarTender dialog
	/// This class is referenced by the BarTender designer
	/// </summary>
	public class ClipArtBrowser
	{
		/// <summary>
		/// Displays the dialog and returns the SVG string of the selected image
        /// Returns null if the users selects Cancel
		/// </summary>
        public string ShowBrowser(System.IntPtr parentHwnd)
        {
            // Setting Owner to the native host handle keeps the WPF dialog modal over the host. A
            // zero handle leaves it unowned.
            Browser.ClipArtBrowser browser = new Browser.ClipArtBrowser();
            System.Windows.Interop.WindowInteropHelper windowInteropHelper = new System.Windows.Interop.WindowInteropHelper(browser);
            if (parentHwnd != System.IntPtr.Zero)
            {
                windowInteropHelper.Owner = parentHwnd;
            }
            bool? dialogResult = browser.ShowDialog();
            // Only an explicit true result returns the selection. Cancel or closing the dialog
            // gives null.
            if(dialogResult.HasValue && dialogResult.Value)
                return browser.SelectedClipArt;

            return null;
        }
	}
}
