namespace Seagull.IntegrationUI.Messaging
{
    /// <summary>
    /// Severity of an integration message; the values are those of the messaging service's
    /// severity, and the names are stored as text in the message log.
    /// </summary>
    public enum IntegrationMessageSeverityLevel
    {
        Error,
        Trace,
        Information,
        Warning
    }
}
