namespace Seagull.Administration.Module.SystemDb.Messages
{
    /// <summary>
    /// Asks the system database maintenance page to save its unsaved changes.
    /// </summary>
    public class SaveMaintenanceDataMessage
    {
    }
}
