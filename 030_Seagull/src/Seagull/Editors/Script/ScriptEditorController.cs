/*
 * Builds and runs the script editor window: the constructor creates the editor, the library
 * options panel, the assistant and the navigator tree and wires their events, and every command
 * after that acts on _activeDocument. Each tree node carries its ScriptDocumentItem in Tag;
 * choosing a node runs ShowDocument, which first writes the editor's text back into the document
 * being left and then loads the new one with _loading set so loading is not taken as an edit.
 * Editing commands need a script document, library commands a library document and a
 * ScriptLibraryFile. Adding, renaming and removing a library keeps three views in step: the
 * document folders, the tree nodes and the assistant's library list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Seagull.Editors.Script.Utility;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// A side pane of the editor window: its control, and whether it is offered at all.
    /// </summary>
    public class ToolboxPanel
    {
        /// <summary>
        /// Internal, so only this assembly makes panels; a new panel starts offered.
        /// </summary>
        internal ToolboxPanel(Control control)
        {
            Control = control;
            IsVisible = true;
        }

        public Control Control { get; private set; }

        public bool IsVisible { get; set; }
    }

    /// <summary>
    /// Runs the script editor window. The host hands in the documents (DocumentRootFolder), the
    /// script assistant items (ScriptAssistantRootFolder), the library store and the file browser.
    /// Choosing a document in the navigator shows it in the editor; the window's menus act through
    /// the methods here.
    /// </summary>
    public class ScriptEditorController
    {
        #region Fields

        private readonly ScriptEditorForm _form;
        private readonly ScriptEditorUserControl _editor;
        private readonly ScriptAssistantUserControl _assistant;
        private readonly ScriptLibrariesFolderOptionsUserControl _libraryOptions;
        private readonly TreeView _navigator;
        /// <summary>
        /// Borderless form that holds both the editor and the library options; ShowDocument makes
        /// at most one of them visible.
        /// </summary>
        private readonly Form _documentForm;
        /// <summary>
        /// Replaced by the ViewOptions setter, which also hands the new object to the editor so
        /// both share it.
        /// </summary>
        private ViewOptions _viewOptions;
        private ScriptDocumentFolder _documentRootFolder;
        private ScriptAssistantFolder _scriptAssistantRootFolder;
        /// <summary>
        /// The document or folder last chosen in the navigator, null when nothing is; every command
        /// tests it before acting.
        /// </summary>
        private ScriptDocumentItem _activeDocument;

        /// <summary>
        /// True while a document's text is put into the editor, so that loading is no edit.
        /// </summary>
        private bool _loading;

        #endregion

        #region Events

        public event EventHandler<ScriptEditorEventArgs> SelectedDocumentChanged;
        public event EventHandler<EditorCaratPositionChangedEventArgs> EditorCaratPositionChanged;
        public event EventHandler ScriptLibraryStatusChanged;

        #endregion

        #region Constructor

        public ScriptEditorController(ScriptEditorForm form)
        {
            _form = form;
            IncrementalFindEnabled = true;

            _viewOptions = new ViewOptions();
            _editor = new ScriptEditorUserControl(this);
            _editor.Dock = DockStyle.Fill;
            // Hidden until a script is chosen; ShowDocument sets its visibility from then on.
            _editor.Visible = false;
            _editor.ViewOptions = _viewOptions;
            _editor.DocumentChanged += Editor_DocumentChanged;
            // Forwarded with this controller, not the editor, as sender.
            _editor.CaratPositionChanged += (sender, e) => Raise(EditorCaratPositionChanged, e);
            // IsProtected follows the editor and is passed on with each SelectedDocumentChanged.
            _editor.ProtectedChanged += (sender, e) => IsProtected = e.IsProtected;

            _libraryOptions = new ScriptLibrariesFolderOptionsUserControl(this);
            _libraryOptions.Visible = false;
            // The panel's links lead to the same public methods a menu can call.
            _libraryOptions.AddNewScriptLibraryLinkClicked += (sender, e) => AddNewLibrary();
            _libraryOptions.AddExistingScriptLibraryLinkClicked += (sender, e) => AddExistingLibrary();

            _documentForm = new Form();
            _documentForm.FormBorderStyle = FormBorderStyle.None;
            _documentForm.Controls.Add(_editor);
            // The library options are not docked; AdjustControlsSize sizes them when the document
            // area changes.
            _documentForm.Controls.Add(_libraryOptions);

            _assistant = new ScriptAssistantUserControl();
            _assistant.Dock = DockStyle.Fill;
            _assistant.Insert += Assistant_Insert;
            ScriptAssistant = new ToolboxPanel(_assistant);

            _navigator = new TreeView();
            _navigator.Dock = DockStyle.Fill;
            // Keeps the chosen node highlighted while the tree has no focus.
            _navigator.HideSelection = false;
            _navigator.BeforeSelect += Navigator_BeforeSelect;
            // Every node made by CreateNode carries its item in Tag, so the cast holds; a null
            // node leaves nothing chosen.
            _navigator.AfterSelect += (sender, e) => ShowDocument(e.Node == null ? null : (ScriptDocumentItem)e.Node.Tag);
            ScriptNavigator = new ToolboxPanel(_navigator);
        }

        #endregion

        #region Properties set by the host and the window

        public ToolboxPanel ScriptAssistant { get; private set; }

        public ToolboxPanel ScriptNavigator { get; private set; }

        /// <summary>
        /// The window that owns the find and replace window.
        /// </summary>
        public IWin32Window Container
        {
            get { return _form; }
        }

        public IFileBrowser FileBrowser { get; set; }

        public IScriptLibraryFile ScriptLibraryFile
        {
            // Kept on the assistant, so the controller and the assistant always use the same
            // library file object.
            get { return _assistant.ScriptLibraryFile; }
            set { _assistant.ScriptLibraryFile = value; }
        }

        /// <summary>
        /// Folder new libraries are created in; AddNewLibrary treats null as empty, which gives a
        /// bare file name.
        /// </summary>
        public string ScriptLibrariesFolderPath { get; set; }

        public bool IncrementalFindEnabled { get; set; }

        public bool IsProtected { get; set; }

        /// <summary>
        /// The documents shown in the navigator; setting it shows the new tree with nothing chosen.
        /// </summary>
        public ScriptDocumentFolder DocumentRootFolder
        {
            get { return _documentRootFolder; }
            set
            {
                _documentRootFolder = value;
                _navigator.BeginUpdate();
                _navigator.Nodes.Clear();
                if (value != null)
                {
                    // Only top-level items are added here; CreateNode builds each folder's
                    // children itself.
                    foreach (ScriptDocumentItem item in value.Items)
                    {
                        _navigator.Nodes.Add(CreateNode(item));
                    }
                }
                _navigator.EndUpdate();
                // Saves the editor's text into the document of the old tree that was active, then
                // leaves nothing chosen and both panes hidden.
                ShowDocument(null);
            }
        }

        /// <summary>
        /// The script assistant's items. Setting it also adds the project's script libraries (by
        /// edition) and makes every snippet item insertable by its snippet name.
        /// </summary>
        public ScriptAssistantFolder ScriptAssistantRootFolder
        {
            get { return _scriptAssistantRootFolder; }
            set
            {
                _scriptAssistantRootFolder = value;
                // A null root is stored, but the assistant and the editor keep their previous
                // items.
                if (value != null)
                {
                    // Built from DocumentRootFolder, so the library list stays empty unless that
                    // was set first.
                    _assistant.ScriptLibrariesList = LibraryDocuments().Select(item => item.Name).ToList();
                    _assistant.RootFolder = value;
                    _editor.UpdateSnippetsList(value.GetFlattenedList());
                }
            }
        }

        public ViewOptions ViewOptions
        {
            get { return _viewOptions; }
            set
            {
                _viewOptions = value;
                _editor.ViewOptions = value;
            }
        }

        /// <summary>
        /// Shows or hides line numbers and stores the choice with the other view options.
        /// </summary>
        public bool ShowLineNumbers
        {
            get { return _viewOptions.ShowLineNumbers; }
            set
            {
                _viewOptions.ShowLineNumbers = value;
                // Every view option is stored, not only this one, before the editor is updated
                // with them.
                _viewOptions.SaveAllValues();
                _editor.UpdateViewSettings(_viewOptions);
            }
        }

        #endregion

        #region The active document

        public ScriptDocumentItem ActiveDocument
        {
            get { return _activeDocument; }
        }

        public bool ActiveDocumentReadOnly
        {
            // False when nothing is chosen.
            get { return _activeDocument != null && _activeDocument.ReadOnly; }
        }

        /// <summary>
        /// The form that holds the editor, or the library options when the library folder is chosen.
        /// </summary>
        public Form DocumentForm
        {
            get { return _documentForm; }
        }

        /// <summary>
        /// All false while a folder or nothing is chosen, whatever the hidden editor reports.
        /// </summary>
        public bool CanCut { get { return IsEditing && _editor.CanCut; } }
        public bool CanCopy { get { return IsEditing && _editor.CanCopy; } }
        public bool CanPaste { get { return IsEditing && _editor.CanPaste; } }
        public bool CanUndo { get { return IsEditing && _editor.CanUndo; } }
        public bool CanRedo { get { return IsEditing && _editor.CanRedo; } }

        private bool IsEditing
        {
            get { return _activeDocument != null && !_activeDocument.IsFolder; }
        }

        private bool IsLibrary(ScriptDocumentItem item)
        {
            // The flag test lets other flags be set too: Item | ScriptLibraries passes, a folder
            // with the same flag does not.
            return item != null && !item.IsFolder && (item.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries;
        }

        /// <summary>
        /// Puts the editor's text into the document being edited; the caret it had is kept.
        /// </summary>
        public void SaveActiveDocument()
        {
            if (IsEditing)
            {
                // The stored caret is read before Code is set and written back after, so whatever
                // the Code setter does to those values the document keeps the caret it had.
                int anchor = _activeDocument.CaretAnchor, position = _activeDocument.CaretPosition;
                _activeDocument.Code = _editor.EditorText;
                _activeDocument.CaretAnchor = anchor;
                _activeDocument.CaretPosition = position;
            }
        }

        /// <summary>
        /// Keeps the text of the document left, then shows the chosen one: a script in the editor
        /// (with its language, caret and scroll position), the library options for the library
        /// folder, nothing for another folder.
        /// </summary>
        private void ShowDocument(ScriptDocumentItem item)
        {
            // Writes the editor's text into the document being left first; without it, edits to
            // that document would be lost when the editor is loaded with the next.
            SaveActiveDocument();
            _activeDocument = item;
            bool isScript = item != null && !item.IsFolder;
            if (isScript)
            {
                // Editor_DocumentChanged ignores changes while this is set, and the finally clears
                // it even when a step throws.
                _loading = true;
                try
                {
                    _editor.CurrentItemID = item.ID;
                    _editor.Language = item.Language;
                    _editor.ReadOnly = item.ReadOnly;
                    _editor.EditorText = item.Code;
                    // Cleared after the text is loaded so undo cannot go back into the previous
                    // document's text.
                    _editor.ClearUndoBuffer();
                    // Caret and scroll are set after the text, since the positions refer to it.
                    _editor.SetSelection(item.CaretAnchor, item.CaretPosition);
                    _editor.SetVerticalScroll(item.VerticalScrollPosition);
                    _editor.SetHorizontalScroll(item.HorizontalScrollPosition);
                }
                finally
                {
                    _loading = false;
                }
            }
            _editor.Visible = isScript;
            // The library folder shows the options; any other folder, or nothing, shows neither
            // pane.
            _libraryOptions.Visible = item != null && item.IsFolder && (item.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries;
            // Raised for every choice, including null.
            Raise(SelectedDocumentChanged, new ScriptEditorEventArgs(item, IsProtected));
        }

        private void Editor_DocumentChanged(object sender, ScriptEditorEventArgs args)
        {
            // Loading and folders never mark a document; an edit to a script sets both flags, of
            // which SaveScriptLibrary and ReloadLibrary clear only HasChanged.
            if (!_loading && IsEditing)
            {
                _activeDocument.HasChanged = true;
                _activeDocument.IsModified = true;
            }
        }

        private TreeNode CreateNode(ScriptDocumentItem item)
        {
            // A library node shows its file name without folder or extension, unescaped: a name
            // such as C:\Libs\Tools.ext is turned into Tools before unescaping. Other items show
            // their name as stored.
            string text = IsLibrary(item) ? FileHelper.UnEscapeFilenameChars(Path.GetFileNameWithoutExtension(item.Name)) : item.Name;
            TreeNode node = new TreeNode(text);
            // Tag links the node back to its item; BeforeSelect, AfterSelect and FindNode all rely
            // on it.
            node.Tag = item;
            ScriptDocumentFolder folder = item as ScriptDocumentFolder;
            if (folder != null)
            {
                foreach (ScriptDocumentItem child in folder.Items)
                {
                    node.Nodes.Add(CreateNode(child));
                }
            }
            return node;
        }

        /// <summary>
        /// Scripts that are not selectable cannot be chosen; folders always can.
        /// </summary>
        private void Navigator_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Cancelling keeps the old node chosen, so AfterSelect and ShowDocument do not run.
            ScriptDocumentItem item = (ScriptDocumentItem)e.Node.Tag;
            e.Cancel = !item.IsFolder && !item.IsSelectable;
        }

        /// <summary>
        /// Depth-first search by reference, returning the first node whose Tag is the item, or
        /// null; every node is visited in the worst case.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection nodes, ScriptDocumentItem item)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == item)
                {
                    return node;
                }
                TreeNode found = FindNode(node.Nodes, item);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        #endregion

        #region Editing commands

        /// <summary>
        /// These commands go straight to the editor without testing the active document; the Can
        /// properties tell callers when they apply.
        /// </summary>
        public void Undo() { _editor.Undo(); }
        public void Redo() { _editor.Redo(); }
        public void Cut() { _editor.Cut(); }
        public void Copy() { _editor.Copy(); }
        public void Paste() { _editor.Paste(); }
        public void SelectAll() { _editor.SelectAll(); }
        public void IncreaseIndent() { _editor.TextIndentIncrease(); }
        public void DecreaseIndent() { _editor.TextIndentDecrease(); }
        public void CommentLines() { _editor.TextLineComment(); }
        public void UncommentLines() { _editor.TextLineUncomment(); }
        public void Find() { _editor.ShowFindDialog(); }
        public void FindNext() { _editor.FindNext(); }
        public void FindPrevious() { _editor.FindPrevious(); }
        public void FindIncremental() { _editor.ShowFindIncremental(); }
        public void Replace() { _editor.ShowReplaceDialog(); }
        public void GoToLine() { _editor.ShowGotoDialog(); }
        public void Print() { _editor.Print(); }
        public void PrintPreview() { _editor.PrintPreview(); }
        public void CloseFindReplaceWindow() { _editor.CloseFindReplaceWindow(); }

        /// <summary>
        /// Lets the user pick a character and inserts it at the caret.
        /// </summary>
        public void InsertSymbol(IWin32Window owner)
        {
            // ShowCheckOutPromptIfNeeded comes last so a check-out is tried only for a writable
            // script; && skips it otherwise.
            if (!IsEditing || _editor.ReadOnly || !ShowCheckOutPromptIfNeeded())
            {
                return;
            }
            using (Form dialog = new Form())
            {
                ListBox symbols = new ListBox { Dock = DockStyle.Fill, MultiColumn = true, ColumnWidth = 28, Font = new Font(FontFamily.GenericSansSerif, 12f) };
                // Offers '!' up to U+00FF without control characters (U+007F to U+009F) and the
                // no-break space, 189 characters; c reaches U+0100 after the last pass, so the
                // loop ends.
                for (char c = '!'; c <= '\u00ff'; c++)
                {
                    if (!char.IsControl(c) && c != '\u00a0')
                    {
                        symbols.Items.Add(c);
                    }
                }
                // The list has no OK button: a double click is the only way to close with OK, and
                // closing the window otherwise returns Cancel.
                symbols.DoubleClick += (sender, e) => dialog.DialogResult = DialogResult.OK;
                dialog.Text = _form != null ? _form.Text : string.Empty;
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.ClientSize = new Size(420, 260);
                dialog.ShowInTaskbar = false;
                dialog.Controls.Add(symbols);
                // Nothing is inserted unless an item is also selected.
                if (dialog.ShowDialog(owner) == DialogResult.OK && symbols.SelectedItem != null)
                {
                    _editor.InsertText(symbols.SelectedItem.ToString(), true);
                }
            }
        }

        /// <summary>
        /// Inserts the chosen assistant item: a snippet by its snippet name, else its insert text
        /// in place of the selection.
        /// </summary>
        private void Assistant_Insert(object sender, ScriptAssistantEventArgs e)
        {
            if (!IsEditing || _editor.ReadOnly || !ShowCheckOutPromptIfNeeded())
            {
                return;
            }
            // A snippet is tried by name first; when the item is no snippet or InsertSnippet
            // returns false, its insert text is used, null as empty.
            if (!(e.Item.IsSnippet && _editor.InsertSnippet(e.Item.SnippetName)))
            {
                _editor.InsertText(e.Item.InsertText ?? string.Empty, true);
            }
            // Focus goes back to the editor so typing can go on after the assistant was clicked.
            _editor.Focus();
        }

        /// <summary>
        /// Passes the new size of the document area on to the library options.
        /// </summary>
        public void AdjustControlsSize(Point size)
        {
            // Skipped while the options have no parent.
            if (_libraryOptions.Parent != null)
            {
                _libraryOptions.AdjustControlsSize(size.X, size.Y);
            }
        }

        #endregion

        #region Import and export

        /// <summary>
        /// Replaces the script's text with a file's text.
        /// </summary>
        public void Import()
        {
            if (!IsEditing || _editor.ReadOnly || !ShowCheckOutPromptIfNeeded())
            {
                return;
            }
            // The host's file browser is used when set, else a standard open dialog; both give
            // null or empty when cancelled.
            string path = FileBrowser != null ? FileBrowser.ShowOpenDialog(_form, Resources.Resources.OpenFile, FileFilter())
                : ShowFileDialog(new OpenFileDialog(), Resources.Resources.OpenFile, FileFilter(), null);
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            try
            {
                // The file is read before anything changes, so a read error leaves the text as it
                // was; selecting all and inserting makes the replacement an ordinary edit, which
                // marks the document changed.
                string text = File.ReadAllText(path);
                _editor.SelectAll();
                _editor.InsertText(text, true);
            }
            catch (Exception ex)
            {
                ShowError(Resources.Resources.ErrorOpeningFile, ex);
            }
        }

        /// <summary>
        /// Writes the script's text to a file.
        /// </summary>
        public void Export()
        {
            if (!IsEditing)
            {
                return;
            }
            // Libraries suggest their name without extension; other documents suggest their name
            // as stored.
            string name = IsLibrary(_activeDocument) ? Path.GetFileNameWithoutExtension(_activeDocument.Name) : _activeDocument.Name;
            string path = FileBrowser != null ? FileBrowser.ShowSaveDialog(_form, Resources.Resources.SaveAs, FileFilter(), name)
                : ShowFileDialog(new SaveFileDialog(), Resources.Resources.SaveAs, FileFilter(), name);
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            try
            {
                // Line endings are made CRLF in two steps: a\r\nb\nc first becomes a\nb\nc, then
                // a\r\nb\r\nc. Replacing only \n would turn each existing \r\n into \r\r\n.
                File.WriteAllText(path, _editor.EditorText.Replace("\r\n", "\n").Replace("\n", "\r\n"));
            }
            catch (Exception ex)
            {
                ShowError(Resources.Resources.ErrorSavingFile, ex);
            }
        }

        private string FileFilter()
        {
            // One filter for the language shown, JavaScript or else VBScript, then all files; |
            // joins the pairs as FileDialog expects.
            return (_editor.Language == ScriptLanguage.JavaScript ? Resources.Resources.JavaScriptFilter : Resources.Resources.VBScriptFilter) + "|" + Resources.Resources.AllFilesFilter;
        }

        /// <summary>
        /// Disposes the dialog it is given, so callers pass a new one each time; returns null when
        /// cancelled.
        /// </summary>
        private string ShowFileDialog(FileDialog dialog, string title, string filter, string fileName)
        {
            using (dialog)
            {
                dialog.Title = title;
                dialog.Filter = filter;
                dialog.FileName = fileName ?? string.Empty;
                return dialog.ShowDialog(_form) == DialogResult.OK ? dialog.FileName : null;
            }
        }

        private void ShowError(string message, Exception ex)
        {
            // Shows the exception's message under the given text, with the editor window as owner.
            MessageBox.Show(_form, message + Environment.NewLine + Resources.Resources.ExceptionDetails + " " + ex.Message, Resources.Resources.ScriptEditor, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion

        #region Script libraries

        /// <summary>
        /// The project's library documents, in navigator order.
        /// </summary>
        private IEnumerable<ScriptDocumentItem> LibraryDocuments()
        {
            // Empty when no documents are set; libraries are recognised by IsLibrary, so folders
            // never appear.
            return _documentRootFolder == null ? Enumerable.Empty<ScriptDocumentItem>() : _documentRootFolder.AllScriptDocumentItems.Where(IsLibrary);
        }

        /// <summary>
        /// The folder that holds the library documents: the first folder flagged as libraries.
        /// </summary>
        private ScriptDocumentFolder LibrariesFolder()
        {
            // Null when no documents are set or no folder carries the libraries flag; adding
            // libraries is then refused.
            return _documentRootFolder == null ? null : _documentRootFolder.AllScriptDocumentItems.OfType<ScriptDocumentFolder>()
                .FirstOrDefault(folder => (folder.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries);
        }

        public bool IsScriptLibraryCheckedOut()
        {
            // A library outside the vault counts as checked out, since there is nothing to check
            // out; false with no library chosen or no library file.
            return IsLibrary(_activeDocument) && ScriptLibraryFile != null
                && (!ScriptLibraryFile.IsVault(_activeDocument.Name) || ScriptLibraryFile.IsCheckedOut(_activeDocument.Name));
        }

        /// <summary>
        /// Before a vault library that is not checked out is changed, offers to check it out.
        /// False when the change must not go ahead.
        /// </summary>
        public bool ShowCheckOutPromptIfNeeded()
        {
            // Non-libraries, no library file, and libraries already writable pass at once.
            if (!IsLibrary(_activeDocument) || ScriptLibraryFile == null || IsScriptLibraryCheckedOut())
            {
                return true;
            }
            // The check-out result decides; the status event is raised only when it succeeded.
            bool checkedOut = ScriptLibraryFile.CheckOut(_activeDocument.Name);
            if (checkedOut)
            {
                Raise(ScriptLibraryStatusChanged, EventArgs.Empty);
            }
            return checkedOut;
        }

        /// <summary>
        /// When vault libraries of the project are checked out, asks whether to check them in
        /// (Yes checks in, No leaves them, Cancel keeps the editor open). False for Cancel.
        /// </summary>
        public bool DisplayCheckinPromptIfNeeded(out bool dontAskAgain)
        {
            // Set first so every return path gives the caller a value.
            dontAskAgain = false;
            if (ScriptLibraryFile == null)
            {
                return true;
            }
            // Collected once with ToList so the list stays fixed while the loop below checks the
            // items in.
            List<ScriptDocumentItem> checkedOut = LibraryDocuments().Where(item => ScriptLibraryFile.Exists(item.Name) && ScriptLibraryFile.IsVault(item.Name) && ScriptLibraryFile.IsCheckedOut(item.Name)).ToList();
            if (checkedOut.Count == 0)
            {
                return true;
            }
            using (Form prompt = new Form())
            {
                CheckBox dontAsk = new CheckBox { Text = Resources.Resources.DontAskAgain, Left = 10, Top = 60, Width = 380 };
                Button yes = new Button { Text = Resources.Resources.CheckIn, DialogResult = DialogResult.Yes, Left = 150, Top = 90, Width = 75 };
                Button no = new Button { Text = Resources.Resources.Close, DialogResult = DialogResult.No, Left = 230, Top = 90, Width = 75 };
                Button cancel = new Button { Text = Resources.Resources.KeepEditing, DialogResult = DialogResult.Cancel, Left = 310, Top = 90, Width = 90 };
                prompt.Controls.AddRange(new Control[] { new Label { Text = Resources.Resources.CheckinPrompt, Left = 10, Top = 10, Width = 390, Height = 45 }, dontAsk, yes, no, cancel });
                prompt.Text = Resources.Resources.ScriptEditor;
                prompt.FormBorderStyle = FormBorderStyle.FixedDialog;
                prompt.StartPosition = FormStartPosition.CenterParent;
                prompt.ClientSize = new Size(410, 125);
                // Enter chooses check-in and Escape keeps editing.
                prompt.AcceptButton = yes;
                prompt.CancelButton = cancel;
                DialogResult result = prompt.ShowDialog(_form);
                // Read whichever button closed the prompt.
                dontAskAgain = dontAsk.Checked;
                if (result == DialogResult.Yes)
                {
                    // The editor's text is put into the active document first, so its latest edits
                    // are what gets saved.
                    SaveActiveDocument();
                    foreach (ScriptDocumentItem item in checkedOut)
                    {
                        // Each library is saved before it is checked in.
                        ScriptLibraryFile.Save(item.Name, item.Code);
                        ScriptLibraryFile.CheckIn(item.Name);
                    }
                }
                // Yes and No both let the editor close; Cancel, or closing the prompt with its
                // title bar, returns false.
                return result != DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Reads the active library again from its file, dropping edits not saved.
        /// </summary>
        public void ReloadLibrary()
        {
            string text;
            // A failed open leaves everything as it was, without a message.
            if (!IsLibrary(_activeDocument) || ScriptLibraryFile == null || !ScriptLibraryFile.Open(_activeDocument.Name, out text))
            {
                return;
            }
            // Code and OriginalCode both take the file's text, null as empty, so the library
            // counts as unchanged.
            _activeDocument.Code = _activeDocument.OriginalCode = text ?? string.Empty;
            _activeDocument.HasChanged = false;
            // Guarded like ShowDocument, so putting the text in is no edit; the undo buffer is
            // cleared so the dropped edits cannot be brought back by undo.
            _loading = true;
            try
            {
                _editor.EditorText = _activeDocument.Code;
                _editor.ClearUndoBuffer();
            }
            finally
            {
                _loading = false;
            }
            _assistant.UpdateScriptLibraryNode(_activeDocument.Name, _activeDocument.Code);
            Raise(ScriptLibraryStatusChanged, EventArgs.Empty);
        }

        public void AddNewLibrary()
        {
            // Needs a library file and a folder flagged for libraries; without either the command
            // does nothing.
            if (ScriptLibraryFile == null || LibrariesFolder() == null)
            {
                return;
            }
            using (NewScriptLibraryDialog dialog = new NewScriptLibraryDialog(ScriptLibraryFile, ScriptLibrariesFolderPath ?? string.Empty))
            {
                if (dialog.ShowDialog(_form) != DialogResult.OK)
                {
                    return;
                }
                // With a null or empty ScriptLibrariesFolderPath, Path.Combine gives just the
                // escaped name and the extension.
                string path = Path.Combine(ScriptLibrariesFolderPath ?? string.Empty, FileHelper.EscapeFilenameChars(dialog.ScriptLibraryName) + "." + Resources.Resources.BTVBS);
                try
                {
                    // An empty file is written first; if that fails the message is shown and
                    // nothing is added.
                    ScriptLibraryFile.Save(path, string.Empty);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(_form, string.Format(Resources.Resources.AddNewLibraryError, ex.Message), Resources.Resources.ScriptLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                AddLibraryDocument(path, string.Empty);
            }
        }

        public void AddExistingLibrary()
        {
            if (ScriptLibraryFile == null || LibrariesFolder() == null)
            {
                return;
            }
            // Library files first, by their extension, then all files.
            string filter = Resources.Resources.ScriptLibrary + " (*." + Resources.Resources.BTVBS + ")|*." + Resources.Resources.BTVBS + "|" + Resources.Resources.AllFilesFilter;
            string path = FileBrowser != null ? FileBrowser.ShowOpenDialog(_form, Resources.Resources.OpenFile, filter)
                : ShowFileDialog(new OpenFileDialog(), Resources.Resources.OpenFile, filter, null);
            string text;
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            // The same path in another case, such as C:\Libs\A.ext and c:\libs\a.ext, counts as
            // already added.
            if (LibraryDocuments().Any(item => string.Equals(item.Name, path, StringComparison.OrdinalIgnoreCase)))
            {
                MessageBox.Show(_form, Resources.Resources.AddLibraryError, Resources.Resources.ScriptLibrary, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A file that cannot be opened is reported with its path and not added.
            if (!ScriptLibraryFile.Open(path, out text))
            {
                MessageBox.Show(_form, string.Format(Resources.Resources.ScriptLibraryReadError, path), Resources.Resources.ScriptLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            AddLibraryDocument(path, text ?? string.Empty);
        }

        /// <summary>
        /// Adds a library document to the library folder, lists it in the assistant and chooses it.
        /// </summary>
        private void AddLibraryDocument(string path, string code)
        {
            // Both callers return early when there is no libraries folder, so folder is not null
            // here.
            ScriptDocumentFolder folder = LibrariesFolder();
            ScriptDocumentItem item = new ScriptDocumentItem(path, string.Empty, ScriptLanguage.VBScript, false);
            // Marked as an item with the libraries flag so IsLibrary takes it for a library.
            item.ItemType = ScriptDocumentItem.ScriptDocumentItemType.Item | ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries;
            // Code equal to OriginalCode: the new document starts unchanged.
            item.Code = item.OriginalCode = code;
            folder.Add(item);
            // When the folder has no node, the new node goes at the top level of the tree.
            TreeNode folderNode = FindNode(_navigator.Nodes, folder);
            TreeNode node = CreateNode(item);
            if (folderNode != null)
            {
                folderNode.Nodes.Add(node);
            }
            else
            {
                _navigator.Nodes.Add(node);
            }
            // Rebuilt from the documents, which now include the new one.
            _assistant.ScriptLibrariesList = LibraryDocuments().Select(library => library.Name).ToList();
            _assistant.UpdateScriptLibraryNode(path, code);
            // Choosing the node runs BeforeSelect and AfterSelect, so ShowDocument saves the
            // document left and loads the new library.
            _navigator.SelectedNode = node;
            Raise(ScriptLibraryStatusChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Writes the active library to its file and updates its entries in the assistant.
        /// </summary>
        public void SaveScriptLibrary()
        {
            if (!IsLibrary(_activeDocument) || ScriptLibraryFile == null)
            {
                return;
            }
            // Code must hold the editor's text before it is written.
            SaveActiveDocument();
            try
            {
                // On failure the message is shown and OriginalCode, HasChanged and the assistant
                // stay as they were.
                ScriptLibraryFile.Save(_activeDocument.Name, _activeDocument.Code);
            }
            catch (Exception ex)
            {
                MessageBox.Show(_form, string.Format(Resources.Resources.ScriptLibrarySaveError, ex.Message), Resources.Resources.ScriptLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            _activeDocument.OriginalCode = _activeDocument.Code;
            // Cleared only after the write succeeded; SaveAndCheckinLibrary reads it to tell
            // whether the save worked.
            _activeDocument.HasChanged = false;
            _assistant.UpdateScriptLibraryNode(_activeDocument.Name, _activeDocument.Code);
            Raise(ScriptLibraryStatusChanged, EventArgs.Empty);
        }

        public void SaveAndCheckinLibrary()
        {
            SaveScriptLibrary();
            // !HasChanged is the sign of a good save: a document that had changes and failed to
            // save keeps HasChanged true and is not checked in.
            if (IsLibrary(_activeDocument) && ScriptLibraryFile != null && ScriptLibraryFile.IsVault(_activeDocument.Name) && !_activeDocument.HasChanged)
            {
                ScriptLibraryFile.CheckIn(_activeDocument.Name);
                Raise(ScriptLibraryStatusChanged, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Takes the active library out of the project; its file stays.
        /// </summary>
        public void RemoveLibrary()
        {
            // Kept in a local because _activeDocument is cleared below.
            ScriptDocumentItem item = _activeDocument;
            if (!IsLibrary(item))
            {
                return;
            }
            ScriptDocumentFolder folder = item.Parent;
            TreeNode node = FindNode(_navigator.Nodes, item);
            // Cleared before any new choice so the ShowDocument that follows saves no editor text
            // into the removed document.
            _activeDocument = null;
            if (folder != null)
            {
                // A library with no parent folder is only taken off the tree.
                folder.Remove(item);
            }
            if (node != null)
            {
                node.Remove();
            }
            _assistant.ScriptLibrariesList = LibraryDocuments().Select(library => library.Name).ToList();
            _assistant.RemoveScriptLibraryNode(item.Name);
            // With no parent folder this searches for null, which no node's Tag holds, so the else
            // branch shows nothing.
            TreeNode folderNode = FindNode(_navigator.Nodes, folder);
            if (folderNode != null)
            {
                // Choosing the folder runs ShowDocument, which shows the library options when the
                // folder carries the libraries flag.
                _navigator.SelectedNode = folderNode;
            }
            else
            {
                ShowDocument(null);
            }
            Raise(ScriptLibraryStatusChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Deletes the active library's file, after asking, and takes it out of the project.
        /// </summary>
        public void DeleteLibrary()
        {
            if (!IsLibrary(_activeDocument) || ScriptLibraryFile == null)
            {
                return;
            }
            string name = _activeDocument.Name;
            // Asks with the name without folder or extension; any answer but Yes stops here.
            if (MessageBox.Show(_form, string.Format(Resources.Resources.ConfirmDelete, Path.GetFileNameWithoutExtension(name)), Resources.Resources.ScriptLibrary, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            try
            {
                // The file goes first; if deleting fails, the library stays in the project.
                ScriptLibraryFile.Delete(name);
            }
            catch (Exception ex)
            {
                MessageBox.Show(_form, string.Format(Resources.Resources.ScriptLibraryDeleteError, ex.Message), Resources.Resources.ScriptLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // _activeDocument is still the deleted library, which RemoveLibrary reads.
            RemoveLibrary();
        }

        /// <summary>
        /// Renames the active library's file to a name the user enters.
        /// </summary>
        public void RenameLibrary()
        {
            ScriptDocumentItem item = _activeDocument;
            if (!IsLibrary(item) || ScriptLibraryFile == null)
            {
                return;
            }
            // The renamed file stays in the same folder; a null folder becomes empty.
            string folder = Path.GetDirectoryName(item.Name) ?? string.Empty;
            using (NewScriptLibraryDialog dialog = new NewScriptLibraryDialog(ScriptLibraryFile, folder))
            {
                // The dialog starts with the name shown in the navigator.
                dialog.ScriptLibraryName = FileHelper.UnEscapeFilenameChars(Path.GetFileNameWithoutExtension(item.Name));
                if (dialog.ShowDialog(_form) != DialogResult.OK)
                {
                    return;
                }
                // Keeps the old extension, dot included: C:\Libs\Old.ext renamed to New becomes
                // C:\Libs\New.ext when escaping leaves New as it is.
                string newName = Path.Combine(folder, FileHelper.EscapeFilenameChars(dialog.ScriptLibraryName) + Path.GetExtension(item.Name));
                try
                {
                    // The editor's text is saved into the document first, so the assistant below
                    // gets the current code.
                    SaveActiveDocument();
                    ScriptLibraryFile.Rename(item.Name, newName);
                }
                catch (Exception)
                {
                    // The message names the old file; the document and the tree keep the old name.
                    MessageBox.Show(_form, string.Format(Resources.Resources.ScriptLibraryRenameError, item.Name), Resources.Resources.ScriptLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Removed under the old name before Name changes, since the assistant is told
                // library entries by name.
                _assistant.RemoveScriptLibraryNode(item.Name);
                item.Name = newName;
                // FindNode matches by reference, so the node is still found after the rename.
                TreeNode node = FindNode(_navigator.Nodes, item);
                if (node != null)
                {
                    node.Text = FileHelper.UnEscapeFilenameChars(Path.GetFileNameWithoutExtension(newName));
                }
                _assistant.ScriptLibrariesList = LibraryDocuments().Select(library => library.Name).ToList();
                _assistant.UpdateScriptLibraryNode(newName, item.Code);
                Raise(ScriptLibraryStatusChanged, EventArgs.Empty);
            }
        }

        public void OpenContainingFolder()
        {
            if (!IsLibrary(_activeDocument))
            {
                return;
            }
            try
            {
                // Opens the library's folder through the shell; any exception, including one for a
                // name with no folder part, ends in the error message.
                Process.Start(new ProcessStartInfo(Path.GetDirectoryName(_activeDocument.Name)) { UseShellExecute = true });
            }
            catch (Exception)
            {
                MessageBox.Show(_form, Resources.Resources.OpenContainingFolderError, Resources.Resources.ScriptLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void ShowProperties()
        {
            if (!IsLibrary(_activeDocument) || ScriptLibraryFile == null)
            {
                return;
            }
            try
            {
                // Delegated to the library file; any exception ends in a message instead.
                ScriptLibraryFile.ShowProperties(_form, _activeDocument.Name);
            }
            catch (Exception)
            {
                MessageBox.Show(_form, Resources.Resources.ShowPropertiesError, Resources.Resources.ScriptLibrary, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        /// <summary>
        /// Null when nobody subscribed; the two overloads cover generic and plain handlers.
        /// </summary>
        private void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void Raise(EventHandler handler, EventArgs args)
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
