/*
 * Lets the user choose where a file or folder lives, meaning which file system and which path
 * within it, plus the text encoding for file targets. The constructor used fixes the mode: a null
 * FolderTarget means file mode, where FileSystem and Path read through FileDataSystem.File;
 * otherwise both read through FolderTarget. PrepareFileSystemViewModel builds the child
 * FileSystemViewModel and hooks its file-system-changed callback, which restores the path last
 * remembered for the newly chosen file system. Path and encoding edits, and paths picked in the
 * browse dialogs, are applied through the shared UndoRedoOperation.
 */
using Caliburn.Micro;
using Seagull.Framework.Collections;
using Seagull.Framework.Undo;
using Seagull.IntegrationUI.Builder.Main.Models.FileSystem;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using BarTender.Services.Integrations;
using Seagull.Librarian;
using Seagull.Repository.FileTargets;
using FileTarget = global::BarTender.Services.Integrations.FileTarget;
using Seagull.Wpf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
   public class FileStorageSiteSelectionViewModel : PropertyChangedBase
   {
      /// <summary>
      /// Remembers the last path used for each file system, so switching back to a file system
      /// restores that path instead of its root.
      /// </summary>
      readonly FileSystemAssociationCollection<String> _fileSystemToTargetCollection = new FileSystemAssociationCollection<String>();
      FileDataSystem _fileDataSystem;
      /// <summary>
      /// Cached encoding list; null means FileEncodingList rebuilds it on its next read.
      /// </summary>
      Dictionary<ActionTextEncoding, String> _fileEncodingList;
      bool _showTextEncoding;
      bool _includingBinaryEncoding = true;

      /// <summary>
      /// File mode with the encoding picker shown. FolderTarget is set to null before
      /// PrepareFileSystemViewModel runs because IsFileTarget decides which target that method
      /// reads.
      /// </summary>
      public FileStorageSiteSelectionViewModel(FileDataSystem fileDataSystem, Boolean includingBinaryEncoding)
      {
         DoBrowseForSaving = false;
         FolderTarget = null;
         FileDataSystem = fileDataSystem;
         IncludingBinaryEncoding = includingBinaryEncoding;
         ShowTextEncoding = true;
         PrepareFileSystemViewModel();
      }
      /// <summary>
      /// Folder mode: FileDataSystem is never assigned here, so _fileDataSystem stays null and the
      /// encoding picker is hidden.
      /// </summary>
      public FileStorageSiteSelectionViewModel(FolderTarget folderTarget)
      {
         DoBrowseForSaving = false;
         FolderTarget = folderTarget;
         ShowTextEncoding = false;
         PrepareFileSystemViewModel();
      }
      /// <summary>
      /// File mode for a bare FileTarget, wrapped in a new FileDataSystem so the file-mode code
      /// paths have one to read through.
      /// </summary>
      public FileStorageSiteSelectionViewModel(FileTarget fileTarget)
      {
         DoBrowseForSaving = false;
         FolderTarget = null;
         FileDataSystem = new FileDataSystem {File = fileTarget };
         ShowTextEncoding = false;
         PrepareFileSystemViewModel();
      }

      public Boolean IncludingBinaryEncoding
      {
         get
         {
            return _includingBinaryEncoding;
         }
         set
         {
            _includingBinaryEncoding = value;
            // Clearing the cache makes the list rebuild with or without binary encoding on its
            // next read.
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
            if(value == null)
            {
               throw new ArgumentNullException();
            }
            _fileDataSystem = value;
            NotifyOfPropertyChange(() => FileSystemViewModel);
            NotifyOfPropertyChange(() => Path);
            NotifyOfPropertyChange(() => SelectedFileEncoding);
            NotifyOfPropertyChange(() => FileDataSystem);
         }
      }
      /// <summary>
      /// The mode rests only on whether FolderTarget is null; since FolderTarget has a public
      /// setter, assigning it later switches every property that branches on this.
      /// </summary>
      public Boolean IsFileTarget
      {
         get { return FolderTarget == null; }
      }
      public Boolean IsFolderTarget
      {
         get { return !IsFileTarget; }
      }

      /// <summary>
      /// Browsing is offered only for local and Librarian file systems, the two kinds the browse
      /// dialogs here are set up for.
      /// </summary>
      public Boolean CanBrowse
      {
         get { return FileSystem is LocalFileSystem || FileSystem is LibrarianFileSystem; }
      }

      public PropertyChangedBase FileSystemViewModel { get; set; }
      public FileSystem FileSystem
      {
         get
         {
            if(IsFileTarget)
            {
               return _fileDataSystem.File.FileSystem;
            }
            return FolderTarget.FileSystem;
         }
      }
      public String Path
      {
         get
         {
            if(IsFileTarget)
            {
               return FileDataSystem.File.Path;
            }
            return FolderTarget.Path;
         }
         set
         {
            // The old and new paths go to the undo stack, and SetPath performs the actual change,
            // so every edit can be undone.
            UndoRedoOperation.SubmitAndExecute(Path, value, SetPath);
         }
      }
      public Dictionary<ActionTextEncoding, String> FileEncodingList => _fileEncodingList ?? (_fileEncodingList = ActionTextEncodingHelper.GetEncodingList(IncludingBinaryEncoding));
      public KeyValuePair<ActionTextEncoding, String> SelectedFileEncoding
      {
         get
         {
            // Single throws when no entry matches, which is always the case while FileDataSystem
            // is null as in folder mode, or when its encoding is missing from the list; the catch
            // then reports UTF-8 instead of failing the binding.
            try
            {
               return FileEncodingList.Single(p => FileDataSystem != null && p.Key == FileDataSystem.Encoding);
            }
            catch
            {
               return FileEncodingList.Single(p => p.Key == ActionTextEncoding.UnicodeUTF8);
            }
         }
         set
         {
            // Like Path, the change goes through the undo stack, and SetSelectedFileEncoding
            // applies it.
            UndoRedoOperation.SubmitAndExecute(SelectedFileEncoding, value, SetSelectedFileEncoding);
         }
      }

      public Boolean ShowTextEncoding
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
         if(IsFileTarget)
         {
            DoBrowseFile();
         }
         else
         {
            DoBrowseFolder();
         }
      }
      public bool DoBrowseForSaving { get; set; }

      string _folderLabel = Resources.FileSystem_Folder;
      public string FolderLabel
      {
         get { return _folderLabel; }
         set
         {
            _folderLabel = value;
            NotifyOfPropertyChange(() => FolderLabel);
         }
      }

      string _fileNameLabel = Resources.FileSystem_FileName;
      public string FileNameLabel
      {
         get { return _fileNameLabel; }
         set
         {
            _fileNameLabel = value;
            NotifyOfPropertyChange(() => FileNameLabel);
         }
      }

      void DoBrowseFile()
      {
         // for BrowseForFile we have to ensure the initial folder is valid, otherwise file dialog will not shown
         // if Item is a network path, need to check if its host is Online or not
         var fileDialog = IoC.Get<IntegrationFileDialog>();
         fileDialog.Filter = Resources.IntegrationFileDialog_AllFilesDescription;
         fileDialog.ShowVault = FileSystem is LibrarianFileSystem;
         var initialFolder = String.Empty;
         // new Uri throws for relative or empty paths; the exception is swallowed so the fallbacks
         // below still apply.
         try
         {
            var path = new Uri(Path);
            if(path.IsUnc && (path.AbsolutePath == @"/" || Directory.Exists(this.Path)))
            {
               initialFolder = this.Path;
            }
         }
         catch
         {
         }
         if(String.IsNullOrWhiteSpace(initialFolder))
         {
            if(!String.IsNullOrWhiteSpace(Path))
            {
               try
               {
                  // If the directory cannot be extracted, initialFolder stays empty and the dialog
                  // opens at its default location.
                  initialFolder = Seagull.Repository.Path.GetDirectory(Path);
               }
               catch
               {
               }
            }
            else if(fileDialog.ShowVault)
            {
               initialFolder = "lib://";
            }
         }
         fileDialog.InitialDirectory = initialFolder;
         if(DoBrowseForSaving)
         {
            // The current path is passed as the suggested file name; the callback's second
            // argument is ignored.
            fileDialog.Save(Path, (selectedFileName, checkInLibrarinFile) => SetPathFromBrowser(selectedFileName));
         }
         else
         {
            fileDialog.Open(selectedFileName => SetPathFromBrowser(selectedFileName));
         }
      }
      void DoBrowseFolder()
      {
         if(IsFileTarget)
         {
            return;
         }
         var path = this.FolderTarget.Path.ValidatePathExistence();
         var folderBrowser = IoC.Get<FolderBrowser>();
         folderBrowser.ShowVault = this.FileSystem is LibrarianFileSystem;
         // remove file prefix if exist, because we start folder browser from local file system
         folderBrowser.StartingFolder = Seagull.Repository.Path.HasFilePrefix(path) ? path.Substring("file://".Length) : path;
		   folderBrowser.TopMost = true;
         // Only an OK result applies the selection; a cancelled dialog leaves the path unchanged.
         if(folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
         {
            SetPathFromBrowser(folderBrowser.SelectedPath);
         }
      }

      /// <summary>
      /// Seeds the remembered-path collection with the starting file system and path, so switching
      /// away and back later returns to it.
      /// </summary>
      void PrepareFileSystemViewModel()
      {
         var viewModel = IsFileTarget ? new FileSystemViewModel(FileDataSystem.File) : new FileSystemViewModel(FolderTarget);
         _fileSystemToTargetCollection.Add(FileSystem, Path);
         viewModel.OnFileSystemChanged = OnFileSystemChangedAction;
         FileSystemViewModel = viewModel;
      }
      /// <summary>
      /// Called by the child view model after the user picks a different file system; FileSystem is
      /// read after that change and the path is replaced with the one remembered for it.
      /// </summary>
      void OnFileSystemChangedAction()
      {
         if(IsFileTarget)
         {
            FileDataSystem.File.Path = GetFileSystemsTargetFolder(FileSystem);
         }
         else
         {
            FolderTarget.Path = GetFileSystemsTargetFolder(FileSystem);
         }
         NotifyOfPropertyChange(() => FileSystem);
         NotifyOfPropertyChange(() => Path);
         NotifyOfPropertyChange(() => CanBrowse);
      }
      /// <summary>
      /// Falls back to the root when nothing is remembered, or when the remembered path is neither
      /// compatible with this file system nor starts with an unresolved variable. The root is also
      /// stored, so the next switch to this file system returns it directly.
      /// </summary>
      String GetFileSystemsTargetFolder(FileSystem fileSystem)
      {
         var targetPath = _fileSystemToTargetCollection.GetTargetPathForFileSystem(fileSystem);
         if(String.IsNullOrWhiteSpace(targetPath) || (!DynamicConcurrentDictionary.StartWithUnresolvedVariable(targetPath) && !fileSystem.IsCompatiblePath(targetPath)))
         {
            targetPath = fileSystem.RootPath;
            _fileSystemToTargetCollection.Add(fileSystem, fileSystem.RootPath);
         }
         return targetPath;
      }

      /// <summary>
      /// The first anonymous value holds the current storage site and path, and the second holds
      /// the site matching the browsed path together with that path, in the same old-then-new order
      /// the Path setter uses. The lambda applies one pair, setting the site before the path.
      /// </summary>
      void SetPathFromBrowser(String pathFromBrowser)
      {
         var fileSystemViewModel = FileSystemViewModel as FileSystemViewModel;
         var redoValue = new {FileSystemItem = fileSystemViewModel.SelectedStorageSite, FullPath = Path};
         var undoValue = new {FileSystemItem = fileSystemViewModel.GetCompatibleFileSystemItem(pathFromBrowser), FullPath = pathFromBrowser};
         UndoRedoOperation.SubmitAndExecute(redoValue, undoValue, settingValue =>
         {
            fileSystemViewModel.SelectedStorageSite = settingValue.FileSystemItem;
            Path = settingValue.FullPath;
         });
      }

      /// <summary>
      /// Resolved from the IoC container on each access rather than held in a field.
      /// </summary>
      UndoRedoOperation UndoRedoOperation => IoC.Get<UndoRedoOperation>();
      /// <summary>
      /// Records the new path for the current file system before applying it, so a later switch
      /// away and back can restore it.
      /// </summary>
      void SetPath(String settingValue)
      {
         _fileSystemToTargetCollection.Add(FileSystem, settingValue);
         if(IsFileTarget)
         {
            FileDataSystem.File.Path = settingValue;
         }
         else
         {
            FolderTarget.Path = settingValue;
         }
         NotifyOfPropertyChange(() => Path);
      }
      void SetSelectedFileEncoding(KeyValuePair<ActionTextEncoding, String> settingValue)
      {
         FileDataSystem.Encoding = settingValue.Key;
         NotifyOfPropertyChange(() => SelectedFileEncoding);
      }
   }
}
