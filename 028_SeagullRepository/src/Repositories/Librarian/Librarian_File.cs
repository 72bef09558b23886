using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Seagull.Librarian.Core;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.Librarian
{
    /// <summary>
    /// A file of the vault ("lib://Labels/a.btw"). What it reads follows the Librarian settings:
    /// without AllowUnpublishedFiles the latest published revision, without AllowRevisionRead the
    /// revision part of the path ("?r3") is ignored. The vault can only replace the data of a file
    /// that is there; adding, renaming, copying, moving and deleting are left to the vault client.
    /// </summary>
    internal class Librarian_File : RepositoryFile
    {
        private VaultItem _item;

        public Librarian_File(string path, RepositorySettings settings)
            : base(path, settings)
        {
            FullName = LibrarianSettings.AllowRevisionRead ? path : path.Split('?')[0];
            Name = Path.GetFileName(FullName);
        }

        internal Librarian_File(VaultItem item, RepositorySettings settings)
            : base(item.Path, settings)
        {
            _item = item;
            FullName = item.Path;
            Name = item.Name;
        }

        #region Properties

        public override RepositoryFileInfo FileInfo
        {
            get { return new Librarian_FileInfo(Item); }
            internal set { throw new NotSupportedException(); }
        }

        public override string Comment
        {
            get { return Item.Comment; }
        }

        public override bool Hidden
        {
            get { return false; }
            internal set { throw new NotSupportedException(); }
        }

        public override string TargetName
        {
            get { return FullName; }
        }

        #endregion

        public override void Refresh(CancellationToken? cancelToken)
        {
            _item = Get(null);
        }

        public override byte[] ReadAllBytes(CancellationToken? cancelToken)
        {
            return Get(new[] { VaultItem.Property.FileData }).FileData ?? new byte[0];
        }

        public override string ReadAllText(Encoding encoding, CancellationToken? cancelToken, bool shareRead = true)
        {
            using (var reader = new StreamReader(new MemoryStream(ReadAllBytes(cancelToken)), encoding ?? Encoding.Default))
            {
                return reader.ReadToEnd();
            }
        }

        public override void WriteAllText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            WriteAllBytes(encoding.GetPreamble().Concat(encoding.GetBytes(data)).ToArray(), cancelToken);
        }

        /// <summary>
        /// Replaces the data of the file's revision; a file the vault does not hold throws
        /// RepositoryFileNotFoundException.
        /// </summary>
        public override void WriteAllBytes(byte[] data, CancellationToken? cancelToken)
        {
            Call(() => Vault.Update(FullName, data ?? new byte[0]));
            _item = null;
        }

        public override void AppendText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            AppendBytes(encoding.GetBytes(data), cancelToken);
        }

        public override void AppendBytes(byte[] data, CancellationToken? cancelToken)
        {
            WriteAllBytes(ReadAllBytes(cancelToken).Concat(data).ToArray(), cancelToken);
        }

        public override string Rename(string newFileName, CancellationToken? cancelToken, bool overwrite)
        {
            throw NotSupported("Rename");
        }

        public override RepositoryFile CopyTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            throw NotSupported("CopyTo");
        }

        public override void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            throw NotSupported("MoveTo");
        }

        public override void Delete(CancellationToken? cancelToken)
        {
            throw NotSupported("Delete");
        }

        public override bool Lock()
        {
            throw NotSupported("Lock");
        }

        /// <summary>
        /// Undoes the check-out of the file.
        /// </summary>
        public override void Unlock()
        {
            Call(() => Vault.Unlock(FullName));
        }

        public override bool Exists(CancellationToken? cancelToken)
        {
            return Call(() => Vault.Exists(FullName, Search));
        }

        /// <summary>
        /// Read and Write for a file the vault holds, only Read while another user has it checked
        /// out, None when it is not there.
        /// </summary>
        public override RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken)
        {
            if (!Exists(cancelToken))
            {
                return RepositoryItemPermissions.None;
            }
            VaultItem item = Get(null);
            return item.Locked && !Equals(item[VaultItem.Property.LockedByUser], true)
                ? RepositoryItemPermissions.Read
                : RepositoryItemPermissions.Read | RepositoryItemPermissions.Write;
        }

        /// <summary>
        /// Vault files are not cached here, so there is nothing to release.
        /// </summary>
        public override void CleanUp()
        {
        }

        /// <summary>
        /// Vault files have no preview here.
        /// </summary>
        public override Image GetPreview(Size thumbnailSize, Color backgroundColor)
        {
            return null;
        }

        private LibrarianSettings LibrarianSettings
        {
            get { return Settings == null || Settings.Librarian == null ? new LibrarianSettings() : Settings.Librarian; }
        }

        /// <summary>
        /// Without AllowUnpublishedFiles only published revisions are looked at.
        /// </summary>
        private VaultItem Search
        {
            get { return LibrarianSettings.AllowUnpublishedFiles ? null : new VaultItem { IsPublished = true }; }
        }

        private VaultItem Item
        {
            get { return _item ?? (_item = Get(null)); }
        }

        private VaultItem Get(VaultItem.Property[] properties)
        {
            VaultItem item = Call(() => Vault.Get(FullName, properties, Search));
            if (item == null || item.IsDeleted || item.IsDirectory)
            {
                throw new RepositoryFileNotFoundException(Resources.Msg_FileSystem_FileNotFound, FullName);
            }
            return item;
        }

        internal static void Call(Action action)
        {
            Call<object>(() =>
            {
                action();
                return null;
            });
        }

        /// <summary>
        /// A path the vault does not hold throws RepositoryFileNotFoundException; other vault
        /// failures throw RepositoryException.
        /// </summary>
        internal static T Call<T>(Func<T> func)
        {
            try
            {
                return func();
            }
            catch (VaultException ex) when (ex.ExceptionCode == VaultException.Code.PathNotFound || ex.ExceptionCode == VaultException.Code.RevisionNotFound)
            {
                throw new RepositoryFileNotFoundException(string.Format(Resources.Msg_FileSystem_FileNotFound, ex.Path), ex);
            }
            catch (VaultException ex)
            {
                throw new RepositoryException(ex.Message, ex);
            }
        }

        internal static NotSupportedException NotSupported(string operation)
        {
            return new NotSupportedException(string.Format(Resources.Msg_Repository_NotSupported, operation, "the vault"));
        }
    }
}
