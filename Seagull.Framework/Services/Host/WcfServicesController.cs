using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Seagull.Framework.Extensions;

namespace Seagull.Framework.Services.Host
{
	/// <summary>
	/// Runs each <see cref="WcfServiceItem"/> in an application domain of its own: creates its host there,
	/// opens it on <see cref="Start"/>, and closes it and unloads the domain on <see cref="Stop"/>.
	/// </summary>
	public class WcfServicesController
	{
		private readonly List<WcfServiceItem> _items;
		private readonly string _instanceName;
		private readonly object _serviceData;
		private readonly List<KeyValuePair<WcfServiceItem, RunningHost>> _running = new List<KeyValuePair<WcfServiceItem, RunningHost>>();

		/// <summary>
		/// Describes the services to run.
		/// </summary>
		/// <param name="items">The services.</param>
		/// <param name="instanceName">Service instance name handed to each host.</param>
		/// <param name="serviceData">Data handed to each host; when null, the configuration parameters are handed instead.</param>
		/// <param name="configParameters">Configuration parameters (for example from the command line).</param>
		public WcfServicesController(List<WcfServiceItem> items, string instanceName, object serviceData = null, Dictionary<string, string> configParameters = null)
		{
			_items = items;
			_instanceName = instanceName ?? string.Empty;
			_serviceData = serviceData ?? configParameters;
		}

		/// <summary>
		/// Starts every service not yet running; <paramref name="starting"/> is told of each one and
		/// <paramref name="error"/> of each failure, which does not stop the others.
		/// </summary>
		public void Start(Action<WcfServiceItem> starting, Action<string> error)
		{
			lock (_running)
			{
				foreach (WcfServiceItem item in _items)
				{
					if (_running.Any(pair => pair.Key == item))
					{
						continue;
					}
					starting?.Invoke(item);
					AppDomain domain = null;
					try
					{
						domain = AppDomain.CreateDomain(item.ServiceDescription, null, AppDomain.CurrentDomain.SetupInformation);
						IWcfServiceHost host = (IWcfServiceHost)domain.CreateInstanceAndUnwrap(item.ServiceHost.Assembly.FullName, item.ServiceHost.FullName);
						host.CreateHost(FindServiceType(item), null, _instanceName, _serviceData);
						host.Open();
						_running.Add(new KeyValuePair<WcfServiceItem, RunningHost>(item, new RunningHost(domain, host)));
					}
					catch (Exception ex)
					{
						error?.Invoke(string.Format("Unable to start the {0} service. Details: {1}", item.ServiceDescription, ex.FlattenMessage()));
						if (domain != null)
						{
							Unload(domain, error);
						}
					}
				}
			}
		}

		/// <summary>
		/// Stops the running services: closes (or, if that fails, aborts) each host and unloads its domain.
		/// </summary>
		public void Stop(Action<WcfServiceItem> stopping, Action<string> error)
		{
			lock (_running)
			{
				foreach (KeyValuePair<WcfServiceItem, RunningHost> pair in _running)
				{
					stopping?.Invoke(pair.Key);
					try
					{
						pair.Value.Host.Close();
					}
					catch (Exception ex)
					{
						error?.Invoke(string.Format("Unable to stop the {0} service. Details: {1}", pair.Key.ServiceDescription, ex.FlattenMessage()));
						try
						{
							pair.Value.Host.Abort();
						}
						catch (Exception)
						{
						}
					}
					Unload(pair.Value.Domain, error);
				}
				_running.Clear();
			}
		}

		private static Type FindServiceType(WcfServiceItem item)
		{
			Assembly assembly = Assembly.Load(item.ServiceAssemblyName);
			Type type = assembly.GetType(item.ServiceClassName)
				?? assembly.GetTypes().FirstOrDefault(candidate => candidate.Name == item.ServiceClassName);
			if (type == null)
			{
				throw new TypeLoadException(string.Format("The service class {0} is not in {1}.", item.ServiceClassName, item.ServiceAssemblyName));
			}
			return type;
		}

		private static void Unload(AppDomain domain, Action<string> error)
		{
			try
			{
				AppDomain.Unload(domain);
			}
			catch (Exception ex)
			{
				error?.Invoke(ex.FlattenMessage());
			}
		}

		private sealed class RunningHost
		{
			public RunningHost(AppDomain domain, IWcfServiceHost host)
			{
				Domain = domain;
				Host = host;
			}

			public AppDomain Domain { get; private set; }

			public IWcfServiceHost Host { get; private set; }
		}
	}
}
