/*
 * Exposes an integration server over WCF through one service instance that serves all calls
 * concurrently. Every operation delegates to the single IntegrationServer held in a field and maps
 * its results to contract types. Because of ConcurrencyMode.Multiple, that one server object can
 * receive calls from several threads at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using BarTender.Services.Integrations;
using Seagull.Services.Integration.Contracts.Management;

namespace Seagull.Services.Integration.Server
{
    /// <summary>
    /// The integration service: the WCF face of the <see cref="IntegrationServer"/> it creates, and so
    /// starts, with itself. One instance serves every call.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class IntegrationService : IIntegrationService
    {
        /// <summary>
        /// Created together with the service instance, and shared by every call for the service's
        /// lifetime.
        /// </summary>
        private readonly IntegrationServer _server = new IntegrationServer();

        public bool IsAlive()
        {
            // Lets a client probe that the service answers at all; it always returns true.
            return true;
        }

        public string GetServiceAccountName()
        {
            return WindowsIdentity.GetCurrent().Name;
        }

        public List<IntegrationFileContract> GetIntegrationFileCollection(bool includeContextXml)
        {
            // Snapshots the server's files into a list before projecting them.
            List<IntegrationFile> integrationFiles = _server.IntegrationFiles.ToList();
            // Each file's name is looked up through the server. ContextXml is filled only when the
            // caller asks for it and is otherwise null, which keeps plain listings small.
            return integrationFiles.Select(file => new IntegrationFileContract
            {
                GUID = file.GUID,
                Name = _server.GetNameOfIntegration(file),
                Checksum = file.Checksum,
                ContextXml = includeContextXml ? file.ToXML() : null
            }).ToList();
        }

        public int DeployIntegrationFileFromContent(string xmlContent, string sourcePath, bool isTest)
        {
            DeployMethod deployMethod;
            _server.DeployIntegrationFile(xmlContent, sourcePath, isTest, true, out deployMethod);
            // The deploy outcome is returned as the numeric value of DeployMethod, since the
            // contract carries an int.
            return (int)deployMethod;
        }

        public void RemoveIntegrationFile(Guid integrationFileGUID)
        {
            _server.RemoveIntegrationFile(integrationFileGUID);
        }

        public void StartIntegration(Guid integrationFileGUID, Guid integrationGUID)
        {
            _server.StartIntegration(integrationFileGUID, integrationGUID, integrationGUID);
        }

        public void StopIntegration(Guid integrationFileGUID, Guid integrationGUID)
        {
            _server.StopIntegration(integrationFileGUID, integrationGUID, integrationGUID);
        }
    }
}
