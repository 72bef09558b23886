/*
 * Backs a dialog that lets the user pick a variable by category. The constructor fills up to four
 * variable lists, and the category list is built from whichever of those lists are non-null. The
 * selected category decides which list VariablesList exposes. The category is kept in a static
 * field, so it carries over to later dialog instances, and the constructor replaces it only when
 * that category is not offered this time.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.Properties;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.InsertVariableDialog
{
  public class InsertVariableDialogViewModel : PropertyChangedBase, IHelpIndexProvider
  {
    /// <summary>
    /// The lists must be filled before VariableCategoryList is first read below, because that list
    /// is built once and then cached. A null provider leaves these three lists null.
    /// </summary>
    public InsertVariableDialogViewModel(VariableListProvider variableListProvider, bool bAllowReadonlyVariables)
    {
      if (variableListProvider != null)
        variableListProvider.GetVariableLists(bAllowReadonlyVariables, out _actionVariablesList, out _integrationVariablesList, out _integrationFileVariablesList);
      
      // Environment variables are offered only when read-only variables are allowed.
      _environmentVariablesList = bAllowReadonlyVariables ? VariableListProvider.GetEnvironmentVariableList() : null;

      // Keeps the previous category if it is still offered and otherwise switches to the first
      // offered one. With no categories at all, the old static value stays and VariablesList can
      // return null.
      if (VariableCategoryList.FindIndex(pair => (pair.Key == SelectedVariableCategory)) < 0 && VariableCategoryList.Count > 0)
        SelectedVariableCategory = VariableCategoryList[0].Key;
    }

    public List<KeyValuePair<InsertVariableCateogory, string>> VariableCategoryList
    {
      get 
      {
        if (_variableCategoryList == null)
        {
          _variableCategoryList = new List<KeyValuePair<InsertVariableCateogory, string>>();

          if (_actionVariablesList != null)
            _variableCategoryList.Add(new KeyValuePair<InsertVariableCateogory,string>(
              InsertVariableCateogory.ActionVariable, Resources.InsertVariableDialog_VariableCategory_Action));

          if (_integrationVariablesList != null)
            _variableCategoryList.Add(new KeyValuePair<InsertVariableCateogory,string>(
              InsertVariableCateogory.IntegrationVariable, Resources.InsertVariableDialog_VariableCategory_Integration));

          if (_integrationFileVariablesList != null)
            _variableCategoryList.Add(new KeyValuePair<InsertVariableCateogory,string>(
              InsertVariableCateogory.IntegrationFileVariable, Resources.InsertVariableDialog_VariableCategory_IntegrationFile));

          if (_environmentVariablesList != null)
            _variableCategoryList.Add(new KeyValuePair<InsertVariableCateogory, string>(
              InsertVariableCateogory.EnvironmentVariable, Resources.InsertVariableDialog_VariableCategory_Environment));
        }

        return _variableCategoryList;
      }
    }

    public InsertVariableCateogory SelectedVariableCategory 
    {
      get { return _selectedVariableCategory; }
      set 
      {
        if (_selectedVariableCategory != value)
        {
          _selectedVariableCategory = value;
          NotifyOfPropertyChange(() => SelectedVariableCategory);
          // VariablesList is derived from the category, so bindings to it are told to refresh as
          // well.
          NotifyOfPropertyChange(() => VariablesList);
        }
      }
    }

    public List<VariableInfoExt> VariablesList 
    {
      get 
      {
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

        // A category value outside the four cases falls back to the action list.
        return _actionVariablesList;
      }
    }

    public VariableInfoExt SelectedVariable 
    {
      get { return _selectedVariable; }
      set 
      {
        // object.Equals skips the change notification when the same item, or null twice, is set
        // again.
        if (!object.Equals(_selectedVariable, value))
        {
          _selectedVariable = value;
          NotifyOfPropertyChange(() => SelectedVariable);
        }
      }
    }

    #region IHelpIndexProvider Implementation

    public virtual string HelpIndex
    {
      get { return "Variables_UsingVariablesOverview.htm"; }
    }

    public virtual void DoHelp()
    {
      HelpHelper.ShowBuilderHelp(HelpIndex);
    }

    public bool CanExecuteHelp
    {
      get { return true; }
    }

    public void ExecuteHelp()
    {
      this.DoHelp();
    }

    #endregion

    private List<VariableInfoExt> _integrationVariablesList;
    private List<VariableInfoExt> _actionVariablesList;
    private List<VariableInfoExt> _integrationFileVariablesList;
    private List<VariableInfoExt> _environmentVariablesList;

    private List<KeyValuePair<InsertVariableCateogory, string>> _variableCategoryList;
    
    /// <summary>
    /// Static, so it is shared by every instance and the last selection survives into the next
    /// dialog.
    /// </summary>
    static InsertVariableCateogory _selectedVariableCategory;
    
    private VariableInfoExt _selectedVariable;
  }
}
