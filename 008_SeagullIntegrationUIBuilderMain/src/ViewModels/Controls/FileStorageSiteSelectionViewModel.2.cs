/*
 * Lets the user pick where a file or folder lives and what its path is. In file mode it also picks
 * the text encoding of a FileDataSystem. A null FolderTarget means file mode, so the constructor
 * used fixes the mode for the object's lifetime. PrepareFileSystemViewModel runs last in each
 * constructor, after the target is set. It remembers the starting path for the current file system
 * and hooks the storage-site selector, so that switching file systems restores the last path used
 * on that system. Path and encoding edits, and browser picks, go through the undo/redo service and
 * only then reach the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Caliburn.Micro;
using Seagull.Framework.Collections;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.FileSystem;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.Views.Controls;
using Seagull.IntegrationUI.Builder.Main.Views.Wizards.Templates;
using Seagull.Librarian;
using Seagull.Repository;
using Seagull.Repository.FileTargets;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class FileStorageSiteSelectionViewModel : PropertyChangedBase
    {
        private FileDataSystem _fileDataSystem;

        /// <summary>
        /// Built lazily by FileEncodingList and cleared whenever IncludingBinaryEncoding changes.
        /// </summary>
        Dictionary<ActionTextEncoding, string> _fileEncodingList;
        /// <summary>
        /// Holds the last path entered for each file system, so that switching away from a file
        /// system and back again brings its path back.
        /// </summary>
        private FileSystemAssociationCollection<string> _fileSystemToTargetCollection = new FileSystemAssociationCollection<string>();
        private bool _includingBinaryEncoding = true;

        bool _showTextEncoding = false;

        /// <summary>
        /// File mode with encoding shown. FileDataSystem is set before IncludingBinaryEncoding,
        /// because the encoding notifications read it.
        /// </summary>
        public FileStorageSiteSelectionViewModel(FileDataSystem fileDataSystem, bool includingBinaryEncoding)
        {
            DoBrowseForSaving = false;
            this.FolderTarget = null;
            this.FileDataSystem = fileDataSystem;
            this.IncludingBinaryEncoding = includingBinaryEncoding;
            ShowTextEncoding = true;
            this.PrepareFileSystemViewModel();
        }

        /// <summary>
        /// Folder mode: FolderTarget is non-null and FileDataSystem stays unset, so the encoding
        /// getter falls back to its catch branch.
        /// </summary>
        public FileStorageSiteSelectionViewModel(FolderTarget folderTarget)
        {
            DoBrowseForSaving = false;
            this.FolderTarget = folderTarget;
            ShowTextEncoding = false;
            this.PrepareFileSystemViewModel();
        }

        /// <summary>
        /// File mode for a bare FileTarget, wrapped in a new FileDataSystem so that Path and
        /// FileSystem can read through File.
        /// </summary>
        public FileStorageSiteSelectionViewModel(FileTarget fileTarget)
        {
            DoBrowseForSaving = false;
            this.FolderTarget = null;
            this.FileDataSystem = new FileDataSystem {File = fileTarget};
            ShowTextEncoding = false;
            this.PrepareFileSystemViewModel();
        }

        public bool IncludingBinaryEncoding
        {
            get { return _includingBinaryEncoding; }
            // Dropping the cached list makes the next FileEncodingList read rebuild it with the
            // new binary setting.
            set
            {
                _includingBinaryEncoding = value;
                _fileEncodingList = null;
                NotifyOfPropertyChange(() => FileEncodingList);
            }
        }

        public FolderTarget FolderTarget { get; set; }

        public FileDataSystem FileDataSystem
        {
            get
            {
                return _fileDataSystem;
            }
            set
            {
                // Rejecting null keeps Path, FileSystem and SelectedFileEncoding from
                // dereferencing a missing model in file mode.
                if (value == null) throw new ArgumentNullException();
                _fileDataSystem = value;
                NotifyOfPropertyChange(() => this.FileSystemViewModel);
                NotifyOfPropertyChange(() => this.Path);
                NotifyOfPropertyChange(() => this.SelectedFileEncoding);
                NotifyOfPropertyChange(() => FileDataSystem);
            }
        }

        public bool IsFileTarget
        {
            get { return FolderTarget == null; }
        }

        public bool IsFolderTarget
        {
            get { return !IsFileTarget; }
        }

        public bool CanBrowse
        {
            get { return FileSystem is LocalFileSystem || FileSystem is LibrarianFileSystem; }
            //i.e. to enable/disable the view target file browse button
        }

        public PropertyChangedBase FileSystemViewModel { get; set; }

        public FileSystem FileSystem
        {
            get
            {
                // File mode reads the file system from the file's own target. Folder mode reads it
                // from FolderTarget.
                return IsFileTarget ? this._fileDataSystem.File.FileSystem : FolderTarget.FileSystem;
            }
        }

        public string Path
        {
            get { return IsFileTarget ? FileDataSystem.File.Path : FolderTarget.Path; }
            // Only submits an undo entry from the old path to the new one. The real write happens
            // in SetPath, both now and on undo or redo.
            set { UndoRedoOperation.SubmitAndExecute(this.Path, value, settingValue => SetPath(settingValue)); }
        }

        public Dictionary<ActionTextEncoding, string> FileEncodingList
        {
            get
            {
                if (_fileEncodingList == null)
                {
                    _fileEncodingList = ActionTextEncodingHelper.GetEncodingList(IncludingBinaryEncoding);
                }

                return _fileEncodingList;
            }
        }

        public KeyValuePair<ActionTextEncoding, string> SelectedFileEncoding
        {
            get
            {
                try
                {
                    // Single throws when no entry matches, for example in folder mode where
                    // FileDataSystem is null, and also when more than one entry matches.
                    return FileEncodingList.Single(p => FileDataSystem != null && p.Key == FileDataSystem.Encoding);
                }
                catch
                {
                    // Fallback for any failed match: the Binary entry of the current list.
                    return FileEncodingList.Single(p => p.Key == ActionTextEncoding.Binary);
                }
            }
            set
            {
                // Like Path, the change runs through SetFileEncoding so that undo can restore the
                // earlier pair.
                UndoRedoOperation.SubmitAndExecute(this.SelectedFileEncoding, value, settingValue => SetFileEncoding(settingValue));
            }

        }

        public bool ShowTextEncoding 
        { 
            get
            {
                return _showTextEncoding;
            }
            set
            {
                _showTextEncoding = value;
                NotifyOfPropertyChange(() => ShowTextEncoding);
            }

        }

        public void DoBrowse()
        {
            // File mode opens a file dialog and folder mode opens a folder browser. Both end in
            // SetPathFromBrowser.
            if (IsFileTarget)
            {
                DoBrowseFile();
            }
            else
            {
                DoBrowseFolder();
            }
        }

        public bool DoBrowseForSaving { get; set; }

        private void DoBrowseFile()
        {
            var browseFile = IoC.Get<IntegrationFileDialog>();
            browseFile.Filter = Resources.IntegrationFileDialog_AllFilesDescription;
            // The vault view is offered only when the current file system is the Librarian one.
            browseFile.ShowVault = this.FileSystem is LibrarianFileSystem;

            //browse starting point
            string initialFolder = "";

            try
            {
                // The Uri constructor throws on relative or malformed paths. The empty catch then
                // leaves initialFolder blank, so the later fallbacks apply.
                var uri = new Uri(Path);
                // A UNC path is used as is when it names a share root, with AbsolutePath "/", or
                // an existing directory.
                if (uri.IsUnc && (uri.AbsolutePath == "/" || System.IO.Directory.Exists(Path)))
                {
                    initialFolder = Path;
                }
            }
            catch
            {
            }

            // Otherwise the dialog starts in the directory of the current path. When there is no
            // path and the vault is shown, it starts at the library root.
            if (string.IsNullOrWhiteSpace(initialFolder))
            {
                if (!string.IsNullOrWhiteSpace(Path))
                {
                    try
                    {
                        initialFolder = Repository.Path.GetDirectory(Path);
                    }
                    catch
                    {
                    }
                }
                else if (browseFile.ShowVault)
                {
                    initialFolder = "lib://";
                }
            }
            browseFile.InitialDirectory = initialFolder;

            // Save mode passes the current path to the dialog. Either mode hands the chosen name
            // to SetPathFromBrowser.
            if (DoBrowseForSaving)
            {
                browseFile.Save(Path, selectedFileName => SetPathFromBrowser(selectedFileName));
            }
            else
            {
                browseFile.Open(selectedFileName => SetPathFromBrowser(selectedFileName));
            }
        }

        private void DoBrowseFolder()
        {
            // Guard so the folder browser is only ever used in folder mode.
            if (IsFileTarget)
            {
                return;
            }

            var startPath = FileUtility.ValidatePathExistence(FolderTarget.Path);
            var folderBrowser = IoC.Get<FolderBrowser>();

            //enable vault selection
            folderBrowser.ShowVault = this.FileSystem is LibrarianFileSystem;

            //supply folder path, enable the default path ability
            folderBrowser.StartingFolder = Repository.Path.HasFilePrefix(startPath) ? startPath.Substring("file://".Length) : startPath;

            folderBrowser.TopMost = true;
            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                SetPathFromBrowser(folderBrowser.SelectedPath);
            }
        }

        private void PrepareFileSystemViewModel()
        {
            //Sets the first selection as the supplied Path and file system
            var fileSystemViewModel = this.IsFileTarget
                    ? new FileSystemViewModel(this.FileDataSystem.File)
                    : new FileSystemViewModel(this.FolderTarget);
            // Seeds the per-file-system memory with the starting path, so switching away and back
            // restores it.
            _fileSystemToTargetCollection.Add(this.FileSystem, this.Path);

            // When the selector reports a new file system, OnFileSystemChangedAction swaps in the
            // path remembered for that system.
            fileSystemViewModel.OnFileSystemChanged =
                () => this.OnFileSystemChangedAction();
            this.FileSystemViewModel = fileSystemViewModel;
        }

        private void OnFileSystemChangedAction()
        {
            // Writes the model directly, with no undo entry, then refreshes the dependent bindings
            // so that the browse button state follows the new file system.
            if (IsFileTarget)
            {
                FileDataSystem.File.Path = GetFileSystemsTargetFolder(FileSystem);
            }
            else
            {
                FolderTarget.Path = GetFileSystemsTargetFolder(FileSystem); 
            }

            NotifyOfPropertyChange(() => this.FileSystem);
            NotifyOfPropertyChange(() => this.Path);
            NotifyOfPropertyChange(() => this.CanBrowse);
        }

        private string GetFileSystemsTargetFolder(FileSystem fileSystem)
        {
            //get last folder for this file system
            var folder = this._fileSystemToTargetCollection.GetTargetPathForFileSystem(fileSystem);

            //accept the folder if it starts with something that we can't resolve
            //accept the folder if it resolves and is compatible with the file system (i.e. Uri = local file:// or "C:\")
            //if the folder is empty or an incompatible path was entered, revert to the file system's root path
            if (string.IsNullOrWhiteSpace(folder)
                ||
                !DynamicConcurrentDictionary.StartWithUnresolvedVariable(folder)
                && !fileSystem.IsCompatiblePath(folder))
            {
                //set to root path
                folder = fileSystem.RootPath;
                // The root is stored as the remembered path, so the next switch back finds a
                // usable value.
                _fileSystemToTargetCollection.Add(fileSystem, fileSystem.RootPath);
            }

            return folder;
        }

        private void SetPathFromBrowser(string pathFromBrowser)
        {
            // Storage site and path are captured as one pair, so a single undo restores both the
            // selected site and the path.
            var fileSystemViewModel = (this.FileSystemViewModel as FileSystemViewModel);

            //cache the path and file system for preivous undo
            var previousValue = new { FileSystemItem = fileSystemViewModel.SelectedStorageSite, FullPath = Path };

            var fileSystemValue = new
                {
                    FileSystemItem = fileSystemViewModel.GetCompatibleFileSystemItem(pathFromBrowser),
                    FullPath = pathFromBrowser
                };

            //do command and set calbackms
            UndoRedoOperation.SubmitAndExecute(
                previousValue,
                fileSystemValue,
                settingValue =>
                {
                    // The site is set before Path, so that SetPath records the new path under the
                    // file system just selected.
                    fileSystemViewModel.SelectedStorageSite = settingValue.FileSystemItem;
                    this.Path = settingValue.FullPath;
                });
        }

        private UndoRedoOperation UndoRedoOperation
        {
            // Resolved from the container on every access rather than kept in a field.
            get { return IoC.Get<UndoRedoOperation>(); }
        }

        private void SetPath(string settingValue)
        {
            // Each set, including each undo and redo, updates the remembered path for the current
            // file system.
            this._fileSystemToTargetCollection.Add(this.FileSystem, settingValue);

            if (IsFileTarget)
            {
                FileDataSystem.File.Path = settingValue;
            }
            else
            {
                FolderTarget.Path = settingValue;
            }

            NotifyOfPropertyChange(() => this.Path);
        }

        private void SetFileEncoding(KeyValuePair<ActionTextEncoding, string> settingValue)
        {
            // The encoding goes straight onto the model. This needs FileDataSystem to be set,
            // which is true only in file mode.
            FileDataSystem.Encoding = settingValue.Key;
            NotifyOfPropertyChange(() => this.SelectedFileEncoding);
        }
    }
}
