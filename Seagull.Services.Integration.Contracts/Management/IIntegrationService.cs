using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Seagull.Services.Integration.Contracts.Management
{
	/// <summary>
	/// The integration service: the integration files deployed on a machine and their integrations.
	/// </summary>
	[ServiceContract]
	public interface IIntegrationService
	{
		/// <summary>Answers true while the service runs.</summary>
		[OperationContract]
		bool IsAlive();

		/// <summary>The account the service runs under.</summary>
		[OperationContract]
		string GetServiceAccountName();

		/// <summary>The integration files the service holds; their content only when asked for.</summary>
		[OperationContract]
		List<IntegrationFileContract> GetIntegrationFileCollection(bool includeContextXml);

		/// <summary>
		/// Deploys an integration file's content, replacing a deployed file of the same GUID; a test
		/// deployment is neither stored nor started.
		/// </summary>
		/// <returns>The deploy method applied (BarTender.Services.Integrations.DeployMethod).</returns>
		[OperationContract]
		int DeployIntegrationFileFromContent(string xmlContent, string sourcePath, bool isTest);

		/// <summary>Stops and removes an integration file; nothing when it is not deployed.</summary>
		[OperationContract]
		void RemoveIntegrationFile(Guid integrationFileGUID);

		/// <summary>Starts an integration of a deployed integration file.</summary>
		[OperationContract]
		void StartIntegration(Guid integrationFileGUID, Guid integrationGUID);

		/// <summary>Stops an integration of a deployed integration file.</summary>
		[OperationContract]
		void StopIntegration(Guid integrationFileGUID, Guid integrationGUID);
	}
}
