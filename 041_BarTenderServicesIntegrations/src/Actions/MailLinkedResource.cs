namespace BarTender.Services.Integrations.Actions
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Class MailLinkedResource.
    /// </summary>
    [Serializable]
    [XmlRoot("MailLinkedResource")]
    public class MailLinkedResource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MailLinkedResource" /> class.
        /// </summary>
        public MailLinkedResource()
        {
            this.InitializeProperties_MailLinkedResource();
        }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>The source.</value>
        [XmlElement]
        public DataTarget Source { get; set; }

        /// <summary>
        /// Gets or sets the type of the content.
        /// </summary>
        /// <value>The type of the content.</value>
        [DefaultValue(MailContentType.TextPlain)]
        [XmlElement]
        public MailContentType ContentType { get; set; }

        /// <summary>
        /// Gets or sets the content link URI.
        /// </summary>
        /// <value>The content link URI.</value>
        [XmlElement]
        [DefaultValue("")]
        public string ContentLinkUri { get; set; }

        /// <summary>
        /// Gets or sets the content id.
        /// </summary>
        /// <value>The content id.</value>
        [DefaultValue("")]
        [XmlElement]
        public string ContentId { get; set; }

        /// <summary>
        /// Method to initialize variables to their default values.
        /// </summary>
        public void InitializeProperties_MailLinkedResource()
        {
            // Source defaults to a file-backed data target. ContentType and the empty strings
            // match their DefaultValue attributes, so a fresh resource writes only Source.
            this.Source = new DataTarget { DataSystem = new FileDataSystem() };
            this.ContentType = MailContentType.TextPlain;
            this.ContentLinkUri = string.Empty;
            this.ContentId = string.Empty;
        }
    }
}
