using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using Seagull.Framework.Extensions;
using Seagull.Framework.Services;
using Seagull.Framework.Services.Client;
using Seagull.Services.Integration.Contracts.Management;

namespace Seagull.Services.Integration.Management
{
	/// <summary>
	/// Client of the integration service of this machine, at
	/// net.tcp://localhost:&lt;port&gt;/Integration[/&lt;instance name&gt;].
	/// </summary>
	public class IntegrationService
	{
		/// <summary>
		/// A client for the configured default port and instance (ServiceSettings.DefaultPort,
		/// ServiceSettings.DefaultInstanceName).
		/// </summary>
		public IntegrationService()
		{
			Port = "ServiceSettings.DefaultPort".Get<int>(ServiceConstants.DefaultServicePort);
			InstanceName = "ServiceSettings.DefaultInstanceName".Get(string.Empty);
		}

		public string InstanceName { get; set; }

		public int Port { get; set; }

		/// <summary>
		/// The integration files the service holds.
		/// </summary>
		public List<IntegrationFile> GetIntegrationFileCollection()
		{
			using (var client = new Client(new EndpointAddress(string.Format("net.tcp://localhost:{0}/Integration{1}", Port, string.IsNullOrWhiteSpace(InstanceName) ? string.Empty : "/" + InstanceName))))
			{
				return client.GetIntegrationFileCollection().Select(file => new IntegrationFile { GUID = file.GUID, Name = file.Name }).ToList();
			}
		}

		private class Client : WcfClientBase<IIntegrationService>, IIntegrationService
		{
			public Client(EndpointAddress address)
				: base(address, null, TokenImpersonationLevel.Identification)
			{
			}

			public List<IntegrationFileContract> GetIntegrationFileCollection()
			{
				return Channel.GetIntegrationFileCollection();
			}
		}
	}
}
