/*
 * View model for the set-variables action. Besides the shared action behaviour of its base class,
 * it exposes a custom-variable options screen built from the integration's variable list provider
 * and the action's Variables collection, and it names the help topic for this action.
 */
#region Using Directives

using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

#endregion

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
  public class SetVariablesActionViewModel : ActionViewModelBase
  {
    #region Private Members

    SetVariablesAction _setVariablesAction;

    #endregion

    #region Public Properties

    public Caliburn.Micro.IScreen CustomVariableOptionsViewModel { get; private set; }

    public override string HelpIndex
    {
      get { return @"Action_SetVariables.htm"; }
    }

    #endregion

    #region Constructor

    public SetVariablesActionViewModel(SetVariablesAction integrationAction,
      ActionGroupViewModel parentActionGroupViewModel,
      IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
      : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
    {
      _setVariablesAction = integrationAction;

      // Created once, in the constructor; the property has a private setter, so nothing outside
      // this class can replace it afterwards.
      this.CustomVariableOptionsViewModel = new CustomVariableOptionsViewModel(
          integrationViewModel.VariableListProvider,
          _setVariablesAction.Variables);
    }

    #endregion
  }
}
