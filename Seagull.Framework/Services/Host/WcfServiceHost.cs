using System;
using System.ServiceModel;

namespace Seagull.Framework.Services.Host
{
	/// <summary>
	/// Host for a service class that needs nothing but a <see cref="ServiceHost"/>: endpoints come from
	/// the configuration file.
	/// </summary>
	public class WcfServiceHost : MarshalByRefObject, IWcfServiceHost
	{
		private ServiceHost _host;

		/// <inheritdoc/>
		public void CreateHost(Type serviceType, string baseAddress, string instanceName, object serviceData)
		{
			WcfDomainCache.SetValue("InstanceName", instanceName);
			_host = string.IsNullOrEmpty(baseAddress) ? new ServiceHost(serviceType) : new ServiceHost(serviceType, new Uri(baseAddress));
		}

		/// <inheritdoc/>
		public void Open()
		{
			_host?.Open();
		}

		/// <inheritdoc/>
		public void Close()
		{
			_host?.Close();
		}

		/// <inheritdoc/>
		public void Abort()
		{
			_host?.Abort();
		}

		/// <summary>
		/// Lives as long as its application domain.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
