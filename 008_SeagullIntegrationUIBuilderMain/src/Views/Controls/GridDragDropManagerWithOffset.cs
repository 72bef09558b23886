/*
 * Grid drag-and-drop manager that moves the drag element by the settable OffsetX and OffsetY.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System.Windows;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    public class GridDragDropManagerWithOffset:GridDragDropManager
    {
        public double OffsetX { get; set; }

        public double OffsetY { get; set; }

        protected override IDragElement CreateDragElement(Point offset, FrameworkElement owner)
        {
            // Both offsets are added to the base offset; at their default of zero the base
            // behaviour is unchanged.
            var newoffset = new System.Windows.Point(offset.X + OffsetX, offset.Y + OffsetY);
            return base.CreateDragElement(newoffset, owner);
        }
    }
}
