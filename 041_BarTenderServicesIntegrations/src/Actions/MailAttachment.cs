using System;
using System.ComponentModel;
using System.Net.Mime;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Actions
{
    /// <summary>
    /// The actionable container for a mail attachment.
    /// </summary>
    [Serializable()]
    [XmlRoot("MailAttachmentSource")]
    public class MailAttachmentSource
    {
        #region ... Constructors ...
        /// <summary>
        /// Initializes a new instance of the <see cref="MailAttachmentSource"/> class.
        /// </summary>
        public MailAttachmentSource()
        {
            InitializeProperties_MailAttachmentSource();
        }

        /// <summary>
        /// Initializes a new instance with the content type, name and encodings of another one.
        /// </summary>
        protected MailAttachmentSource(MailAttachmentSource copy)
            : this()
        {
            ContentType = copy.ContentType;
            Name = copy.Name;
            NameEncoding = copy.NameEncoding;
            ContentEncoding = copy.ContentEncoding;
            TransferEncoding = copy.TransferEncoding;
        }

        /// <summary>
        /// Initializes the properties to their default values.
        /// </summary>
        /// <remarks>Must be public for <see cref="System.Runtime.Serialization.DataContractSerializer"/>.</remarks>
        public void InitializeProperties_MailAttachmentSource()
        {
            // Each default matches its DefaultValue attribute, so defaults are omitted from the
            // XML.
            ContentType = MailContentType.TextPlain;
            this.Name = string.Empty;
            this.NameEncoding = ActionTextEncoding.WindowsDefault;

            // The default conversion of bytes into characters is Latin rather
            // than UTF8, because the actual characters of the stream are ASCII.
            // For this reason this member is an ActionTextEncoding whose
            // default is ActionTextEncoding.WindowsDefault.
            this.ContentEncoding = ActionTextEncoding.WindowsDefault;
            // This is System.Net.Mime.TransferEncoding. Base64 equals the attribute default and is
            // not written.
            TransferEncoding=TransferEncoding.Base64;
        }
        #endregion

        #region ... Serializable Properties ...

        /// <summary>
        /// Gets or sets the type of the content of the mail message attachment,
        /// like text/plain.
        /// </summary>
        [XmlElement()]
        [DefaultValue(MailContentType.TextPlain)]
        public MailContentType ContentType { get; set; }

        /// <summary>
        /// Gets or sets the name of the file to which the message body ia saved to.
        /// </summary>                 
        [XmlAttribute()]
        [DefaultValue("")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the encoding to be used in decoding the MailMessage.Headers
        /// and MailMessage. Name.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(ActionTextEncoding.WindowsDefault)]
        public ActionTextEncoding NameEncoding { get; set; }

        /// <summary>
        /// Gets or sets the encoding setting for the body of the attachment.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(ActionTextEncoding.WindowsDefault)]
        public ActionTextEncoding ContentEncoding { get; set; }

        /// <summary>
        /// Gets or sets the transfer encoding of the attachment.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(TransferEncoding.Base64)]
        public TransferEncoding TransferEncoding { get; set; }
        #endregion

        /// <summary>
        /// A deep copy made through XML.
        /// </summary>
        public MailAttachmentSource Clone()
        {
            return Seagull.Framework.Serialization.Serializer.Clone(this);
        }

        /// <summary>
        /// The file system the attachment is read from: that of the folder, or of the file of a file
        /// source; null for any other source.
        /// </summary>
        public FileSystem GetFileSystem()
        {
            var folderTarget = this as MailAttachmentFolderTarget;
            if (folderTarget != null)
            {
                return folderTarget.Folder == null ? null : folderTarget.Folder.FileSystem;
            }

            var dataTarget = this as MailAttachmentDataTarget;
            var fileDataSystem = dataTarget == null || dataTarget.Source == null ? null : dataTarget.Source.DataSystem as FileDataSystem;
            return fileDataSystem == null || fileDataSystem.File == null ? null : fileDataSystem.File.FileSystem;
        }

        /// <summary>
        /// Sets the file system the folder or the file is read from; other sources have none and are
        /// left as they are.
        /// </summary>
        public void SetFileSystem(FileSystem fileSystem)
        {
            var folderTarget = this as MailAttachmentFolderTarget;
            if (folderTarget != null && folderTarget.Folder != null)
            {
                folderTarget.Folder.FileSystem = fileSystem;
                return;
            }

            var dataTarget = this as MailAttachmentDataTarget;
            var fileDataSystem = dataTarget == null || dataTarget.Source == null ? null : dataTarget.Source.DataSystem as FileDataSystem;
            if (fileDataSystem != null && fileDataSystem.File != null)
            {
                fileDataSystem.File.FileSystem = fileSystem;
            }
        }
    }

    /// <summary>
    /// Container to a destination of a mail attachment over a folder.
    /// </summary>
    [Serializable()]
    [XmlRoot("MailAttachmentFolderTarget")]
    public class MailAttachmentFolderTarget :MailAttachmentSource
    {
        #region ... Constructors ...
        /// <summary>
        /// Initializes a new instance of the <see cref="MailAttachmentFolderTarget"/> class.
        /// </summary>
        public MailAttachmentFolderTarget()
        {
            // The implicit base constructor has already run
            // InitializeProperties_MailAttachmentSource, so the Binary set here replaces
            // WindowsDefault.
            InitializeProperties_MailAttachmentFolderTarget();
        }

        /// <summary>
        /// A folder source (a new folder) with the content type, name and encodings of another source.
        /// </summary>
        public MailAttachmentFolderTarget(MailAttachmentSource copy)
            : base(copy)
        {
            Folder = new FolderTarget();
        }

        /// <summary>
        /// Initializes the properties to their default values.
        /// </summary>
        /// <remarks>Must be public for <see cref="System.Runtime.Serialization.DataContractSerializer"/>.</remarks>
        public void InitializeProperties_MailAttachmentFolderTarget()
        {
            // Each target starts with its own FolderTarget.
            Folder = new FolderTarget();
            // The DefaultValue on ContentEncoding stays WindowsDefault, so Binary is always
            // written for a folder target.
            ContentEncoding = ActionTextEncoding.Binary;
        }
        #endregion

        #region ... Serializable Properties ...

        /// <summary>
        /// Gets or sets the folder target for the attachment.
        /// </summary>
        [XmlElement()]
        public FolderTarget Folder { get; set; }

        #endregion
    }
}
