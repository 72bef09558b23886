/*
 * Presents a Dropbox storage folder as repository folder info, deriving its full name from a
 * prefix, the account name and the folder object's display path. An instance built with the
 * parameterless constructor has no object and reports Supported as false. The Dropbox accessor
 * inherited from RepositoryFolderInfo returns such an instance when no Dropbox info has been
 * assigned.
 */
using System;
using System.IO;
using SBDropboxDataStorage;
using Seagull.Repository.Interfaces;

namespace Seagull.Repository.Repositories.Dropbox
{
    internal class Dropbox_FolderInfo : RepositoryFolderInfo, IDropbox_FolderInfo
    {
        private string _prefix = string.Empty;
        private TElDropboxDataStorageFolder _obj;

        public Dropbox_FolderInfo(TElDropboxDataStorageFolder obj, string accountName, string prefix)
        {
            _obj = obj;
            _prefix = prefix;
            Supported = true;
            AccountName = accountName;

            //update the Dropbox property
            this.Dropbox = this;
        }

        public Dropbox_FolderInfo()
        {
           
        }
        
        public TElDropboxDataStorageObject RawObject
        {
            get
            {
                return _obj;
            }
        }

        public override string FullName
        {
            get
            {
                // The three parts are joined with no separator added, so prefix "x:", account
                // "acct" and display path "/a/b" give "x:acct/a/b".
                return string.Format("{0}{1}{2}", _prefix, AccountName, _obj.PathDisplay);
            }
            protected set
            {
                throw new NotSupportedException();
            }
        }

        public override string Name
        {
            get
            {
                return Path.GetDirectoryName(this.FullName);
            }
            // Both names are always computed from the storage object, so the setters reject any
            // assignment.
            protected set
            {
                throw new NotSupportedException();
            }
        }

        public bool Supported { get; private set; }

        public string AccountName { get; private set; }
    }
}
