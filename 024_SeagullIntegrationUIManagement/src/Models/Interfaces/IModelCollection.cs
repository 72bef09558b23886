namespace Seagull.IntegrationUI.Management.Models.Interfaces
{
    /// <summary>
    /// A collection of models that a collection view model shows.
    /// </summary>
    public interface IModelCollection
    {
    }
}
