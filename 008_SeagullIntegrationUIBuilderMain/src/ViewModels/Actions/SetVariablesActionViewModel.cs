using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Caliburn.Micro;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Models.Options;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// ViewModel for editing integration set variable actions.
    /// </summary>
    public class SetVariablesActionViewModel : ActionViewModelBase
    {
        #region Fields
        /// <summary>
        /// This is the same action passed to the base, kept typed so Variables can be reached
        /// without a cast.
        /// </summary>
        private SetVariablesAction _setVariablesAction;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a new instance of the SetVariablesActionViewModel class.
        /// </summary>
        /// <param name="integrationAction">
        /// The action that this ViewModel is for.
        /// </param>
        /// <param name="integrationViewModel">
        /// The 'parent' or 'owning' ViewModel.
        /// </param>
        public SetVariablesActionViewModel(SetVariablesAction integrationAction,
            IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _setVariablesAction = integrationAction;
            // _variableListProvider is inherited and read here, after the base constructor has
            // run. The options screen edits the action's own Variables collection.
            this.CustomVariableOptionsViewModel = new CustomVariableOptionsViewModel(_variableListProvider, _setVariablesAction.Variables);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the screen of where user can edit custom variable options.
        /// </summary>
        public IScreen CustomVariableOptionsViewModel { get; private set; }

        /// <summary>
        /// File name of the help topic for this action's editor.
        /// </summary>
        public override string HelpIndex
        {
            get { return @"Action_SetVariables.htm"; }
        }
        #endregion
    }
}
