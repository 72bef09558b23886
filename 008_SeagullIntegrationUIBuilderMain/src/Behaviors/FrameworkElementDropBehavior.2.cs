using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interactivity;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    /// <summary>
    /// This class implements a drop behavior for any FrameworkElement.
    /// </summary>
    public class FrameworkElementDropBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// This should be true if we are able to drop the dragged object.
        /// </summary>
        bool _canAcceptDraggedData = false;

        /// <summary>
        /// The allowed type that can be dropped
        /// </summary>
        Type _dataType;

        /// <summary>
        /// The adorner used to show better visual feedback that we are about to drop the element in the 
        /// selected position.
        /// </summary>
        FrameworkElementDragDropAdorner _adorner;

        /// <summary>
        /// Attach event handling.
        /// </summary>
        protected override void OnAttached()
        {
            // Handlers are wired only when the DataContext is already an IDropable at attach time;
            // a DataContext set later never enables dropping.
            base.OnAttached();

            // Only allow dropping onto objects that support IDropable
            if(TargetDropObject != null)
            {
                AssociatedObject.AllowDrop = true;
                AssociatedObject.DragEnter += new DragEventHandler(AssociatedObject_DragEnter);
                AssociatedObject.DragOver += new DragEventHandler(AssociatedObject_DragOver);
                AssociatedObject.DragLeave += new DragEventHandler(AssociatedObject_DragLeave);
                AssociatedObject.Drop += new DragEventHandler(AssociatedObject_Drop);
            }
        }

        /// <summary>
        /// The user has dragged the mouse into your control.
        /// </summary>
        void AssociatedObject_DragEnter(object sender, DragEventArgs e)
        {
            if(TargetDropObject != null)
            {
                // The accepted type is taken from the first target seen and cached, so a later
                // DataContext with another DataType keeps the old type.
                if(_dataType == null)
                {
                    _dataType = TargetDropObject.DataType;
                }

                // Dropping is allowed only when the data has the target's type and the target
                // accepts that particular object; DragOver, DragLeave and Drop rely on this flag.
                _canAcceptDraggedData = (_dataType != null) && e.Data.GetDataPresent(_dataType) && TargetDropObject.CanAccept(e.Data.GetData(_dataType));
            }
            else
            {
                _canAcceptDraggedData = false;
            }

            if(!_canAcceptDraggedData)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
            else
            {
                // Turn off child FrameworkElements hit testing so the drag events all go to the main FrameworkElement, not any children in it.
                // This must be set/cleared anytime the main FrameworkElement changes.
                SetVisualChildrenIsHitTestVisible(false);

                // Don't show adorner when dragging items within the same list.
                if ((e.Data.GetData(_dataType) != AssociatedObject.DataContext) && (_adorner == null))
                {
                    // Only one adorner is created per behavior; it is removed on leave or drop but
                    // the field is not cleared, so later drags reuse it.
                    _adorner = new FrameworkElementDragDropAdorner(sender as UIElement);
                    _adorner.Update(SelectDropPosition(e.GetPosition(AssociatedObject).Y));
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// The users drags the mouse over your control.
        /// </summary>
        void AssociatedObject_DragOver(object sender, DragEventArgs e)
        {
            if(!_canAcceptDraggedData)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
            else
            {
                // Every accepted drag is shown as a move, which matches Drop removing the item
                // from its source.
                e.Effects = DragDropEffects.Move;

                // Don't show adorner when dragging items within the same list.
                if((e.Data.GetData(_dataType) != AssociatedObject.DataContext) && (_adorner != null))
                {
                    _adorner.Update(SelectDropPosition(e.GetPosition(AssociatedObject).Y));
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// The user moves the mouse out of your control
        /// </summary>
        void AssociatedObject_DragLeave(object sender, DragEventArgs e)
        {
            if (!_canAcceptDraggedData)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
            else
            {
                // Restores hit testing turned off on enter; skipping this would leave children
                // unclickable after the drag.
                SetVisualChildrenIsHitTestVisible(true);

                if (_adorner != null)
                {
                    _adorner.Remove();
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Inform of Drop operation
        /// </summary>
        void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            if (!_canAcceptDraggedData)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
            else
            {
                if(TargetDropObject != null)
                {
                    // The item is inserted at the target before it is removed from its source, so
                    // it is never out of both lists.
                    TargetDropObject.Drop(e.Data.GetData(_dataType), SelectDropPosition(e.GetPosition(AssociatedObject).Y));
                    // Assumes the dragged data itself implements IDragable; other data makes this
                    // null and the Remove call throws.
                    var dragable = e.Data.GetData(_dataType) as IDragable;
                    dragable.Remove(e.Data.GetData(_dataType));
                }

                SetVisualChildrenIsHitTestVisible(true);

                if (_adorner != null)
                {
                    _adorner.Remove();
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// returns the target object
        /// </summary>
        IDropable TargetDropObject
        {
            get
            {
                if (AssociatedObject != null)
                {
                    return AssociatedObject.DataContext as IDropable;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Select the drop position based on mouse position.
        /// Uses user preferences so not select a position if not
        /// allowed.
        /// </summary>
        DropPositions SelectDropPosition(double mouseCurrentY)
        {
            if(TargetDropObject != null)
            {
                // A single allowed position is used directly; only combined flags depend on where
                // the mouse is.
                switch(TargetDropObject.AllowedDropPositions)
                {
                    case DropPositions.BeforeItem:
                    case DropPositions.AfterItem:
                    case DropPositions.InsideItem:
                        {
                            return TargetDropObject.AllowedDropPositions;
                        }
                    default:
                        {
                            // With both Before and After allowed, the top half of the element
                            // gives Before and the bottom half After; exactly at the middle falls
                            // through to Inside, then After, then Before.
                            if((mouseCurrentY < AssociatedObject.ActualHeight / 2) &&
                                ((TargetDropObject.AllowedDropPositions & DropPositions.BeforeItem) != 0))
                                return DropPositions.BeforeItem;

                            if((mouseCurrentY > AssociatedObject.ActualHeight / 2) &&
                                ((TargetDropObject.AllowedDropPositions & DropPositions.AfterItem) != 0))
                                return DropPositions.AfterItem;

                            if((TargetDropObject.AllowedDropPositions & DropPositions.InsideItem) != 0)
                                return DropPositions.InsideItem;

                            if((TargetDropObject.AllowedDropPositions & DropPositions.AfterItem) != 0)
                                return DropPositions.AfterItem;

                            if((TargetDropObject.AllowedDropPositions & DropPositions.BeforeItem) != 0)
                                return DropPositions.BeforeItem;
                            break;
                        }
                }
            }

            // Fallback when there is no target or no known flag is set.
            return DropPositions.AfterItem;
        }

        /// <summary>
        /// Turn off child FrameworkElements hit testing so the drag events all go to the main FrameworkElement, not any children in it.
        /// This must be set/cleared anytime the main FrameworkElement changes.
        /// </summary>
        void SetVisualChildrenIsHitTestVisible(bool isHitTestVisible)
        {
            // Only direct visual children change; the cast assumes each is a FrameworkElement and
            // throws on any other child.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(AssociatedObject); i++)
            {
                FrameworkElement child = VisualTreeHelper.GetChild(AssociatedObject, i) as FrameworkElement;

                child.IsHitTestVisible = isHitTestVisible;
            }
        }
    }
}
