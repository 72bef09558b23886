using System;
using System.Xml.Serialization;
using Seagull.Framework;
using Seagull.Framework.Serialization;
using Seagull.Framework.Utility;
using BarTender.Services.Integrations.Integrations;
using BarTender.Services.Integrations.Printer;
using BarTender.Services.Integrations.Email;
using System.IO.Compression;
using Seagull.Framework.Xml.Schema;
using BarTender.Services.Integrations.Actions;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// Contains a <see cref="MailAttachmentSource"/> that a <see cref="IntegrationAction"/> uses a <see cref="MailAttachment"/> for 
    /// a <see cref="Email"/>. The source is defined by a <see cref="DataTarget"/>.
    /// </summary>
    [Serializable]
    [XmlRoot("MailAttachmentDataTarget")]
    public class MailAttachmentDataTarget : MailAttachmentSource
    {
        /// <summary>
        /// Constructor that allows us to initialize data
        /// </summary>
        public MailAttachmentDataTarget()
            : base()
        {
            // Runs after the MailAttachmentSource constructor, so Source is set last.
            InitializeProperties_MailAttachmentDataTarget();
        }

        /// <summary>
        /// The method used to initialize the object's properties.
        /// It is used by the default constructor, but never called at all for the built-in
        /// types after they are deserialized. This approach improves deserialization performance.
        /// </summary>
        /// <summary>
        /// A data source: a file (with no path yet) or a value.
        /// </summary>
        public MailAttachmentDataTarget(bool isFile)
            : this()
        {
            if (isFile)
            {
                Source = DataTarget.CreateFileDataTarget();
            }
        }

        /// <summary>
        /// A data source, a file or a value, with the content type, name and encodings of another source.
        /// </summary>
        public MailAttachmentDataTarget(MailAttachmentSource copy, bool isFile)
            : base(copy)
        {
            InitializeProperties_MailAttachmentDataTarget();
            if (isFile)
            {
                Source = DataTarget.CreateFileDataTarget();
            }
        }

        /// <summary>
        /// The content type an attachment starts with: chosen by the mail from the file for a file
        /// source, plain text for a value.
        /// </summary>
        public static MailContentType GetDefaultMailContentType(MailAttachmentDataTarget dataTarget)
        {
            return dataTarget != null && dataTarget.Source != null && dataTarget.Source.DataSystem is FileDataSystem
                ? MailContentType.Auto
                : MailContentType.TextPlain;
        }

        public void InitializeProperties_MailAttachmentDataTarget()
        {
            // Source is never null after construction. A fresh DataTarget writes no Value,
            // ValueBytes or DataSystem, and its SubstituteVariables equals the default. An
            // untouched source therefore serializes as an empty element.
            this.Source = new DataTarget();
        }

        /// <summary>
        /// The source <see cref="DataTarget"/> for a <see cref="MailAttachment"/>.
        /// </summary>
        [XmlElement()]
        public DataTarget Source
        {
            get;
            set;
        }
    }
}
