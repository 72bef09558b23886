using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// This class is the main view model that corresponds to <WhileActionGroup> from Integration Engine.
    /// </summary>
    public class WhileActionGroupViewModel : ActionGroupViewModel
    {
        #region Constructor

        /// <summary>
        /// Adds only the help topic to ActionGroupViewModel; the constructor passes both arguments
        /// through unchanged.
        /// </summary>
        public WhileActionGroupViewModel(WhileActionGroup integrationAction, IntegrationViewModelBase integrationViewModel) : base(integrationAction, integrationViewModel) { }

        #endregion

        #region Overriden IHelpProvider Implementations

        public override string HelpIndex
        {
            // The help topic file shown for While actions.
            get { return "Action_While.htm"; }
        }
        #endregion
    }
}
