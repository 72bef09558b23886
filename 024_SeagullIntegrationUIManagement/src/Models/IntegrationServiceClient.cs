/*
 * Connects one integration service instance to the management UI's models. Each operation builds a
 * new IntegrationService from the connection info and makes one call. Loading walks the service's
 * file list and turns each file's stored XML content into client models, recursively: files into
 * integrations, integrations into actions, and action groups into nested actions. Every model
 * built carries this client back, so a later start, stop or removal goes to the same instance.
 */
using System;
using System.Linq;
using BarTender.Services.Integrations;
using Seagull.Services.Integration.Management;
using FileDefinition = BarTender.Services.Integrations.IntegrationFile;
using IntegrationDefinition = BarTender.Services.Integrations.Integration;

namespace Seagull.IntegrationUI.Management.Models
{
    /// <summary>
    /// The management UI's side of an integration service instance: reads its integration files
    /// into the client models and deploys, removes, starts and stops through the service.
    /// </summary>
    public class IntegrationServiceClient
    {
        public IntegrationServiceClient(IntegrationServiceConnectionInfo serviceConnectionInfo)
        {
            ServiceConnectionInfo = serviceConnectionInfo;
        }

        public IntegrationServiceConnectionInfo ServiceConnectionInfo { get; private set; }

        public bool IsAlive()
        {
            return CreateService().IsAlive();
        }

        /// <summary>
        /// Adds the service's integration files (those of the file filter list, when it holds any),
        /// each with its integrations and their actions as the file's content describes them.
        /// </summary>
        public void LoadIntegrationFileCollection(IntegrationFileCollection integrationFileCollection)
        {
            // An empty filter list means every file is loaded; otherwise only the files whose GUID
            // is listed are loaded.
            var filter = ServiceConnectionInfo.IntegrationFileFilterList;
            foreach (var serviceFile in CreateService().GetIntegrationFileCollection(true))
            {
                if (filter.Count > 0 && !filter.Contains(serviceFile.GUID))
                {
                    continue;
                }

                // Files are appended and the collection is not cleared here, so reloading into the
                // same collection needs it emptied first.
                integrationFileCollection.Add(ToClientFile(serviceFile));
            }
        }

        /// <summary>
        /// Deploys the content of an integration file to the service.
        /// </summary>
        public void DeployIntegrationFile(string sourcePath, string contentXml)
        {
            DeployMethod deployMethod;
            // The deploy method the service reports is discarded.
            CreateService().DeployIntegrationFileFromContent(new DeploySettings { SourcePath = sourcePath, XMLContent = contentXml }, out deployMethod);
        }

        public void RemoveIntegrationFile(Guid integrationFileGUID)
        {
            CreateService().RemoveIntegrationFile(integrationFileGUID);
        }

        public void StartIntegration(Guid integrationFileGUID, Guid integrationGUID)
        {
            CreateService().StartIntegration(integrationFileGUID, integrationGUID);
        }

        public void StopIntegration(Guid integrationFileGUID, Guid integrationGUID)
        {
            CreateService().StopIntegration(integrationFileGUID, integrationGUID);
        }

        private IntegrationService CreateService()
        {
            // A fresh service object is made per call; nothing is cached between calls.
            return new IntegrationService(ServiceConnectionInfo.Address, ServiceConnectionInfo.ServicePort, ServiceConnectionInfo.ServiceInstanceName);
        }

        private IntegrationFile ToClientFile(Seagull.Services.Integration.Management.IntegrationFile serviceFile)
        {
            // A null instance name counts as empty. The two flags come from the name alone and
            // ignore case: for example, Main-TEST is a test instance and DesktopA is interactive,
            // while an empty name is neither.
            var instanceName = ServiceConnectionInfo.ServiceInstanceName ?? string.Empty;
            var file = new IntegrationFile
            {
                GUID = serviceFile.GUID,
                Checksum = serviceFile.Checksum,
                ContentXml = serviceFile.ContextXml,
                IsTestInstance = instanceName.EndsWith("-Test", StringComparison.OrdinalIgnoreCase),
                IsInteractive = instanceName.StartsWith("Desktop", StringComparison.OrdinalIgnoreCase),
                ServiceClient = this
            };

            // With no content there is nothing to parse, so the file keeps the service's name and
            // has no integrations.
            if (string.IsNullOrWhiteSpace(serviceFile.ContextXml))
            {
                file.Name = serviceFile.Name;
                return file;
            }

            var definition = FileDefinition.FromXML(serviceFile.ContextXml);
            // The name stored in the content wins; the service's name is the fallback when it is
            // blank.
            file.Name = string.IsNullOrWhiteSpace(definition.Name) ? serviceFile.Name : definition.Name;
            file.Description = definition.Description;
            file.SourcePath = definition.SourcePath ?? string.Empty;
            if (definition.Actions != null && definition.Actions.Actions != null)
            {
                // Only top-level actions of the integration type become integrations; any other
                // kind of action at file level is skipped.
                foreach (var integrationDefinition in definition.Actions.Actions.OfType<IntegrationDefinition>())
                {
                    file.IntegrationCollection.Add(ToClientIntegration(integrationDefinition, file.GUID));
                }
            }
            return file;
        }

        private Integration ToClientIntegration(IntegrationDefinition definition, Guid integrationFileGUID)
        {
            // TypeName is the runtime class name of the definition, so subclasses show their own
            // name.
            var integration = new Integration
            {
                GUID = definition.GUID,
                IntegrationFileGUID = integrationFileGUID,
                Name = definition.Name,
                Description = definition.Description,
                TypeName = definition.GetType().Name,
                ServiceClient = this
            };
            // The action collection gets the client and both GUIDs, so its actions can reach this
            // integration on the service.
            integration.ActionCollection.ServiceClient = this;
            integration.ActionCollection.IntegrationGUID = definition.GUID;
            integration.ActionCollection.IntegrationFileGUID = integrationFileGUID;
            if (definition.Actions != null && definition.Actions.Actions != null)
            {
                foreach (var action in definition.Actions.Actions)
                {
                    integration.ActionCollection.Add(ToClientAction(action, integration));
                }
            }
            return integration;
        }

        private IntegrationAction ToClientAction(BarTender.Services.Integrations.IntegrationAction definition, Integration integration)
        {
            // Recurses through action groups. A group becomes a client ActionGroup with its own
            // collection carrying the same client and GUIDs, and each child is converted the same
            // way; a null child list counts as empty.
            var group = definition as BarTender.Services.Integrations.ActionGroup;
            IntegrationAction action;
            if (group != null)
            {
                var actionGroup = new ActionGroup { Actions = new IntegrationActionCollection { ServiceClient = this, IntegrationGUID = integration.GUID, IntegrationFileGUID = integration.IntegrationFileGUID } };
                foreach (var child in group.Actions ?? Enumerable.Empty<BarTender.Services.Integrations.IntegrationAction>())
                {
                    actionGroup.Actions.Add(ToClientAction(child, integration));
                }
                action = actionGroup;
            }
            else
            {
                action = new IntegrationAction();
            }

            action.Name = definition.Name;
            // Any run type except Never counts as enabled.
            action.IsEnabled = definition.RunType != ActionRunType.Never;
            return action;
        }
    }
}
