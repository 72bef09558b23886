namespace Seagull.IntegrationUI.Messaging
{
    /// <summary>
    /// Kind of an integration message, stored as its number. The services attach the state of
    /// the integration or action to the two event kinds, for playback.
    /// </summary>
    public enum IntegrationMessageType
    {
        IntegrationEvent = 2,
        ActionEvent = 3
    }
}
