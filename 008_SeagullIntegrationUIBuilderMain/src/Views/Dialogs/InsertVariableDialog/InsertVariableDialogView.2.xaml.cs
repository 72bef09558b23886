/*
 * Code-behind for the insert-variable dialog. The constructor restores the window's size and
 * position from a current-user registry key, and the Closed handler writes them back. Two grid
 * handlers work with the view model. One selects the first displayed row whenever the grid's items
 * change. The other sorts the variable-name column with _comparer. The OK button and a
 * double-click set DialogResult to true, and Cancel sets it to false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Seagull.Framework.Logging;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Support;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.InsertVariableDialog;
using Seagull.Wpf.Mvvm.Converters;

namespace Seagull.IntegrationUI.Builder.Main.Views.Dialogs.InsertVariableDialog
{
    public partial class InsertVariableDialogView
    {
        #region instance variables

        /// <summary>
        /// This path is relative to HKEY_CURRENT_USER. Restore opens it read-only, and Save creates
        /// it if it is missing.
        /// </summary>
        private const string _insertVariableDialogKeyString = @"Software\Seagull Scientific\IntegrationBuilder\Insert Variable Dialog";
        /// <summary>
        /// The default width and height are used only when no saved bounds can be read.
        /// </summary>
        private const double _defaultWidth = 800;
        private const double _defaultHeight = 500;

        /// <summary>
        /// CustomColumnSort uses this comparer to order variable names.
        /// </summary>
        private NaturalStringComparer _comparer = new NaturalStringComparer();

        #endregion instance variables

        #region lifecycle methods

        public InsertVariableDialogView()
        {
            InitializeComponent();
            // Bounds are applied during construction so the window opens at the saved size. The
            // Closed subscription makes every close path save the bounds, whether OK, Cancel or
            // the window frame.
            RestoreLocationFromRegistry();
            Closed += InsertVariableDialogView_Closed;
        }
        
        #endregion lifecycle methods

        #region private methods

        private void InsertVariableDialogView_Closed(object sender, System.EventArgs e)
        {
            // Save the window position/size to registry.
            SaveLocationToRegistry();
        }

        /// <summary>
        /// Row handle 0 is the top row in the grid's current sorted order. GetListIndexByRowHandle
        /// maps it to its index in the source list, so the view model gets the visible first
        /// variable rather than list element 0. The index is negative when the grid has no rows,
        /// and that case is skipped.
        /// </summary>
        private void VariableGridControl_ItemsSourceChanged(object sender, DevExpress.Xpf.Grid.ItemsSourceChangedEventArgs e)
        {
            // Select the first variable to use in the VariableOptions.

            // Get the item source list of variables.
            var gridControl = sender as DevExpress.Xpf.Grid.GridControl;
            if (gridControl != null)
            {
                // Get the first item.
                var listIndex = gridControl.GetListIndexByRowHandle(0);
                var listOfVariables = gridControl.ItemsSource as List<VariableInfoExt>;
                if (listOfVariables != null && listIndex >= 0)
                {
                    // Use the data context to get to the view model
                    var viewModel = DataContext as InsertVariableDialogViewModel;
                    if (viewModel != null)
                    {
                        viewModel.SelectedVariable = listOfVariables[listIndex];
                    }
                }
            }
        }

        private void VariableGridControl_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            // Sort based on variable name

            try
            {
                // Only List<VariableInfoExt> sources are handled. A single-item list has nothing
                // to compare. Any exception in this handler is swallowed by the catch below.
                var variableList = VariableGridControl.ItemsSource as List<VariableInfoExt>;
                if (variableList == null || variableList.Count == 1)
                    return;

                // Only the column bound to VariableName is custom-sorted. For other columns
                // Handled stays false, and the grid uses its own ordering.
                if (e.Column.FieldName == Utilities.Utility.GetPropertyName(() => variableList[0].VariableName))
                {
                    var info1 = variableList[e.ListSourceRowIndex1];
                    var info2 = variableList[e.ListSourceRowIndex2];
                
                    // Setting Handled makes the grid use Result instead of its built-in comparison
                    // for this pair of rows.
                    e.Handled = true;
                    e.Result = _comparer.Compare(info1.VariableName, info2.VariableName);
                }
            }
            catch
            {
                // We don't care.
            }
        }

        private void VariableGridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click accepts the dialog in the same way as OK. When the dialog is shown
            // modally, setting DialogResult closes it, so Closed fires and the bounds are saved.
            DialogResult = true;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes the dialog with a false result; the bounds are still saved through the
            // Closed handler.
            DialogResult = false;
        }

        /// <summary>
        /// The key is opened writable and created if absent. Any registry error is caught and
        /// ignored, so a failed save does not disturb closing.
        /// </summary>
        private void SaveLocationToRegistry()
        {
            // Save the window height, width & location to registry.

            RegistryKey rkApp = null;
            RegistryKey rkUser = null;

            try
            {
                rkUser = Registry.CurrentUser;
                rkApp = rkUser.OpenSubKey(_insertVariableDialogKeyString, true);
                if (rkApp == null)
                {
                    rkApp = rkUser.CreateSubKey(_insertVariableDialogKeyString);
                }

                if (rkApp != null)
                {
                    // Values are truncated to int so they are stored as DWORDs, which the (int)
                    // casts in Restore depend on; a width of 812.6 is stored as 812. ActualHeight
                    // and ActualWidth record the rendered size.
                    rkApp.SetValue("Height", (int)ActualHeight);
                    rkApp.SetValue("Width", (int)ActualWidth);
                    rkApp.SetValue("X", (int)Left);
                    rkApp.SetValue("Y", (int)Top);
                }
            }
            catch
            {
                // Ignore the error.
            }
            finally
            {
                // The finally block closes the keys whether the writes succeeded or threw.
                if (rkApp != null)
                {
                    rkApp.Close();
                }
                if (rkUser != null)
                {
                    rkUser.Close();
                }
            }
        }

         /// <summary>
         /// If any of the four values is missing, its null result fails the int cast and the catch
         /// falls through to the defaults. With only Width saved, Width is set, the Height read
         /// throws, and the window ends at 800 by 500 centered on its owner.
         /// </summary>
         private void RestoreLocationFromRegistry()
        {
            // Restore the window height, width & location from registry.

            RegistryKey rkApp = null;
            RegistryKey rkUser = null;

            try
            {
                rkUser = Registry.CurrentUser;
                rkApp = rkUser.OpenSubKey(_insertVariableDialogKeyString, false);

                if (rkApp != null)
                {
                    Width = (int) rkApp.GetValue("Width");
                    Height = (int) rkApp.GetValue("Height");
                    Left = (int) rkApp.GetValue("X");
                    Top = (int) rkApp.GetValue("Y");

                    // A complete restore returns here and skips the defaults; the finally block
                    // still closes both keys.
                    return;
                }
            }
            catch
            {
                // Ignore the error.
            }
            finally
            {
                if (rkApp != null)
                {
                    rkApp.Close();
                }
                if (rkUser != null)
                {
                    rkUser.Close();
                }
            }

            // This point is reached when the key does not exist or any read failed.
            Width = _defaultWidth;
            Height = _defaultHeight;
            // With no saved position, the dialog is centered over its owner window.
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        #endregion private methods
    }
}
