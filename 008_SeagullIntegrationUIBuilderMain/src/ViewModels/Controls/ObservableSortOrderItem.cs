using System;
using Caliburn.Micro;
using Seagull.BarTender.Print;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    /// <summary>
    /// Encapsulation of the <see cref="SortOrderItem"/> that allows us to edit
    /// the individual items in a collection of them.
    /// </summary>
    public class ObservableSortOrderItem : PropertyChangedBase
    {
        #region Private Members

        /// <summary>
        /// Edited in place. Data returns this same instance, so the owner sees every change.
        /// </summary>
        private SortOrderItem _sortOrderItem;

        /// <summary>
        /// Resolved from the container on every access.
        /// </summary>
        private UndoRedoOperation UndoRedoOperation
        {
            get { return IoC.Get<UndoRedoOperation>(); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableSortOrderItem"/>
        /// </summary>
        /// <param name="item">The sort order item to edit.</param>
        public ObservableSortOrderItem(SortOrderItem item)
        {
            _sortOrderItem = item;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the data item.
        /// </summary>
        public SortOrderItem Data
        {
            get { return _sortOrderItem; }
        }

        /// <summary>
        /// Gets or sets the sort order field.
        /// </summary>
        public SortOrderField Field
        {
            get { return _sortOrderItem.Field; }
            set
            {
                // The previous value is read through the getter. The action notifies on each
                // apply, so undo and redo refresh the bound field.
                UndoRedoOperation.SubmitAndExecute(Field, value,
                    (Action<SortOrderField>)(settingValue =>
                    {
                        _sortOrderItem.Field = settingValue;
                        NotifyOfPropertyChange(() => Field);
                    }));
            }
        }

        /// <summary>
        /// Gets or sets the sort order direction.
        /// </summary>
        public SortOrderDirection Direction
        {
            get {return _sortOrderItem.Direction; }
            set
            {
                // Same pattern as Field, applied to the direction.
                UndoRedoOperation.SubmitAndExecute(Direction, value,
                    (Action<SortOrderDirection>)(settingValue =>
                    {
                        _sortOrderItem.Direction = settingValue;
                        NotifyOfPropertyChange(() => Direction);
                    }));
            }
        }

        #endregion
    }
}
