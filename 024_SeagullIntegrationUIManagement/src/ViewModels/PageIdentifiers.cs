namespace Seagull.IntegrationUI.Management.ViewModels
{
    /// <summary>
    /// The pages of the integration dashboard.
    /// </summary>
    public enum PageIdentifiers
    {
        Integrations,
        NoService
    }
}
