using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using BarTender.Services.Integrations;
using Seagull.Framework.Extensions;
using Seagull.Framework.Services;
using Seagull.Framework.Services.Client;
using Seagull.Services.Integration.Contracts.Management;

namespace Seagull.Services.Integration.Management
{
	/// <summary>
	/// Client of the integration service of a machine, at
	/// net.tcp://&lt;address&gt;:&lt;port&gt;/Integration[/&lt;instance name&gt;].
	/// </summary>
	public class IntegrationService
	{
		private readonly string _address = "localhost";

		/// <summary>
		/// A client of this machine for the configured default port and instance
		/// (ServiceSettings.DefaultPort, ServiceSettings.DefaultInstanceName).
		/// </summary>
		public IntegrationService()
		{
			Port = "ServiceSettings.DefaultPort".Get<int>(ServiceConstants.DefaultServicePort);
			InstanceName = "ServiceSettings.DefaultInstanceName".Get(string.Empty);
		}

		/// <summary>
		/// A client of an instance on a machine, at the configured default port.
		/// </summary>
		public IntegrationService(string address, string instanceName)
			: this()
		{
			_address = address;
			InstanceName = instanceName;
		}

		public IntegrationService(string address, int port, string instanceName)
		{
			_address = address;
			Port = port;
			InstanceName = instanceName;
		}

		public string InstanceName { get; set; }

		public int Port { get; set; }

		/// <summary>
		/// The account the service runs under.
		/// </summary>
		public string ServiceAccountName
		{
			get
			{
				using (var client = CreateClient())
				{
					return client.GetServiceAccountName();
				}
			}
		}

		/// <summary>
		/// True when the instance answers; false, not an exception, when it does not.
		/// </summary>
		public bool IsAlive()
		{
			try
			{
				using (var client = CreateClient())
				{
					return client.IsAlive();
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// The integration files the service holds, without their content.
		/// </summary>
		public List<IntegrationFile> GetIntegrationFileCollection()
		{
			return GetIntegrationFileCollection(false);
		}

		/// <summary>
		/// The integration files the service holds; their content (ContextXml) only when asked for.
		/// </summary>
		public List<IntegrationFile> GetIntegrationFileCollection(bool includeContextXml)
		{
			using (var client = CreateClient())
			{
				return client.GetIntegrationFileCollection(includeContextXml)
				             .Select(file => new IntegrationFile { GUID = file.GUID, Name = file.Name, Checksum = file.Checksum, ContextXml = file.ContextXml })
				             .ToList();
			}
		}

		/// <summary>
		/// Deploys the content of an integration file, replacing the deployed file of the same GUID.
		/// </summary>
		public void DeployIntegrationFileFromContent(DeploySettings settings, out DeployMethod deployMethod)
		{
			using (var client = CreateClient())
			{
				deployMethod = (DeployMethod)client.DeployIntegrationFileFromContent(settings.XMLContent, settings.SourcePath, settings.IsTest);
			}
		}

		/// <summary>
		/// Stops and removes a deployed integration file.
		/// </summary>
		public void RemoveIntegrationFile(Guid integrationFileGUID)
		{
			using (var client = CreateClient())
			{
				client.RemoveIntegrationFile(integrationFileGUID);
			}
		}

		public void StartIntegration(Guid integrationFileGUID, Guid integrationGUID)
		{
			using (var client = CreateClient())
			{
				client.StartIntegration(integrationFileGUID, integrationGUID);
			}
		}

		public void StopIntegration(Guid integrationFileGUID, Guid integrationGUID)
		{
			using (var client = CreateClient())
			{
				client.StopIntegration(integrationFileGUID, integrationGUID);
			}
		}

		private Client CreateClient()
		{
			return new Client(new EndpointAddress(string.Format("net.tcp://{0}:{1}/Integration{2}", _address, Port, string.IsNullOrWhiteSpace(InstanceName) ? string.Empty : "/" + InstanceName)));
		}

		private class Client : WcfClientBase<IIntegrationService>, IIntegrationService
		{
			public Client(EndpointAddress address)
				: base(address, null, TokenImpersonationLevel.Identification)
			{
			}

			public bool IsAlive()
			{
				return Channel.IsAlive();
			}

			public string GetServiceAccountName()
			{
				return Channel.GetServiceAccountName();
			}

			public List<IntegrationFileContract> GetIntegrationFileCollection(bool includeContextXml)
			{
				return Channel.GetIntegrationFileCollection(includeContextXml);
			}

			public int DeployIntegrationFileFromContent(string xmlContent, string sourcePath, bool isTest)
			{
				return Channel.DeployIntegrationFileFromContent(xmlContent, sourcePath, isTest);
			}

			public void RemoveIntegrationFile(Guid integrationFileGUID)
			{
				Channel.RemoveIntegrationFile(integrationFileGUID);
			}

			public void StartIntegration(Guid integrationFileGUID, Guid integrationGUID)
			{
				Channel.StartIntegration(integrationFileGUID, integrationGUID);
			}

			public void StopIntegration(Guid integrationFileGUID, Guid integrationGUID)
			{
				Channel.StopIntegration(integrationFileGUID, integrationGUID);
			}
		}
	}
}
