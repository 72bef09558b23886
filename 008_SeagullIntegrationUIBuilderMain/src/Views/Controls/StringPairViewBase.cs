/*
 * Adjusts a grid's row-cell context menu for string-pair editors before it shows and handles its
 * Delete Row item. It reaches the view model's StringPairCollection and that collection's members
 * by name through reflection helpers, so the DataContext type need not be known here. The editor's
 * context menu is captured when it opens, and the grid view is captured when its menu shows. Both
 * are then used by the menu-item lookups and by the delete handler.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Xml.Schema;
using System.Xml.Serialization;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using PwResources = Seagull.IntegrationUI.Builder.Main.Properties.Resources;
using PeUtility = Seagull.Framework.Utility.ClassUtility;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
	public class StringPairViewBase : LayoutGroup
	{
		#region Member variables
		/// <summary>
		/// Set by StringPairEditor_ContextMenuOpening. Until then, every menu-item lookup returns
		/// null and DataView_ShowGridMenu leaves the items unchanged.
		/// </summary>
		private ContextMenu _editorContextMenu;
		/// <summary>
		/// Grid view that last showed a row-cell menu. DeleteRowMenuItem_Click uses it to commit a
		/// pending new row.
		/// </summary>
		private DataViewBase _dataView;
		#endregion

		#region Object event handlers
		protected void StringPairEditor_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			FrameworkElement fElement = sender as FrameworkElement;
			this._editorContextMenu = fElement.ContextMenu;
		}

		protected void DataView_ShowGridMenu(object sender, GridMenuEventArgs e)
		{
			// Only row-cell menus are adjusted; header and other grid menus are left as they are.
			if (e.MenuType != GridMenuType.RowCell)
				return;

			DataViewBase dataView = sender as DataViewBase;
			if (dataView == null)
				return;

			_dataView = dataView;
			if (this._editorContextMenu == null)
				return;
			// Clipboard and select-all items are enabled only while a cell is in edit mode and the
			// item's command can run.
			CutMenuItem.IsEnabled = dataView.IsEditing && CutMenuItem.Command.CanExecute(null);
			CopyMenuItem.IsEnabled = dataView.IsEditing && CopyMenuItem.Command.CanExecute(null);
			PasteMenuItem.IsEnabled = dataView.IsEditing && PasteMenuItem.Command.CanExecute(null);
			SelectAllMenuItem.IsEnabled = dataView.IsEditing && SelectAllMenuItem.Command.CanExecute(null);

			// Deletion is allowed for a focused data row (handle 0 or more). For a negative
			// handle, it is allowed only while a new item is being committed.
			DeleteRowMenuItem.IsEnabled = (dataView.FocusedRowHandle >= 0) || (dataView.FocusedRowHandle < 0 && this.CommittingNewItem);
		}

		protected void DeleteRowMenuItem_Click(object sender, RoutedEventArgs e)
		{
			// A new row still being committed is removed by flagging the collection and then
			// committing the edit, rather than by calling the delete method.
			if (this.CommittingNewItem)
			{
				this.DeleteNewCommittedItem = true;
				_dataView.CommitEditing();
			}
			else
				this.ExecuteDeleteStringPair();
		}
		#endregion

		#region Nested object properties
		private object StringPairCollectionT
		{
			// Looked up again on the current DataContext each time, by property name.
			get { return PeUtility.InvokeObjectGetProperty(this.DataContext, "StringPairCollection", null); }
		}

		private bool CommittingNewItem
		{
			// The result is unboxed to bool, so the collection needs a bool property with this
			// name.
			get { return (bool)PeUtility.InvokeObjectGetProperty(this.StringPairCollectionT, "CommittingNewItem", null); }
		}

		private bool DeleteNewCommittedItem
		{
			get { return (bool)PeUtility.InvokeObjectGetProperty(this.StringPairCollectionT, "DeleteNewCommittedItem", null); }
			set { PeUtility.InvokeObjectSetProperty(this.StringPairCollectionT, value, "DeleteNewCommittedItem", null); }
		}

		private void ExecuteDeleteStringPair()
		{
			PeUtility.InvokeObjectMethod(this.StringPairCollectionT, "ExecuteDeleteStringPair", null);
		}
		#endregion

		#region Support functions
		private MenuItem GetApplicationCommandMenuItem(RoutedUICommand cmd)
		{
			if (this._editorContextMenu == null)
				return null;

			foreach (object controlT in this._editorContextMenu.Items)
			{
				MenuItem menuItemT = controlT as MenuItem;
				// Items are matched by their routed command, so separators and other entries that
				// are not MenuItems are skipped.
				if (menuItemT != null && cmd.Equals(menuItemT.Command))
					return menuItemT;
			}

			return null;
		}

		private MenuItem CutMenuItem
		{
			get { return this.GetApplicationCommandMenuItem(ApplicationCommands.Cut); }
		}

		private MenuItem CopyMenuItem
		{
			get { return this.GetApplicationCommandMenuItem(ApplicationCommands.Copy); }
		}

		private MenuItem PasteMenuItem
		{
			get { return this.GetApplicationCommandMenuItem(ApplicationCommands.Paste); }
		}

		private MenuItem SelectAllMenuItem
		{
			get { return this.GetApplicationCommandMenuItem(ApplicationCommands.SelectAll); }
		}

		private MenuItem DeleteRowMenuItem
		{
			get
			{
				if (this._editorContextMenu == null)
					return null;

				foreach (object controlT in this._editorContextMenu.Items)
				{
					MenuItem menuItemT = controlT as MenuItem;
					// Delete Row has no standard command, so it is found by comparing its header
					// with the localized resource string.
					if (menuItemT != null && (string)menuItemT.Header == PwResources.DataTargetSourceView_DeleteRow)
						return menuItemT;
				}

				return null;
			}
		}
		#endregion
	}
}
