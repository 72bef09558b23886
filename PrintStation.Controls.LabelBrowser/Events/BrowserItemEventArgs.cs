using System;
using PrintStation.Controls.LabelBrowser.Core;

namespace PrintStation.Controls.LabelBrowser.Events
{
    /// <summary>
    /// An item was clicked (or double-clicked, as the browser is set).
    /// </summary>
    public class BrowserItemClickedEventArgs : EventArgs
    {
        public BrowserItemClickedEventArgs(IBrowserItem clickedItem)
        {
            ClickedItem = clickedItem;
        }

        public IBrowserItem ClickedItem { get; private set; }
    }

    /// <summary>
    /// An item is shown for the first time, so the host may load its preview and comment.
    /// </summary>
    public class BrowserItemRequestedEventArgs : EventArgs
    {
        public BrowserItemRequestedEventArgs(IBrowserItem requestedItem)
        {
            RequestedItem = requestedItem;
        }

        public IBrowserItem RequestedItem { get; private set; }
    }
}
