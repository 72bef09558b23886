/*
 * Names the kinds of list edit that change item order.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    internal enum SortOrderAction
    {
        InsertItem = 0,
        DeleteItem = 1,
        MoveItem = 2,
        None = 3,
        DragDropItem = 4
    }
}
