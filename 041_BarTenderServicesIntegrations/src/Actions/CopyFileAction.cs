namespace BarTender.Services.Integrations.Actions
{
    using System;
    using System.ComponentModel;
    using System.Threading;
    using Seagull.Repository;
    using System.Xml.Serialization;
    using BarTender.Services.Integrations.Properties;

    /// <summary>
    /// Defines a specialized action that copies a source file path to
    /// a destination file path.
    /// </summary>
    [Serializable]
    [XmlRoot("CopyFileAction")]
    public class CopyFileAction : IntegrationAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CopyFileAction" /> class.
        /// </summary>
        public CopyFileAction()
        {
            this.InitializeProperties_CopyFileAction();
        }

        /// <summary>
        /// Gets the source file to copy as a file target mapping.
        /// </summary>
        [XmlElement]
        public FileTarget SourceFile { get; set; }

        /// <summary>
        /// Gets the destination file as a file target mapping.
        /// </summary>
        [XmlElement]
        public FileTarget DestinationFile { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not to force
        /// overwriting destination file if it already exists.
        /// </summary>
        [XmlIgnore]
        public bool Overwrite
        {
            // Only Replace reads as true; every other OverwriteFileOperation value reads as false.
            get { return this.OverwriteFileOperation == OverwriteFileOperation.Replace; }
            set
            {
                // Setting false always stores Failed, which discards any other mode. The enum is
                // fully qualified because this class has a property with the same name.
                this.OverwriteFileOperation = value
                    ? BarTender.Services.Integrations.Actions.OverwriteFileOperation.Replace
                    : BarTender.Services.Integrations.Actions.OverwriteFileOperation.Failed;
            }
        }

        /// <summary>
        /// Gets or sets the overwrite file behavior.
        /// </summary>
        [DefaultValue(BarTender.Services.Integrations.Actions.OverwriteFileOperation.Failed)]
        [XmlAttribute]
        public OverwriteFileOperation OverwriteFileOperation { get; set; }

        /// <summary>
        /// Copies the source file to the destination file, or into the destination folder (a path that
        /// ends with a separator, or a folder that is there) under its own name, on any file systems; a
        /// file there already is handled as <see cref="OverwriteFileOperation"/> says. The paths may name
        /// variables.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            FileSystem sourceFileSystem = FileTargetAccess.Resolve(this.SourceFile.FileSystem, context);
            RepositoryFile source = RepositoryFile.FromPath(context.Resolve(this.SourceFile.Path), sourceFileSystem.Settings);
            FileTargetAccess.Transfer(source, sourceFileSystem, context.Resolve(this.DestinationFile.Path),
                FileTargetAccess.Resolve(this.DestinationFile.FileSystem, context), this.OverwriteFileOperation, this.MovesFile, token);
        }

        /// <summary>
        /// Gets whether the file is moved rather than copied.
        /// </summary>
        internal virtual bool MovesFile
        {
            get { return false; }
        }

        /// <summary>
        /// Method to initialize variables to their default values.
        /// </summary>
        public void InitializeProperties_CopyFileAction()
        {
            this.SourceFile = new FileTarget();
            this.DestinationFile = new FileTarget();
            this.Name = Resources.DefaultValue_CopyFileAction_Name;
            this.TypeName = MakeActionTypeName(this.Name);
            // Failed matches the DefaultValue attribute, so the default is left out of the XML.
            this.OverwriteFileOperation = OverwriteFileOperation.Failed;
        }
    }
}
