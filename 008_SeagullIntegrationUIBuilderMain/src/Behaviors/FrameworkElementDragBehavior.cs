/*
 * Starts a WPF drag-and-drop of an element's data context when the left button is pressed on the
 * element and the pointer then leaves it while still held. OnAttached hooks the three mouse events
 * only if the data context at attach time is an IDragable. A press stores CanDrag in a shared flag
 * and a release clears it. Leaving with the flag set packages the data context under its DataType
 * and starts a Move drag.
 */
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Input;
using System.Windows.Media.Media3D;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    public  class  FrameworkElementDragBehavior : Behavior<FrameworkElement>
    {
        private bool _isMouseDownOnAssociatedObject = false;

        protected override void OnAttached()
        {
            base.OnAttached();
            IDragable dragable = AssociatedObject.DataContext as IDragable;
            if (dragable != null)
            {
                AssociatedObject.MouseLeftButtonDown += AssociatedObject_MouseLeftButtonDown;
                AssociatedObject.MouseLeftButtonUp += AssociatedObject_MouseLeftButtonUp;
                AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;
            }
        }

        private void AssociatedObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Relies on the data context still being the IDragable seen in OnAttached.
            _isMouseDownOnAssociatedObject = (AssociatedObject.DataContext as IDragable).CanDrag;
        }

        private void AssociatedObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isMouseDownOnAssociatedObject = false;
        }

        private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
        {
            if (_isMouseDownOnAssociatedObject)
            {
                IDragable dragable = AssociatedObject.DataContext as IDragable;
                if (dragable != null && dragable.DataType != null)
                {
                    DataObject dragObject = new DataObject();
                    dragObject.SetData(dragable.DataType, AssociatedObject.DataContext);
                    DragDrop.DoDragDrop(AssociatedObject, dragObject, DragDropEffects.Move);
                }
            }
            // Cleared on every leave, so leaving again without a fresh press never starts a second
            // drag.
            _isMouseDownOnAssociatedObject = false;
        }
    }
}
