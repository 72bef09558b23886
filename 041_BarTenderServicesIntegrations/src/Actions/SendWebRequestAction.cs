namespace BarTender.Services.Integrations.Actions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Xml.Serialization;
    using BarTender.Services.Integrations.Properties;

    /// <summary>
    /// Defines a specialized action that sends an HTTP request to a server a waits for a response.
    /// <para>
    /// The server response will be set to a variable designated by this action or if the element
    /// node is not populated in the XML file, a default variable name will be used instead.
    /// </para>
    /// </summary>
    [Serializable]
    [XmlRoot("SendWebRequestAction")]
    public class SendWebRequestAction : IntegrationAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SendWebRequestAction"/> class.
        /// </summary>
        public SendWebRequestAction()
        {
            this.InitializeProperties_SendWebRequestAction();
        }

        /// <summary>
        /// Method to initialize variables to their default values.
        /// </summary>
        public void InitializeProperties_SendWebRequestAction()
        {
            // Initialize core members.
            this.Source = new DataTarget();
            // Each default below that has a DefaultValue attribute matches it, so unchanged
            // settings are left out of the XML and restored here on reading.
            this.URL = string.Empty;
            this.Method = WebRequestMethod.POST;
            this.ContentType = "application/x-www-form-urlencoded";
            this.Authentication = HttpAuthentication.Anonymous;
            this.UserName = string.Empty;
            // Password and Headers have no DefaultValue, so they are written whenever they are
            // non-null, even when empty.
            this.Password = new Seagull.Framework.Encryption.EncryptedString();
            this.Domain = string.Empty;
            this.WrapContentAsSOAPMessage = false;
            this.SendTimeout = 30000;
            this.Headers = new SerializableStringDictionary();
            // A count of 1 means a single attempt, since the property counts total attempts.
            this.RetryCount = 1;

            // Action properties.
            this.SuccessfulStatusCodes = "200-206,300,305-307";
            // The default status list covers 200 through 206, 300, and 305 through 307, eleven
            // codes in all; 204 counts as success, while 301 and 302 do not. Name is set before
            // TypeName, which is derived from it.
            this.Name = Resources.DefaultValue_SendWebRequestAction_Name;
            this.TypeName = MakeActionTypeName(this.Name);
            // Unless renamed, the raw and processed response content go to the RawResponse and
            // Response variables.
            this.HTTPRequestRawResponseVariable = "RawResponse";
            this.HTTPRequestResponseVariable = "Response";
        }

        /// <summary>
        /// Gets the source data for the web request.
        /// </summary>
        [XmlElement]
        public DataTarget Source { get; set; }

        /// <summary>
        /// Gets or sets the URL address to send the web request content.
        /// </summary>
        [XmlElement]
        [DefaultValue("")]
        public string URL { get; set; }

        /// <summary>
        /// Gets or sets the request method.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(WebRequestMethod.POST)]
        public WebRequestMethod Method { get; set; }

        /// <summary>
        /// Gets or sets the content type to use for the request. Any content is assumed to be encoded as UTF8.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("application/x-www-form-urlencoded")]
        public string ContentType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not to prepare the send web request content as a SOAP message.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute]
        public bool WrapContentAsSOAPMessage { get; set; }

        /// <summary>
        /// Gets or sets the authentication type.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(HttpAuthentication.Anonymous)]
        public HttpAuthentication Authentication { get; set; }

        /// <summary>
        /// Gets or sets the user name provided when authentication is Basic or NTLM.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password provided when authentication is Basic or NTLM.
        /// </summary>
        [XmlElement]
        public Seagull.Framework.Encryption.EncryptedString Password { get; set; }

        /// <summary>
        /// Gets or sets the domain for NTLM authentication.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string Domain { get; set; }

        /// <summary>
        /// Gets or sets the timeout for the web request.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(30000)]
        public int SendTimeout { get; set; }

        /// <summary>
        /// Gets or sets the http header items to include with the web request.
        /// </summary>
        [XmlElement]
        public SerializableStringDictionary Headers { get; set; }

        /// <summary>
        /// Gets or sets the number of times this request will attempt.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(1)]
        public int RetryCount { get; set; }

        /// <summary>
        /// Gets or sets the custom ranges of successful status codes from the host.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("200-206,300,305-307")]
        public string SuccessfulStatusCodes { get; set; }

        /// <summary>
        /// Gets or sets the variable in which to store the raw response content.
        /// </summary>
        [DefaultValue("RawResponse")]
        [XmlAttribute]
        public string HTTPRequestRawResponseVariable { get; set; }

        /// <summary>
        /// Gets or sets the variable in which to store the response content.
        /// </summary>
        [DefaultValue("Response")]
        [XmlAttribute]
        public string HTTPRequestResponseVariable { get; set; }

        /// <summary>
        /// The variables the action sets when it runs, with those of the base.
        /// </summary>
        public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
        {
            return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), HTTPRequestResponseVariable, HTTPRequestRawResponseVariable);
        }

        #region Run

        /// <summary>
        /// Sends the request to the URL (variable references replaced), with the headers, the
        /// credentials asked for and, for a method that carries content, the source (in a SOAP envelope
        /// when asked). The answer's content goes to the response variable, the whole answer (status
        /// line, headers and content) to the raw response variable. A request the server does not
        /// answer is sent again, as many more times as the retry count says; an answer whose status is
        /// not among the successful status codes fails the action.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            for (int attempt = 0; ; attempt++)
            {
                token.ThrowIfCancellationRequested();
                try
                {
                    Send(context);
                    return;
                }
                catch (WebException ex) when (ex.Response == null && attempt < RetryCount)
                {
                    AddMessage(ActionMessageLevel.Warning, ex.Message);
                }
            }
        }

        private void Send(ActionContext context)
        {
            var request = (HttpWebRequest)WebRequest.Create(context.Resolve(URL));
            request.Method = Method.ToString();
            request.Timeout = SendTimeout > 0 ? SendTimeout : System.Threading.Timeout.Infinite;
            if (Authentication == HttpAuthentication.CurrentUser)
            {
                request.UseDefaultCredentials = true;
            }
            else if (Authentication == HttpAuthentication.SpecifiedUser)
            {
                request.Credentials = new NetworkCredential(UserName, Password.Value, Domain);
            }

            foreach (KeyValuePair<string, string> header in Headers)
            {
                request.Headers[header.Key] = context.Resolve(header.Value);
            }

            if (Method != WebRequestMethod.GET && Method != WebRequestMethod.HEAD)
            {
                request.ContentType = context.Resolve(ContentType);
                byte[] content = WrapContentAsSOAPMessage
                    ? Encoding.UTF8.GetBytes(string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://www.w3.org/2003/05/soap-envelope\"><soap:Body>{0}</soap:Body></soap:Envelope>", Source.ReadText(context)))
                    : Source.ReadBytes(context, Encoding.UTF8);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(content, 0, content.Length);
                }
            }

            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                response = (HttpWebResponse)ex.Response;
            }

            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), string.IsNullOrEmpty(response.CharacterSet) ? Encoding.UTF8 : Encoding.GetEncoding(response.CharacterSet)))
            {
                string text = reader.ReadToEnd();
                context.Variables[HTTPRequestResponseVariable] = text;
                context.Variables[HTTPRequestRawResponseVariable] = string.Format("HTTP/{0} {1} {2}\r\n{3}{4}", response.ProtocolVersion, (int)response.StatusCode, response.StatusDescription, response.Headers, text);
                if (!IsSuccessfulStatusCode((int)response.StatusCode))
                {
                    throw new InvalidOperationException(string.Format("The server answered {0} {1}.", (int)response.StatusCode, response.StatusDescription));
                }
            }
        }

        /// <summary>
        /// Whether the status is one of the successful status codes: codes and ranges separated by
        /// commas (e.g. "200-206,300"); any 2xx status when the list is empty.
        /// </summary>
        private bool IsSuccessfulStatusCode(int statusCode)
        {
            if (string.IsNullOrWhiteSpace(SuccessfulStatusCodes))
            {
                return statusCode >= 200 && statusCode < 300;
            }

            return SuccessfulStatusCodes.Split(',').Select(entry => entry.Split('-')).Any(bounds =>
                int.Parse(bounds[0].Trim()) <= statusCode && statusCode <= int.Parse(bounds[bounds.Length - 1].Trim()));
        }

        #endregion
    }
}
