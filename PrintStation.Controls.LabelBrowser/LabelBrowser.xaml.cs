using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using PrintStation.Controls.CustomToolTip;
using PrintStation.Controls.LabelBrowser.Core;
using PrintStation.Controls.LabelBrowser.Events;

namespace PrintStation.Controls.LabelBrowser
{
    /// <summary>
    /// Shows items as thumbnails or tiles, as the view dictionary in Resources sets, filtered by
    /// SearchString and ordered by Sorter. Changes to Items show after RefreshBrowser.
    /// </summary>
    public partial class LabelBrowser : UserControl
    {
        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register(
            "Zoom", typeof(double), typeof(LabelBrowser), new PropertyMetadata(125.0));

        public static readonly DependencyProperty ShowExtensionProperty = DependencyProperty.Register(
            "ShowExtension", typeof(bool), typeof(LabelBrowser), new PropertyMetadata(false));

        public static readonly DependencyProperty TileViewColumnsProperty = DependencyProperty.Register(
            "TileViewColumns", typeof(int), typeof(LabelBrowser), new PropertyMetadata(1));

        /// <summary>
        /// The items ItemRequested was raised for since the last Clear.
        /// </summary>
        private readonly HashSet<IBrowserItem> _requested = new HashSet<IBrowserItem>();
        private string _searchString = string.Empty;
        private string _errorText = string.Empty;
        private IComparer<IBrowserItem> _sorter;
        private DateTime _lastClick = DateTime.MinValue;

        public LabelBrowser()
        {
            InitializeComponent();
            Items = new ObservableCollection<IBrowserItem>();
        }

        #region Events

        public event EventHandler<BrowserItemClickedEventArgs> ItemClicked;

        public event EventHandler<BrowserItemRequestedEventArgs> ItemRequested;

        #endregion

        #region Properties

        public ObservableCollection<IBrowserItem> Items { get; private set; }

        /// <summary>
        /// The item size the view templates bind to.
        /// </summary>
        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        public bool ShowExtension
        {
            get { return (bool)GetValue(ShowExtensionProperty); }
            set { SetValue(ShowExtensionProperty, value); }
        }

        public int TileViewColumns
        {
            get { return (int)GetValue(TileViewColumnsProperty); }
            set { SetValue(TileViewColumnsProperty, value); }
        }

        /// <summary>
        /// True: one click raises ItemClicked; false: a double click does.
        /// </summary>
        public bool SingleClickToPrint { get; set; }

        /// <summary>
        /// Clicks within this time after a click that raised ItemClicked are ignored.
        /// </summary>
        public int ClickWaitMilliseconds { get; set; }

        /// <summary>
        /// Shown instead of ErrorText when a search leaves no item.
        /// </summary>
        public string NoSearchItemsFoundString { get; set; }

        /// <summary>
        /// The message shown over the items, e.g. for an empty folder.
        /// </summary>
        public string ErrorText
        {
            get { return _errorText; }
            set
            {
                _errorText = value ?? string.Empty;
                UpdateMessage(_listBox.Items.Count);
            }
        }

        /// <summary>
        /// Only items whose name holds this text (ignoring case) are shown.
        /// </summary>
        public string SearchString
        {
            get { return _searchString; }
            set
            {
                _searchString = value ?? string.Empty;
                RefreshBrowser();
            }
        }

        /// <summary>
        /// The order of the items; null keeps the order they were added in.
        /// </summary>
        public IComparer<IBrowserItem> Sorter
        {
            get { return _sorter; }
            set
            {
                _sorter = value;
                RefreshBrowser();
            }
        }

        public bool ShowBrowserItems
        {
            get { return _listBox.Visibility == Visibility.Visible; }
            set { _listBox.Visibility = value ? Visibility.Visible : Visibility.Hidden; }
        }

        public double BrowserListBoxScrollBarVerticalOffset
        {
            get
            {
                ScrollViewer viewer = FindScrollViewer(_listBox);
                return viewer == null ? 0 : viewer.VerticalOffset;
            }
            set
            {
                ScrollViewer viewer = FindScrollViewer(_listBox);
                if (viewer != null)
                {
                    viewer.ScrollToVerticalOffset(value);
                }
            }
        }

        #endregion

        #region Public methods

        public void Clear()
        {
            Items.Clear();
            _requested.Clear();
            RefreshBrowser();
        }

        /// <summary>
        /// Shows the items that match the search in the sorter's order, and raises ItemRequested
        /// for each shown item not requested before.
        /// </summary>
        public void RefreshBrowser()
        {
            IEnumerable<IBrowserItem> shown = Items.Where(Matches);
            if (_sorter != null)
            {
                shown = shown.OrderBy(i => i, _sorter);
            }

            List<IBrowserItem> list = shown.ToList();
            _listBox.ItemsSource = list;
            UpdateMessage(list.Count);

            foreach (IBrowserItem item in list.Where(i => _requested.Add(i)))
            {
                EventHandler<BrowserItemRequestedEventArgs> requested = ItemRequested;
                if (requested != null)
                {
                    requested(this, new BrowserItemRequestedEventArgs(item));
                }
            }
        }

        #endregion

        #region Private methods

        private bool Matches(IBrowserItem item)
        {
            return _searchString.Length == 0
                || (item.Name != null && item.Name.IndexOf(_searchString, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        private void UpdateMessage(int shownCount)
        {
            bool searchFoundNothing = shownCount == 0 && _searchString.Length > 0 && Items.Count > 0;
            _messageTextBlock.Text = searchFoundNothing ? NoSearchItemsFoundString : _errorText;
        }

        private void Click(MouseButtonEventArgs e)
        {
            ListBoxItem container = ItemsControl.ContainerFromElement(_listBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            IBrowserItem item = container == null ? null : container.DataContext as IBrowserItem;
            if (item == null || (DateTime.Now - _lastClick).TotalMilliseconds < ClickWaitMilliseconds)
            {
                return;
            }

            _lastClick = DateTime.Now;
            EventHandler<BrowserItemClickedEventArgs> clicked = ItemClicked;
            if (clicked != null)
            {
                clicked(this, new BrowserItemClickedEventArgs(item));
            }
        }

        private void ListBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (SingleClickToPrint)
            {
                Click(e);
            }
        }

        private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!SingleClickToPrint)
            {
                Click(e);
            }
        }

        /// <summary>
        /// Items with their own tool tip look get it here; the item's ShowToolTip turns it on.
        /// </summary>
        private void ListBoxItem_Loaded(object sender, RoutedEventArgs e)
        {
            ListBoxItem container = (ListBoxItem)sender;
            ICustomToolTipData data = container.DataContext as ICustomToolTipData;
            if (data != null && data.CustomToolTipResourceDictionary != null && data.CustomToolTipResourceDictionary.Contains("ToolTipTemplate"))
            {
                container.ToolTip = new ContentControl { Content = data, ContentTemplate = (DataTemplate)data.CustomToolTipResourceDictionary["ToolTipTemplate"] };
                container.SetBinding(ToolTipService.IsEnabledProperty, new Binding("ShowToolTip"));
            }
        }

        private static ScrollViewer FindScrollViewer(DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                ScrollViewer viewer = child as ScrollViewer ?? FindScrollViewer(child);
                if (viewer != null)
                {
                    return viewer;
                }
            }
            return null;
        }

        #endregion
    }
}
