using System;
using System.Web.Script.Serialization;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// This is the type that encapsulates the response information for <see cref="IntegrationActionRequest"/> 
    /// requests. This type can be used by a simple client tool that can return the response directly or 
    /// serialiazable XML, if they wish to simply echo the raw response. You can, of course, create your
    /// own subclass if you wish to return your own type. 
    /// </summary>
    [Serializable]
    [XmlRoot("IntegrationActionResponse", Namespace="")]
    public class IntegrationActionResponse : ActionGroupResponse
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public IntegrationActionResponse()
            : base()
        {

        }

        /// <summary>
        /// The Message's Version.
        /// </summary>
        [XmlAttribute]
        public string Version
        {
            get;
            set;
        }

        /// <summary>
        /// The indicator of the whether a remote proceessing is still occuring on a this response.
        /// </summary>
        [XmlAttribute]
        public WaitStatus WaitStatus
        {
            get;
            set;
        }

        /// <summary>
        /// This the serialized XML version of this type. It is a property of this type. This is useful 
        /// if you need to externally package or save this.
        /// </summary>
        [ScriptIgnore]
        [XmlIgnore]
        public string XML
        {
            // Both the XML and JSON serializers ignore this property. The raw text is never nested
            // inside its own output, and deserialization never fills it.
            get;
            set;
        }

        /// <summary>
        /// This serializes the object to a JSON string.
        /// </summary>
        /// <returns></returns>
        public string ToJson()
        {
            // Serializes the public properties under the default JavaScriptSerializer limits, so a
            // response whose JSON exceeds MaxJsonLength throws.
            return new JavaScriptSerializer().Serialize(this);
        }


    }
}
