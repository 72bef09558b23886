namespace Seagull.IntegrationUI.Management.ViewModels.Messages
{
    /// <summary>
    /// The dashboard's integration files were read again, so lists taken from them are stale.
    /// </summary>
    public class CollectionsChangedMessage
    {
    }
}
