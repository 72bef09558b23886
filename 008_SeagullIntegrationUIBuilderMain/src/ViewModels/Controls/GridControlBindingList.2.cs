/*
 * A BindingList that routes each insert and removal through the undo stack as a single command.
 * Items that implement IHasBindingListParentData are given their owning list and index. After
 * every insert, removal or undo, the indexes from the changed position to the end are renumbered
 * so each item's Index matches its position.
 */
using System.ComponentModel;
using Caliburn.Micro;
using Seagull.Framework.Undo;
using Seagull.IntegrationUI.Builder.Main.Properties;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class GridControlBindingList<T> : BindingList<T>
    {
        protected override void RemoveItem(int itemIndex)
        {
            // The item is captured before removal so the undo can put the same object back at the
            // same index.
            T removedItem = Items[itemIndex];

            UndoRedoOperation.SubmitAndExecute(new UndoableCommand<string>(null, null, actionString =>
                                        {
                                            BaseRemoveItem(itemIndex);
                                            ResetParentDataIndex(itemIndex);
                                        },
                                        (actionstring) =>
                                        {
                                            BaseInsertItem(itemIndex, removedItem);
                                            // The reinserted item still holds itemIndex from
                                            // before the removal, so renumbering starts after it.
                                            ResetParentDataIndex(itemIndex + 1);
                                        }, false));
        }

        protected override void InsertItem(int itemIndex, T item)
        {
            UndoRedoOperation.SubmitAndExecute(new UndoableCommand<string>(null, null, actionString =>
            {
                // Parent and Index are set before insertion; the items after the new one shift up
                // and are renumbered from itemIndex + 1.
                IHasBindingListParentData hasBindingListParentData = item as IHasBindingListParentData;
                if (hasBindingListParentData != null)
                {
                    hasBindingListParentData.Parent = this;
                    hasBindingListParentData.Index = itemIndex;
                }

                BaseInsertItem(itemIndex, item);
                ResetParentDataIndex(itemIndex + 1);
            }, (actionstring) =>
            {
                BaseRemoveItem(itemIndex);
                ResetParentDataIndex(itemIndex);
            }, false));
        }

        private void ResetParentDataIndex(int startIndex)
        {
            for (int idx = startIndex; idx < this.Count; idx++)
            {
                IHasBindingListParentData hasBindingListParentData = this.Items[idx] as IHasBindingListParentData;
                if (hasBindingListParentData != null)
                {
                    hasBindingListParentData.Index = idx;
                }
            }
        }

        protected UndoRedoOperation UndoRedoOperation
        {
            get { return IoC.Get<UndoRedoOperation>(); }
        }

        /// <summary>
        /// These call the BindingList base methods directly so the undo lambdas do not re-enter the
        /// overrides and submit another undo step.
        /// </summary>
        private void BaseRemoveItem(int indexAt)
        {
            base.RemoveItem(indexAt);
        }

        private void BaseInsertItem(int indexAt, T item)
        {
            base.InsertItem(indexAt, item);
        }
    }
}
