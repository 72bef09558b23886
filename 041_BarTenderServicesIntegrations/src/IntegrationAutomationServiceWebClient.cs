/*
 * A WCF web channel factory that also implements the automation service contract. It forwards each
 * call to a channel created in the constructor. Dispose aborts a faulted factory instead of
 * closing it. When Close throws, Dispose still aborts the factory, and the exception propagates.
 */
using System;
using Seagull.Services.Integration.Contracts;
using System.ServiceModel.Web;
using System.ServiceModel;
using Seagull.Framework;

namespace BarTender.Services.Integrations
{
    internal class IntegrationAutomationServiceWebClient : WebChannelFactory<IIntegrationAutomationService>, IIntegrationAutomationService, IDisposable
    {
        IIntegrationAutomationService _channel = null;

        public IntegrationAutomationServiceWebClient(Uri baseAddress)
            : base(new WebHttpBinding(), baseAddress)
        {
            _channel = this.CreateChannel();
        }

        public IntegrationAutomationServiceWebClient(string endpointConfigurationName) : base(endpointConfigurationName)
        {
            _channel = ChannelFactory<IIntegrationAutomationService>.CreateChannel(endpointConfigurationName);
        }

        public ExecuteActionResponse ExecuteAction(ExecuteActionRequest request)
        {
            return _channel.ExecuteAction(request);
        }

        public void Dispose()
        {
            bool success = false;
            try {
                // Calling Close on a faulted factory throws, so in that state the factory goes
                // straight to Abort.
                if (State != CommunicationState.Faulted) {
                    Close();
                    success = true;
                }
            }
            finally {
                // Runs when the factory was faulted or Close threw, and releases the factory's
                // resources without a graceful close.
                if (!success)
                    Abort();
            }
        }
    }
}
