namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    /// <summary>
    /// For activities in the Integration Builder that require integration
    /// engine status updates, an instance of this message is sent to allow
    /// pages to subscribe to the status changes.
    /// </summary>
    public class IntegrationServiceStatusChangedMessage
    {
    }
}
