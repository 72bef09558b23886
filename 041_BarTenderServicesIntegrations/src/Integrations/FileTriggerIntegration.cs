using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Properties;
using Seagull.Framework;
using Seagull.Framework.Controls.Design;
using Seagull.Framework.Localization;
using Seagull.Framework.Serialization;
using Seagull.Services.Integration.Contracts;
using Seagull.Framework.IO;
using Seagull.Framework.Net;

namespace BarTender.Services.Integrations.Integrations
{
  /// <summary>
  /// FileTriggerIntegration.
  /// </summary>
  [Serializable]
  [XmlRoot("FileTriggerIntegration")]
  public class FileTriggerIntegration: Integration, IFileFolderOptions, IFileSourceOptions
  {
    #region -- Private Fields (2) 

    /// <summary>
    /// This holds the raw flag. The public getter masks it, so a value read from XML survives until
    /// ScanFolder is known.
    /// </summary>
    private bool _multipleServerScanning;
    private string _failureRenameExtension;

    #endregion

    #region -- Constructors (1) 

    /// <summary>
    /// Initializes a new instance of the <see cref="FileTriggerIntegration"/> class.
    /// </summary>
    public FileTriggerIntegration()
    {
      InitializeProperties_FileTriggerIntegration();
    }

    /// <summary>
    /// Public so a caller can put an existing instance back to its defaults. Every value here must
    /// stay in step with the DefaultValue attributes below.
    /// </summary>
    public void InitializeProperties_FileTriggerIntegration()
    {
      //Detection Properties
      DetectionMethod = DetectionMethod.NotificationPolling;
      PollingInterval = 1000;
      ScanFolder = new FolderTarget();
      MultipleServerScanning = false;
      Filter = string.Empty;
      FilterType = FilterType.Wildcard;
      DetectionAction = FileAction.Rename;
      DetectionActionFileOperation = FileOperation.Serialize;
      DetectionExtension = string.Empty;
      LockedFileTimeout = 180000;
      Encoding = ActionTextEncoding.WindowsDefault;
      IncludeSubFolders = false;
      MoveToFolder = null;
      // Starts as an empty list, never null. ShouldSerializeDetectedFileSortOrderList reads Count.
      DetectedFileSortOrderList = new List<SortOrderItem>();
      DetectedFileMinimumSize = 0;
      DetectedFileMaximumSize = -1;
      DetectedFileAge = 0;

      //Failure Properties
      FailureAction = FileAction.Rename;
      FailureActionFileOperation = FileOperation.Serialize;
      FailureMoveToFolder = null;
      // Assigned through the setter, which turns null into an empty string.
      FailureRenameExtension = "failed";

      //Default Values
      Name = Resources.DefaultValue_FileTriggerIntegration_Name;
      // Must follow the Name assignment, because the type name is derived from it.
      TypeName = MakeIntegrationTypeName(this.Name);
    }

    #endregion //Constructors (1)

    #region -- Public Properties (23) 

    [XmlAttribute,
    DefaultValue(typeof(DetectionMethod), "NotificationPolling")]
    public DetectionMethod DetectionMethod { get; set; }

    /// <summary>
    /// True only when ScanFolder is set and its file system is a LocalFileSystem. A null ScanFolder
    /// gives false.
    /// </summary>
    [XmlIgnore]
    public bool CanUseNotificationDetectionMethod
    {
      get
      {
        LocalFileSystem localFileSys = ScanFolder != null ? ScanFolder.FileSystem as LocalFileSystem : null;
        return localFileSys != null;
      }
    }

    [XmlAttribute,
    DefaultValue(typeof(int), "1000")]
    public int PollingInterval { get; set; }

    [XmlElement]
    public FolderTarget ScanFolder { get; set; }

    [XmlIgnore]
    public bool CanUseMultipleServerScanning
    {
      get
      {
        LocalFileSystem localFileSys = ScanFolder != null ? ScanFolder.FileSystem as LocalFileSystem : null;
        return localFileSys != null;
      }
    }

    /// <summary>
    /// XmlSerializer reads attributes before child elements, so ScanFolder is still unset while
    /// this setter runs. That is why the setter only stores the value and the check happens in the
    /// getter. When the folder is not local, the getter reports false, so the flag is never
    /// written.
    /// </summary>
    [XmlAttribute,
    DefaultValue(typeof(bool), "false")]
    public bool MultipleServerScanning
    {
      get
      {
        return (this.CanUseMultipleServerScanning && this._multipleServerScanning);
      }
      set
      {
        this._multipleServerScanning = value;
      }
    }

    [XmlAttribute,
    DefaultValue(typeof(string), "")]
    public string Filter { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(FilterType), "Wildcard")]
    public FilterType FilterType { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(FileAction), "Rename")]
    public FileAction DetectionAction { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(FileOperation), "Serialize")]
    public FileOperation DetectionActionFileOperation { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(string), "")]
    public string DetectionExtension { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(int), "180000")]
    public int LockedFileTimeout { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(ActionTextEncoding), "WindowsDefault")]
    public ActionTextEncoding Encoding { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(bool), "false")]
    public bool IncludeSubFolders { get; set; }

    [XmlElement]
    public FolderTarget MoveToFolder { get; set; }

    [XmlArray("DetectedFileSortOrderItems"),
    XmlArrayItem("SortOrderItem")]
    public List<SortOrderItem> DetectedFileSortOrderList { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(int), "0")]
    public int DetectedFileMinimumSize { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(int), "-1")]
    public int DetectedFileMaximumSize { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(int), "0")]
    public int DetectedFileAge { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(FileAction), "Rename")]
    public FileAction FailureAction { get; set; }

    [XmlAttribute,
    DefaultValue(typeof(FileOperation), "Serialize")]
    public FileOperation FailureActionFileOperation { get; set; }

    [XmlElement]
    public FolderTarget FailureMoveToFolder { get; set; }

    /// <summary>
    /// Never returns null. Assigning null stores an empty string, and that is then written as an
    /// empty attribute because it differs from the "failed" default.
    /// </summary>
    [XmlAttribute,
    DefaultValue(typeof(string), "failed")]
    public string FailureRenameExtension
    {
      get { return _failureRenameExtension; }
      set { _failureRenameExtension = (value == null) ? String.Empty : value; }
    }

    #endregion //Public Properties (23)

    #region -- Public Methods (1) 

    /// <summary>
    /// An empty list is left out of the XML. On read, the constructor's empty list stays in place.
    /// </summary>
    public bool ShouldSerializeDetectedFileSortOrderList()
    {
      return DetectedFileSortOrderList.Count > 0;
    }

    #endregion //Public Methods (1)

    /// <summary>
    /// The detected file: its contents (the event data), name, path, folder and file storage site.
    /// </summary>
    protected override string[] TriggerVariableNames
    {
      get
      {
        return new[]
        {
          VariableNames.EventData,
          VariableNames.FileName,
          VariableNames.FileNameWithoutExtension,
          VariableNames.FilePath,
          VariableNames.FileFolder,
          VariableNames.FileStorageSite,
        };
      }
    }
  } //class FileTriggerIntegration
}
