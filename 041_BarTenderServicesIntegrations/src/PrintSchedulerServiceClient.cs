namespace BarTender.Services.Integrations
{
    using System;
    using System.Configuration;
    using System.Linq;
    using System.Security.Principal;
    using System.ServiceModel.Configuration;
    using Seagull.Framework.Extensions;
    using Seagull.Framework.Services.Client;
    using Seagull.Framework.Services.Host;
    using Seagull.Services.PrintScheduler.Contracts;

    /// <summary>
    /// Client for the print scheduler service that the print actions print through.
    /// </summary>
    internal class PrintSchedulerServiceClient : WcfClientBase<IPrintSchedulerService>
    {
        private PrintSchedulerServiceClient(string endPointConfigurationName)
            : base(endPointConfigurationName, null, TokenImpersonationLevel.Identification)
        {
        }

        /// <summary>
        /// Gets the service.
        /// </summary>
        public IPrintSchedulerService Service
        {
            get { return this.Channel; }
        }

        /// <summary>
        /// Creates a client for the print scheduler of this integration service's instance (the
        /// instance name its host records, else the default instance): the app.config client endpoint
        /// of the print scheduler contract named after that instance, else the only endpoint of the
        /// contract.
        /// </summary>
        /// <exception cref="InvalidOperationException">No such endpoint is configured.</exception>
        public static PrintSchedulerServiceClient CreateClient()
        {
            string instanceName = WcfDomainCache.GetValue("PrintSchedulerInstanceName") as string;
            if (string.IsNullOrWhiteSpace(instanceName))
            {
                instanceName = "ServiceSettings.DefaultInstanceName".Get("Service");
            }

            var client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            ChannelEndpointElement[] endpoints = client == null ? new ChannelEndpointElement[0] :
                client.Endpoints.Cast<ChannelEndpointElement>().Where(endpoint => endpoint.Contract == typeof(IPrintSchedulerService).FullName).ToArray();
            ChannelEndpointElement found = endpoints.FirstOrDefault(endpoint => string.Equals(endpoint.Name, instanceName, StringComparison.OrdinalIgnoreCase)) ??
                (endpoints.Length == 1 ? endpoints[0] : null);
            if (found == null)
            {
                throw new InvalidOperationException(string.Format("No print scheduler endpoint is configured for the instance {0}.", instanceName));
            }

            return new PrintSchedulerServiceClient(string.IsNullOrEmpty(found.Name) ? "*" : found.Name);
        }
    }
}
