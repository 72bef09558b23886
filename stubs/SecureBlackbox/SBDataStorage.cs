// Stand-in for SecureBlackbox: the objects of cloud data storages (Dropbox folders and files) and the lists a storage listing fills.
using System;
using System.Collections.Generic;

namespace SBDataStorage
{
    /// <summary>
    /// An object of a cloud storage: a file or a folder.
    /// </summary>
    public abstract class TElDataStorageObject
    {
        protected TElDataStorageObject(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The objects a storage listing returned, in the order listed.
    /// </summary>
    public class TElDataStorageObjectList
    {
        private readonly List<TElDataStorageObject> _objects = new List<TElDataStorageObject>();

        public int Count
        {
            get { return _objects.Count; }
        }

        public IList<TElDataStorageObject> Objects
        {
            get { return _objects; }
        }

        public void Add(TElDataStorageObject storageObject)
        {
            _objects.Add(storageObject);
        }
    }
}

namespace SBDropboxDataStorage
{
    using SBDataStorage;

    /// <summary>
    /// An object of a Dropbox listing. PathDisplay is its path with the case the user gave it,
    /// e.g. "/Labels/Shipping.btw". A listing may also report objects deleted since an earlier
    /// listing; for them Exists() is false.
    /// </summary>
    public abstract class TElDropboxDataStorageObject : TElDataStorageObject
    {
        private readonly bool _deleted;

        protected TElDropboxDataStorageObject(string name, string pathDisplay, bool deleted)
            : base(name)
        {
            PathDisplay = pathDisplay;
            _deleted = deleted;
        }

        public string PathDisplay { get; private set; }

        public bool Exists()
        {
            return !_deleted;
        }
    }

    public class TElDropboxDataStorageFolder : TElDropboxDataStorageObject
    {
        public TElDropboxDataStorageFolder(string name, string pathDisplay, bool deleted)
            : base(name, pathDisplay, deleted)
        {
        }
    }

    /// <summary>
    /// A Dropbox file. ServerModified is DateTime.MinValue when the listing did not tell it.
    /// </summary>
    public class TElDropboxDataStorageFile : TElDropboxDataStorageObject
    {
        public TElDropboxDataStorageFile(string name, string pathDisplay, bool deleted, long size, DateTime serverModified)
            : base(name, pathDisplay, deleted)
        {
            Size = size;
            ServerModified = serverModified;
        }

        public long Size { get; private set; }

        public DateTime ServerModified { get; private set; }
    }
}
