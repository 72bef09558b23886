using System;
using System.ComponentModel;
using System.Xml.Serialization;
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
