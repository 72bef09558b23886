using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Threading;
using Seagull.Repository;
using Seagull.Framework.Serialization;
using BarTender.Services.Integrations.Properties;

namespace BarTender.Services.Integrations.Actions
{
	/// <summary>
	/// Contains settings for an action whose purpose is to rename a file.
	/// </summary>
	[Serializable()]
	[XmlRoot("RenameFileAction")]
	public class RenameFileAction : IntegrationAction
	{
		/// <summary>
		/// Creates the action and assigns initial values to all properties.
		/// </summary>
		public RenameFileAction()
			: base()
		{
			// Runs after the IntegrationAction constructor, so these defaults override the base
			// ones.
			InitializeProperties_RenameFileAction();
		}

		/// <summary>
		/// Assigns the initial values of all properties to their defaults.
		/// </summary>
		public void InitializeProperties_RenameFileAction()
		{
			// Source and destination have no DefaultValue, so both elements are always written,
			// even when empty.
			SourceFile = new FileTarget();
			DestinationFile = new FileTarget();

			// Set default name
			Name = Resources.DefaultValue_RenameFileAction_Name;
			// TypeName is derived from Name, so Name must be set first.
			TypeName = MakeActionTypeName(Name);

			// Set default overwrite action
			this.OverwriteFileOperation = OverwriteFileOperation.Failed;
		}

		/// <summary>
		/// Gives the source file the destination's file name (in its own folder); a file that has that name
		/// already is handled as <see cref="OverwriteFileOperation"/> says. The names may name variables.
		/// </summary>
		protected override void OnRun(ActionContext context, CancellationToken token)
		{
			RepositorySettings settings = FileTargetAccess.Resolve(SourceFile.FileSystem, context).Settings;
			string path = context.Resolve(SourceFile.Path);
			FileTargetAccess.Rename(RepositoryFile.FromPath(path, settings), path, context.Resolve(DestinationFile.Path), OverwriteFileOperation, settings, token);
		}

  		/// <summary>
		/// Gets or sets the source file that the file is to be renamed from.
		/// </summary>
		[XmlElement]
		public FileTarget SourceFile { get; set; }

  		/// <summary>
		/// Gets or sets the destination file that the file is to be renamed to.
		/// </summary>
		[XmlElement]
		public FileTarget DestinationFile { get; set; }

       	/// <summary>
        /// Gets or sets whether or not to overwrite the file if it exists.
        /// </summary>
        [XmlIgnore]
        public bool Overwrite
        {
            // Overwrite is XmlIgnore and is only a view over OverwriteFileOperation, which is the
            // value that persists.
            get
            {
                // Only Replace reads as true; every other OverwriteFileOperation value reads as
                // false.
                return OverwriteFileOperation == OverwriteFileOperation.Replace;
            }
            set
            {
                // false always maps to Failed, so setting Overwrite replaces any other stored
                // operation with Replace or Failed.
                OverwriteFileOperation = 
					value ? OverwriteFileOperation.Replace : 
					OverwriteFileOperation.Failed;
            }
        }

        /// <summary>
        /// <para>Gets or sets the action to take when overwriting an existing file
        /// that exists in the destination folder.</para>
        /// </summary>
        [XmlAttribute]
		[DefaultValue(OverwriteFileOperation.Failed)]
        public OverwriteFileOperation OverwriteFileOperation { get; set; }
	}
}
