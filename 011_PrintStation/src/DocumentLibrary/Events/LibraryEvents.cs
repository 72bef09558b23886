using System;
using System.Windows.Threading;
using Seagull.Repository;

namespace PrintStation.DocumentLibrary.Events
{
    public enum LibraryChangeAction
    {
        Add,
        Delete,
        Rename
    }

    /// <summary>
    /// Receives a site's reply to an asynchronous request for the data of a path.
    /// </summary>
    public delegate void GetDataCallBack(string path, GetDataCallbackArgs e);

    /// <summary>
    /// Handles a site's folder changes.
    /// </summary>
    public delegate void FolderChange(object sender, FoldersChangedEventArgs e);

    /// <summary>
    /// A folder was added, deleted or renamed. FolderName is the folder's path (its new path for a
    /// rename) and OldFolderName the path before a rename; FolderData is null when only the path is
    /// known.
    /// </summary>
    public class FoldersChangedEventArgs : EventArgs
    {
        public FoldersChangedEventArgs(LibraryChangeAction actionType, string folderName)
        {
            ActionType = actionType;
            FolderName = folderName;
        }

        public FoldersChangedEventArgs(LibraryChangeAction actionType, LocationData folderData)
            : this(actionType, folderData.Path)
        {
            FolderData = folderData;
        }

        public FoldersChangedEventArgs(LibraryChangeAction actionType, LocationData folderData, string oldFolderName)
            : this(actionType, folderData)
        {
            OldFolderName = oldFolderName;
        }

        public LibraryChangeAction ActionType { get; private set; }

        public LocationData FolderData { get; private set; }

        public string FolderName { get; private set; }

        public string OldFolderName { get; private set; }
    }

    /// <summary>
    /// A file was added or deleted.
    /// </summary>
    public class FilesChangedEventArgs : EventArgs
    {
        public FilesChangedEventArgs(LibraryChangeAction actionType, RepositoryFile file)
        {
            ActionType = actionType;
            File = file;
            FileName = file.Name;
        }

        public LibraryChangeAction ActionType { get; private set; }

        public RepositoryFile File { get; private set; }

        public string FileName { get; private set; }
    }

    /// <summary>
    /// An asynchronous request for the data of a path: the dispatcher to reply on, the path,
    /// whether to filter, and the callback.
    /// </summary>
    public class DataAsyncArgs
    {
        public DataAsyncArgs(Dispatcher callingDispatcher, string path, bool useFilter, GetDataCallBack callback)
        {
            CallingDispatcher = callingDispatcher;
            Path = path;
            UseFilter = useFilter;
            Callback = callback;
        }

        public Dispatcher CallingDispatcher { get; private set; }

        public string Path { get; private set; }

        public bool UseFilter { get; private set; }

        public GetDataCallBack Callback { get; private set; }
    }
}
