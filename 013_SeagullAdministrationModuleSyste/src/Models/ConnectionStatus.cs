namespace Seagull.Administration.Module.SystemDb.Models
{
    /// <summary>
    /// Whether the system database can be reached.
    /// </summary>
    public enum ConnectionStatus
    {
        Connected,
        NotConnected
    }
}
