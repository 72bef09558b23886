namespace BarTender.Services.Integrations.Actions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Threading;
    using Seagull.Repository;
    using System.Xml.Serialization;
    using BarTender.Services.Integrations.Properties;

    /// <summary>
    /// <para>
    /// Defines a specialized action that saves the specified source data to file.
    /// </para>
    /// <para>
    /// The content saved to file is determined by <see cref="SaveMode" />.
    /// </para>
    /// <para>
    /// The output file is determined by <see cref="File" />.
    /// </para>
    /// </summary>
    [Serializable]
    [XmlRoot("SaveFileAction")]
    public class SaveFileAction : IntegrationAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveFileAction" /> class.
        /// </summary>
        public SaveFileAction()
        {
            this.InitializeProperties_SaveFileAction();
        }

        /// <summary>
        /// Gets the source target data object. This determines what content is saved to file.
        /// </summary>
        [XmlElement]
        public DataTarget Source { get; set; }

        /// <summary>
        /// Gets or sets the text encoding to use when saving source data as encoded text.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(ActionTextEncoding.UnicodeUTF8)]
        public ActionTextEncoding TextEncoding { get; set; }

        /// <summary>
        /// <para>
        /// Gets or sets the action save method according to <see cref="FileActionSaveMethod" />.
        /// </para>
        /// <para>
        /// This allows the source target to be saved as a simple raw data, sometimes
        /// with attribute information for custom serialization formatted as text data.
        /// It can also allow the source target data to be saved as formatted XML.
        /// </para>
        /// </summary>
        [DefaultValue(FileActionSaveMethod.SerializedSuffix)]
        [XmlAttribute]
        public FileActionSaveMethod SaveMode { get; set; }

        /// <summary>
        /// Gets the file to save to.
        /// </summary>
        [XmlElement]
        public FileTarget File { get; set; }

        /// <summary>
        /// Gets or sets the amount of time to allow lock to open file.
        /// </summary>
        [DefaultValue(30000)]
        [XmlAttribute]
        public int LockedFileTimeout { get; set; }

        /// <summary>
        /// Gets or sets the variable name to store output file path to.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string PathVariableName { get; set; }

        /// <summary>
        /// Method to initialize variables to their default values.
        /// </summary>
        public void InitializeProperties_SaveFileAction()
        {
            // Name is set first because TypeName, derived from it, is assigned last.
            this.Name = Resources.DefaultValue_SaveFileAction_Name;
            // Source has no DefaultValue, so it is written whenever it is non-null.
            this.Source = new DataTarget();
            // UTF8 and SerializedSuffix match their DefaultValue attributes, so unchanged values
            // are left out of the XML.
            this.TextEncoding = ActionTextEncoding.UnicodeUTF8;
            this.SaveMode = FileActionSaveMethod.SerializedSuffix;
            this.File = new FileTarget();
            // 30000 matches the DefaultValue of LockedFileTimeout, the limit on waiting for a lock
            // on the output file.
            this.LockedFileTimeout = 30000;
            this.TypeName = MakeActionTypeName(this.Name);
        }

        /// <summary>
        /// Saves the source data to the file (its path may name variables): as text in the text encoding,
        /// or as bytes when the encoding or the data is binary. When the file is there already, the save
        /// mode decides: a serialized suffix "(n)" makes a new file, Append adds to it, Overwrite replaces
        /// it, Failed fails; Timestamp always makes a new file with the time in its name. A locked file is
        /// waited for up to LockedFileTimeout. The path of the saved file is set in the path variable.
        /// </summary>
        protected override void OnRun(ActionContext context, CancellationToken token)
        {
            RepositorySettings settings = FileTargetAccess.Resolve(this.File.FileSystem, context).Settings;
            Func<string, bool> exists = candidate => RepositoryFile.FromPath(candidate, settings).Exists(token);
            string path = context.Resolve(this.File.Path);
            if (this.SaveMode == FileActionSaveMethod.Timestamp)
            {
                path = FileTargetAccess.GetTimestampedPath(path);
            }
            else if (this.SaveMode == FileActionSaveMethod.SerializedSuffix && exists(path))
            {
                path = FileTargetAccess.GetSerializedPath(path, exists);
            }
            else if (this.SaveMode == FileActionSaveMethod.Failed && exists(path))
            {
                throw new IOException(string.Format("The file {0} exists already.", path));
            }

            byte[] bytes = this.TextEncoding == ActionTextEncoding.Binary || !this.Source.IsText ? this.Source.ReadBytes(context) : null;
            string text = bytes == null ? this.Source.ReadText(context) : null;
            bool append = this.SaveMode == FileActionSaveMethod.Append;
            RepositoryFile file = RepositoryFile.FromPath(path, settings);
            FileTargetAccess.WaitWhileLocked(this.LockedFileTimeout, token, () =>
            {
                if (bytes != null && append)
                {
                    file.AppendBytes(bytes, token);
                }
                else if (bytes != null)
                {
                    file.WriteAllBytes(bytes, token);
                }
                else if (append)
                {
                    file.AppendText(text, this.TextEncoding.ToSystemTextEncoding(), token);
                }
                else
                {
                    file.WriteAllText(text, this.TextEncoding.ToSystemTextEncoding(), token);
                }

                return path;
            });

            if (!string.IsNullOrEmpty(this.PathVariableName))
            {
                context.Variables[this.PathVariableName] = path;
            }
        }

        /// <summary>
        /// The variables the action sets when it runs, with those of the base.
        /// </summary>
        public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
        {
            return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), PathVariableName);
        }
    }
}
