// Stand-in for DevExpress WPF: DevExpress.Xpf.LayoutControl, groups that line up labelled items in rows or columns, as plain boxes, group boxes or tabs.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.LayoutControl
{
    public enum LayoutGroupView
    {
        Group,
        GroupBox,
        Tabs
    }

    public enum LayoutItemLabelsAlignment
    {
        Default,
        Local
    }

    public enum LayoutItemLabelPosition
    {
        Left,
        Top
    }

    /// <summary>
    /// Lays its children out in a row (the default) or a column. As tabs, one child shows at a time
    /// (<see cref="SelectedTabIndex"/>) and SelectedTabChildChanged reports the switch.
    /// </summary>
    public class LayoutGroup : StackPanel
    {
        /// <summary>
        /// Header is only stored: the group is a plain StackPanel, so no caption or group box frame
        /// is drawn, whereas DevExpress shows the header in the GroupBox and Tabs views.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = Dp.Register<LayoutGroup, object>("Header");

        public static readonly DependencyProperty ViewProperty = Dp.Register<LayoutGroup, LayoutGroupView>("View", LayoutGroupView.Group,
            (d, e) => ((LayoutGroup)d).UpdateTabs());

        public static readonly DependencyProperty ItemLabelsAlignmentProperty = Dp.Register<LayoutGroup, LayoutItemLabelsAlignment>("ItemLabelsAlignment");

        public static readonly DependencyProperty SelectedTabIndexProperty = Dp.Register<LayoutGroup, int>("SelectedTabIndex", 0,
            (d, e) => ((LayoutGroup)d).OnSelectedTabIndexChanged((int)e.OldValue, (int)e.NewValue));

        static LayoutGroup()
        {
            OrientationProperty.OverrideMetadata(typeof(LayoutGroup), new FrameworkPropertyMetadata(Orientation.Horizontal));
        }

        public LayoutGroup()
        {
            Loaded += (s, e) => OnLoaded();
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public LayoutGroupView View
        {
            get { return (LayoutGroupView)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        public LayoutItemLabelsAlignment ItemLabelsAlignment
        {
            get { return (LayoutItemLabelsAlignment)GetValue(ItemLabelsAlignmentProperty); }
            set { SetValue(ItemLabelsAlignmentProperty, value); }
        }

        public int SelectedTabIndex
        {
            get { return (int)GetValue(SelectedTabIndexProperty); }
            set { SetValue(SelectedTabIndexProperty, value); }
        }

        public event EventHandler<ValueChangedEventArgs<FrameworkElement>> SelectedTabChildChanged;

        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
            UpdateTabs();
        }

        /// <summary>Shows tab <paramref name="child"/> (one of the group's children).</summary>
        public void SelectTab(FrameworkElement child)
        {
            int index = Children.IndexOf(child);
            if (index >= 0)
                SelectedTabIndex = index;
        }

        /// <summary>Called each time the group is loaded.</summary>
        protected virtual void OnLoaded()
        {
        }

        private FrameworkElement GetTab(int index)
        {
            return index >= 0 && index < Children.Count ? Children[index] as FrameworkElement : null;
        }

        private void OnSelectedTabIndexChanged(int oldIndex, int newIndex)
        {
            UpdateTabs();
            if (SelectedTabChildChanged != null)
                SelectedTabChildChanged(this, new ValueChangedEventArgs<FrameworkElement>(GetTab(oldIndex), GetTab(newIndex)));
        }

        private void UpdateTabs()
        {
            if (View != LayoutGroupView.Tabs)
                return;
            // The Tabs view here only collapses every child but the selected one, so no tab
            // headers appear and an index outside the children hides them all; DevExpress draws a
            // tab strip from which the user picks a tab.
            for (int i = 0; i < Children.Count; i++)
                Children[i].Visibility = i == SelectedTabIndex ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    /// <summary>The outermost layout group of a form.</summary>
    public class LayoutControl : LayoutGroup
    {
    }

    /// <summary>A control (<see cref="Content"/>) with a label beside (or above) it.</summary>
    [ContentProperty("Content")]
    public class LayoutItem : Decorator
    {
        public static readonly DependencyProperty ContentProperty = Dp.Register<LayoutItem, UIElement>("Content", null,
            (d, e) => ((LayoutItem)d).Child = (UIElement)e.NewValue);

        /// <summary>
        /// Label, LabelPosition and ElementSpace are only stored and never drawn; the item shows
        /// just its Content as the Decorator's child, whereas DevExpress puts the label beside or
        /// above the control.
        /// </summary>
        public static readonly DependencyProperty LabelProperty = Dp.Register<LayoutItem, object>("Label");

        public static readonly DependencyProperty LabelPositionProperty = Dp.Register<LayoutItem, LayoutItemLabelPosition>("LabelPosition");

        public static readonly DependencyProperty ElementSpaceProperty = Dp.Register<LayoutItem, double>("ElementSpace", 6d);

        public LayoutItem()
        {
            Loaded += (s, e) => OnLoaded();
        }

        public UIElement Content
        {
            get { return (UIElement)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public object Label
        {
            get { return GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public LayoutItemLabelPosition LabelPosition
        {
            get { return (LayoutItemLabelPosition)GetValue(LabelPositionProperty); }
            set { SetValue(LabelPositionProperty, value); }
        }

        /// <summary>Space between the label and the content.</summary>
        public double ElementSpace
        {
            get { return (double)GetValue(ElementSpaceProperty); }
            set { SetValue(ElementSpaceProperty, value); }
        }

        /// <summary>Called each time the item is loaded.</summary>
        protected virtual void OnLoaded()
        {
        }
    }
}
