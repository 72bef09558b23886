using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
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
using Seagull.Repository;
using RepositoryPath = Seagull.Repository.Path;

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

    #region -- Run

    /// <summary>
    /// Finds the files that come into the scan folder during a run; the file of the current event.
    /// </summary>
    [NonSerialized]
    private FileDetector _detector;

    [NonSerialized]
    private RepositoryFile _eventFile;

    [NonSerialized]
    private string _eventFilePath;

    /// <summary>
    /// Runs the events of the files that come into the scan folder, then stops watching it.
    /// </summary>
    protected override void OnRun(ActionContext context, CancellationToken token)
    {
      try
      {
        base.OnRun(context, token);
      }
      finally
      {
        if (_detector != null)
        {
          _detector.Dispose();
          _detector = null;
        }
      }
    }

    /// <summary>
    /// Waits for the next file in the scan folder as the detection options say (see <see cref="FileDetector"/>)
    /// and sets the trigger's variables: the file's contents read in the encoding (its bytes for the binary
    /// encoding), waiting up to LockedFileTimeout while the file is locked, its name, path and folder, and
    /// the scan folder's file system as the file storage site.
    /// </summary>
    protected override bool WaitForEvent(ActionContext context, int eventCount, CancellationToken token)
    {
      if (_detector == null)
      {
        _detector = new FileDetector(this, DetectedFileSortOrderList, context);
      }

      RepositoryFile file = _detector.WaitForFile(System.Threading.Timeout.Infinite, token);
      FileTargetAccess.WaitUntilReleased(file, LockedFileTimeout, token);
      byte[] contents = FileTargetAccess.WaitWhileLocked(LockedFileTimeout, token, () => file.ReadAllBytes(token));
      if (Encoding == ActionTextEncoding.Binary)
      {
        context.Variables[VariableNames.EventData] = contents;
      }
      else
      {
        using (var reader = new StreamReader(new MemoryStream(contents), Encoding.ToSystemTextEncoding(), true))
        {
          context.Variables[VariableNames.EventData] = reader.ReadToEnd();
        }
      }

      string path = file.FullName;
      context.Variables[VariableNames.FileName] = file.Name;
      context.Variables[VariableNames.FileNameWithoutExtension] = System.IO.Path.GetFileNameWithoutExtension(file.Name);
      context.Variables[VariableNames.FilePath] = path;
      context.Variables[VariableNames.FileFolder] = RepositoryPath.AppendDirectorySeparator(RepositoryPath.GetDirectory(path));
      context.Variables[VariableNames.FileStorageSite] = FileTargetAccess.Resolve(ScanFolder.FileSystem, context);
      _eventFile = file;
      _eventFilePath = path;
      return true;
    }

    /// <summary>
    /// Does with the file, when the actions left it in place, what the trigger says: after actions that
    /// succeeded the detection action, after failed ones the failure action. Rename gives it the detection
    /// (or failure) extension, Move moves it into the move-to folder, Delete deletes it; a file of the new
    /// name there already is handled as the file operation says. The file is not taken again (unless it
    /// changes).
    /// </summary>
    protected override void OnEventProcessed(ActionContext context, bool succeeded, CancellationToken token)
    {
      RepositoryFile file = _eventFile;
      _eventFile = null;
      _detector.MarkHandled(file);
      if (!file.Exists(token))
      {
        return;
      }

      FileSystem fileSystem = FileTargetAccess.Resolve(ScanFolder.FileSystem, context);
      // The file operations are the first three overwrite operations, of the same names.
      var operation = (OverwriteFileOperation)(int)(succeeded ? DetectionActionFileOperation : FailureActionFileOperation);
      switch (succeeded ? DetectionAction : FailureAction)
      {
        case FileAction.Rename:
          string extension = succeeded ? DetectionExtension : FailureRenameExtension;
          string name = System.IO.Path.ChangeExtension(file.Name, string.IsNullOrEmpty(extension) ? null : extension);
          FileTargetAccess.Rename(file, _eventFilePath, name, operation, fileSystem.Settings, token);
          break;
        case FileAction.Delete:
          file.Delete(token);
          break;
        case FileAction.Move:
          FolderTarget folder = succeeded ? MoveToFolder : FailureMoveToFolder;
          FileTargetAccess.Transfer(file, fileSystem, RepositoryPath.AppendDirectorySeparator(context.Resolve(folder.Path)),
            FileTargetAccess.Resolve(folder.FileSystem, context), operation, true, token);
          break;
      }
    }

    #endregion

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
