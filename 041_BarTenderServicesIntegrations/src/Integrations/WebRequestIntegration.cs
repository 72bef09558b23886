using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Seagull.Framework.Extensions;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework.Globalization;
using Seagull.Framework.Serialization;

namespace BarTender.Services.Integrations.Integrations
{
    /// <summary>
    /// Defines a Web Request HTTP server integration.
    /// </summary>
    [Serializable, XmlRoot("WebRequestIntegration")]
    public class WebRequestIntegration : Integration
    {
        #region Attributes

        /// <summary>
        /// Gets or sets the port number.
        /// </summary>
        /// <value></value>
        [XmlAttribute , DefaultValue(80)]
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the name of the HTTP service.
        /// </summary>
        [XmlAttribute, DefaultValue("%IntegrationName%")]
        public string ServiceName { get; set; }

        /// <summary>
        /// Gets or sets the response action.
        /// </summary>
        /// <value>The response action.</value>
        [XmlElement]
        public ActionGroup ResponseAction { get; set; }

        /// <summary>
        /// Gets or sets a series of request headers to be included with the response to the client's request.
        /// </summary>
        /// <value>The response headers.</value>
        [XmlElement]
        public SerializableStringDictionary ResponseHeaders { get; set; }

        /// <summary>
        /// Gets or sets the response format.
        /// </summary>
        /// <value>The response format.</value>
        [XmlAttribute, DefaultValue(ResponseFormat.Xml)]
        public ResponseFormat ResponseFormat { get; set; }

        /// <summary>
        /// Gets or sets the response data.
        /// </summary>
        /// <value>The response data.</value>
        [XmlElement]
        public DataTarget ResponseData { get; set; }

        /// <summary>
        /// Gets or sets a flag that determines whether or not to wait for the server request process to complete.
        /// </summary>
        /// <value><c>true</c> if waiting; otherwise, <c>false</c>.</value>
        [XmlAttribute, DefaultValue(true)]
        public bool ResponseWaitForCompletion { get; set; }

        /// <summary>
        /// Gets or sets the authentication type.
        /// </summary>
        /// <value>The authentication.</value>
        [XmlAttribute, DefaultValue(WebRequestAuthenticationType.Anonymous)]
        public WebRequestAuthenticationType Authentication { get; set; }

        /// <summary>
        /// Gets or sets a flag that determines whether or not to send a response to a client's request.
        /// </summary>
        /// <value>A flag that determines whether or not to send a response to a client's request.</value>
        [XmlAttribute, DefaultValue(true)]
        public bool SendResponseToClient { get; set; }

        /// <summary>
        /// The path of the URL the integration answers requests at, e.g. "/Integration/Orders/" for the
        /// service name "Orders" (the name is escaped for the URL).
        /// </summary>
        public static string GetUrlPathPrefix(string serviceName)
        {
            return string.Format("/Integration/{0}/", Uri.EscapeDataString((serviceName ?? string.Empty).Trim('/')));
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="WebRequestIntegration"/> class.
        /// </summary>
        public WebRequestIntegration()
        {
            // Each default set in the initializer must equal the DefaultValue on its property, or
            // values equal to that DefaultValue would be dropped on save and replaced on load.
            InitializeProperties_WebRequestIntegration();
        }

        #region Run

        /// <summary>
        /// The variable a response reads the summary of the actions' run from (the builder's "action
        /// summary" response source).
        /// </summary>
        internal const string ActionSummaryVariable = "__internal_ActionSummaryVariable_{271E0413-7AD2-4B56-BB47-701D8702C5E8}__";

        [NonSerialized]
        private HttpListener _listener;

        /// <summary>
        /// The request of the current event, until it is answered.
        /// </summary>
        [NonSerialized]
        private HttpListenerContext _request;

        /// <summary>
        /// Listens at http://+:Port/Integration/ServiceName/ (the integration's name standing for
        /// %IntegrationName%) while the integration runs.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            string serviceName = context.Resolve((ServiceName ?? string.Empty).Replace("%" + VariableNames.IntegrationName + "%", Name));
            _listener = new HttpListener();
            _listener.Prefixes.Add(string.Format("http://+:{0}{1}", Port, GetUrlPathPrefix(serviceName)));
            _listener.Start();
            try
            {
                base.OnRun(context, token);
            }
            finally
            {
                _listener.Close();
            }
        }

        /// <summary>
        /// Waits for the next request; its content is the event data, and its method, URL, client and
        /// user are trigger variables. When the response does not wait for the actions it is sent now.
        /// </summary>
        protected override bool WaitForEvent(ActionContext context, int eventCount, CancellationToken token)
        {
            Task<HttpListenerContext> next = _listener.GetContextAsync();
            next.Wait(token);
            _request = next.Result;
            HttpListenerRequest request = _request.Request;
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
            {
                context.Variables[VariableNames.EventData] = reader.ReadToEnd();
            }

            context.Variables[VariableNames.UserAgent] = request.UserAgent ?? string.Empty;
            context.Variables[VariableNames.UserHostAddress] = request.UserHostAddress ?? string.Empty;
            context.Variables[VariableNames.UserHostName] = request.UserHostName ?? string.Empty;
            context.Variables[VariableNames.BodyContentType] = request.ContentType ?? string.Empty;
            context.Variables[VariableNames.HttpMethod] = request.HttpMethod;
            context.Variables[VariableNames.Url] = request.Url.ToString();
            context.Variables[VariableNames.UrlHost] = request.Url.Host;
            context.Variables[VariableNames.UrlAbsolutePath] = request.Url.AbsolutePath;
            context.Variables[VariableNames.UrlAbsoluteUri] = request.Url.AbsoluteUri;
            context.Variables[VariableNames.UrlPort] = request.Url.Port.ToString();
            context.Variables[VariableNames.UrlPathAndQuery] = request.Url.PathAndQuery;
            context.Variables[VariableNames.ClientAddress] = request.RemoteEndPoint.Address.ToString();
            context.Variables[VariableNames.ClientPort] = request.RemoteEndPoint.Port.ToString();
            context.Variables[VariableNames.HttpUserName] = _request.User == null ? string.Empty : _request.User.Identity.Name;

            if (!ResponseWaitForCompletion)
            {
                Respond(context, token);
            }
            return true;
        }

