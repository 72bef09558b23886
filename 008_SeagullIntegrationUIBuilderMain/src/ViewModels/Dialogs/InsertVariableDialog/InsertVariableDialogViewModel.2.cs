/*
 * Backs a dialog for choosing a variable to insert. The constructor gathers up to four variable
 * lists. VariableCategoryList offers one entry for each list that exists, and the selected
 * category decides which list VariablesList gives to the view. Action and integration lists come
 * from the provider. Integration-file lists and a snapshot of the process environment variables
 * are added only when read-only variables are allowed. The selected category is kept in a static
 * field, so it carries over between dialog instances and is reset to the first available category
 * when the carried-over one is not offered.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.UI.Core.DialogManagement;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.InsertVariableDialog
{
	public class InsertVariableDialogViewModel : PropertyChangedBase, IHelpIndexProvider
	{
		private List<VariableInfoExt> _integrationVariablesList;
		private List<VariableInfoExt> _actionVariablesList;
		private List<VariableInfoExt> _integrationFileVariablesList;
		private List<VariableInfoExt> _environmentVariablesList;
		private List<KeyValuePair<InsertVariableCateogory, string>> _variableCategoryList;
		/// <summary>
		/// Static, so the last chosen category is shared by every instance of this dialog. Only the
		/// constructor and the SelectedVariableCategory setter write it.
		/// </summary>
		private static InsertVariableCateogory _selectedVariableCategory;
		private VariableInfoExt _selectedVariable;

		//--------------------------------------------------------- 
		public InsertVariableDialogViewModel(VariableListProvider variableListProvider, bool bAllowReadonlyVariables)
		{
			// With no provider the action and integration lists stay null, which drops their
			// categories from VariableCategoryList.
			if (variableListProvider != null)
			{
				_integrationVariablesList = variableListProvider.IntegrationVariableList;
				_actionVariablesList = variableListProvider.ActionVariableList;
			}

			// Read-only sources are added only on request; otherwise both fields stay null and
			// their categories are left out.
			if (bAllowReadonlyVariables)
			{
				if (variableListProvider != null)
				{
					_integrationFileVariablesList = variableListProvider.IntegrationFileVariableList;
				}
				// Environment variables are read once here, each as a string-typed variable
				// holding its current value. Later changes to the process environment are not
				// reflected in the dialog.
				_environmentVariablesList = new List<VariableInfoExt>();
				foreach (var environmentVariableName in System.Environment.GetEnvironmentVariables().Keys)
				{
					_environmentVariablesList.Add(new VariableInfoExt((string)environmentVariableName, typeof(string),
						System.Environment.GetEnvironmentVariable((string)environmentVariableName)));
				}
			}

			// This is the first read of VariableCategoryList, which caches it, so every list must
			// be assigned before this point. Example: a previous dialog left EnvironmentVariable
			// selected and this one disallows read-only variables, so the categories are Action
			// and Integration and the selection resets to Action. With no categories at all, the
			// old value is kept.
			if (VariableCategoryList.Count > 0 &&
				VariableCategoryList.FindIndex(pair => pair.Key == SelectedVariableCategory) < 0)
			{
				SelectedVariableCategory = VariableCategoryList[0].Key;
			}
		}

		//--------------------------------------------------------- 
		public List<KeyValuePair<InsertVariableCateogory, string>> VariableCategoryList
		{
			get
			{
				// Built once and cached. The order of the Add calls below is the display order and
				// decides the fallback chosen in the constructor. A null list gets no entry, while
				// an empty but non-null list still gets one.
				if (_variableCategoryList == null)
				{
					_variableCategoryList = new List<KeyValuePair<InsertVariableCateogory, string>>();

					if (_actionVariablesList != null)
					{
						_variableCategoryList.Add(
							new KeyValuePair
								<InsertVariableCateogory, string>(InsertVariableCateogory.ActionVariable,
																  Resources.
																	  InsertVariableDialog_VariableCategory_Action));
					}

					if (_integrationVariablesList != null)
					{
						_variableCategoryList.Add(
							new KeyValuePair
								<InsertVariableCateogory, string>(InsertVariableCateogory.IntegrationVariable,
																  Resources.
																	  InsertVariableDialog_VariableCategory_Integration));
					}

					if (_integrationFileVariablesList != null)
					{
						_variableCategoryList.Add(
							new KeyValuePair
								<InsertVariableCateogory, string>(InsertVariableCateogory.IntegrationFileVariable,
																  Resources.
																	  InsertVariableDialog_VariableCategory_IntegrationFile));
					}

					if (_environmentVariablesList != null)
					{
						_variableCategoryList.Add(
							new KeyValuePair
								<InsertVariableCateogory, string>(InsertVariableCateogory.EnvironmentVariable,
																  Resources.
																	  InsertVariableDialog_VariableCategory_Environment));
					}
				}
				return _variableCategoryList;
			}
		}

		//--------------------------------------------------------- 
		public InsertVariableCateogory SelectedVariableCategory
		{
			get { return _selectedVariableCategory; }
			set
			{
				if (_selectedVariableCategory != value)
				{
					_selectedVariableCategory = value;
					NotifyOfPropertyChange(() => SelectedVariableCategory);
					// VariablesList is derived from the category, so bindings to it must refresh
					// as well.
					NotifyOfPropertyChange(() => VariablesList);
				}
			}
		}

		//--------------------------------------------------------- 
		public List<VariableInfoExt> VariablesList
		{
			get
			{
				// Returns the field for the current category, which is null when that source was
				// not loaded. Any unmatched value falls back to the action list.
				switch (_selectedVariableCategory)
				{
					case InsertVariableCateogory.ActionVariable:
						return _actionVariablesList;

					case InsertVariableCateogory.IntegrationVariable:
						return _integrationVariablesList;

					case InsertVariableCateogory.IntegrationFileVariable:
						return _integrationFileVariablesList;

					case InsertVariableCateogory.EnvironmentVariable:
						return _environmentVariablesList;
				}

				return _actionVariablesList;
			}
		}

		//--------------------------------------------------------- 
		public VariableInfoExt SelectedVariable
		{
			get { return _selectedVariable; }
			set
			{
				// The static Equals handles null on either side, so clearing the selection also
				// raises a notification.
				if (!Equals(_selectedVariable, value))
				{
					_selectedVariable = value;
					NotifyOfPropertyChange(() => SelectedVariable);
				}
			}
		}

		//--------------------------------------------------------- 
		public virtual string HelpIndex { get { return @"Variables_UsingVariablesOverview.htm"; } }

		//--------------------------------------------------------- 
		public virtual void DoHelp()
		{
			// Opens the builder help at the page named by HelpIndex, so an override of HelpIndex
			// changes which page is shown.
			Seagull.IntegrationUI.Builder.Main.Utilities.HelpHelper.ShowBuilderHelp(HelpIndex);
		}
	}
}
