using System;
using System.Collections.Generic;
using PrintStation.DocumentLibrary.Events;
using Seagull.Repository;

namespace PrintStation.DocumentLibrary
{
    /// <summary>
    /// The folders and files of one folder of a site, read when it is created. A site keeps it
    /// current from its watcher through the Add and Remove methods, which raise FilesChanged and
    /// FoldersChanged. The lists are changed under a lock on this object.
    /// </summary>
    public class SiteData
    {
        /// <summary>
        /// Reads the folder at the path; throws when it cannot be read.
        /// </summary>
        public SiteData(ISite owner, string path)
        {
            Owner = owner;
            RootFolder = RepositoryFolder.FromPath(path);
            Folders = new List<RepositoryFolder>(RootFolder.GetFolders());
            Files = new List<RepositoryFile>(RootFolder.GetFiles());
        }

        /// <summary>
        /// For a view of another SiteData.
        /// </summary>
        protected SiteData(SiteData other, List<RepositoryFolder> folders, List<RepositoryFile> files)
        {
            Owner = other.Owner;
            RootFolder = other.RootFolder;
            Folders = folders;
            Files = files;
        }

        public ISite Owner { get; private set; }

        /// <summary>
        /// The folder this data lists.
        /// </summary>
        public RepositoryFolder RootFolder { get; private set; }

        public List<RepositoryFolder> Folders { get; private set; }

        public List<RepositoryFile> Files { get; private set; }

        public virtual event EventHandler<FilesChangedEventArgs> FilesChanged;

        public virtual event EventHandler<FoldersChangedEventArgs> FoldersChanged;

        public void AddFile(RepositoryFile file)
        {
            lock (this)
            {
                Files.Add(file);
            }
            OnFilesChanged(new FilesChangedEventArgs(LibraryChangeAction.Add, file));
        }

        /// <summary>
        /// Removes the file with the same name (ignoring case); false when there is none.
        /// </summary>
        public bool RemoveFile(RepositoryFile file)
        {
            return RemoveFileByName(file.Name);
        }

        /// <summary>
        /// Removes the file of that name (ignoring case); false when there is none.
        /// </summary>
        public bool RemoveFileByName(string name)
        {
            RepositoryFile removed;
            lock (this)
            {
                removed = Files.Find(f => string.Equals(f.Name, name, StringComparison.CurrentCultureIgnoreCase));
                if (removed == null)
                {
                    return false;
                }
                Files.Remove(removed);
            }
            OnFilesChanged(new FilesChangedEventArgs(LibraryChangeAction.Delete, removed));
            return true;
        }

        public void AddFolder(RepositoryFolder folder)
        {
            lock (this)
            {
                Folders.Add(folder);
            }
            OnFoldersChanged(new FoldersChangedEventArgs(LibraryChangeAction.Add, new LocationData(Owner, folder.FullName, folder)));
        }

        public bool RemoveFolder(RepositoryFolder folder)
        {
            return RemoveFolderByName(folder.Name);
        }

        /// <summary>
        /// Removes the folder of that name (ignoring case); false when there is none.
        /// </summary>
        public bool RemoveFolderByName(string name)
        {
            RepositoryFolder removed;
            lock (this)
            {
                removed = Folders.Find(f => string.Equals(f.Name, name, StringComparison.CurrentCultureIgnoreCase));
                if (removed == null)
                {
                    return false;
                }
                Folders.Remove(removed);
            }
            OnFoldersChanged(new FoldersChangedEventArgs(LibraryChangeAction.Delete, new LocationData(Owner, removed.FullName, removed)));
            return true;
        }

        protected virtual void OnFilesChanged(FilesChangedEventArgs e)
        {
            EventHandler<FilesChangedEventArgs> handler = FilesChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnFoldersChanged(FoldersChangedEventArgs e)
        {
            EventHandler<FoldersChangedEventArgs> handler = FoldersChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
