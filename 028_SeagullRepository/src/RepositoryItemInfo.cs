using System;
using System.IO;
using Seagull.Repository.Interfaces;
using Seagull.Repository.Repositories.FileSystem;

namespace Seagull.Repository
{
    /// <summary>
    /// Common base for file and folder info from every storage type. The time properties throw
    /// NotSupportedException unless a storage type overrides them. Name and FullName are set only
    /// by subclasses.
    /// </summary>
    public class RepositoryItemInfo
    {
        /// <summary>
        /// Created once per instance, so Custom is never null.
        /// </summary>
        CustomProperties _customProperties = new CustomProperties();
        
        /// <summary>
        /// Gets the name of the File or Folder.
        /// </summary>
        public virtual string Name { get; protected set;}

        /// <summary>
        /// Gets the FullName of the File or Folder.
        /// </summary>
        public virtual string FullName { get; protected set; }

        /// <summary>
        /// Gets or Sets the LastModified Time for the File or Folder.
        /// e.i. UTC_LastModifiedDateTime
        /// </summary>
        public virtual System.DateTime LastWriteTime
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets or Sets the Creation Time for the File or Folder.
        /// e.i. UTC_CreationDateTime
        /// </summary>
        public virtual System.DateTime CreationTime
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets or Sets the Last Access Time for the File or Folder.
        /// e.i. UTC_LastModifiedDateTime
        /// </summary>
        public virtual System.DateTime LastAccessTime
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets a collection of custom properties.
        /// CustomProperties properties are not supported across file systems.
        /// </summary>
        public CustomProperties Custom
        {
            get { return _customProperties; }
        }
    }
}
