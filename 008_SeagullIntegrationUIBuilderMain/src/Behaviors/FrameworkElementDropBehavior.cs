using System;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    /// <summary>
    /// FrameworkElementDropBehavior behavior.
    /// Attach this behavior to a FrameworkElement and when specified data is being dragged, the control will highlight when dragged over.
    /// Define a custom behavior that inherits from FrameworkElementDropBehavior to override the Drop method.
    /// </summary>
    public class FrameworkElementDropBehavior : Behavior<FrameworkElement>
    {
        bool _canAcceptDraggedData;
        Type _dataType = null;
        FrameworkElementDragDropAdorner _adorner = null;

        #region Private Properties

        /// <summary>
        /// Drop target is whatever the element's DataContext is, if it implements IDropable.
        /// </summary>
        IDropable TargetDropObject
        {
            get
            {
                if (AssociatedObject != null)
                {
                    return AssociatedObject.DataContext as IDropable;
                }
                return null;
            }
        }

        /// <summary>
        /// Selects the drop position according to the position of the mouse at the moment the item is released.
        /// </summary>
        /// <param name="mouseCurrentY">Y coordinate of the place mouse is now.</param>
        /// <returns>Preferable drop position.</returns>
        DropPositions SelectDropPosition(double mouseCurrentY)
        {
            if (TargetDropObject != null)
            {
                // A single allowed position is returned directly, regardless of where the mouse
                // is.
                switch (TargetDropObject.AllowedDropPositions)
                {
                    case DropPositions.InsideItem:
                    case DropPositions.AfterItem:
                    case DropPositions.BeforeItem:
                        return TargetDropObject.AllowedDropPositions;

                    default:
                    {
                        // Otherwise the element is split into thirds. With a height of 90, y < 30
                        // means before and y > 60 means after. The middle, or a disallowed edge,
                        // falls back to inside, then after, then before.
                        if (mouseCurrentY < AssociatedObject.ActualHeight / 3 && (TargetDropObject.AllowedDropPositions & DropPositions.BeforeItem) != 0)
                            return DropPositions.BeforeItem;

                        if (mouseCurrentY > (AssociatedObject.ActualHeight * 2) / 3 && (TargetDropObject.AllowedDropPositions & DropPositions.AfterItem) != 0)
                            return DropPositions.AfterItem;

                        if ((TargetDropObject.AllowedDropPositions & DropPositions.InsideItem) != 0)
                            return DropPositions.InsideItem;

                        if ((TargetDropObject.AllowedDropPositions & DropPositions.AfterItem) != 0)
                            return DropPositions.AfterItem;

                        if ((TargetDropObject.AllowedDropPositions & DropPositions.BeforeItem) != 0)
                            return DropPositions.BeforeItem;
                        break;
                    }
                }
            }
            // No target, or no allowed position, defaults to after.
            return DropPositions.AfterItem;
        }

        /// <summary>
        /// When an allowed object is being dragged around your DropBehavior control all visuals are set to IsHitTestVisible= false, 
        /// meaning you can easily use the object's visuals as drag adorners, creating a fluid drag and drop experience.
        /// </summary>
        /// <param name="isHitTestVisible">Value of IsHitTestVisible to set.</param>
        private void SetVisualChildrenIsHitTestVisible(bool isHitTestVisible)
        {
            // Only direct visual children are changed.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(AssociatedObject); i++)
            {
                (VisualTreeHelper.GetChild(AssociatedObject, i) as FrameworkElement).IsHitTestVisible = isHitTestVisible;
            }
        }

        #endregion

        #region Microsoft.Windows.Interactivity

        /// <summary>
        /// When your behavior is attached to an object, connect event handlers to the AssociatedObject.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // Handlers are wired only if the DataContext is already IDropable at attach time; a
            // later DataContext never enables dropping.
            if (TargetDropObject != null)
            {
                AssociatedObject.AllowDrop = true;
                AssociatedObject.DragEnter += AssociatedObject_DragEnter;
                AssociatedObject.DragOver += AssociatedObject_DragOver;
                AssociatedObject.DragLeave += AssociatedObject_DragLeave;
                AssociatedObject.Drop += AssociatedObject_Drop;
            }
        }
        #endregion

    #region Drag&Drop event handlers

        #region Handling DragEnter

        /// <summary>
        /// When a drag operation enters AssociatedObject all child visuals are set to IsHitTestVisible= false,
        /// this trick allows us to not worry about the child visuals, as they cannot 'capture' the mouse unless we want them to.
        /// </summary>
        private void AssociatedObject_DragEnter(object sender, DragEventArgs e)
        {
            // Children stop taking hit tests, so drag events reach the associated element itself.
            // Leave and Drop restore them.
            SetVisualChildrenIsHitTestVisible(false);
            e.Handled = true;
        }

        #endregion

        #region Handling DragOver

        /// <summary>
        /// This routed event is raised when the drag enters our associated object.
        /// Here we test the data type of the dragged object, if it's a type we specified to be able to be edited
        /// then we make sure our AssociatedObject can accept the dragged object and highlight accordingly.
        /// </summary>
        private void AssociatedObject_DragOver(object sender, DragEventArgs e)
        {
            if(TargetDropObject != null)
            {
                if (_dataType == null)
                {
                    // The data type is read from the first target seen and kept for the rest of
                    // this behavior's life.
                    _dataType = TargetDropObject.DataType;
                }
                // Acceptance is checked again on every move, using the drop position under the
                // mouse.
                _canAcceptDraggedData = (
                    _dataType != null && 
                    e.Data.GetDataPresent(_dataType) && 
                    TargetDropObject.CanAccept(e.Data.GetData(_dataType), SelectDropPosition(e.GetPosition(AssociatedObject).Y))
                );
            }
            else
            {
                _canAcceptDraggedData = false;
            }

            if (!_canAcceptDraggedData)
            {
                RemoveVisualEffect(e);
            }
            else
            {
                e.Effects = DragDropEffects.Move; // The cursor to show
                // If the drag source and drop destination are the same, there is no need to add an adorner.
                if (e.Data.GetData(_dataType) != AssociatedObject.DataContext)
                {
                    // One adorner is created lazily and reused; each move only updates its
                    // position.
                    if (_adorner == null)
                    {
                        _adorner = new FrameworkElementDragDropAdorner(sender as UIElement);
                    }
                    _adorner.Update(SelectDropPosition(e.GetPosition(AssociatedObject).Y));
                }
            }
            e.Handled = true;
        }
        #endregion

        #region Handling DragLeave

		/// <summary>
		/// Handles DragLeave to reset visuals.
		/// </summary>
		private void AssociatedObject_DragLeave(object sender, DragEventArgs e)
		{
			RemoveVisualEffect(e);
			SetVisualChildrenIsHitTestVisible(true);
			e.Handled = true;
		}

        #endregion

        #region Handling Drop

        /// <summary>
        /// Handle Drop
        /// </summary>
        private void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            RemoveVisualEffect(e);
            SetVisualChildrenIsHitTestVisible(true);

            // Relies on the result of the last DragOver.
            if (_canAcceptDraggedData && TargetDropObject != null)
            {
                // The target inserts the item before the old copy is removed. Remove is called on
                // the dropped object itself, so it must also implement IDragable.
                TargetDropObject.Drop(e.Data.GetData(_dataType), SelectDropPosition(e.GetPosition(AssociatedObject).Y), true);
                var src = e.Data.GetData(_dataType) as IDragable;
                src.Remove(e.Data.GetData(_dataType));
            }
            e.Handled = true;
        }

        /// <summary>
        /// Reset visual effect
        /// </summary>
        /// <param name="e">DragEventArgs</param>
        private void RemoveVisualEffect(DragEventArgs e)
        {
            // The adorner is hidden but the instance is kept for the next drag.
            e.Effects = DragDropEffects.None; // Reset cursor
            if (_adorner != null)
            {
                _adorner.Remove();
            }
        }
        #endregion
    #endregion
    }
}
