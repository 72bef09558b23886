/*
 * Starts a WPF drag-and-drop move when the left button is pressed on an element and the pointer
 * then leaves it while the button is still down. The payload is keyed by the IDragable
 * DataContext's DataType and carries the DataContext itself. The three mouse handlers share one
 * flag recording whether a press began on the element.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    public class FrameworkElementDragBehavior : Behavior<FrameworkElement>
    {
        private bool _isMouseDownOnAssociatedObject;

        protected override void OnAttached()
        {
            base.OnAttached();
            // DataContext is checked only once, at attach time, so if it becomes IDragable later
            // the handlers are never hooked.
            var dragableContext = AssociatedObject.DataContext as IDragable;
            if (dragableContext != null)
            {
                AssociatedObject.MouseLeftButtonDown += AssociatedObject_MouseLeftButtonDown;
                AssociatedObject.MouseLeftButtonUp += AssociatedObject_MouseLeftButtonUp;
                AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;
            }
        }

        private void AssociatedObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _isMouseDownOnAssociatedObject = true;
        }

        private void AssociatedObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isMouseDownOnAssociatedObject = false;
        }

        private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
        {
            if (_isMouseDownOnAssociatedObject)
            {
                var dragableContext = AssociatedObject.DataContext as IDragable;
                // A null DataType gives no format key to store the data under, so no drag starts.
                if (dragableContext != null && dragableContext.DataType != null)
                {
                    var dragObject = new DataObject();
                    dragObject.SetData(dragableContext.DataType, AssociatedObject.DataContext);
                    DragDrop.DoDragDrop(AssociatedObject, dragObject, DragDropEffects.Move);
                }
            }
            // Clearing the flag after every leave means re-entering and leaving again without a
            // new press cannot start a second drag.
            _isMouseDownOnAssociatedObject = false;
        }
    }
}
