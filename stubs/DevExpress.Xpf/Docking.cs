// Stand-in for DevExpress WPF: DevExpress.Xpf.Docking, dockable panels in a layout manager that can close, collapse, restore and save its layout.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml.Linq;
using DevExpress.Xpf.Docking.Base;

namespace DevExpress.Xpf.Docking
{
    /// <summary>An item of a dock layout: closed items are hidden, collapsed ones shrunk to a tab.</summary>
    public abstract class BaseLayoutItem : ContentControl
    {
        /// <summary>
        /// Closing here only collapses the item's Visibility where it stands, unlike DevExpress,
        /// which moves a closed panel out of the layout into the manager's closed panels.
        /// </summary>
        public static readonly DependencyProperty IsClosedProperty = Dp.Register<BaseLayoutItem, bool>("IsClosed", false,
            (d, e) => ((BaseLayoutItem)d).Visibility = (bool)e.NewValue ? Visibility.Collapsed : Visibility.Visible);

        public static readonly DependencyProperty IsCollapsedProperty = Dp.Register<BaseLayoutItem, bool>("IsCollapsed");

        public static readonly DependencyProperty IsHiddenProperty = Dp.Register<BaseLayoutItem, bool>("IsHidden");

        public static readonly DependencyProperty IsAutoHiddenProperty = Dp.Register<BaseLayoutItem, bool>("IsAutoHidden");

        public static readonly DependencyProperty IsControlBoxVisibleProperty = Dp.Register<BaseLayoutItem, bool>("IsControlBoxVisible", true);

        public bool IsClosed
        {
            get { return (bool)GetValue(IsClosedProperty); }
            set { SetValue(IsClosedProperty, value); }
        }

        public bool IsCollapsed
        {
            get { return (bool)GetValue(IsCollapsedProperty); }
            set { SetValue(IsCollapsedProperty, value); }
        }

        /// <summary>Moved out of the layout into the hidden items.</summary>
        public bool IsHidden
        {
            get { return (bool)GetValue(IsHiddenProperty); }
            set { SetValue(IsHiddenProperty, value); }
        }

        /// <summary>Shrunk to a tab at the edge, sliding out when pointed at.</summary>
        public bool IsAutoHidden
        {
            get { return (bool)GetValue(IsAutoHiddenProperty); }
            set { SetValue(IsAutoHiddenProperty, value); }
        }

        /// <summary>Whether the caption shows its pin and close buttons.</summary>
        public bool IsControlBoxVisible
        {
            get { return (bool)GetValue(IsControlBoxVisibleProperty); }
            set { SetValue(IsControlBoxVisibleProperty, value); }
        }

        public bool IsActive { get; internal set; }
    }

    /// <summary>A dockable panel holding one piece of content.</summary>
    public class LayoutPanel : BaseLayoutItem
    {
    }

    /// <summary>Items laid out side by side.</summary>
    [ContentProperty("Items")]
    public class LayoutGroup : BaseLayoutItem
    {
        private readonly ObservableCollection<BaseLayoutItem> _items = new ObservableCollection<BaseLayoutItem>();
        /// <summary>
        /// Groups always stack their items horizontally in this stub, unlike DevExpress, where
        /// LayoutGroup has an Orientation property that can also lay them out vertically.
        /// </summary>
        private readonly StackPanel _panel = new StackPanel { Orientation = Orientation.Horizontal };

        public LayoutGroup()
        {
            Content = _panel;
            _items.CollectionChanged += (s, e) =>
            {
                _panel.Children.Clear();
                foreach (var item in _items)
                    _panel.Children.Add(item);
            };
        }

        public ObservableCollection<BaseLayoutItem> Items
        {
            get { return _items; }
        }

        internal IEnumerable<BaseLayoutItem> Descendants()
        {
            foreach (var item in _items)
            {
                yield return item;
                var group = item as LayoutGroup;
                if (group != null)
                {
                    foreach (var inner in group.Descendants())
                        yield return inner;
                }
            }
        }
    }

    /// <summary>Carries out docking actions on the items of a layout manager.</summary>
    public class DockController
    {
        private readonly DockLayoutManager _manager;

        internal DockController(DockLayoutManager manager)
        {
            _manager = manager;
        }

        /// <summary>Makes <paramref name="item"/> the active item.</summary>
        public void Activate(BaseLayoutItem item)
        {
            foreach (var other in _manager.Items)
                other.IsActive = false;
            if (item != null)
                item.IsActive = true;
        }

