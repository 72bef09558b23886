/*
 * Maps librarian vault paths to local temporary files and back, and wraps check-out, check-in,
 * draft and permission handling around Core.Vault calls. Obtain creates one temp file per vault
 * path string and records it in _fileSystemPaths. It reads item properties through
 * ObtainProperties and DoObtainProperties, writes the file through CreateTempFile, and caches the
 * resulting VaultItem in _properties. The reverse lookups, concurrency checks and draft helpers
 * all read those two dictionaries, so Obtain must run before them for a path. The virtual On…
 * hooks let a subclass supply user decisions, and Release or Dispose deletes the temp files.
 */
namespace Seagull.Librarian
{   
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Principal;
    using System.Windows.Forms;

    using Seagull.Framework.Win32;
    using Seagull.Framework.Utility;
    using Seagull.IO;
    using Seagull.Librarian.Core;
    using Seagull.Librarian.Properties;
    using Seagull.Security;

    using StringUtility = Seagull.Framework.Utility.StringUtility;

    /// <summary>
    /// Each instance keeps its own temp-file and property caches keyed by librarian path. The draft
    /// directory is static and shared by every instance in the process.
    /// </summary>
    public class RepositoryClientSupport : IDisposable
    {
        #region Types

        /// <summary>
        /// GetPathType produces these values. Node is declared equal to Vault, so it has the same
        /// underlying value and matches every switch case written for Vault.
        /// </summary>
        public enum PathType
        {
            File,
            Vault,
            Shortcut,
            Unknown,
            // The name other parts use for a vault path.
            Node = Vault
        }

        #endregion

        #region Properties

        /// <summary>
        /// These are the properties fetched whenever an item is obtained (DoObtainProperties) or
        /// compared for newer revisions (HasNewerRevision). The cached VaultItem in _properties
        /// carries only these fields. Later reads of Revision, HeadRevision, ItemID,
        /// ConnectionString or IsPublished therefore need no vault round-trip, and any new field
        /// read from the cache must be added here.
        /// </summary>
        internal readonly Core.VaultItem.Property[] CachedProperties = {
            Core.VaultItem.Property.Path,
            Core.VaultItem.Property.Comment,
            Core.VaultItem.Property.IsDeleted,
            Core.VaultItem.Property.ItemID,
            Core.VaultItem.Property.Revision,
            Core.VaultItem.Property.HeadRevision,
            Core.VaultItem.Property.Name,
            Core.VaultItem.Property.IsPublished,
            Core.VaultItem.Property.ConnectionString,
            Core.VaultItem.Property.LastWriteTime
        };

