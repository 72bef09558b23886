using System;
using PrintStation.Controls.HistoryNavigator.Helpers;
using PrintStation.DocumentLibrary;
using PrintStation.UI.Windows;

namespace PrintStation.HistoryItems
{
    /// <summary>
    /// A place the station showed: a folder of a site. Two entries are the same place when they are
    /// of the same kind, of the same site (by id) and of the same folder (ignoring case).
    /// </summary>
    public abstract class HistoryItem : IHistoryItem
    {
        public ISite Site { get; set; }

        public string Folder { get; set; }

        /// <summary>
        /// Whether the folder tree showed its root nodes.
        /// </summary>
        public bool ShowRootFolder { get; set; }

        public bool AreEqual(IHistoryItem other)
        {
            HistoryItem item = other as HistoryItem;
            if (item == null || item.GetType() != GetType())
            {
                return false;
            }

            Guid siteId = Site == null ? Guid.Empty : Site.SiteId;
            Guid otherSiteId = item.Site == null ? Guid.Empty : item.Site.SiteId;
            return siteId == otherSiteId && string.Equals(Folder ?? string.Empty, item.Folder ?? string.Empty, StringComparison.CurrentCultureIgnoreCase);
        }
    }

    /// <summary>
    /// The home view: the sites, or the root of the only site.
    /// </summary>
    public class HomeHistoryItem : HistoryItem
    {
    }

    /// <summary>
    /// A folder of a site, with the browser's scroll position there.
    /// </summary>
    public class SiteHistoryItem : HistoryItem
    {
        public double VerticalScrollBarOffset { get; set; }
    }

    /// <summary>
    /// The administrative setup.
    /// </summary>
    public class AdminHistoryItem : HistoryItem
    {
        public PrintStationSetupWindow AdminWindow { get; set; }
    }
}
