namespace Seagull.IntegrationUI.Messaging.Models.Interfaces
{
    /// <summary>
    /// A message of the integration message log.
    /// </summary>
    public interface IIntegrationMessage
    {
    }
}
