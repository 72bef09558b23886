/*
 * Makes each insertion into and removal from this binding list an undoable command on the shared
 * undo operation, including those made through the standard BindingList methods. Items that
 * implement IHasBindingListParentData are told their list and index on insertion. Items after the
 * changed position are renumbered.
 */
using System;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using System.ComponentModel;
using Caliburn.Micro;
using Seagull.Framework.Undo;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class GridControlBindingList<T> : BindingList<T>
    {
        protected override void RemoveItem(int itemIndex)
        {
            // The item is captured before the command runs so that undo puts the same instance
            // back at the same index. For example, removing b from a, b, c moves c to index 1;
            // undo puts b back at index 1 and renumbers c to 2.
            T removedItem = Items[itemIndex];
            UndoRedoOperation.SubmitAndExecute(new UndoableCommand<string>(null, null,
                (_) =>
                {
                    RemoveItemWithoutUndoRedo(itemIndex);
                    ResetParentDataIndex(itemIndex);
                },
                (_) =>
                {
                    InsertItemWithoutUndoRedo(itemIndex, removedItem);
                    this.ResetParentDataIndex(itemIndex + 1);
                }));
        }

        protected override void InsertItem(int itemIndex, T item)
        {
            UndoRedoOperation.SubmitAndExecute(new UndoableCommand<string>(null, null,
                (_) =>
                {
                    // Parent and Index are set before the item enters the list, and the items
                    // after it are renumbered afterwards.
                    if (item is IHasBindingListParentData iHasBindingListParentData) 
                    { 
                        iHasBindingListParentData.Parent = this; 
                        iHasBindingListParentData.Index = itemIndex;
                    } 
                    InsertItemWithoutUndoRedo(itemIndex, item);
                    this.ResetParentDataIndex(itemIndex + 1);
                },
                (_) =>
                {
                    RemoveItemWithoutUndoRedo(itemIndex);
                    ResetParentDataIndex(itemIndex);
                }));
        }
        private void ResetParentDataIndex(int startIndex)
        {
            for (int i = startIndex; i < this.Count; i++)
            {
                if (this.Items[i] is IHasBindingListParentData iHasBindingListParentData)
                {
                    iHasBindingListParentData.Index = i;
                }
            }
        }
        protected UndoRedoOperation UndoRedoOperation
        {
            get { return IoC.Get<UndoRedoOperation>(); }
        }

        /// <summary>
        /// Calls the base directly, because the public BindingList methods route through the
        /// overrides above and would submit another command.
        /// </summary>
        private void RemoveItemWithoutUndoRedo(int itemIndex)
        {
            base.RemoveItem(itemIndex);
        }

        private void InsertItemWithoutUndoRedo(int itemIndex, T item)
        {
            base.InsertItem(itemIndex, item);
        }
    }
}
