/*
 * Binds the folder-scanning settings of a file integration to the UI. These cover the scan folder
 * and file system, filter, detection method, polling interval, size and age limits, multiple
 * scanning and locked-file timeout. Every user edit goes through the shared UndoRedoOperation with
 * the current value, the new value and a small setter method. The setter writes the model and
 * raises the property-change notification. The view model remembers the last path used for each
 * file system, so switching file systems restores that path or falls back to the root. Fields
 * ending in -1 in the model mean "limit not used", and the view model keeps the last real value so
 * the limit can be switched back on.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Caliburn.Micro;
    using Models.Core;
    using Models.FileSystem;
    using Integrations;
    using Integrations.Integrations;
    using Repository.FileTargets;
    using Properties;
    using Utilities;

    public class FileFolderOptionsBaseViewModel : PropertyChangedBase
    {
        #region "Fields"

        private IFileFolderOptions _folderOptions;
        private IFileSourceOptions _fileSourceOptions;
        private bool _canShowFileSystem;
        private FileSystemViewModel _fileSystemViewModel;

        /// <summary>
        /// Maps each file system to the path last used with it. It is filled at start-up, on every
        /// scan folder change and on root fallback.
        /// </summary>
        private FileSystemAssociationCollection<string> _fileSystemTargetCollection
            = new FileSystemAssociationCollection<string>();

        /// <summary>
        /// Local copy shown by MultipleScanning. It is forced to true when the source options do
        /// not support the choice.
        /// </summary>
        private bool _multipleScanning;
        private Dictionary<DetectionMethod, string> _detectionMethods;
        /// <summary>
        /// Stays null unless the detection method is Polling at start-up; the PollingInterval
        /// getter creates it on first read otherwise.
        /// </summary>
        private TimeInterval _pollingInterval;
        private bool _useDetectedFileMaximumSize;
        /// <summary>
        /// Kept separately from the model, so the size survives while the model holds -1 for "not
        /// used".
        /// </summary>
        private int _detectedFileMaximumSize;
        private bool _useDetectedFileAge;
        private TimeInterval _detectedFileAge;

        #endregion

        #region Constructors

        /// <summary>
        /// Used when file source options are present; fileSourceOptions must not be null here
        /// because it is read at once. Both flags are set before InitializeProperties, which reads
        /// CanShowFileSystem.
        /// </summary>
        public FileFolderOptionsBaseViewModel(IFileFolderOptions folderOptions, IFileSourceOptions fileSourceOptions)
        {
            CanShowLockedFileTimeout = true;
            CanShowFileSystem = true;

            _fileSourceOptions = fileSourceOptions;
            // For example, if CanUseMultipleScanning is false, _multipleScanning is true whatever
            // the stored MultipleScanning value is.
            _multipleScanning = _fileSourceOptions.CanUseMultipleScanning
                                    ? _fileSourceOptions.MultipleScanning
                                    : true;

            InitializeProperties(folderOptions);
        }

        /// <summary>
        /// Without file source options, CanUseMultipleScanning is false, MultipleScanning edits are
        /// ignored and LockedFileTimeoutSeconds reads 0.
        /// </summary>
        public FileFolderOptionsBaseViewModel(IFileFolderOptions folderOptions, bool canShowFileSystem = true)
        {
            CanShowLockedFileTimeout = false;
            CanShowFileSystem = canShowFileSystem;

            InitializeProperties(folderOptions);
        }

        #endregion

        #region Private Functions
        private void InitializeProperties(IFileFolderOptions folderOptions)
        {
            _folderOptions = folderOptions;

            // -1 or lower disables the limit. For example, 500 gives use=true and size 500, 0
            // gives use=true and size 0, and -1 gives use=false and size 0.
            _useDetectedFileMaximumSize = folderOptions.DetectedFileMaximumSize > -1;
            _detectedFileMaximumSize = _folderOptions.DetectedFileMaximumSize > 0 ? _folderOptions.DetectedFileMaximumSize : 0;

            _useDetectedFileAge = folderOptions.DetectedFileAge > -1;
            _detectedFileAge = new TimeInterval(_folderOptions.DetectedFileAge > 0 ? _folderOptions.DetectedFileAge : 0);

            // ScanFolder must not be null when the file system is shown, since
            // InitializeFileSystem reads its FileSystem and Path.
            if (CanShowFileSystem)
            {
                InitializeFileSystem();
            }

            if (_folderOptions.DetectionMethod == DetectionMethod.Polling)
            {
                _pollingInterval = new TimeInterval(_folderOptions.PollingInterval);
            }
        }

        private void InitializeFileSystem()
        {
            // Seeds the map with the starting path, so switching away and back restores it.
            _fileSystemTargetCollection.Add(_folderOptions.ScanFolder.FileSystem, _folderOptions.ScanFolder.Path);
            // Going through the property setter wires OnFileSystemChangedHandler into the new file
            // system view model.
            FileSystemViewModel = new FileSystemViewModel(_folderOptions.ScanFolder);
        }

        #endregion

        #region Public Properties
        public bool CanShowFileSystem
        {
            get { return _canShowFileSystem; }
            set
            {
                _canShowFileSystem = value;
                NotifyOfPropertyChange(() => CanShowFileSystem);
            }
        }

        public FileSystemViewModel FileSystemViewModel
        {
            get { return _fileSystemViewModel; }
            set
            {
                _fileSystemViewModel = value;
                if (_fileSystemViewModel != null)
                {
                    _fileSystemViewModel.OnFileSystemChanged = OnFileSystemChangedHandler;
                }
            }
        }

        public string ScanFolder
        {
            get
            {
                // Without a scan folder the getter returns an empty string instead of failing.
                if (_folderOptions.ScanFolder == null)
                {
                    return string.Empty;
                }

                return _folderOptions.ScanFolder.Path;
            }
            set
            {
                // A FolderTarget is created first, so the old Path can be read and passed as the
                // undo value.
                if (_folderOptions.ScanFolder == null)
                {
                    _folderOptions.ScanFolder = new FolderTarget();
                }

                UndoRedoOperation.SubmitAndExecute(_folderOptions.ScanFolder.Path, value, ScanFolderSetter);
            }
        }

        public FileSystem FileSystem
        {
            // Reads the model directly, so it reflects the scan folder's current file system after
            // a switch.
            get { return _folderOptions.ScanFolder.FileSystem; }
        }

        public bool CanShowIncludeSubFolders
        {
            get { return _canShowFileSystem; }
        }

        public bool IncludeSubFolders
        {
            get
            {
                return _folderOptions.IncludeSubFolders;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_folderOptions.IncludeSubFolders, value, IncludeSubFoldersSetter);
            }
        }

        public bool CanUseMultipleScanning
        {
            get { return _fileSourceOptions != null && _fileSourceOptions.CanUseMultipleScanning; }
        }

        public bool MultipleScanning
        {
            get
            {
                return _multipleScanning;
            }
            set
            {
                // Edits are dropped silently when the source options do not support multiple
                // scanning.
                if (!CanUseMultipleScanning)
                {
                    return;
                }

                UndoRedoOperation.SubmitAndExecute(_fileSourceOptions.MultipleScanning, value, MultipleScanningSetter);
            }
        }

        public DetectionMethod SelectedDetectionMethod
        {
            get { return _folderOptions.DetectionMethod; }
            set
            {
                var notify = true;

                // User selections always raise the change notification.
                ModifySelectedDetectionMethod(value, notify);
            }
        }

        public Dictionary<DetectionMethod, string> DetectionMethods
        {
            get
            {
                // Built on first read from the folder options' capabilities.
                if (_detectionMethods == null)
                {
                    // Get detection methods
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

                // SequenceEqual compares key/value pairs in order, so an equal list causes neither
                // a notification nor a reselection.
                if (_detectionMethods == null || !_detectionMethods.SequenceEqual(value))
                {
                    _detectionMethods = value;
                    NotifyOfPropertyChange(() => DetectionMethods);

                    // If the current method is no longer offered, the first entry is chosen
                    // without notification. For example, Immediate becomes Polling when only
                    // Polling is offered. OnFileSystemChangedHandler raises
                    // SelectedDetectionMethod afterwards.
                    if (!_detectionMethods.ContainsKey(SelectedDetectionMethod)
                        && _detectionMethods.Count > 0)
                    {
                        bool notify = false;
                        ModifySelectedDetectionMethod(_detectionMethods.ElementAt(0).Key, notify);
                    }
                }
            }
        }

        public TimeInterval PollingInterval
        {
            get
            {
                if (_pollingInterval == null)
                {
                    _pollingInterval = new TimeInterval(_folderOptions.PollingInterval);
                }

                return _pollingInterval;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_pollingInterval, value, PollingIntervalSetter);
            }
        }

        public string Filter
        {
            get { return _folderOptions.Filter; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_folderOptions.Filter, value, FilterSetter);
            }
        }

        public bool FilterUseRegularExpression
        {
            // Only RegularExpression counts as true; setting false stores Wildcard.
            get { return _folderOptions.FilterType == FilterType.RegularExpression; }
            set
            {
                FilterType filterType = value ? FilterType.RegularExpression : FilterType.Wildcard;
                UndoRedoOperation.SubmitAndExecute(_folderOptions.FilterType, filterType, FilterTypeSetter);
            }
        }

        public int DetectedFileMinimumSize
        {
            get { return _folderOptions.DetectedFileMinimumSize; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_folderOptions.DetectedFileMinimumSize, value, DetectedFileMinimumSizeSetter);
            }
        }

        public bool UseDetectedFileMaximumSize
        {
            get { return _useDetectedFileMaximumSize; }
            // Turning the limit off writes -1 to the model but keeps _detectedFileMaximumSize, so
            // turning it on again restores the size. For example, 500 becomes -1 and then 500
            // again.
            set
            {
                UndoRedoOperation.SubmitAndExecute(_useDetectedFileMaximumSize, value,UseDetectedFileMaximumSizeSetter);
            }
        }

        public int DetectedFileMaximumSize
        {
            get { return _detectedFileMaximumSize; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_detectedFileMaximumSize, value, DetectedFileMaximumSizeSetter);
            }
        }

        public bool UseDetectedFileAge
        {
            get { return _useDetectedFileAge; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_useDetectedFileAge, value, UseDetectedFileAgeSetter);
            }
        }

        public TimeInterval DetectedFileAge
        {
            get { return _detectedFileAge; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_detectedFileAge, value, DetectedFileAgeSetter);
            }
        }

        /// <summary>
        /// The constructors set it: true only when file source options are given.
        /// </summary>
        public bool CanShowLockedFileTimeout { get; set; }
        public int LockedFileTimeoutSeconds
        {
            get
            {
                if (CanShowLockedFileTimeout)
                {
                    // The model holds milliseconds and the UI shows seconds. Integer division
                    // truncates, so 1500 reads as 1 and 30000 as 30.
                    return _fileSourceOptions.LockedFileTimeout/1000;
                }
                return 0;
            }
            set
            {
                if (!CanShowLockedFileTimeout)
                {
                    return;
                }

                // The undo operation works in milliseconds. For example, 45 seconds is submitted
                // as 45000, the value LockedFileTimeoutSetter stores.
                UndoRedoOperation.SubmitAndExecute(_fileSourceOptions.LockedFileTimeout,
                    value * 1000, LockedFileTimeoutSetter);
            }
        }
        #endregion

        #region Public methods
        public bool CanBrowse
        {
            get
            {
                // Browsing is offered only for local and Librarian file systems; other file
                // systems have no folder dialog.
                return
                    FileSystem is Repository.FileTargets.LocalFileSystem
                    || FileSystem is Repository.FileTargets.LibrarianFileSystem;
            }
        }

        public void BrowseFolder()
        {
            // Validate existing folder
            var validatedFolder = FileUtility.ValidatePathExistence(ScanFolder);

            var browser = IoC.Get<Librarian.FolderBrowser>();
            browser.ShowVault = FileSystem is LibrarianFileSystem;
            browser.StartingFolder = Repository.Path.HasFilePrefix(validatedFolder)
                ? validatedFolder.Substring("file://".Length)
                : validatedFolder;
            browser.TopMost = true;
            if (browser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The storage site and folder are paired so they are submitted as one value. The
                // lambda sets the site before the folder, so ScanFolder is applied under the new
                // file system.
                var oldValue = new FileSystemItemFolder<FileSystemItem, string>(FileSystemViewModel.SelectedStorageSite, validatedFolder);
                var compatibleFileSystemItem = FileSystemViewModel.GetCompatibleFileSystemItem(browser.SelectedPath);
                var newValue = new FileSystemItemFolder<FileSystemItem, string>(compatibleFileSystemItem, browser.SelectedPath);

                UndoRedoOperation.SubmitAndExecute(oldValue, newValue,
                    (settingValue) =>
                    {
                        FileSystemViewModel.SelectedStorageSite = settingValue.FileSystemItem;
                        ScanFolder = settingValue.Folder;
                    });
            }
        }
        #endregion

        #region Simple Setter Methods

        private void ScanFolderSetter(string settingValue)
        {
            _folderOptions.ScanFolder.Path = settingValue;
            // Records the path against the current file system, so a later file system switch can
            // restore it.
            _fileSystemTargetCollection.Add(FileSystem, _folderOptions.ScanFolder.Path);
            NotifyOfPropertyChange(() => ScanFolder);
        }

        private void IncludeSubFoldersSetter(bool settingValue)
        {
            _folderOptions.IncludeSubFolders = settingValue;
            NotifyOfPropertyChange(() => IncludeSubFolders);
        }

        private void MultipleScanningSetter(bool settingValue)
        {
            _multipleScanning = settingValue;
            // Keeps the local copy and the source options in step.
            _fileSourceOptions.MultipleScanning = _multipleScanning;
            NotifyOfPropertyChange(() => MultipleScanning);
        }

        private void PollingIntervalSetter(TimeInterval settingValue)
        {
            _pollingInterval = settingValue;
            // The model stores only milliseconds, while the TimeInterval object is kept for
            // display.
            _folderOptions.PollingInterval = settingValue.TimeIntervalMilliseconds;
            NotifyOfPropertyChange(() => PollingInterval);
        }

        private void FilterSetter(string settingValue)
        {
            _folderOptions.Filter = settingValue;
            NotifyOfPropertyChange(() => Filter);
        }

        private void FilterTypeSetter(FilterType settingValue)
        {
            _folderOptions.FilterType = settingValue;
            NotifyOfPropertyChange(() => FilterUseRegularExpression);
        }

        private void DetectedFileMinimumSizeSetter(int settingValue)
        {
            _folderOptions.DetectedFileMinimumSize = settingValue;
            NotifyOfPropertyChange(() => DetectedFileMinimumSize);
        }

        private void UseDetectedFileMaximumSizeSetter(bool settingValue)
        {
            _useDetectedFileMaximumSize = settingValue;
            // When the limit is on, the size already held in the view model is written; when it is
            // off, -1 is written.
            _folderOptions.DetectedFileMaximumSize = settingValue
                ? _detectedFileMaximumSize
                : -1;
            NotifyOfPropertyChange(() => UseDetectedFileMaximumSize);
        }

        private void DetectedFileMaximumSizeSetter(int settingValue)
        {
            _detectedFileMaximumSize = settingValue;
            _folderOptions.DetectedFileMaximumSize = settingValue;
            NotifyOfPropertyChange(() => DetectedFileMaximumSize);
        }

        private void UseDetectedFileAgeSetter(bool settingValue)
        {
            _useDetectedFileAge = settingValue;
            // Same scheme as the maximum size: the age in milliseconds when on, -1 when off.
            _folderOptions.DetectedFileAge = settingValue
                ? _detectedFileAge.TimeIntervalMilliseconds
                : -1;
            NotifyOfPropertyChange(() => UseDetectedFileAge);
        }

        private void DetectedFileAgeSetter(TimeInterval settingValue)
        {
            _detectedFileAge = settingValue;
            _folderOptions.DetectedFileAge = settingValue.TimeIntervalMilliseconds;
            NotifyOfPropertyChange(() => DetectedFileAge);
        }

        private void LockedFileTimeoutSetter(int settingValue)
        {
            // settingValue is already in milliseconds, converted by the LockedFileTimeoutSeconds
            // setter.
            _fileSourceOptions.LockedFileTimeout = settingValue;
            NotifyOfPropertyChange(() => LockedFileTimeoutSeconds);
        }
        #endregion

        /// <summary>
        /// Called by FileSystemViewModel when the user picks another file system. It restores the
        /// path for the new file system and reapplies the multiple-scanning value. It then rebuilds
        /// the detection methods, which may silently change the selection, before notifying every
        /// dependent property.
        /// </summary>
        private void OnFileSystemChangedHandler()
        {
            ScanFolder = GetFileSystemTargetPath(FileSystem);

            if (CanUseMultipleScanning)
            {
                _fileSourceOptions.MultipleScanning = _multipleScanning;
            }

            DetectionMethods = GetDetectionMethods();

            NotifyOfPropertyChange(() => SelectedDetectionMethod);

            NotifyOfPropertyChange(() => CanUseMultipleScanning);
            NotifyOfPropertyChange(() => MultipleScanning);
            NotifyOfPropertyChange(() => FileSystem);
            NotifyOfPropertyChange(() => CanBrowse);
        }

        private string GetFileSystemTargetPath(FileSystem fileSystem)
        {
            // Falls back to the file system's root when nothing is remembered, or when the
            // remembered path neither starts with an unresolved variable nor is compatible with
            // the file system. The root is then remembered too.
            var path = _fileSystemTargetCollection.GetTargetPathForFileSystem(fileSystem);
            if (string.IsNullOrWhiteSpace(path) ||
                (!Framework.Collections.DynamicConcurrentDictionary.StartWithUnresolvedVariable(path) &&
                !fileSystem.IsCompatiblePath(path)))
            {
                path = fileSystem.RootPath;
                _fileSystemTargetCollection.Add(fileSystem, path);
            }

            return path;
        }

        private Framework.Undo.UndoRedoOperation UndoRedoOperation
        {
            // Resolved from IoC on every access rather than cached.
            get { return IoC.Get<Framework.Undo.UndoRedoOperation>(); }
        }

        private Dictionary<DetectionMethod, string> GetDetectionMethods()
        {
            // Immediate is listed first and only when the folder options allow it; Polling is
            // always offered.
            var detectionMethods = new Dictionary<DetectionMethod, string>();            
            if (_folderOptions.CanUseImmediateDetectionMethod)
            {
                detectionMethods.Add(DetectionMethod.Immediate, Resources.FileFolderOptions_ScanMethod_Immediate);
            }

            detectionMethods.Add(DetectionMethod.Polling, Resources.FileFolderOptions_ScanMethod_Polling);
            return detectionMethods;
        }

        /// <summary>
        /// notify is false only when DetectionMethods falls back, because the caller raises the
        /// notification later.
        /// </summary>
        private void ModifySelectedDetectionMethod(DetectionMethod method, bool notify)
        {
            UndoRedoOperation.SubmitAndExecute(_folderOptions.DetectionMethod, method,
                (settingValue) =>
                {
                    _folderOptions.DetectionMethod = settingValue;
                    if (notify)
                    {
                        NotifyOfPropertyChange(() => SelectedDetectionMethod);
                    }
                });
        }
    }
}
