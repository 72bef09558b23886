using System;
using System.Xml.Serialization;
using System.Xml;
using System.ComponentModel;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// Contains settings for parsing received data.
    /// </summary>
    [Serializable()]
    [XmlRoot("ContentData")]
    public class ContentData
    {
        /// <summary>
        /// Creates the settings and assigns initial values to all properties.
        /// </summary>
        public ContentData()
        {
            // ContentData has no base class, so these are the only defaults applied.
            InitializeProperties_ContentData();
        }

        /// <summary>
        /// Assigns initial values to all properties.
        /// </summary>
        public void InitializeProperties_ContentData()
        {
            // Both defaults match their DefaultValue attributes, so a default ContentData writes
            // no attributes.
            ContentDataType = ContentDataType.Unstructured;
            DataInSoapMessage = false;
        }

        /// <summary>
        /// The operation on the received data.
        /// </summary>
        [DefaultValue(ContentDataType.Unstructured)]
        [XmlAttribute]
        public ContentDataType ContentDataType { get; set; }

        /// <summary>
        /// Indicates presence of data in SOAP envelope or that the data
        /// is located after the SOAP envelope in HTTP message stream.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public bool DataInSoapMessage { get; set; }

        /// <summary>
        /// Should the content data be serialized.
        /// </summary>
        /// <returns>True if the data parsing is not Unstructured or DataInSoapMessage is true.</returns>
        public bool ShouldSerialize()
        {
            // Returns false only in the all-default state, Unstructured with DataInSoapMessage
            // false. Any other ContentDataType, or a true flag, returns true.
            return ContentDataType != ContentDataType.Unstructured || DataInSoapMessage;
        }
    }
}
