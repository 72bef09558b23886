/*
 * Internal list-edit kinds; None is fourth (3), so the default is InsertItem.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls {
    enum SortOrderAction {
        InsertItem,
        DeleteItem,
        MoveItem,
        None,
        DragDropItem
    }
}
