namespace BarTender.Services.Integrations.Actions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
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
        /// The variables the action sets when it runs, with those of the base.
        /// </summary>
        public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
        {
            return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), PathVariableName);
        }
    }
}
