namespace Seagull.Forms.Controls
{
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Popup;
	using DevExpress.XtraGrid;
	using DevExpress.XtraLayout;
	using System.Windows.Forms;

	/// <summary>
    /// Represents a dropdown selction control used to perform search when the form is finally displayed
    /// </summary>
    /// <since>11.0.4.1</since>
	public class DataEntrySearchLookUpEdit : SearchLookUpEdit
	{
		/// <summary>
		/// Assigned only when CreatePopupForm finishes replacing the find box. It stays null if any
		/// expected child is missing, and then OnPopupShown has nothing to focus.
		/// </summary>
		private SearchControl _searchControl;

		// The following functions are overridden because DevExpress does not provide hooks to them

		/// <summary>
		/// This function is called by the DevExpress library to create a popup element. The DevExpress library also caches this result. This guarantees
		/// that one time the add-in designer initializes a popup form the control is built with that definition.
		/// </summary>
		protected override PopupBaseForm CreatePopupForm()
		{
			var popupSearchLookUpEditForm = base.CreatePopupForm() as PopupSearchLookUpEditForm;

			// Migrate to a different find mechanism
			var layoutControl = DataEntryControlUtility.FindControl(popupSearchLookUpEditForm.Controls, "lc", true) as LayoutControl;
			// Every early return hands back the popup unchanged, so the stock find box and button
			// stay in use when the layout is not as expected.
			if (layoutControl == null)
			{
				return popupSearchLookUpEditForm;
			}

			// Find the result grid control
			var gridControl = DataEntryControlUtility.FindControl(layoutControl.Controls, typeof(GridControl), false) as GridControl;
			if (gridControl == null)
			{
				return popupSearchLookUpEditForm;
			}

			// Find the embedded find box
			var teFind = DataEntryControlUtility.FindControl(layoutControl.Controls, "teFind", false) as TextEdit;
			if (teFind == null)
			{
				return popupSearchLookUpEditForm;
			}

			// Find the embedded find button
			var btFind = DataEntryControlUtility.FindControl(layoutControl.Controls, "btFind", false) as SimpleButton;
			if (btFind == null)
			{
				return popupSearchLookUpEditForm;
			}

			// Find the layout item of the find box while the find box is still in the layout
			LayoutControlItem oldLayoutControlItem = layoutControl.GetItemByControl(teFind);
			if (oldLayoutControlItem == null)
			{
				return popupSearchLookUpEditForm;
			}

			// Remove the controls
			layoutControl.Controls.Remove(teFind);
			layoutControl.Controls.Remove(btFind);

			// Create a new search control
			this._searchControl = new SearchControl();
			this._searchControl.Name = "searchControl";
			this._searchControl.Client = gridControl;
			this._searchControl.Location = teFind.Location;
			// Filtering waits until typing has paused for 500 ms instead of running on every
			// keystroke.
			this._searchControl.Properties.FindDelay = 500;
			// The box is inset from both sides by the old find box's left offset. For example, a
			// 400 px layout with the find box at X = 10 gives a width of 380.
			int width = layoutControl.Size.Width - (teFind.Location.X * 2);
			this._searchControl.Size = new System.Drawing.Size(width, teFind.Size.Height);
			this._searchControl.Anchor = AnchorStyles.Left | AnchorStyles.Right;

			// Add a layout control item for the new search control
			var layoutControlItem = new LayoutControlItem(layoutControl, this._searchControl);
			layoutControlItem.TextVisible = false;
			layoutControlItem.ControlAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			layoutControlItem.Padding = new DevExpress.XtraLayout.Utils.Padding(10);

			// Add a layout control item for the original search item and remove it
			var layoutGroup = oldLayoutControlItem.Parent;
			// Clearing the group drops the old find box and button items, so the new search
			// control is the group's only item.
			layoutGroup.Clear();
			layoutGroup.Add(layoutControlItem);

			// A right click anywhere in the popup layout opens the grid's column menu.
			layoutControl.MouseDown += new MouseEventHandler(this.layoutControl_MouseDown);

			return popupSearchLookUpEditForm;
		}

		/// <summary>
		/// This event is called when the popup is shown. It is used to focus the search control if it exists.
		/// </summary>
		protected override void OnPopupShown()
		{
			base.OnPopupShown();
			if (this._searchControl != null)
			{
				this._searchControl.Focus();
			}
		}

		private void layoutControl_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// Need to convert the screen point to the point local to the grid control
				System.Drawing.Point origPoint = (sender as Control).PointToScreen(e.Location);
				// The click point is relative to whichever control was clicked, so it is taken to
				// screen coordinates and then into the grid control's coordinates. No column is
				// passed because the click is not tied to one.
				RecordPickerHelper.ShowGridViewColumnMenu(this.Properties.View, null, this.Properties.View.GridControl.PointToClient(origPoint));
			}
		}
	}
}
