namespace Seagull.IntegrationUI.Management.ViewModels.Interfaces
{
    /// <summary>
    /// A page of the dashboard, known by its identifier.
    /// </summary>
    public interface IPage<T>
    {
        T ID { get; }
    }
}
