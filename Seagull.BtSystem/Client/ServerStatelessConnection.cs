namespace Seagull.BtSystem.Client
{
	public static class ServerStatelessConnection
	{
		/// <summary>
		/// When true, connections to a system data service on this computer go over the network
		/// channel as for a remote computer, instead of the local IPC channel.
		/// </summary>
		public static bool ForceRemoteConnections { get; set; }
	}
}
