namespace Seagull.Administration.Module.SystemDb.ViewModels
{
    /// <summary>
    /// What the server-side file name is asked for.
    /// </summary>
    public enum RemoteOperation
    {
        Backup,
        Restore,

        // The dialog's text names the backup "Store".
        Store = Backup
    }
}
