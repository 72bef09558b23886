/*
 * Hosts the script editor window: a main menu, an embedded document form, two dockable tool panels
 * and a read-only output box, with nearly every user action passed to a ScriptEditorController.
 * The constructor builds the controller and EditorPanel, restores the dock layout inside a
 * dock-manager update, and subscribes to controller events. Load restores the window bounds and
 * defers InitializeEditor, which ends that update, with BeginInvoke. Each controller event calls
 * UpdateMenuItems to recompute which menu items are enabled or visible. The close path is
 * coordinated through OnFormClosing and three flags, which decide whether to prompt, save or close
 * directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Seagull.Editors.Script.Utility;
using Seagull.Framework.Utility;

namespace Seagull.Editors.Script
{
	/// <summary>
	/// Interface to the Script Editor. Contains the menu bar, and Output display.
	/// It operates by a Controller class. Almost, all user interaction is done via the
	/// controller.
	/// </summary>
	public class ScriptEditorForm : DevExpress.XtraEditors.XtraForm
	{
		#region User Events and Callback

		/// <summary>
		/// Base of the Windows private message range; the reload message below is an offset from
		/// it, so it stays out of the system message numbers.
		/// </summary>
		private const int WM_USER = 0x0400;

		/// <summary>
		/// Custom window message that WndProc handles by reloading the script library; a sender
		/// must post this exact number to this form's window handle.
		/// </summary>
		private const int BTM_SCRIPT_RELOAD_LIBRARY = WM_USER + 43;

		/// <summary>
		/// Created in the constructor and never replaced; menu handlers, properties and closing
		/// logic all delegate to it.
		/// </summary>
		ScriptEditorController _controller;
		/// <summary>
		/// Docked fill into the top half of the split control; it owns the dock manager and the
		/// navigator, assistant and document host panels.
		/// </summary>
		EditorPanel _editorPanel;
		/// <summary>
		/// Set once, on the first non-null selection, by AddDocumentForm; stays null until then,
		/// which is how Controller_SelectedDocumentChanged knows the form still needs to be
		/// embedded.
		/// </summary>
		Form _documentForm;

		/// <summary>
		/// Created lazily on the first View Options click and reused afterwards, so repeated opens
		/// keep the same dialog instance.
		/// </summary>
		ViewOptionsDialog _viewOptionsDialog;

		/// <summary>
		/// True while the OK or Cancel button handler is closing the form, so OnFormClosing does
		/// not prompt or save a second time.
		/// </summary>
		private bool _okCancelClicked;

		/// <summary>
		/// Becomes true when the controller reports that the user chose not to be asked again;
		/// after that, CloseAfterCheckInPrompt skips the check-in prompt for the rest of the form's
		/// life.
		/// </summary>
		private bool _dontAskAgain;

		/// <summary>
		/// Set just before Close in Save and Exit so that OnFormClosing skips every prompt;
		/// OnFormClosing clears it again.
		/// </summary>
		private bool _saveAndExitClicked;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for the Script Editor Class (ScriptEditorForm).
		/// This constructor sets up default properties for renderers, LookAndFeel,
		/// and Menus.
		/// </summary>
		public ScriptEditorForm()
		{
			// Must run first, because every menu item and control used below is created inside
			// this call.
			InitializeComponent();	// Generated Code

			// The controller receives this form, so it exists before the panels that host its
			// navigator and assistant controls.
			_controller = new ScriptEditorController(this);
			_editorPanel = new EditorPanel();
			_editorPanel.EditorPanelOwner = this;
			_editorPanel.Dock = DockStyle.Fill;
			_editorPanel.PanelClosed += EditorPanel_PanelClosed;
			_editorPanel.FormPanelResized += EditorPanel_FormPanelResized;

			// Starts a dock-manager update that is not ended here; InitializeEditor calls
			// EndUpdate later, after Load, so the restored layout and later panel changes are
			// applied together.
			_editorPanel.DockManager.BeginUpdate();

			// Restores panel positions and visibility saved by ScriptEditorForm_FormClosed under
			// the same registry key.
			_editorPanel.DockManager.RestoreLayoutFromRegistry(RegistryUtility.ScriptEditorKey);

			// Read after the restore so that the Toolbox check marks match the restored panel
			// visibility, not the designer's default of checked.
			_viewMenu_Toolbox_ScriptNavigator.Checked = _editorPanel.ScriptNavigatorPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible;
			_viewMenu_Toolbox_ScriptAssistant.Checked = _editorPanel.ScriptAssistantPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible;

			// Places the controller's assistant and navigator controls into their dock panels;
			// both must exist before the editor panel is added to the form.
			_editorPanel.ScriptAssistantPanel.Controls.Add(_controller.ScriptAssistant.Control);
			_editorPanel.ScriptNavigatorPanel.Controls.Add(_controller.ScriptNavigator.Control);
			_formSplitControl.Panel1.Controls.Add(_editorPanel);

			// Shortcuts are set in code here; Ctrl+F4 is added on top of what the designer
			// assigns.
			_fileMenu_ExitWithoutSaving.ItemShortcut = new BarShortcut(Keys.F4 | Keys.Control);

			_editMenu_Advanced_Comment_Lines.ItemShortcut = new BarShortcut(Keys.Insert | Keys.Control);
			_editMenu_Advanced_Uncomment_Lines.ItemShortcut = new BarShortcut(Keys.Insert | Keys.Shift | Keys.Control);

			// From here on, any document selection, caret move or library status change leads to
			// UpdateMenuItems.
			_controller.SelectedDocumentChanged += Controller_SelectedDocumentChanged;
			_controller.EditorCaratPositionChanged += Controller_EditorCaratPositionChanged;
			_controller.ScriptLibraryStatusChanged += Controller_ScriptLibraryStatusChanged;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Property to display output (error) messages onto the Output display.
		/// Note that modification of this box is not allowed.
		/// </summary>
		public string OutputMessage
		{
			// Write-only; the text box is read-only in the designer, so this setter is the only
			// way its text changes.
			set
			{
				// Guards against a call before InitializeComponent has created the box.
				if (_scriptOutputTextBox != null)
				{
					// Each bare carriage return becomes CR LF so the memo box breaks lines; for
					// example "a\rb" is shown as two lines.
					_scriptOutputTextBox.Text = value.Replace("\r", "\r\n");
				}
			}
		}

		/// <summary>
		/// The text color of output messages.
		/// </summary>
		public Color OutputTextColor
		{
			// Reads and writes the output box's ForeColor directly, with no null guard, so it must
			// not be used before InitializeComponent.
			get
			{
				return _scriptOutputTextBox.ForeColor;
			}

			set
			{
				_scriptOutputTextBox.ForeColor = value;
			}
		}

		/// <summary>
		/// Properties to show OK, Cancel buttons on the Output side of the form.
		/// </summary>
		public bool ShowOkCancelButtons 
		{
			// Uses the OK button's visibility as the stored state; no separate field holds it.
			get
			{
				return _okButton.Visible;
			}

			// True gives dialog mode, with OK, Cancel, Save and Exit and an Exit Without Saving
			// caption; false gives a single Close button, hides Save and Exit and renames the exit
			// item to Close. CancelButton_Click and OnFormClosing branch on this same state.
			set
			{
				if (value)
				{
					_okButton.Visible = true;
					_cancelButton.Text = Resources.Resources.Cancel;
					_fileMenu_SaveAndExit.Visibility = BarItemVisibility.Always;
					_fileMenu_ExitWithoutSaving.Caption = Resources.Resources.ExitWithoutSaving;
				}
				else
				{
					_okButton.Visible = false;
					_cancelButton.Text = Resources.Resources.Close;
					_fileMenu_SaveAndExit.Visibility = BarItemVisibility.Never;
					_fileMenu_ExitWithoutSaving.Caption = Resources.Resources.Close;
				}
			}
		}

		/// <summary>
		/// Property to enable or disable Find IncrementF. Default is enabled.
		/// </summary>
		public bool IncrementalFindEnabled 
		{
			// Enabled only while the item is shown; the getter checks Visibility alone.
			get
			{
				return _searchMenu_IncrementalFind.Visibility == BarItemVisibility.Always;
			}

			// Hiding and disabling together means the shortcut cannot fire either;
			// SearchMenu_IncrementalFind_ItemClick checks this again before acting.
			set
			{
				_searchMenu_IncrementalFind.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;
				_searchMenu_IncrementalFind.Enabled = value;
			}            
		}

		/// <summary>
		/// Property to show line numbers. Default displays line numbers.
		/// </summary>
		public bool ShowLineNumbers
		{
			// Only the menu check mark is stored here; the editor is told through
			// Controller.ShowLineNumbers in ViewMenu_ShowLineNumbers_ItemClick.
			get
			{
				return _viewMenu_ShowLineNumbers.Checked;
			}

			// UpdateMenuItems writes this from the controller's view options or forces it to false
			// when there is no editable document.
			set
			{
				_viewMenu_ShowLineNumbers.Checked = value;
			}
		}

		/// <summary>
		/// Property to show if the Output should be displayed Right to Left or
		/// Left to Right. Required for certain foreign languages like Arabic.
		/// </summary>
		public bool OutputTextRightToLeft
		{
			// Yes maps to true; No and Inherit both map to false.
			get
			{
				return _scriptOutputTextBox.RightToLeft == RightToLeft.Yes ? true : false;
			}

			set
			{
				_scriptOutputTextBox.RightToLeft = value ? RightToLeft.Yes : RightToLeft.No;
			}
		}

		/// <summary>
		/// The File Browser Object to open and save files to.
		/// </summary>
		public IFileBrowser FileBrowser
		{
			// Pass-through to the controller, which holds the object; the form keeps no copy.
			get
			{
				return Controller.FileBrowser;
			}

			set
			{
				Controller.FileBrowser = value;
			}
		}

		/// <summary>
		/// The Script Library Browser object to read and write .BTL files.
		/// </summary>
		public IScriptLibraryFile ScriptLibraryFile
		{
			// Also stored on the controller; UpdateMenuItems reads it to test whether the active
			// library exists, is in a vault and is checked out.
			get
			{
				return Controller.ScriptLibraryFile;
			}
			
			set
			{
				Controller.ScriptLibraryFile = value;
			}
		}

		/// <summary>
		/// Path to the Script Libraries folder.
		/// </summary>
		public string ScriptLibrariesFolderPath
		{
			// Pass-through to the controller's value.
			get
			{
				return Controller.ScriptLibrariesFolderPath;
			}

			set
			{
				Controller.ScriptLibrariesFolderPath = value;
			}
		}

		/// <summary>
		/// The Script Editor Controller responsible for handling main events.
		/// </summary>
		public ScriptEditorController Controller
		{
			// Read-only, with no setter; it is fixed by the constructor.
			get
			{
				return _controller;
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Adjust visible items depending on the Editor Type.
		/// </summary>
		private void InitializeEditor()
		{
			// Counts the tool panels that are still available, starting from two; each unavailable
			// one lowers it by one.
			int visibility = 2;
			if (!_controller.ScriptNavigator.IsVisible)
			{
				// Closes the dock panel and hides its menu item so that the user cannot reopen a
				// tool the controller does not offer.
				_editorPanel.ScriptNavigatorPanel.Close();
				_viewMenu_Toolbox_ScriptNavigator.Visibility = BarItemVisibility.Never;
				visibility--;
			}

			if (!_controller.ScriptAssistant.IsVisible)
			{
				_editorPanel.ScriptAssistantPanel.Close();
				_viewMenu_Toolbox_ScriptAssistant.Visibility = BarItemVisibility.Never;
				visibility--;
			}

			// With one panel left, Show All and Hide All serve no purpose; for example, navigator
			// available and assistant not gives 1, so both items are hidden but Toolbox stays.
			if (visibility < 2)
			{
				_viewMenu_Toolbox_ShowAll.Visibility = BarItemVisibility.Never;
				_viewMenu_Toolbox_HideAll.Visibility = BarItemVisibility.Never;
			}

			// Neither panel is available, so the whole Toolbox submenu is hidden.
			if (visibility == 0)
			{
				_viewMenu_Toolbox.Visibility = BarItemVisibility.Never;
			}

			// Copies the controller's setting through the property, which hides and disables the
			// menu item together.
			IncrementalFindEnabled = _controller.IncrementalFindEnabled;

			
			// Ends the update begun in the constructor; InitializeEditor must run exactly once
			// after it, or the dock manager stays in update mode.
			_editorPanel.DockManager.EndUpdate();
		}

		/// <summary>
		/// Add a document form window instance to this ScriptEditor.
		/// </summary>
		/// <param name="form">The document form.</param>
		private void AddDocumentForm(Form form)
		{
			// Stored even when null, so a later selection event can try to attach again.
			_documentForm = form;

			if (form != null)
			{
				// A form must stop being top-level before it can be parented inside another
				// control; WinForms rejects a top-level form as a child.
				_documentForm.TopLevel = false;
				_documentForm.Parent = _editorPanel.FormPanel;
				_documentForm.Dock = DockStyle.Fill;
				_documentForm.Show();
			}
		}

		/// <summary>
		/// Updates enabled states of menu items.
		/// </summary>
		private void UpdateMenuItems()
		{
			// Four mutually exclusive states: no document (file, edit, search and line numbers
			// off), read-only document (viewing, copying and printing allowed, but no import,
			// advanced edit or replace), folder (same as no document) and editable document (all
			// on). The library block below then overrides file items.
			if (_controller.ActiveDocument == null)
			{
				_fileMenu_OpenFile.Enabled = false;
				_fileMenu_SaveToFile.Enabled = false;
				_fileMenu_Print.Enabled = false;
				_fileMenu_PrintPreview.Enabled = false;

				_editMenu.Enabled = false;

				_searchMenu.Enabled = false;

				_viewMenu_ShowLineNumbers.Enabled = false;
				// The line-number check is forced off while there is nothing to number; the
				// controller's saved option is untouched and comes back once a document is
				// selected.
				ShowLineNumbers = false;
			}
			else if (_controller.ActiveDocumentReadOnly)
			{
				_fileMenu_OpenFile.Enabled = false;
				_fileMenu_SaveToFile.Enabled = true;
				_fileMenu_Print.Enabled = true;
				_fileMenu_PrintPreview.Enabled = true;

				_editMenu.Enabled = true;
				_editMenu_Advanced.Enabled = false;

				_searchMenu.Enabled = true;
				_searchMenu_Replace.Enabled = false;

				_viewMenu_ShowLineNumbers.Enabled = true;

				// Cut, Copy, Paste, Undo and Redo follow the controller's current state; this is
				// why caret moves also call UpdateMenuItems.
				_editMenu_Cut.Enabled = _controller.CanCut;
				_editMenu_Copy.Enabled = _controller.CanCopy;
				_editMenu_Paste.Enabled = _controller.CanPaste;
				_editMenu_Undo.Enabled = _controller.CanUndo;
				_editMenu_Redo.Enabled = _controller.CanRedo;

				ShowLineNumbers = _controller.ViewOptions.ShowLineNumbers;
			}
			else if (_controller.ActiveDocument.IsFolder)
			{
				_fileMenu_OpenFile.Enabled = false;
				_fileMenu_SaveToFile.Enabled = false;
				_fileMenu_Print.Enabled = false;
				_fileMenu_PrintPreview.Enabled = false;

				_editMenu.Enabled = false;

				_searchMenu.Enabled = false;

				_viewMenu_ShowLineNumbers.Enabled = false;
				ShowLineNumbers = false;
			}
			else
			{
				_fileMenu_OpenFile.Enabled = true;
				_fileMenu_SaveToFile.Enabled = true;
				_fileMenu_Print.Enabled = true;
				_fileMenu_PrintPreview.Enabled = true;

				_editMenu.Enabled = true;
				_editMenu_Advanced.Enabled = true;

				_searchMenu.Enabled = true;
				_searchMenu_Replace.Enabled = true;

				_viewMenu_ShowLineNumbers.Enabled = true;

				_editMenu_Cut.Enabled = _controller.CanCut;
				_editMenu_Copy.Enabled = _controller.CanCopy;
				_editMenu_Paste.Enabled = _controller.CanPaste;
				_editMenu_Undo.Enabled = _controller.CanUndo;
				_editMenu_Redo.Enabled = _controller.CanRedo;

				ShowLineNumbers = _controller.ViewOptions.ShowLineNumbers;
			}

			// Applies only when the active item carries the ScriptLibraries flag, is not a folder
			// and a library file object has been supplied; the repeated null checks on Controller
			// and ActiveDocument allow for the short-circuit order.
			if (_controller.ActiveDocument != null && (_controller.ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries &&
				Controller != null && Controller.ActiveDocument != null && !Controller.ActiveDocument.IsFolder && Controller.ScriptLibraryFile!=null)
			{
				_fileMenu_Remove_Library.Enabled = true;
				// A library whose file no longer exists can only be removed; every other file and
				// library action is disabled.
				if (!Controller.ScriptLibraryFile.Exists(Controller.ActiveDocument.Name))
				{
					_fileMenu_OpenFile.Enabled = false;
					_fileMenu_SaveToFile.Enabled = false;
					_fileMenu_Save_Library.Enabled = false;
					_fileMenu_SaveAndCheckin_Library.Visibility = BarItemVisibility.Never;
					_fileMenu_Print.Enabled = false;
					_fileMenu_PrintPreview.Enabled = false;
					_fileMenu_Delete_Library.Enabled = false;
					_fileMenu_Rename_Library.Enabled = false;
					_fileMenu_OpenContainingFolder.Enabled = false;
					_fileMenu_Properties.Enabled = false;
				}
				else
				{
					_fileMenu_Properties.Enabled = true;
					// Vault libraries show Save and Check In, and Open, Save and Check In are
					// enabled only while the library is checked out; delete, rename and opening
					// the folder stay off for vault libraries.
					if (Controller.ScriptLibraryFile.IsVault(Controller.ActiveDocument.Name))
					{
						_fileMenu_SaveAndCheckin_Library.Visibility = BarItemVisibility.Always;
						_fileMenu_OpenFile.Enabled = _fileMenu_Save_Library.Enabled = _fileMenu_SaveAndCheckin_Library.Enabled = Controller.ScriptLibraryFile.IsCheckedOut(Controller.ActiveDocument.Name);
						_fileMenu_OpenContainingFolder.Enabled = false;
						_fileMenu_Delete_Library.Enabled = false;
						_fileMenu_Rename_Library.Enabled = false;
					}
					else
					{
						_fileMenu_SaveAndCheckin_Library.Visibility = BarItemVisibility.Never;
						// A plain file library can be saved, imported into or deleted only when it
						// is not read-only; rename and open-folder are always allowed.
						_fileMenu_OpenFile.Enabled = _fileMenu_Save_Library.Enabled = !Controller.ActiveDocument.ReadOnly;
						_fileMenu_OpenContainingFolder.Enabled = true;
						_fileMenu_Rename_Library.Enabled = true;
						_fileMenu_Delete_Library.Enabled = !Controller.ActiveDocument.ReadOnly;
					}
				}
			}
			else
			{
				// At Professional edition level or below, every library menu item is hidden rather
				// than disabled, including Add New and Add Existing.
				if(CommonPropertiesUtility.EmulatedEditionLevel <= Seagull.Editors.Script.Utility.CommonProperties.EditionLevel.Professional)				
				{
                    _fileMenu_Add_Existing_Library.Visibility = BarItemVisibility.Never;
                    _fileMenu_Add_New_Library.Visibility = BarItemVisibility.Never;
                    _fileMenu_SaveAndCheckin_Library.Visibility = BarItemVisibility.Never;
                    _fileMenu_Save_Library.Visibility = BarItemVisibility.Never;
                    _fileMenu_Remove_Library.Visibility = BarItemVisibility.Never;
                    _fileMenu_Delete_Library.Visibility = BarItemVisibility.Never;
                    _fileMenu_Rename_Library.Visibility = BarItemVisibility.Never;
                    _fileMenu_OpenContainingFolder.Visibility = BarItemVisibility.Never;
                    _fileMenu_Properties.Visibility = BarItemVisibility.Never;
				}
				else
				{
                    // Higher editions keep the items visible but disabled when no library document
                    // is selected; the Add items keep their earlier state.
                    _fileMenu_SaveAndCheckin_Library.Visibility = BarItemVisibility.Never;
                    _fileMenu_Save_Library.Enabled = false;
                    _fileMenu_Remove_Library.Enabled = false;
                    _fileMenu_Delete_Library.Enabled = false;
                    _fileMenu_Rename_Library.Enabled = false;
                    _fileMenu_OpenContainingFolder.Enabled = false;
                    _fileMenu_Properties.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Exit the Script Editor without saving.
		/// </summary>
		private void ExitWithoutSaving()
		{
			// DialogResult is set before Close, so the caller sees Cancel; the Close call still
			// passes through OnFormClosing.
			if (ExitWithoutSavingPrompt())
			{
				DialogResult = DialogResult.Cancel;
				Close();
			}
		}

		/// <summary>
		/// Displays a Warning prompt when user decides to exit without Saving.
		/// </summary>
		/// <returns>True is Yes, false otherwise.</returns>
		private bool ExitWithoutSavingPrompt()
		{
			// Scans every item under the root folder and stops at the first changed one; an absent
			// root folder counts as no change.
			bool documentHasChanged = false;

			if (_controller.DocumentRootFolder != null)
			{
				foreach (ScriptDocumentItem scriptDocumentItem in _controller.DocumentRootFolder.AllScriptDocumentItems)
				{
					if (scriptDocumentItem.HasChanged)
					{
						documentHasChanged = true;
						break;
					}
				}
			}

			if (documentHasChanged)
			{
				DialogResult result = MessageBox.Show(Resources.Resources.ExitWithoutSavingPrompt,
					Resources.Resources.ScriptEditor, 
					MessageBoxButtons.OKCancel, 
					MessageBoxIcon.Warning);

				// Cancel keeps the form open; OK continues to the check-in step, which can also
				// stop the close.
				if (result == DialogResult.Cancel)
					return false;
			}

			// Check if any checked out scripts need to be checked back in
			if (_controller.ActiveDocument != null)
			{
				// Asked only when a document is active; if the user declines, the exit is
				// abandoned even though discarding edits was already confirmed.
				if (!CloseAfterCheckInPrompt())
					return false;
			}

			return true;
		}

		/// <summary>
		/// Ask the user if they want to check in the current library.
		/// </summary>
		/// <returns>True is we should be, false otherwise.</returns>
		private bool CloseAfterCheckInPrompt()
		{
			// The controller decides whether a check-in prompt is needed and whether to close; its
			// out flag is copied into _dontAskAgain each time, and once true the prompt is never
			// shown again.
			if (!_dontAskAgain)
			{
				bool dontAskAgainChanged;
				bool close = _controller.DisplayCheckinPromptIfNeeded(out dontAskAgainChanged);
				_dontAskAgain = dontAskAgainChanged;
				return close;
			}
			
			return true;
		}

		#endregion

		#region Event Handlers

		private void Controller_SelectedDocumentChanged(object sender, ScriptEditorEventArgs e)
		{
			// Menu state is refreshed on every selection, including a change to no selection.
			UpdateMenuItems();
			// The document form is embedded only on the first non-null selection; later selections
			// reuse the same hosted form.
			if (e.Item != null && _documentForm == null)
			{
				AddDocumentForm(_controller.DocumentForm);
			}
		}


		private void Controller_EditorCaratPositionChanged(object sender, EditorCaratPositionChangedEventArgs e)
		{
			// Caret moves can change Cut, Copy and Undo availability, so the whole menu is
			// recomputed.
			UpdateMenuItems();
		}

		private void Controller_ScriptLibraryStatusChanged(object sender, EventArgs e)
		{
			// Check-out or check-in changes alter the library item states computed in
			// UpdateMenuItems.
			UpdateMenuItems();
		}

		/// <summary>
		/// Looking for a message to reload a script library - in this case sent from BarTender.
		/// </summary>
		/// <param name="m">the message that was sent.</param>
		protected override void WndProc(ref Message m)
		{
			// The reload message is consumed here and not passed to the base window procedure; all
			// other messages go through base.WndProc.
			if (m.Msg == BTM_SCRIPT_RELOAD_LIBRARY && Controller != null)
			{
				// We just need to reload the library (checked in or checked out, it doesn't matter)
				Controller.ReloadLibrary();
			}
			else
			{
				base.WndProc(ref m);
			}
		}

		/// <summary>
		/// The load event for this form.
		/// This event restores the last usage size and location of this form to the same 
		/// as last time. 
		/// </summary>
		private void ScriptEditorForm_Load(object sender, EventArgs e)
		{
			// Each saved bound falls back to the designer value when no registry entry exists; the
			// values are written back in ScriptEditorForm_FormClosed.
			Top = RegistryUtility.ReadValue("Top", Top);
			Left = RegistryUtility.ReadValue("Left", Left);
			Width = RegistryUtility.ReadValue("Width", Width);
			Height = RegistryUtility.ReadValue("Height", Height);

			// Posted rather than called, so InitializeEditor runs after Load finishes and the
			// window exists; it also ends the dock update begun in the constructor.
			BeginInvoke(new MethodInvoker(InitializeEditor));
		}

		/// <summary>
		/// Cancel event handler.
		/// </summary>
		private void CancelButton_Click(object sender, EventArgs e)
		{
			// Set before any Close call so that OnFormClosing does not prompt a second time.
			_okCancelClicked = true;
			// In dialog mode Cancel means exit without saving; in Close mode the button reads
			// Close and behaves like OK, saving the document.
			if (ShowOkCancelButtons)
			{
				ExitWithoutSaving();
			}
			else
			{
				OkButton_Click(sender, e);
			}
			// Reset so that later closes, such as the title bar button, go through OnFormClosing's
			// own prompt again.
			_okCancelClicked = false;
		}

		/// <summary>
		/// OK event handler.
		/// </summary>
		private void OkButton_Click(object sender, EventArgs e)
		{
			// Check if any checked out scripts need to be checked back in
			if (_controller.ActiveDocument != null)
			{
				// The check-in prompt comes first; declining it leaves the form open and nothing
				// is saved.
				if (!CloseAfterCheckInPrompt())
					return;
			}

			// Save, then OK result, then Close; the flag keeps OnFormClosing from saving again in
			// Close mode.
			_okCancelClicked = true;
			_controller.SaveActiveDocument();
			DialogResult = DialogResult.OK;
			Close();
			_okCancelClicked = false;
		}

		/// <summary>
		/// Open file menu.
		/// </summary>
		private void FileMenu_OpenFile_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.Import();
		}

		/// <summary>
		/// Save file menu item.
		/// </summary>
		private void FileMenu_SaveFile_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.Export();
		}

		/// <summary>
		/// Print menu item.
		/// </summary>
		private void FileMenu_Print_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.Print();
		}

		/// <summary>
		/// Print Preview menu item.
		/// </summary>
		private void FileMenu_PrintPreview_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.PrintPreview();
		}

		/// <summary>
		/// Save and Exit event handler
		/// </summary>
		private void FileMenu_SaveAndExit_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Check if any checked out scripts need to be checked back in
			if (_controller.ActiveDocument != null)
			{
				// Same check-in gate as OK; declining returns before anything is saved.
				if (!CloseAfterCheckInPrompt())
					return;
			}

			_controller.SaveActiveDocument();
			DialogResult = DialogResult.OK;

			// Set after DialogResult and just before Close so that OnFormClosing goes straight to
			// the base handler.
			_saveAndExitClicked = true;
			Close();
		}

		/// <summary>
		/// Exit without saving event handler.
		/// </summary>
		private void FileMenu_ExitWithoutSaving_ItemClick(object sender, ItemClickEventArgs e)
		{
			// In dialog mode this closes directly and lets OnFormClosing show the discard prompt;
			// in Close mode it saves through OkButton_Click.
			if (ShowOkCancelButtons)
			{
				Close();
			}
			else
			{
				OkButton_Click(sender, e);
			}
		}

		/// <summary>
		/// Add new Script Library menu item.
		/// </summary>
		private void FileMenu_AddNewLibrary_ItemClick(object sender, ItemClickEventArgs e)
		{
			_controller.AddNewLibrary();
		}

		/// <summary>
		/// Add existing Script Library menu item.
		/// </summary>
		private void FileMenu_AddExistingLibrary_ItemClick(object sender, ItemClickEventArgs e)
		{
			_controller.AddExistingLibrary();
		}
		/// <summary>
		/// Undo menu item.
		/// </summary>
		private void EditMenu_Undo_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.Undo();
		}

		/// <summary>
		/// Redo menu item.
		/// </summary>
		private void EditMenu_Redo_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.Redo();
		}

		/// <summary>
		/// Cut menu item.
		/// </summary>
		private void EditMenu_Cut_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.Cut();
		}

		/// <summary>
		/// Copy menu item.
		/// </summary>
		private void EditMenu_Copy_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.Copy();
		}

		/// <summary>
		/// Paste menu item.
		/// </summary>
		private void EditMenu_Paste_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.Paste();
		}

		/// <summary>
		/// Select all menu item.
		/// </summary>
		private void EditMenu_SelectAll_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.SelectAll();
		}

		/// <summary>
		/// Increase indent menu item.
		/// </summary>
		private void EditMenu_Advanced_IncreaseIndent_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.IncreaseIndent();
		}

		/// <summary>
		/// Decrease indent menu item.
		/// </summary>
		private void EditMenu_Advanced_DecreaseIndent_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.DecreaseIndent();
		}

		/// <summary>
		/// Comment lines menu item.
		/// </summary>
		private void EditMenu_Advanced_CommentLines_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.CommentLines();
		}

		/// <summary>
		/// Uncomment lines menu item.
		/// </summary>
		private void EditMenu_Advanced_UncommentLines_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.UncommentLines();
		}

		/// <summary>
		/// Insert symbol menu item.
		/// </summary>
		private void EditMenu_Advanced_InsertSymbol_ItemClick(object sender, ItemClickEventArgs e)
		{
			// A wait cursor covers the symbol dialog call; the form is passed to the controller,
			// and the cursor is reset afterwards.
			this.Cursor = Cursors.WaitCursor;

			Controller.InsertSymbol(this);

			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Find menu item.
		/// </summary>
		private void SearchMenu_Find_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.Find();
		}

		/// <summary>
		/// Find Next menu item.
		/// </summary>
		private void SearchMenu_FindNext_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.FindNext();
		}

		/// <summary>
		/// Find Previous menu item.
		/// </summary>
		private void SearchMenu_FindPrevious_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.FindPrevious();
		}

		/// <summary>
		/// Incremental Find menu item.
		/// </summary>
		private void SearchMenu_IncrementalFind_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Checked again because the shortcut could still reach this handler; nothing happens
			// when incremental find is turned off.
			if (IncrementalFindEnabled)
			{
				Controller.FindIncremental();
			}
		}

		/// <summary>
		/// Replace menu item.
		/// </summary>
		private void SearchMenu_Replace_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.Replace();
		}

		/// <summary>
		/// GoTo line menu item.
		/// </summary>
		private void SearchMenu_GoToLine_ItemClick(object sender, ItemClickEventArgs e)
		{
			Controller.GoToLine();
		}

		/// <summary>
		/// Show line number menu item.
		/// </summary>
		private void ViewMenu_ShowLineNumbers_ItemClick(object sender, ItemClickEventArgs e)
		{
			// The check item has already toggled itself by the time this runs, so its new state is
			// sent to the controller.
			Controller.ShowLineNumbers = _viewMenu_ShowLineNumbers.Checked;
		}

		/// <summary>
		/// View options menu item.
		/// </summary>
		private void ViewMenu_ViewOptions_ItemClick(object sender, ItemClickEventArgs e)
		{
			// The wait cursor covers creating the dialog and loading the current options only; it
			// is reset before the modal dialog opens.
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			if (_viewOptionsDialog == null)
			{
				_viewOptionsDialog = new ViewOptionsDialog();
				_viewOptionsDialog.StartPosition = FormStartPosition.CenterParent;
			}

			// Loads the current options each time, so a cancelled edit from an earlier open does
			// not carry over.
			_viewOptionsDialog.DataIn(_controller.ViewOptions);

			System.Windows.Forms.Cursor.Current = Cursors.Default;
			
			DialogResult dr = _viewOptionsDialog.ShowDialog();

			if (dr == DialogResult.OK)
			{
				// Only OK replaces the controller's options and saves them; Cancel leaves both
				// unchanged.
				_controller.ViewOptions = _viewOptionsDialog.DataOut();
				_controller.ViewOptions.SaveAllValues();
			}
		}

		/// <summary>
		/// Menu to show (or hide if it's already visible) the Script Library Navigator.
		/// </summary>
		private void ViewMenu_Toolbox_ScriptNavigator_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Toggles between Visible and Hidden and keeps the check mark matched; Hidden keeps
			// the panel in the layout so it can be shown again.
			if (_editorPanel.ScriptNavigatorPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
			{
				_editorPanel.ScriptNavigatorPanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
				_viewMenu_Toolbox_ScriptNavigator.Checked = false;
			}
			else
			{
				_editorPanel.ScriptNavigatorPanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
				_viewMenu_Toolbox_ScriptNavigator.Checked = true;
			}
		}

		/// <summary>
		/// Menu to show (or hide if it's already visible) the Script Library Assistant.
		/// </summary>
		private void ViewMenu_Toolbox_ScriptAssistant_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (_editorPanel.ScriptAssistantPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
			{
				_editorPanel.ScriptAssistantPanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
				_viewMenu_Toolbox_ScriptAssistant.Checked = false;
			}
			else
			{
				_editorPanel.ScriptAssistantPanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
				_viewMenu_Toolbox_ScriptAssistant.Checked = true;
			}
		}

		/// <summary>
		/// Menu to show all Script Library windows.
		/// </summary>
		private void ViewMenu_Toolbox_ShowAll_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Panels whose tool the controller does not offer are skipped, so Show All never
			// reveals a panel that InitializeEditor closed.
			if (_controller.ScriptNavigator.IsVisible)
			{
				_editorPanel.ScriptNavigatorPanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
				_viewMenu_Toolbox_ScriptNavigator.Checked = true;
			}

			if (_controller.ScriptAssistant.IsVisible)
			{
				_editorPanel.ScriptAssistantPanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
				_viewMenu_Toolbox_ScriptAssistant.Checked = true;
			}
		}

		/// <summary>
		/// Menu to hide all Script Library windows.
		/// </summary>
		private void ViewMenu_Toolbox_HideAll_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Same rule as Show All: only available panels are hidden.
			if (_controller.ScriptNavigator.IsVisible)
			{
				_editorPanel.ScriptNavigatorPanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
				_viewMenu_Toolbox_ScriptNavigator.Checked = false;
			}

			if (_controller.ScriptAssistant.IsVisible)
			{
				_editorPanel.ScriptAssistantPanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
				_viewMenu_Toolbox_ScriptAssistant.Checked = false;
			}
		}

		/// <summary>
		/// Displays the BT help file.
		/// </summary>
		private void Help_BarTenderHelp_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Sets the help file path before showing the overview topic; the F1 handler repeats
			// the same two calls.
			HelpUtility.HelpPath = HelpUtility.GetLocalizedHelpFilePath("Help\\BTVBScript.chm");
			HelpUtility.ShowTopic(this, "se_vb_script_editor_overview.htm");
		}

		/// <summary>
		/// Click event for VB Script Language References.
		/// </summary>
		private void Help_VBScriptLanguageReference_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Opens the scripting language reference through the helper, using this form as owner.
			HelpUtility.ShowVBScriptHelp(this);
		}

		/// <summary>
		/// Form closed event handler.
		/// </summary>
		private void ScriptEditorForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Stores the bounds that ScriptEditorForm_Load reads on the next open, under the same
			// names.
			RegistryUtility.SaveValue("Top", Top);
			RegistryUtility.SaveValue("Left", Left);
			RegistryUtility.SaveValue("Width", Width);
			RegistryUtility.SaveValue("Height", Height);

			// We don't mind this, since we remove the panel later anyway
			bool navigatorVisible = _controller.ScriptNavigator.IsVisible && _editorPanel.ScriptNavigatorPanel.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible;
			bool assistantVisible = _controller.ScriptAssistant.IsVisible && _editorPanel.ScriptAssistantPanel.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible;

			// We want to restore this panel to hidden anyway
			_editorPanel.SuspendLayout();
			_editorPanel.DockManager.BeginUpdate();
			// Before saving, user-hidden panels are stored as Hidden and every other panel as
			// Visible; for example, a navigator the user had hidden is saved hidden while the
			// assistant is saved visible.
			_editorPanel.ScriptNavigatorPanel.Visibility = navigatorVisible ? DevExpress.XtraBars.Docking.DockVisibility.Hidden : DevExpress.XtraBars.Docking.DockVisibility.Visible;
			_editorPanel.ScriptAssistantPanel.Visibility = assistantVisible ? DevExpress.XtraBars.Docking.DockVisibility.Hidden : DevExpress.XtraBars.Docking.DockVisibility.Visible;
			// Now save the layout
			_editorPanel.DockManager.SaveLayoutToRegistry(RegistryUtility.ScriptEditorKey);

			// Visible panels are closed only after the layout has been saved, so closing them does
			// not change what was stored.
			if (_editorPanel.ScriptNavigatorPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
				_editorPanel.ScriptNavigatorPanel.Close();
			if (_editorPanel.ScriptAssistantPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
				_editorPanel.ScriptAssistantPanel.Close();

			// Closes the find and replace window as well, so it does not outlive the editor.
			_controller.CloseFindReplaceWindow();
		}

		private void ScriptEditorForm_ResizeEnd(object sender, EventArgs e)
		{
			// After each resize, each visible panel is kept at least 280 pixels wide for the
			// navigator and 200 for the assistant; for example, a navigator shrunk to 150 is set
			// back to 280.
			_editorPanel.DockManager.BeginUpdate();

			if (_editorPanel.ScriptNavigatorPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible &&
				_editorPanel.ScriptNavigatorPanel.Width < 280)
			{
				_editorPanel.ScriptNavigatorPanel.Width = 280;
			}

			if (_editorPanel.ScriptAssistantPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible &&
				_editorPanel.ScriptAssistantPanel.Width < 200)
			{
				_editorPanel.ScriptAssistantPanel.Width = 200;
			}

			// Ends this handler's own update; it is separate from the one the constructor started.
			_editorPanel.DockManager.EndUpdate();
		}

		private void EditorPanel_PanelClosed(object sender, EditorPanelEventArgs e)
		{
			// Keeps the Toolbox check marks in step when a panel is closed through its own close
			// button; other panel types are ignored.
			switch (e.PanelType)
			{
				case PanelType.ScriptNavigatorPanel:
					_viewMenu_Toolbox_ScriptNavigator.Checked = false;
					break;
				case PanelType.ScriptAssistantPanel:
					_viewMenu_Toolbox_ScriptAssistant.Checked = false;
					break;
			}
		}

		private void EditorPanel_FormPanelResized(object sender, EditorPanelEventArgs e)
		{
			// Passes the new host panel size to the controller so it can resize the controls it
			// owns.
			_controller.AdjustControlsSize(e.FormPanelSize);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Save and Exit has already saved and set OK; the flag is cleared and closing goes
			// ahead with no prompt.
			if (_saveAndExitClicked)
			{
				_saveAndExitClicked = false;
				base.OnFormClosing(e);
				return;
			}

			// Button-driven closes skip this block because of _okCancelClicked; Close calls from
			// menu items and the title bar arrive here with UserClosing.
			if (e.CloseReason == CloseReason.UserClosing && !_okCancelClicked)
			{
				if (ShowOkCancelButtons)
				{
					// In dialog mode an unconfirmed discard cancels the close; a confirmed one
					// sets Cancel as the dialog result.
					if (ExitWithoutSavingPrompt())
					{
						DialogResult = DialogResult.Cancel;
					}
					else
					{
						// Return without calling base so the close is cancelled and no FormClosing
						// handlers run.
						e.Cancel = true;
						return;
					}
				}
				else
				{
					// In Close mode, closing the window saves the active document instead of
					// asking.
					_controller.SaveActiveDocument();
				}
			}

			base.OnFormClosing(e);
		}

		/// <summary>
		/// Called when user presses F1 or clicks the help button. 
		/// </summary>
		private void ScriptEditorForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			HelpUtility.HelpPath = HelpUtility.GetLocalizedHelpFilePath("Help\\BTVBScript.chm");
			HelpUtility.ShowTopic(this, "se_vb_script_editor_overview.htm");
			// Marked handled so that no parent control also responds to F1.
			hlpevent.Handled = true;
		}
		
		/// <summary>
		/// Save Library menu item.
		/// </summary>
		private void FileMenu_SaveLibrary_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Library menu handlers pass straight to the controller; their enabled state is
			// managed by UpdateMenuItems.
			_controller.SaveScriptLibrary();
		}

		/// <summary>
		/// Save And Checkin Library menu item
		/// </summary>
		private void FileMenu_SaveAndCheckin_ItemClick(object sender, ItemClickEventArgs e)
		{
			_controller.SaveAndCheckinLibrary();
		}

		/// <summary>
		/// Remove Library menu item.
		/// </summary>
		private void FileMenu_RemoveLibrary_ItemClick(object sender, ItemClickEventArgs e)
		{
			_controller.RemoveLibrary();
		}

		/// <summary>
		/// Delete Library menu item.
		/// </summary>
		private void FileMenu_DeleteLibrary_ItemClick(object sender, ItemClickEventArgs e)
		{
			_controller.DeleteLibrary();
		}

		/// <summary>
		/// Rename Library menu item.
		/// </summary>
		private void FileMenu_RenameLibrary_ItemClick(object sender, ItemClickEventArgs e)
		{
			_controller.RenameLibrary();
		}

		/// <summary>
		/// Open containing folder menu item.
		/// </summary>
		private void FileMenu_OpenContainingFolder_ItemClick(object sender, ItemClickEventArgs e)
		{
			_controller.OpenContainingFolder();
		}

		/// <summary>
		/// Properties menu item.
		/// </summary>
		private void FileMenu_Properties_ItemClick(object sender, ItemClickEventArgs e)
		{
			_controller.ShowProperties();
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Container that holds the bar manager and image list; it is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		/// <summary>
		/// Owns every menu item and binds the main menu to this form; items must be in its Items
		/// collection to work.
		/// </summary>
		private DevExpress.XtraBars.BarManager _mainMenuBarManager;
		private DevExpress.XtraBars.Bar _mainMenu;
		private DevExpress.XtraBars.BarSubItem _fileMenu;
		private DevExpress.XtraBars.BarSubItem _editMenu;
		private DevExpress.XtraBars.BarButtonItem _editMenu_Cut;
		private DevExpress.XtraBars.BarButtonItem _editMenu_Copy;
		private DevExpress.XtraBars.BarButtonItem _editMenu_Paste;
		private DevExpress.XtraBars.BarButtonItem _editMenu_Undo;
		private DevExpress.XtraBars.BarButtonItem _editMenu_Redo;
		private DevExpress.XtraBars.BarButtonItem _editMenu_SelectAll;
		private DevExpress.XtraBars.BarButtonItem _searchMenu_Find;
		private DevExpress.XtraBars.BarButtonItem _searchMenu_IncrementalFind;
		private DevExpress.XtraBars.BarButtonItem _searchMenu_Replace;
		private DevExpress.XtraBars.BarButtonItem _searchMenu_GoToLine;
		private DevExpress.XtraBars.BarButtonItem _fileMenu_OpenFile;
		private DevExpress.XtraBars.BarButtonItem _fileMenu_SaveToFile;
		private DevExpress.XtraBars.BarButtonItem _fileMenu_Print;
		private DevExpress.XtraBars.BarButtonItem _fileMenu_PrintPreview;
		private DevExpress.XtraBars.BarButtonItem _fileMenu_SaveAndExit;
		private DevExpress.XtraBars.BarButtonItem _fileMenu_ExitWithoutSaving;
		private DevExpress.XtraBars.BarSubItem _searchMenu;
		private DevExpress.XtraBars.BarButtonItem _searchMenu_FindNext;
		private DevExpress.XtraBars.BarSubItem _editMenu_Advanced;
		private DevExpress.XtraBars.BarButtonItem _editMenu_Advanced_IncreaseIndent;
		private DevExpress.XtraBars.BarButtonItem _editMenu_Advanced_DecreaseIndent;
		private DevExpress.XtraBars.BarButtonItem _editMenu_Advanced_Comment_Lines;
		private DevExpress.XtraBars.BarButtonItem _editMenu_Advanced_Uncomment_Lines;
		private DevExpress.XtraBars.BarButtonItem _editMenu_Advanced_InsertSymbol;
		private DevExpress.XtraBars.BarButtonItem _searchMenu_FindPrevious;
		private DevExpress.XtraBars.BarSubItem _viewMenu;
		/// <summary>
		/// Check item whose Checked state also serves as the ShowLineNumbers property.
		/// </summary>
		private DevExpress.XtraBars.BarCheckItem _viewMenu_ShowLineNumbers;
		private DevExpress.XtraBars.BarButtonItem _viewMenu_ViewOptions;
		private DevExpress.XtraBars.BarSubItem _helpMenu;
		private DevExpress.XtraBars.BarButtonItem _helpMenu_BarTender_Help;
		private DevExpress.XtraBars.BarButtonItem _helpMenu_VBScript_Help;
		private DevExpress.XtraBars.Docking.ControlContainer controlContainer1;
		private DevExpress.XtraEditors.PanelControl _outputPanel1;
		/// <summary>
		/// Its Visible state is the stored value of ShowOkCancelButtons.
		/// </summary>
		private DevExpress.XtraEditors.SimpleButton _okButton;
		/// <summary>
		/// Its text switches between Cancel and Close with ShowOkCancelButtons.
		/// </summary>
		private DevExpress.XtraEditors.SimpleButton _cancelButton;
		private DevExpress.XtraBars.BarSubItem _viewMenu_Toolbox;
		/// <summary>
		/// Check marks for the two tool panels; several handlers and the constructor keep them in
		/// step with dock panel visibility.
		/// </summary>
		private DevExpress.XtraBars.BarCheckItem _viewMenu_Toolbox_ScriptNavigator;
		private DevExpress.XtraBars.BarCheckItem _viewMenu_Toolbox_ScriptAssistant;
		private DevExpress.XtraBars.BarButtonItem _viewMenu_Toolbox_ShowAll;
		private DevExpress.XtraBars.BarButtonItem _viewMenu_Toolbox_HideAll;
		private DevExpress.XtraEditors.LabelControl _outputLabel;
		/// <summary>
		/// Splits the form vertically, with the editor panel on top and a fixed output panel below.
		/// </summary>
		private DevExpress.XtraEditors.SplitContainerControl _formSplitControl;
		private System.Windows.Forms.ImageList _mainMenuImages;
		/// <summary>
		/// Read-only memo box behind OutputMessage, OutputTextColor and OutputTextRightToLeft.
		/// </summary>
		private DevExpress.XtraEditors.MemoEdit _scriptOutputTextBox;
		private DevExpress.XtraBars.BarButtonItem _fileMenu_Add_New_Library;
		private DevExpress.XtraBars.BarButtonItem _fileMenu_Add_Existing_Library;
		private DevExpress.XtraBars.BarButtonItem _fileMenu_Save_Library;
		/// <summary>
		/// Shown only for vault libraries by UpdateMenuItems; it is hidden in every other case.
		/// </summary>
		private DevExpress.XtraBars.BarButtonItem _fileMenu_SaveAndCheckin_Library;
		private DevExpress.XtraBars.BarButtonItem _fileMenu_Remove_Library;
		private DevExpress.XtraBars.BarButtonItem _fileMenu_Delete_Library;
		private DevExpress.XtraBars.BarButtonItem _fileMenu_Rename_Library;
		private DevExpress.XtraBars.BarButtonItem _fileMenu_OpenContainingFolder;
		private DevExpress.XtraBars.BarButtonItem _fileMenu_Properties;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container only on explicit disposal; the base class handles
			// the rest of the form's controls.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptEditorForm));
			this._formSplitControl = new DevExpress.XtraEditors.SplitContainerControl();
			this._outputPanel1 = new DevExpress.XtraEditors.PanelControl();
			this._scriptOutputTextBox = new DevExpress.XtraEditors.MemoEdit();
			this._mainMenuBarManager = new DevExpress.XtraBars.BarManager(this.components);
			this._mainMenu = new DevExpress.XtraBars.Bar();
			this._fileMenu = new DevExpress.XtraBars.BarSubItem();
			this._fileMenu_Add_New_Library = new DevExpress.XtraBars.BarButtonItem();
			this._fileMenu_Add_Existing_Library = new DevExpress.XtraBars.BarButtonItem();
			this._fileMenu_Save_Library = new DevExpress.XtraBars.BarButtonItem();
			this._fileMenu_SaveAndCheckin_Library = new DevExpress.XtraBars.BarButtonItem();
			this._fileMenu_OpenFile = new DevExpress.XtraBars.BarButtonItem();
			this._fileMenu_SaveToFile = new DevExpress.XtraBars.BarButtonItem();
			this._fileMenu_Print = new DevExpress.XtraBars.BarButtonItem();
			this._fileMenu_PrintPreview = new DevExpress.XtraBars.BarButtonItem();
			this._fileMenu_Remove_Library = new DevExpress.XtraBars.BarButtonItem();
			this._fileMenu_Delete_Library = new DevExpress.XtraBars.BarButtonItem();
			this._fileMenu_Rename_Library = new DevExpress.XtraBars.BarButtonItem();
			this._fileMenu_OpenContainingFolder = new DevExpress.XtraBars.BarButtonItem();
			this._fileMenu_Properties = new DevExpress.XtraBars.BarButtonItem();
			this._fileMenu_SaveAndExit = new DevExpress.XtraBars.BarButtonItem();
			this._fileMenu_ExitWithoutSaving = new DevExpress.XtraBars.BarButtonItem();
			this._editMenu = new DevExpress.XtraBars.BarSubItem();
			this._editMenu_Undo = new DevExpress.XtraBars.BarButtonItem();
			this._editMenu_Redo = new DevExpress.XtraBars.BarButtonItem();
			this._editMenu_Cut = new DevExpress.XtraBars.BarButtonItem();
			this._editMenu_Copy = new DevExpress.XtraBars.BarButtonItem();
			this._editMenu_Paste = new DevExpress.XtraBars.BarButtonItem();
			this._editMenu_SelectAll = new DevExpress.XtraBars.BarButtonItem();
			this._editMenu_Advanced = new DevExpress.XtraBars.BarSubItem();
			this._editMenu_Advanced_IncreaseIndent = new DevExpress.XtraBars.BarButtonItem();
			this._editMenu_Advanced_DecreaseIndent = new DevExpress.XtraBars.BarButtonItem();
			this._editMenu_Advanced_Comment_Lines = new DevExpress.XtraBars.BarButtonItem();
			this._editMenu_Advanced_Uncomment_Lines = new DevExpress.XtraBars.BarButtonItem();
			this._editMenu_Advanced_InsertSymbol = new DevExpress.XtraBars.BarButtonItem();
			this._searchMenu = new DevExpress.XtraBars.BarSubItem();
			this._searchMenu_Find = new DevExpress.XtraBars.BarButtonItem();
			this._searchMenu_FindNext = new DevExpress.XtraBars.BarButtonItem();
			this._searchMenu_FindPrevious = new DevExpress.XtraBars.BarButtonItem();
			this._searchMenu_IncrementalFind = new DevExpress.XtraBars.BarButtonItem();
			this._searchMenu_Replace = new DevExpress.XtraBars.BarButtonItem();
			this._searchMenu_GoToLine = new DevExpress.XtraBars.BarButtonItem();
			this._viewMenu = new DevExpress.XtraBars.BarSubItem();
			this._viewMenu_ShowLineNumbers = new DevExpress.XtraBars.BarCheckItem();
			this._viewMenu_ViewOptions = new DevExpress.XtraBars.BarButtonItem();
			this._viewMenu_Toolbox = new DevExpress.XtraBars.BarSubItem();
			this._viewMenu_Toolbox_ScriptNavigator = new DevExpress.XtraBars.BarCheckItem();
			this._viewMenu_Toolbox_ScriptAssistant = new DevExpress.XtraBars.BarCheckItem();
			this._viewMenu_Toolbox_ShowAll = new DevExpress.XtraBars.BarButtonItem();
			this._viewMenu_Toolbox_HideAll = new DevExpress.XtraBars.BarButtonItem();
			this._helpMenu = new DevExpress.XtraBars.BarSubItem();
			this._helpMenu_BarTender_Help = new DevExpress.XtraBars.BarButtonItem();
			this._helpMenu_VBScript_Help = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this._mainMenuImages = new System.Windows.Forms.ImageList(this.components);
			this._outputLabel = new DevExpress.XtraEditors.LabelControl();
			this._okButton = new DevExpress.XtraEditors.SimpleButton();
			this._cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this.controlContainer1 = new DevExpress.XtraBars.Docking.ControlContainer();
			((System.ComponentModel.ISupportInitialize)(this._formSplitControl)).BeginInit();
			this._formSplitControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._outputPanel1)).BeginInit();
			this._outputPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._scriptOutputTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainMenuBarManager)).BeginInit();
			this.SuspendLayout();
			// 
			// _formSplitControl
			// 
			resources.ApplyResources(this._formSplitControl, "_formSplitControl");
			this._formSplitControl.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
			this._formSplitControl.Horizontal = false;
			this._formSplitControl.LookAndFeel.SkinName = "Seven Classic";
			this._formSplitControl.LookAndFeel.UseDefaultLookAndFeel = false;
			this._formSplitControl.Name = "_formSplitControl";
			resources.ApplyResources(this._formSplitControl.Panel1, "_formSplitControl.Panel1");
			this._formSplitControl.Panel2.Controls.Add(this._outputPanel1);
			this._formSplitControl.Panel2.MinSize = 100;
			resources.ApplyResources(this._formSplitControl.Panel2, "_formSplitControl.Panel2");
			this._formSplitControl.SplitterPosition = 131;
			// 
			// _outputPanel1
			// 
			this._outputPanel1.Controls.Add(this._scriptOutputTextBox);
			this._outputPanel1.Controls.Add(this._outputLabel);
			this._outputPanel1.Controls.Add(this._okButton);
			this._outputPanel1.Controls.Add(this._cancelButton);
			resources.ApplyResources(this._outputPanel1, "_outputPanel1");
			this._outputPanel1.LookAndFeel.SkinName = "Seven Classic";
			this._outputPanel1.LookAndFeel.UseDefaultLookAndFeel = false;
			this._outputPanel1.Name = "_outputPanel1";
			// 
			// _scriptOutputTextBox
			// 
			resources.ApplyResources(this._scriptOutputTextBox, "_scriptOutputTextBox");
			this._scriptOutputTextBox.MenuManager = this._mainMenuBarManager;
			this._scriptOutputTextBox.Name = "_scriptOutputTextBox";
			this._scriptOutputTextBox.Properties.AppearanceReadOnly.BackColor = ((System.Drawing.Color)(resources.GetObject("_scriptOutputTextBox.Properties.AppearanceReadOnly.BackColor")));
			this._scriptOutputTextBox.Properties.AppearanceReadOnly.Options.UseBackColor = true;
			this._scriptOutputTextBox.Properties.ReadOnly = true;
			// 
			// _mainMenuBarManager
			// 
			this._mainMenuBarManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
			this._mainMenu});
			this._mainMenuBarManager.DockControls.Add(this.barDockControlTop);
			this._mainMenuBarManager.DockControls.Add(this.barDockControlBottom);
			this._mainMenuBarManager.DockControls.Add(this.barDockControlLeft);
			this._mainMenuBarManager.DockControls.Add(this.barDockControlRight);
			this._mainMenuBarManager.Form = this;
			this._mainMenuBarManager.Images = this._mainMenuImages;
			this._mainMenuBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this._fileMenu,
			this._editMenu,
			this._editMenu_Cut,
			this._editMenu_Copy,
			this._editMenu_Paste,
			this._editMenu_Undo,
			this._editMenu_Redo,
			this._editMenu_SelectAll,
			this._searchMenu_Find,
			this._searchMenu_IncrementalFind,
			this._searchMenu_Replace,
			this._searchMenu_GoToLine,
			this._fileMenu_OpenFile,
			this._fileMenu_SaveToFile,
			this._fileMenu_Print,
			this._fileMenu_PrintPreview,
			this._fileMenu_SaveAndExit,
			this._fileMenu_ExitWithoutSaving,
			this._searchMenu,
			this._searchMenu_FindNext,
			this._editMenu_Advanced,
			this._editMenu_Advanced_IncreaseIndent,
			this._editMenu_Advanced_DecreaseIndent,
			this._editMenu_Advanced_Comment_Lines,
			this._editMenu_Advanced_Uncomment_Lines,
			this._editMenu_Advanced_InsertSymbol,
			this._searchMenu_FindPrevious,
			this._viewMenu,
			this._viewMenu_ShowLineNumbers,
			this._viewMenu_ViewOptions,
			this._helpMenu,
			this._helpMenu_BarTender_Help,
			this._helpMenu_VBScript_Help,
			this._viewMenu_Toolbox,
			this._viewMenu_Toolbox_ScriptNavigator,
			this._viewMenu_Toolbox_ScriptAssistant,
			this._viewMenu_Toolbox_ShowAll,
			this._viewMenu_Toolbox_HideAll,
			this._fileMenu_Add_New_Library,
			this._fileMenu_Add_Existing_Library,
			this._fileMenu_Save_Library,
			this._fileMenu_SaveAndCheckin_Library,
			this._fileMenu_Remove_Library,
			this._fileMenu_Delete_Library,
			this._fileMenu_Rename_Library,
			this._fileMenu_OpenContainingFolder,
			this._fileMenu_Properties});
			this._mainMenuBarManager.MainMenu = this._mainMenu;
			this._mainMenuBarManager.MaxItemId = 59;
			// 
			// _mainMenu
			// 
			this._mainMenu.BarName = "Main menu";
			this._mainMenu.DockCol = 0;
			this._mainMenu.DockRow = 0;
			this._mainMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this._mainMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._editMenu),
			new DevExpress.XtraBars.LinkPersistInfo(this._searchMenu),
			new DevExpress.XtraBars.LinkPersistInfo(this._viewMenu),
			new DevExpress.XtraBars.LinkPersistInfo(this._helpMenu)});
			this._mainMenu.OptionsBar.AllowQuickCustomization = false;
			this._mainMenu.OptionsBar.DrawDragBorder = false;
			this._mainMenu.OptionsBar.MultiLine = true;
			this._mainMenu.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this._mainMenu, "_mainMenu");
			// 
			// _fileMenu
			// 
			resources.ApplyResources(this._fileMenu, "_fileMenu");
			this._fileMenu.Id = 0;
			this._fileMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu_Add_New_Library, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu_Add_Existing_Library),
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu_Save_Library, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu_SaveAndCheckin_Library),
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu_OpenFile, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu_SaveToFile),
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu_Print, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu_PrintPreview),
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu_Remove_Library, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu_Delete_Library),
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu_Rename_Library),
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu_OpenContainingFolder, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu_Properties, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu_SaveAndExit, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._fileMenu_ExitWithoutSaving)});
			this._fileMenu.Name = "_fileMenu";
			// 
			// _fileMenu_Add_New_Library
			// 
			resources.ApplyResources(this._fileMenu_Add_New_Library, "_fileMenu_Add_New_Library");
			this._fileMenu_Add_New_Library.Id = 50;
			this._fileMenu_Add_New_Library.ImageIndex = 17;
			this._fileMenu_Add_New_Library.Name = "_fileMenu_Add_New_Library";
			this._fileMenu_Add_New_Library.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FileMenu_AddNewLibrary_ItemClick);
			// 
			// _fileMenu_Add_Existing_Library
			// 
			resources.ApplyResources(this._fileMenu_Add_Existing_Library, "_fileMenu_Add_Existing_Library");
			this._fileMenu_Add_Existing_Library.Id = 51;
			this._fileMenu_Add_Existing_Library.ImageIndex = 18;
			this._fileMenu_Add_Existing_Library.Name = "_fileMenu_Add_Existing_Library";
			this._fileMenu_Add_Existing_Library.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FileMenu_AddExistingLibrary_ItemClick);
			// 
			// _fileMenu_Save_Library
			// 
			resources.ApplyResources(this._fileMenu_Save_Library, "_fileMenu_Save_Library");
			this._fileMenu_Save_Library.Id = 52;
			this._fileMenu_Save_Library.ImageIndex = 1;
			this._fileMenu_Save_Library.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S));
			this._fileMenu_Save_Library.Name = "_fileMenu_Save_Library";
			this._fileMenu_Save_Library.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FileMenu_SaveLibrary_ItemClick);
			// 
			// _fileMenu_SaveAndCheckin_Library
			// 
			resources.ApplyResources(this._fileMenu_SaveAndCheckin_Library, "_fileMenu_SaveAndCheckin_Library");
			this._fileMenu_SaveAndCheckin_Library.Id = 53;
			this._fileMenu_SaveAndCheckin_Library.ImageIndex = 20;
			this._fileMenu_SaveAndCheckin_Library.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.K));
			this._fileMenu_SaveAndCheckin_Library.Name = "_fileMenu_SaveAndCheckin_Library";
			this._fileMenu_SaveAndCheckin_Library.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FileMenu_SaveAndCheckin_ItemClick);
			// 
			// _fileMenu_OpenFile
			// 
			resources.ApplyResources(this._fileMenu_OpenFile, "_fileMenu_OpenFile");
			this._fileMenu_OpenFile.Id = 14;
			this._fileMenu_OpenFile.ImageIndex = 0;
			this._fileMenu_OpenFile.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I));
			this._fileMenu_OpenFile.Name = "_fileMenu_OpenFile";
			this._fileMenu_OpenFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FileMenu_OpenFile_ItemClick);
			// 
			// _fileMenu_SaveToFile
			// 
			resources.ApplyResources(this._fileMenu_SaveToFile, "_fileMenu_SaveToFile");
			this._fileMenu_SaveToFile.Id = 15;
			this._fileMenu_SaveToFile.ImageIndex = 19;
			this._fileMenu_SaveToFile.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E));
			this._fileMenu_SaveToFile.Name = "_fileMenu_SaveToFile";
			this._fileMenu_SaveToFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FileMenu_SaveFile_ItemClick);
			// 
			// _fileMenu_Print
			// 
			resources.ApplyResources(this._fileMenu_Print, "_fileMenu_Print");
			this._fileMenu_Print.Id = 16;
			this._fileMenu_Print.ImageIndex = 2;
			this._fileMenu_Print.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P));
			this._fileMenu_Print.Name = "_fileMenu_Print";
			this._fileMenu_Print.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FileMenu_Print_ItemClick);
			// 
			// _fileMenu_PrintPreview
			// 
			resources.ApplyResources(this._fileMenu_PrintPreview, "_fileMenu_PrintPreview");
			this._fileMenu_PrintPreview.Glyph = ((System.Drawing.Image)(resources.GetObject("_fileMenu_PrintPreview.Glyph")));
			this._fileMenu_PrintPreview.Id = 17;
			this._fileMenu_PrintPreview.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R));
			this._fileMenu_PrintPreview.Name = "_fileMenu_PrintPreview";
			this._fileMenu_PrintPreview.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FileMenu_PrintPreview_ItemClick);
			// 
			// _fileMenu_Remove_Library
			// 
			resources.ApplyResources(this._fileMenu_Remove_Library, "_fileMenu_Remove_Library");
			this._fileMenu_Remove_Library.Id = 54;
			this._fileMenu_Remove_Library.Name = "_fileMenu_Remove_Library";
			this._fileMenu_Remove_Library.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FileMenu_RemoveLibrary_ItemClick);
			// 
			// _fileMenu_Delete_Library
			// 
			resources.ApplyResources(this._fileMenu_Delete_Library, "_fileMenu_Delete_Library");
			this._fileMenu_Delete_Library.Id = 55;
			this._fileMenu_Delete_Library.Name = "_fileMenu_Delete_Library";
			this._fileMenu_Delete_Library.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FileMenu_DeleteLibrary_ItemClick);
			// 
			// _fileMenu_Rename_Library
			// 
			resources.ApplyResources(this._fileMenu_Rename_Library, "_fileMenu_Rename_Library");
			this._fileMenu_Rename_Library.Id = 56;
			this._fileMenu_Rename_Library.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F2);
			this._fileMenu_Rename_Library.Name = "_fileMenu_Rename_Library";
			this._fileMenu_Rename_Library.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FileMenu_RenameLibrary_ItemClick);
			// 
			// _fileMenu_OpenContainingFolder
			// 
			resources.ApplyResources(this._fileMenu_OpenContainingFolder, "_fileMenu_OpenContainingFolder");
			this._fileMenu_OpenContainingFolder.Id = 57;
			this._fileMenu_OpenContainingFolder.Name = "_fileMenu_OpenContainingFolder";
			this._fileMenu_OpenContainingFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FileMenu_OpenContainingFolder_ItemClick);
			// 
			// _fileMenu_Properties
			// 
			resources.ApplyResources(this._fileMenu_Properties, "_fileMenu_Properties");
			this._fileMenu_Properties.Id = 58;
			this._fileMenu_Properties.ImageIndex = 21;
			this._fileMenu_Properties.Name = "_fileMenu_Properties";
			this._fileMenu_Properties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FileMenu_Properties_ItemClick);
			// 
			// _fileMenu_SaveAndExit
			// 
			resources.ApplyResources(this._fileMenu_SaveAndExit, "_fileMenu_SaveAndExit");
			this._fileMenu_SaveAndExit.Id = 18;
			this._fileMenu_SaveAndExit.ImageIndex = 3;
			this._fileMenu_SaveAndExit.Name = "_fileMenu_SaveAndExit";
			this._fileMenu_SaveAndExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FileMenu_SaveAndExit_ItemClick);
			// 
			// _fileMenu_ExitWithoutSaving
			// 
			resources.ApplyResources(this._fileMenu_ExitWithoutSaving, "_fileMenu_ExitWithoutSaving");
			this._fileMenu_ExitWithoutSaving.Id = 20;
			this._fileMenu_ExitWithoutSaving.ImageIndex = 15;
			this._fileMenu_ExitWithoutSaving.Name = "_fileMenu_ExitWithoutSaving";
			this._fileMenu_ExitWithoutSaving.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FileMenu_ExitWithoutSaving_ItemClick);
			// 
			// _editMenu
			// 
			resources.ApplyResources(this._editMenu, "_editMenu");
			this._editMenu.Id = 1;
			this._editMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._editMenu_Undo, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._editMenu_Redo),
			new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this._editMenu_Cut, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
			new DevExpress.XtraBars.LinkPersistInfo(this._editMenu_Copy),
			new DevExpress.XtraBars.LinkPersistInfo(this._editMenu_Paste),
			new DevExpress.XtraBars.LinkPersistInfo(this._editMenu_SelectAll),
			new DevExpress.XtraBars.LinkPersistInfo(this._editMenu_Advanced, true)});
			this._editMenu.Name = "_editMenu";
			// 
			// _editMenu_Undo
			// 
			resources.ApplyResources(this._editMenu_Undo, "_editMenu_Undo");
			this._editMenu_Undo.Id = 7;
			this._editMenu_Undo.ImageIndex = 9;
			this._editMenu_Undo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z));
			this._editMenu_Undo.Name = "_editMenu_Undo";
			this._editMenu_Undo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditMenu_Undo_ItemClick);
			// 
			// _editMenu_Redo
			// 
			resources.ApplyResources(this._editMenu_Redo, "_editMenu_Redo");
			this._editMenu_Redo.Id = 8;
			this._editMenu_Redo.ImageIndex = 8;
			this._editMenu_Redo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y));
			this._editMenu_Redo.Name = "_editMenu_Redo";
			this._editMenu_Redo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditMenu_Redo_ItemClick);
			// 
			// _editMenu_Cut
			// 
			resources.ApplyResources(this._editMenu_Cut, "_editMenu_Cut");
			this._editMenu_Cut.Id = 3;
			this._editMenu_Cut.ImageIndex = 5;
			this._editMenu_Cut.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X));
			this._editMenu_Cut.LargeImageIndex = 2;
			this._editMenu_Cut.Name = "_editMenu_Cut";
			this._editMenu_Cut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditMenu_Cut_ItemClick);
			// 
			// _editMenu_Copy
			// 
			resources.ApplyResources(this._editMenu_Copy, "_editMenu_Copy");
			this._editMenu_Copy.Id = 4;
			this._editMenu_Copy.ImageIndex = 6;
			this._editMenu_Copy.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C));
			this._editMenu_Copy.Name = "_editMenu_Copy";
			this._editMenu_Copy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditMenu_Copy_ItemClick);
			// 
			// _editMenu_Paste
			// 
			resources.ApplyResources(this._editMenu_Paste, "_editMenu_Paste");
			this._editMenu_Paste.Id = 5;
			this._editMenu_Paste.ImageIndex = 4;
			this._editMenu_Paste.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V));
			this._editMenu_Paste.Name = "_editMenu_Paste";
			this._editMenu_Paste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditMenu_Paste_ItemClick);
			// 
			// _editMenu_SelectAll
			// 
			resources.ApplyResources(this._editMenu_SelectAll, "_editMenu_SelectAll");
			this._editMenu_SelectAll.Glyph = ((System.Drawing.Image)(resources.GetObject("_editMenu_SelectAll.Glyph")));
			this._editMenu_SelectAll.Id = 9;
			this._editMenu_SelectAll.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A));
			this._editMenu_SelectAll.Name = "_editMenu_SelectAll";
			this._editMenu_SelectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditMenu_SelectAll_ItemClick);
			// 
			// _editMenu_Advanced
			// 
			resources.ApplyResources(this._editMenu_Advanced, "_editMenu_Advanced");
			this._editMenu_Advanced.Id = 26;
			this._editMenu_Advanced.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._editMenu_Advanced_IncreaseIndent),
			new DevExpress.XtraBars.LinkPersistInfo(this._editMenu_Advanced_DecreaseIndent),
			new DevExpress.XtraBars.LinkPersistInfo(this._editMenu_Advanced_Comment_Lines, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._editMenu_Advanced_Uncomment_Lines),
			new DevExpress.XtraBars.LinkPersistInfo(this._editMenu_Advanced_InsertSymbol, true)});
			this._editMenu_Advanced.Name = "_editMenu_Advanced";
			// 
			// _editMenu_Advanced_IncreaseIndent
			// 
			resources.ApplyResources(this._editMenu_Advanced_IncreaseIndent, "_editMenu_Advanced_IncreaseIndent");
			this._editMenu_Advanced_IncreaseIndent.Glyph = ((System.Drawing.Image)(resources.GetObject("_editMenu_Advanced_IncreaseIndent.Glyph")));
			this._editMenu_Advanced_IncreaseIndent.Id = 27;
			this._editMenu_Advanced_IncreaseIndent.Name = "_editMenu_Advanced_IncreaseIndent";
			this._editMenu_Advanced_IncreaseIndent.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditMenu_Advanced_IncreaseIndent_ItemClick);
			// 
			// _editMenu_Advanced_DecreaseIndent
			// 
			resources.ApplyResources(this._editMenu_Advanced_DecreaseIndent, "_editMenu_Advanced_DecreaseIndent");
			this._editMenu_Advanced_DecreaseIndent.Glyph = ((System.Drawing.Image)(resources.GetObject("_editMenu_Advanced_DecreaseIndent.Glyph")));
			this._editMenu_Advanced_DecreaseIndent.Id = 28;
			this._editMenu_Advanced_DecreaseIndent.Name = "_editMenu_Advanced_DecreaseIndent";
			this._editMenu_Advanced_DecreaseIndent.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditMenu_Advanced_DecreaseIndent_ItemClick);
			// 
			// _editMenu_Advanced_Comment_Lines
			// 
			resources.ApplyResources(this._editMenu_Advanced_Comment_Lines, "_editMenu_Advanced_Comment_Lines");
			this._editMenu_Advanced_Comment_Lines.Glyph = ((System.Drawing.Image)(resources.GetObject("_editMenu_Advanced_Comment_Lines.Glyph")));
			this._editMenu_Advanced_Comment_Lines.Id = 29;
			this._editMenu_Advanced_Comment_Lines.Name = "_editMenu_Advanced_Comment_Lines";
			this._editMenu_Advanced_Comment_Lines.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditMenu_Advanced_CommentLines_ItemClick);
			// 
			// _editMenu_Advanced_Uncomment_Lines
			// 
			resources.ApplyResources(this._editMenu_Advanced_Uncomment_Lines, "_editMenu_Advanced_Uncomment_Lines");
			this._editMenu_Advanced_Uncomment_Lines.Glyph = ((System.Drawing.Image)(resources.GetObject("_editMenu_Advanced_Uncomment_Lines.Glyph")));
			this._editMenu_Advanced_Uncomment_Lines.Id = 30;
			this._editMenu_Advanced_Uncomment_Lines.Name = "_editMenu_Advanced_Uncomment_Lines";
			this._editMenu_Advanced_Uncomment_Lines.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditMenu_Advanced_UncommentLines_ItemClick);
			// 
			// _editMenu_Advanced_InsertSymbol
			// 
			resources.ApplyResources(this._editMenu_Advanced_InsertSymbol, "_editMenu_Advanced_InsertSymbol");
			this._editMenu_Advanced_InsertSymbol.Glyph = ((System.Drawing.Image)(resources.GetObject("_editMenu_Advanced_InsertSymbol.Glyph")));
			this._editMenu_Advanced_InsertSymbol.Id = 31;
			this._editMenu_Advanced_InsertSymbol.Name = "_editMenu_Advanced_InsertSymbol";
			this._editMenu_Advanced_InsertSymbol.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.EditMenu_Advanced_InsertSymbol_ItemClick);
			// 
			// _searchMenu
			// 
			resources.ApplyResources(this._searchMenu, "_searchMenu");
			this._searchMenu.Id = 22;
			this._searchMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._searchMenu_Find),
			new DevExpress.XtraBars.LinkPersistInfo(this._searchMenu_FindNext),
			new DevExpress.XtraBars.LinkPersistInfo(this._searchMenu_FindPrevious),
			new DevExpress.XtraBars.LinkPersistInfo(this._searchMenu_IncrementalFind),
			new DevExpress.XtraBars.LinkPersistInfo(this._searchMenu_Replace, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._searchMenu_GoToLine, true)});
			this._searchMenu.Name = "_searchMenu";
			// 
			// _searchMenu_Find
			// 
			resources.ApplyResources(this._searchMenu_Find, "_searchMenu_Find");
			this._searchMenu_Find.Id = 10;
			this._searchMenu_Find.ImageIndex = 10;
			this._searchMenu_Find.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F));
			this._searchMenu_Find.Name = "_searchMenu_Find";
			this._searchMenu_Find.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SearchMenu_Find_ItemClick);
			// 
			// _searchMenu_FindNext
			// 
			resources.ApplyResources(this._searchMenu_FindNext, "_searchMenu_FindNext");
			this._searchMenu_FindNext.Id = 23;
			this._searchMenu_FindNext.ImageIndex = 11;
			this._searchMenu_FindNext.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F3);
			this._searchMenu_FindNext.Name = "_searchMenu_FindNext";
			this._searchMenu_FindNext.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SearchMenu_FindNext_ItemClick);
			// 
			// _searchMenu_FindPrevious
			// 
			resources.ApplyResources(this._searchMenu_FindPrevious, "_searchMenu_FindPrevious");
			this._searchMenu_FindPrevious.Id = 33;
			this._searchMenu_FindPrevious.ImageIndex = 12;
			this._searchMenu_FindPrevious.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F3));
			this._searchMenu_FindPrevious.Name = "_searchMenu_FindPrevious";
			this._searchMenu_FindPrevious.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SearchMenu_FindPrevious_ItemClick);
			// 
			// _searchMenu_IncrementalFind
			// 
			resources.ApplyResources(this._searchMenu_IncrementalFind, "_searchMenu_IncrementalFind");
			this._searchMenu_IncrementalFind.Glyph = ((System.Drawing.Image)(resources.GetObject("_searchMenu_IncrementalFind.Glyph")));
			this._searchMenu_IncrementalFind.Id = 11;
			this._searchMenu_IncrementalFind.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I));
			this._searchMenu_IncrementalFind.Name = "_searchMenu_IncrementalFind";
			this._searchMenu_IncrementalFind.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SearchMenu_IncrementalFind_ItemClick);
			// 
			// _searchMenu_Replace
			// 
			resources.ApplyResources(this._searchMenu_Replace, "_searchMenu_Replace");
			this._searchMenu_Replace.Id = 12;
			this._searchMenu_Replace.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H));
			this._searchMenu_Replace.Name = "_searchMenu_Replace";
			this._searchMenu_Replace.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SearchMenu_Replace_ItemClick);
			// 
			// _searchMenu_GoToLine
			// 
			resources.ApplyResources(this._searchMenu_GoToLine, "_searchMenu_GoToLine");
			this._searchMenu_GoToLine.Glyph = ((System.Drawing.Image)(resources.GetObject("_searchMenu_GoToLine.Glyph")));
			this._searchMenu_GoToLine.Id = 13;
			this._searchMenu_GoToLine.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G));
			this._searchMenu_GoToLine.Name = "_searchMenu_GoToLine";
			this._searchMenu_GoToLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SearchMenu_GoToLine_ItemClick);
			// 
			// _viewMenu
			// 
			resources.ApplyResources(this._viewMenu, "_viewMenu");
			this._viewMenu.Id = 34;
			this._viewMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._viewMenu_ShowLineNumbers),
			new DevExpress.XtraBars.LinkPersistInfo(this._viewMenu_ViewOptions),
			new DevExpress.XtraBars.LinkPersistInfo(this._viewMenu_Toolbox, true)});
			this._viewMenu.Name = "_viewMenu";
			// 
			// _viewMenu_ShowLineNumbers
			// 
			resources.ApplyResources(this._viewMenu_ShowLineNumbers, "_viewMenu_ShowLineNumbers");
			this._viewMenu_ShowLineNumbers.Id = 35;
			this._viewMenu_ShowLineNumbers.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N));
			this._viewMenu_ShowLineNumbers.Name = "_viewMenu_ShowLineNumbers";
			this._viewMenu_ShowLineNumbers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ViewMenu_ShowLineNumbers_ItemClick);
			// 
			// _viewMenu_ViewOptions
			// 
			resources.ApplyResources(this._viewMenu_ViewOptions, "_viewMenu_ViewOptions");
			this._viewMenu_ViewOptions.Id = 36;
			this._viewMenu_ViewOptions.ImageIndex = 13;
			this._viewMenu_ViewOptions.Name = "_viewMenu_ViewOptions";
			this._viewMenu_ViewOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ViewMenu_ViewOptions_ItemClick);
			// 
			// _viewMenu_Toolbox
			// 
			resources.ApplyResources(this._viewMenu_Toolbox, "_viewMenu_Toolbox");
			this._viewMenu_Toolbox.Id = 41;
			this._viewMenu_Toolbox.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._viewMenu_Toolbox_ScriptNavigator),
			new DevExpress.XtraBars.LinkPersistInfo(this._viewMenu_Toolbox_ScriptAssistant),
			new DevExpress.XtraBars.LinkPersistInfo(this._viewMenu_Toolbox_ShowAll, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._viewMenu_Toolbox_HideAll)});
			this._viewMenu_Toolbox.Name = "_viewMenu_Toolbox";
			// 
			// _viewMenu_Toolbox_ScriptNavigator
			// 
			this._viewMenu_Toolbox_ScriptNavigator.BindableChecked = true;
			resources.ApplyResources(this._viewMenu_Toolbox_ScriptNavigator, "_viewMenu_Toolbox_ScriptNavigator");
			this._viewMenu_Toolbox_ScriptNavigator.Checked = true;
			this._viewMenu_Toolbox_ScriptNavigator.Id = 43;
			this._viewMenu_Toolbox_ScriptNavigator.Name = "_viewMenu_Toolbox_ScriptNavigator";
			this._viewMenu_Toolbox_ScriptNavigator.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ViewMenu_Toolbox_ScriptNavigator_ItemClick);
			// 
			// _viewMenu_Toolbox_ScriptAssistant
			// 
			this._viewMenu_Toolbox_ScriptAssistant.BindableChecked = true;
			resources.ApplyResources(this._viewMenu_Toolbox_ScriptAssistant, "_viewMenu_Toolbox_ScriptAssistant");
			this._viewMenu_Toolbox_ScriptAssistant.Checked = true;
			this._viewMenu_Toolbox_ScriptAssistant.Id = 44;
			this._viewMenu_Toolbox_ScriptAssistant.Name = "_viewMenu_Toolbox_ScriptAssistant";
			this._viewMenu_Toolbox_ScriptAssistant.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ViewMenu_Toolbox_ScriptAssistant_ItemClick);
			// 
			// _viewMenu_Toolbox_ShowAll
			// 
			resources.ApplyResources(this._viewMenu_Toolbox_ShowAll, "_viewMenu_Toolbox_ShowAll");
			this._viewMenu_Toolbox_ShowAll.Id = 46;
			this._viewMenu_Toolbox_ShowAll.Name = "_viewMenu_Toolbox_ShowAll";
			this._viewMenu_Toolbox_ShowAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ViewMenu_Toolbox_ShowAll_ItemClick);
			// 
			// _viewMenu_Toolbox_HideAll
			// 
			resources.ApplyResources(this._viewMenu_Toolbox_HideAll, "_viewMenu_Toolbox_HideAll");
			this._viewMenu_Toolbox_HideAll.Id = 47;
			this._viewMenu_Toolbox_HideAll.Name = "_viewMenu_Toolbox_HideAll";
			this._viewMenu_Toolbox_HideAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ViewMenu_Toolbox_HideAll_ItemClick);
			// 
			// _helpMenu
			// 
			resources.ApplyResources(this._helpMenu, "_helpMenu");
			this._helpMenu.Id = 38;
			this._helpMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._helpMenu_BarTender_Help),
			new DevExpress.XtraBars.LinkPersistInfo(this._helpMenu_VBScript_Help)});
			this._helpMenu.Name = "_helpMenu";
			// 
			// _helpMenu_BarTender_Help
			// 
			resources.ApplyResources(this._helpMenu_BarTender_Help, "_helpMenu_BarTender_Help");
			this._helpMenu_BarTender_Help.Id = 39;
			this._helpMenu_BarTender_Help.ImageIndex = 16;
			this._helpMenu_BarTender_Help.Name = "_helpMenu_BarTender_Help";
			this._helpMenu_BarTender_Help.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Help_BarTenderHelp_ItemClick);
			// 
			// _helpMenu_VBScript_Help
			// 
			resources.ApplyResources(this._helpMenu_VBScript_Help, "_helpMenu_VBScript_Help");
			this._helpMenu_VBScript_Help.Id = 40;
			this._helpMenu_VBScript_Help.ImageIndex = 14;
			this._helpMenu_VBScript_Help.Name = "_helpMenu_VBScript_Help";
			this._helpMenu_VBScript_Help.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Help_VBScriptLanguageReference_ItemClick);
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
			// _mainMenuImages
			// 
			this._mainMenuImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_mainMenuImages.ImageStream")));
			this._mainMenuImages.TransparentColor = System.Drawing.Color.Transparent;
			this._mainMenuImages.Images.SetKeyName(0, "openHS.png");
			this._mainMenuImages.Images.SetKeyName(1, "saveHS.png");
			this._mainMenuImages.Images.SetKeyName(2, "PrintHS.png");
			this._mainMenuImages.Images.SetKeyName(3, "DeleteHS.png");
			this._mainMenuImages.Images.SetKeyName(4, "PasteHS.png");
			this._mainMenuImages.Images.SetKeyName(5, "CutHS.png");
			this._mainMenuImages.Images.SetKeyName(6, "CopyHS.png");
			this._mainMenuImages.Images.SetKeyName(7, "SymbolHS.png");
			this._mainMenuImages.Images.SetKeyName(8, "Edit_RedoHS.png");
			this._mainMenuImages.Images.SetKeyName(9, "Edit_UndoHS.png");
			this._mainMenuImages.Images.SetKeyName(10, "FindHS.png");
			this._mainMenuImages.Images.SetKeyName(11, "FindNextHS.png");
			this._mainMenuImages.Images.SetKeyName(12, "FindPreviousHS.png");
			this._mainMenuImages.Images.SetKeyName(13, "FontHS.png");
			this._mainMenuImages.Images.SetKeyName(14, "Help.png");
			this._mainMenuImages.Images.SetKeyName(15, "RedX.png");
			this._mainMenuImages.Images.SetKeyName(16, "Help2.png");
			this._mainMenuImages.Images.SetKeyName(17, "NewScriptLibrary.png");
			this._mainMenuImages.Images.SetKeyName(18, "SharedScript.png");
			this._mainMenuImages.Images.SetKeyName(19, "Export.png");
			this._mainMenuImages.Images.SetKeyName(20, "SaveAndCheckIn.png");
			this._mainMenuImages.Images.SetKeyName(21, "Property.png");
			// 
			// _outputLabel
			// 
			resources.ApplyResources(this._outputLabel, "_outputLabel");
			this._outputLabel.Name = "_outputLabel";
			// 
			// _okButton
			// 
			resources.ApplyResources(this._okButton, "_okButton");
			this._okButton.Name = "_okButton";
			this._okButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// _cancelButton
			// 
			resources.ApplyResources(this._cancelButton, "_cancelButton");
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// controlContainer1
			// 
			resources.ApplyResources(this.controlContainer1, "controlContainer1");
			this.controlContainer1.Name = "controlContainer1";
			// 
			// ScriptEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this._formSplitControl);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.DoubleBuffered = true;
			this.LookAndFeel.SkinName = "Seven Classic";
			this.LookAndFeel.UseDefaultLookAndFeel = false;
			this.MinimizeBox = false;
			this.Name = "ScriptEditorForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ScriptEditorForm_FormClosed);
			this.Load += new System.EventHandler(this.ScriptEditorForm_Load);
			this.ResizeEnd += new System.EventHandler(this.ScriptEditorForm_ResizeEnd);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ScriptEditorForm_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this._formSplitControl)).EndInit();
			this._formSplitControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._outputPanel1)).EndInit();
			this._outputPanel1.ResumeLayout(false);
			this._outputPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._scriptOutputTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainMenuBarManager)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

	}
}
