// Stand-in for DevExpress WPF: DevExpress.Xpf.Ribbon, the ribbon (pages of groups of bar item links) and its backstage application menu.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>
    /// The ribbon: page categories (content), the application menu (usually a backstage view), header items and
    /// quick access links. BackstageOpened/BackstageClosed follow the backstage's IsOpen.
    /// </summary>
    [ContentProperty("Categories")]
    public class RibbonControl : Control
    {
        public static readonly DependencyProperty ApplicationMenuProperty = Dp.Register<RibbonControl, object>("ApplicationMenu", null,
            (d, e) => ((RibbonControl)d).OnApplicationMenuChanged(e.OldValue as BackstageViewControl, e.NewValue as BackstageViewControl));

        /// <summary>
        /// Categories, header items and toolbar links are only stored; RibbonControl here is a
        /// plain Control with no template, so none of them is drawn, whereas DevExpress shows the
        /// pages as tabs with their groups and links.
        /// </summary>
        private readonly ObservableCollection<RibbonPageCategoryBase> _categories = new ObservableCollection<RibbonPageCategoryBase>();
        private readonly ObservableCollection<BarItem> _pageHeaderItems = new ObservableCollection<BarItem>();
        private readonly BarItemLinkCollection _toolbarItemLinks = new BarItemLinkCollection();

        public ObservableCollection<RibbonPageCategoryBase> Categories
        {
            get { return _categories; }
        }

        public object ApplicationMenu
        {
            get { return GetValue(ApplicationMenuProperty); }
            set { SetValue(ApplicationMenuProperty, value); }
        }

        public ObservableCollection<BarItem> PageHeaderItems
        {
            get { return _pageHeaderItems; }
        }

        public BarItemLinkCollection ToolbarItemLinks
        {
            get { return _toolbarItemLinks; }
        }

        public event EventHandler BackstageOpened;

        public event EventHandler BackstageClosed;

        /// <summary>Closes the backstage view (the application menu).</summary>
        public void CloseApplicationMenu()
        {
            var backstage = ApplicationMenu as BackstageViewControl;
            if (backstage != null)
                backstage.IsOpen = false;
        }

        private void OnApplicationMenuChanged(BackstageViewControl oldMenu, BackstageViewControl newMenu)
        {
            if (oldMenu != null)
                oldMenu.Ribbon = null;
            if (newMenu != null)
                newMenu.Ribbon = this;
        }

        internal void OnBackstageIsOpenChanged(bool isOpen)
        {
            var handler = isOpen ? BackstageOpened : BackstageClosed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    public abstract class RibbonPageCategoryBase : FrameworkContentElement
    {
    }

    /// <summary>The pages that always show.</summary>
    [ContentProperty("Pages")]
    public class RibbonDefaultPageCategory : RibbonPageCategoryBase
    {
        private readonly ObservableCollection<RibbonPage> _pages = new ObservableCollection<RibbonPage>();

        public ObservableCollection<RibbonPage> Pages
        {
            get { return _pages; }
        }
    }

    [ContentProperty("Groups")]
    public class RibbonPage : FrameworkContentElement
    {
        public static readonly DependencyProperty CaptionProperty = Dp.Register<RibbonPage, object>("Caption");

        private readonly ObservableCollection<RibbonPageGroup> _groups = new ObservableCollection<RibbonPageGroup>();

        public object Caption
        {
            get { return GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public ObservableCollection<RibbonPageGroup> Groups
        {
            get { return _groups; }
        }
    }

    [ContentProperty("ItemLinks")]
    public class RibbonPageGroup : FrameworkContentElement
    {
        public static readonly DependencyProperty CaptionProperty = Dp.Register<RibbonPageGroup, object>("Caption");

        private readonly BarItemLinkCollection _itemLinks = new BarItemLinkCollection();

        public object Caption
        {
            get { return GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public BarItemLinkCollection ItemLinks
        {
            get { return _itemLinks; }
        }
    }

    /// <summary>The full-window application menu of a ribbon: tabs and buttons (its items).</summary>
    public class BackstageViewControl : ItemsControl
    {
        public static readonly DependencyProperty IsOpenProperty = Dp.Register<BackstageViewControl, bool>("IsOpen", false,
            (d, e) => ((BackstageViewControl)d).OnIsOpenChanged((bool)e.NewValue), true);

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        internal RibbonControl Ribbon { get; set; }

        /// <summary>
        /// IsOpen here only raises the ribbon's events and shows or hides nothing, whereas
        /// DevExpress opens the backstage over the window; the events fire only while this control
        /// is the ribbon's ApplicationMenu, since that is what sets Ribbon.
        /// </summary>
        private void OnIsOpenChanged(bool isOpen)
        {
            if (Ribbon != null)
                Ribbon.OnBackstageIsOpenChanged(isOpen);
        }
    }

    /// <summary>A tab of the backstage view; its content shows when selected.</summary>
    public class BackstageTabItem : ContentControl
    {
    }

    /// <summary>A command button of the backstage view.</summary>
    public class BackstageButtonItem : Button
    {
    }
}
