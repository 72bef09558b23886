namespace Seagull.Administration.Module.SystemDb.Messages
{
    /// <summary>
    /// Asks the system database setup page to save its unsaved changes.
    /// </summary>
    public class SaveSetupDataMessage
    {
    }
}
