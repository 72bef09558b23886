/*
 * Exposes a file-trigger integration's detection, failure-handling and encoding settings for
 * editing, and routes each property change through UndoRedoOperation.SubmitAndExecute with the old
 * and new values. The constructor builds a FileFolderOptionsBaseViewModel over the same
 * integration, registers two options pages and subscribes to the file system view model's change
 * event. A per-file-system collection remembers the move and failure folder paths. When the file
 * system changes, OnFileSystemChanged repoints the folder targets and restores the remembered
 * paths through GetFileSystemTargetPath, which blanks any path the new file system cannot use.
 * BrowseFolder opens a folder picker and submits the storage site and folder together as one
 * operation.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    using Caliburn.Micro;
    using Seagull.Framework.Collections;
    using Seagull.IntegrationUI.Builder.Main.Models.FileSystem;
    using Seagull.IntegrationUI.Builder.Main.Properties;
    using Seagull.IntegrationUI.Builder.Main.Utilities;
    using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
    using Seagull.IntegrationUI.Builder.Main.Views.Integrations.FileTriggerIntegration;
    using global::BarTender.Services.Integrations.Integrations;
    using global::BarTender.Services.Integrations;
    using Seagull.Librarian;
    using Seagull.Repository.FileTargets;
    using IOPath = System.IO.Path;
    using System.Windows.Forms;

    /// <summary>
    /// View model for one FileTriggerIntegration; every setter writes straight into that
    /// integration object, so the model always holds the current values.
    /// </summary>
    public class FileTriggerIntegrationViewModel : IntegrationViewModelBase
    {
        #region Members

        #region Private
        /// <summary>
        /// The integration being edited, also passed to the base constructor.
        /// </summary>
        private FileTriggerIntegration _fileTriggerIntegration;

        /// <summary>
        /// Typed copy of the options view model; FileSystem and CanBrowse read through it, so it
        /// must be set before either is used.
        /// </summary>
        private FileFolderOptionsBaseViewModel _fileFolderOptionsViewModel;

        /// <summary>
        /// Static cache shared by all instances, filled lazily by DefaultFileTriggerScanFolder.
        /// </summary>
        static private string _defaultFileTriggerScanFolder;
        #endregion

        /// <summary>
        /// Remembers, per FileSystem, the move and failure folder paths last chosen, so switching
        /// file systems and back restores them; the MoveToFolder and FailureMoveToFolder setters
        /// write into the entry for the current file system.
        /// </summary>
        private FileSystemAssociationCollection<FileTriggerTargetSet> _fileSystemTargetCollection = new FileSystemAssociationCollection<FileTriggerTargetSet>();
        #endregion

        #region Constructor
        public FileTriggerIntegrationViewModel(FileTriggerIntegration integration) : base(integration)
        {
            TypeName = string.Format(Resources.IntegrationTitleName, integration.Name);

            _fileTriggerIntegration = integration;

            // Assigned before the event subscription at the end of the constructor, which
            // dereferences its FileSystemViewModel.
            FileFolderOptionsViewModel = new FileFolderOptionsBaseViewModel(_fileTriggerIntegration, _fileTriggerIntegration);

            DetectedFileSortOrderViewModel = new DetectedFileSortOrderViewModel(_fileTriggerIntegration.DetectedFileSortOrderList);

            // Seeds the collection with the integration's existing folders under the scan folder's
            // file system, using an empty string for a folder target that is null.
            _fileSystemTargetCollection.Add(_fileTriggerIntegration.ScanFolder.FileSystem, new FileTriggerTargetSet() { MoveFolder = _fileTriggerIntegration.MoveToFolder != null ? _fileTriggerIntegration.MoveToFolder.Path : string.Empty, FailureFolder = _fileTriggerIntegration.FailureMoveToFolder != null ? _fileTriggerIntegration.FailureMoveToFolder.Path : string.Empty });

            AddOptionsPage(Resources.FileTriggerIntegration_OptionsPageName_FileDetection, typeof(FolderOptionsView));

            AddOptionsPage(Resources.Integration_OptionsViewName_Data, typeof(EventDataView));

            // From here on, changing the file system repoints and refills both folder paths.
            _fileFolderOptionsViewModel.FileSystemViewModel.OnFileSystemChanged += OnFileSystemChanged;
        }
        #endregion

        #region IntegrationBase overriden
        /// <summary>
        /// Applies the defaults for a newly created integration after the base class finishes its
        /// own setup.
        /// </summary>
        public override void InitializeAfterWizard()
        {
            base.InitializeAfterWizard();

            // Goes through the undoable DetectionExtension setter.
            DetectionExtension = "txt";
            _fileFolderOptionsViewModel.Filter = "*.dat";
            _fileFolderOptionsViewModel.ScanFolder = DefaultFileTriggerScanFolder;
        }
        #endregion

        #region Public Properties
        public FileSystem FileSystem
        {
            get
            {
                return _fileFolderOptionsViewModel.FileSystem;
            }
        }

        /// <summary>
        /// The private setter casts with as, so a value of any other type leaves the backing field
        /// null.
        /// </summary>
        public PropertyChangedBase FileFolderOptionsViewModel
        {
            get
            {
                return _fileFolderOptionsViewModel;
            }
            private set
            {
                _fileFolderOptionsViewModel = value as FileFolderOptionsBaseViewModel;
            }
        }

        public PropertyChangedBase DetectedFileSortOrderViewModel { get; private set; }

        public FileAction DetectionAction
        {
            get
            {
                return _fileTriggerIntegration.DetectionAction;
            }
            set
            {
                // After storing the action, UpdateMoveToFolderPath refills MoveToFolder when the
                // action is Move; that setter submits its own operation from inside this callback.
                this.UndoRedoOperation.SubmitAndExecute<FileAction>(DetectionAction, value, settingValue =>
                {
                    _fileTriggerIntegration.DetectionAction = settingValue;
                    UpdateMoveToFolderPath();
                    NotifyOfPropertyChange(() => DetectionAction);
                },
                    updateCurrentValues: true);
            }
        }

        public string DetectionExtension
        {
            get
            {
                return _fileTriggerIntegration.DetectionExtension;
            }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<string>(DetectionExtension, value, settingValue =>
                {
                    _fileTriggerIntegration.DetectionExtension = settingValue;
                    NotifyOfPropertyChange(() => DetectionExtension);
                },
                    updateCurrentValues: true);
            }
        }

        public FileOperation DetectionActionFileOperation
        {
            get
            {
                return _fileTriggerIntegration.DetectionActionFileOperation;
            }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<FileOperation>(DetectionActionFileOperation, value, settingValue =>
                {
                    _fileTriggerIntegration.DetectionActionFileOperation = settingValue;
                    NotifyOfPropertyChange(() => DetectionActionFileOperation);
                },
                    updateCurrentValues: true);
            }
        }

        public string MoveToFolder
        {
            get
            {
                // An absent folder target reads as an empty string rather than null.
                if (_fileTriggerIntegration.MoveToFolder == null)
                {
                    return string.Empty;
                }
                else
                {
                    return _fileTriggerIntegration.MoveToFolder.Path;
                }
            }
            set
            {
                // The target is created before submitting, bound to the current file system, so
                // its Path can be read as the old value.
                if (_fileTriggerIntegration.MoveToFolder == null)
                {
                    _fileTriggerIntegration.MoveToFolder = new FolderTarget() { FileSystem = this.FileSystem };
                }

                this.UndoRedoOperation.SubmitAndExecute<string>(_fileTriggerIntegration.MoveToFolder.Path, value, settingValue =>
                {
                    // Records the path for the current file system so OnFileSystemChanged can
                    // restore it later.
                    _fileSystemTargetCollection.GetTargetPathForFileSystem(this.FileSystem).MoveFolder = settingValue;

                    _fileTriggerIntegration.MoveToFolder.Path = settingValue;

                    NotifyOfPropertyChange(() => MoveToFolder);
                },
                    updateCurrentValues: true);
            }
        }

        public FileAction FailureAction
        {
            get
            {
                return _fileTriggerIntegration.FailureAction;
            }
            set
            {
                // Mirrors DetectionAction: after storing the action, UpdateFailureMoveToFolderPath
                // refills the failure folder when the action is Move.
                this.UndoRedoOperation.SubmitAndExecute<FileAction>(FailureAction, value, settingValue =>
                    {
                        _fileTriggerIntegration.FailureAction = settingValue;
                        UpdateFailureMoveToFolderPath();
                        NotifyOfPropertyChange(() => FailureAction);
                    },
                    updateCurrentValues: true);

            }
        }

        public string FailureRenameExtension
        {
            get
            {
                return _fileTriggerIntegration.FailureRenameExtension;
            }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<string>(FailureRenameExtension, value, settingValue =>
                {
                    _fileTriggerIntegration.FailureRenameExtension = settingValue;
                    NotifyOfPropertyChange(() => FailureRenameExtension);
                },
                    updateCurrentValues: true);
            }
        }

        public FileOperation FailureActionFileOperation
        {
            get
            {
                return _fileTriggerIntegration.FailureActionFileOperation;
            }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<FileOperation>(FailureActionFileOperation, value, settingValue =>
                {
                    _fileTriggerIntegration.FailureActionFileOperation = settingValue;
                    NotifyOfPropertyChange(() => FailureActionFileOperation);
                },
                    updateCurrentValues: true);
            }
        }

        public string FailureMoveToFolder
        {
            get
            {
                if (_fileTriggerIntegration.FailureMoveToFolder == null)
                {
                    return string.Empty;
                }
                else
                {
                    return _fileTriggerIntegration.FailureMoveToFolder.Path;
                }
            }
            set
            {
                // The target is created lazily, the same way as in MoveToFolder, so there is an
                // old Path to submit.
                if (_fileTriggerIntegration.FailureMoveToFolder == null)
                {
                    _fileTriggerIntegration.FailureMoveToFolder = new FolderTarget() { FileSystem = this.FileSystem };
                }

                this.UndoRedoOperation.SubmitAndExecute<string>(_fileTriggerIntegration.FailureMoveToFolder.Path, value, settingValue =>
                {
                    _fileSystemTargetCollection.GetTargetPathForFileSystem(this.FileSystem).FailureFolder = settingValue;

                    _fileTriggerIntegration.FailureMoveToFolder.Path = settingValue;

                    NotifyOfPropertyChange(() => FailureMoveToFolder);
                },
                    updateCurrentValues: true);
            }
        }

        /// <summary>
        /// Comes from the options view model; OnFileSystemChanged raises its change notification
        /// because it can differ per file system.
        /// </summary>
        public bool CanBrowse
        {
            get
            {
                return _fileFolderOptionsViewModel.CanBrowse;
            }
        }

        public ActionTextEncoding Encoding 
        {
            get 
            {
                return _fileTriggerIntegration.Encoding; 
            }
            set
            {
                // Unlike the other setters, this one passes isMinor: false explicitly.
                this.UndoRedoOperation.SubmitAndExecute<ActionTextEncoding>(_fileTriggerIntegration.Encoding, value, (settingValue) =>
                    {
                        _fileTriggerIntegration.Encoding = settingValue;
                        NotifyOfPropertyChange(() => Encoding);
                    },
                            updateCurrentValues: true,
                            isMinor: false);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// targetFolderName must be "MoveToFolder" or "FailureMoveToFolder"; any other name returns
        /// before a dialog is shown.
        /// </summary>
        public void BrowseFolder(string targetFolderName)
        {
            string folderPath = null;

            switch (targetFolderName)
            {
                case "MoveToFolder":
                    folderPath = MoveToFolder;
                    break;

                case "FailureMoveToFolder":
                    folderPath = FailureMoveToFolder;
                    break;

                default:
                    return;
            }

            folderPath = folderPath.ValidatePathExistence();

            FolderBrowser folderBrowser = Caliburn.Micro.IoC.Get<FolderBrowser>();
            // The vault is offered only when the current file system is a LibrarianFileSystem.
            folderBrowser.ShowVault = FileSystem is LibrarianFileSystem;
            folderBrowser.StartingFolder = Seagull.Repository.Path.HasFilePrefix(folderPath) ? folderPath.Substring("file://".Length) : folderPath;
            folderBrowser.TopMost = true;

            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                FileSystemViewModel fileSystemViewModel = _fileFolderOptionsViewModel.FileSystemViewModel;

                // The old and new settings bundle the storage site with the folder, so a single
                // operation restores both; the new site is the file system item compatible with
                // the picked path.
                var oldSetting = new { FileSystemItem = fileSystemViewModel.SelectedStorageSite, Folder = folderPath };
                var newSetting = new { FileSystemItem = fileSystemViewModel.GetCompatibleFileSystemItem(folderBrowser.SelectedPath), Folder = folderBrowser.SelectedPath };

                UndoRedoOperation.SubmitAndExecute(oldSetting, newSetting, settingValue =>
                {
                    // The site is set before the folder, so any file-system switch it causes runs
                    // first and the chosen folder is written last.
                    fileSystemViewModel.SelectedStorageSite = settingValue.FileSystemItem;
                    switch (targetFolderName)
                    {
                        case "MoveToFolder":
                            MoveToFolder = settingValue.Folder;
                            break;

                        case "FailureMoveToFolder":
                            FailureMoveToFolder = settingValue.Folder;
                            break;

                        default:
                            break;
                    }

                },
                updateCurrentValues: true);
            }
        }

        /// <summary>
        /// Only the Move action uses a folder; for other actions the stored path is left as it is.
        /// </summary>
        private void UpdateMoveToFolderPath()
        {
            //Update moveToFolder according to its FileSystem
            if (DetectionAction == global::BarTender.Services.Integrations.Integrations.FileAction.Move)
            {
                // Gets the remembered path for the current file system, blanked if incompatible,
                // and writes it back through the MoveToFolder setter.
                var targetSet = GetFileSystemTargetPath(FileSystem);
                MoveToFolder = targetSet.MoveFolder;
            }
        }

        private void UpdateFailureMoveToFolderPath()
        {
            //Update failureMoveToFolder according to its FileSystem
            if (FailureAction == global::BarTender.Services.Integrations.Integrations.FileAction.Move)
            {
                // Same as UpdateMoveToFolderPath, but for the failure folder and FailureAction.
                var targetSet = GetFileSystemTargetPath(FileSystem);
                FailureMoveToFolder = targetSet.FailureFolder;
            }
        }

        /// <summary>
        /// Runs when the options view model reports a new file system. The existing folder targets
        /// are rebound first, so the restored paths belong to the new file system. After that, the
        /// remembered paths are applied, and bindings that depend on the file system are refreshed.
        /// </summary>
        private void OnFileSystemChanged()
        {
            if (_fileTriggerIntegration.MoveToFolder != null)
            {
                _fileTriggerIntegration.MoveToFolder.FileSystem = FileSystem;
            }

            if (_fileTriggerIntegration.FailureMoveToFolder != null)
            {
                _fileTriggerIntegration.FailureMoveToFolder.FileSystem = FileSystem;
            }

            UpdateMoveToFolderPath();
            UpdateFailureMoveToFolderPath();

            NotifyOfPropertyChange(() => FileSystem);
            NotifyOfPropertyChange(() => CanBrowse);
        }

        /// <summary>
        /// Looks up the target set for fileSystem, creating and storing an empty one if none
        /// exists, and returns it. Null paths are blanked. A path is also blanked when it does not
        /// start with an unresolved variable and the file system rejects it. Because &amp;&amp;
        /// binds tighter than ||, a path starting with an unresolved variable is kept even if
        /// incompatible.
        /// </summary>
        private FileTriggerTargetSet GetFileSystemTargetPath(FileSystem fileSystem)
        {
            var targetSet = _fileSystemTargetCollection.GetTargetPathForFileSystem(fileSystem);
            var defaultPath = string.Empty;

            if (ReferenceEquals(targetSet, null))
            {
                targetSet = new FileTriggerTargetSet() { MoveFolder = defaultPath, FailureFolder = defaultPath };
                _fileSystemTargetCollection.Add(fileSystem, targetSet);
            }

            if (targetSet.MoveFolder == null ||
                    !targetSet.MoveFolder.StartWithUnresolvedVariable() && !fileSystem.IsCompatiblePath(targetSet.MoveFolder))
            {
                targetSet.MoveFolder = defaultPath;
            }

            if (targetSet.FailureFolder == null ||
               !targetSet.FailureFolder.StartWithUnresolvedVariable() && !fileSystem.IsCompatiblePath(targetSet.FailureFolder))
            {
                targetSet.FailureFolder = defaultPath;
            }

            return targetSet;
        }

        /// <summary>
        /// Computed on first use as the "Scan" subfolder of
        /// Utility.IntegrationBuilderDefaultFolder(string.Empty) and cached; an empty or null cache
        /// is recomputed on the next read.
        /// </summary>
        private static string DefaultFileTriggerScanFolder
        {
            get
            {
                if (string.IsNullOrEmpty(_defaultFileTriggerScanFolder))
                {
                    string baseDirectory = Utility.IntegrationBuilderDefaultFolder(string.Empty);
                    _defaultFileTriggerScanFolder = IOPath.Combine(baseDirectory, "Scan");
                }

                return _defaultFileTriggerScanFolder;
            }
        }
        #endregion
    }
}
