/*
 * Sends an integration action request to the automation service over HTTP and turns the XML reply
 * into a response object. The constructor builds the service address from application settings.
 * Both Execute overloads end in the string overload, which opens a web channel to that address,
 * sends the request XML and parses the result XML.
 */
using System;
using Seagull.Services.Integration.Contracts;
using System.ServiceModel;
using System.Web.Script.Serialization;
using Seagull.Framework.Services;
using Seagull.Framework.Extensions;
using Seagull.Framework.Utility;
using System.ServiceModel.Web;

namespace BarTender.Services.Integrations
{
    public class AutomationTaskClient
    {
        public AutomationTaskClient()
        {
            string serverName = AppConfigExtensions.Get("ServiceSettings.DefaultServerName", "localhost");
            int port = AppConfigExtensions.Get("ServiceSettings.DefaultPort", ServiceConstants.DefaultServicePort);

            this.BaseAddress = String.Format("http://{0}:{1}/Integration", serverName, port.ToString());
        }

        public string BaseAddress
        {
            get;
            set;
        }

        public IntegrationActionResponse Execute(IntegrationActionRequest request)
        {
            if (request == null) {
                throw new ArgumentException("The automation request can not be null.");
            }
            // The request object is serialized to XML here, so both overloads go through the same
            // channel call.
            return Execute(request.ToXML());
        }

        public IntegrationActionResponse Execute(string integrationActionRequestXml)
        {
            // A new channel factory is opened and disposed for each call, so nothing is held
            // between requests.
            using (IntegrationAutomationServiceWebClient channelFactory = new IntegrationAutomationServiceWebClient(new Uri(this.BaseAddress))) {
                ExecuteActionResponse response = channelFactory.ExecuteAction(new ExecuteActionRequest() {
                    XML = integrationActionRequestXml
                });
                IntegrationActionResponse responseObject = ActionResponse.FromXML<IntegrationActionResponse>(response.ResultXml);
                // XML is ignored by XML serialization, so parsing leaves it unset; the raw reply
                // is put back here for callers that need it.
                responseObject.XML = response.ResultXml;
                return responseObject;
            }
        }
    }
}
