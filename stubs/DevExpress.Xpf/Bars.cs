// Stand-in for DevExpress WPF: DevExpress.Xpf.Bars, bar items (commands with text and glyph), their links, popup menus and the bar manager.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Bars
{
    public enum LinkContainerType
    {
        None,
        Bar,
        MainMenu,
        StatusBar,
        Menu,
        PopupMenu,
        ApplicationMenu,
        RibbonPageGroup,
        RibbonQuickAccessToolbar,
        RibbonPageHeader
    }

    public class ItemClickEventArgs : RoutedEventArgs
    {
        public BarItem Item { get; private set; }

        public BarItemLink Link { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>A command shown in bars, menus and ribbons through links.</summary>
    public abstract class BarItem : FrameworkContentElement
    {
        public static readonly DependencyProperty ContentProperty = Dp.Register<BarItem, object>("Content");

        public static readonly DependencyProperty GlyphProperty = Dp.Register<BarItem, ImageSource>("Glyph");

        public static readonly DependencyProperty LargeGlyphProperty = Dp.Register<BarItem, ImageSource>("LargeGlyph");

        public static readonly DependencyProperty IsVisibleProperty = Dp.Register<BarItem, bool>("IsVisible", true);

        public static readonly DependencyProperty HintProperty = Dp.Register<BarItem, object>("Hint");

        public static readonly DependencyProperty CommandProperty = Dp.Register<BarItem, ICommand>("Command");

        public static readonly DependencyProperty CommandParameterProperty = Dp.Register<BarItem, object>("CommandParameter");

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public ImageSource Glyph
        {
            get { return (ImageSource)GetValue(GlyphProperty); }
            set { SetValue(GlyphProperty, value); }
        }

        /// <summary>The image shown where the item is drawn large (such as a ribbon group).</summary>
        public ImageSource LargeGlyph
        {
            get { return (ImageSource)GetValue(LargeGlyphProperty); }
            set { SetValue(LargeGlyphProperty, value); }
        }

        /// <summary>False hides every link to the item.</summary>
        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        /// <summary>The tool tip text.</summary>
        public object Hint
        {
            get { return GetValue(HintProperty); }
            set { SetValue(HintProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public event ItemClickEventHandler ItemClick;
    }

    public class BarButtonItem : BarItem
    {
    }

    /// <summary>A button with a drop-down part that shows <see cref="PopupControl"/>.</summary>
    public class BarSplitButtonItem : BarButtonItem
    {
        public static readonly DependencyProperty PopupControlProperty = Dp.Register<BarSplitButtonItem, object>("PopupControl");

        public object PopupControl
        {
            get { return GetValue(PopupControlProperty); }
            set { SetValue(PopupControlProperty, value); }
        }
    }

    /// <summary>A separator line between items.</summary>
    public class BarItemSeparator : BarItem
    {
    }

    /// <summary>An entry of a bar, menu or ribbon group.</summary>
    public abstract class BarItemLinkBase : FrameworkContentElement
    {
        public static readonly DependencyProperty IsVisibleProperty = Dp.Register<BarItemLinkBase, bool>("IsVisible", true);

        /// <summary>False hides this entry only.</summary>
        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }
    }

    /// <summary>Shows the item <see cref="BarItem"/> (or the one named <see cref="BarItemName"/> in the bar manager).</summary>
    public class BarItemLink : BarItemLinkBase
    {
        public static readonly DependencyProperty BarItemNameProperty = Dp.Register<BarItemLink, string>("BarItemName");

        private BarItem _item;

        public string BarItemName
        {
            get { return (string)GetValue(BarItemNameProperty); }
            set { SetValue(BarItemNameProperty, value); }
        }

        public BarItem Item
        {
            get { return _item ?? (string.IsNullOrEmpty(BarItemName) ? null : FindName(BarItemName) as BarItem); }
            set { _item = value; }
        }
    }

    public class BarButtonItemLink : BarItemLink
    {
    }

    public class BarSplitButtonItemLink : BarButtonItemLink
    {
    }

    public class BarItemLinkSeparator : BarItemLinkBase
    {
    }

    /// <summary>The entries of a menu or bar; adding an item adds a link to it.</summary>
    public class BarItemLinkCollection : ObservableCollection<BarItemLinkBase>
    {
        /// <summary>The link named <paramref name="name"/>; null if none.</summary>
        public BarItemLinkBase this[string name]
        {
            get { return this.FirstOrDefault(l => l.Name == name); }
        }

        public BarItemLinkBase Add(BarItem item)
        {
            var link = CreateLink(item);
            Add(link);
            return link;
        }

        public BarItemLinkBase Insert(int index, BarItem item)
        {
            var link = CreateLink(item);
            Insert(index, link);
            return link;
        }

        private static BarItemLinkBase CreateLink(BarItem item)
        {
            if (item is BarItemSeparator)
                return new BarItemLinkSeparator();
            return item is BarSplitButtonItem ? new BarSplitButtonItemLink { Item = item }
                : item is BarButtonItem ? new BarButtonItemLink { Item = item }
                : new BarItemLink { Item = item };
        }
    }

    /// <summary>
    /// Holds the bar items of the element it wraps (<see cref="Items"/>); DXContextMenu attaches a popup menu to an element.
    /// </summary>
    public class BarManager : Decorator
    {
        public static readonly DependencyProperty DXContextMenuProperty = Dp.Attached<BarManager, PopupMenu>("DXContextMenu");

        private readonly ObservableCollection<BarItem> _items = new ObservableCollection<BarItem>();

        public BarManager()
        {
            _items.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (BarItem item in e.NewItems)
                        AddLogicalChild(item);
                }
            };
        }

        public ObservableCollection<BarItem> Items
        {
            get { return _items; }
        }

        protected override System.Collections.IEnumerator LogicalChildren
        {
            get { return _items.Cast<object>().Concat(Child == null ? new object[0] : new object[] { Child }).GetEnumerator(); }
        }

        public event ItemClickEventHandler ItemClick;

        public static PopupMenu GetDXContextMenu(UIElement element)
        {
            return (PopupMenu)element.GetValue(DXContextMenuProperty);
        }

        public static void SetDXContextMenu(UIElement element, PopupMenu value)
        {
            element.SetValue(DXContextMenuProperty, value);
        }
    }

    /// <summary>A menu of item links shown in a popup; <see cref="ShowPopup"/> opens it at an element after Opening handlers agree.</summary>
    [ContentProperty("ItemLinks")]
    public class PopupMenu : Popup
    {
        private readonly BarItemLinkCollection _itemLinks = new BarItemLinkCollection();

        public BarItemLinkCollection ItemLinks
        {
            get { return _itemLinks; }
        }

        public event CancelEventHandler Opening;

        /// <summary>Opens the menu below <paramref name="control"/> unless an Opening handler cancels.</summary>
        public void ShowPopup(UIElement control)
        {
            var opening = new CancelEventArgs();
            if (Opening != null)
                Opening(this, opening);
            if (opening.Cancel)
                return;
            PlacementTarget = control;
            Placement = PlacementMode.Bottom;
            Child = CreatePopupContent() as UIElement;
            IsOpen = true;
        }

        /// <summary>The control showing the links: a popup menu bar control.</summary>
        protected virtual object CreatePopupContent()
        {
            return new PopupMenuBarControl { Popup = this, ContainerType = GetLinkContainerType() };
        }

        public LinkContainerType GetLinkContainerType()
        {
            return LinkContainerType.PopupMenu;
        }

        protected override void OnOpened(EventArgs e)
        {
            var barControl = Child as PopupMenuBarControl;
            if (barControl != null)
                barControl.IsOpen = true;
            base.OnOpened(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            var barControl = Child as PopupMenuBarControl;
            if (barControl != null)
                barControl.IsOpen = false;
            base.OnClosed(e);
        }
    }

    /// <summary>Lists the links of a popup menu.</summary>
    public class PopupMenuBarControl : ItemsControl
    {
        public static readonly DependencyProperty IsOpenProperty = Dp.Register<PopupMenuBarControl, bool>("IsOpen", false,
            (d, e) => ((PopupMenuBarControl)d).OnIsOpenChanged(e));

        public PopupMenu Popup { get; set; }

        public LinkContainerType ContainerType { get; set; }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>Refreshes the links when the menu opens and moves focus into it.</summary>
        protected virtual void OnIsOpenChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateFromPopup();
            if ((bool)e.NewValue)
                Focus();
        }

        /// <summary>Shows the menu's current links.</summary>
        protected void UpdateFromPopup()
        {
            ItemsSource = Popup == null ? null : Popup.ItemLinks;
        }
    }

    /// <summary>Lays out a bar item's glyph and content side by side.</summary>
    public class BarItemLayoutPanel : StackPanel
    {
        public static readonly DependencyProperty ShowGlyphProperty = Dp.Register<BarItemLayoutPanel, bool>("ShowGlyph", true,
            (d, e) => ((BarItemLayoutPanel)d).UpdateGlyph());

        public BarItemLayoutPanel()
        {
            Orientation = Orientation.Horizontal;
        }

        public bool ShowGlyph
        {
            get { return (bool)GetValue(ShowGlyphProperty); }
            set { SetValue(ShowGlyphProperty, value); }
        }

        /// <summary>Shows or hides the glyph image (the first child).</summary>
        protected virtual void UpdateGlyph()
        {
            if (Children.Count > 0)
                Children[0].Visibility = ShowGlyph ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
