/*
 * Adapts a FileTriggerIntegration for editing: each editable property reads the integration
 * directly and sends writes through UndoRedoOperation. The file-folder options view model owns the
 * selected file system, and this class keeps a per-file-system cache of move and failure folders.
 * When the file system changes, the cache restores or defaults those folders. BrowseFolder lets
 * the user pick either folder in a dialog and records the storage site and path as one undoable
 * step. The constructor must seed the cache and subscribe to the file system change event; the
 * wizard initialisation then fills in default detection settings.
 */
using System.Linq.Expressions;
using System.Windows.Forms;
using Caliburn.Micro;
using Seagull.Framework.Collections;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.FileSystem;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.FileTriggerIntegration;
using Seagull.Librarian;
using Seagull.Repository;
using Seagull.Repository.FileTargets;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    /// <summary>
    /// Provides view data for file trigger integration.
    /// </summary>
    public class FileTriggerIntegrationViewModel : IntegrationViewModelBase
    {
        /// <summary>
        /// The integration being edited. Every property getter reads it and every undoable setter
        /// writes it, so the view model holds no separate copy of these settings.
        /// </summary>
        private FileTriggerIntegration _fileTriggerIntegration;

        /// <summary>
        /// defaultFileTriggerScanFolder
        /// </summary>
        private static string _defaultFileTriggerScanFolder;

        /// <summary>
        /// Typed backing field for FileFolderOptionsViewModel. FileSystem, CanBrowse and
        /// BrowseFolder read the current storage site through it.
        /// </summary>
        private FileFolderOptionsBaseViewModel _fileFolderOptionsViewModel;

        /// <summary>
        /// The storage site target set collection.
        /// </summary>
        private FileSystemAssociationCollection<FileTriggerTargetSet> _fileSystemTargetCollection
                                    = new FileSystemAssociationCollection<FileTriggerTargetSet>();

        /// <summary>
        /// Initializes a new instance of the <see cref="FileTriggerIntegrationViewModel"/> class.
        /// </summary>
        /// <param name="integration">The integration.</param>
        public FileTriggerIntegrationViewModel(FileTriggerIntegration integration)
            : base(integration)
        {
            // The resource string is a format pattern that receives the integration name, for
            // example giving a title for an integration named "Orders".
            TypeName = string.Format(Resources.IntegrationTitleName, integration.Name);
            _fileTriggerIntegration = integration;
            // The same integration object is passed as both arguments, so the options view model
            // edits this integration's scan folder and file system settings.
            FileFolderOptionsViewModel = new FileFolderOptionsBaseViewModel(_fileTriggerIntegration, _fileTriggerIntegration);
            DetectedFileSortOrderViewModel = new DetectedFileSortOrderViewModel(_fileTriggerIntegration.DetectedFileSortOrderList);

            // Seeds the cache for the scan folder's file system with the current folder paths,
            // using an empty string where a target is null. GetFileSystemTargetPath treats a blank
            // MoveFolder as missing, so that case is later replaced by root defaults.
            _fileSystemTargetCollection.Add(_fileTriggerIntegration.ScanFolder.FileSystem,
                new FileTriggerTargetSet
                {
                    MoveFolder = _fileTriggerIntegration.MoveToFolder != null ?
                                 _fileTriggerIntegration.MoveToFolder.Path :
                                 string.Empty,
                    FailureFolder = _fileTriggerIntegration.FailureMoveToFolder != null ?
                                    _fileTriggerIntegration.FailureMoveToFolder.Path :
                                    string.Empty
                });

            AddOptionsPage(Resources.FileTriggerIntegration_OptionsPageName_FileDetection, typeof(FolderOptionsView));
            AddOptionsPage(Resources.Integration_OptionsViewName_Data, typeof(EventDataView));

            // Subscribed only after the cache is seeded and the options view model exists, so the
            // first OnFileSystemChanged call finds the initial cache entry.
            _fileFolderOptionsViewModel.FileSystemViewModel.OnFileSystemChanged += OnFileSystemChanged;
        }

        #region public properties

        /// <summary>
        /// Not undoable and not stored here; it always reflects the options view model's current
        /// file system.
        /// </summary>
        public FileSystem FileSystem
        {
            get
            {
                return _fileFolderOptionsViewModel.FileSystem;
            }
        }

        /// <summary>
        /// Gets the file folder options view model.
        /// </summary>
        public PropertyChangedBase FileFolderOptionsViewModel
        {
            get
            {
                return _fileFolderOptionsViewModel;
            }
            private set
            {
                // The `as` cast stores null for any value that is not a
                // FileFolderOptionsBaseViewModel, and members that dereference the field would
                // then throw.
                _fileFolderOptionsViewModel = value as FileFolderOptionsBaseViewModel;
            }
        }

        /// <summary>
        /// Gets the 'Sort the Order in which files are detected' options view model.
        /// </summary>
        public PropertyChangedBase DetectedFileSortOrderViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the detected file action:Move/Delete/None.
        /// </summary>
        public FileAction DetectionAction
        {
            get { return _fileTriggerIntegration.DetectionAction; }
            set
            {
                // The old value read through the getter, the new value and a lambda are submitted
                // together. The lambda is the only place the integration field is assigned and the
                // change notification is raised; the other undoable setters below follow the same
                // pattern.
                UndoRedoOperation.SubmitAndExecute(DetectionAction, value,
                settingValue =>
                {
                    _fileTriggerIntegration.DetectionAction = settingValue;
                    NotifyOfPropertyChange(() =>DetectionAction );
                }, true);
            }
        }

        /// <summary>
        /// Gets or sets the detected file extension. Only the file with this extension on scan folder will be detected.
        /// </summary>
        public string DetectionExtension
        {
            get { return _fileTriggerIntegration.DetectionExtension; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(DetectionExtension, value,
                settingValue =>
                {
                    _fileTriggerIntegration.DetectionExtension = settingValue;
                    NotifyOfPropertyChange(() => DetectionExtension);
                },true);
            }
        }

        /// <summary>
        /// Gets or sets DetectionActionFileOperation.
        /// </summary>
        public FileOperation DetectionActionFileOperation
        {
            get { return _fileTriggerIntegration.DetectionActionFileOperation; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(DetectionActionFileOperation, value,
                settingValue =>
                 {
                     _fileTriggerIntegration.DetectionActionFileOperation = settingValue;
                     NotifyOfPropertyChange(() => DetectionActionFileOperation);
                 }, true);
            }
        }

        /// <summary>
        /// Gets or sets the 'move to folder' which the file will be moved to.
        /// </summary>
        public string MoveToFolder
        {
            get
            {
                // A null target reads as an empty string, so bindings and BrowseFolder never see
                // null.
                return _fileTriggerIntegration.MoveToFolder == null ? string.Empty : _fileTriggerIntegration.MoveToFolder.Path;
            }
            set
            {
                // Creates the target lazily, bound to the current file system, because the old
                // value submitted below is read from its Path. This creation itself is not part of
                // the undo step.
                if (_fileTriggerIntegration.MoveToFolder == null )
                {
                    _fileTriggerIntegration.MoveToFolder = new FolderTarget
                        {
                            FileSystem = FileSystem
                        };
                }

                UndoRedoOperation.SubmitAndExecute(_fileTriggerIntegration.MoveToFolder.Path, value,
                settingValue =>
                {
                    // Also writes the path into the current file system's cache entry. Switching
                    // to another file system and back then restores this folder instead of the
                    // root default.
                    _fileSystemTargetCollection.GetTargetPathForFileSystem(FileSystem).MoveFolder = settingValue;
                    _fileTriggerIntegration.MoveToFolder.Path = settingValue;
                    NotifyOfPropertyChange(() => MoveToFolder);
                }, true);
            }
        }

        /// <summary>
        /// Gets or sets FailureAction.
        /// </summary>
        public FileAction FailureAction
        {
            get { return _fileTriggerIntegration.FailureAction; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(FailureAction, value,
                settingValue =>
                {
                    _fileTriggerIntegration.FailureAction = settingValue;
                    NotifyOfPropertyChange(() => FailureAction);
                }, true);
            }
        }

        /// <summary>
        /// Gets or sets the 'FailureRenameExtension'.
        /// </summary>
        public string FailureRenameExtension
        {
            get { return _fileTriggerIntegration.FailureRenameExtension; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(FailureRenameExtension, value,
                settingValue =>
                {
                    _fileTriggerIntegration.FailureRenameExtension = settingValue;
                    NotifyOfPropertyChange(() => FailureRenameExtension);
                }, true);
            }
        }

        /// <summary>
        /// Gets or sets FailureActionFileOperation.
        /// </summary>
        public FileOperation FailureActionFileOperation
        {
            get { return _fileTriggerIntegration.FailureActionFileOperation; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(FailureActionFileOperation, value,
                settingValue =>
                {
                    _fileTriggerIntegration.FailureActionFileOperation = settingValue;
                    NotifyOfPropertyChange(() => FailureActionFileOperation);
                }, true);
            }
        }

        /// <summary>
        /// Gets or sets the 'FailureMoveToFolder' which the failure file will be moved to.
        /// </summary>
        public string FailureMoveToFolder
        {
            get
            {
                return _fileTriggerIntegration.FailureMoveToFolder == null ? string.Empty : _fileTriggerIntegration.FailureMoveToFolder.Path;
            }
            set
            {
                // Same lazy creation as MoveToFolder, needed before the old Path can be read.
                if (_fileTriggerIntegration.FailureMoveToFolder == null)
                {
                    _fileTriggerIntegration.FailureMoveToFolder = new FolderTarget
                        {
                            FileSystem = FileSystem
                        };
                }

                UndoRedoOperation.SubmitAndExecute(_fileTriggerIntegration.FailureMoveToFolder.Path, value,
                settingValue =>
                {
                    // Keeps the failure folder in the cache entry for the current file system in
                    // step with the integration.
                    _fileSystemTargetCollection.GetTargetPathForFileSystem(FileSystem).FailureFolder = settingValue;
                    _fileTriggerIntegration.FailureMoveToFolder.Path = settingValue;
                    NotifyOfPropertyChange(() => FailureMoveToFolder);
                }, true);
            }
        }

        /// <summary>
        /// Gets a value indicating whether browse action is enabled.
        /// </summary>
        public bool CanBrowse
        {
            get
            {
                // Depends on the selected file system, which is why OnFileSystemChanged raises a
                // change notification for it.
                return _fileFolderOptionsViewModel.CanBrowse;
            }
        }

        /// <summary>
        /// Gets or sets the <c>ActionTextEncoding</c> of contents of the text file.
        /// </summary>
        public ActionTextEncoding Encoding
        {
            get
            {
                return _fileTriggerIntegration.Encoding;
            }
            set
            {
                // The old value is read from the integration rather than through the getter, which
                // returns the same field.
                UndoRedoOperation.SubmitAndExecute(_fileTriggerIntegration.Encoding, value,
                                                   settingValue =>
                                                       {
                                                           _fileTriggerIntegration.Encoding = settingValue;
                                                           NotifyOfPropertyChange(() => Encoding);
                                                       }, true);
            }
        }

        #endregion public properties

        #region public methods

        #region events handling

        /// <summary>
        /// Wizard defaults: detection extension "txt", file filter "*.dat" and the shared default
        /// scan folder. DetectionExtension is set through its undoable setter.
        /// </summary>
        public override void InitializeAfterWizard()
        {
            base.InitializeAfterWizard();
            DetectionExtension = "txt";
            _fileFolderOptionsViewModel.Filter = "*.dat";
            _fileFolderOptionsViewModel.ScanFolder = DefaultFileTriggerScanFolder;
        }

        /// <summary>
        /// /Set the 'MoveToFolder' or 'FailureMoveToFolder' by browsing the target folder.
        /// </summary>
        /// <param name="targetFolderName">Indicate the target folder to be set: could be 'MoveToFolder' or 'FailureMoveToFolder'.</param>
        public void BrowseFolder(string targetFolderName)
        {
            string srcPath;

            // The view passes the target as a property name. Any other name returns before a
            // dialog is shown.
            switch (targetFolderName)
            {
                case "MoveToFolder":
                    srcPath = MoveToFolder;
                    break;

                case "FailureMoveToFolder":
                    srcPath = FailureMoveToFolder;
                    break;

                default:
                    return;
            }

            // The validated path is used both as the dialog's starting folder and as the old
            // folder in the undo step below.
            srcPath = FileUtility.ValidatePathExistence(srcPath);

            var browser = IoC.Get<FolderBrowser>();
            // The vault is offered only when the current file system is a LibrarianFileSystem.
            browser.ShowVault = FileSystem is LibrarianFileSystem;
            browser.StartingFolder = Path.HasFilePrefix(srcPath) ? srcPath.Substring("file://".Length) : srcPath;
            browser.TopMost = true;
            // Nothing changes unless the dialog returns OK; cancelling leaves the site and both
            // folders as they were.
            if (browser.ShowDialog() == DialogResult.OK)
            {
                var selectedStorageSiteViewModel = _fileFolderOptionsViewModel.FileSystemViewModel;
                // The old and new pairs are anonymous objects with the same property names, so one
                // undo step carries both the storage site and the folder path. The new site is the
                // file system item that GetCompatibleFileSystemItem finds for the selected path.
                var pairStorageSiteViewModelToPath = new {FileSystemItem = selectedStorageSiteViewModel.SelectedStorageSite, Folder = srcPath};
                var pairSiteToNewPath = new {FileSystemItem = selectedStorageSiteViewModel.GetCompatibleFileSystemItem(browser.SelectedPath), Folder = browser.SelectedPath};

                UndoRedoOperation.SubmitAndExecute(pairStorageSiteViewModelToPath, pairSiteToNewPath,
                settingValue =>
                {
                    // The site is assigned before the folder. If changing the site raises the file
                    // system change, the handler's reset of the folders happens first and the
                    // chosen folder is written over it.
                    selectedStorageSiteViewModel.SelectedStorageSite = settingValue.FileSystemItem;
                    switch (targetFolderName)
                    {
                        case "MoveToFolder":
                            // Assigns through the property setter rather than the integration, so
                            // the lazy target creation and the cache update also apply.
                            MoveToFolder = settingValue.Folder;
                            break;

                        case "FailureMoveToFolder":
                            FailureMoveToFolder = settingValue.Folder;
                            break;
                    }
                },true);
            }
        }

        #endregion events handling

        #endregion public methods

        /// <summary>
        /// Runs when the options view model reports a new file system. It moves any existing
        /// targets onto the new file system, then loads that file system's cached or default
        /// folders through the setters, which also submit undo operations and update the cache.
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

            // Must run after the targets are rebound, because the setters below write Path on
            // targets that now belong to the new file system.
            FileTriggerTargetSet fileTargetSet = GetFileSystemTargetPath(FileSystem);
            MoveToFolder = fileTargetSet.MoveFolder;
            FailureMoveToFolder = fileTargetSet.FailureFolder;
            // FileSystem has no setter, so its change has to be announced here for bindings to
            // refresh.
            NotifyOfPropertyChange(() => FileSystem);
            NotifyOfPropertyChange(() => CanBrowse);
        }

        /// <summary>
        /// Get the source, destination file path of selected storage site.
        /// </summary>
        /// <param name="fileSystem">The file system.</param>
        /// <returns>A <c>FileTriggerTargetSet</c> object.</returns>
        private FileTriggerTargetSet GetFileSystemTargetPath(FileSystem fileSystem)
        {
            // Looks up the cached move and failure folders for the given file system. A missing or
            // unusable entry is replaced with defaults based on the file system's root path.
            FileTriggerTargetSet fileTargetSet = _fileSystemTargetCollection.GetTargetPathForFileSystem(fileSystem);

            // `&&` binds tighter than `||`, so defaults are used when the entry is null, when
            // MoveFolder is blank, or when MoveFolder does not start with an unresolved variable
            // and is not a compatible path for this file system. Only MoveFolder is checked, yet
            // both folders are reset. A path starting with an unresolved variable is kept even if
            // it is not compatible.
            if (ReferenceEquals(fileTargetSet, null) || string.IsNullOrWhiteSpace(fileTargetSet.MoveFolder)
                || !DynamicConcurrentDictionary.StartWithUnresolvedVariable(fileTargetSet.MoveFolder)
                && (!fileSystem.IsCompatiblePath(fileTargetSet.MoveFolder)))
            {
                fileTargetSet = new FileTriggerTargetSet
                {
                    MoveFolder = fileSystem.RootPath,
                    FailureFolder = fileSystem.RootPath,
                };
                // Records the defaults against this file system so later lookups and setter
                // updates use this entry.
                _fileSystemTargetCollection.Add(fileSystem, fileTargetSet);
            }
            return fileTargetSet;
        }

        /// <summary>
        /// Static, so the value is computed once and shared by every instance. It is recomputed
        /// only while the field is null or empty.
        /// </summary>
        private static string DefaultFileTriggerScanFolder
        {
            get
            {
                if (string.IsNullOrEmpty(_defaultFileTriggerScanFolder))
                {
                    string path = Utility.IntegrationBuilderDefaultFolder("");
                    // Appends a "Scan" subfolder to the integration builder's default folder,
                    // which is looked up with an empty argument.
                    _defaultFileTriggerScanFolder = System.IO.Path.Combine(path, "Scan");
                }
                return _defaultFileTriggerScanFolder;
            }
        }
    }
}
