/*
 * Code-behind for a modal dialog that lists variables in a grid and lets the user pick one. When
 * the grid gets a new list, the first displayed row becomes the view model's selected variable.
 * The variable name column is sorted by a NaturalStringComparer, and other columns keep the grid's
 * default ordering. Window size and position are read from a per-user registry key at construction
 * and written back on every close, with default values and centring on the owner when nothing can
 * be read.
 */
using System;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Seagull.IntegrationUI.Builder.Main.Utilities.InterfaceImplementations.Utilities;
using Microsoft.Win32;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.InsertVariableDialog;
using Seagull.Framework.Utility;
using System.Collections.Generic;
using Seagull.IntegrationUI.Builder.Main.Models.Core;

namespace Seagull.IntegrationUI.Builder.Main.Views.Dialogs.InsertVariableDialog
{
	/// <summary>
	/// Description for InsertVariableDialogView.
	/// </summary>
	public partial class InsertVariableDialogView : DXWindow
	{
		/// <summary>
		/// Initializes a new instance of the InsertVariableDialogView class.
		/// </summary>
		public InsertVariableDialogView()
		{
			this.InitializeComponent();

			// Runs after InitializeComponent, so stored size and position override any values the
			// XAML sets.
			RestoreLocationFromRegistry();
			Closed += InsertVariableDialogView_Closed;

			// The lambda is evaluated only when the command runs, so it returns whatever
			// DataContext is set at that time.
			this.CommandBindings.Add(new Utilities.CommandExecutor(ApplicationCommands.Help, () => this.DataContext, null));
		}

		private NaturalStringComparer _comparer = new NaturalStringComparer();

		private void InsertVariableDialogView_Closed(object sender, EventArgs e)
		{
			SaveLocationToRegistry();
		}

		private void VariableGridControl_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
		{
			GridControl gridControl = sender as GridControl;

			if (gridControl != null)
			{
				// Row handle 0 is the first row in the grid's display order; this maps it to its
				// index in the source list, and the result is negative when there are no rows.
				int rowIndex = gridControl.GetListIndexByRowHandle(0);
				List<VariableInfoExt> variableList = gridControl.ItemsSource as List<VariableInfoExt>;

				if(variableList != null && rowIndex >= 0)
				{
					InsertVariableDialogViewModel viewModel = this.DataContext as InsertVariableDialogViewModel;

					if (viewModel != null)
					{
						viewModel.SelectedVariable = variableList[rowIndex];
					}
				}
			}
		}

		private void VariableGridControl_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			try
			{
				List<VariableInfoExt> variableList = VariableGridControl.ItemsSource as List<VariableInfoExt>;
				// With no list, or only one item, the event is left unhandled and the grid
				// compares the rows itself.
				if(variableList == null || variableList.Count == 1)
				{
					return;
				}

				// Only sort natural strings when we are doing the "Variable Name" column
				if(e.Column.FieldName == Utilities.Utility.GetPropertyName(() => variableList[0].VariableName))
				{
					// The row indexes refer to positions in the source list, not in the sorted
					// display.
					VariableInfoExt firstVariable = variableList[e.ListSourceRowIndex1];
					VariableInfoExt secondVariable = variableList[e.ListSourceRowIndex2];
					e.Handled = true;
					e.Result = _comparer.Compare(firstVariable.VariableName, secondVariable.VariableName);
				}
			}
			catch
			{
			}
		}

		private void VariableGridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Setting DialogResult closes the dialog, which in turn saves its location through the
			// Closed handler.
			DialogResult = true;
		}

		private void OkButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			DialogResult = true;
		}

		private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			DialogResult = false;
		}

		/// <summary>
		/// Opens the key for writing and creates it if it is missing. Sizes are truncated to int,
		/// so a width of 812.6 is stored as 812. Any registry error is swallowed and nothing is
		/// saved.
		/// </summary>
		private void SaveLocationToRegistry()
		{
			RegistryKey regkey = null;
			RegistryKey regkeyCurrentUser = null;
			try
			{
				regkeyCurrentUser = Registry.CurrentUser;
				regkey = regkeyCurrentUser.OpenSubKey(_insertVariableDialogKeyString, true);

				if (regkey == null)
				{
					regkey = regkeyCurrentUser.CreateSubKey(_insertVariableDialogKeyString);
				}

				if(regkey != null)
				{
					regkey.SetValue("Height", (int)this.ActualHeight);
					regkey.SetValue("Width", (int)this.ActualWidth);
					regkey.SetValue("X", (int)this.Left);
					regkey.SetValue("Y", (int)this.Top);
				}
			}
			catch
			{
			}
			finally
			{
				if (regkey != null)
				{
					regkey.Close();
				}
				if (regkeyCurrentUser != null)
				{
					regkeyCurrentUser.Close();
				}
			}
		}

		private void RestoreLocationFromRegistry()
		{
			RegistryKey regkey = null;
			RegistryKey regkeyCurrentUser = null;
			try
			{
				regkeyCurrentUser = Registry.CurrentUser;
				regkey = regkeyCurrentUser.OpenSubKey(_insertVariableDialogKeyString, false);
				if (regkey != null)
				{
					// A missing value comes back as null, and the int cast then throws; that
					// exception is caught, and the defaults below are applied.
					this.Width = (int)regkey.GetValue("Width");
					this.Height = (int)regkey.GetValue("Height");

					this.Left = (int)regkey.GetValue("X");
					this.Top = (int)regkey.GetValue("Y");
					// Returning here skips the defaults, but the finally block still closes the
					// keys.
					return;
				}
			}
			catch
			{
			}
			finally
			{
				if (regkey != null)
				{
					regkey.Close();
				}
				if (regkeyCurrentUser != null)
				{
					regkeyCurrentUser.Close();
				}
			}

			// Reached when the key is absent or reading it failed, and replaces any values that
			// were only partly restored.
			Width = _defaultWidth;
			Height = _defaultHeight;
			WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
		}

		private const string _insertVariableDialogKeyString = @"Software\Seagull Scientific\IntegrationBuilder\Insert Variable Dialog";

		private const double _defaultWidth = 800;
		private const double _defaultHeight = 500;
	}
}
