using System;
using System.Net;
using Seagull.BtSystem.Support;

namespace Seagull.BtSystem.Client
{
	/// <summary>
	/// Finds SQL Server instances.
	/// </summary>
	public class MsSqlSearcher
	{
		/// <summary>
		/// Whether the server name ("computer" or "computer\instance") names this computer:
		/// ".", "(local)", "localhost", a loopback address or this computer's name.
		/// </summary>
		public static bool IsLocalServer(string serverName)
		{
			if (string.IsNullOrWhiteSpace(serverName))
				return false;
			string computer = serverName.Split('\\')[0].Trim();
			if (computer == "." || string.Equals(computer, "(local)", StringComparison.OrdinalIgnoreCase) || string.Equals(computer, "localhost", StringComparison.OrdinalIgnoreCase))
				return true;
			IPAddress address;
			if (IPAddress.TryParse(computer, out address))
				return IPAddress.IsLoopback(address);
			return Utils.CompareNetBiosName(computer, Utils.LocalMachineName);
		}
	}
}
