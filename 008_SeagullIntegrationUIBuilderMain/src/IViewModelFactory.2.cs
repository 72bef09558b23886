/*
 * Creates Caliburn.Micro screens on demand. One method builds the screen for a single integration
 * action, given its parent action group, owning integration view model and options container; the
 * other builds the screen for a whole integration.
 */
using Caliburn.Micro;
using Ninject.Extensions.Factory;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;

namespace Seagull.IntegrationUI.Builder.Main
{
    public interface IViewModelFactory
    {
        /// <summary>
        /// The name argument selects the screen to create for the given action.
        /// </summary>
        IScreen GetActionViewModelInstance(string name,
            global::BarTender.Services.Integrations.IntegrationAction integrationAction,
            ActionGroupViewModel parentActionGroupViewModel,
            IntegrationViewModelBase integrationViewModel,
            ViewModels.OptionsPageContainerBase optionsPageContainer);

        IScreen GetIntegrationViewModelInstance(string name, global::BarTender.Services.Integrations.Integration integration);
    }
}
