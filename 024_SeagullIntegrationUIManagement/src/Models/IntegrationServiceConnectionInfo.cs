using System;
using System.Collections.Generic;
using Seagull.Framework.Extensions;
using Seagull.Framework.Services;

namespace Seagull.IntegrationUI.Management.Models
{
    /// <summary>
    /// Where an integration service instance is reached: machine, port and instance name. A
    /// non-empty file filter list limits the files shown to those GUIDs.
    /// </summary>
    public class IntegrationServiceConnectionInfo
    {
        public IntegrationServiceConnectionInfo()
        {
            ServicePort = "ServiceSettings.DefaultPort".Get(ServiceConstants.DefaultServicePort);
            IntegrationFileFilterList = new List<Guid>();
        }

        public string Address { get; set; }

        public int ServicePort { get; set; }

        public string ServiceInstanceName { get; set; }

        public List<Guid> IntegrationFileFilterList { get; private set; }

        public override string ToString()
        {
            return string.Format("{0}:{1}/{2}", Address, ServicePort, ServiceInstanceName);
        }
    }
}
