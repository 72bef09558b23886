using System;

namespace Seagull.Framework.Services.Host
{
	/// <summary>
	/// Hosts WCF services inside the application domain <see cref="WcfServicesController"/> made for it.
	/// </summary>
	public interface IWcfServiceHost
	{
		/// <summary>
		/// Creates the service hosts.
		/// </summary>
		/// <param name="serviceType">The service class named by the <see cref="WcfServiceItem"/>.</param>
		/// <param name="baseAddress">Base address of the services; null to take the addresses from the configuration file.</param>
		/// <param name="instanceName">Name of the service instance.</param>
		/// <param name="serviceData">Data for the services (the item's settings or configuration parameters).</param>
		void CreateHost(Type serviceType, string baseAddress, string instanceName, object serviceData);

		/// <summary>Opens the hosts.</summary>
		void Open();

		/// <summary>Closes the hosts.</summary>
		void Close();

		/// <summary>Aborts the hosts.</summary>
		void Abort();
	}
}
