// Stand-in for DevExpress WPF: DevExpress.Xpf.Grid.DragDrop, the behaviour that lets rows of a grid be dragged and dropped.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Interactivity;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid.DragDrop;

namespace DevExpress.Xpf.Grid
{
    /// <summary>What is under the pointer in a table view.</summary>
    public class TableViewHitInfo
    {
        public int RowHandle { get; private set; }

        public GridColumn Column { get; private set; }

        public bool InRow { get; private set; }

        public bool InRowCell
        {
            get { return InRow && Column != null; }
        }
    }

    /// <summary>
    /// The state of a drag from a data view: what is dragged and where it would drop. Drag templates bind to
    /// attached properties set on it.
    /// </summary>
    public class DragDropViewInfo : DependencyObject
    {
        public DropTargetType DropTargetType { get; set; }

        public IList DraggingRows { get; set; }

        public object FirstDraggingObject
        {
            get { return DraggingRows != null && DraggingRows.Count > 0 ? DraggingRows[0] : null; }
        }
    }

    /// <summary>Drag and drop of the rows of the data control this behaviour is attached to.</summary>
    public abstract class DataViewDragDropManager : Behavior<DataControlBase>
    {
        public static readonly DependencyProperty AllowDragProperty = Dp.Register<DataViewDragDropManager, bool>("AllowDrag", true);

        public static readonly DependencyProperty AllowDropProperty = Dp.Register<DataViewDragDropManager, bool>("AllowDrop", true);

        private readonly DragDropViewInfo _viewInfo = new DragDropViewInfo();

        public bool AllowDrag
        {
            get { return (bool)GetValue(AllowDragProperty); }
            set { SetValue(AllowDragProperty, value); }
        }

        public bool AllowDrop
        {
            get { return (bool)GetValue(AllowDropProperty); }
            set { SetValue(AllowDropProperty, value); }
        }

        /// <summary>The view of the data control.</summary>
        public DataViewBase View
        {
            get { return AssociatedObject == null ? null : AssociatedObject.View; }
        }

        public DragDropViewInfo ViewInfo
        {
            get { return _viewInfo; }
        }

        /// <summary>The element shown under the pointer while dragging, placed at <paramref name="offset"/> from it.</summary>
        protected virtual IDragElement CreateDragElement(Point offset, FrameworkElement owner)
        {
            return new DragElement(offset, owner);
        }

        private class DragElement : IDragElement
        {
            public DragElement(Point offset, FrameworkElement owner)
            {
                Offset = offset;
                Owner = owner;
            }

            public Point Offset { get; private set; }

            public FrameworkElement Owner { get; private set; }
        }
    }

    /// <summary>Drag and drop of grid rows: StartDrag asks whether a drag may start, DragOver whether a drop is allowed, Drop does it.</summary>
    public class GridDragDropManager : DataViewDragDropManager
    {
        public event EventHandler<GridStartDragEventArgs> StartDrag;

        public event EventHandler<GridDragOverEventArgs> DragOver;

        public event EventHandler<GridDropEventArgs> Drop;
    }
}

namespace DevExpress.Xpf.Grid.DragDrop
{
    public class GridStartDragEventArgs : EventArgs
    {
        public GridDragDropManager Manager { get; private set; }

        public TableViewHitInfo HitInfo { get; private set; }

        public bool CanDrag { get; set; }
    }

    /// <summary>The pointer moves over a grid during a drag; handlers decide <see cref="AllowDrop"/>.</summary>
    public class GridDragOverEventArgs : EventArgs
    {
        /// <summary>The manager of the grid under the pointer.</summary>
        public DataViewDragDropManager Manager { get; private set; }

        /// <summary>The manager of the grid the rows come from.</summary>
        public GridDragDropManager SourceManager { get; private set; }

        public TableViewHitInfo HitInfo { get; private set; }

        public bool AllowDrop { get; set; }

        public bool ShowDropMarker { get; set; }

        public bool Handled { get; set; }
    }

    /// <summary>Rows are dropped on a grid; a handler that moves them itself sets Handled.</summary>
    public class GridDropEventArgs : EventArgs
    {
        public GridControl GridControl { get; private set; }

        public DropTargetType DropTargetType { get; private set; }

        public int TargetRowHandle { get; private set; }

        public IList DraggedRows { get; private set; }

        public bool Handled { get; set; }
    }
}
