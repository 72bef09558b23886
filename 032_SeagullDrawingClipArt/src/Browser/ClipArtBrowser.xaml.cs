using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Seagull.Drawing.ClipArt.Collections;

namespace Seagull.Drawing.ClipArt.Browser
{
    /// <summary>
    /// The clip art dialog: searches the picture collections for a term (remembered in the recent
    /// searches), shows the results with their thumbnails and the selected one's preview and
    /// details, and on Select gives the selected picture's SVG text as <see cref="SelectedClipArt"/>.
    /// </summary>
    public partial class ClipArtBrowser : Window
    {
        #region Member Variables
        // Results beyond this many are not shown.
        private const int ResultLimit = 200;
        private readonly ImageSearchController _controller;
        private readonly RecentSearchList _recentSearches = new RecentSearchList();
        private readonly ObservableCollection<ClipArtImage> _results = new ObservableCollection<ClipArtImage>();
        private string _searchTerm;
        #endregion

        #region Constructors
        public ClipArtBrowser()
        {
            InitializeComponent();

            // No parent control: the controller raises its events on pool threads, and they are
            // handed to this window's thread here.
            _controller = new ImageSearchController(null) { ResultLimit = ResultLimit };
            _controller.OnSearchResultUpdate += (sender, e) => Dispatcher.BeginInvoke(new Action(() => AddResults(e)));
            _controller.OnSearchFinished += (sender, e) => Dispatcher.BeginInvoke(new Action(() => ShowFinished(e)));

            _recentSearches.LoadList();
            SearchBox.ItemsSource = _recentSearches;
            Results.ItemsSource = _results;

            CommandBindings.Add(new CommandBinding(ClipArtCommand.Search, (sender, e) => Search(false), CanSearch));
            CommandBindings.Add(new CommandBinding(ClipArtCommand.RefreshSearch, (sender, e) => Search(true), CanSearch));
            CommandBindings.Add(new CommandBinding(ClipArtCommand.Select, (sender, e) => SelectClipArt(), HasSelection));
            CommandBindings.Add(new CommandBinding(ClipArtCommand.BrowseWebPage, (sender, e) => BrowseWebPage(), HasSelection));
            CommandBindings.Add(new CommandBinding(ClipArtCommand.SaveAs, (sender, e) => SaveAs(), HasSelection));
            Closed += (sender, e) => _controller.StopSearches();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The SVG text of the picture chosen; null until one is.
        /// </summary>
        public string SelectedClipArt { get; private set; }

        private ClipArtImage Selected
        {
            get { return Results.SelectedItem as ClipArtImage; }
        }
        #endregion

        #region Commands
        private void CanSearch(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !string.IsNullOrWhiteSpace(SearchBox.Text);
        }

        private void HasSelection(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Selected != null;
        }

        private void Search(bool refresh)
        {
            _searchTerm = SearchBox.Text.Trim();
            _recentSearches.AddSearchItem(_searchTerm);
            _recentSearches.SaveList();
            SearchBox.Text = _searchTerm;
            _results.Clear();
            Status.Text = string.Empty;
            _controller.Search(_searchTerm, refresh);
        }

        private void AddResults(OnSearchResultsEventArgs e)
        {
            // A late batch of a search since replaced.
            if (e.SearchTerm != _searchTerm)
                return;
            foreach (PictureCollectionItem item in e.ResultSet)
                _results.Add(ClipArtImage.FromPictureCollectionItem(Dispatcher, item, _controller, e.Refreshed));
        }

        private void ShowFinished(OnFinishEventArgs e)
        {
            if (e.SearchTerm == _searchTerm && e.Error != null)
                Status.Text = e.Error.Message;
        }

        private void SelectClipArt()
        {
            string svg = DownloadSvg(Selected);
            if (svg != null)
            {
                SelectedClipArt = svg;
                DialogResult = true;
            }
        }

        private void BrowseWebPage()
        {
            if (!string.IsNullOrEmpty(Selected.Link))
                Process.Start(new ProcessStartInfo(Selected.Link) { UseShellExecute = true });
        }

        private void SaveAs()
        {
            ClipArtImage selected = Selected;
            SaveFileDialog dialog = new SaveFileDialog { FileName = selected.Name, DefaultExt = ".svg", Filter = "SVG (*.svg)|*.svg" };
            if (dialog.ShowDialog(this) != true)
                return;
            string svg = DownloadSvg(selected);
            if (svg != null)
                File.WriteAllText(dialog.FileName, svg);
        }

        /// <summary>
        /// The picture's SVG text; null, with the reason shown, when it cannot be had.
        /// </summary>
        private string DownloadSvg(ClipArtImage image)
        {
            try
            {
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    return client.DownloadString(image.PreviewUri);
                }
            }
            catch (Exception e) when (e is WebException || e is ArgumentException)
            {
                Status.Text = e.Message;
                return null;
            }
        }
        #endregion
    }
}
