using System;
using System.Threading;
using Seagull.Framework;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Services.Integration.Contracts;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// Sends the request XML to the automation service's ExecuteAction operation and returns the
    /// parsed response.
    /// </summary>
    public class ExecuteAction : IntegrationAutomationAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteAction"/> class.
        /// </summary>
        public ExecuteAction() 
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteAction"/> class.
        /// </summary>
        /// <param name="request">The request.</param>
        public ExecuteAction(IntegrationActionRequest request) :
            base(request)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteAction"/> class.
        /// </summary>
        /// <param name="requestXml">The XML.</param>
        public ExecuteAction(string requestXml) :
            base(requestXml)
        {
        }

        /// <summary>
        /// Contains the action to perform to accomplish the operation
        /// of this <see cref="IntegrationAutomationAction"/>.
        /// </summary>
        /// <param name="cancelToken">Token that allows action to detect cancellation</param>
        /// <returns>Response message</returns>
        protected override IntegrationActionResponse OnRun(CancellationToken cancelToken)
        {
            // Every exception, including a cancellation raised by ThrowIfCancellationRequested,
            // becomes a Faulted response. A task running this method therefore ends
            // RanToCompletion even after a cancel, and the error is carried in the response.
            try
            {
                return Execute(Request, cancelToken);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex.FlattenMessage(), Request);
            }
        }

        private IntegrationActionResponse Execute(IntegrationActionRequest request, CancellationToken cancelToken)
        {
            if (request == null)
            {
                // A null request is reported here and turned into an error response by OnRun.
                throw new ArgumentException("The Request property value must not be null or empty.");
            }

            // Cancellation is checked only before serializing and after the client is created, not
            // during the service call.
            cancelToken.ThrowIfCancellationRequested();
            return Execute(request.ToXML(), cancelToken);
        }

        private IntegrationActionResponse Execute(string integrationActionRequestXml, CancellationToken cancelToken)
        {
            // The client is disposed when the call returns or throws.
            using (var client = GetIntegrationAutomationServiceClient())
            {
                cancelToken.ThrowIfCancellationRequested();

                var response = client.ExecuteAction(
                    new ExecuteActionRequest()
                    {
                        XML = integrationActionRequestXml,
                    });

               var integrationActionResponse = ActionResponse.FromXML<IntegrationActionResponse>(response.ResultXml);

               // The raw ResultXml is kept beside the parsed object.
               integrationActionResponse.XML = response.ResultXml;
               return integrationActionResponse;
            }
        }
    }
}
