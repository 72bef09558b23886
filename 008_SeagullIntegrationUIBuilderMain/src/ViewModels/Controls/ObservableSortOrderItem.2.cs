/*
 * Wraps one sort order entry so that edits to its field and direction from the UI pass through the
 * shared UndoRedoOperation. Each setter writes the wrapped item and then raises the change
 * notification for the property.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    using Caliburn.Micro;
    using Integrations;
    using Integrations.Integrations;

    public class ObservableSortOrderItem : PropertyChangedBase
    {
        #region Private Fields
        /// <summary>
        /// The item passed in is edited in place and is also exposed through Data.
        /// </summary>
        private SortOrderItem _sortOrderItem;
        #endregion

        private Framework.Undo.UndoRedoOperation UndoRedoOperation
        {
            // Resolved from IoC on every access.
            get { return IoC.Get<Framework.Undo.UndoRedoOperation>(); }
        }

        #region Constructors
        public ObservableSortOrderItem(SortOrderItem item)
        {
            _sortOrderItem = item;
        }
        #endregion

        #region Public Properties

        public SortOrderItem Data
        {
            get { return _sortOrderItem; }
        }
        public SortOrderField Field
        {
            get { return _sortOrderItem.Field; }
            set
            {
                // Submits the current value, the new value and the setter with an extra true
                // argument; FieldSetter applies the value and notifies.
                UndoRedoOperation.SubmitAndExecute(Field, value, FieldSetter, true);
            }
        }

        public SortOrderDirection Direction
        {
            get { return _sortOrderItem.Direction; }

            set
            {
                // Same pattern as Field, with DirectionSetter writing the value.
                UndoRedoOperation.SubmitAndExecute(Direction, value, DirectionSetter, true);
            }
        }

        #endregion

        #region Simple Setter Methods
        private void FieldSetter(SortOrderField settingValue)
        {
            _sortOrderItem.Field = settingValue;
            NotifyOfPropertyChange(() => Field);
        }

        private void DirectionSetter(SortOrderDirection settingValue)
        {
            _sortOrderItem.Direction = settingValue;
            NotifyOfPropertyChange(() => Direction);
        }
        #endregion

    }
}