        /// <summary>Reopens a closed item; raises DockItemRestored.</summary>
        public bool Restore(BaseLayoutItem item)
        {
            if (item == null || !item.IsClosed)
                return false;
            item.IsClosed = false;
            _manager.OnDockItemRestored(item);
            return true;
        }
    }

    /// <summary>
    /// Hosts a dock layout (<see cref="LayoutRoot"/>); finds items by name, activates, closes and restores them,
    /// and saves the closed/collapsed state of its named items as XML.
    /// </summary>
    [ContentProperty("LayoutRoot")]
    public class DockLayoutManager : Decorator
    {
        public static readonly DependencyProperty LayoutRootProperty = Dp.Register<DockLayoutManager, LayoutGroup>("LayoutRoot", null,
            (d, e) => ((DockLayoutManager)d).Child = (UIElement)e.NewValue);

        public DockLayoutManager()
        {
            DockController = new DockController(this);
        }

        public LayoutGroup LayoutRoot
        {
            get { return (LayoutGroup)GetValue(LayoutRootProperty); }
            set { SetValue(LayoutRootProperty, value); }
        }

        public DockController DockController { get; private set; }

        /// <summary>
        /// Of the item events, this class raises only DockItemRestored, from
        /// DockController.Restore. DockItemExpanded, DockItemCollapsed, DockItemClosed and
        /// DockItemHidden never fire here, unlike DevExpress, where the manager raises them as
        /// items are expanded, collapsed, closed or hidden.
        /// </summary>
        public event EventHandler<DockItemExpandedEventArgs> DockItemExpanded;

        public event EventHandler<DockItemCollapsedEventArgs> DockItemCollapsed;

        public event EventHandler<DockItemClosedEventArgs> DockItemClosed;

        public event EventHandler<ItemEventArgs> DockItemRestored;

        public event EventHandler<ItemEventArgs> DockItemHidden;

        internal IEnumerable<BaseLayoutItem> Items
        {
            get { return LayoutRoot == null ? Enumerable.Empty<BaseLayoutItem>() : new[] { (BaseLayoutItem)LayoutRoot }.Concat(LayoutRoot.Descendants()); }
        }

        /// <summary>The item named <paramref name="name"/>; null if none.</summary>
        public BaseLayoutItem GetItem(string name)
        {
            return Items.FirstOrDefault(i => i.Name == name);
        }

        public void Activate(BaseLayoutItem item)
        {
            DockController.Activate(item);
        }

        public void SaveLayoutToXml(string path)
        {
            using (var stream = File.Create(path))
                SaveLayoutToStream(stream);
        }

        public void SaveLayoutToStream(Stream stream)
        {
            // Only each named item's Name, IsClosed and IsCollapsed are written, unlike
            // DevExpress, whose saved layout also records sizes, positions and docking structure;
            // RestoreLayoutFromXml likewise sets just those two flags.
            new XElement("Layout", Items.Where(i => !string.IsNullOrEmpty(i.Name)).Select(i =>
                new XElement("Item", new XAttribute("Name", i.Name), new XAttribute("IsClosed", i.IsClosed), new XAttribute("IsCollapsed", i.IsCollapsed))))
                .Save(stream);
        }

        /// <summary>Applies a layout saved by <see cref="SaveLayoutToXml"/>; items it does not name keep their state.</summary>
        public void RestoreLayoutFromXml(string path)
        {
            foreach (var element in XElement.Load(path).Elements("Item"))
            {
                var item = GetItem((string)element.Attribute("Name"));
                if (item != null)
                {
                    item.IsClosed = (bool)element.Attribute("IsClosed");
                    item.IsCollapsed = (bool)element.Attribute("IsCollapsed");
                }
            }
        }

        internal void OnDockItemRestored(BaseLayoutItem item)
        {
            if (DockItemRestored != null)
                DockItemRestored(this, new ItemEventArgs(item));
        }
    }
}

namespace DevExpress.Xpf.Docking.Base
{
    public class ItemEventArgs : EventArgs
    {
        public ItemEventArgs(BaseLayoutItem item)
        {
            Item = item;
        }

        public BaseLayoutItem Item { get; private set; }
    }

    public class DockItemClosedEventArgs : ItemEventArgs
    {
        public DockItemClosedEventArgs(BaseLayoutItem item)
            : base(item)
        {
        }
    }

    public class DockItemExpandedEventArgs : ItemEventArgs
    {
        public DockItemExpandedEventArgs(BaseLayoutItem item)
            : base(item)
        {
        }
    }

    public class DockItemCollapsedEventArgs : ItemEventArgs
    {
        public DockItemCollapsedEventArgs(BaseLayoutItem item)
            : base(item)
        {
        }
    }
}
