using System.Windows;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// What a field needs to take dropped or pasted items: the target a drag and drop is run
    /// against and the object that pastes a data object. Kept as a view resource, it is a
    /// <see cref="Freezable"/> so that its bindings reach the view's DataContext.
    /// </summary>
    public class DropTargetHelper : Freezable
    {
        public static readonly DependencyProperty DragDropRunTargetProperty =
            DependencyProperty.Register("DragDropRunTarget", typeof(object), typeof(DropTargetHelper));

        public static readonly DependencyProperty DataObjectPasterProperty =
            DependencyProperty.Register("DataObjectPaster", typeof(object), typeof(DropTargetHelper));

        /// <summary>
        /// Gets or sets the target a drag and drop onto the field is run against.
        /// </summary>
        public object DragDropRunTarget
        {
            get { return GetValue(DragDropRunTargetProperty); }
            set { SetValue(DragDropRunTargetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the object that pastes a data object into the field.
        /// </summary>
        public object DataObjectPaster
        {
            get { return GetValue(DataObjectPasterProperty); }
            set { SetValue(DataObjectPasterProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new DropTargetHelper();
        }
    }
}
