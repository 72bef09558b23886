namespace BarTender.Services.Integrations.Integrations
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Web.Script.Serialization;
    using System.Xml.Serialization;
    using Seagull.Framework.Serialization;

    /// <summary>
    /// Summary message from an action response.
    /// </summary>
    [Serializable]
    [XmlRoot("IntegrationActionStatus", Namespace = "")]
    public class WebRequestIntegrationResponseActionSummary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WebRequestIntegrationResponseActionSummary"/> class.
        /// </summary>
        public WebRequestIntegrationResponseActionSummary()
        {
            // Starts empty so ToJson and ShouldSerializeMessages can enumerate and count without a
            // null check.
            this.Messages = new List<ActionMessage>();
        }

        /// <summary>
        /// Gets or sets the version property value.
        /// </summary>
        [XmlElement]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the status property value.
        /// </summary>
        [XmlElement]
        public string Status { get; set; }

        /// <summary>
        /// Gets or sets the waitStatus property value.
        /// </summary>
        [XmlElement]
        public string WaitStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the request and the response message is validated.
        /// </summary>
        [XmlElement]
        public bool Validated { get; set; }

        /// <summary>
        /// Gets the array of action messages.
        /// </summary>
        [XmlArray("ActionMessages")]
        [XmlArrayItem("Message")]
        public List<ActionMessage> Messages { get; set; }

        /// <summary>
        /// Convert this object's properties to JSON.
        /// </summary>
        /// <returns>Returns a string containing containing the JSON encoded property values.</returns>
        public string ToJson()
        {
            WebRequestIntegrationResponseActionSummary rawFormat;
            string json;
            // Escaping runs on an object rebuilt from this instance's serialized XML, not on this
            // instance, so the summary keeps its original text. Any failure, including a null
            // string property in the escape step, falls back to serializing this instance
            // unescaped.
            try
            {
                // De-serialize into a raw format to replace offending characters in the message.
                rawFormat =
                    Serializer.FromString<WebRequestIntegrationResponseActionSummary>(Serializer.ToString(this));

                // Replace offending characters for the top level object.
                EscapeBackslashForJsonStringProperties(rawFormat);

                foreach (var message in rawFormat.Messages)
                {
                    // Replace offending characters for the individual messages.
                    EscapeBackslashForJsonStringProperties(message);
                }

                // Do the serialization.
                json = new JavaScriptSerializer().Serialize(rawFormat);
            }
            catch
            {
                // De-serialization failed. To be safe we don't want to process the message.
                json = new JavaScriptSerializer().Serialize(this);
            }

            return json;
        }

        private static void EscapeBackslashForJsonStringProperties(object obj)
        {
            // Only public instance properties of type string are changed; the bool and the
            // Messages list are left alone.
            PropertyInfo[] propertyInfos = obj.GetType().GetProperties();

            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                if (propertyInfo.PropertyType == typeof(string))
                {
                    string value = propertyInfo.GetValue(obj, null) as string;
                    // Doubles each backslash, so "C:\temp" becomes "C:\\temp";
                    // JavaScriptSerializer then escapes each of those again.
                    value = value.Replace("\\", "\\" + "\\");
                    propertyInfo.SetValue(obj, value, null);
                }
            }
        }
        
        /// <summary>
        /// Used by serialization to determine if the list items should be serialized.
        /// </summary>
        public bool ShouldSerializeMessages()
        {
            // XmlSerializer calls this, and an empty list leaves out the ActionMessages element
            // entirely.
            return this.Messages.Count >= 1;
        }
    }
}