        /// <summary>
        /// Returns the live dictionary rather than a copy, so changes made through it alter what
        /// GetDisplayPath, Update and the other lookups see.
        /// </summary>
        internal Dictionary<string, Core.VaultItem> Properties
        {
            get { return _properties; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// A single workflow instance that GetWorkflow hands out for every vault path.
        /// </summary>
        private Core.IWorkflow _workflow = new Core.Workflow();
        /// <summary>
        /// Maps the librarian path exactly as passed to Obtain, including any "?" suffix, to the
        /// local temp file that holds its contents. Entries are added by Obtain and removed by
        /// Release.
        /// </summary>
        private readonly Dictionary<string, string> _fileSystemPaths = new Dictionary<string, string>();
        /// <summary>
        /// Maps the librarian path to the VaultItem that describes the contents last written to its
        /// temp file. ValidateCurrentProperties and HasNewerRevision use it as the baseline for
        /// detecting concurrent changes.
        /// </summary>
        private readonly Dictionary<string, Core.VaultItem> _properties = new Dictionary<string, Core.VaultItem> ();
        /// <summary>
        /// Null until DraftDirectory first resolves it, and set back to null by
        /// ReReadDraftDirectory.
        /// </summary>
        private static string _draftDirectory;
        /// <summary>
        /// Lets Dispose delete the temp files only once when both Dispose and the finalizer run.
        /// </summary>
        private bool _disposed;

        #endregion

        #region Properties

        /// <summary>
        /// Forces the next DraftDirectory read to rebuild the path from the current local
        /// application data folder instead of using the cached value.
        /// </summary>
        public static void ReReadDraftDirectory()
        {
            _draftDirectory = null;
        }

        /// <summary>
        /// Builds the path as LocalApplicationData combined with Seagull\Librarian\Drafts and
        /// caches it. When the special folder resolves to empty, it returns null without caching,
        /// so the next read tries again. The existence check runs on every read, and the directory
        /// is recreated if it was removed, so callers can copy into the returned path directly.
        /// </summary>
        private static string DraftDirectory
        {
            get
            {
                if (_draftDirectory == null)
                {
                    string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(path))
                    {
                        return null;
                    }
                    path = System.IO.Path.Combine(path, @"Seagull\Librarian\Drafts");
                    _draftDirectory = path;
                }

                if (!Directory.Exists(_draftDirectory))
                {
                    Directory.CreateDirectory(_draftDirectory);
                }

                return _draftDirectory;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Return a file system path for the path, if it is a vault path performing an Obtain.
        /// </summary>
        /// <param name="path">Path to convert.</param>
        /// <returns>File system path.</returns>
        public string GetFileSystemPath(string path)
        {
            // Uses the defaults of no forced refresh, no user interaction and the published
            // revision.
            return GetFileSystemPath(path, false, false, true);
        }

        /// <summary>
        /// Return a file system path for the path, if it is a vault path performing an Obtain.
        /// </summary>
        /// <param name="path">Path to convert.</param>
        /// <param name="doRefresh">
        /// True if want to always get the most recent revision from vault.  False if only need to perform
        /// an obtain if the file doesn't exist or it is a vault path and the local copy is older than
        /// what is in the vault.
        /// </param>
        /// <param name="allowInteraction">True if allow interaction, false otherwise.</param>
        /// <param name="getPublished">
        /// True (default) for Published.  False for Last Version.  (Only matters to Published Workflow)
        /// </param>
        /// <returns>File system path.</returns>
        public string GetFileSystemPath(string path, bool doRefresh, bool allowInteraction, bool getPublished)
        {
            // Vault paths are downloaded to a temp file, shortcuts resolve to their target, and
            // local or unrecognised paths pass through unchanged.
            switch (GetPathType(path))
            {
                case PathType.Vault:
                    return Obtain(path, doRefresh, allowInteraction, getPublished);
                case PathType.Shortcut:
                    return SystemShortCut.GetRealFilePath(path);
                case PathType.File:
                case PathType.Unknown:
                default:
                    return path;
            }
        }

        /// <summary>
        /// As GetFileSystemPath(path), except that a shortcut is resolved only when
        /// <paramref name="follow"/> is set, and a path of unknown kind is taken for a local file
        /// (made a full path) only when <paramref name="assumeFile"/> is set.
        /// </summary>
        public string GetFileSystemPath(string path, bool follow, bool assumeFile)
        {
            // A relative name such as "notes.txt" makes the Uri constructor throw in GetPathType,
            // so it is Unknown. With assumeFile set it becomes a full path under the current
            // directory. Vault and File paths fall through to the one-argument overload and its
            // defaults.
            switch (GetPathType(path))
            {
                case PathType.Shortcut:
                    return follow ? SystemShortCut.GetRealFilePath(path) : path;
                case PathType.Unknown:
                    return assumeFile && !string.IsNullOrEmpty(path) ? Path.GetFullPath(path) : path;
                default:
                    return GetFileSystemPath(path);
            }
        }

        /// <summary>
        /// Get the librarian path for a given file system path (inverse of GetFileSystemPath.
        /// </summary>
        /// <param name="fileSystemPath">File System Path.</param>
        /// <returns>Full Librarian Path.</returns>
        public string GetFileName(string fileSystemPath)
        {
            // Does a linear scan of the map for the key whose temp path matches exactly (ordinal,
            // case-sensitive). A path that is not a registered temp file comes back unchanged, so
            // plain local paths round-trip.
            foreach (string path in _fileSystemPaths.Keys)
            {
                string fsp;
                _fileSystemPaths.TryGetValue(path, out fsp);

                if (fsp == fileSystemPath)
                {
                    return path;
                }
            }

            return fileSystemPath;
        }

        /// <summary>
        /// Get the display path for a given librarian path, which may be different if newer than
        /// what is stored in the vault.  (Which is used for concurrency detection).
        /// </summary>
        /// <param name="path">Librarian path.</param>
        /// <returns>Display path.</returns>
        public string GetDisplayPath(string path)
        {
            // Accepts either a librarian key or a temp file path. A key yields the cached item's
            // Path. A temp path is traced back to its key, and then to the cached Path if one
            // exists. The cached Path can differ from the key, because the key may carry a "?"
            // suffix while the vault Path does not.
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            if (_properties.ContainsKey(path))
            {
                return _properties[path].Path;
            }

            foreach (string spath in _fileSystemPaths.Keys)
            {
                string fsp;
                _fileSystemPaths.TryGetValue(spath, out fsp);
                if (fsp == path)
                {

                    if (!Properties.TryGetValue(spath, out Core.VaultItem v) || v is null)
                    {
                        return spath;
                    }

                    return v.Path;
                }
            }
            return path;
        }

        /// <summary>
        /// Given a librarian path get the revision number we have already obtained, if any.
        /// </summary>
        /// <param name="path">Librarian path.</param>
        /// <returns>Revision number</returns>
        public int GetObtainedRevisionNumber(string path)
        {
            // Accepts either a librarian key or a registered temp path. Returns 0 when nothing was
            // obtained or no item is cached for the matching key.
            if (_properties.ContainsKey(path))
            {
                return _properties[path].Revision;
            }

            foreach (string spath in _fileSystemPaths.Keys)
            {
                if (_fileSystemPaths.TryGetValue(spath, out string fsp) && fsp == path)
                {
                    Properties.TryGetValue(spath, out Core.VaultItem v);
                    if (v is null)
                    {
                        return 0;
                    }
                    return v.Revision;
                }
            }

            return 0;
        }


        /// <summary>
        /// Returns the temp file path for a vault path, or null when the user cancelled or was
        /// denied interactively. Non-vault paths are returned as is. A plain failure still returns
        /// the temp path, and that file has been deleted.
        /// </summary>
        public string Obtain(string path, bool doRefresh, bool allowInteraction, bool getLastPublished)
        {
            if (GetPathType(path) != PathType.Vault)
            {
                return path;
            }

            // A "?l" suffix selects the latest version over the published one. For example,
            // "…/a.txt?l" splits into two parts with "l" second.
            var subpaths = path.Split('?');
            if (subpaths.Length == 2 && subpaths[1] == "l")
            {
                getLastPublished = false;
            }

            // A repeat Obtain of the same path string reuses the temp file registered by the first
            // call.
            _fileSystemPaths.TryGetValue(path, out string fsPath);

            bool alreadyObtained = !string.IsNullOrEmpty(fsPath);

            if (!alreadyObtained)
            {
                // The extension after the last '.' of the path, minus any "?" suffix, is copied
                // onto the temp file so extension-based programs can open it. For example,
                // "…/report.docx?r2" gives tempFile + ".docx". If the rename fails, the bare temp
                // name is kept.
                string tempFile = TempFile.CreateRandomTempFile(null);
                subpaths = subpaths[0].Split('.');
                if (subpaths.Length > 1)
                {
                    try
                    {
                        fsPath = tempFile + "." + subpaths[subpaths.Length - 1];
                        File.Move(tempFile, fsPath);
                    }
                    catch
                    {
                        fsPath = tempFile;
                    }
                }
                else
                {
                    fsPath = tempFile;
                }

                // Registered before the download, because CreateTempFile and CopyFromDraft look
                // the temp path up in this dictionary.
                _fileSystemPaths.Add(path, fsPath);
            }
            else if (doRefresh)
            {
                // A forced refresh is dropped when the item has left the vault. It is also dropped
                // when the cached revision is still head, no draft exists, and the local file was
                // written after the vault copy was modified. For example, with cached and head
                // revision both 5, a local write at 10:05 and a vault modification at 10:00, local
                // edits are kept.
                using (new ScopedSecurityContext())
                {
                    if (!Vault.Exists(path, null))
                    {
                        doRefresh = false;
                    }
                    else
                    {
                        _properties.TryGetValue(path, out Core.VaultItem vaultItem);
                        if (vaultItem != null && !DraftExists(path))
                        {
                            // Fetches only the two fields the comparison needs.
                            Core.VaultItem v = Vault.Get(path, Core.VaultItem.Property.HeadRevision, Core.VaultItem.Property.ModifiedTime);

                            if (vaultItem.Revision == v.HeadRevision)
                            {
                                DateTime modifiedTime = File.GetLastWriteTime(fsPath);
                                if (modifiedTime > v.ModifiedTime)

                                {
                                    // Don't refresh
                                    doRefresh = false;
                                }
                            }
                        }
                    }
                }
            }
            else if (!File.Exists(fsPath))
            {
                // The mapping exists but the temp file is gone, so the file is downloaded again if
                // the vault still has the item.
                using (new ScopedSecurityContext())
                {
                    if (Vault.Exists(path, null))
                    {
                        // Always refresh
                        doRefresh = true;
                    }
                }
            }


            // Set only in interactive flows, by a denial message or a cancelled revision choice.
            // It turns the result into null.
            bool cancelled = false;

            if (!alreadyObtained || doRefresh)
            {
                bool success = false;
                Core.VaultItem item = null;

                using (new ScopedSecurityContext())
                {
                    // ObtainProperties decides between the published and the latest revision, may
                    // ask the user, and returns null when the item is missing or cannot be opened.
                    item = ObtainProperties(path, getLastPublished, allowInteraction, ref cancelled);
                    if (item != null)
                    {
                        Security.SecurityPermission permission;

                        // Opening a published item requires ViewPublishedFile. Any other item
                        // requires EditVaultFile.
                        if (HasOpenPermission(path, item.IsPublished, allowInteraction, out permission))
                        {
                            success = CreateTempFile(path, item);
                        }
                        else
                        {
                            if (allowInteraction)
                            {
                                OnPermissionDenied(permission);
                                cancelled = true;
                            }

                        }
                    }
                }

                // The cache is updated only after a successful write, so _properties keeps
                // describing what is actually in the temp file.
                if (success)
                {
                    _properties[path] = item;
                }
                else
                {
                    // The path stays registered after its file is deleted. A later Obtain of it
                    // takes the already-obtained branch, finds no file, and refreshes if the vault
                    // still has the item.
                    File.Delete(_fileSystemPaths[path]);
                }
            }

            if (cancelled)
            {
                return null;
            }
            else
            {
                return fsPath;
            }
        }

        /// <summary>
        /// Does nothing for paths never obtained. Otherwise it deletes the temp file and forgets
        /// both cache entries, so the next Obtain starts from a fresh temp file.
        /// </summary>
        public void Release(string path)
        {
            _fileSystemPaths.TryGetValue(path, out string fsPath);

            if (!string.IsNullOrEmpty(fsPath))
            {
                File.Delete(fsPath);
                _fileSystemPaths.Remove(path);
                _properties.Remove(path);
            }
        }

        /// <summary>
        /// Chooses between saving a draft and submitting a revision. checkedOut receives the
        /// operation's lock state afterwards.
        /// </summary>
        public bool Submit(string path, string fileSystemPath,  IntPtr parent, SubmitType submitType, ref bool checkedOut)
        {
            bool checkIn = true;

            // An item not yet in the vault is always submitted as a revision, whatever submitType
            // asked for.
            if (!Exists(path))
            {
                submitType = SubmitType.Revision;
            }

            switch (submitType)
            {
                case SubmitType.Revision:
                    checkIn = true;
                    break;
                case SubmitType.Draft:
                    checkIn = false;
                    break;
                // With prompting enabled, Yes checks in and any other answer saves a draft.
                // Ticking "don't ask again" turns prompting off in saved settings, and from then
                // on Prompt means draft.
                case SubmitType.Prompt:
                    if (IsPromptForCheckInEnabled())
                    {
                        PromptForCheckInForm form = new PromptForCheckInForm();
                        checkIn = form.ShowDialog(new WindowWrapper(parent)) == DialogResult.Yes;
                        if (form.DontAskAgain)
                        {
                            SetPromptForCheckInEnabled(false);
                        }
                    }
                    else
                    {
                        checkIn = false;
                    }
                    break;
            }

            bool success = false;
            RepositoryClientOperation submitter;

            if (!checkIn)
            {
                // The draft operation gets no file system path. Only the submit operation receives
                // the local file explicitly.
                submitter = new SaveDraftOperation(this, path, parent);
            }
            else
            {
                submitter = new SubmitOperation(this, path, fileSystemPath, parent);
            }
            success = submitter.Execute();
            checkedOut = submitter.IsItemLocked;

            return success;
        }

        /// <summary>
        /// Undeletes the item first, then sends the local file's bytes to Core.Vault.Update
        /// addressed to a specific revision. An empty file path stops after the undelete.
        /// </summary>
        public void Update(string path, string fileSystemPath)
        {
            Core.Vault.Undelete(path, null);

            if (string.IsNullOrEmpty(fileSystemPath))
            {
                return ;
            }

            byte[] fileData = null;

            if (!string.IsNullOrEmpty(fileSystemPath))
            {
                fileData = File.ReadAllBytes(fileSystemPath);
            }

            string newPath;
            // Without a suffix, the revision comes from the cached item. For example, "…/a.txt"
            // with cached Revision 4 becomes "…/a.txt?r4". With no cached item nothing is sent,
            // and a path that already has a suffix is used unchanged.
            string[] subpaths = path.Split('?');
            if (subpaths.Length == 1)
            {
                _properties.TryGetValue(path, out Core.VaultItem item);
                if (item == null)
                {
                    return;
                }

                newPath = path + "?r" + item.Revision;
            }
            else
            {
                newPath = path;
            }

            Core.Vault.Update(newPath, fileData);
        }

        /// <summary>
        /// Checks for the existence of a path in the vault and adjusts the full path if needed.
        /// </summary>
        /// <param name="fullLibrarianPath">Full librarian path</param>
        /// <param name="addingRevision">True if this operation will add a revision to the existing file</param>
        /// <returns>True if should continue, false if should cancel.</returns>
        public bool ValidateCurrentProperties(ref string fullLibrarianPath, bool addingRevision)
        {
            // Compares the cached item with the vault before a save and may rewrite the target
            // path. An empty path on return tells the caller the save cannot target the current
            // path. With no cached item there is nothing to compare, so the save proceeds.
            _properties.TryGetValue(fullLibrarianPath, out Core.VaultItem readOnlyProperties);
            if (readOnlyProperties is null)
            {
                return true;
            }

            // The connection string is compared case-insensitively. A mismatch means the cached
            // ItemID may belong to another database.
            bool bDatabaseChanged = !StringUtility.EqualInvariantCultureIgnoreCase(readOnlyProperties.ConnectionString, Vault.GetConnectionString());

            // This item serves only as a key set naming the properties to fetch, so its values
            // stay null.
            var item = new Core.VaultItem();
            item[Core.VaultItem.Property.Path] = null;
            item[Core.VaultItem.Property.Name] = null;
            item[Core.VaultItem.Property.IsDeleted] = null;

            Core.VaultItem newItem = null;

            if (!bDatabaseChanged)
            {
                try
                {
                    // Within the same database the lookup is by ItemID, so a rename by another
                    // user still finds the item. Lookup errors are swallowed, and an item that
                    // cannot be found lets the save proceed.
                    newItem = Core.Vault.Get(readOnlyProperties.ItemID, item.Keys);
                }
                catch
                {
                }

                if (newItem is null)
                {
                    // Can still proceed
                    return true;
                }
            }
            else
            {
                // After a database change the item is looked up by path, and only when a revision
                // is being added. If it is missing or its head revision differs (for example,
                // cached 7 and new 9), the hook decides and the path is cleared. With a matching
                // head, the rename and delete checks below use the new database's item.
                if (addingRevision)
                {
                    try
                    {
                        item[Core.VaultItem.Property.HeadRevision] = null;
                        newItem = Vault.Get(readOnlyProperties.Path, item.Keys);
                    }
                    catch
                    {
                    }
                }

                if (newItem == null || readOnlyProperties.HeadRevision != newItem.HeadRevision)
                {
                    if (!OnDatabaseConnectionChanged(readOnlyProperties.Path))
                    {
                        // Canceled
                        return false;
                    }

                    // Can still proceed, but if they connect to a different database with a different path or item id we cannot use the current path anymore
                    //  since it may not exist in the new database and if it does we may overwrite a revision for the wrong file.
                    fullLibrarianPath = string.Empty;
                    return true;
                }
            }

            // Paths are compared case-insensitively. If the rename is accepted, the original
            // suffix moves to the new path. For example, "…/old.txt?r3" renamed to "…/new.txt"
            // becomes "…/new.txt?r3".
            if (!StringUtility.EqualInvariantCultureIgnoreCase(readOnlyProperties.Path, newItem.Path))
            {
                // File must have been renamed.
                if (!OnFileRenamedByOtherUser(readOnlyProperties.Path, newItem.Path))
                {
                    // They cancelled
                    return false;
                }
                else
                {
                    string[] subpaths = fullLibrarianPath.Split('?');
                    fullLibrarianPath = newItem.Path;
                    if (subpaths.Length == 2)
                    {
                        fullLibrarianPath += "?" + subpaths[1];
                    }
                }
            }

            // The hook's choice decides the outcome. SaveAs clears the path. UndeleteAndSave needs
            // EditVaultFile when adding a revision or holding the lock, and AddFiles otherwise,
            // checked with UI allowed so a denial has already been shown.
            if (newItem.IsDeleted)
            {
                // find out from the user what they want to do
                FileDeletedResult result = OnFileDeletedByOtherUser(newItem.Path);
                switch (result)
                {
                    case FileDeletedResult.Cancel:
                        return false;

                    case FileDeletedResult.SaveAs:
                        fullLibrarianPath = string.Empty;
                        break;
                    case FileDeletedResult.UndeleteAndSave:
                        SecurityPermission permission = (addingRevision || IsCheckedOut(fullLibrarianPath)) ? SecurityPermission.EditVaultFile : SecurityPermission.AddFiles;

                        if ( !HasPermission(permission, true))
                        {
                            // Don't show additional UI, we already displayed an error
                            return false;
                        }
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Unlocks only vault paths. IsVaultPath also tries to connect first, and a failed
        /// connection still leads to the Unlock call.
        /// </summary>
        public bool UndoCheckout(string path)
        {
            if (GetPathType(path) != PathType.Vault)
            {
                return false;
            }

            if (!IsVaultPath(path))
            {
                return false;
            }
            Core.Vault.Unlock(path);

            return true;
        }

        /// <summary>
        /// Runs with no parent window and discards whether UI was shown.
        /// </summary>
        public bool CheckOutIfNeeded(string path)
        {
            return CheckOutIfNeeded(path, IntPtr.Zero, out _);
        }

        /// <summary>
        /// Local files need no checkout, and an item already locked by the current user counts as
        /// success. Otherwise CheckOutOperation runs and reports whether it showed UI. Any
        /// exception, including one from the vault lock query, returns false.
        /// </summary>
        public bool CheckOutIfNeeded(string path, IntPtr parentWindow, out bool uiDisplayed)
        {
            uiDisplayed = false;

            try
            {
                if (GetPathType(path) == PathType.File)
                {
                    return true;
                }

                if (IsCheckedOut(path))
                {
                    return true;
                }

                CheckOutOperation op = new CheckOutOperation(this, path, parentWindow);

                bool success = op.Execute();
                uiDisplayed = op.UiDisplayed;
                return success;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Delegates entirely to CheckInOperation, with no path-type filter applied here.
        /// </summary>
        public bool CheckInIfNeeded(string path, IntPtr parentWindow)
        {
            CheckInOperation op = new CheckInOperation(this, path, parentWindow);
            return op.Execute();
        }

        /// <summary>
        /// An item counts as checked out when its vault lock user equals the current Windows
        /// account. Local files and any error, such as a missing item, give false.
        /// </summary>
        public bool IsCheckedOut(string path)
        {
            try
            {
                if (GetPathType(path) == PathType.File)
                {
                    return false;
                }

                return IsCurrentUser(GetLockUser(path));
            }
            catch
            {
            }

            return false;
        }

        private bool IsCurrentUser(string user)
        {
            string currentUser = WindowsIdentity.GetCurrent().Name;

            return StringUtility.EqualInvariantCultureIgnoreCase(user, currentUser);
        }

        /// <summary>
        /// True only for a vault-form path whose item the vault reports as existing, with no
        /// revision filter.
        /// </summary>
        public bool Exists(string path)
        {
            if (GetPathType(path) != PathType.Vault)
            {
                return false;
            }

            if (!IsVaultPath(path))
            {
                return false;
            }

            return Vault.Exists(path, null);
        }

        /// <summary>
        /// GetDraft may delete a stale draft file as a side effect. Any exception, such as the item
        /// not being found, reports no draft.
        /// </summary>
        public bool DraftExists(string path)
        {
            try
            {
                return !string.IsNullOrEmpty(GetDraft(path));
            }
            catch
            {
            }


            return false;
        }

        /// <summary>
        /// The order of checks matters. The vault prefix is tested first, then the ".lnk" suffix,
        /// then the Uri parse, so "C:\a.lnk" is Shortcut rather than File. The path is lowered
        /// before the prefix test, so VaultRootString must be lowercase to match. Relative paths
        /// make Uri throw and fall to Unknown.
        /// </summary>
        public static PathType GetPathType(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    return PathType.Unknown;
                }
                if (path.ToLowerInvariant().StartsWith(Core.Constants.VaultRootString))
                {
                    return PathType.Vault;
                }

                if(path.ToLowerInvariant().EndsWith(".lnk"))
                {
                    return PathType.Shortcut;
                }

                Uri uri = new Uri(path);
                if (uri.IsFile)
                {
                    return PathType.File;
                }
            }
            catch
            {
            }

            return PathType.Unknown;
        }

        /// <summary>
        /// Local files use Path.GetDirectoryName. Anything else is cut after the last '/', so
        /// "…/folder/a.txt" gives "…/folder/". A path with no '/' gives an empty string, and a null
        /// path gives null through the catch.
        /// </summary>
        public static string GetDirectoryName(string path)
        {
            try
            {
                if (GetPathType(path) == PathType.File)
                {
                    return Path.GetDirectoryName(path);
                }
                else
                {
                    return path.Substring(0, path.LastIndexOf('/') + 1);
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Returns true if the path is a vault path.  If true, then it attempts to connect to the vault database.
        /// </summary>
        /// <param name="path">Path or file path.</param>
        /// <returns>True if vault and connects, false otherwise.</returns>
        public bool IsVaultPath(string path)
        {
            // Returns true for any vault-form path even when the connection attempt fails, because
            // connection errors are swallowed.
            if (GetPathType(path) != PathType.Vault)
            {
                return false;
            }

            try
            {
                Core.Vault.Connect();
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Returns the workflow for the file, or null if not a vault path.
        /// </summary>
        /// <param name="path">Vault path.</param>
        /// <returns>Workflow.</returns>
        public Core.IWorkflow GetWorkflow(string path)
        {
            // Every vault path shares the same workflow instance, and other kinds get null.
            switch(GetPathType(path))
            {
                case PathType.Vault:
                    return _workflow;
            }

            return null ;
        }

        /// <summary>
        /// Return the current state for the librarian path.  Null if not a vault path.
        /// </summary>
        /// <param name="path">Librarian path.</param>
        /// <returns>Current State.</returns>
        public Core.FileState GetCurrentState(string path)
        {
            // Matches the item's State name against the workflow's states by exact string
            // comparison. Returns null for non-vault paths, items missing from the vault, or names
            // that match no state.
            Core.FileState currentState = null;

            if (GetPathType(path) != PathType.Vault)
            {
                return null;
            }

            Core.IWorkflow workflow = GetWorkflow(path);
            if (workflow is not null && IsVaultPath(path))
            {
                System.Collections.ObjectModel.ReadOnlyCollection<Core.FileState> states = workflow.GetStates();
                if (Core.Vault.Exists(path, null))
                {
                    Core.VaultItem vaultItem = Core.Vault.Get(path, Core.VaultItem.Property.State);
                    foreach (Core.FileState fileState in states)
                    {
                        if (fileState.Name == vaultItem.State)
                        {
                            currentState = fileState;
                            break;
                        }
                    }
                }
            }

            return currentState;
        }

        /// <summary>
        /// Reports the published flag of the copy this instance obtained, not the vault's current
        /// flag, and only while the item still exists.
        /// </summary>
        public bool IsPublished(string path)
        {
            if (GetPathType(path) != PathType.Vault)
            {
                return false;
            }

            if (!Exists(path))
            {
                return false;
            }

            _properties.TryGetValue(path, out Core.VaultItem obtainedVaultItem);
            return (obtainedVaultItem != null && obtainedVaultItem.IsPublished);
        }

        /// <summary>
        /// Falls back to the current local time for non-vault paths or items the vault does not
        /// return. Otherwise the vault's LastWriteTime is converted with ToLocalTime.
        /// </summary>
        public DateTime GetFileLastWriteTime(string path)
        {
            if(GetPathType(path) != PathType.Vault)
            {
                return DateTime.Now;
            }

            Core.VaultItem vaultItem = Core.Vault.Get(path, Core.VaultItem.Property.LastWriteTime);
            if (vaultItem is null)
                return DateTime.Now;

            return vaultItem.LastWriteTime.ToLocalTime();
        }

        /// <summary>
        /// Determines whether there is a newer revision of the file.
        /// </summary>
        /// <param name="path">Path to check for newer revision.</param>
        /// <param name="getPublished">True if set to true, the last published item will be researched/obtained.</param>
        /// <returns>True if newer, false otherwise.</returns>
        public bool HasNewerRevision(string path, out bool getPublished)
        {
            // Starts at true, so every early false return also reports the published flag as true.
            getPublished = true;

            _properties.TryGetValue(path, out Core.VaultItem obtainedVaultItem);
            if (obtainedVaultItem is null)
            {
                return false;
            }

            // Users with no potential right to view published files are never told about newer
            // revisions.
            if (!SecurityManager.Instance.HasPotentialPermission(SecurityPermission.ViewPublishedFile, true))
            {
                return false;
            }

            if (!IsVaultPath(path))
            {
                return false;
            }

            Core.VaultItem searchItem = new Core.VaultItem();

            // Users who can neither edit nor view all revisions search only published items. Their
            // comparison is therefore against the newest published revision.
            if (!SecurityManager.Instance.HasPotentialPermission(SecurityPermission.EditVaultFile, true) &&
                !SecurityManager.Instance.HasPotentialPermission(SecurityPermission.ViewAllRevisionsModify, true))
            {
                searchItem.IsPublished = true;
            }

            Core.VaultItem item = Core.Vault.Get(path,
                CachedProperties,
                searchItem);

            if (item is null)
            {
                return false;
            }

            getPublished = item.IsPublished;

            // A change of published flag counts as newer whatever the numbers. For example, an
            // obtained published revision 3 against an unpublished revision 4 gives true. With
            // equal flags, revision 5 against 4 gives true and 4 against 4 gives false.
            if (obtainedVaultItem.IsPublished != item.IsPublished)
            {
                return true;
            }
            else
            {
                return (item.Revision > obtainedVaultItem.Revision);
            }

        }

        /// <summary>
        /// When settings cannot be loaded, prompting is treated as enabled, so the user is still
        /// asked.
        /// </summary>
        public bool IsPromptForCheckInEnabled()
        {
            try
            {
                Core.VaultSettings settings = Core.VaultSettings.Load();
                return settings.PromptForCheckIn;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Load or save failures are ignored, and the stored setting stays as it was.
        /// </summary>
        public void SetPromptForCheckInEnabled(bool enabled)
        {
            try
            {
                Core.VaultSettings settings = Core.VaultSettings.Load();
                settings.PromptForCheckIn = enabled;
                settings.Save();
            }
            catch
            {
            }
        }

        /// <summary>
        /// First checks the edit permission, when requested, together with the state's permission
        /// in one call. On failure the edit permission is checked alone, so its denial is reported
        /// in preference to the state's. If edit is not requested and no state is given, a failed
        /// combined check returns false without a message.
        /// </summary>
        public bool HasPermissionToAddFiles(Core.FileState state, bool checkEditPermission, IntPtr parentWindow)
        {
            var additionalPermissions = new List<SecurityPermission>();
            if (checkEditPermission)
            {
                additionalPermissions.Add(SecurityPermission.EditVaultFile);
            }

            if (state != null)
            {
                additionalPermissions.Add(GetFileStatePermission(state));
            }

            if (!Core.VaultSecurityContext.Instance.HasPermissions(null, 0, 0, null, additionalPermissions, null, false))
            {
                if (checkEditPermission)
                {
                    if (!Core.VaultSecurityContext.Instance.HasPermissions(null, 0,
                        SecurityPermission.EditVaultFile, null, null, null, false))
                    {

                        OnPermissionDenied(SecurityPermission.EditVaultFile);
                        return false;
                    }
                }

                if (state != null)
                {
                    OnPermissionDenied(GetFileStatePermission(state));
                }

                return false;
            }


            return true;
        }

        /// <summary>
        /// Maps a workflow state to the permission identified by its Id within the FileState
        /// security application.
        /// </summary>
        public SecurityPermission GetFileStatePermission(Core.FileState state)
        {
            return SecurityManager.GetSecurityPermission(SecurityApplication.FileState, (uint)state.Id);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Tries a vault connection and ignores any error.
        /// </summary>
        private void RefreshConnection()
        {
            try
            {
                Core.Vault.Connect();
            }
            catch
            {
            }
        }

        #endregion Private Methods

        #region Virtual Methods

        /// <summary>
        /// Called when checking out a file to determine if the checkout is ok.
        /// </summary>
        /// <param name="path">Path being checked out.</param>
        /// <returns>True if ok, false if not.</returns>
        public virtual bool OnCheckingOut(string path)
        {
            // The base class allows every checkout.
            return true;
        }

        /// <summary>
        /// Called when the file is modified by another user to determine if it is ok to save.
        /// </summary>
        /// <param name="path">Path being attempted to save.</param>
        /// <returns>True if ok, false if not.</returns>
        public virtual bool OnFileModifiedByOtherUser(string path)
        {
            // The base class allows saving over another user's changes.
            return true;
        }

        /// <summary>
        /// Called when the last published rev is different from the last rev time of the file
        /// being obtained (and there is not a draft).
        /// </summary>
        /// <param name="path">Path being obtained.</param>
        /// <returns>Revision to obtain.</returns>
        public virtual SelectRevisionResult OnSelectingRevision(string path)
        {
            // The base answer Latest makes ObtainProperties fetch the newest revision without
            // asking.
            return SelectRevisionResult.Latest;
        }

        /// <summary>
        /// Called when the file is locked by another user.
        /// </summary>
        /// <param name="path">Path being locked by another user.</param>
        public virtual void OnFileLockedByOtherUser(string path)
        {
        }

        /// <summary>
        /// Called when the connection string has changed (since we obtained our data).
        /// </summary>
        /// <param name="path">Path to the file.</param>
        /// <returns>True to continue, false to cancel.</returns>
        public virtual bool OnDatabaseConnectionChanged(string path)
        {
            // The base answer makes ValidateCurrentProperties clear the path and continue.
            return true;
        }

        /// <summary>
        /// Called when the file is renamed by another user.
        /// </summary>
        /// <param name="oldPath">Old library path.</param>
        /// <param name="newPath">New library path.</param>
        /// <returns>True to continue, false to cancel.</returns>
        public virtual bool OnFileRenamedByOtherUser(string oldPath, string newPath)
        {
            // The base answer makes ValidateCurrentProperties accept the new path and keep any
            // suffix.
            return true;
        }

        /// <summary>
        /// Called when the file is deleted by another user for the purposes of saving the file again.
        /// </summary>
        /// <param name="path">Library path.</param>
        /// <returns>False to cancel the save, true to override or undelete.</returns>
        public virtual FileDeletedResult OnFileDeletedByOtherUser(string path)
        {
            // The base answer leads to the permission check for undeleting in
            // ValidateCurrentProperties.
            return FileDeletedResult.UndeleteAndSave;
        }

        /// <summary>
        /// Builds a warning from the denyMessage resource using the current account name, the
        /// permission's display text and the vault application's name. Single-permission denials in
        /// this class are reported through here. The multi-state check in HasFileStatesPermission
        /// shows its own message instead.
        /// </summary>
        public virtual void OnPermissionDenied(SecurityPermission permission)
        {
            string message = string.Format(Resources.denyMessage,
                                           WindowsIdentity.GetCurrent().Name,
                                           Seagull.Security.SecurityManager.SecurityPermissionText(permission),
                                           Seagull.Security.SecurityManager.SecurityApplicationText(SecurityApplication.Vault));

            Support.ShowMessage(message, MessageBoxIcon.Warning);
        }

        #endregion Virtual Methods

        #region IDisposable Members

        /// <summary>
        /// Deletes the temp files now and stops the finalizer from repeating the work.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Deletes the temp files as well when Dispose was never called.
        /// </summary>
        ~RepositoryClientSupport()
        {
            Dispose(false);
        }

        /// <summary>
        /// Deletes every registered temp file whatever bCanDisposeManaged says. The dictionaries
        /// themselves are left as they are.
        /// </summary>
        protected virtual void Dispose(bool bCanDisposeManaged)
        {
            if (_disposed)
            {
                return;
            }

            foreach (string key in _fileSystemPaths.Keys)
            {
                File.Delete(_fileSystemPaths[key]);
            }

            _disposed = true;
        }

        #endregion IDisposable Members

		#region Internal Methods

        /// <summary>
        /// A null state imposes no restriction. Otherwise it asks whether the user could
        /// potentially hold the state's permission.
        /// </summary>
        internal bool HasPotentialFileStatePermission(Seagull.Librarian.Core.FileState fileState)
        {
            if (fileState is null)
            {
                return true;
            }
            SecurityPermission permission = SecurityManager.GetSecurityPermission(SecurityApplication.FileState, (uint)fileState.Id);
            bool hasPermission = SecurityManager.Instance.HasPotentialPermission(permission);
            return hasPermission;
        }

        /// <summary>
        /// Temporarily sets the global SecurityManager.InteractiveSession to allowInteractive and
        /// restores it before returning. A single state is checked directly. Several states are
        /// checked in one batch, skipping nulls, and pass only if the returned list is at least as
        /// long as the request. For example, three states with one null request two permissions,
        /// and one granted means denial.
        /// </summary>
        internal bool HasFileStatesPermission(Core.FileState[] fileStates, bool allowInteractive)
        {
            if (fileStates is null || fileStates.Length == 0)
            {
                return true;
            }

            // Saved here and restored at the end, so other callers see the session mode unchanged.
            bool saveInteractive = SecurityManager.InteractiveSession;
			SecurityManager.InteractiveSession = allowInteractive;

            bool hasPermission = false;

            if (fileStates.Length == 1)
            {
				SecurityPermission permission = SecurityManager.GetSecurityPermission(SecurityApplication.FileState, (uint)fileStates[0].Id);
				hasPermission = SecurityManager.Instance.HasPermission(permission);

				if (!hasPermission)
				{
					if (allowInteractive)
					{
	                    OnPermissionDenied(permission);
					}
				}
            }
            else
            {
                List<SecurityPermission> permissionsToCheck = new List<SecurityPermission>();

                foreach(Core.FileState fileState in fileStates)
                {
					if (fileState is not null)
					{
						SecurityPermission permission = SecurityManager.GetSecurityPermission(SecurityApplication.FileState, (uint)fileState.Id);
						permissionsToCheck.Add(permission);
					}
                }

                List<SecurityPermission> permissions = SecurityManager.Instance.HasPermissions(permissionsToCheck);

				if (permissions is null || permissions.Count < permissionsToCheck.Count)
				{
					hasPermission = false;
				}
				else
				{
					hasPermission = true;
				}
				if (!hasPermission)
                {
                    if (allowInteractive)
                    {
                        // The batch result does not say which state failed, so a general
                        // change-state message is shown.
                        string message = string.Format( Resources.denyChangeStateMessage,
                            WindowsIdentity.GetCurrent().Name, Seagull.Security.SecurityManager.SecurityApplicationText(SecurityApplication.Vault));
                        Support.ShowMessage(message, MessageBoxIcon.Warning);
                    }
                }
            }

			SecurityManager.InteractiveSession = saveInteractive;

            return hasPermission;
        }

        internal bool HasPermission(SecurityPermission permission, bool allowInteractive)
        {
            return HasPermission(permission, IntPtr.Zero, allowInteractive, out _);
        }

        /// <summary>
        /// Uses the same temporary switch of InteractiveSession. uiDisplayed reports whether the
        /// security manager itself showed UI, and the denial message follows only when interaction
        /// is allowed.
        /// </summary>
        internal bool HasPermission(SecurityPermission permission, IntPtr parentWindow, bool allowInteractive, out bool uiDisplayed)
        {
            bool saveInteractive = SecurityManager.InteractiveSession;
            SecurityManager.InteractiveSession = allowInteractive;
            bool hasPermission = SecurityManager.Instance.HasPermission(permission, parentWindow, false, out uiDisplayed);
            SecurityManager.InteractiveSession = saveInteractive;
            if (!hasPermission)
            {
                if (allowInteractive)
                {
                    OnPermissionDenied(permission);
                }
            }
            return hasPermission;
        }

        /// <summary>
        /// Get the user who has locked the Librarian file associated with the file system path.
        /// </summary>
        /// <param name="path">Path to file.</param>
        /// <returns>User who has locked file or null if none.</returns>
        internal string GetLockUser(string path)
        {
            // Reads only the LockUser field.
            Core.VaultItem item = Core.Vault.Get(path, Core.VaultItem.Property.LockUser);
            return item.LockUser;
        }

        /// <summary>
        /// Enables draft mode for the item in the vault, then overwrites the draft file, named
        /// after the returned item id, with the current temp file. The path must have been
        /// obtained, or the dictionary lookup throws. Exceptions go to Support.HandleException and
        /// give false.
        /// </summary>
        internal bool CopyToDraft(string librarianPath)
        {
            try
            {
                int itemID = Core.Vault.EnableDraft(librarianPath);

                if (!GenerateDraftFileName(librarianPath, itemID, out string draftPath))
                {
                    return false;
                }

                File.Copy(_fileSystemPaths[librarianPath], draftPath, true);
                return true;
            }
            catch (Exception exception)
            {
                Support.HandleException(exception);
            }

            return false;
        }

        /// <summary>
        /// Overwrites the temp file with a valid draft. Returns false when no draft applies,
        /// because GetDraft gives null and File.Exists(null) is false.
        /// </summary>
        internal bool CopyFromDraft(string librarianPath)
        {
            try
            {
                string draftPath = GetDraft(librarianPath);
                if (File.Exists(draftPath))
                {
                    File.Copy(draftPath, _fileSystemPaths[librarianPath], true);
                    return true;
                }
            }
            catch (Exception exception)
            {
                Support.HandleException(exception);
            }

            return false;
        }

        /// <summary>
        /// Removes the draft file if GetDraft still considers it valid. Errors are reported, not
        /// thrown.
        /// </summary>
        internal void DeleteDraft(string librarianPath)
        {
            try
            {
                string draftPath = GetDraft(librarianPath);
                if (File.Exists(draftPath))
                {
                    File.Delete(draftPath);
                }
            }
            catch (Exception exception)
            {
                Support.HandleException(exception);
            }
        }

        /// <summary>
        /// Strips any "?" suffix and reads the draft revision, id and lock user. A draft file
        /// counts only when the current user holds the lock and the item is in draft. Otherwise an
        /// existing file is deleted as stale and null is returned.
        /// </summary>
        internal string GetDraft(string librarianPath)
        {
            string[] split = librarianPath.Split('?');
            if (split.Length == 2)
            {
                librarianPath = split[0];
            }

            Core.VaultItem item = new Core.VaultItem();
            item[Core.VaultItem.Property.DraftRevision] = null;
            item[Core.VaultItem.Property.ItemID] = null;
            item[Core.VaultItem.Property.LockUser] = null;

            item = Core.Vault.Get(librarianPath, item.Keys);

            if (!GenerateDraftFileName(librarianPath, item.ItemID, out string draftPath))
            {
                return null;
            }

            if (File.Exists(draftPath))
            {
                if (IsCurrentUser(item.LockUser) && item.IsInDraft)
                {
                    return draftPath;
                }
                else
                {
                    // Delete the draft
                    File.Delete(draftPath);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the text before the first '?'. For example, "…/b.txt?r2" gives "…/b.txt".
        /// </summary>
        internal static string GetBaseLibrarianPath(string path)
        {
            string[] split = path.Split('?');
            if (split.Length > 0)
            {
                return split[0];
            }
            return path;
        }

        #endregion Internal Methods

		#region Protected Methods

        /// <summary>
        /// Sets the permission to ViewPublishedFile for published items and EditVaultFile
        /// otherwise. It is set before the login-override shortcut, so callers can report it either
        /// way. The vault check runs with UI suppressed.
        /// </summary>
        protected virtual bool HasPotentialOpenPermission(string path, bool published, out SecurityPermission permission)
        {
            permission = published ? SecurityPermission.ViewPublishedFile : SecurityPermission.EditVaultFile;

            if (SecurityManager.Instance.AllowLoginOverride)
            {
                return true;
            }

            bool hasPermission;
            IVaultSecurityContext ctx = Core.Vault.GetSecurityContext();
            using (new ScopedSecurityContext(ScopedSecurityContext.UISuppression.Suppress))
            {
                hasPermission = ctx.HasPermissions(path, FileSystemPermission.Acquire, permission, null, null, null, true );
            }
            return hasPermission;
        }

        /// <summary>
        /// Picks the same permission as HasPotentialOpenPermission, and allows security UI only
        /// when allowInteractive is set.
        /// </summary>
        protected virtual bool HasOpenPermission(string path, bool published, bool allowInteractive, out SecurityPermission permission)
        {
            bool hasPermission;
            permission = published ? SecurityPermission.ViewPublishedFile : SecurityPermission.EditVaultFile;
            IVaultSecurityContext ctx = Core.Vault.GetSecurityContext();
            using (new ScopedSecurityContext(allowInteractive ? ScopedSecurityContext.UISuppression.None : ScopedSecurityContext.UISuppression.Suppress))
            {
                hasPermission = ctx.HasPermissions(path, FileSystemPermission.Acquire, permission, null, null, null, false );
            }
            return hasPermission;
        }

        #endregion Protected Methods

		#region Private Methods

		/// <summary>
		/// Decides which revision to describe. An explicit suffix is fetched as is. Without
		/// latest-version rights, the published revision is used if one exists and access is denied
		/// otherwise. With those rights and a published revision present, the user may be asked to
		/// choose. With no published revision, the latest is used. Returns null when the item is
		/// missing, access is denied or the user cancels.
		/// </summary>
		private Core.VaultItem ObtainProperties(string path, bool getLastPublished, bool allowInteraction, ref bool cancelled)
        {
            if (!Core.Vault.Exists(path, null))
            {
                return null;
            }

            SecurityPermission permission;

            if (!HasPotentialOpenPermission(path, true, out permission)) // We just need to be able to see if we have the file or not
            {
                if (allowInteraction)
                {
                    OnPermissionDenied(permission);
                    cancelled = true;
                }
                return null;
            }

            // An explicit revision or "?l" suffix is fetched exactly, with no published filter.
            if (path.Contains("?"))
            {
                return DoObtainProperties(path, false);
            }

            Core.VaultItem publishedItem = new Core.VaultItem();
            publishedItem.IsPublished = true;
            // Checks whether any published revision of the item exists.
            bool publishedExists = Core.Vault.Exists(path, publishedItem);

            if (!HasPotentialOpenPermission(path, false, out permission))
            {
                // They may only have access to a published file, let's check

                if (publishedExists)
                {
                    getLastPublished = true;
                }
                else
                {
                    if (allowInteraction)
                    {
                        OnPermissionDenied(permission);
                        cancelled = true;
                    }
                    return null;
                }
            }
            else if (publishedExists)
            {
                if (allowInteraction)
                {
                    // When the newest revision is already published, latest and published are the
                    // same, so the user is only asked when they differ. Without interaction the
                    // caller's getLastPublished stands.
                    Core.VaultItem item = Core.Vault.Get(path, Core.VaultItem.Property.IsPublished);
                    if (!item.IsPublished)
                    {
                        if (new Core.Workflow().HasPublishedWorkflowState)
                        {
                            SelectRevisionResult result = OnSelectingRevision(path);
                            getLastPublished = (result == SelectRevisionResult.Published);
                            if (result == SelectRevisionResult.Cancel)
                            {
                                cancelled = true;
                                return null;
                            }
                        }
                    }
                }
            }
            else
            {
                // There is no published item so we must have the right permission
                getLastPublished = false;
            }
            return DoObtainProperties(path, getLastPublished);
        }

        /// <summary>
        /// Adds an IsPublished filter when the published revision is wanted. Returns null when no
        /// matching item exists, and otherwise the item with the CachedProperties fields.
        /// </summary>
        private Core.VaultItem DoObtainProperties(string path, bool getLastPublished)
        {
            Core.VaultItem searchItem = new Core.VaultItem();
            if (getLastPublished)
            {
                searchItem.IsPublished = true;
            }

            Core.VaultItem item = null;


            if (Core.Vault.Exists(path, searchItem))
            {
                item = Core.Vault.Get(path,
                                                    CachedProperties,
                                                    searchItem);
            }

            return item;
        }


        /// <summary>
        /// A deleted item produces no file. At the head revision, a valid draft of the current
        /// user's takes precedence over vault data. Otherwise the file data for the exact revision
        /// is fetched, for example "…/a.txt?r6", and written over the temp file, which
        /// FileMode.Create truncates first.
        /// </summary>
        private bool CreateTempFile(string librarianPath, Core.VaultItem item)
        {
            if (item.IsDeleted)
            {
                return false; // Not a valid item to create from
            }

            string fsPath;

            if (item.Revision == item.HeadRevision)
            {
                // Try to get from the drafts directory
                if (CopyFromDraft(librarianPath))
                {
                    return true;
                }
            }

            {
                string newPath = item.Path + "?r" + item.Revision;
                Core.VaultItem item2 = Core.Vault.Get(newPath, Core.VaultItem.Property.FileData);
                if (item2 is null)
                {
                    return false;
                }

                // Write it to the file
                fsPath = _fileSystemPaths[librarianPath];
                using (FileStream fileStream = new FileStream(fsPath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    fileStream.Write(item2.FileData, 0, item2.FileData.Length);
                }
            }

            return true;
        }

        /// <summary>
        /// Names the draft after the item id plus the extension of the path without its suffix. For
        /// example, id 42 and "…/plan.xlsx?r3" give "42.xlsx" in the draft directory. Because the
        /// name uses the id, drafts survive renames. It fails only when the draft directory cannot
        /// be resolved.
        /// </summary>
        private bool GenerateDraftFileName(string librarianPath, int itemID, out string path)
        {
            path = null;

            string basePath = librarianPath.Contains("?") ?
                    librarianPath.Substring(0, librarianPath.IndexOf('?')) :
                    librarianPath;

            string filename = itemID.ToString() + System.IO.Path.GetExtension(basePath);

            string directory = DraftDirectory;

            if (string.IsNullOrEmpty(directory))
            {
                return false;
            }

            path = System.IO.Path.Combine(directory, filename);

            return true;
        }

        #endregion Private Methods
    }
}
