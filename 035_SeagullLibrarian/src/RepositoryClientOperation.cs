using System;
using System.IO;
using System.Windows.Forms;
using Seagull.Framework.Utility;
using Seagull.Librarian.Core;
using Seagull.Security;

namespace Seagull.Librarian
{
    /// <summary>
    /// One vault operation of RepositoryClientSupport on one path, run inside a security scope.
    /// Paths outside the vault need no vault work and succeed at once. Failures are shown to the
    /// user and give false.
    /// </summary>
    internal abstract class RepositoryClientOperation
    {
        protected readonly RepositoryClientSupport _support;
        protected readonly string _path;
        protected readonly IntPtr _parentWindow;

        protected RepositoryClientOperation(RepositoryClientSupport support, string path, IntPtr parentWindow)
        {
            _support = support;
            _path = path;
            _parentWindow = parentWindow;
        }

        /// <summary>
        /// Whether the current user has the item checked out after the operation.
        /// </summary>
        public bool IsItemLocked { get; protected set; }

        /// <summary>
        /// Whether a security prompt was shown.
        /// </summary>
        public bool UiDisplayed { get; protected set; }

        public bool Execute()
        {
            if (RepositoryClientSupport.GetPathType(_path) != RepositoryClientSupport.PathType.Vault)
            {
                return true;
            }

            try
            {
                using (new ScopedSecurityContext())
                {
                    return DoExecute();
                }
            }
            catch (Exception exception)
            {
                Support.HandleException(exception);
                return false;
            }
        }

        protected abstract bool DoExecute();

        /// <summary>
        /// Asks for the comment, workflow state and check-out choice of a check-in; null when the
        /// user cancels.
        /// </summary>
        protected SubmitForm AskForCheckIn(string path)
        {
            SubmitForm form = new SubmitForm(path, SubmitForm.SubmitMode.CheckIn);
            form.RepositoryClientSupport = _support;
            DialogResult result = _parentWindow == IntPtr.Zero ? form.ShowDialog() : form.ShowDialog(new WindowWrapper(_parentWindow));
            return result == DialogResult.OK ? form : null;
        }

        /// <summary>
        /// Checks the file's content in as the form says; the item's draft ends.
        /// </summary>
        protected void CheckIn(string path, string fileSystemPath, SubmitForm form)
        {
            Vault.CheckIn(path, File.ReadAllBytes(fileSystemPath), form.Comments, form.SelectedFileState, form.LeaveCheckedOut);
            _support.DeleteDraft(path);
            IsItemLocked = form.LeaveCheckedOut;
        }
    }

    /// <summary>
    /// Checks an item out to the current user, who needs the right to edit vault files. The
    /// support's OnCheckingOut is asked first while the vault settings ask for a confirmation.
    /// </summary>
    internal class CheckOutOperation : RepositoryClientOperation
    {
        public CheckOutOperation(RepositoryClientSupport support, string path, IntPtr parentWindow)
            : base(support, path, parentWindow)
        {
        }

        protected override bool DoExecute()
        {
            // The caller found that the current user does not hold the lock, so any lock
            // user is another one.
            if (_support.GetLockUser(_path) != null)
            {
                _support.OnFileLockedByOtherUser(_path);
                return false;
            }

            bool uiDisplayed;
            bool allowed = _support.HasPermission(SecurityPermission.EditVaultFile, _parentWindow, true, out uiDisplayed);
            UiDisplayed = uiDisplayed;
            if (!allowed || (VaultSettings.Load().ConfirmOnCheckOut && !_support.OnCheckingOut(_path)))
            {
                return false;
            }

            Vault.CheckOut(_path);
            IsItemLocked = true;
            return true;
        }
    }

    /// <summary>
    /// Checks in the local copy of an item the current user has checked out, after asking for
    /// the comment; an item not checked out needs nothing.
    /// </summary>
    internal class CheckInOperation : RepositoryClientOperation
    {
        public CheckInOperation(RepositoryClientSupport support, string path, IntPtr parentWindow)
            : base(support, path, parentWindow)
        {
        }

        protected override bool DoExecute()
        {
            if (!_support.IsCheckedOut(_path))
            {
                return true;
            }

            IsItemLocked = true;
            string fileSystemPath = _support.GetFileSystemPath(_path);
            SubmitForm form = AskForCheckIn(_path);
            if (form == null)
            {
                return false;
            }

            CheckIn(_path, fileSystemPath, form);
            return true;
        }
    }

    /// <summary>
    /// Keeps an item checked out to the current user and stores its local copy as the user's
    /// draft.
    /// </summary>
    internal class SaveDraftOperation : RepositoryClientOperation
    {
        public SaveDraftOperation(RepositoryClientSupport support, string path, IntPtr parentWindow)
            : base(support, path, parentWindow)
        {
        }

        protected override bool DoExecute()
        {
            bool uiDisplayed;
            bool checkedOut = _support.CheckOutIfNeeded(_path, _parentWindow, out uiDisplayed);
            UiDisplayed = uiDisplayed;
            IsItemLocked = _support.IsCheckedOut(_path);
            return checkedOut && _support.CopyToDraft(_path);
        }
    }

    /// <summary>
    /// Stores a local file as a new revision of its vault path, or adds it when the vault does
    /// not hold the path yet. A changed vault (database, rename, deletion, newer revision) is
    /// put to the support's hooks first; an item that must be saved under another name is not
    /// submitted.
    /// </summary>
    internal class SubmitOperation : RepositoryClientOperation
    {
        private readonly string _fileSystemPath;

        public SubmitOperation(RepositoryClientSupport support, string path, string fileSystemPath, IntPtr parentWindow)
            : base(support, path, parentWindow)
        {
            _fileSystemPath = fileSystemPath;
        }

        protected override bool DoExecute()
        {
            string path = _path;
            if (!_support.ValidateCurrentProperties(ref path, true) || path.Length == 0)
            {
                return false;
            }

            if (!_support.Exists(path) && _support.Properties.ContainsKey(_path))
            {
                // The item obtained earlier was deleted meanwhile, and the user chose to undelete
                // it.
                Vault.Undelete(path, null);
            }

            if (_support.Exists(path))
            {
                bool uiDisplayed;
                bool checkedOut = _support.CheckOutIfNeeded(path, _parentWindow, out uiDisplayed);
                UiDisplayed = uiDisplayed;
                if (!checkedOut)
                {
                    return false;
                }

                IsItemLocked = true;
                bool getPublished;
                if (_support.HasNewerRevision(_path, out getPublished) && !_support.OnFileModifiedByOtherUser(path))
                {
                    return false;
                }
            }

            SubmitForm form = AskForCheckIn(path);
            if (form == null)
            {
                return false;
            }

            CheckIn(path, _fileSystemPath, form);

            // Later checks compare against the revision just stored.
            if (_support.Properties.ContainsKey(_path))
            {
                _support.Properties[_path] = Vault.Get(path, _support.CachedProperties);
            }
            return true;
        }
    }
}
