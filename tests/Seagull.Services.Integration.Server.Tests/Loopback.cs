using System.Net;
using System.Net.Sockets;

namespace Seagull.Services.Integration.Server.Tests
{
	/// <summary>
	/// Ports on the loopback for the tests' own listeners and the integrations' listeners.
	/// </summary>
	internal static class Loopback
	{
		/// <summary>
		/// A TCP port that nothing listens on now.
		/// </summary>
		public static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}
	}
}
