/*
 * Draws a one-pixel red line over an element to show where a dragged item would land. The
 * constructor registers the adorner in the element's adorner layer. Update records the drop
 * position and redraws the adorner visible. Remove only hides it, so one instance can be reused
 * for a whole drag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Core;
using Seagull.IntegrationUI.Builder.Main.Actions.OutputColumns;
using DevExpress.Xpf.Grid;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
    // This Adorner highlights the FrameworkElement with a red line for drag and drop support
    class FrameworkElementDragDropAdorner : Adorner
    {
        private const double TreeLevelIndention = 8;
        private AdornerLayer _adornerLayer;
        private DropPositions _dropPosition;

        public FrameworkElementDragDropAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            _adornerLayer = AdornerLayer.GetAdornerLayer(AdornedElement);
            _adornerLayer.Add (this);                 
            // Keeping the adorner out of hit testing lets drag-over and drop events reach the
            // element beneath it.
            this.IsHitTestVisible = false;
        }
 
        public void Update(DropPositions dropPosition)
        {
            this._dropPosition = dropPosition;
            _adornerLayer.Update(AdornedElement);
            Visibility = System.Windows.Visibility.Visible;
        }

        public void Remove()
        {
            Visibility = System.Windows.Visibility.Hidden;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var areaToAdorn = new Rect((AdornedElement as FrameworkElement).RenderSize);
            // Shifting the rectangle one pixel left makes the lines run from x = -1 to width - 1,
            // for example -1 to 99 for an element 100 pixels wide.
            areaToAdorn.Offset(-1, 0);

            var adornerPen = new Pen(new SolidColorBrush(Colors.Red), 1);       

            switch (_dropPosition)
            {
                case DropPositions.BeforeItem:
                    drawingContext.DrawLine(adornerPen, areaToAdorn.TopLeft, areaToAdorn.TopRight);
                    break;
                case DropPositions.AfterItem:
                    drawingContext.DrawLine(adornerPen, areaToAdorn.BottomLeft, areaToAdorn.BottomRight);
                    break;
                case DropPositions.InsideItem:
                    var inlineStart = areaToAdorn.BottomLeft;
                    // Inside drops draw an indented bottom line to suggest a child level; for a
                    // width of 100 it runs from x = 7 to 99, and an element 8 pixels wide or less
                    // gets no indent. Drop positions not listed here draw nothing.
                    if (areaToAdorn.Width > TreeLevelIndention)
                        inlineStart.Offset(TreeLevelIndention, 0);
                    drawingContext.DrawLine(adornerPen, inlineStart, areaToAdorn.BottomRight);
                    break;
            }
        }
    }    
}
