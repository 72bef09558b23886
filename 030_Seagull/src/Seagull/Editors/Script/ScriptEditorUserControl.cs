/*
 * A script editing control built around a ScintillaNET editor, framed by a DevExpress toolbar, a
 * status bar and a context menu. Construction runs in a fixed order: InitializeComponent builds
 * the bars and menu, CreateEditor adds the Scintilla child, and InitializeEditor wires its events
 * and applies language and view options. Each of those steps relies on the objects made by the
 * step before it. With a ScriptEditorController, most editing commands first call
 * ShowCheckOutPromptIfNeeded and do nothing when it returns false. Editor events also copy caret
 * and scroll state into the controller's ActiveDocument. Without a controller the control runs
 * embedded: find and replace keys are unbound and the context menu is cut down to undo and
 * clipboard items.
 */
using System;
using System.Collections.Generic;
using Seagull.Framework;
using System.Windows.Forms;
using System.Drawing;
using Seagull.Editors.Script.Resources;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Drawing;
using ScintillaNET;
using DevExpress.Utils;
using System.IO;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// Hosts a single Scintilla instance in _editor, and almost every public member works through
    /// it. These members can therefore be used only once a constructor has run CreateEditor.
    /// Members that reach the controller must allow for _controller being null.
    /// </summary>
    public class ScriptEditorUserControl : UserControl
    {
        #region Update following when changes for ../Seagull.Old/Editors/ScriptEditor.cs

        #region Editor event handlers

        #region Events

        /// <summary>
        /// Raised by both protected status bar handlers. It carries the active document, or null
        /// when there is no controller, together with the current IsProtected value.
        /// </summary>
        public event System.EventHandler<ScriptEditorEventArgs> ProtectedChanged;
        /// <summary>
        /// Raised through Fire_CaratPositionChanged after a selection change and after CurrentLine
        /// or CurrentColumn is set. Both values it carries are 1-based.
        /// </summary>
        public event System.EventHandler<EditorCaratPositionChangedEventArgs> CaratPositionChanged;
        /// <summary>
        /// Raised for each Scintilla DocumentChange, except when Editor_DocumentChange finds that
        /// CurrentItemID does not match the active document's ID.
        /// </summary>
        public event DelegateDocumentChanged DocumentChanged;
        /// <summary>
        /// Raised by the toolbar button and also by F7 pressed inside the editor, both with the
        /// same argument shape.
        /// </summary>
        public event DelegateTestScriptClicked TestScriptClicked;
        /// <summary>
        /// Forwards the Scintilla LostFocus notification unchanged, with this control as sender.
        /// </summary>
        public event DelegateLostFocus EditorLostFocus;

        #endregion

        #region Delegates

        /// <summary>
        /// Handler signatures for DocumentChanged, TestScriptClicked and EditorLostFocus. The first
        /// two receive the active document and the protected flag.
        /// </summary>
        public delegate void DelegateDocumentChanged(object sender, ScriptEditorEventArgs args);
        public delegate void DelegateTestScriptClicked(object sender, ScriptEditorEventArgs args);
        public delegate void DelegateLostFocus(object sender, System.EventArgs args);

        #endregion

        #endregion

        #region Private class members

        /// <summary>
        /// Null when the parameterless constructor is used. Most members test for null and then
        /// skip the check-out prompt and the document-state tracking.
        /// </summary>
        private ScriptEditorController _controller;
        
        /// <summary>
        /// Applied in InitializeEditor through the Language setter, so a new control starts with
        /// the VBScript lexer.
        /// </summary>
        private ScriptLanguage _language = ScriptLanguage.VBScript;
        private ScintillaNET.Scintilla _editor;

        /// <summary>
        /// Pixels held back on the right when placing the incremental searcher, so that it sits to
        /// the left of the vertical scrollbar.
        /// </summary>
        private int _verticalScrollBarWidth = 22;
        /// <summary>
        /// Width of margin 0 in pixels when ViewOptions.ShowLineNumbers is true. The margin width
        /// is 0 otherwise.
        /// </summary>
        private int _marginWidthLineNumber = 40;
        /// <summary>
        /// Width of margin 1 in pixels when Margin_ShowSelection(true) is called.
        /// </summary>
        private int _marginWidthSelection = 16;

        private bool _incrementalFindEnabled = false;
        
        /// <summary>
        /// Backing value for IsProtected. It is mirrored into the protected status bar checkbox's
        /// EditValue.
        /// </summary>
        private bool _isProtected = false;
        /// <summary>
        /// Starts as a fresh ViewOptions, so InitializeEditor and SetLanguage have options to apply
        /// before any are assigned.
        /// </summary>
        private ViewOptions _viewOptions = new ViewOptions();

        private Color _marginWidthOutlineColor = Color.White;

        /// <summary>
        /// True only from the parameterless constructor. ContextMenu_Editor_Opening reads it to
        /// hide the find, replace, go-to, view options, snippet and auto-complete items.
        /// </summary>
        private bool _isEmbedded;
        #endregion

        #region Designer members

        /// <summary>
        /// Owns the context menu, bar manager, docking controller and image collection created in
        /// InitializeComponent. Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip _contextMenuEditor;
        private System.Windows.Forms.ToolStripMenuItem _contextMenuUndo;
        private System.Windows.Forms.ToolStripSeparator _contextMenuSeparator1;
        private System.Windows.Forms.ToolStripMenuItem _contextMenu_ShowSnippets;
        private System.Windows.Forms.ToolStripMenuItem _contextMenu_ShowAutoComplete;
        private System.Windows.Forms.ToolStripMenuItem _contextMenu_Cut;
        private System.Windows.Forms.ToolStripMenuItem _contextMenu_Copy;
        private System.Windows.Forms.ToolStripMenuItem _contextMenu_Paste;
        private System.Windows.Forms.ToolStripSeparator _contextMenu_Separator2;
        private DevExpress.XtraBars.BarManager _scriptEditorBarManager;
        private DevExpress.XtraBars.Bar _scriptEditorToolbar;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarStaticItem _scriptEditor_StatusBar_Line;
        private DevExpress.XtraBars.BarStaticItem _scriptEditor_StatusBar_Column;
        private DevExpress.XtraBars.BarButtonItem _testScriptToolbarButton;
        private DevExpress.Utils.ImageCollection _editorImageCollection;
        private DevExpress.XtraBars.BarButtonItem _undoToolbarButton;
        private DevExpress.XtraBars.BarButtonItem _redoToolbarButton;
        private DevExpress.XtraBars.BarButtonItem _cutToolbarButton;
        private DevExpress.XtraBars.BarButtonItem _copyToolbarButton;
        private DevExpress.XtraBars.BarButtonItem _pasteToolbarButton;
        private DevExpress.XtraBars.BarButtonItem _indentToolbarButton;
        private DevExpress.XtraBars.BarButtonItem _unindentToolbarButton;
        private DevExpress.XtraBars.BarButtonItem _commentToolbarButton;
        private DevExpress.XtraBars.BarButtonItem _uncommentToolbarButton;
        private DevExpress.XtraBars.BarEditItem _protectedStatusBarCheckEditBar;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _protectedStatusBarCheckBox;
        private DevExpress.XtraBars.BarStaticItem _protectedText;
        private DevExpress.XtraBars.Bar _scriptEditorStatusBar;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private System.Windows.Forms.ToolStripMenuItem _contextMenu_Find;
        private System.Windows.Forms.ToolStripMenuItem _contextMenu_Replace;
        private System.Windows.Forms.ToolStripMenuItem _contextMenu_GoToLine;
        private System.Windows.Forms.ToolStripSeparator _contextMenu_Separator3;
        private System.Windows.Forms.ToolStripMenuItem _contextMenu_ViewOptions;
        private System.Windows.Forms.ToolStripSeparator _contextMenu_Separator4;
        private DevExpress.XtraBars.BarStaticItem _scriptEditor_StatusBar_LineNumber;
        private DevExpress.XtraBars.BarStaticItem _scriptEditor_StatusBar_ColumnNumber;
        private DevExpress.XtraBars.BarAndDockingController _scriptEditorBarAndDockingController;

        #endregion

        #region Constructor and destructor

        /// <summary>
        /// Controller-backed constructor. InitializeComponent must run before CreateEditor, because
        /// CreateEditor attaches _contextMenuEditor and updates toolbar buttons. CreateEditor must
        /// run before InitializeEditor, which subscribes to _editor events.
        /// </summary>
        public ScriptEditorUserControl(ScriptEditorController controller)
        {
            _controller = controller;

            this.InitializeComponent();
            this.CreateEditor();
            this.InitializeEditor();
            
            // Copied from the controller only after the editor exists. The IsProtected setter
            // writes the status bar checkbox, which InitializeComponent created.
            this.IsProtected = _controller.IsProtected;
            this.IncrementalFindEnabled = false;

            _isEmbedded = false;
        }

        /// <summary>
        /// Embedded constructor. _controller is null before InitializeEditor runs, so that method
        /// removes the Ctrl+F and Ctrl+H bindings. IsProtected keeps its default of false.
        /// </summary>
        public ScriptEditorUserControl()
        {
            _controller = null;

            this.InitializeComponent();
            this.CreateEditor();
            this.InitializeEditor();

            _isEmbedded = true;
        }

        /// <summary>
        /// Disposes the designer components container, which holds the bar manager and context
        /// menu. base.Dispose then disposes child controls, including the Scintilla editor added in
        /// CreateEditor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Creates the Scintilla control, hooks up the designer-built context menu, fills the
        /// client area with it, and syncs the toolbar to its initial editable state.
        /// </summary>
        private void CreateEditor()
        {
            _editor = new ScintillaNET.Scintilla();

            // The configuration manager uses this custom location when SetLanguage later assigns
            // ConfigurationManager.Language.
            _editor.ConfigurationManager.CustomLocation = "Seagull.Editors.Script.Config.xml";
            _editor.ContextMenuStrip = _contextMenuEditor;
            _editor.Dock = DockStyle.Fill;
            _editor.Location = new System.Drawing.Point(0, 0);
            _editor.Name = "Editor";
            _editor.TabIndex = 0;

            Controls.Add(_editor);

            // ReadOnly reads _editor.IsReadOnly on the newly created editor. The buttons are
            // enabled or disabled to match, with undo, redo and clipboard buttons tied to their
            // Can* properties.
            this.UpdateToolbarAndStatusBarButtons(!ReadOnly);
        }

        /// <summary>
        /// Called from CreateEditor, Editor_SelectionChanged and the ReadOnly setter, always with
        /// !ReadOnly as the argument. With true, undo, redo, cut, copy and paste follow the
        /// editor's current state, while indent, comment and protected controls are switched on.
        /// With false, all of these are switched off.
        /// </summary>
        private void UpdateToolbarAndStatusBarButtons(bool enabled)
        {
            // Set in both branches, so a read-only script can still be tested.
            _testScriptToolbarButton.Enabled = true;

            if (enabled)
            {
                _undoToolbarButton.Enabled = this.CanUndo;
                _redoToolbarButton.Enabled = this.CanRedo;
                _cutToolbarButton.Enabled = this.CanCut;
                _copyToolbarButton.Enabled = this.CanCopy;
                _pasteToolbarButton.Enabled = this.CanPaste;

                _indentToolbarButton.Enabled = true;
                _unindentToolbarButton.Enabled = true;
                _commentToolbarButton.Enabled = true;
                _uncommentToolbarButton.Enabled = true;

                // ProtectedStatusBarItem_ItemClick checks this Enabled flag, so a read-only editor
                // also ignores clicks on the protected label.
                _protectedStatusBarCheckEditBar.Enabled = true;
            }
            else
            {
                _undoToolbarButton.Enabled = false;
                _redoToolbarButton.Enabled = false;
                _cutToolbarButton.Enabled = false;
                _copyToolbarButton.Enabled = false;
                _pasteToolbarButton.Enabled = false;

                _indentToolbarButton.Enabled = false;
                _unindentToolbarButton.Enabled = false;
                _commentToolbarButton.Enabled = false;
                _uncommentToolbarButton.Enabled = false;

                _protectedStatusBarCheckEditBar.Enabled = false;
            }
        }

        /// <summary>
        /// Wires editor events, sets default margins and folding, applies the language and view
        /// options, and drops find and replace keys when there is no controller.
        /// </summary>
        private void InitializeEditor()
        {
            // Initial placement of the incremental searcher. Editor_SizeChanged repeats it
            // whenever the editor resizes.
            this.PositionIncrementalSearchControl();

            _editor.SizeChanged += new EventHandler(this.Editor_SizeChanged);
            _editor.SelectionChanged += new EventHandler(this.Editor_SelectionChanged);
            _editor.DocumentChange += new EventHandler<NativeScintillaEventArgs>(this.Editor_DocumentChange);
            _editor.KeyDown += new KeyEventHandler(this.Editor_KeyDown);
            _editor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(Editor_KeyPress);
            _editor.LostFocus += new EventHandler(this.Editor_LostFocus);
            _editor.Scroll += new EventHandler<System.Windows.Forms.ScrollEventArgs>(this.Editor_Scroll);
            _editor.Click += new EventHandler(this.Editor_Click);

            // Enter keys are allowed by default. Callers set SuppressEnterKey afterwards for
            // single-line use.
            this.SuppressEnterKey = false;

            // Line numbers stay hidden here. UpdateViewSettings later widens margin 0 when
            // ShowLineNumbers is set.
            _editor.Margins.Margin0.Width = 0;
            // The selection margin stays hidden until Margin_ShowSelection(true) is called.
            _editor.Margins.Margin1.Width = 0;
            // Margin 2 is kept as a 5-pixel strip beside the text.
            _editor.Margins.Margin2.Width = 5;
            _editor.Folding.IsEnabled = false;

            // Goes through SetLanguage, which selects the lexer and then applies _viewOptions.
            this.Language = _language;

            // Find and replace dialogs need _controller.Container, so their keyboard shortcuts are
            // unbound when the control is embedded.
            if (_controller == null)
            {
                _editor.Commands.RemoveBinding(Keys.F, Keys.Control);
                _editor.Commands.RemoveBinding(Keys.H, Keys.Control);
            }

            this.UpdateViewSettings(_viewOptions);
        }

        #region View settings and print document name

        /// <summary>
        /// Applies one ViewOptions object to the editor. A null argument leaves everything
        /// unchanged. Font and theme are applied last, and each of those reassigns the lexer to
        /// restyle the text.
        /// </summary>
        public void UpdateViewSettings(ViewOptions options)
        {
            if (options == null)
            {
                return;
            }


            // One tab size drives both indent width and tab width. For example, TabSize 4 makes an
            // indent step and a tab stop both four columns wide.
            _editor.Indentation.IndentWidth = options.TabSize;
            _editor.Indentation.TabWidth = options.TabSize;
            // Inverted because ViewOptions records the preference for spaces, while Scintilla
            // records the use of tabs.
            _editor.Indentation.UseTabs = !options.UseSpacesAsTabs;
            _editor.Indentation.ShowGuides = options.ShowGuides;
            _editor.Indentation.TabIndents = true;
            _editor.Indentation.SmartIndentType = ScintillaNET.SmartIndent.Simple;

            // Either 40 pixels for line numbers or 0 to hide them.
            _editor.Margins.Margin0.Width = options.ShowLineNumbers ? _marginWidthLineNumber : 0;

            // SetEditorFont ignores a null font. SetEditorTheme swaps in the disabled variant of
            // Dark or Light when the editor is read-only.
            this.SetEditorFont(options.Font);
            this.SetEditorTheme(options.Theme);
        }

        /// <summary>
        /// Pins the incremental searcher to the top right corner. For example, with an editor 600
        /// wide and a searcher 200 wide, the left edge is 600 - 200 - 22 = 378.
        /// </summary>
        private void PositionIncrementalSearchControl()
        {
            int leftPosition = _editor.Width - _editor.FindReplace.IncrementalSearcher.Width - _verticalScrollBarWidth;
            _editor.FindReplace.IncrementalSearcher.Location = new System.Drawing.Point(leftPosition, 0);
        }

        /// <summary>
        /// Builds the print job name from _controller.ActiveDocument, so it needs a controller with
        /// an active document. Print and PrintPreview call it first. It picks a base name, then
        /// wraps it in the PrintDocumentName format according to the document's type flags.
        /// </summary>
        private void SetPrintDocumentName()
        {
            string documentName;
            // Nodes named "Functions and Subs" get a resource name chosen by their parent's name.
            // A null or unmatched parent falls through to the data source procedures name.
            if (_controller.ActiveDocument.Name == "Functions and Subs")
            {
                if (_controller.ActiveDocument.Parent != null
                    && _controller.ActiveDocument.Parent.Name == Resources.Resources.Transforms)
                {
                    documentName = Resources.Resources.ProceduresForTransformEvents;
                }
                else if (_controller.ActiveDocument.Parent != null
                    && _controller.ActiveDocument.Parent.Name == Resources.Resources.DocumentEvents)
                {
                    documentName = Resources.Resources.ProceduresForDocumentEvents;
                }
                else if (_controller.ActiveDocument.Parent != null
                    && _controller.ActiveDocument.Parent.Name == Resources.Resources.ControlEvents)
                {
                    documentName = Resources.Resources.ProceduresForControlEvents;
                }
                else
                {
                    documentName = Resources.Resources.ProceduresForDataSourceEvents;
                }
            }
            else if ((_controller.ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries)
            {
                //Trim off the Script Libraries and the extension.
                documentName = Path.GetFileNameWithoutExtension(_controller.ActiveDocument.Name);
            }
            else
            {
                documentName = _controller.ActiveDocument.Name;
            }

            // ItemType is a flag set tested bit by bit, and the first matching branch wins.
            // Object, prompt and transform scripts add the document's ObjectName as the second
            // format argument.
            if ((_controller.ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ObjectScript) == ScriptDocumentItem.ScriptDocumentItemType.ObjectScript
                    || (_controller.ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.PromptScript) == ScriptDocumentItem.ScriptDocumentItemType.PromptScript
                    || (_controller.ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.TransformScript) == ScriptDocumentItem.ScriptDocumentItemType.TransformScript)
            {
                _editor.Printing.PrintDocument.DocumentName = string.Format(Resources.Resources.PrintDocumentName, documentName, _controller.ActiveDocument.ObjectName);
            }
            else if ((_controller.ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.DocumentScript) == ScriptDocumentItem.ScriptDocumentItemType.DocumentScript)
            {
                // Document scripts use the DocumentEvents resource text as the second format
                // argument.
                _editor.Printing.PrintDocument.DocumentName = string.Format(Resources.Resources.PrintDocumentName, documentName, Resources.Resources.DocumentEvents);
            }
            else if ((_controller.ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ProceduresForAllEventsScript) == ScriptDocumentItem.ScriptDocumentItemType.ProceduresForAllEventsScript)
            {
                // Procedures shared by all events use the CurrentDocument resource text as the
                // second format argument.
                _editor.Printing.PrintDocument.DocumentName = string.Format(Seagull.Editors.Script.Resources.Resources.PrintDocumentName, documentName, Seagull.Editors.Script.Resources.Resources.CurrentDocument);
            }
            else
            {
                // Any other item type prints under the bare document name, with no format applied.
                _editor.Printing.PrintDocument.DocumentName = documentName;
            }
            
        }
        #endregion

        #region Toolbar event handlers

        /// <summary>
        /// Raises TestScriptClicked only when a handler is attached. The document is null when the
        /// control is embedded.
        /// </summary>
        private void TestScriptToolbarButton_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.TestScriptClicked != null)
            {
                this.TestScriptClicked(this, new ScriptEditorEventArgs(_controller != null ? _controller.ActiveDocument : null, this.IsProtected));
            }
        }

        /// <summary>
        /// The toolbar handlers call the public editing methods, so they go through the same
        /// check-out prompt as the menu and keyboard paths.
        /// </summary>
        private void UndoToolbarButton_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.Undo();
        }

        private void RedoToolbarButton_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.Redo();
        }

        private void CutToolbarButton_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.Cut();
        }

        private void CopyToolbarButton_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.Copy();
        }

        private void PasteToolbarButton_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.Paste();
        }

        /// <summary>
        /// Indent and unindent map to Scintilla's Tab and BackTab commands through
        /// TextIndentIncrease and TextIndentDecrease.
        /// </summary>
        private void IndentToolbarButton_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.TextIndentIncrease();
        }

        private void DeindentToolbarButton_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.TextIndentDecrease();
        }

        /// <summary>
        /// Comment and uncomment go through the lexer's line comment commands after the check-out
        /// check.
        /// </summary>
        private void CommentAddToolbarButton_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.TextLineComment();
        }

        private void CommentDeleteToolbarButton_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.TextLineUncomment();
        }
        #endregion

        #region Editor events

        /// <summary>
        /// Keeps the incremental searcher anchored to the right edge as the editor is resized.
        /// </summary>
        private void Editor_SizeChanged(object sender, EventArgs e)
        {
            this.PositionIncrementalSearchControl();
        }

        /// <summary>
        /// Runs for each typed character. When the controller's check-out prompt returns false, the
        /// key is marked handled so Scintilla does not insert it. Keys already handled elsewhere
        /// are left alone.
        /// </summary>
        private void Editor_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs args)
        {
            if (_controller != null && !args.Handled && !_controller.ShowCheckOutPromptIfNeeded())
            {
                args.Handled = true;
            }
        }

        /// <summary>
        /// Adds a stricter check for Tab, Return, Backspace and Delete on script library documents.
        /// Also applies SuppressEnterKey and the F7 test shortcut.
        /// </summary>
        private void Editor_KeyDown(object sender, KeyEventArgs args)
        {
            if (args.KeyCode == System.Windows.Forms.Keys.Tab
                || args.KeyCode == System.Windows.Forms.Keys.Return
                || args.KeyCode == System.Windows.Forms.Keys.Back
                || args.KeyCode == System.Windows.Forms.Keys.Delete)
            {
                // Short-circuit order matters here. The prompt is shown only for a script library
                // that is not checked out, and the key is blocked only if that prompt also returns
                // false.
                if (_controller != null 
                    && _controller.ActiveDocument != null 
                    && (_controller.ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries 
                    && !_controller.IsScriptLibraryCheckedOut() 
                    && !_controller.ShowCheckOutPromptIfNeeded())
                {
                    args.Handled = true;
                    args.SuppressKeyPress = true;
                }
            }
            // Stops Return from inserting a line break when the control is used as a single-line
            // field. The EditorText setter strips line breaks for the same mode.
            if (args.KeyCode == System.Windows.Forms.Keys.Return && SuppressEnterKey)
            {
                args.SuppressKeyPress = true;
            }

            // F7 inside the editor raises TestScriptClicked directly, with the same arguments as
            // the toolbar button.
            if (args.KeyCode == System.Windows.Forms.Keys.F7 && TestScriptClicked != null)
            {
                this.TestScriptClicked(this, new ScriptEditorEventArgs(_controller != null ? _controller.ActiveDocument : null, this.IsProtected));
            }
        }

        /// <summary>
        /// Forwards Scintilla document changes as DocumentChanged. Nothing is raised when no
        /// handler is attached.
        /// </summary>
        private void Editor_DocumentChange(object sender, NativeScintillaEventArgs e)
        {
            if (this.DocumentChanged != null)
            {
                // CurrentItemID is set by the owner. Until it matches the active document's ID,
                // changes are not reported.
                if (_controller != null && _controller.ActiveDocument != null && this.CurrentItemID != _controller.ActiveDocument.ID)
                {
                   //event is fired when the first editor is loaded
                   //disregard this event
                   return;
                }
                this.DocumentChanged(this, new ScriptEditorEventArgs(_controller != null ? _controller.ActiveDocument : null, this.IsProtected));
            }
        }

        /// <summary>
        /// Keeps the toolbar, listeners, controller document and status bar in step with the caret.
        /// The document keeps anchor, position, first visible line and horizontal offset, the
        /// values that SetSelection, SetVerticalScroll and SetHorizontalScroll accept.
        /// </summary>
        private void Editor_SelectionChanged(object sender, EventArgs e)
        {
            this.UpdateToolbarAndStatusBarButtons(!this.ReadOnly);
            this.Fire_CaratPositionChanged();

            if (_controller != null && _controller.ActiveDocument != null)
            {
                _controller.ActiveDocument.CaretAnchor = _editor.Caret.Anchor;
                _controller.ActiveDocument.CaretPosition = _editor.Caret.Position;
                _controller.ActiveDocument.VerticalScrollPosition = _editor.Lines.FirstVisibleIndex;
                _controller.ActiveDocument.HorizontalScrollPosition = _editor.Scrolling.XOffset;
            }

            _scriptEditor_StatusBar_ColumnNumber.Caption = this.CurrentColumn.ToString();
            _scriptEditor_StatusBar_LineNumber.Caption = this.CurrentLine.ToString();
        }

        private void Editor_LostFocus(object sender, EventArgs e)
        {
            if (EditorLostFocus != null)
            {
                EditorLostFocus(this, e);
            }
        }

        /// <summary>
        /// Saves only the scroll offsets, and only when a controller has an active document. Caret
        /// state is saved on selection change instead.
        /// </summary>
        private void Editor_Scroll(object sender, ScrollEventArgs e)
        {
            if (_controller == null || _controller.ActiveDocument == null)
            {
                return;
            }
            _controller.ActiveDocument.VerticalScrollPosition = _editor.Lines.FirstVisibleIndex;
            _controller.ActiveDocument.HorizontalScrollPosition = _editor.Scrolling.XOffset;
        }

        /// <summary>
        /// Clicking in the text ends any snippet whose placeholders are still being filled in.
        /// </summary>
        private void Editor_Click(object sender, EventArgs e)
        {
            this.CancelActiveSnippet();
        }
        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// True while a snippet inserted through InsertSnippet or the snippet list is still active.
        /// </summary>
        public bool IsSnippetActive
        {
            get
            {
                return _editor.Snippets.IsActive;
            }
        }

        /// <summary>
        /// Shows or hides the DevExpress toolbar docked at the top.
        /// </summary>
        public bool ToolbarVisible
        {
            get
            {
                return _scriptEditorToolbar.Visible;
            }
            set
            {
                _scriptEditorToolbar.Visible = value;
            }
        }

        /// <summary>
        /// Shows or hides the status bar holding the protected checkbox and the line and column
        /// readouts.
        /// </summary>
        public bool StatusBarVisible
        {
            get
            {
                return _scriptEditorStatusBar.Visible;
            }
            set
            {
                _scriptEditorStatusBar.Visible = value;
            }
        }

        public bool IncrementalFindEnabled
        {
            get
            {
                return _incrementalFindEnabled;
            }
            set
            {
                _incrementalFindEnabled = value;

                if (value)
                {
                    _editor.Commands.AddBinding(Keys.I, Keys.Control, BindableCommand.IncrementalSearch);

                }
                else
                {
                    _editor.Commands.RemoveBinding(Keys.I, Keys.Control);

                }
            }
        }

        /// <summary>
        /// Read by Editor_KeyDown to block Return, and by the EditorText setter to strip CR and LF.
        /// </summary>
        public bool SuppressEnterKey { get; set; }

        /// <summary>
        /// Compared with the controller's active document ID in Editor_DocumentChange to decide
        /// whether DocumentChanged is raised.
        /// </summary>
        public Guid CurrentItemID { get; set; }

        /// <summary>
        /// Passed to the find and go-to dialogs as their right-to-left flag.
        /// </summary>
        public bool EditorRightToLeft { get; set; }


        /// <summary>
        /// The getter returns the stored instance, so ReloadViewOptions updates it in place. The
        /// setter applies the new options at once.
        /// </summary>
        public ViewOptions ViewOptions
        {
            get
            {
                return _viewOptions;
            }
            set
            {
                _viewOptions = value;
                this.UpdateViewSettings(_viewOptions);
            }
        }
        
        /// <summary>
        /// The setter lifts read-only for the assignment, so text can be loaded into a locked
        /// editor, then restores it. With SuppressEnterKey on, "a\r\nb" is stored as "ab".
        /// </summary>
        public string EditorText
        {
            get
            {
                return _editor.Text;
            }
            set
            {
                bool prevReadOnly = _editor.IsReadOnly;
                if (prevReadOnly)
                {
                    _editor.IsReadOnly = false;
                }
                if (!SuppressEnterKey)
                {
                    _editor.Text = value;
                }
                else
                {
                    _editor.Text = value.Replace("\r", "").Replace("\n", "");
                }
                if (prevReadOnly)
                {
                    _editor.IsReadOnly = true;
                }
            }
        }

        /// <summary>
        /// Reports whether Scintilla's clipboard can paste. Used to enable the paste button and the
        /// paste menu item.
        /// </summary>
        public bool CanPaste
        {
            get
            {
                return _editor.Clipboard.CanPaste;
            }
        }

        /// <summary>
        /// Needs an editable editor and a non-empty selection. Start equal to End means only a
        /// caret, with nothing selected.
        /// </summary>
        public bool CanCut
        {
            get
            {
                return !this.ReadOnly && !(this._editor.Selection.Start == this._editor.Selection.End);
            }
        }

        /// <summary>
        /// Unlike CanCut, copying is allowed in a read-only editor.
        /// </summary>
        public bool CanCopy
        {
            get
            {
                return !(this._editor.Selection.Start == this._editor.Selection.End);
            }
        }

        public bool CanUndo
        {
            get
            {
                return _editor.UndoRedo.CanUndo;
            }
        }


        public bool CanRedo
        {
            get
            {
                return _editor.UndoRedo.CanRedo;
            }
        }

        /// <summary>
        /// The getter returns the last stored value. The setter reconfigures the lexer through
        /// SetLanguage.
        /// </summary>
        public ScriptLanguage Language
        {
            get
            {
                return _language;
            }
            set
            {
                SetLanguage(value);
            }
        }

        /// <summary>
        /// Converts between Scintilla's 0-based line index and a 1-based line number. Setting 10
        /// moves the caret to index 9, scrolls it into view, focuses the editor and raises
        /// CaratPositionChanged.
        /// </summary>
        public int CurrentLine
        {
            get
            {
                return _editor.Caret.LineNumber + 1;
            }

            set
            {
                _editor.Caret.LineNumber = value - 1;
                _editor.Caret.EnsureVisible();

                //put the insertion point on the specified line
                _editor.Focus();
                this.Fire_CaratPositionChanged();
            }
        }

        /// <summary>
        /// The getter adds 1 to Scintilla's 0-based column. The setter adds value to the current
        /// line's start position and clamps the result at the line end. For example, with a line
        /// from 100 to 120, value 5 goes to 105 and value 30 is clamped to 120.
        /// </summary>
        public int CurrentColumn
        {
            get
            {
                return _editor.GetColumn(_editor.CurrentPos) + 1;
            }

            set
            {
                int newColumn = _editor.Lines.Current.StartPosition + value;
                int lastPossibleColumn = _editor.Lines.Current.EndPosition;

                int column = newColumn > lastPossibleColumn ? lastPossibleColumn : newColumn;

                _editor.Caret.Goto(column);
                _editor.Caret.EnsureVisible();

                //put the insertion point on the specified column
                _editor.Focus();
                
                this.Fire_CaratPositionChanged();
            }
        }

        /// <summary>
        /// Writes Scintilla's indentation setting directly. The stored ViewOptions is not changed.
        /// </summary>
        public bool UseTabs
        {
            get
            {
                return _editor.Indentation.UseTabs;
            }
            set
            {
                _editor.Indentation.UseTabs = value;
            }

        }

        /// <summary>
        /// Keeps indent width equal to tab width, as UpdateViewSettings does.
        /// </summary>
        public int TabSize
        {
            get
            {
                return _editor.Indentation.TabWidth;
            }
            set
            {
                _editor.Indentation.TabWidth = value;
                _editor.Indentation.IndentWidth = value;
            }
        }

        /// <summary>
        /// Toggles Scintilla's indentation guides directly, without touching ViewOptions.
        /// </summary>
        public bool ShowGuides
        {
            get
            {
                return _editor.Indentation.ShowGuides;
            }
            set
            {
                _editor.Indentation.ShowGuides = value;
            }
        }

        /// <summary>
        /// The setter shows or hides both the checkbox and its label. The getter reads only the
        /// checkbox.
        /// </summary>
        public bool ProtectedScriptVisible
        {
            get
            {
                return _protectedStatusBarCheckEditBar.Visibility == BarItemVisibility.Always;
            }
            set
            {
                _protectedStatusBarCheckEditBar.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;
                _protectedText.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// The setter updates the backing field and the checkbox display. The setter itself raises
        /// no event, while ProtectedChanged comes from the status bar handlers.
        /// </summary>
        public bool IsProtected
        {
            get
            {
                return _isProtected;
            }
            set
            {
                _isProtected = value;
                _protectedStatusBarCheckEditBar.EditValue = value;
            }
        }


        /// <summary>
        /// Switching sets the editor's lock and refreshes the toolbar. It also removes or restores
        /// the Ctrl+J snippet list binding and reapplies the controller's theme. SetEditorTheme
        /// then picks the disabled colours when the editor is read-only.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _editor.IsReadOnly;
            }
            set
            {
                _editor.IsReadOnly = value;
                UpdateToolbarAndStatusBarButtons(!value);

                if (value)
                {
                    _editor.Commands.RemoveBinding(Keys.J, Keys.Control);
                }
                else
                {
                    _editor.Commands.AddBinding(Keys.J, Keys.Control, BindableCommand.ShowSnippetList);
                }
                if (_controller != null && _controller.ViewOptions != null)
                {
                    SetEditorTheme(_controller.ViewOptions.Theme);
                }
            }
        }

        #endregion

        #region Public methods
        
        #region Update editor

        /// <summary>
        /// Ends any active snippet session. Editor_Click also calls this.
        /// </summary>
        public void CancelActiveSnippet()
        {
            _editor.Snippets.CancelActiveSnippets();
        }

        /// <summary>
        /// Refreshes the stored options in place through ReadAllValues, then applies them.
        /// </summary>
        public void ReloadViewOptions()
        {

            this.ViewOptions.ReadAllValues();
            this.UpdateViewSettings(this.ViewOptions);
        }

        /// <summary>
        /// Sets Scintilla's horizontal scroll offset. Editor_SelectionChanged and Editor_Scroll
        /// record the same kind of value.
        /// </summary>
        public void SetHorizontalScroll(int offset)
        {
            _editor.Scrolling.XOffset = offset;
        }

        /// <summary>
        /// Makes lineIndex, which is 0-based, the first visible line.
        /// </summary>
        public void SetVerticalScroll(int lineIndex)
        {
            _editor.Lines.FirstVisibleIndex = lineIndex;
        }

        /// <summary>
        /// Applies one font to the control, the default style, and each style listed in the lexer's
        /// style name map. Reassigning the lexer afterwards makes Scintilla restyle the text with
        /// the new fonts. A null font changes nothing.
        /// </summary>
        public void SetEditorFont(Font font)
        {
            if (font == null)
            {
                return;
            }
            _editor.Font = font;
            _editor.Styles.Default.Font = font;

            //for each style look through all of the 
            //lexerstylenamemap for styles that are 
            //non-Default and Selected and set the fonts for these
            foreach (string key in _editor.Lexing.StyleNameMap.Keys)
            {
                int styleIndex = _editor.Lexing.StyleNameMap[key];
                _editor.Styles[styleIndex].Font = font;
            }
            _editor.Lexing.Lexer = _editor.Lexing.Lexer; //apply (#1)
        }

        /// <summary>
        /// When read-only, Dark becomes DarkThemeDisabled and Light becomes LightDisabled, and
        /// other theme values pass through. If GetTheme returns null, current colours stay
        /// unchanged.
        /// </summary>
        public void SetEditorTheme(Themes theme)
        {
            if (this.ReadOnly)
            {
                switch (theme)
                {
                    case Themes.Dark :
                        theme = Themes.DarkThemeDisabled;
                        break;
                    case Themes.Light :
                        theme = Themes.LightDisabled;
                        break;
                }
            }

            var tController = new ColorThemes();
            var tColors = tController.GetTheme(theme);

            if (tColors == null)
            {
                return;
            }
            foreach (ThemeIndexNames tKey in tColors.Keys)
            {
                switch (tKey)
                {
                    // BaseControl colours the WinForms control itself.
                    case ThemeIndexNames.BaseControl:
                        _editor.ForeColor = tColors[tKey].ForeColor;
                        _editor.BackColor = tColors[tKey].BackColor;

                        break;
                    // BaseDefault colours the caret, the default style and both fold margin
                    // colours.
                    case ThemeIndexNames.BaseDefault:
                        _editor.Caret.Color = tColors[tKey].ForeColor;
                        _editor.Styles.Default.ForeColor = tColors[tKey].ForeColor;
                        _editor.Styles.Default.BackColor = tColors[tKey].BackColor;
                        _editor.Margins.FoldMarginColor = tColors[tKey].BackColor;
                        _editor.Margins.FoldMarginHighlightColor = tColors[tKey].BackColor;
                        break;
                    // Any other key's integer value is used directly as the Scintilla style index
                    // to recolour.
                    default:
                        _editor.Styles[(int)tKey].ForeColor = tColors[tKey].ForeColor;
                        _editor.Styles[(int)tKey].BackColor = tColors[tKey].BackColor;
                        break;
                }
            }

            _editor.Lexing.Lexer = _editor.Lexing.Lexer; //apply (#1)
        }

        /// <summary>
        /// Merges assistant items into Scintilla's snippet list, then sorts it. A null list and
        /// non-snippet items are skipped. An existing name is kept unless the item is a Method
        /// under a ScriptLibrary parent, in which case it is replaced with the new text. When the
        /// same name appears twice in one call, only library methods overwrite the earlier entry.
        /// </summary>
        public void UpdateSnippetsList(List<ScriptAssistantItem> items)
        {
            if (items == null)
            {
                return;
            }

            foreach (ScriptAssistantItem item in items)
            {
                if (item.IsSnippet)
                {
                    if (_editor.Snippets.List.Contains(item.SnippetName))
                    {
                        if (item.Parent != null
                                        && (item.Parent.ItemType & ScriptAssistantItem.ScriptAssistantItemType.ScriptLibrary)
                                                                == ScriptAssistantItem.ScriptAssistantItemType.ScriptLibrary
                                        && (item.ItemType & ScriptAssistantItem.ScriptAssistantItemType.Method)
                                                            == ScriptAssistantItem.ScriptAssistantItemType.Method)
                        {
                            _editor.Snippets.List.Remove(item.SnippetName);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // '$' is passed as the snippet delimiter character.
                    _editor.Snippets.List.Add(new ScintillaNET.Snippet(item.SnippetName, item.InsertText, '$', true));
                }
            }
            _editor.Snippets.List.Sort();
        }
        #endregion

        #region Insert  In Editor

        /// <summary>
        /// Sets the anchor first, then the caret. For example, SetSelection(10, 4) selects
        /// backwards, with the caret left at 4.
        /// </summary>
        public void SetSelection(int fromCharPosition, int toCharPosition)
        {
            _editor.Caret.Anchor = fromCharPosition;
            _editor.Caret.Position = toCharPosition;
        }

        /// <summary>
        /// Inserts at the caret without overwriting a selection.
        /// </summary>
        public void InsertText(string text)
        {
            InsertText(text, false);
        }

        /// <summary>
        /// Does nothing when read-only. In overwrite mode the selection is cleared and the caret
        /// moved to its start. When nothing is selected, the character under the caret is appended
        /// to the inserted text.
        /// </summary>
        public void InsertText(string text, bool overWriteSelection)
        {
            if (this.ReadOnly)
            {
                return;
            }

            string newText = text;

            if (overWriteSelection)
            {
                if (_editor.Selection.Length == 0 && _editor.Caret.Position < _editor.Text.Length)
                {
                    newText = text + _editor.Text[_editor.Caret.Position].ToString();
                }

                int pos = _editor.Selection.Start;

                _editor.Selection.Clear();
                _editor.Caret.Goto(pos);

                _editor.Caret.EnsureVisible();
                _editor.Focus();
            }

            _editor.InsertText(_editor.Caret.Position, newText);
            // The caret advances by text.Length, not newText.Length, so any appended character
            // ends up after the caret.
            _editor.Caret.Goto(_editor.Caret.Position + text.Length);

        }
        #endregion

        #region Cut/Copy/Paste

        /// <summary>
        /// Blocked when the check-out prompt returns false. Without a controller, it cuts at once.
        /// </summary>
        public void Cut()
        {
            if (_controller != null && !_controller.ShowCheckOutPromptIfNeeded())
            {
                return;
            }
            _editor.Clipboard.Cut();
        }

        /// <summary>
        /// Copying changes nothing, so it has no check-out prompt.
        /// </summary>
        public void Copy()
        {
            _editor.Clipboard.Copy();
        }

        /// <summary>
        /// Goes through the same check-out gate as Cut before pasting from the clipboard.
        /// </summary>
        public void Paste()
        {
            if (_controller != null && !_controller.ShowCheckOutPromptIfNeeded())
            {
                return;
            }
            _editor.Clipboard.Paste();
        }
        #endregion

        #region Snippet
        /// <summary>
        /// Returns true only when the editor is editable and snippetName is in the snippet list.
        /// Focus is taken first so the snippet goes into this editor.
        /// </summary>
        public bool InsertSnippet(string snippetName)
        {
            if (this.ReadOnly)
            {
                return false;
            }
            if (_editor.Snippets.List.Contains(snippetName))
            {
                _editor.Focus();
                _editor.Snippets.InsertSnippet(snippetName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens Scintilla's snippet list with no read-only or check-out check, unlike the context
        /// menu item.
        /// </summary>
        public void ShowSnippetList()
        {
            _editor.Snippets.ShowSnippetList();
        }

        #endregion

        #region Print

        /// <summary>
        /// The print document name is set before printing so the job carries the chosen title.
        /// </summary>
        public void Print()
        {
            this.SetPrintDocumentName();
            _editor.Printing.Print(true);
        }

        /// <summary>
        /// Sets the same document name as Print before opening the preview.
        /// </summary>
        public void PrintPreview()
        {
            this.SetPrintDocumentName();
            _editor.Printing.PrintPreview();
        }
        #endregion

        #region Undo/ redo

        /// <summary>
        /// Undo and redo both pass the check-out prompt before changing text.
        /// </summary>
        public void Undo()
        {
            if (_controller != null && !_controller.ShowCheckOutPromptIfNeeded())
            {
                return;
            }
            _editor.UndoRedo.Undo();
        }

        public void Redo()
        {
            if (_controller != null && !_controller.ShowCheckOutPromptIfNeeded())
            {
                return;
            }
            _editor.UndoRedo.Redo();
        }

        /// <summary>
        /// Empties Scintilla's undo history. CanUndo then reports false until the next edit.
        /// </summary>
        public void ClearUndoBuffer()
        {
            _editor.UndoRedo.EmptyUndoBuffer();
        }
        #endregion

        #region Selection

        /// <summary>
        /// Selects the whole text through Scintilla's native command.
        /// </summary>
        public void SelectAll()
        {
            _editor.NativeInterface.SelectAll();
        }


        #endregion

        #region Find/Replace

        /// <summary>
        /// Acts only when the find and replace window is currently visible.
        /// </summary>
        public void CloseFindReplaceWindow()
        {
            if (_editor.FindReplace.Window.Visible)
            {
                _editor.FindReplace.Window.Close(); //actually hides the window
            }
        }

        /// <summary>
        /// Without a controller nothing is shown. The find window gets an editable flag that is
        /// false for a read-only document or an unchecked-out script library.
        /// </summary>
        public void ShowFindDialog()
        {
            if (_controller != null)
            {
                bool editable = !_controller.ActiveDocumentReadOnly;
                if (_controller.ActiveDocument != null 
                    && (_controller.ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries 
                    && !_controller.IsScriptLibraryCheckedOut())
                {
                    editable = false;
                }
                _editor.FindReplace.ShowFind(_controller.Container, this.EditorRightToLeft, editable);
            }
        }

        public void FindNext()
        {
            _editor.FindReplace.Window.FindNext();
        }

        public void FindPrevious()
        {
            _editor.FindReplace.Window.FindPrevious();
        }

        /// <summary>
        /// The check-out prompt comes first. Then the replace window opens only when there is a
        /// controller and the editor is not read-only.
        /// </summary>
        public void ShowReplaceDialog()
        {
            if (_controller != null && !_controller.ShowCheckOutPromptIfNeeded())
            {
                return;
            }
            if (_controller != null && !this.ReadOnly)
            {
                _editor.FindReplace.ShowReplace(_controller.Container);
            }
        }

        /// <summary>
        /// Opens the go-to dialog with the control's right-to-left setting, even without a
        /// controller.
        /// </summary>
        public void ShowGotoDialog()
        {
            _editor.GoTo.ShowGoToDialog(this.EditorRightToLeft);
        }

        public void ShowFindIncremental()
        {
            _editor.FindReplace.IncrementalSearch();
        }

        #endregion

        #region Text indent and Lexing

        /// <summary>
        /// Indent and unindent use Scintilla's Tab and BackTab commands, after the check-out
        /// prompt.
        /// </summary>
        public void TextIndentIncrease()
        {
            if (_controller != null && !_controller.ShowCheckOutPromptIfNeeded())
            {
                return;
            }
            _editor.NativeInterface.Tab();
        }

        public void TextIndentDecrease()
        {
            if (_controller != null && !_controller.ShowCheckOutPromptIfNeeded())
            {
                return;
            }

            _editor.NativeInterface.BackTab();
        }

        /// <summary>
        /// Comments out lines through the lexer, after the same check-out check.
        /// </summary>
        public void TextLineComment()
        {
            if (_controller != null && !_controller.ShowCheckOutPromptIfNeeded())
            {
                return;
            }
            _editor.Lexing.LineComment();
        }

        /// <summary>
        /// Removes line comments through the lexer, after the check-out check.
        /// </summary>
        public void TextLineUncomment()
        {
            if (_controller != null && !_controller.ShowCheckOutPromptIfNeeded())
            {
                return;
            }
            _editor.Lexing.LineUncomment();
        }
        #endregion

        /// <summary>
        /// Shows margin 1 at 16 pixels, or hides it at 0.
        /// </summary>
        public void Margin_ShowSelection(bool show)
        {
            _editor.Margins.Margin1.Width = show ? _marginWidthSelection : 0;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Stores the language and then selects its configuration name and lexer. JavaScript uses
        /// the EScript lexer. Other values are stored without reconfiguring. View settings are
        /// reapplied afterwards, so font, indentation and theme sit on top of the selected lexer.
        /// </summary>
        private void SetLanguage(ScriptLanguage language)
        {
            _language = language;

            switch (language)
            {
                case ScriptLanguage.VBScript:
                    _editor.ConfigurationManager.Language = "vbscript";
                    _editor.Lexing.Lexer = ScintillaNET.Lexer.VBScript;
                    break;
                case ScriptLanguage.JavaScript:
                    _editor.ConfigurationManager.Language = "javascript";
                    _editor.Lexing.Lexer = ScintillaNET.Lexer.EScript;
                    break;
            }

            this.UpdateViewSettings(_viewOptions);
        }
        #endregion

        #region  Context menu event handlers
        /// <summary>
        /// Refreshes menu state each time the menu opens. When embedded, the extra items are hidden
        /// and the method returns before their enabled state is set. Go-to and auto-complete have
        /// no enable rule here.
        /// </summary>
        private void ContextMenu_Editor_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _contextMenuUndo.Enabled = this.CanUndo;

            _contextMenu_Cut.Enabled = this.CanCut;
            _contextMenu_Copy.Enabled = this.CanCopy;
            _contextMenu_Paste.Enabled = this.CanPaste;

            if (_isEmbedded)
            {
                _contextMenu_Separator2.Visible = false;
                _contextMenu_Find.Visible = false;
                _contextMenu_Replace.Visible = false;
                _contextMenu_GoToLine.Visible = false;
                _contextMenu_Separator3.Visible = false;
                _contextMenu_ViewOptions.Visible = false;
                _contextMenu_Separator4.Visible = false;
                _contextMenu_ShowSnippets.Visible = false;
                _contextMenu_ShowAutoComplete.Visible = false;

                return;
            }

            _contextMenu_Find.Enabled = (_controller != null);
            _contextMenu_Replace.Enabled = (_controller != null && !ReadOnly);

            // Snippets need a controller with a script assistant root folder and an editable
            // editor.
            _contextMenu_ShowSnippets.Enabled = (_controller != null && _controller.ScriptAssistantRootFolder != null && !ReadOnly);

            _contextMenu_ViewOptions.Enabled = (_controller != null);
        }

        private void MenuButton_Undo_Click(object sender, EventArgs e)
        {
            this.Undo();
        }

        private void MenuButton_Cut_Click(object sender, EventArgs e)
        {
            this.Cut();
        }

        private void MenuButton_Copy_Click(object sender, EventArgs e)
        {
            this.Copy();
        }

        private void MenuButton_Paste_Click(object sender, EventArgs e)
        {
            this.Paste();
        }

        private void MenuButton_Find_Click(object sender, EventArgs e)
        {
            this.ShowFindDialog();
        }

        private void MenuButton_Replace_Click(object sender, EventArgs e)
        {
            this.ShowReplaceDialog();
        }

        private void MenuButton_GoToLine_Click(object sender, EventArgs e)
        {
            this.ShowGotoDialog();
        }

        /// <summary>
        /// Uses _controller directly. The opening handler disables this item without a controller,
        /// and embedded mode hides it. A wait cursor shows while the dialog loads. On OK, the
        /// returned options replace the controller's and are saved.
        /// </summary>
        private void MenuButton_ViewOptions_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            var optionsDialog = new ViewOptionsDialog();
            optionsDialog.StartPosition = FormStartPosition.CenterParent;
            optionsDialog.DataIn(_controller.ViewOptions);
            Cursor.Current = Cursors.Default;
            var dialogResult = optionsDialog.ShowDialog();

            if (dialogResult == DialogResult.OK)
            {
                _controller.ViewOptions = optionsDialog.DataOut();
                _controller.ViewOptions.SaveAllValues();
            }
        }

        /// <summary>
        /// Shows the snippet list only if the check-out prompt allows it.
        /// </summary>
        private void MenuButton_ShowSnippets_Click(object sender, EventArgs e)
        {
            if (_controller != null && !_controller.ShowCheckOutPromptIfNeeded())
            {
                return;
            }
            _editor.Snippets.ShowSnippetList();
        }

        /// <summary>
        /// Opens auto-complete only if the check-out prompt allows it.
        /// </summary>
        private void MenuButton_ShowAutoComplete_Click(object sender, EventArgs e)
        {
            if (_controller != null && !_controller.ShowCheckOutPromptIfNeeded())
            {
                return;
            }
            _editor.AutoComplete.Show();
        }
        #endregion

        #region Status bar items

        /// <summary>
        /// Toggles protection from the status bar label, unless the checkbox is disabled. It flips
        /// the stored EditValue, writes it back and raises ProtectedChanged.
        /// </summary>
        private void ProtectedStatusBarItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!_protectedStatusBarCheckEditBar.Enabled)
            {
                return;
            }
            bool oldValue = (bool)_protectedStatusBarCheckEditBar.EditValue;
            _isProtected = !oldValue;
            _protectedStatusBarCheckEditBar.EditValue = _isProtected;

            if (this.ProtectedChanged != null)
            {
                ScriptEditorEventArgs args = new ScriptEditorEventArgs(_controller != null ? _controller.ActiveDocument : null, this.IsProtected);
                this.ProtectedChanged(this, args);
            }
        }

        /// <summary>
        /// Sets _isProtected to the inverse of the bar item's current EditValue, then raises
        /// ProtectedChanged with that value.
        /// </summary>
        private void ProtectedStatusBarCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            _isProtected = !(bool)_protectedStatusBarCheckEditBar.EditValue;
            if (this.ProtectedChanged != null)
            {
                ScriptEditorEventArgs args = new ScriptEditorEventArgs(_controller != null ? _controller.ActiveDocument : null, this.IsProtected);
                this.ProtectedChanged(this, args);
            }
        }
        #endregion

        #region Edit control events

        /// <summary>
        /// Passes focus from the user control to the Scintilla child, so typing goes straight to
        /// the editor.
        /// </summary>
        private void ScriptEditorUserControl_Enter(object sender, EventArgs e)
        {
            if (_editor != null)
            {
                _editor.Focus();
                _editor.Select();
            }
        }
        /// <summary>
        /// Each time the control becomes visible, it calls the bar manager's non-public Activate
        /// method by reflection. If that method is not found, nothing happens.
        /// </summary>
        private void ScriptEditorUserControl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                //see https://www.devexpress.com/Support/Center/p/Q267906
                var mi = _scriptEditorBarManager.GetType().GetMethod("Activate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (mi != null)
                {
                    mi.Invoke(_scriptEditorBarManager, null);
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds the args from the 1-based CurrentLine and CurrentColumn. Nothing is raised when
        /// no handler is attached.
        /// </summary>
        private void Fire_CaratPositionChanged()
        {
            if (CaratPositionChanged != null)
            {
                EditorCaratPositionChangedEventArgs args = new EditorCaratPositionChangedEventArgs();
                args.Line = this.CurrentLine;
                args.Column = this.CurrentColumn;
                this.CaratPositionChanged(this, args);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer-built setup of the context menu, the bar manager with its top toolbar and
        /// bottom status bar, their items and handlers, and the image list. The test script button
        /// also gets F7 as its shortcut. It must run before CreateEditor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptEditorUserControl));
            this._contextMenuEditor = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._contextMenuUndo = new System.Windows.Forms.ToolStripMenuItem();
            this._contextMenuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._contextMenu_Cut = new System.Windows.Forms.ToolStripMenuItem();
            this._contextMenu_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this._contextMenu_Paste = new System.Windows.Forms.ToolStripMenuItem();
            this._contextMenu_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this._contextMenu_Find = new System.Windows.Forms.ToolStripMenuItem();
            this._contextMenu_Replace = new System.Windows.Forms.ToolStripMenuItem();
            this._contextMenu_GoToLine = new System.Windows.Forms.ToolStripMenuItem();
            this._contextMenu_Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this._contextMenu_ViewOptions = new System.Windows.Forms.ToolStripMenuItem();
            this._contextMenu_Separator4 = new System.Windows.Forms.ToolStripSeparator();
            this._contextMenu_ShowAutoComplete = new System.Windows.Forms.ToolStripMenuItem();
            this._contextMenu_ShowSnippets = new System.Windows.Forms.ToolStripMenuItem();
            this._scriptEditorBarManager = new DevExpress.XtraBars.BarManager(this.components);
            this._scriptEditorToolbar = new DevExpress.XtraBars.Bar();
            this._cutToolbarButton = new DevExpress.XtraBars.BarButtonItem();
            this._copyToolbarButton = new DevExpress.XtraBars.BarButtonItem();
            this._pasteToolbarButton = new DevExpress.XtraBars.BarButtonItem();
            this._undoToolbarButton = new DevExpress.XtraBars.BarButtonItem();
            this._redoToolbarButton = new DevExpress.XtraBars.BarButtonItem();
            this._indentToolbarButton = new DevExpress.XtraBars.BarButtonItem();
            this._unindentToolbarButton = new DevExpress.XtraBars.BarButtonItem();
            this._commentToolbarButton = new DevExpress.XtraBars.BarButtonItem();
            this._uncommentToolbarButton = new DevExpress.XtraBars.BarButtonItem();
            this._testScriptToolbarButton = new DevExpress.XtraBars.BarButtonItem();
            this._scriptEditorStatusBar = new DevExpress.XtraBars.Bar();
            this._protectedStatusBarCheckEditBar = new DevExpress.XtraBars.BarEditItem();
            this._protectedStatusBarCheckBox = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this._protectedText = new DevExpress.XtraBars.BarStaticItem();
            this._scriptEditor_StatusBar_Line = new DevExpress.XtraBars.BarStaticItem();
            this._scriptEditor_StatusBar_LineNumber = new DevExpress.XtraBars.BarStaticItem();
            this._scriptEditor_StatusBar_Column = new DevExpress.XtraBars.BarStaticItem();
            this._scriptEditor_StatusBar_ColumnNumber = new DevExpress.XtraBars.BarStaticItem();
            this._scriptEditorBarAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this._editorImageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this._contextMenuEditor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._scriptEditorBarManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._protectedStatusBarCheckBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._scriptEditorBarAndDockingController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._editorImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // _contextMenuEditor
            // 
            this._contextMenuEditor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._contextMenuUndo,
            this._contextMenuSeparator1,
            this._contextMenu_Cut,
            this._contextMenu_Copy,
            this._contextMenu_Paste,
            this._contextMenu_Separator2,
            this._contextMenu_Find,
            this._contextMenu_Replace,
            this._contextMenu_GoToLine,
            this._contextMenu_Separator3,
            this._contextMenu_ViewOptions,
            this._contextMenu_Separator4,
            this._contextMenu_ShowAutoComplete,
            this._contextMenu_ShowSnippets});
            this._contextMenuEditor.Name = "ContextMenu_Editor_NoSelection";
            resources.ApplyResources(this._contextMenuEditor, "_contextMenuEditor");
            this._contextMenuEditor.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_Editor_Opening);
            // 
            // _contextMenuUndo
            // 
            this._contextMenuUndo.Name = "_contextMenuUndo";
            resources.ApplyResources(this._contextMenuUndo, "_contextMenuUndo");
            this._contextMenuUndo.Click += new System.EventHandler(this.MenuButton_Undo_Click);
            // 
            // _contextMenuSeparator1
            // 
            this._contextMenuSeparator1.Name = "_contextMenuSeparator1";
            resources.ApplyResources(this._contextMenuSeparator1, "_contextMenuSeparator1");
            // 
            // _contextMenu_Cut
            // 
            this._contextMenu_Cut.Name = "_contextMenu_Cut";
            resources.ApplyResources(this._contextMenu_Cut, "_contextMenu_Cut");
            this._contextMenu_Cut.Click += new System.EventHandler(this.MenuButton_Cut_Click);
            // 
            // _contextMenu_Copy
            // 
            this._contextMenu_Copy.Name = "_contextMenu_Copy";
            resources.ApplyResources(this._contextMenu_Copy, "_contextMenu_Copy");
            this._contextMenu_Copy.Click += new System.EventHandler(this.MenuButton_Copy_Click);
            // 
            // _contextMenu_Paste
            // 
            this._contextMenu_Paste.Name = "_contextMenu_Paste";
            resources.ApplyResources(this._contextMenu_Paste, "_contextMenu_Paste");
            this._contextMenu_Paste.Click += new System.EventHandler(this.MenuButton_Paste_Click);
            // 
            // _contextMenu_Separator2
            // 
            this._contextMenu_Separator2.Name = "_contextMenu_Separator2";
            resources.ApplyResources(this._contextMenu_Separator2, "_contextMenu_Separator2");
            // 
            // _contextMenu_Find
            // 
            this._contextMenu_Find.Name = "_contextMenu_Find";
            resources.ApplyResources(this._contextMenu_Find, "_contextMenu_Find");
            this._contextMenu_Find.Click += new System.EventHandler(this.MenuButton_Find_Click);
            // 
            // _contextMenu_Replace
            // 
            this._contextMenu_Replace.Name = "_contextMenu_Replace";
            resources.ApplyResources(this._contextMenu_Replace, "_contextMenu_Replace");
            this._contextMenu_Replace.Click += new System.EventHandler(this.MenuButton_Replace_Click);
            // 
            // _contextMenu_GoToLine
            // 
            this._contextMenu_GoToLine.Name = "_contextMenu_GoToLine";
            resources.ApplyResources(this._contextMenu_GoToLine, "_contextMenu_GoToLine");
            this._contextMenu_GoToLine.Click += new System.EventHandler(this.MenuButton_GoToLine_Click);
            // 
            // _contextMenu_Separator3
            // 
            this._contextMenu_Separator3.Name = "_contextMenu_Separator3";
            resources.ApplyResources(this._contextMenu_Separator3, "_contextMenu_Separator3");
            // 
            // _contextMenu_ViewOptions
            // 
            this._contextMenu_ViewOptions.Name = "_contextMenu_ViewOptions";
            resources.ApplyResources(this._contextMenu_ViewOptions, "_contextMenu_ViewOptions");
            this._contextMenu_ViewOptions.Click += new System.EventHandler(this.MenuButton_ViewOptions_Click);
            // 
            // _contextMenu_Separator4
            // 
            this._contextMenu_Separator4.Name = "_contextMenu_Separator4";
            resources.ApplyResources(this._contextMenu_Separator4, "_contextMenu_Separator4");
            // 
            // _contextMenu_ShowAutoComplete
            // 
            this._contextMenu_ShowAutoComplete.Name = "_contextMenu_ShowAutoComplete";
            resources.ApplyResources(this._contextMenu_ShowAutoComplete, "_contextMenu_ShowAutoComplete");
            this._contextMenu_ShowAutoComplete.Click += new System.EventHandler(this.MenuButton_ShowAutoComplete_Click);
            // 
            // _contextMenu_ShowSnippets
            // 
            this._contextMenu_ShowSnippets.Name = "_contextMenu_ShowSnippets";
            resources.ApplyResources(this._contextMenu_ShowSnippets, "_contextMenu_ShowSnippets");
            this._contextMenu_ShowSnippets.Click += new System.EventHandler(this.MenuButton_ShowSnippets_Click);
            // 
            // _scriptEditorBarManager
            // 
            this._scriptEditorBarManager.AllowCustomization = false;
            this._scriptEditorBarManager.AllowMoveBarOnToolbar = false;
            this._scriptEditorBarManager.AllowQuickCustomization = false;
            this._scriptEditorBarManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this._scriptEditorToolbar,
            this._scriptEditorStatusBar});
            this._scriptEditorBarManager.Controller = this._scriptEditorBarAndDockingController;
            this._scriptEditorBarManager.DockControls.Add(this.barDockControlTop);
            this._scriptEditorBarManager.DockControls.Add(this.barDockControlBottom);
            this._scriptEditorBarManager.DockControls.Add(this.barDockControlLeft);
            this._scriptEditorBarManager.DockControls.Add(this.barDockControlRight);
            this._scriptEditorBarManager.Form = this;
            this._scriptEditorBarManager.Images = this._editorImageCollection;
            this._scriptEditorBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._scriptEditor_StatusBar_Line,
            this._scriptEditor_StatusBar_Column,
            this._testScriptToolbarButton,
            this._undoToolbarButton,
            this._redoToolbarButton,
            this._cutToolbarButton,
            this._copyToolbarButton,
            this._pasteToolbarButton,
            this._indentToolbarButton,
            this._unindentToolbarButton,
            this._commentToolbarButton,
            this._uncommentToolbarButton,
            this._protectedStatusBarCheckEditBar,
            this._protectedText,
            this._scriptEditor_StatusBar_ColumnNumber,
            this._scriptEditor_StatusBar_LineNumber});
            this._scriptEditorBarManager.MaxItemId = 25;
            this._scriptEditorBarManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._protectedStatusBarCheckBox,
            this.repositoryItemTextEdit1});
            this._scriptEditorBarManager.StatusBar = this._scriptEditorStatusBar;
            // 
            // _scriptEditorToolbar
            // 
            this._scriptEditorToolbar.BarName = "_scriptEditorToolbar";
            this._scriptEditorToolbar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this._scriptEditorToolbar.DockCol = 0;
            this._scriptEditorToolbar.DockRow = 0;
            this._scriptEditorToolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this._scriptEditorToolbar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._cutToolbarButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._copyToolbarButton),
            new DevExpress.XtraBars.LinkPersistInfo(this._pasteToolbarButton),
            new DevExpress.XtraBars.LinkPersistInfo(this._undoToolbarButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._redoToolbarButton),
            new DevExpress.XtraBars.LinkPersistInfo(this._indentToolbarButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._unindentToolbarButton),
            new DevExpress.XtraBars.LinkPersistInfo(this._commentToolbarButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._uncommentToolbarButton),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this._testScriptToolbarButton, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            this._scriptEditorToolbar.OptionsBar.AllowQuickCustomization = false;
            this._scriptEditorToolbar.OptionsBar.DisableClose = true;
            this._scriptEditorToolbar.OptionsBar.DisableCustomization = true;
            this._scriptEditorToolbar.OptionsBar.DrawDragBorder = false;
            this._scriptEditorToolbar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this._scriptEditorToolbar, "_scriptEditorToolbar");
            // 
            // _cutToolbarButton
            // 
            resources.ApplyResources(this._cutToolbarButton, "_cutToolbarButton");
            this._cutToolbarButton.Id = 5;
            this._cutToolbarButton.ImageIndex = 2;
            this._cutToolbarButton.Name = "_cutToolbarButton";
            this._cutToolbarButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CutToolbarButton_Click);
            // 
            // _copyToolbarButton
            // 
            resources.ApplyResources(this._copyToolbarButton, "_copyToolbarButton");
            this._copyToolbarButton.Id = 6;
            this._copyToolbarButton.ImageIndex = 1;
            this._copyToolbarButton.Name = "_copyToolbarButton";
            this._copyToolbarButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CopyToolbarButton_Click);
            // 
            // _pasteToolbarButton
            // 
            resources.ApplyResources(this._pasteToolbarButton, "_pasteToolbarButton");
            this._pasteToolbarButton.Id = 7;
            this._pasteToolbarButton.ImageIndex = 8;
            this._pasteToolbarButton.Name = "_pasteToolbarButton";
            this._pasteToolbarButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PasteToolbarButton_Click);
            // 
            // _undoToolbarButton
            // 
            resources.ApplyResources(this._undoToolbarButton, "_undoToolbarButton");
            this._undoToolbarButton.Id = 3;
            this._undoToolbarButton.ImageIndex = 11;
            this._undoToolbarButton.Name = "_undoToolbarButton";
            this._undoToolbarButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.UndoToolbarButton_Click);
            // 
            // _redoToolbarButton
            // 
            resources.ApplyResources(this._redoToolbarButton, "_redoToolbarButton");
            this._redoToolbarButton.Id = 4;
            this._redoToolbarButton.ImageIndex = 23;
            this._redoToolbarButton.Name = "_redoToolbarButton";
            this._redoToolbarButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RedoToolbarButton_Click);
            // 
            // _indentToolbarButton
            // 
            resources.ApplyResources(this._indentToolbarButton, "_indentToolbarButton");
            this._indentToolbarButton.Id = 8;
            this._indentToolbarButton.ImageIndex = 30;
            this._indentToolbarButton.Name = "_indentToolbarButton";
            this._indentToolbarButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.IndentToolbarButton_Click);
            // 
            // _unindentToolbarButton
            // 
            resources.ApplyResources(this._unindentToolbarButton, "_unindentToolbarButton");
            this._unindentToolbarButton.Id = 9;
            this._unindentToolbarButton.ImageIndex = 31;
            this._unindentToolbarButton.Name = "_unindentToolbarButton";
            this._unindentToolbarButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DeindentToolbarButton_Click);
            // 
            // _commentToolbarButton
            // 
            resources.ApplyResources(this._commentToolbarButton, "_commentToolbarButton");
            this._commentToolbarButton.Id = 10;
            this._commentToolbarButton.ImageIndex = 32;
            this._commentToolbarButton.Name = "_commentToolbarButton";
            this._commentToolbarButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CommentAddToolbarButton_Click);
            // 
            // _uncommentToolbarButton
            // 
            resources.ApplyResources(this._uncommentToolbarButton, "_uncommentToolbarButton");
            this._uncommentToolbarButton.Id = 11;
            this._uncommentToolbarButton.ImageIndex = 33;
            this._uncommentToolbarButton.Name = "_uncommentToolbarButton";
            this._uncommentToolbarButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CommentDeleteToolbarButton_Click);
            // 
            // _testScriptToolbarButton
            // 
            resources.ApplyResources(this._testScriptToolbarButton, "_testScriptToolbarButton");
            this._testScriptToolbarButton.Id = 2;
            this._testScriptToolbarButton.ImageIndex = 34;
            this._testScriptToolbarButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F7);
            this._testScriptToolbarButton.Name = "_testScriptToolbarButton";
            this._testScriptToolbarButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.TestScriptToolbarButton_Click);
            // 
            // _scriptEditorStatusBar
            // 
            this._scriptEditorStatusBar.BarName = "_scriptEditorStatusBar";
            this._scriptEditorStatusBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this._scriptEditorStatusBar.DockCol = 0;
            this._scriptEditorStatusBar.DockRow = 0;
            this._scriptEditorStatusBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this._scriptEditorStatusBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._protectedStatusBarCheckEditBar),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this._protectedText, "", false, false, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(this._scriptEditor_StatusBar_Line),
            new DevExpress.XtraBars.LinkPersistInfo(this._scriptEditor_StatusBar_LineNumber),
            new DevExpress.XtraBars.LinkPersistInfo(this._scriptEditor_StatusBar_Column),
            new DevExpress.XtraBars.LinkPersistInfo(this._scriptEditor_StatusBar_ColumnNumber)});
            this._scriptEditorStatusBar.OptionsBar.AllowQuickCustomization = false;
            this._scriptEditorStatusBar.OptionsBar.DisableClose = true;
            this._scriptEditorStatusBar.OptionsBar.DisableCustomization = true;
            this._scriptEditorStatusBar.OptionsBar.DrawDragBorder = false;
            this._scriptEditorStatusBar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this._scriptEditorStatusBar, "_scriptEditorStatusBar");
            // 
            // _protectedStatusBarCheckEditBar
            // 
            this._protectedStatusBarCheckEditBar.Edit = this._protectedStatusBarCheckBox;
            this._protectedStatusBarCheckEditBar.EditValue = false;
            this._protectedStatusBarCheckEditBar.Id = 17;
            this._protectedStatusBarCheckEditBar.ItemAppearance.Normal.BackColor = ((System.Drawing.Color)(resources.GetObject("_protectedStatusBarCheckEditBar.ItemAppearance.Normal.BackColor")));
            this._protectedStatusBarCheckEditBar.ItemAppearance.Normal.ForeColor = ((System.Drawing.Color)(resources.GetObject("_protectedStatusBarCheckEditBar.ItemAppearance.Normal.ForeColor")));
            this._protectedStatusBarCheckEditBar.ItemAppearance.Normal.Options.UseBackColor = true;
            this._protectedStatusBarCheckEditBar.ItemAppearance.Normal.Options.UseBorderColor = true;
            this._protectedStatusBarCheckEditBar.ItemAppearance.Normal.Options.UseForeColor = true;
            this._protectedStatusBarCheckEditBar.Name = "_protectedStatusBarCheckEditBar";
            resources.ApplyResources(this._protectedStatusBarCheckEditBar, "_protectedStatusBarCheckEditBar");
            // 
            // _protectedStatusBarCheckBox
            // 
            this._protectedStatusBarCheckBox.AllowFocused = false;
            this._protectedStatusBarCheckBox.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("_protectedStatusBarCheckBox.Appearance.BackColor")));
            this._protectedStatusBarCheckBox.Appearance.BackColor2 = ((System.Drawing.Color)(resources.GetObject("_protectedStatusBarCheckBox.Appearance.BackColor2")));
            this._protectedStatusBarCheckBox.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("_protectedStatusBarCheckBox.Appearance.BorderColor")));
            this._protectedStatusBarCheckBox.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("_protectedStatusBarCheckBox.Appearance.ForeColor")));
            this._protectedStatusBarCheckBox.Appearance.Options.UseBackColor = true;
            this._protectedStatusBarCheckBox.Appearance.Options.UseBorderColor = true;
            this._protectedStatusBarCheckBox.Appearance.Options.UseForeColor = true;
            this._protectedStatusBarCheckBox.AppearanceDisabled.BackColor = ((System.Drawing.Color)(resources.GetObject("_protectedStatusBarCheckBox.AppearanceDisabled.BackColor")));
            this._protectedStatusBarCheckBox.AppearanceDisabled.BackColor2 = ((System.Drawing.Color)(resources.GetObject("_protectedStatusBarCheckBox.AppearanceDisabled.BackColor2")));
            this._protectedStatusBarCheckBox.AppearanceDisabled.BorderColor = ((System.Drawing.Color)(resources.GetObject("_protectedStatusBarCheckBox.AppearanceDisabled.BorderColor")));
            this._protectedStatusBarCheckBox.AppearanceDisabled.Options.UseBackColor = true;
            this._protectedStatusBarCheckBox.AppearanceDisabled.Options.UseBorderColor = true;
            this._protectedStatusBarCheckBox.AppearanceFocused.BackColor = ((System.Drawing.Color)(resources.GetObject("_protectedStatusBarCheckBox.AppearanceFocused.BackColor")));
            this._protectedStatusBarCheckBox.AppearanceFocused.BackColor2 = ((System.Drawing.Color)(resources.GetObject("_protectedStatusBarCheckBox.AppearanceFocused.BackColor2")));
            this._protectedStatusBarCheckBox.AppearanceFocused.BorderColor = ((System.Drawing.Color)(resources.GetObject("_protectedStatusBarCheckBox.AppearanceFocused.BorderColor")));
            this._protectedStatusBarCheckBox.AppearanceFocused.ForeColor = ((System.Drawing.Color)(resources.GetObject("_protectedStatusBarCheckBox.AppearanceFocused.ForeColor")));
            this._protectedStatusBarCheckBox.AppearanceFocused.Options.UseBackColor = true;
            this._protectedStatusBarCheckBox.AppearanceFocused.Options.UseBorderColor = true;
            this._protectedStatusBarCheckBox.AppearanceFocused.Options.UseForeColor = true;
            this._protectedStatusBarCheckBox.AppearanceReadOnly.BackColor = ((System.Drawing.Color)(resources.GetObject("_protectedStatusBarCheckBox.AppearanceReadOnly.BackColor")));
            this._protectedStatusBarCheckBox.AppearanceReadOnly.ForeColor = ((System.Drawing.Color)(resources.GetObject("_protectedStatusBarCheckBox.AppearanceReadOnly.ForeColor")));
            this._protectedStatusBarCheckBox.AppearanceReadOnly.Options.UseBackColor = true;
            this._protectedStatusBarCheckBox.AppearanceReadOnly.Options.UseForeColor = true;
            resources.ApplyResources(this._protectedStatusBarCheckBox, "_protectedStatusBarCheckBox");
            this._protectedStatusBarCheckBox.LookAndFeel.UseDefaultLookAndFeel = false;
            this._protectedStatusBarCheckBox.LookAndFeel.UseWindowsXPTheme = true;
            this._protectedStatusBarCheckBox.Name = "_protectedStatusBarCheckBox";
            this._protectedStatusBarCheckBox.CheckStateChanged += new System.EventHandler(this.ProtectedStatusBarCheckBox_CheckStateChanged);
            // 
            // _protectedText
            // 
            this._protectedText.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this._protectedText, "_protectedText");
            this._protectedText.Id = 18;
            this._protectedText.Name = "_protectedText";
            this._protectedText.TextAlignment = System.Drawing.StringAlignment.Near;
            this._protectedText.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ProtectedStatusBarItem_ItemClick);
            // 
            // _scriptEditor_StatusBar_Line
            // 
            this._scriptEditor_StatusBar_Line.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this._scriptEditor_StatusBar_Line.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this._scriptEditor_StatusBar_Line, "_scriptEditor_StatusBar_Line");
            this._scriptEditor_StatusBar_Line.Id = 0;
            this._scriptEditor_StatusBar_Line.Name = "_scriptEditor_StatusBar_Line";
            this._scriptEditor_StatusBar_Line.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // _scriptEditor_StatusBar_LineNumber
            // 
            this._scriptEditor_StatusBar_LineNumber.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
            this._scriptEditor_StatusBar_LineNumber.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this._scriptEditor_StatusBar_LineNumber, "_scriptEditor_StatusBar_LineNumber");
            this._scriptEditor_StatusBar_LineNumber.Id = 21;
            this._scriptEditor_StatusBar_LineNumber.Name = "_scriptEditor_StatusBar_LineNumber";
            this._scriptEditor_StatusBar_LineNumber.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // _scriptEditor_StatusBar_Column
            // 
            this._scriptEditor_StatusBar_Column.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this._scriptEditor_StatusBar_Column.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this._scriptEditor_StatusBar_Column, "_scriptEditor_StatusBar_Column");
            this._scriptEditor_StatusBar_Column.Id = 1;
            this._scriptEditor_StatusBar_Column.Name = "_scriptEditor_StatusBar_Column";
            this._scriptEditor_StatusBar_Column.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // _scriptEditor_StatusBar_ColumnNumber
            // 
            this._scriptEditor_StatusBar_ColumnNumber.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
            this._scriptEditor_StatusBar_ColumnNumber.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this._scriptEditor_StatusBar_ColumnNumber, "_scriptEditor_StatusBar_ColumnNumber");
            this._scriptEditor_StatusBar_ColumnNumber.Id = 20;
            this._scriptEditor_StatusBar_ColumnNumber.Name = "_scriptEditor_StatusBar_ColumnNumber";
            this._scriptEditor_StatusBar_ColumnNumber.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // _scriptEditorBarAndDockingController
            // 
            this._scriptEditorBarAndDockingController.LookAndFeel.SkinName = "Seven Classic";
            this._scriptEditorBarAndDockingController.LookAndFeel.UseDefaultLookAndFeel = false;
            this._scriptEditorBarAndDockingController.PaintStyleName = "Skin";
            this._scriptEditorBarAndDockingController.PropertiesBar.AllowLinkLighting = false;
            this._scriptEditorBarAndDockingController.PropertiesBar.DefaultGlyphSize = new System.Drawing.Size(16, 16);
            this._scriptEditorBarAndDockingController.PropertiesBar.DefaultLargeGlyphSize = new System.Drawing.Size(32, 32);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // _editorImageCollection
            // 
            this._editorImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_editorImageCollection.ImageStream")));
            this._editorImageCollection.Images.SetKeyName(29, "Script.png");
            this._editorImageCollection.Images.SetKeyName(30, "IndentHS.png");
            this._editorImageCollection.Images.SetKeyName(31, "DeindentHS.png");
            this._editorImageCollection.Images.SetKeyName(32, "CommentsAdd.png");
            this._editorImageCollection.Images.SetKeyName(33, "CommentsRemove.png");
            this._editorImageCollection.Images.SetKeyName(34, "TestScript.png");
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // ScriptEditorUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ScriptEditorUserControl";
            this.VisibleChanged += new System.EventHandler(this.ScriptEditorUserControl_VisibleChanged);
            this.Enter += new System.EventHandler(this.ScriptEditorUserControl_Enter);
            this._contextMenuEditor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._scriptEditorBarManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._protectedStatusBarCheckBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._scriptEditorBarAndDockingController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._editorImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
