namespace Seagull.IntegrationUI.Management.ViewModels
{
    /// <summary>
    /// The program that hosts the integration dashboard.
    /// </summary>
    public enum AppSource
    {
        IntegrationBuilder,
        AdminConsole
    }
}
