using System;

namespace PrintStation.Controls.HistoryNavigator.Helpers
{
    /// <summary>
    /// A move through the history: the entry moved to and the entry left.
    /// </summary>
    public class HistoryEventArgs : EventArgs
    {
        public HistoryEventArgs(IHistoryItem currentNavigationItem, IHistoryItem lastViewedNavigationItem)
        {
            CurrentNavigationItem = currentNavigationItem;
            LastViewedNavigationItem = lastViewedNavigationItem;
        }

        public IHistoryItem CurrentNavigationItem { get; private set; }

        public IHistoryItem LastViewedNavigationItem { get; private set; }
    }
}
