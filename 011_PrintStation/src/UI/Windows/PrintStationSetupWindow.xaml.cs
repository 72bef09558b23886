using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PrintStation.Support;

namespace PrintStation.UI.Windows
{
    /// <summary>
    /// The administrative setup: the sites and the options. Changes go straight into the AppData;
    /// OK saves them and raises Accepted, Cancel reloads the saved settings and raises Canceled.
    /// </summary>
    public partial class PrintStationSetupWindow : UserControl
    {
        private AppData _appData;

        /// <summary>
        /// The sites as they were when setup opened, by id: name, folder, filter and visibility.
        /// </summary>
        private Dictionary<Guid, string> _initialSites = new Dictionary<Guid, string>();

        public PrintStationSetupWindow()
        {
            InitializeComponent();
        }

        public event Action<object> Accepted;

        public event EventHandler Canceled;

        /// <summary>
        /// True when sites were added or removed since setup opened, so the documents the engine
        /// keeps open must be loaded again.
        /// </summary>
        public bool RequiresDocumentCacheReload
        {
            get
            {
                return _appData != null && !new HashSet<Guid>(_appData.PublicLibraries.PrintSiteDataCollection.Select(s => s.Id)).SetEquals(_initialSites.Keys);
            }
        }

        /// <summary>
        /// Shows the settings of appData with the given tab selected.
        /// </summary>
        public void Initialize(int lastSetupTab, AppData appData)
        {
            _appData = appData;
            _initialSites = appData.PublicLibraries.PrintSiteDataCollection.ToDictionary(s => s.Id, Describe);
            DataContext = appData;
            _passwordBox.Password = appData.AdminPassword;
            ShowSites(null);
            _tabControl.SelectedIndex = lastSetupTab >= 0 && lastSetupTab < _tabControl.Items.Count ? lastSetupTab : 0;
        }

        private static string Describe(PrintSiteData site)
        {
            return string.Join("\n", site.Name, site.Location, site.FilterString, site.IsPublicRootFolder);
        }

        private void ShowSites(PrintSiteData selected)
        {
            _sitesListBox.ItemsSource = null;
            _sitesListBox.ItemsSource = _appData.PublicLibraries.PrintSiteDataCollection;
            _sitesListBox.SelectedItem = selected;
        }

        private void SitesListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PrintSiteData site = _sitesListBox.SelectedItem as PrintSiteData;
            _sitePanel.DataContext = site;
            _sitePanel.IsEnabled = site != null;
            _siteOptions.LoadPanel();
        }

        private void ButtonAddSite_Click(object sender, RoutedEventArgs e)
        {
            PrintSiteData site = new PrintSiteData { Name = Properties.Resources.Control_PrintSiteDefaultSeed, Location = string.Empty };
            _appData.PublicLibraries.PrintSiteDataCollection.Add(site);
            ShowSites(site);
        }

        private void ButtonRemoveSite_Click(object sender, RoutedEventArgs e)
        {
            PrintSiteData site = _sitesListBox.SelectedItem as PrintSiteData;
            if (site != null)
            {
                _appData.PublicLibraries.PrintSiteDataCollection.Remove(site);
                ShowSites(null);
            }
        }

        /// <summary>
        /// Sites whose settings differ from when setup opened are marked changed, so that saving
        /// builds them again.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            foreach (PrintSiteData site in _appData.PublicLibraries.PrintSiteDataCollection)
            {
                string initial;
                if (!_initialSites.TryGetValue(site.Id, out initial) || initial != Describe(site))
                {
                    site.HasChanged = true;
                }
            }

            _appData.AdminPassword = _passwordBox.Password;
            _appData.LastSetupTab = _tabControl.SelectedIndex;
            _appData.Save();

            if (Accepted != null)
            {
                Accepted(this);
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            _appData.Reload();
            if (Canceled != null)
            {
                Canceled(this, EventArgs.Empty);
            }
        }
    }
}