        /// <summary>
        /// Answers the request once the actions have run, when the response waits for them.
        /// </summary>
        protected override void OnEventProcessed(ActionContext context, bool succeeded, CancellationToken token)
        {
            if (_request != null)
            {
                Respond(context, token);
            }
        }

        /// <summary>
        /// Runs the response actions, when there are any, then answers the request: with the response
        /// data in the response format and the response headers (variable references replaced), or with
        /// no content when no response is to be sent to the client.
        /// </summary>
        private void Respond(ActionContext context, CancellationToken token)
        {
            HttpListenerResponse response = _request.Response;
            _request = null;
            try
            {
                if (ResponseAction != null)
                {
                    ResponseAction.Execute(context, token);
                }

                if (SendResponseToClient)
                {
                    WebRequestIntegrationResponseActionSummary summary = CreateActionSummary();
                    context.Variables[ActionSummaryVariable] = ResponseFormat == ResponseFormat.Json ? summary.ToJson() : Serializer.ToString(summary);
                    byte[] content = Encoding.UTF8.GetBytes(ResponseData.ReadText(context));
                    response.ContentType = ResponseFormat.ToUserString() + "; charset=utf-8";
                    foreach (KeyValuePair<string, string> header in ResponseHeaders)
                    {
                        response.Headers[header.Key] = context.Resolve(header.Value);
                    }
                    response.ContentLength64 = content.Length;
                    response.OutputStream.Write(content, 0, content.Length);
                }
            }
            finally
            {
                response.Close();
            }
        }

        /// <summary>
        /// How the actions ran for the event (still running when the response does not wait for them),
        /// with their messages.
        /// </summary>
        private WebRequestIntegrationResponseActionSummary CreateActionSummary()
        {
            IntegrationActionStatus status = ResponseWaitForCompletion ? Actions.Status : IntegrationActionStatus.Running;
            return new WebRequestIntegrationResponseActionSummary
            {
                Version = "1.0",
                Status = status.ToString(),
                WaitStatus = (ResponseWaitForCompletion ? Actions.Wait(0) : WaitStatus.None).ToString(),
                Validated = true,
                Messages = ResponseWaitForCompletion ? Actions.SelfAndDescendants().SelectMany(action => action.RunMessages).ToList() : new List<ActionMessage>()
            };
        }

        /// <summary>
        /// Only anonymous requests are taken: the settings hold no account to check a user against.
        /// </summary>
        internal override void Validate()
        {
            base.Validate();
            if (Authentication != WebRequestAuthenticationType.Anonymous)
            {
                throw NotSupported(Authentication + " authentication");
            }

            if (ResponseAction != null)
            {
                ResponseAction.Validate();
            }
        }

        #endregion

        /// <summary>
        /// Initializes the properties of the <see cref="WebRequestIntegration"/> class.
        /// </summary>
        public void InitializeProperties_WebRequestIntegration()
        {
            // The placeholder is stored as literal text; nothing here substitutes it.
            ServiceName = "%IntegrationName%";
            Port = 80;
            // A null ResponseAction is left out of the XML until one is assigned.
            ResponseAction = null;
            // The headers start as an empty dictionary, not null.
            ResponseHeaders = new SerializableStringDictionary();
            ResponseFormat = ResponseFormat.Xml;
            // string.Format("%{0}%", "Response") yields "%Response%".
            ResponseData = new DataTarget
            {
                Value = string.Format("%{0}%", "Response")
            };
            ResponseWaitForCompletion = true;
            Authentication = WebRequestAuthenticationType.Anonymous;
            // Name is set before TypeName because TypeName is derived from it.
            Name = Resources.DefaultValue_WebRequestIntegration_Name;
            TypeName = MakeIntegrationTypeName(Name);
            SendResponseToClient = true;
        }

        /// <summary>
        /// The request received: its body (the event data), the client, the user and the URL.
        /// </summary>
        protected override string[] TriggerVariableNames
        {
            get
            {
                return new[]
                {
                    VariableNames.EventData,
                    VariableNames.UserAgent,
                    VariableNames.UserHostAddress,
                    VariableNames.UserHostName,
                    VariableNames.BodyContentType,
                    VariableNames.HttpMethod,
                    VariableNames.Url,
                    VariableNames.UrlHost,
                    VariableNames.UrlAbsolutePath,
                    VariableNames.UrlAbsoluteUri,
                    VariableNames.UrlPort,
                    VariableNames.UrlPathAndQuery,
                    VariableNames.ClientAddress,
                    VariableNames.ClientPort,
                    VariableNames.HttpUserName,
                };
            }
        }
    }
}
