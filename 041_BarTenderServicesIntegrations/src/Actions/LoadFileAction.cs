using BarTender.Services.Integrations.Integrations;
using Seagull.Framework.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using Seagull.Repository;
using System.Text;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Actions
{
  /// <summary>
  /// Serializable data object to store file events
  /// </summary>
  [Serializable()]
  [XmlRoot("LoadFileAction")]
  public class LoadFileAction : IntegrationAction
  {
    /// <summary>
    /// Default constructor
    /// </summary>
    public LoadFileAction()
    {
      this.InitializeProperties_LoadFileAction();
    }

    /// <summary>
    /// Called to initialize all none static constructors.
    /// </summary>
    public void InitializeProperties_LoadFileAction()
    {
      this.File = new FileTarget();
      // Milliseconds, so the default wait for a locked file is 3 seconds.
      this.LockedFileTimeout = 3000;
      this.Encoding = ActionTextEncoding.WindowsDefault;
      // A null WaitForFileAction is omitted from the XML. When one is set, it replaces the
      // File-based detection.
      this.WaitForFileAction = null;
      // Unlike Integration, this class has no ShouldSerializeContentData, so the ContentData
      // element is always written.
      this.ContentData = new ContentData();
      // VariableNames.FileContents is the same name as EventData. By default the loaded text
      // therefore overwrites the event data variable.
      this.FileContentsVariableName = VariableNames.FileContents;
      this.FileContentsBytesVariableName = VariableNames.FileContentsBytes;
      this.Name = BarTender.Services.Integrations.Properties.Resources.DefaultValue_LoadFileToVariablesAction_Name;
      // TypeName is derived from the Name set on the previous line, so the two must stay in this
      // order.
      this.TypeName = MakeActionTypeName(this.Name);
    }

    /// <summary>
    /// This is the file to load.
    /// </summary>
    [XmlElement]
    public FileTarget File
    {
      get;
      set;
    }

    /// <summary>
    /// Milliseconds to wait for file to be unlocked after creation.
    /// </summary>
    [DefaultValue(3000)]
    [XmlAttribute]
    public int LockedFileTimeout
    {
      get;
      set;
    }

    /// <summary>
    /// What encoding is used
    /// </summary>
    [DefaultValue(ActionTextEncoding.WindowsDefault)]
    [XmlAttribute]
    public ActionTextEncoding Encoding
    {
      get;
      set;
    }

    /// <summary>
    /// If a WaitFileObject is specified, it is used to detect the file instead of
    /// the properties listed above.
    /// </summary>
    [DefaultValue(null)]
    [XmlElement]
    public WaitForFileAction WaitForFileAction
    {
      get;
      set;
    }

    /// <summary>
    /// Can content data be detected
    /// </summary>
    [XmlElement]
    public ContentData ContentData
    {
      get;
      set;
    }

    /// <summary>
    /// This variable will be set to the contents of the loaded file to the
    /// variable specified by the FileContents variable after the variable is
    /// used to match the current file contents.  The default value is the same as
    /// the VariableNames.EventData constant.
    /// </summary>
    [DefaultValue(VariableNames.FileContents)]
    [XmlElement]
    public SerializableString FileContentsVariableName
    {
      get;
      set;
    }

    /// <summary>
    /// This variable will be set to the contents of the loaded file to the
    /// variable specified by the FileContentsBytesVariableName variable after the 
    /// variable is used to match the current file contents.  The default value is 
    /// the same as the VariableNames.FileContentsBytes constant.
    /// </summary>
    [DefaultValue(VariableNames.FileContentsBytes)]
    [XmlElement]
    public SerializableString FileContentsBytesVariableName
    {
      get;
      set;
    }

    /// <summary>
    /// Reads the file (or, with a wait-for-file action, the file it detects) into the file contents
    /// variables: its text in the encoding, and its bytes. A locked file is waited for up to
    /// LockedFileTimeout.
    /// </summary>
    protected override void OnRun(ActionContext context, CancellationToken token)
    {
      RepositoryFile file = this.WaitForFileAction != null ? this.WaitForFileAction.Detect(context, token) : this.File.GetFile(context);
      FileTargetAccess.WaitUntilReleased(file, this.LockedFileTimeout, token);
      byte[] bytes = FileTargetAccess.WaitWhileLocked(this.LockedFileTimeout, token, () => file.ReadAllBytes(token));
      if (!string.IsNullOrEmpty(this.FileContentsVariableName))
      {
        using (var reader = new StreamReader(new MemoryStream(bytes), this.Encoding.ToSystemTextEncoding(), true))
        {
          context.Variables[this.FileContentsVariableName] = reader.ReadToEnd();
        }
      }

      if (!string.IsNullOrEmpty(this.FileContentsBytesVariableName))
      {
        context.Variables[this.FileContentsBytesVariableName] = bytes;
      }
    }

    /// <summary>
    /// The contents are read as they are (unstructured); content data of another type is not parsed by
    /// this service.
    /// </summary>
    internal override void Validate()
    {
      base.Validate();
      if (this.ContentData != null && this.ContentData.ContentDataType != ContentDataType.Unstructured)
      {
        throw NotSupported("content data " + this.ContentData.ContentDataType);
      }
    }

    /// <summary>
    /// The variables the action sets when it runs, with those of the base.
    /// </summary>
    public override List<VariableInfo> GetOutputVariableInfoList(bool includeCustomVariables)
    {
      return VariableInfo.AddNew(base.GetOutputVariableInfoList(includeCustomVariables), FileContentsVariableName, FileContentsBytesVariableName);
    }
  }
}
