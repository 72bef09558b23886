/*
 * Draws a red one-pixel line over a tree item to show where a dragged item would drop. The
 * constructor adds the adorner to the adorned element's layer. Update stores the drop position,
 * refreshes the adorner and shows it. Remove only collapses it, and it stays in the layer.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Seagull.IntegrationUI.Builder.Main.Behaviors
{
  class FrameworkElementDragDropAdorner : Adorner
  {
    private AdornerLayer _adornerLayer;
    private DropPositions _dropPosition;

    public FrameworkElementDragDropAdorner(UIElement adornedElement)
      : base(adornedElement)
    {
      _adornerLayer = AdornerLayer.GetAdornerLayer(AdornedElement);
      _adornerLayer.Add(this);
      // Turned off so hit tests pass through to the elements beneath instead of stopping on the
      // adorner.
      IsHitTestVisible = false;
    }

    public void Update(DropPositions dropPosition)
    {
      _dropPosition = dropPosition;
      _adornerLayer.Update(AdornedElement);
      Visibility = Visibility.Visible;
    }

    public void Remove()
    {
      Visibility = Visibility.Collapsed;
    }

    private const double TreeLevelIndention = 8.0;

    protected override void OnRender(DrawingContext drawingContext)
    {
      var adornedElementRect = new Rect((AdornedElement as FrameworkElement).RenderSize);
      // Example: a width of 100 gives a rect from x -1 to 99, and InsideItem then starts its line
      // at x 7, eight pixels in, unless the width is 8 or less.
      adornedElementRect.Offset(-1, 0);

      var renderPen = new Pen(new SolidColorBrush(Colors.Red), 1.0);

      switch (_dropPosition)
      {
        case DropPositions.BeforeItem:
          drawingContext.DrawLine(renderPen, adornedElementRect.TopLeft, adornedElementRect.TopRight);
          break;
        case DropPositions.AfterItem:
          drawingContext.DrawLine(renderPen, adornedElementRect.BottomLeft, adornedElementRect.BottomRight);
          break;
        case DropPositions.InsideItem:
          {
            var point = adornedElementRect.BottomLeft;
            if (adornedElementRect.Width > TreeLevelIndention)
            {  //Template/action/packs on index layer, which has no drag handler
              point.Offset(TreeLevelIndention, 0);
            }
            drawingContext.DrawLine(renderPen, point, adornedElementRect.BottomRight);
          }
          break;
      }
    }
  }
}
