namespace Seagull.IntegrationUI.Management.Models
{
    /// <summary>
    /// Tells whether an integration service instance answers.
    /// </summary>
    public static class IntegrationServiceConnectionMonitor
    {
        public static bool IsServiceRunning(IntegrationServiceConnectionInfo serviceConnectionInfo)
        {
            return new IntegrationServiceClient(serviceConnectionInfo).IsAlive();
        }
    }
}
