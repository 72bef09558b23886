namespace BarTender.Services.Integrations.Actions
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Xml.Serialization;
    using BarTender.Services.Integrations.Properties;

    /// <summary>
    /// Defines a specialized action that creates a new folder according to its file target.
    /// </summary>
    [Serializable]
    [XmlRoot("CreateFolderAction")]
    public class CreateFolderAction : IntegrationAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateFolderAction" /> class.
        /// </summary>
        public CreateFolderAction()
        {
            this.InitializeProperties_CreateFolderAction();
        }

        /// <summary>
        /// Gets the folder information to create.
        /// </summary>
        [XmlElement]
        public FolderTarget Folder { get; set; }

        /// <summary>
        /// Method to initialize variables to their default values.
        /// </summary>
        /// <summary>
        /// Creates the folder, with any missing parent folders; variable references in its path are
        /// replaced by the values they name.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            Directory.CreateDirectory(context.Resolve(this.Folder.Path));
        }

        /// <summary>
        /// Only folders of the local file system are created.
        /// </summary>
        internal override void Validate()
        {
            base.Validate();
            if (!(this.Folder.FileSystem is LocalFileSystem))
            {
                throw NotSupported(this.Folder.FileSystem.GetType().Name);
            }
        }

        public void InitializeProperties_CreateFolderAction()
        {
            // A new FolderTarget points at the local file system with an empty path.
            this.Folder = new FolderTarget();
            // Name comes first because TypeName is derived from it.
            this.Name = Resources.DefaultValue_CreateFolderAction_Name;
            this.TypeName = MakeActionTypeName(this.Name);
        }
    }
}
