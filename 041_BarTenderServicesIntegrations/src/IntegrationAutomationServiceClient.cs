namespace BarTender.Services.Integrations
{
    using System;
    using System.Configuration;
    using System.Security.Principal;
    using System.ServiceModel;
    using System.ServiceModel.Configuration;
    using Seagull.Framework.Extensions;
    using Seagull.Framework.Services;
    using Seagull.Framework.Services.Client;
    using Seagull.Framework.Services.Host;
    using Seagull.Services.Integration.Contracts;

    /// <summary>
    /// Client for the integration automation service.
    /// </summary>
    internal class IntegrationAutomationServiceClient : WcfClientBase<IIntegrationAutomationService>, IIntegrationAutomationService
    {
        /// <summary>
        /// Set after the first scan even when no matching endpoint is found, so app.config is read
        /// at most once per application domain.
        /// </summary>
        private static bool _haveReadConfigurationSettings = false;
        private static string _endPointConfigurationName = string.Empty;
        /// <summary>
        /// Seeded at type initialization; ReadConfiguration overwrites server and port when
        /// app.config declares an endpoint for the contract.
        /// </summary>
        private static string _serverName = "ServiceSettings.DefaultServerName".Get("localhost");
        private static int _portNumber = "ServiceSettings.DefaultPort".Get<int>(ServiceConstants.DefaultServicePort);

        /// <summary>
        /// Private so instances come only from the CreateClient factories.
        /// </summary>
        private IntegrationAutomationServiceClient()
        {
        }

        private IntegrationAutomationServiceClient(string serverName, int portNumber, string serviceInstanceName)
            : base(
                new EndpointAddress(String.Format(
                    "net.tcp://{0}:{1}/Integration/Automation{2}",
                    serverName,
                    portNumber,
                    string.IsNullOrWhiteSpace(serviceInstanceName) ? string.Empty : "/" + serviceInstanceName)),
                null,
                TokenImpersonationLevel.Identification)
        {
        }
        
        /// <summary>
        /// Binding and address both come from the named app.config endpoint.
        /// </summary>
        private IntegrationAutomationServiceClient(string endPointConfigurationName)
            : base(endPointConfigurationName, null, TokenImpersonationLevel.Identification)
        {
        }

        /// <summary>
        /// Creates a client using the endpoint specified in app.config.
        /// </summary>
        /// <returns>Returns the created client instance.</returns>
        public static IntegrationAutomationServiceClient CreateClient()
        {
            // Must run first because it fills _endPointConfigurationName.
            ReadConfiguration();

            if (!string.IsNullOrWhiteSpace(_endPointConfigurationName))
            {
                // A configured endpoint takes priority over any server, port or instance defaults.
                return new IntegrationAutomationServiceClient(_endPointConfigurationName);
            }

            // This should never happen.
            // If config didn't provide enought information to find the default endpoint
            // then attempt to just use the hard coded defaults.
            return new IntegrationAutomationServiceClient(_serverName, _portNumber, ServiceInstanceName);
        }

        /// <summary>
        /// Creates a client using the configured port number and service instanceName.
        /// </summary>
        /// <param name="serverName">The service host server name.</param>
        /// <returns>Returns the created client instance.</returns>
        public static IntegrationAutomationServiceClient CreateClient(string serverName)
        {
            // The Port getter reads app.config before returning the configured port.
            return CreateClient(serverName, Port);
        }

        /// <summary>
        /// Creates a client using the configured port number and service instanceName.
        /// </summary>
        /// <param name="serverName">The service host server name.</param>
        /// <param name="instanceName">The service instance name.</param>
        /// <returns>Returns the created client instance.</returns>
        public static IntegrationAutomationServiceClient CreateClient(string serverName, string instanceName)
        {
            return CreateClient(serverName, Port, instanceName);
        }

        /// <summary>
        /// Creates a client using the configured service instanceName.
        /// </summary>
        /// <param name="serverName">The service host server name.</param>
        /// <param name="port">The service port number.</param>
        /// <returns>Returns the created client instance.</returns>
        public static IntegrationAutomationServiceClient CreateClient(string serverName, int port)
        {
            return CreateClient(serverName, port, ServiceInstanceName);
        }
        
        /// <summary>
        /// Creates a client using the specified server name, port number, or service instance name.
        /// Pass null, empty string, or zero integer to use the configured default value.
        /// </summary>
        /// <param name="serverName">The service host server name.</param>
        /// <param name="portNumber">The service port number.</param>
        /// <param name="serviceInstanceName">The service instance name.</param>
        /// <returns>Returns the created client instance.</returns>
        public static IntegrationAutomationServiceClient CreateClient(string serverName, int portNumber, string serviceInstanceName)
        {
            // Provide the config value if no value given.
            string server = ServerName;
            // The ServerName and Port getters read app.config before these fallbacks are taken.
            int port = Port;
            if (!string.IsNullOrWhiteSpace(serverName))
            {
                server = serverName;
            }
            // Zero or negative ports fall back to the default.
            if (portNumber > 0)
            {
                port = portNumber;
            }
            // A whitespace-only instance name counts as blank, just as a whitespace-only server
            // name does.
            string instanceName = string.IsNullOrWhiteSpace(serviceInstanceName) ? ServiceInstanceName : serviceInstanceName;

            return new IntegrationAutomationServiceClient(server, port, instanceName);
        }

        /// <summary>
        /// Gets the configured server name for the service.
        /// </summary>
        public static string ServerName
        {
            get
            {
                ReadConfiguration();
                return _serverName;
            }
        }

        /// <summary>
        /// Gets the configured port number for the service.
        /// </summary>
        public static int Port
        {
            get
            {
                ReadConfiguration();
                return _portNumber;
            }
        }

        /// <summary>
        /// Gets the configured service instance name for the service.
        /// </summary>
        public static string ServiceInstanceName
        {
            get
            {
                // Looked up on every access rather than cached, so a later value in the domain
                // cache applies to the next client created.
                string instanceName = WcfDomainCache.GetValue("IntegrationAutomationInstanceName") as string;

                if (string.IsNullOrWhiteSpace(instanceName))
                {
                    return "ServiceSettings.DefaultInstanceName".Get("Service");
                }

                return instanceName;
            }
        }

        private static void ReadConfiguration()
        {
            if (!_haveReadConfigurationSettings)
            {
                ClientSection client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
                if (client != null)
                {
                    foreach (ChannelEndpointElement endpoint in client.Endpoints)
                    {
                        // Exact, case-sensitive match on the contract's full name. If several
                        // endpoints match, the last one wins because each match overwrites the
                        // fields.
                        if (string.Equals(
                            "Seagull.Services.Integration.Contracts.IIntegrationAutomationService",
                            endpoint.Contract))
                        {
                            _endPointConfigurationName = endpoint.Name;
                            _serverName = endpoint.Address.Host;
                            _portNumber = endpoint.Address.Port;
                        }
                    }
                }

                _haveReadConfigurationSettings = true;
            }
        }
        
        /// <summary>
        /// Wrapper for "Seagull.Services.Integration.Contracts.IIntegrationAutomationService.ExecuteAction".
        /// </summary>
        /// <param name="request">Request message.</param>
        /// <returns>Response from service.</returns>
        public ExecuteActionResponse ExecuteAction(ExecuteActionRequest request)
        {
            // Calls straight through the channel; communication errors and faults reach the caller
            // unhandled.
            return this.Channel.ExecuteAction(request);
        }
    }
}
