using System;
using Seagull.Librarian.Core;

namespace Seagull.Repository.Repositories.Librarian
{
    /// <summary>
    /// <see cref="Librarian_FileInfo"/>  is a <see cref="RepositoryFileInfo"/> with extended member properties
    /// specific to all the access metadata provided in a Vault
    /// </summary>
    /// <remarks>
    /// It follows the <see cref="System.IO.FileInfo"/> API for interacting with File objects.
    /// </remarks>
    internal class Librarian_FileInfo : RepositoryFileInfo, Interfaces.ILibrarian_FileInfo
    {
        #region Constructors

        /// <summary>
        /// Leaves _vaultItem null, so every vault-backed property throws until UpdateVaultItem
        /// runs, and Supported stays false.
        /// </summary>
        public Librarian_FileInfo()
        {
        }

        /// <summary>
        /// Constructs a <see cref="Librarian_FileInfo"/> specific metadata of interacting with Librarian vault item.
        /// </summary>
        public Librarian_FileInfo(VaultItem item)
        {
            // Name and FullName are copied from the item once. All other properties read the item
            // live on each call.
            UpdateVaultItem(item);
            _supported = true;
            Librarian = this;
        }

        #endregion

        #region <see cref="Librarian_FileInfo" /> Properties

        /// <summary>
        /// Gets the creation time of this <see cref="Librarian_FileInfo"/>.
        /// </summary>
        public override DateTime CreationTime
        {
            // Times, size and the extended fields below always come from the current vault item
            // and are read-only here.
            get { return _vaultItem.CreatedTime; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets the last write time of this <see cref="Librarian_FileInfo"/>.
        /// </summary>
        public override DateTime LastWriteTime
        {
            get { return _vaultItem.LastWriteTime; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets the size of the current <see cref="Librarian_FileInfo"/>.
        /// </summary>
        public override long Length
        {
            get { return _vaultItem.Size; }
        }

        /// <summary>
        /// Gets a value indiciating if Librarian_FileInfo supports Librarian specific exteneded members
        /// </summary>
        public bool Supported
        {
            get { return _supported; }
        }

        /// <summary>
        /// Gets the revision of an asset within a <see cref="Librarian_FileInfo"/>.
        /// </summary>
        public int Revision
        {
            // Revision is this item's revision. HeadRevision is the newest revision of the asset,
            // so the two differ when this is an older revision.
            get { return _vaultItem.Revision; }
        }

        /// <summary>
        /// Gets the head revision of the current asset.
        /// </summary>
        public int HeadRevision
        {
            get { return _vaultItem.HeadRevision; }
        }

        /// <summary>
        /// Gets a value indicating if the current asset is locked.
        /// </summary>
        public bool Locked
        {
            get { return _vaultItem.Locked; }
        }

        /// <summary>
        /// Gets the comments assigned to the file.
        /// </summary>
        public string Comment
        {
            get { return _vaultItem.Comment; }
        }

        /// <summary>
        /// Gets the domian user name of the user who uploaded assset.
        /// </summary>
        public string DomainUserName
        {
            get { return _vaultItem.DomainUserName; }
        }

        /// <summary>
        /// Gets the user name of the user who uploaded this asset.
        /// </summary>
        public string UserName
        {
            get { return _vaultItem.UserName; }
        }

        /// <summary>
        /// Gets the user display name of the user who uploaded this asset.
        /// </summary>
        public string UserDiplayName
        {
            get { return _vaultItem.UserDisplayName; }
        }

        /// <summary>
        /// Gets the userprincipal name of the user who uploaded this asset.
        /// </summary>
        public string UserPrincpalName
        {
            get { return _vaultItem.UserPrincipalName; }
        }

        /// <summary>
        /// Gets the name of the computer that uploaded this asset.
        /// </summary>
        public string Computer
        {
            get { return _vaultItem.Computer; }
        }

        /// <summary>
        /// Gets a value indicating if this asset is actually deleted (that is moved into recycle bin)
        /// </summary>
        public bool IsDeleted
        {
            get { return _vaultItem.IsDeleted; }
        }

        /// <summary>
        /// Gets the the state of this asset.
        /// </summary>
        public string State
        {
            get { return _vaultItem.State; }
        }

        /// <summary>
        /// Gets the user who locked this asset.
        /// </summary>
        public string LockUser
        {
            get { return _vaultItem.LockUser; }
        }

        /// <summary>
        /// Gets the transaction ID of the last transaction to act upon this asset.
        /// </summary>
        public int Transaction
        {
            // Transaction and TransactionID are separate fields of the vault item, each returned
            // as stored.
            get { return _vaultItem.Transaction; }
        }

        /// <summary>
        /// Gets the transaction ID of the last transaction to act upon this asset.
        /// </summary>
        public int TransactionID
        {
            get { return _vaultItem.TransactionID; }
        }

        /// <summary>
        /// Gets the tranaction path of wher this asset lies.
        /// </summary>
        public string TransactionPath
        {
            get { return _vaultItem.TransactionPath; }
        }

        /// <summary>
        /// Gets the last action that was performed on this asset.
        /// </summary>
        public string Action
        {
            get { return _vaultItem.Action; }
        }

        /// <summary>
        /// Gets whether or not this asset has been published to the site associated with this <see cref="Client"/>.
        /// A <see langword="true"/> value is only a valid response if the site lists all the assets that have been published.
        /// </summary>
        public bool IsPublished
        {
            get { return _vaultItem.IsPublished; }
        }

        /// <summary>
        /// Gets the item id of this asset in the vault.
        /// </summary>
        public int ItemID
        {
            get { return _vaultItem.ItemID; }
        }

        /// <summary>
        /// Gets whether or not this asset is currently in draft mode.
        /// </summary>
        public bool IsInDraft
        {
            get { return _vaultItem.IsInDraft; }
        }

        /// <summary>
        /// Gets the connection string that determins the connectivity to this assset in particular cases 
        /// where the asset has move from one path to another or connectivity is lost. 
        /// </summary>
        public string ConnectionString
        {
            get { return _vaultItem.ConnectionString; }
        }

        #endregion

        #region Private/Support Functions

        /// <summary>
        /// Swapping the item is the only way to change Name and FullName. It does not touch
        /// Supported, so calling it after the parameterless constructor still leaves Supported
        /// false.
        /// </summary>
        internal void UpdateVaultItem(VaultItem item)
        {
            _vaultItem = item;

            Name = _vaultItem.Name;
            FullName = _vaultItem.Path;
        }

        #endregion

        #region Private members

        private VaultItem _vaultItem;
        private bool _supported;

        #endregion
    }
}
