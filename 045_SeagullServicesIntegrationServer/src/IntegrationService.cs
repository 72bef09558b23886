using System.Collections.Generic;
using System.Linq;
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
        private readonly IntegrationServer _server = new IntegrationServer();

        public List<IntegrationFileContract> GetIntegrationFileCollection()
        {
            List<IntegrationFile> integrationFiles = _server.IntegrationFiles.ToList();
            return integrationFiles.Select(file => new IntegrationFileContract { GUID = file.GUID, Name = _server.GetNameOfIntegration(file) }).ToList();
        }
    }
}
