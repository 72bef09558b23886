/*
 * Adjusts the group panel context menu of a DataEntryGridView. After the base menu creates its
 * items, the clear-grouping item is enabled only when the view's AllowSort customization option is
 * on.
 */
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid;

namespace Seagull.Forms.Controls {
    public class DataEntryGridViewGroupPanelMenu : GridViewGroupPanelMenu {
        DataEntryGridView _view;
        public DataEntryGridViewGroupPanelMenu(DataEntryGridView gridView)
            : base(gridView) {
            this._view = gridView;
        }
        /// <summary>
        /// Only forwards to the base Init; new hides it without changing behavior.
        /// </summary>
        public new void Init(GridColumn column) {
            base.Init(column);
        }
        protected override void CreateItems() {
            base.CreateItems();

            for (int idx = 0; idx < Items.Count; idx++) {
                if (Items[idx].Tag is GridStringId) {
                    if ((GridStringId)Items[idx].Tag == GridStringId.MenuGroupPanelClearGrouping) {
                        DXMenuItem clearGroupingItem = Items[idx];
                        clearGroupingItem.Enabled = this._view.OptionsCustomization.AllowSort;
                    }
                }
            }
        }
    }
}
