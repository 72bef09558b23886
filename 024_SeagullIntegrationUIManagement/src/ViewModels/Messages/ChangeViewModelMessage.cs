using Seagull.IntegrationUI.Management.Models.Interfaces;

namespace Seagull.IntegrationUI.Management.ViewModels.Messages
{
    /// <summary>
    /// Asks the page to show another view model in its header, and the models of its content.
    /// </summary>
    public class ChangeViewModelMessage
    {
        public ChangeViewModelMessage(object viewModel, IModelCollection modelCollection)
        {
            ViewModel = viewModel;
            ModelCollection = modelCollection;
        }

        public object ViewModel { get; set; }

        public IModelCollection ModelCollection { get; set; }
    }
}
