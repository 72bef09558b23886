using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Seagull.BarTender.Print;
using Seagull.Framework.Undo;
using Seagull.Framework.Utility;
using BarTender.Services.Integrations.Integrations;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Models.FileSystem;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.Librarian;
using Seagull.Repository;
using Seagull.Repository.FileTargets;
using Seagull.Framework.Collections;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    /// <summary>
    /// Provides base view model functionality for with the <see cref="IFileFolderOptions"/> object.
    /// </summary>
    public class FileFolderOptionsBaseViewModel : PropertyChangedBase
    {
        #region Private Members

        /// <summary>
        /// Every undoable setter below writes straight into this object.
        /// </summary>
        private IFileFolderOptions _folderOptions;

        /// <summary>
        /// Null when built with the constructor that takes only folder options; members that use it
        /// check CanUseMultipleServerScanning or CanShowLockedFileTimeout first.
        /// </summary>
        private IFileSourceOptions _fileSourceOptions;

        private bool _canShowFileSystem;

        private FileSystemViewModel _fileSystemViewModel;
        /// <summary>
        /// Remembers the last path used on each file system, so switching to another file system
        /// and back restores the earlier folder instead of the root.
        /// </summary>
        private readonly FileSystemAssociationCollection<string> _fileSystemTargetCollection = new FileSystemAssociationCollection<string>();

        /// <summary>
        /// Cached apart from the source options so the chosen value can be pushed back onto them
        /// after every file system switch.
        /// </summary>
        private bool _multipleServerScanning;

        private Dictionary<DetectionMethod, string> _detectionMethods;
        /// <summary>
        /// Only set at construction when the method is Polling; otherwise the getter builds it on
        /// first read.
        /// </summary>
        private TimeInterval _pollingInterval;

        /// <summary>
        /// A stored maximum of -1 means no maximum. This flag and the remembered size let the user
        /// switch the limit off and on without losing the typed value.
        /// </summary>
        private bool _useDetectedFileMaximumSize;
        private int _detectedFileMaximumSize;
        private TimeInterval _detectedFileAge;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FileFolderOptionsBaseViewModel"/> class.
        /// </summary>
        /// <param name="folderOptions">The settings of the File/Folder event that are configurable.</param>
        /// <param name="fileSourceOptions">The session settings (not individual file/folder events) of the File/Folder event that are configurable.</param>
        public FileFolderOptionsBaseViewModel(IFileFolderOptions folderOptions, IFileSourceOptions fileSourceOptions)
        {
            // Must be set before InitializeProperties, which reads CanShowFileSystem to decide
            // whether to build the file system view model.
            CanShowLockedFileTimeout = true;
            CanShowFileSystem = true;

            _fileSourceOptions = fileSourceOptions;

            // When the source cannot change this setting, it is shown as true.
            _multipleServerScanning = _fileSourceOptions.CanUseMultipleServerScanning ?
                _fileSourceOptions.MultipleServerScanning : true;

            InitializeProperties(folderOptions);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileFolderOptionsBaseViewModel"/> class.
        /// </summary>
        /// <param name="folderOptions">The settings of the File/Folder event that are configurable.</param>
        /// <param name="canShowFileSystem">Whether the file system related fields are visible.</param>
        public FileFolderOptionsBaseViewModel(IFileFolderOptions folderOptions, bool canShowFileSystem = true)
        {
            // There are no file source options here, so the locked file timeout is hidden and
            // multiple server scanning reports as unavailable.
            CanShowLockedFileTimeout = false;
            CanShowFileSystem = canShowFileSystem;

            InitializeProperties(folderOptions);
        }

        private void InitializeProperties(IFileFolderOptions folderOptions)
        {
            _folderOptions = folderOptions;

            // Any negative stored value turns the maximum off, while zero counts as a limit. For
            // example, -1 gives off and 0, and 500 gives on and 500.
            _useDetectedFileMaximumSize = folderOptions.DetectedFileMaximumSize > -1;
            _detectedFileMaximumSize = _folderOptions.DetectedFileMaximumSize > 0 ? _folderOptions.DetectedFileMaximumSize : 0;
            // Negative ages are clamped to zero milliseconds.
            _detectedFileAge = new TimeInterval(_folderOptions.DetectedFileAge > 0 ? _folderOptions.DetectedFileAge : 0);

            if (CanShowFileSystem)
            {
                // Skipped when hidden, which leaves FileSystemViewModel null.
                InitializeFileSystem();
            }

            if (_folderOptions.DetectionMethod == DetectionMethod.Polling)
            {
                _pollingInterval = new TimeInterval(_folderOptions.PollingInterval);
            }
        }

        private void InitializeFileSystem()
        {
            // Seeds the remembered path for the starting file system. ScanFolder must not be null
            // here.
            _fileSystemTargetCollection.Add(_folderOptions.ScanFolder.FileSystem, _folderOptions.ScanFolder.Path);

            // The setter subscribes OnFileSystemChangedHandler, so this is what hooks file system
            // switches.
            FileSystemViewModel = new FileSystemViewModel(_folderOptions.ScanFolder);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Allows the subclass to contol whether the file system related fields are visible.
        /// </summary>
        public bool CanShowFileSystem
        {
            get { return _canShowFileSystem; }
            set
            {
                _canShowFileSystem = value;
                NotifyOfPropertyChange(() => CanShowFileSystem);
            }
        }

        /// <summary>
        /// Gets or sets the file system view model.
        /// </summary>
        public FileSystemViewModel FileSystemViewModel
        {
            get
            {
                return _fileSystemViewModel;
            }
            set
            {
                if (_fileSystemViewModel != null)
                {
                    // Unhooks the previous view model so its later switches no longer rewrite this
                    // scan folder.
                    _fileSystemViewModel.OnFileSystemChanged -= OnFileSystemChangedHandler;
                }

                if (value != null)
                {
                    value.OnFileSystemChanged += OnFileSystemChangedHandler;
                }

                _fileSystemViewModel = value;
            }
        }

        /// <summary>
        /// Gets or sets the scan folder.
        /// </summary>
        public string ScanFolder
        {
            get { return _folderOptions.ScanFolder == null ? string.Empty : _folderOptions.ScanFolder.Path; }
            set
            {
                // The target must exist before the submit call, which reads its current Path as
                // the previous value.
                if (_folderOptions.ScanFolder == null)
                {
                    _folderOptions.ScanFolder = new FolderTarget();
                }

                // The same action is submitted for both the previous and the new value, so it must
                // fully apply whichever string it is given.
                UndoRedoOperation.SubmitAndExecute(_folderOptions.ScanFolder.Path, value,
                    (Action<string>)(settingValue =>
                    {
                        _folderOptions.ScanFolder.Path = settingValue;

                        // Re-records the path under the current file system on every apply,
                        // including undo and redo.
                        _fileSystemTargetCollection.Add(FileSystem, _folderOptions.ScanFolder.Path);

                        NotifyOfPropertyChange(() => ScanFolder);
                    }));
            }
        }

        /// <summary>
        /// Gets the file system.
        /// </summary>
        public FileSystem FileSystem
        {
            get
            {
                // Requires ScanFolder to be set, because this getter has no null guard like
                // ScanFolder has.
                return _folderOptions.ScanFolder.FileSystem;
            }
        }

        /// <summary>
        /// Gets whether the sub folders option is visible.
        /// </summary>
        public bool CanShowIncludeSubFolders
        {
            get { return _canShowFileSystem; }
        }

        /// <summary>
        /// Gets or sets whether sub folders should be included.
        /// </summary>
        public bool IncludeSubFolders
        {
            get { return _folderOptions.IncludeSubFolders; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_folderOptions.IncludeSubFolders, value,
                    (Action<bool>)(settingValue =>
                    {
                        _folderOptions.IncludeSubFolders = settingValue;
                        NotifyOfPropertyChange(() => IncludeSubFolders);
                    }));
            }
        }

        /// <summary>
        /// Gets whether or not we can modify the multiple server scanning setting.
        /// </summary>
        public bool CanUseMultipleServerScanning
        {
            // False when this instance was built without file source options.
            get { return _fileSourceOptions != null && _fileSourceOptions.CanUseMultipleServerScanning; }
        }

        /// <summary>
        /// Gets or sets whether the multiple server scanning flag is set.
        /// </summary>
        public bool MultipleServerScanning
        {
            get { return _multipleServerScanning; }
            set
            {
                // Writes are ignored when unsupported, so the cached value stays as it was.
                if (!CanUseMultipleServerScanning) { return; }

                // The previous value comes from the source options. The action keeps the cache and
                // the source options equal.
                UndoRedoOperation.SubmitAndExecute(_fileSourceOptions.MultipleServerScanning, value,
                    (Action<bool>)(settingValue =>
                    {
                        _multipleServerScanning = settingValue;
                        _fileSourceOptions.MultipleServerScanning = _multipleServerScanning;
                        NotifyOfPropertyChange(() => MultipleServerScanning);
                    }));
            }
        }

        /// <summary>
        /// Gets or sets the file detection method.
        /// </summary>
        public DetectionMethod SelectedDetectionMethod
        {
            get { return _folderOptions.DetectionMethod; }
            set
            {
                var notify = true;
                ModifySelectedDetectionMethod(value, notify);
            }
        }

        /// <summary>
        ///   Gets or sets the valid file detection methods.
        /// </summary>
        public Dictionary<DetectionMethod, string> DetectionMethods
        {
            get
            {
                if (_detectionMethods == null)
                {
                    _detectionMethods = GetDetectionMethods();
                }

                return _detectionMethods;
            }

            set
            {
                if (value == null)
                {
                    return;
                }

                // SequenceEqual compares key and value pairs in enumeration order. An equal list
                // skips both the notification and the fallback below.
                if (_detectionMethods == null || !_detectionMethods.SequenceEqual(value))
                {
                    _detectionMethods = value;

                    NotifyOfPropertyChange(() => DetectionMethods);

                    // Check and make sure the selected file detection method is still valid, if it is not
                    // select the first option.
                    if (!_detectionMethods.ContainsKey(SelectedDetectionMethod) && _detectionMethods.Count > 0)
                    {
                        // The fallback is still undoable but raises no notification here;
                        // OnFileSystemChangedHandler raises SelectedDetectionMethod after
                        // replacing the list. For example, a Notification selection becomes
                        // Polling when only Polling is offered.
                        var notify = false;
                        ModifySelectedDetectionMethod(_detectionMethods.ElementAt(0).Key, notify);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the scripting polling interval as a <see cref="TimeInterval"/> object.
        /// </summary>
        public TimeInterval PollingInterval
        {
            get
            {
                if (_pollingInterval == null)
                {
                    // Built from the stored milliseconds on first read when the method was not
                    // Polling at construction.
                    _pollingInterval = new TimeInterval(_folderOptions.PollingInterval);
                }

                return _pollingInterval;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_pollingInterval, value,
                    (Action<TimeInterval>)(settingValue =>
                    {
                        _pollingInterval = settingValue;
                        // Stored as whole milliseconds in an int.
                        _folderOptions.PollingInterval = (int)settingValue.TimeIntervalMilliseconds;
                        NotifyOfPropertyChange(() => PollingInterval);
                    }));
            }
        }

        /// <summary>
        /// Gets or sets the file filter.
        /// </summary>
        public string Filter
        {
            get { return _folderOptions.Filter; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_folderOptions.Filter, value,
                    (Action<string>)(settingValue =>
                    {
                        _folderOptions.Filter = settingValue;
                        NotifyOfPropertyChange(() => Filter);
                    }));
            }
        }

        /// <summary>
        /// Gets or sets whether the filter is a regular expression.
        /// </summary>
        public bool FilterUseRegularExpression
        {
            get { return _folderOptions.FilterType == FilterType.RegEx; }
            set
            {
                // Unchecking always writes Wildcard, whatever filter type was stored before.
                var settingValue = value ? FilterType.RegEx : FilterType.Wildcard;

                UndoRedoOperation.SubmitAndExecute(_folderOptions.FilterType, settingValue,
                    (Action<FilterType>)(setValue =>
                    {
                        _folderOptions.FilterType = setValue;
                        NotifyOfPropertyChange(() => FilterUseRegularExpression);
                    }));
            }
        }

        /// <summary>
        /// Gets or sets the minimum detected file size.
        /// </summary>
        public int DetectedFileMinimumSize
        {
            get { return _folderOptions.DetectedFileMinimumSize; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_folderOptions.DetectedFileMinimumSize, value,
                    (Action<int>)(settingValue =>
                    {
                        _folderOptions.DetectedFileMinimumSize = settingValue;
                        NotifyOfPropertyChange(() => DetectedFileMinimumSize);
                    }));
            }
        }

        /// <summary>
        /// Gets or sets whether the maximum detected file size is used.
        /// </summary>
        public bool UseDetectedFileMaximumSize
        {
            get { return _useDetectedFileMaximumSize; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_useDetectedFileMaximumSize, value,
                    (Action<bool>)(settingValue =>
                    {
                        _useDetectedFileMaximumSize = settingValue;
                        // Turning the limit off stores -1 but keeps _detectedFileMaximumSize, so
                        // turning it back on restores the value. For example, 500, then off stores
                        // -1, then on stores 500 again.
                        _folderOptions.DetectedFileMaximumSize = settingValue ? _detectedFileMaximumSize : -1;
                        NotifyOfPropertyChange(() => UseDetectedFileMaximumSize);
                    }));
            }
        }

        /// <summary>
        /// Gets or sets the maximum size of the detected file.
        /// </summary>
        public int DetectedFileMaximumSize
        {
            get { return _detectedFileMaximumSize; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_detectedFileMaximumSize, value,
                    (Action<int>)(settingValue =>
                    {
                        _detectedFileMaximumSize = settingValue;
                        _folderOptions.DetectedFileMaximumSize = settingValue;
                        NotifyOfPropertyChange(() => DetectedFileMaximumSize);
                    }));
            }
        }

        /// <summary>
        /// Gets or sets the age of the detected file.
        /// </summary>
        public TimeInterval DetectedFileAge
        {
            get { return _detectedFileAge; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_detectedFileAge, value,
                    (Action<TimeInterval>)(settingValue =>
                    {
                        _detectedFileAge = settingValue;
                        // Stored as whole milliseconds in an int, the unit InitializeProperties
                        // reads back.
                        _folderOptions.DetectedFileAge = (int)settingValue.TimeIntervalMilliseconds;
                        NotifyOfPropertyChange(() => DetectedFileAge);
                    }));
            }
        }

        /// <summary>
        /// Gets or sets whether the locked file timeout option can be seen.
        /// </summary>
        public bool CanShowLockedFileTimeout { get; set; }

        /// <summary>
        /// Gets or sets the locked file timeout seconds setting.
        /// </summary>
        public int LockedFileTimeoutSeconds
        {
            get
            {
                // Stored in milliseconds and shown in whole seconds by integer division, so 2500
                // ms reads as 2. When hidden, this returns 0 without touching _fileSourceOptions.
                return CanShowLockedFileTimeout ? _fileSourceOptions.LockedFileTimeout / 1000 : 0;
            }
            set
            {
                if (!CanShowLockedFileTimeout) { return; }

                // Seconds are converted back to milliseconds, so 30 becomes 30000. The previous
                // value is already in milliseconds.
                UndoRedoOperation.SubmitAndExecute(_fileSourceOptions.LockedFileTimeout, value * 1000,
                    (Action<int>)(settingValue =>
                    {
                        _fileSourceOptions.LockedFileTimeout = settingValue;
                        NotifyOfPropertyChange(() => LockedFileTimeoutSeconds);
                    }));
            }
        }

        #endregion

        #region Commands

        #region BrowseFolder

        /// <summary>
        /// Gets whether the Browse folder command can execute.
        /// </summary>
        public bool CanBrowse
        {
            // Browsing is only offered for the Local File System and the Vault, which use
            // the Librarian browsing capability, although it blocks other UI elements of the app.
            get
            {
                return (FileSystem is LocalFileSystem || FileSystem is LibrarianFileSystem);
            }
        }

        /// <summary>
        /// Executes the browse command using the old Librarian (Vault) folder bowser.
        /// </summary>
        public void BrowseFolder()
        {
            string fileSystemPath = FileUtility.ValidatePathExistence(ScanFolder);
            var browser = IoC.Get<FolderBrowser>();
            browser.ShowVault = FileSystem is LibrarianFileSystem;
            browser.StartingFolder = Path.HasFilePrefix(fileSystemPath)
                ? fileSystemPath.Substring(@"file://".Length)
                : fileSystemPath;
            browser.TopMost = true;

            // Cancelling changes nothing and submits no undo operation.
            if (browser.ShowDialog() != System.Windows.Forms.DialogResult.OK) { return; }

            // Already validated...
            var previousValue = new
            {
                FileSystemItem = FileSystemViewModel.SelectedStorageSite,
                Folder = fileSystemPath
            };

            // The storage site and the folder travel together, so one undo restores both.
            string selectedPath = browser.SelectedPath;
            var currentValue = new
            {
                FileSystemItem = FileSystemViewModel.GetCompatibleFileSystemItem(selectedPath),
                Folder = selectedPath
            };

            // The site is applied before the folder. If changing the site triggers
            // OnFileSystemChangedHandler, that handler resets the path, and setting ScanFolder
            // afterwards makes the chosen folder win. ScanFolder also submits its own nested undo
            // operation.
            UndoRedoOperation.SubmitAndExecute(previousValue, currentValue,
                settingValue =>
                {
                    FileSystemViewModel.SelectedStorageSite = settingValue.FileSystemItem;
                    ScanFolder = settingValue.Folder;
                });
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Handler that is triggered when the selected file system changes.
        /// </summary>
        private void OnFileSystemChangedHandler()
        {
            // Runs on each file system switch. The path change here is assigned directly and is
            // not submitted for undo.
            if (_folderOptions.ScanFolder == null)
            {
                _folderOptions.ScanFolder = new FolderTarget();
            }

            // Restores the path last used on the new file system, or its root.
            _folderOptions.ScanFolder.Path = GetFileSystemTargetPath(FileSystem);

            if (CanUseMultipleServerScanning)
            {
                _fileSourceOptions.MultipleServerScanning = _multipleServerScanning;
            }

            // The setter may fall back to the first method without notifying; the notifications
            // below cover that case.
            DetectionMethods = GetDetectionMethods();

            NotifyOfPropertyChange(() => ScanFolder);
            NotifyOfPropertyChange(() => SelectedDetectionMethod);
            NotifyOfPropertyChange(() => CanUseMultipleServerScanning);
            NotifyOfPropertyChange(() => MultipleServerScanning);
            NotifyOfPropertyChange(() => FileSystem);
            NotifyOfPropertyChange(() => CanBrowse);
        }

        /// <summary>
        /// Gets the file system target path from the file system.
        /// </summary>
        private string GetFileSystemTargetPath(FileSystem fileSystem)
        {
            string fileSystemTargetPath = _fileSystemTargetCollection.GetTargetPathForFileSystem(fileSystem);
            // A remembered path is kept if it starts with an unresolved variable, since it cannot
            // be checked against the file system yet. An empty or incompatible path falls back to
            // the root, which is then remembered.
            if (string.IsNullOrWhiteSpace(fileSystemTargetPath)
                || (!fileSystemTargetPath.StartWithUnresolvedVariable() && !fileSystem.IsCompatiblePath(fileSystemTargetPath)))
            {
                fileSystemTargetPath = fileSystem.RootPath;
                _fileSystemTargetCollection.Add(fileSystem, fileSystemTargetPath);
            }

            return fileSystemTargetPath;
        }

        /// <summary>
        /// Gets the undo and redo operation.
        /// </summary>
        private UndoRedoOperation UndoRedoOperation
        {
            // Resolved from the container on every access; no reference is held.
            get { return IoC.Get<UndoRedoOperation>(); }
        }

        /// <summary>
        /// Gets the detection methods for the given integration.
        /// </summary>
        private Dictionary<DetectionMethod, string> GetDetectionMethods()
        {
            var detectionMethods = new Dictionary<DetectionMethod, string>();

            // Notification methods are offered only when allowed. Polling is always added, so the
            // list is never empty.
            if (_folderOptions.CanUseNotificationDetectionMethod)
            {
                detectionMethods.Add(DetectionMethod.NotificationPolling, Resources.FileFolderOptions_ScanMethod_NotificationPolling);
                detectionMethods.Add(DetectionMethod.Notification, Resources.FileFolderOptions_ScanMethod_Notification);
            }

            detectionMethods.Add(DetectionMethod.Polling, Resources.FileFolderOptions_ScanMethod_Polling);

            return detectionMethods;
        }

        /// <summary>
        /// Modifies the selected detection method.
        /// </summary>
        /// <param name="method">The detection method.</param>
        /// <param name="notify">If true, property changed will raise</param>
        private void ModifySelectedDetectionMethod(DetectionMethod method, bool notify)
        {
            // Submitted for undo even when called by the DetectionMethods fallback.
            UndoRedoOperation.SubmitAndExecute(_folderOptions.DetectionMethod, method,
                (Action<DetectionMethod>)(settingValue =>
                {
                    _folderOptions.DetectionMethod = settingValue;

                    if (notify)
                    {
                        NotifyOfPropertyChange(() => SelectedDetectionMethod);
                    }
                }));
        }

        #endregion
    }
}
