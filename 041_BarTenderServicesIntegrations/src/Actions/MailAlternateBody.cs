using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Mime;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// This class encapsulates a block of content that is to be added to the MessageBody of an AlternateBody for a MailMessage
    /// </summary>
    [Serializable()]
    [XmlRoot("MailAlternateBody")]
    public class MailAlternateBody
    {
        public MailAlternateBody()
        {
          // All defaults live in the public initializer, so an existing instance can be reset with
          // the same values.
          InitializeProperties_MailAlternateBody();
        }

        public void InitializeProperties_MailAlternateBody()
        {
          // Source and LinkedResources are replaced with new objects, not cleared, so references
          // held elsewhere keep the old contents.
          Source = new DataTarget();
          ContentType = MailContentType.TextPlain;
          BaseUri = string.Empty;
          ContentEncoding = ActionTextEncoding.WindowsDefault;
          // This is System.Net.Mime.TransferEncoding, which controls how the body is encoded on
          // the wire, separate from ContentEncoding.
          TransferEncoding = TransferEncoding.Base64;
          // The list starts empty and non-null, so XML without a LinkedResources element leaves an
          // empty list rather than null.
          LinkedResources = new List<MailLinkedResource>();
        }

        /// <summary>
        /// Where is the source of the content, be default the predefined file content and byte variables are used.
        /// </summary>
        [XmlElement]
        public DataTarget Source
        {
            get;
            set;
        }

        /// <summary>
        /// What type of content does the body contain
        /// </summary>
        [XmlElement]
        [DefaultValue(MailContentType.TextPlain)]
        public MailContentType ContentType
        {
            get;
            set;
        }

        /// <summary>
        /// Mail HTML body uri
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute]
        public string BaseUri
        {
            get;
            set;
        }

        /// <summary>
        /// What encoding is used for the content.
        /// </summary>
        [DefaultValue(ActionTextEncoding.WindowsDefault)]
        [XmlAttribute]
        public ActionTextEncoding ContentEncoding
        {
            get;
            set;
        }

        /// <summary>
        /// What encoding is used to send the content on the wire.
        /// </summary>
        [DefaultValue(TransferEncoding.Base64)]
        [XmlAttribute]
        public TransferEncoding TransferEncoding
        {
            get;
            set;
        }

        /// <summary>
        /// What linked resources are to be added to the mail Body
        /// </summary>
        [XmlArray("LinkedResources")]
        [XmlArrayItem("MailLinkedResource")]
        public List<MailLinkedResource> LinkedResources
        {
            get;
            set;
        }
    }
}
