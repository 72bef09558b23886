/*
 * Extends the column header context menu of a DataEntryGridView after the base menu has built its
 * items. A pass over the items, matched by their GridStringId tag, ties the descending-sort item
 * to the view's AllowSort option and replaces the search panel captions with resource strings. The
 * same pass records where the clear-grouping and remove/best-fit items sit. Items for showing used
 * or all columns and a clear-grouping item are then inserted at those positions, and a Refresh
 * item is appended when the view asks for it. Each added item's click handler calls the matching
 * method on the view given to the constructor.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Localization;

namespace Seagull.Forms.Controls {
    public class DataEntryGridViewColumnMenu : GridViewColumnMenu {
        DataEntryGridView _view;
        public DataEntryGridViewColumnMenu(DataEntryGridView gridView) : base(gridView) {
            this._view = gridView;
        }
        /// <summary>
        /// Hides the base Init with new and only forwards to it, so calls through either type
        /// behave the same.
        /// </summary>
        public new void Init(GridColumn column) {
            base.Init(column);
        }
        /// <summary>
        /// Index into the grid's group panel image lists; the same index picks both the small and
        /// the large image for the inserted clear-grouping item.
        /// </summary>
        public const int GroupPanel_ClearGroup_Index = 2;
        protected override void CreateItems() {
            base.CreateItems();

            // Both stay -1 when the matching item is absent, and that skips the insertions below.
            int showAllIndex = -1;
            int clearGroupIndex = -1;
            int idx;
            for (idx = 0; idx < Items.Count; idx++) {
                if (Items[idx].Tag is GridStringId) {
                    if ((GridStringId)Items[idx].Tag == GridStringId.MenuColumnSortDescending) {
                        DXMenuItem descendingSortItem = Items[idx];
                        descendingSortItem.Enabled = this._view.OptionsCustomization.AllowSort;
                    }
                    // Recorded only while the view has grouped columns, so an ungrouped view gets
                    // no extra clear-grouping item.
                    if (_view.GroupCount > 0 && ((GridStringId)Items[idx].Tag) == GridStringId.MenuClearGrouping) {
                        DXMenuItem clearGroupingItem = Items[idx];
                        clearGroupIndex = idx;
                    }
                    if ((GridStringId)Items[idx].Tag == GridStringId.MenuColumnRemoveColumn) {
                        DXMenuItem removeColumnItem = Items[idx];
                        removeColumnItem.BeginGroup = false;
                        showAllIndex = idx;
                    }
                    // Both this and the remove-column branch write showAllIndex, so whichever of
                    // the two items comes later in the list sets the insertion point.
                    if ((GridStringId)Items[idx].Tag == GridStringId.MenuColumnBestFit) {
                        DXMenuItem bestfitColumnItem = Items[idx];
                        bestfitColumnItem.BeginGroup = false;
                        showAllIndex = idx;
                    }
                    if ((GridStringId)Items[idx].Tag == GridStringId.MenuHideSearchPanel) {
                        DXMenuItem hideSpItem = Items[idx];
                        hideSpItem.Caption = Properties.Resources.HideSearchPanel;
                    }
                    if ((GridStringId)Items[idx].Tag == GridStringId.MenuShowSearchPanel) {
                        DXMenuItem showSpItem = Items[idx];
                        showSpItem.Caption = Properties.Resources.ShowSearchPanel;
                    }
                }
            }
            // A non-null FieldsInUse passes this test, since Count is never negative.
            if (showAllIndex >= 0 && this._view.FieldsInUse != null && this._view.FieldsInUse.Count >= 0) {
                bool allColumnsShown = this._view.AllColumnsShown();
                bool onlyUsedColumnsShown = this._view.OnlyUsedColumnsShown();
                if (!onlyUsedColumnsShown) {
                    DXMenuItem showUsedColumnsItem = new DXMenuItem(Properties.Resources.ShowUsedColumns, showUsedColumnsItem_Click);
                    // When all columns are already shown, no show-all item is inserted, so this
                    // item starts the group itself; otherwise the show-all item inserted ahead of
                    // it carries the separator.
                    if (allColumnsShown)
                        showUsedColumnsItem.BeginGroup = true;
                    this.Items.Insert(showAllIndex, showUsedColumnsItem);
                }
                if (!allColumnsShown) {
                    DXMenuItem showAllColumnsItem = new DXMenuItem(Properties.Resources.ShowAllColumns, showAllColumnsItem_Click);
                    showAllColumnsItem.BeginGroup = true;
                    // Inserted at the same index after the show-used item, so it lands directly
                    // above it.
                    this.Items.Insert(showAllIndex, showAllColumnsItem);
                }
            }
            if (clearGroupIndex >= 0) {
                DXMenuItem item = base.CreateMenuItem(GridStringId.MenuGroupPanelClearGrouping, GridMenuImages.GroupPanel.Images[GroupPanel_ClearGroup_Index], GridMenuImages.GroupPanelLarge.Images[GroupPanel_ClearGroup_Index], true);
                item.Click += new EventHandler(clearGroupingItem_Click);
                this.Items.Insert(clearGroupIndex, item);
            }
            // Appended after every insertion and behind a separator, so it ends the menu.
            if (_view.ShowRefreshMenuItem) {
                DXMenuItem refreshMenuItem = new DXMenuItem("Refresh", refreshMenuItem_Click);
                refreshMenuItem.BeginGroup = true;
                this.Items.Add(refreshMenuItem);
            }
        }

        private void showAllColumnsItem_Click(object sender, EventArgs e) {
            this._view.ShowAllColumns();
        }
        private void showUsedColumnsItem_Click(object sender, EventArgs e) {
            this._view.ShowOnlyUsedColumns();
        }
        private void clearGroupingItem_Click(object sender, EventArgs e) {
            _view.ClearGrouping();
        }

        private void refreshMenuItem_Click(object sender, EventArgs e) {
            _view.Refresh();
        }
    }
}
