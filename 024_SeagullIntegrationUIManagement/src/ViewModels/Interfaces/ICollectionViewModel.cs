using Seagull.IntegrationUI.Management.Models.Interfaces;

namespace Seagull.IntegrationUI.Management.ViewModels.Interfaces
{
    /// <summary>
    /// A view model that shows a collection of models.
    /// </summary>
    public interface ICollectionViewModel
    {
        IModelCollection ModelCollection { get; set; }
    }
}
