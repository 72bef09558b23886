namespace BarTender.Services.Integrations.Actions
{
    using System;
    using System.Threading;
    using System.Xml.Serialization;
    using BarTender.Services.Integrations.Properties;
    using Seagull.Repository;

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
        /// Creates the folder, with any missing parent folders, on its file system (one there already is
        /// kept); variable references in its path are replaced by the values they name.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            RepositoryFolder folder = this.Folder.GetFolder(context);
            if (!folder.Exists(token))
            {
                folder.Create();
            }
        }

        /// <summary>
        /// Method to initialize variables to their default values.
        /// </summary>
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
