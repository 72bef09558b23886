using System.ComponentModel;
using System.Windows;
using PrintStation.Controls.CustomToolTip;
using PrintStation.Controls.LabelBrowser.Core;
using PrintStation.DocumentLibrary;

namespace PrintStation.UI.Controls
{
    /// <summary>
    /// A site shown in the home view. SiteData, the site's root folder, arrives after the item is
    /// shown and raises PropertyChanged.
    /// </summary>
    public class HomeItem : IBrowserItem, ICustomToolTipData, INotifyPropertyChanged
    {
        private SiteData _siteData;

        public string Name { get; set; }

        /// <summary>
        /// The site.
        /// </summary>
        public object Data { get; set; }

        public bool ShowToolTip { get; set; }

        public bool ShowInfo { get; set; }

        public bool ShowComment { get; set; }

        public ResourceDictionary CustomToolTipResourceDictionary { get; set; }

        public SiteData SiteData
        {
            get { return _siteData; }
            set
            {
                _siteData = value;
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs("SiteData"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// False only for another home item of the same site (by id).
        /// </summary>
        public bool HasChanged(IBrowserItem oldVersion)
        {
            HomeItem old = oldVersion as HomeItem;
            PrintStation.DocumentLibrary.ISite site = Data as PrintStation.DocumentLibrary.ISite;
            PrintStation.DocumentLibrary.ISite oldSite = old == null ? null : old.Data as PrintStation.DocumentLibrary.ISite;
            return site == null || oldSite == null || site.SiteId != oldSite.SiteId;
        }
    }
}
