/*
 * Callers set the properties, call `Open` or `Save`, and read `FileName`, `FileNames` and
 * `VaultOverwriteResult` afterwards. Each showing raises `OnVisibleChanged`, which runs `Prepare`
 * to rebuild the title, filters, proposed name and start folder; selecting the first filter then
 * lists that folder through `Navigate`. `Navigate` builds the items from the vault or the disk,
 * and only on success replaces the list and `_folder`. `Accept` resolves typed or picked names
 * against `_folder` and checks existence and overwrites. Only when every name passes does it store
 * the paths and set `DialogResult`, which closes the dialog. Views and folders are kept per kind
 * and name in one XML file of the user.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Seagull.Framework.Controls;
using Seagull.Librarian.Core;
using Seagull.Librarian.Properties;

namespace Seagull.Librarian
{
    /// <summary>
    /// Dialog to open or save files of local folders and, with ShowVault, of the vault
    /// ("lib://..."). It lists the folders of the current folder and its files that match the
    /// chosen filter; names typed or picked are taken relative to that folder. The view and the
    /// last folder are remembered per user under names the caller gives.
    /// </summary>
    public class FileDialog : FrameworkForm
    {
        /// <summary>
        /// These image indexes also tell folder items from file items throughout the dialog and are
        /// the first sort key, so folders come before files.
        /// </summary>
        private const int FolderImage = 0;
        private const int FileImage = 1;

        /// <summary>
        /// These are the vault properties asked for each item, matching the Modified and Size
        /// columns.
        /// </summary>
        private static readonly VaultItem.Property[] ListedProperties =
        {
            VaultItem.Property.ModifiedTime,
            VaultItem.Property.Size
        };

        private readonly TextBox _textBoxFolder = new TextBox { Name = "textBoxFolder", Width = 360 };
        private readonly Button _buttonUp = new Button { Name = "buttonUp", Image = Resources.GoToParentFolder, Size = new Size(28, 23) };
        private readonly Button _buttonDocuments = new Button { Name = "buttonDocuments", Text = Resources.documents, AutoSize = true };
        private readonly Button _buttonVault = new Button { Name = "buttonVault", Text = Constants.VaultRootString, AutoSize = true };
        private readonly ComboBox _comboBoxView = new ComboBox { Name = "comboBoxView", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ListView _listViewFiles = new ListView { Name = "listViewFiles", Dock = DockStyle.Fill, View = View.Details, HideSelection = false, FullRowSelect = true };
        private readonly TextBox _textBoxFileName = new TextBox { Name = "textBoxFileName", Dock = DockStyle.Fill };
        private readonly ComboBox _comboBoxFilter = new ComboBox { Name = "comboBoxFilter", Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Button _buttonOK = new Button { Name = "buttonOK" };
        /// <summary>
        /// Its `DialogResult` closes the dialog as Cancel without running `Accept`, so `_fileNames`
        /// keeps its earlier value.
        /// </summary>
        private readonly Button _buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };

        /// <summary>
        /// This holds one array of patterns per entry of the filter combo box, at the same index.
        /// </summary>
        private readonly List<string[]> _filterPatterns = new List<string[]>();
        /// <summary>
        /// Never null: it is empty until a name is set or accepted.
        /// </summary>
        private string[] _fileNames = new string[0];
        /// <summary>
        /// The folder currently listed; null until `Prepare` first sets it.
        /// </summary>
        private string _folder;
        /// <summary>
        /// The name part of the proposed `FileName`, kept for the vault overwrite prompt; null when
        /// no name was proposed.
        /// </summary>
        private string _savedName;
        private bool _saving;

        public FileDialog()
        {
            // Only these two checks start on; every other flag starts false.
            CheckPathExists = true;
            OverwritePrompt = true;

            ClientSize = new Size(640, 420);
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            ImageList small = new ImageList { ImageSize = new Size(16, 16), ColorDepth = ColorDepth.Depth32Bit };
            ImageList large = new ImageList { ImageSize = new Size(32, 32), ColorDepth = ColorDepth.Depth32Bit };
            // Both lists get the same images in the same order, so `FolderImage` and `FileImage`
            // index either size.
            foreach (ImageList images in new[] { small, large })
            {
                images.Images.Add(Resources.DirectoryIcon);
                images.Images.Add(Resources.document);
            }
            _listViewFiles.SmallImageList = small;
            _listViewFiles.LargeImageList = large;
            _listViewFiles.Columns.Add(Resources._Name, 300);
            _listViewFiles.Columns.Add(Resources._Modified, 150);
            _listViewFiles.Columns.Add(Resources._Size, 100, HorizontalAlignment.Right);
            _listViewFiles.SelectedIndexChanged += (sender, e) => ShowSelectedNames();
            _listViewFiles.ItemActivate += (sender, e) => ActivateSelected();

            _comboBoxView.Items.AddRange(new object[] { Resources._Details, Resources._List, Resources._SmallIcons, Resources._Icons });
            _comboBoxView.SelectedIndex = 0;
            // `Views` follows the order of the combo box entries, so the selected index maps
            // straight to a view.
            _comboBoxView.SelectedIndexChanged += (sender, e) => _listViewFiles.View = Views[_comboBoxView.SelectedIndex];

            _textBoxFolder.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    // The typed folder is listed only on Enter; `Navigate` ignores empty text, so
                    // a blank box does nothing.
                    e.SuppressKeyPress = true;
                    Navigate(_textBoxFolder.Text.Trim());
                }
            };
            _buttonUp.Click += (sender, e) =>
            {
                // `GetParent` gives null at a root or for a path it cannot read, and then the
                // button does nothing.
                string parent = GetParent(_folder);
                if (parent != null)
                {
                    Navigate(parent);
                }
            };
            _buttonDocuments.Click += (sender, e) => Navigate(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
            _buttonVault.Click += (sender, e) => Navigate(Constants.VaultRootString);
            _comboBoxFilter.SelectedIndexChanged += (sender, e) =>
            {
                // The index is -1 when no filter is selected, for example after the items are
                // cleared, and then nothing is listed.
                if (_comboBoxFilter.SelectedIndex >= 0)
                {
                    Navigate(_folder);
                }
            };
            _buttonOK.Click += (sender, e) => Accept();

            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = false };
            top.Controls.AddRange(new Control[] { _buttonUp, _textBoxFolder, _buttonDocuments, _buttonVault, _comboBoxView });

            TableLayoutPanel bottom = new TableLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, ColumnCount = 3, RowCount = 2 };
            bottom.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            bottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            bottom.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            bottom.Controls.Add(new Label { Text = Resources._Name + ":", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            bottom.Controls.Add(_textBoxFileName, 1, 0);
            bottom.Controls.Add(_buttonOK, 2, 0);
            bottom.Controls.Add(new Label { Text = Resources._Type + ":", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            bottom.Controls.Add(_comboBoxFilter, 1, 1);
            bottom.Controls.Add(_buttonCancel, 2, 1);

            // Docking runs from the last control added backwards, so top and bottom take their
            // edges first and the file list, added first, fills the space between them.
            Controls.Add(_listViewFiles);
            Controls.Add(top);
            Controls.Add(bottom);
            AcceptButton = _buttonOK;
            CancelButton = _buttonCancel;
        }

        /// <summary>
        /// This has the same order as the view combo box, and `LoadViewSettings` maps a stored view
        /// back to its index through it.
        /// </summary>
        private static readonly View[] Views = { View.Details, View.List, View.SmallIcon, View.LargeIcon };

        #region Properties

        /// <summary>
        /// Pairs of description and patterns, as "Labels (*.btw)|*.btw|All (*.*)|*.*".
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// Extension given to a chosen name that has none.
        /// </summary>
        public string DefaultExt { get; set; }

        /// <summary>
        /// Whether the vault can be browsed.
        /// </summary>
        public bool ShowVault { get; set; }

        /// <summary>
        /// Whether Open accepts existing files only.
        /// </summary>
        public bool CheckFileExists { get; set; }

        /// <summary>
        /// Whether Save accepts files in existing folders only.
        /// </summary>
        public bool CheckPathExists { get; set; }

        /// <summary>
        /// Whether Save asks before a file is replaced.
        /// </summary>
        public bool OverwritePrompt { get; set; }

        /// <summary>
        /// Whether Open lets several files be chosen.
        /// </summary>
        public bool Multiselect { get; set; }

        /// <summary>
        /// The folder shown first, when it exists.
        /// </summary>
        public string InitialDirectory { get; set; }

        /// <summary>
        /// The chosen file (the first, with several); set beforehand, the name proposed.
        /// </summary>
        public string FileName
        {
            // This returns an empty string, never null, when no file is chosen.
            get { return _fileNames.FirstOrDefault() ?? string.Empty; }
            // Setting null or empty clears every chosen name; any other value becomes the only
            // one.
            set { _fileNames = string.IsNullOrEmpty(value) ? new string[0] : new[] { value }; }
        }

        public string[] FileNames
        {
            // The caller gets a copy, so changing it does not change the dialog's names.
            get { return (string[])_fileNames.Clone(); }
        }

        /// <summary>
        /// What the user answered when the chosen file would replace a vault file.
        /// </summary>
        public VaultOverwritePrompt.VaultDialogResults VaultOverwriteResult { get; private set; }

        /// <summary>
        /// Title used in place of the one of the dialog's mode.
        /// </summary>
        internal string Title { get; set; }

        /// <summary>
        /// Whether folders are chosen instead of files.
        /// </summary>
        internal bool FoldersOnly { get; set; }

        #endregion

        #region Public Methods

        public DialogResult Open()
        {
            return Run(false, null);
        }

        public DialogResult Save()
        {
            return Run(true, null);
        }

        /// <summary>
        /// Loads what the dialog shows (the vault access and the images) ahead of the first use.
        /// </summary>
        public static void LoadDependencies()
        {
            // This runs the static constructor of `Vault` now and reads both images, so that work
            // is done before the dialog first opens.
            RuntimeHelpers.RunClassConstructor(typeof(Vault).TypeHandle);
            GC.KeepAlive(Resources.DirectoryIcon);
            GC.KeepAlive(Resources.document);
        }

        public void LoadViewSettings(string name)
        {
            View view;
            // Text that does not parse, or a view not in `Views`, is ignored. A missing file gives
            // null and fails the parse, so the current view stays.
            if (Enum.TryParse(ReadSetting("View", name), out view) && Array.IndexOf(Views, view) >= 0)
            {
                _comboBoxView.SelectedIndex = Array.IndexOf(Views, view);
            }
        }

        public void SaveViewSettings(string name)
        {
            // The enum name, such as "Details", is stored, which is the text `LoadViewSettings`
            // parses back.
            WriteSetting("View", name, _listViewFiles.View.ToString());
        }

        /// <summary>
        /// Makes the folder last remembered under the name the initial directory.
        /// </summary>
        public void LoadPathSettings(string name)
        {
            string folder = ReadSetting("Path", name);
            // Only a remembered folder replaces `InitialDirectory`; whether it still exists is
            // checked in `Prepare`.
            if (!string.IsNullOrEmpty(folder))
            {
                InitialDirectory = folder;
            }
        }

        /// <summary>
        /// Remembers the folder shown last under the name.
        /// </summary>
        public void SavePathSettings(string name)
        {
            // `_folder` is null if the dialog was never shown, and then nothing is written.
            if (_folder != null)
            {
                WriteSetting("Path", name, _folder);
            }
        }

        #endregion

        internal DialogResult Run(bool saving, IWin32Window owner)
        {
            // `_saving` is read by `Prepare` during the showing and by `Accept`.
            _saving = saving;
            return owner == null ? ShowDialog() : ShowDialog(owner);
        }

        /// <summary>
        /// Sets the dialog up for its mode each time it is shown.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // This runs on every showing, so properties changed between two runs take effect;
            // hiding does nothing.
            if (Visible)
            {
                Prepare();
            }
            base.OnVisibleChanged(e);
        }

        private void Prepare()
        {
            // Folder mode overrides Save mode for the title, the OK text and multiple selection.
            bool saving = _saving && !FoldersOnly;
            Text = Title ?? (FoldersOnly ? Resources.browseForFolder_Title : saving ? Resources.saveDialogTitle : Resources.openDialogTitle);
            _buttonOK.Text = FoldersOnly ? Resources.OK : saving ? Resources.save : Resources.open;
            _buttonVault.Visible = ShowVault;
            _listViewFiles.MultiSelect = Multiselect && !saving && !FoldersOnly;
            // The result is reset on each showing, so it reports only a prompt answered in this
            // run.
            VaultOverwriteResult = VaultOverwritePrompt.VaultDialogResults.None;

            _filterPatterns.Clear();
            _comboBoxFilter.Items.Clear();
            // Example: "Labels (*.btw)|*.btw|All (*.*)|*.*" splits into four parts, read as the
            // pairs 0–1 and 2–3. An odd last part has no pattern and is dropped.
            string[] parts = (string.IsNullOrEmpty(Filter) ? Resources.allFileFilter : Filter).Split('|');
            for (int i = 0; i + 1 < parts.Length; i += 2)
            {
                _comboBoxFilter.Items.Add(parts[i]);
                // "*.btw; *.btl" gives the two trimmed patterns "*.btw" and "*.btl".
                _filterPatterns.Add(parts[i + 1].Split(';').Select(p => p.Trim()).ToArray());
            }
            _comboBoxFilter.Enabled = !FoldersOnly;

            string fileName = FileName;
            // Only the last part of the proposed path is shown; its folder is used to choose the
            // start.
            _savedName = string.IsNullOrEmpty(fileName) ? null : GetName(fileName);
            _textBoxFileName.Text = FoldersOnly ? string.Empty : _savedName ?? string.Empty;
            _textBoxFileName.Enabled = !FoldersOnly;

            // The start is the first candidate that is not empty, is allowed (vault paths need
            // `ShowVault`) and exists. Example: with no `InitialDirectory` and `FileName`
            // "C:\Labels\a.btw", the start is "C:\Labels" if that folder exists.
            string start = new[] { InitialDirectory, FoldersOnly ? fileName : GetParent(fileName), Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) }
                .FirstOrDefault(f => !string.IsNullOrEmpty(f) && (ShowVault || !IsVault(f)) && SeagullDirectory.Exists(f));
            // With no candidate left, the process's current directory is used.
            _folder = start ?? Directory.GetCurrentDirectory();
            if (_comboBoxFilter.Items.Count > 0)
            {
                // Selecting the first filter lists the start folder.
                _comboBoxFilter.SelectedIndex = 0;
            }
            else
            {
                // No filter entry means `Matches` lets every file through, so the folder is listed
                // directly.
                Navigate(_folder);
            }
        }

        #region Listing

        /// <summary>
        /// Lists the folder; on failure the user is told and the listing stays as it was.
        /// </summary>
        private bool Navigate(string folder)
        {
            // A vault path while `ShowVault` is off is refused without a message.
            if (string.IsNullOrEmpty(folder) || (IsVault(folder) && !ShowVault))
            {
                return false;
            }

            // Items are built in a separate list, so a failure part way leaves the shown list and
            // `_folder` unchanged.
            List<ListViewItem> items = new List<ListViewItem>();
            try
            {
                if (IsVault(folder))
                {
                    // In folder mode, the vault is asked to leave files out.
                    ListingFlags flags = ListingFlags.HideDeleted | (FoldersOnly ? ListingFlags.HideFiles : 0);
                    // Folders are always kept; files are kept only when they match the chosen
                    // filter.
                    foreach (VaultItem item in Vault.GetDirectoryListing(folder, flags, ListedProperties).Where(i => i.IsDirectory || Matches(i.Name)))
                    {
                        VaultViewItem viewItem = new VaultViewItem(item, item.IsDirectory ? FolderImage : FileImage);
                        viewItem.SubItems.Add(item.ModifiedTime.ToString("g"));
                        // "N0" adds group separators, so 12345 shows as "12,345" in an English
                        // culture.
                        viewItem.SubItems.Add(item.IsDirectory ? string.Empty : item.Size.ToString("N0"));
                        items.Add(viewItem);
                    }
                }
                else
                {
                    DirectoryInfo directory = new DirectoryInfo(folder);
                    foreach (DirectoryInfo subfolder in directory.GetDirectories())
                    {
                        items.Add(new ListViewItem(new[] { subfolder.Name, subfolder.LastWriteTime.ToString("g"), string.Empty }, FolderImage));
                    }
                    if (!FoldersOnly)
                    {
                        // Local files are skipped in folder mode, while subfolders are always
                        // listed.
                        foreach (FileInfo file in directory.GetFiles().Where(f => Matches(f.Name)))
                        {
                            items.Add(new ListViewItem(new[] { file.Name, file.LastWriteTime.ToString("g"), file.Length.ToString("N0") }, FileImage));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // The false result lets callers such as `Accept` keep the typed text when a folder
                // cannot be opened.
                Support.HandleException(exception);
                return false;
            }

            _folder = folder;
            _textBoxFolder.Text = folder;
            _listViewFiles.BeginUpdate();
            _listViewFiles.Items.Clear();
            // Folders sort before files because their image index is 0; within each group, names
            // sort in the current culture, ignoring case.
            _listViewFiles.Items.AddRange(items.OrderBy(i => i.ImageIndex).ThenBy(i => i.Text, StringComparer.CurrentCultureIgnoreCase).ToArray());
            _listViewFiles.EndUpdate();
            return true;
        }

        /// <summary>
        /// Whether the file name matches a pattern of the chosen filter ("*" any text, "?" one
        /// character, case ignored); everything matches without a filter.
        /// </summary>
        private bool Matches(string name)
        {
            int index = _comboBoxFilter.SelectedIndex;
            if (index < 0 || index >= _filterPatterns.Count)
            {
                return true;
            }
            // `Regex.Escape` turns "*" into "\*" and "?" into "\?", which are then replaced by
            // ".*" and ".". Example: "*.btw" becomes "^.*\.btw$", which matches "Label.BTW" but
            // not "a.btw.bak".
            return _filterPatterns[index].Any(p => Regex.IsMatch(name, "^" + Regex.Escape(p).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase));
        }

        private void ShowSelectedNames()
        {
            if (FoldersOnly)
            {
                return;
            }
            // Only file items count, so selecting only folders leaves the typed name as it was.
            string[] names = _listViewFiles.SelectedItems.Cast<ListViewItem>().Where(i => i.ImageIndex == FileImage).Select(i => i.Text).ToArray();
            if (names.Length == 1)
            {
                _textBoxFileName.Text = names[0];
            }
            else if (names.Length > 1)
            {
                // Several names are written quoted, as "a.btw" "b.btw", which is the form `Accept`
                // splits again.
                _textBoxFileName.Text = string.Join(" ", names.Select(n => "\"" + n + "\""));
            }
        }

        private void ActivateSelected()
        {
            // Activating with no item or several items selected does nothing.
            if (_listViewFiles.SelectedItems.Count != 1)
            {
                return;
            }
            ListViewItem item = _listViewFiles.SelectedItems[0];
            if (item.ImageIndex == FolderImage)
            {
                // A folder opens as the new listing; a file is put in the name box and accepted at
                // once.
                Navigate(Combine(_folder, item.Text));
            }
            else
            {
                _textBoxFileName.Text = item.Text;
                Accept();
            }
        }

        #endregion

        /// <summary>
        /// Takes the chosen names if they pass the dialog's checks; a name of an existing folder
        /// opens that folder instead.
        /// </summary>
        private void Accept()
        {
            if (FoldersOnly)
            {
                // Folder mode takes the selected subfolder, or the current folder when nothing is
                // selected, without any existence check.
                ListViewItem selected = _listViewFiles.SelectedItems.Cast<ListViewItem>().FirstOrDefault();
                _fileNames = new[] { selected == null ? _folder : Combine(_folder, selected.Text) };
                DialogResult = DialogResult.OK;
                return;
            }

            string text = _textBoxFileName.Text.Trim();
            // Quoted names are taken one by one; text without quotes is one name, so a single name
            // with spaces needs no quotes.
            MatchCollection quoted = Regex.Matches(text, "\"([^\"]+)\"");
            string[] names = quoted.Count > 0 ? quoted.Cast<Match>().Select(m => m.Groups[1].Value).ToArray() : new[] { text };
            // An empty name box does nothing.
            if (names[0].Length == 0)
            {
                return;
            }
            // A single name of an existing folder opens it; the name box is cleared only when
            // listing that folder succeeded.
            if (names.Length == 1 && SeagullDirectory.Exists(Combine(_folder, names[0])))
            {
                if (Navigate(Combine(_folder, names[0])))
                {
                    _textBoxFileName.Text = string.Empty;
                }
                return;
            }

            List<string> paths = new List<string>();
            foreach (string name in names)
            {
                // Full local or vault paths are kept as typed, and other names are placed in the
                // current folder.
                string path = Combine(_folder, name);
                // The leading dot is trimmed, so `DefaultExt` "btw" and ".btw" both give
                // "name.btw"; a name that already has an extension keeps it.
                if (!string.IsNullOrEmpty(DefaultExt) && string.IsNullOrEmpty(Path.GetExtension(name)))
                {
                    path += "." + DefaultExt.TrimStart('.');
                }

                // The first name that fails a check returns at once, so the dialog stays open and
                // none of the names is taken.
                bool exists = FileExists(path);
                if (!_saving && CheckFileExists && !exists)
                {
                    Support.ShowMessage(path + Environment.NewLine + Resources.notFound, MessageBoxIcon.Warning);
                    return;
                }
                if (_saving && CheckPathExists && !SeagullDirectory.Exists(GetParent(path)))
                {
                    Support.ShowMessage(GetParent(path) + Environment.NewLine + Resources.notFound, MessageBoxIcon.Warning);
                    return;
                }
                if (_saving && exists && OverwritePrompt)
                {
                    // A vault file gets the vault prompt, whose answer is kept for the caller; any
                    // answer other than `OverwriteFile` keeps the dialog open.
                    if (IsVault(path))
                    {
                        VaultOverwriteResult = VaultOverwritePrompt.Show(this, path, _savedName ?? name);
                        if (VaultOverwriteResult != VaultOverwritePrompt.VaultDialogResults.OverwriteFile)
                        {
                            return;
                        }
                    }
                    else if (MessageBox.Show(this, path + Environment.NewLine + Resources.fileReplacePrompt, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    {
                        return;
                    }
                }
                paths.Add(path);
            }

            // Reached only when every name passed its checks.
            _fileNames = paths.ToArray();
            DialogResult = DialogResult.OK;
        }

        #region Paths

        private static bool IsVault(string path)
        {
            return RepositoryClientSupport.GetPathType(path) == RepositoryClientSupport.PathType.Vault;
        }

        private static bool FileExists(string path)
        {
            // A vault lookup that throws counts as a missing file.
            if (!IsVault(path))
            {
                return File.Exists(path);
            }
            try
            {
                return Vault.Exists(path);
            }
            catch (Exception)
            {
                // No vault database to ask.
                return false;
            }
        }

        /// <summary>
        /// The name in the folder; a full local or vault path is taken as it is.
        /// </summary>
        private static string Combine(string folder, string name)
        {
            if (IsVault(name) || Path.IsPathRooted(name))
            {
                return name;
            }
            // A vault folder is joined with a single "/", whether or not it already ends with one.
            if (IsVault(folder))
            {
                return folder.EndsWith("/") ? folder + name : folder + "/" + name;
            }
            // Local folders use `Path.Combine`.
            return Path.Combine(folder, name);
        }

        /// <summary>
        /// The folder holding the path; null for a root or no path.
        /// </summary>
        private static string GetParent(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            try
            {
                // `Path.GetDirectoryName` gives null for a root such as "C:\", and a text it
                // cannot read as a path also gives null through the catch.
                return IsVault(path) ? Vault.GetParentPath(path) : Path.GetDirectoryName(path);
            }
            catch (Exception)
            {
                // Not a path.
                return null;
            }
        }

        private static string GetName(string path)
        {
            // A vault path keeps the text after its last "/", so ".../Labels/a.btw" gives "a.btw".
            return IsVault(path) ? path.Substring(path.TrimEnd('/').LastIndexOf('/') + 1) : Path.GetFileName(path);
        }

        #endregion

        #region Settings

        /// <summary>
        /// The user's dialog settings: &lt;FileDialog&gt;&lt;View Name="..."&gt;Details&lt;/View&gt;&lt;Path Name="..."&gt;folder&lt;/Path&gt;...
        /// </summary>
        internal static string SettingsFile
        {
            // One file in the user's roaming application data holds the settings for every name
            // and kind.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Seagull", "Librarian", "FileDialog.xml"); }
        }

        private static string ReadSetting(string kind, string name)
        {
            if (!File.Exists(SettingsFile))
            {
                return null;
            }
            // This returns null when the file is missing or holds no element of that kind and
            // name; with several, the first one wins.
            return XDocument.Load(SettingsFile).Root.Elements(kind).Where(e => (string)e.Attribute("Name") == name).Select(e => e.Value).FirstOrDefault();
        }

        private static void WriteSetting(string kind, string name, string value)
        {
            // The first write creates the file with an empty root element.
            XDocument settings = File.Exists(SettingsFile) ? XDocument.Load(SettingsFile) : new XDocument(new XElement("FileDialog"));
            // Any earlier entry of the same kind and name is removed first, so each pair keeps one
            // value.
            settings.Root.Elements(kind).Where(e => (string)e.Attribute("Name") == name).Remove();
            settings.Root.Add(new XElement(kind, new XAttribute("Name", name), value));
            // The folder is created before saving, since the file may never have been written
            // before.
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            settings.Save(SettingsFile);
        }

        #endregion
    }
}
