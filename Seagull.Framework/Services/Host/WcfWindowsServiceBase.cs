using System.Collections.Generic;
using System.ServiceProcess;

namespace Seagull.Framework.Services.Host
{
	/// <summary>
	/// A Windows service that starts the WCF services added to it when it starts and stops them when it stops.
	/// </summary>
	public class WcfWindowsServiceBase : ServiceBase
	{
		private readonly List<IWcfWindowsService> _services = new List<IWcfWindowsService>();

		/// <summary>
		/// Adds services to start with this Windows service.
		/// </summary>
		protected void AddWcfService(IWcfWindowsService service)
		{
			_services.Add(service);
		}

		/// <summary>
		/// Starts the added services in the order they were added.
		/// </summary>
		protected override void OnStart(string[] args)
		{
			foreach (IWcfWindowsService service in _services)
			{
				service.Start();
			}
		}

		/// <summary>
		/// Stops the added services in reverse order.
		/// </summary>
		protected override void OnStop()
		{
			for (int i = _services.Count - 1; i >= 0; i--)
			{
				_services[i].Stop();
			}
		}
	}
}
