/*
 * A base layout group for string pair grids that manages the row-cell context menu. When an
 * editor's context menu opens, that menu is remembered. When the grid shows a row-cell menu, the
 * view is remembered and the clipboard and delete-row items are enabled from the editing state and
 * the focused row. The items are updated only once an editor menu has been captured. Delete works
 * on the data context's StringPairCollection through InvokeObject calls by name. For a new row
 * still being committed, it sets a flag and commits the edit; otherwise it calls the collection's
 * delete method.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.Properties;
using DevExpress.Xpf.LayoutControl;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    /// <summary>
    /// Base layout group for string pair editors that manages the row context menu of their grids.
    /// </summary>
    public class StringPairViewBase : LayoutGroup
    {
        /// <summary>
        /// Set by the ContextMenuOpening handler and kept between openings. All of the menu item
        /// lookups search this menu.
        /// </summary>
        private ContextMenu _editorContextMenu;
        /// <summary>
        /// Kept so that DeleteRowMenuItem_Click commits the edit on the same view the menu was
        /// shown for.
        /// </summary>
        private DataViewBase _dataView;

        protected void StringPairEditor_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            FrameworkElement editor = sender as FrameworkElement;

            // Captures the menu of the editor being opened, so the later item lookups find its
            // entries.
            _editorContextMenu = editor.ContextMenu;
        }

        protected void DataView_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            // Only row-cell menus are handled. Other grid menus leave the items as they were.
            if (e.MenuType != GridMenuType.RowCell)
            {
                return;
            }

            DataViewBase dataView = sender as DataViewBase;
            if (dataView == null)
            {
                return;
            }

            _dataView = dataView;
            if (_editorContextMenu == null)
            {
                return;
            }

            // Clipboard items are enabled only while a cell is being edited and the item's command
            // can run with a null parameter. Each item property searches the menu again.
            CutMenuItem.IsEnabled = dataView.IsEditing && CutMenuItem.Command.CanExecute(null);
            CopyMenuItem.IsEnabled = dataView.IsEditing && CopyMenuItem.Command.CanExecute(null);
            PasteMenuItem.IsEnabled = dataView.IsEditing && PasteMenuItem.Command.CanExecute(null);
            SelectAllMenuItem.IsEnabled = dataView.IsEditing && SelectAllMenuItem.Command.CanExecute(null);

            // A negative handle marks the new-item row. Delete is enabled on that row only while
            // the collection reports that it is committing a new item.
            bool newRowFocused = dataView.FocusedRowHandle < 0;
            DeleteRowMenuItem.IsEnabled = !newRowFocused || (newRowFocused && CommittingNewItem);
        }

        protected void DeleteRowMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set on the collection before CommitEditing, so it is already in place
            // during the commit. An existing row is deleted through the collection's method.
            if (CommittingNewItem)
            {
                DeleteNewCommittedItem = true;
                _dataView.CommitEditing();
            }
            else
            {
                ExecuteDeleteStringPair();
            }
        }

        /// <summary>
        /// Looked up from DataContext by property name on every access, so it follows changes to
        /// the DataContext.
        /// </summary>
        private object StringPairCollectionT
        {
            get
            {
                return this.DataContext.InvokeObjectGetProperty("StringPairCollection");
            }
        }

        private bool CommittingNewItem
        {
            get
            {
                return (bool)StringPairCollectionT.InvokeObjectGetProperty("CommittingNewItem");
            }
        }

        private bool DeleteNewCommittedItem
        {
            get
            {
                return (bool)StringPairCollectionT.InvokeObjectGetProperty("DeleteNewCommittedItem");
            }

            set
            {
                StringPairCollectionT.InvokeObjectSetProperty(value, "DeleteNewCommittedItem");
            }
        }

        private void ExecuteDeleteStringPair()
        {
            StringPairCollectionT.InvokeObjectMethod("ExecuteDeleteStringPair");
        }

        /// <summary>
        /// Returns the first MenuItem whose Command equals cmd, or null. Entries that are not
        /// MenuItems are skipped.
        /// </summary>
        private MenuItem GetApplicationCommandMenuItem(RoutedUICommand cmd)
        {
            if (_editorContextMenu == null)
            {
                return null;
            }

            foreach (object menuItem in _editorContextMenu.Items)
            {
                MenuItem mi = menuItem as MenuItem;
                if (mi != null)
                {
                    if (cmd.Equals(mi.Command))
                    {
                        return mi;
                    }
                }
            }

            return null;
        }

        private MenuItem CutMenuItem
        {
            get
            {
                return this.GetApplicationCommandMenuItem(ApplicationCommands.Cut);
            }
        }

        private MenuItem CopyMenuItem
        {
            get
            {
                return this.GetApplicationCommandMenuItem(ApplicationCommands.Copy);
            }
        }

        private MenuItem PasteMenuItem
        {
            get
            {
                return this.GetApplicationCommandMenuItem(ApplicationCommands.Paste);
            }
        }

        private MenuItem SelectAllMenuItem
        {
            get
            {
                return this.GetApplicationCommandMenuItem(ApplicationCommands.SelectAll);
            }
        }

        private MenuItem DeleteRowMenuItem
        {
            get
            {
                if (_editorContextMenu == null)
                {
                    return null;
                }

                foreach (object menuItem in _editorContextMenu.Items)
                {
                    MenuItem mi = menuItem as MenuItem;
                    if (mi != null)
                    {
                        // The delete item is matched by its Header text, which must equal the
                        // localized resource string, rather than by a command.
                        if ((string)mi.Header == Properties.Resources.DataTargetSourceView_DeleteRow)
                        {
                            return mi;
                        }
                    }
                }

                return null;
            }
        }
    }
}
