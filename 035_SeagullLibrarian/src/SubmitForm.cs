/*
 * Shows a modal dialog that collects a comment for one or more repository paths. Depending on the
 * mode, it can also collect a new workflow state and a leave-checked-out choice, for check-in,
 * add, add or edit comment, state change or rollback. The Load handler first checks permissions
 * with UI suppressed, closing with a warning if any query is refused. It then sorts CheckIn paths
 * into existing and new, fills the read-only file list, sets the title and button text for the
 * mode, and builds the state combo. UpdateSubmit is called on load, on every comment keystroke, on
 * each combo change and again on submit, and keeps the submit button and the reminder message in
 * step with the comment and state choice. Callers set Comments, LeaveCheckedOut,
 * CheckEditPermission and RepositoryClientSupport before showing the form, because Load reads
 * them, and read back Comments, LeaveCheckedOut and SelectedFileState after an OK result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using Seagull.Framework.Controls;
using Seagull.Librarian.Core;
using Seagull.Security;
using Seagull.Security.Configuration;

namespace Seagull.Librarian
{
    /// <summary>
    /// Submit check-in form.
    /// </summary>
    public class SubmitForm : FrameworkForm
    {
        /// <summary>
        /// The submit mode.
        /// </summary>
        public enum SubmitMode
        {
            // Files may or may not be checked in as new revisions.
            CheckIn,

            // Files may not be added or checked in as new revisions.
            AddComment,

            // Comments are edited.
            EditComment,

            // Files may not be added or checked in as new revisions.
            ChangeState,

            // Files are rolled back.
            Rollback
        }

        // Whether to check edit permission in security (cleared when checking
        // out a file for edit instead of checking in).
        private bool _checkEditPermission = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="SubmitForm"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="mode">The mode.</param>
        public SubmitForm(string path, SubmitMode mode)
        {
            InitializeComponent();

            // A single path is wrapped in a one-element array so the rest of the form can index
            // _paths the same way for one file or many.
            _paths = new string[] {path};
            _submitMode = mode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubmitForm"/> class.
        /// </summary>
        /// <param name="paths">The paths.</param>
        /// <param name="mode">The mode.</param>
        public SubmitForm(string[] paths, SubmitMode mode)
        {
            InitializeComponent();

            // The array is stored as given. It must hold at least one path, since Load and the
            // workflow setup read _paths[0].
            _paths = paths;
            _submitMode = mode;
        }

        #region Properties

        // Whether the mode supports adding a new revision.
        private bool ModeSupportsAddingRevision
        {
            get
            {
                // True for CheckIn and Rollback only. In these modes the state list is filtered by
                // AllowedOnCheckIn, the DefaultOnCheckIn state is preselected, and the settings
                // can demand a comment.
                return _submitMode == SubmitMode.CheckIn ||
                       _submitMode == SubmitMode.Rollback;
            }
        }

        // Whether the mode supports workflow transitions.
        private bool ModeSupportsWorkflow
        {
            get
            {
                // AddComment and EditComment are excluded, so for them UpdateSubmit enables submit
                // on the comment alone and the state section is never filled.
                return (_submitMode == SubmitMode.ChangeState) ||
                       (_submitMode == SubmitMode.CheckIn) ||
                       (_submitMode == SubmitMode.Rollback);
            }
        }

        /// <summary>
        /// Gets or sets the label of the OK button.
        /// </summary>
        /// <value>The label of the OK button.</value>
        public string OKButtonText
        {
            // Passes straight through to the button. Once Load gets past its checks, its mode
            // switch sets this text in every mode, so a value assigned before showing is replaced.
            get { return buttonSubmit.Text; }
            set { buttonSubmit.Text = value; }
        }

        /// <summary>
        /// Gets or sets whether the file is left checked out after check-in.
        /// </summary>
        /// <value>True if the file is left checked out after check-in.</value>
        public bool LeaveCheckedOut
        {
            // Read by Load to seed the check box (CheckIn mode only) and overwritten from the
            // check box when submit succeeds its enable check.
            get { return _leaveCheckedOut; }
            set { _leaveCheckedOut = value; }
        }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        /// <value>The comments.</value>
        public string Comments
        {
            // Seeds the comment box on load. On submit it is replaced by the box text as typed,
            // without trimming.
            get { return _comments; }
            set { _comments = value; }
        }

        /// <summary>
        /// Gets the selected file state.
        /// </summary>
        /// <value>The selected file state.</value>
        public FileState SelectedFileState
        {
            // Null when nothing is selected, which includes the case of an empty combo when no
            // workflow states apply.
            get { return comboNewState.SelectedItem as FileState; }
        }

        /// <summary>
        /// Sets whether to check edit permission in security.     Will be cleared
        /// when checking out a file for edit instead of checking in.
        /// </summary>
        public bool CheckEditPermission
        {
            // Write-only. The value is handed to HasPermissionToAddFiles when submitting adds or
            // checks in files or rolls back.
            set { _checkEditPermission = value; }
        }

        // The repository client support instance.
        private RepositoryClientSupport _support;

        /// <summary>
        /// Gets or sets the repository client support.
        /// </summary>
        /// <value>The repository client support.</value>
        public RepositoryClientSupport RepositoryClientSupport
        {
            get
            {
                // Created on first read if the caller has not assigned one, so a caller-supplied
                // instance must be set before Load runs to take effect.
                if (_support == null)
                    _support = new RepositoryClientSupport();
                return _support;
            }
            set { _support = value; }
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the workflow controls.
        /// </summary>
        private void InitializeWorkflowControls()
        {
            // Get the current state.
            FileState currentState = null;
            // Only the first path's workflow is used to decide which states are offered.
            if (this.ModeSupportsWorkflow)
            {
                IWorkflow workflow = this.RepositoryClientSupport.GetWorkflow(_paths[0]);
                if (workflow != null)
                {
                    ReadOnlyCollection<FileState> states = null;
                    try
                    {
                        // A failure here goes to Support.HandleException and leaves states null,
                        // so the form carries on with no workflow controls instead of failing to
                        // load.
                        states = workflow.GetStates();
                    }
                    catch (Exception ex)
                    {
                        Support.HandleException(ex);
                    }
                    // _enableWorkflow is set only when the workflow has at least one state. From
                    // then on UpdateSubmit keeps submit disabled until a state is selected.
                    if (states != null && states.Count > 0)
                    {
                        _enableWorkflow = true;

                        // Get current state
                        currentState = this.RepositoryClientSupport.GetCurrentState(
                            _paths[0]);

                        // Stays true in CheckIn and Rollback because the comparison loop is
                        // skipped, so files in different states may be checked in together.
                        bool isSameState = true;
                        if (!this.ModeSupportsAddingRevision)
                        {
                            // In modes that do not support adding a revision, all
                            // selected files must be in the same state.
                            for (int i = 1; i < _paths.Length; i++)
                            {
                                FileState fileState = this.RepositoryClientSupport.
                                    GetCurrentState(_paths[i]);

                                // Two null states count as equal. A null against a non-null state,
                                // or differing Ids, count as different. For example, states with
                                // Ids 3, 3, 5 break at the third path and leave the combo empty.
                                if ((currentState == null && fileState != null) ||
                                    (currentState != null && (fileState == null || fileState.Id != currentState.Id)))
                                {
                                    isSameState = false;
                                    break;
                                }
                            }
                        }

                        // When the states differ, nothing is added. With _enableWorkflow already
                        // true, SelectedFileState stays null and submit remains disabled; in
                        // ChangeState the empty combo is also disabled below.
                        if (isSameState)
                        {
                            // Populate the possible states combo box.
                            foreach (FileState state in states)
                            {
                                // Limit states to ones that allow transition
                                // from current state
                                if (this.ModeSupportsAddingRevision)
                                {
                                    // Add-revision modes filter only on AllowedOnCheckIn and do no
                                    // transition check against the current state.
                                    if (!state.AllowedOnCheckIn)
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    // Don't include current state in the list
                                    // of possible new ones. The user can accomplish the
                                    // same thing by Commenting.
                                    if (currentState != null)
                                    {
                                        // When the first file has no state, this block is skipped,
                                        // so every state passes to the permission check.
                                        if (state.Id == currentState.Id)
                                        {
                                            continue;
                                        }

                                        // Change State allows a transition from the
                                        // current state to the new state
                                        bool canTransition = false;
                                        // A candidate is kept only if the current Id is listed as
                                        // an allowed previous state. With current Id 2, a state
                                        // allowing {1, 2} is kept and one allowing {4} is skipped.
                                        foreach (int stateId in state.AllowedPreviousStates)
                                        {
                                            if (currentState.Id == stateId)
                                            {
                                                canTransition = true;
                                                break;
                                            }
                                        }
                                        if (!canTransition)
                                        {
                                            continue;
                                        }
                                    }
                                }

                                // The last filter for every mode: states the user has no potential
                                // permission for are never offered.
                                if (this.RepositoryClientSupport.HasPotentialFileStatePermission(state))
                                {
                                    comboNewState.Items.Add(state);
                                }
                            }
                        }
                    }
                }
            }

            if (currentState == null)
            {
                // The resource text is shown wrapped in angle brackets when the first file has no
                // state.
                labelStateName.Text = "<" + Properties.Resources.none + ">";
            }
            else
            {
                labelStateName.Text = currentState.Name;
            }

            if (comboNewState.Items.Count > 0)
            {
                // In modes that support adding a revision, Try to select the 
                // check-in default state.
                if (this.ModeSupportsAddingRevision)
                {
                    // The first item flagged DefaultOnCheckIn wins, and later defaults are
                    // ignored.
                    foreach (object item in comboNewState.Items)
                    {
                        FileState fileState = item as FileState;
                        if (fileState != null && fileState.DefaultOnCheckIn)
                        {
                            comboNewState.SelectedItem = fileState;
                            break;
                        }
                    }
                }

                // Select the first state if default has not been selected.
                if (comboNewState.SelectedItem == null)
                {
                    // Fallback for every mode, so ChangeState opens with the first allowed
                    // transition selected. Setting the selection raises SelectedIndexChanged,
                    // which reruns UpdateSubmit.
                    comboNewState.SelectedIndex = 0;
                }
            }
            else if (_submitMode == SubmitMode.ChangeState)
            {
                // ChangeState keeps the state section visible but disabled when no transition is
                // available.
                comboNewState.Enabled = false;
            }
            else
            {
                // Other modes with no offered states hide the whole state section and zero the
                // control heights so the layout collapses around it.
                tableLayoutPanel3.Visible = false;
                labelCurrentState.Height = 0;
                labelStateName.Height = 0;
                labelNewState.Height = 0;
                comboNewState.Height = 0;
            }
            // Row 0 of tableLayoutPanel3 holds the current-state label and panel1 with
            // labelStateName, and it is shown only when changing state.
            if (_submitMode != SubmitMode.ChangeState)
            {
                tableLayoutPanel3.RowStyles[0].Height = 0;
                panel1.Visible = false;
                labelCurrentState.Visible = false;
                labelStateName.Visible = false;
            }
        }

        /// <summary>
        /// Display permission denied message.
        /// </summary>
        private void PermissionDenied()
        {
            // The message is built from the current Windows account name and the check-in security
            // application text.
            string message = String.Format(Properties.Resources.denyMultiplePermissions,
                WindowsIdentity.GetCurrent().Name,
                SecurityManager.SecurityApplicationText(SecurityApplication.CheckIn));
            // The form is closed first, and the warning is shown afterwards.
            Close();
            Support.ShowMessage(message, MessageBoxIcon.Warning);
        }

        #endregion

        #region Event handlers

        private void SubmitForm_Load(object sender, EventArgs e)
        {
            // Settings must be loaded before the first UpdateSubmit call, which reads
            // RequireCommentOnCheckIn. Setting the comment text later in Load already triggers
            // one.
            _settings = VaultSettings.Load();

            // Only the first path is checked as a vault path. If it is not one, the form closes
            // silently.
            if (!this.RepositoryClientSupport.IsVaultPath(_paths[0]))
            {
                Close();
                return;
            }

            // All permission queries and form setup run inside a scope created with UI
            // suppression, which is disposed when Load ends.
            using (ScopedSecurityContext scope = new ScopedSecurityContext(
                ScopedSecurityContext.UISuppression.Suppress))
            {
                // Check to see if the user has the "submit edits" or 
                // "add comments" permission and whether the items being submitted
                // are create-able, if applicable. (To do this, we'll go through the
                // create-able folders until we find one that exists.)

                // Query per file
                List<SecurityManager.FileSecurityQuery> queries = new List<SecurityManager.FileSecurityQuery>();

                // EditComment sends no per-file queries and relies only on the AddComment
                // permission check below.
                if (_submitMode != SubmitMode.EditComment)
                {
                    foreach (string path in _paths)
                    {
                        SecurityManager.FileSecurityQuery fileQuery = new SecurityManager.FileSecurityQuery();
                        // Each path asks for CreateItems by default.
                        fileQuery.requested = (uint) SecurityPermission.CreateItems;
                        fileQuery.path = path;
                        queries.Add(fileQuery);

                        // if the item doesn't exist
                        if (_submitMode == SubmitMode.CheckIn && !Vault.Exists(path))
                        {
                            // go find a folder that exists
                            fileQuery.path = path;
                            // For a new file, the walk climbs parent paths until one exists. For
                            // example, with only "a" present, "a/b/c.txt" tries "a/b" and then
                            // stops at "a".
                            do
                            {
                                fileQuery.path = Vault.GetParentPath(fileQuery.path);
                            } while (!Vault.Exists(fileQuery.path));

                            // if we found one, insert the flag
                            if (fileQuery.path != null)
                            {
                                // The query for that existing ancestor asks for AddChangeSet
                                // instead of CreateItems.
                                fileQuery.requested = (uint) SecurityPermission.AddChangeSet;
                            }
                        }
                    }
                }

                // Collects the allowed and potential permission lists filled in by HasPermissions.
                VaultSecurityExtraDetails extra = new VaultSecurityExtraDetails();

                // EditComment needs AddComment; every other mode needs SubmitEdits.
                SecurityPermission permission = (_submitMode == SubmitMode.EditComment) ?
                    SecurityPermission.AddComment : SecurityPermission.SubmitEdits;

                VaultSecurityContext.Instance.HasPermissions(null,
                    FileSystemPermission.None, permission, queries, null,
                    extra, true);

                // consolidate lists
                extra.potential.AddRange(extra.allowed);

                // every query must be granted the requested bits
                foreach (SecurityManager.FileSecurityQuery fileQuery in queries)
                {
                    // The comparison is exact: the granted bits must equal the requested bits, and
                    // any single mismatch denies the whole dialog.
                    if (fileQuery.allowed != fileQuery.requested)
                    {
                        PermissionDenied();
                        return;
                    }
                }

                // The mode permission may appear in either the allowed or the potential list,
                // since both were merged above.
                if (!extra.potential.Contains(permission))
                {
                    PermissionDenied();
                    return;
                }

                // Check whether we are adding or checking in files.
                if (_submitMode == SubmitMode.CheckIn)
                {
                    // Parallel to _paths and created only in CheckIn mode. It is read only when
                    // both flags below are set, which only CheckIn can do.
                    _fileExists = new bool[_paths.Length];
                    for (int i = 0; i < _paths.Length; i++)
                    {
                        string path = _paths[i];
                        bool exists = Vault.Exists(path);
                        _fileExists[i] = exists;
                        if (exists)
                        {
                            // Both flags only ever go from false to true, so after the loop both
                            // are set for a mix of new and existing files.
                            if (!_checkingInFiles)
                            {
                                _checkingInFiles = true;
                            }
                        }
                        else
                        {
                            if (!_addingFiles)
                            {
                                _addingFiles = true;
                            }
                        }
                    }
                }

                // A CRLF is written before every entry except the first, giving one path per line.
                bool multipleLines = false;
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < _paths.Length; i++)
                {
                    string path = _paths[i];
                    if (multipleLines)
                    {
                        builder.Append("\r\n");
                    }
                    else
                    {
                        multipleLines = true;
                    }
                    // Path could include (file:line) info, which we
                    // don't want to show in this case.
                    string[] split = path.Split('?');
                    // Only the text before the first '?' is shown. For example, "x.cs?12" displays
                    // as "x.cs", and a path without '?' is unchanged.
                    builder.Append(split[0]);
                    // Per-line check-in or add tags appear only for mixed selections, where the
                    // title alone would not tell which applies.
                    if (_addingFiles && _checkingInFiles)
                    {
                        string text = (_fileExists[i]) ? Properties.Resources.checkInText : Properties.Resources.addText;
                        builder.Append(" [");
                        builder.Append(text);
                        builder.Append("]");
                    }
                }
                textBoxFile.Text = builder.ToString();
                // Display no more than some reasonable number of lines
                // This affects how the form lays out and determines the  size.
                int maxCount = textBoxFile.Lines.Length;
                // The box grows to fit at most 10 lines. With 25 paths it is 10 lines tall with a
                // vertical scroll bar; with 3 paths it is 3 lines tall with none.
                if (maxCount > 10)
                {
                    maxCount = 10;
                    textBoxFile.ScrollBars = ScrollBars.Vertical;
                }
                textBoxFile.Height = maxCount*textBoxFile.Font.Height +
                                     textBoxFile.Margin.Top + textBoxFile.Margin.Bottom;

                // Set up the form based on the mode.
                switch (_submitMode)
                {
                    case SubmitMode.ChangeState:
                        // Change form texts
                        Text = Properties.Resources.changeState;
                        OKButtonText = Properties.Resources.OK;
                        break;

                    case SubmitMode.AddComment:
                        Text = Properties.Resources.addComment;
                        OKButtonText = Properties.Resources.OK;
                        break;

                    case SubmitMode.EditComment:
                        Text = Properties.Resources.editComment;
                        OKButtonText = Properties.Resources.OK;
                        break;

                    case SubmitMode.Rollback:
                        Text = Properties.Resources.rollbackTitle;
                        OKButtonText = Properties.Resources.rollbackLabel;
                        break;

                    case SubmitMode.CheckIn:
                        // If no file is new, the texts are for check-in. If no file exists yet,
                        // they are for adding. Otherwise both texts are joined with " / ".
                        if (!_addingFiles)
                        {
                            Text = Properties.Resources.checkInFiles;
                            OKButtonText = Properties.Resources.checkInText;
                        }
                        else if (!_checkingInFiles)
                        {
                            Text = Properties.Resources.addFiles;
                            OKButtonText = Properties.Resources.addText;
                        }
                        else
                        {
                            Text = Properties.Resources.addText + " / " +
                                   Properties.Resources.checkInFiles;
                            OKButtonText = Properties.Resources.addText +
                                           " / " + Properties.Resources.checkInText;
                        }
                        break;
                }
                if (_submitMode == SubmitMode.CheckIn)
                {
                    checkBoxLeave.Checked = _leaveCheckedOut;
                    // The singular or plural label is chosen from the number of paths.
                    checkBoxLeave.Text = _paths.Length > 1 ?
                        Properties.Resources.leaveFilesCheckedOut :
                        Properties.Resources.leaveFileCheckedOut;
                }
                else
                {
                    // Outside CheckIn, row 6 of tableLayoutPanel1, which holds both the check box
                    // and the message panel, is hidden and collapsed to zero height.
                    checkBoxLeave.Height = 0;
                    checkBoxLeave.Visible = false;
                    flowLayoutPanelMessage.Height = 0;
                    flowLayoutPanelMessage.Visible = false;
                    RowStyle rowStyle = tableLayoutPanel1.RowStyles[6];
                    rowStyle.Height = 0;
                }
                // Assigning the text raises TextChanged, which runs the quick UpdateSubmit check
                // before the full one below.
                textBoxComments.Text = _comments;
                textBoxComments.SelectAll();
                textBoxComments.Focus();

                // Runs after the comment is set, so the full UpdateSubmit that follows sees both
                // the comment and the combo selection.
                InitializeWorkflowControls();

                // Start with submit button disabled until a comment is entered.
                UpdateSubmit(false);

                // Brings the dialog to the front once setup is complete.
                Activate();
            }
        }

        private void buttonSubmit_Click(object sender, EventArgs e)
        {
            // Reruns the full check because keystrokes only test length. A comment of only spaces
            // enables submit while typing, but here CommentEntered is false, so submit is disabled
            // again and focus returns to the comment box.
            if (UpdateSubmit(false))
            {
                //Set focus back to the text box and highlight the text.
                textBoxComments.Select();
                textBoxComments.SelectAll();
                return;
            }

            // Gather all dialog data.
            _comments = textBoxComments.Text;
            // Captured before the security checks, so these values change even if a check below
            // keeps the dialog open.
            _leaveCheckedOut = checkBoxLeave.Checked;

            // Unlike Load, this scope is created without UI suppression.
            using (ScopedSecurityContext scope = new ScopedSecurityContext())
            {
                if (_submitMode == SubmitMode.ChangeState)
                {
                    // The old state is read from the first path only.
                    FileState oldState = this.RepositoryClientSupport.GetCurrentState(_paths[0]);

                    List<FileState> states = new List<FileState>();
                    // The destination state goes first and the old state follows when there is
                    // one. These are then checked together for the change-state permission.
                    states.Add(this.SelectedFileState);
                    if (oldState != null)
                    {
                        states.Add(oldState);
                    }

                    // Check for the "change state" permission on the destination state and at least one of the
                    // source states.
                    if (!this.RepositoryClientSupport.HasFileStatesPermission(states.ToArray(), true))
                    {
                        // Returning here leaves the dialog open with no DialogResult set, so the
                        // user can adjust and retry or cancel.
                        return;
                    }
                }
                else if (
                    _submitMode == SubmitMode.Rollback ||
                    _addingFiles || _checkingInFiles)
                {
                    // Security check
                    if (
                        !this.RepositoryClientSupport.HasPermissionToAddFiles(
                             SelectedFileState,
                             _checkEditPermission,
                             this.Handle
                         )
                       )
                    {
                        // Also keeps the dialog open. The window handle is passed to the
                        // permission helper.
                        return;
                    }
                }
            }

            // We're all good. Close with OK.
            DialogResult = DialogResult.OK;
            // The only path to an OK result. Cancel closes through the DialogResult set on
            // buttonCancel in the designer code.
            Close();
        }

        private void textBoxComments_TextChanged(object sender, EventArgs e)
        {
            // The cheap length test runs on every keystroke; the trimmed test is left for load,
            // combo changes and submit.
            UpdateSubmit(true);
        }

        /// <summary>
        /// Determines whether we should enable the Submit button and if we should
        /// remind user with a message.
        /// </summary>
        /// <param name="checkTextLengthOnly">if set to <c>true</c>
        /// we want fast check of comment text length.</param>
        private bool UpdateSubmit(bool checkTextLengthOnly)
        {
            // Check whether comment was entered.
            bool commentEntered = checkTextLengthOnly ?
                                  textBoxComments.TextLength > 0 :
                                  CommentEntered();

            // In workflow modes, submit can be blocked by a missing required comment or by a
            // missing state selection.
            if (ModeSupportsWorkflow)
            {
                // Submit button depends on whether comment was typed in and
                // whether a workflow dictates this is required.
                bool commentRequired = false;
                // A comment is required only in CheckIn and Rollback, and only when the settings
                // say so. ChangeState never requires one.
                if (ModeSupportsAddingRevision &&
                    _settings.RequireCommentOnCheckIn)
                {
                    commentRequired = !commentEntered;
                }

                bool stateRequired = false;
                if (_enableWorkflow && (SelectedFileState == null))
                {
                    stateRequired = true;
                }
                // For example, in CheckIn with comments required and an empty box, submit is
                // disabled and the reminder shows. With a comment but no state selected, submit is
                // disabled but the reminder stays hidden, because it shows only when no comment
                // was entered. The method returns true when submit ends up disabled.
                buttonSubmit.Enabled = (!commentRequired && !stateRequired);
            }
            else
            {
                // Submit button depends only on whether comment was typed in.
                buttonSubmit.Enabled = commentEntered;
            }

            // Show or hide the message accordingly.
            flowLayoutPanelMessage.Visible = (!buttonSubmit.Enabled && !commentEntered);
            // Return true if submit is disabled.
            return !buttonSubmit.Enabled;
        }

        /// <summary>
        /// Returns true if comment was entered.
        /// </summary>
        private bool CommentEntered()
        {
            if (textBoxComments.Text == null)
                return false;
            // Whitespace-only text counts as no comment.
            if (textBoxComments.Text.Trim() == String.Empty)
                return false;
            return true;
        }

        /// <summary>
        /// Updates the Submit button and forces display of a message if needed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing
        /// the event data.</param>
        private void comboState_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Uses the full trimmed check, since a state change can flip the button whatever the
            // comment is.
            UpdateSubmit(false);
        }

        /// <summary>
        /// Raising HelpRequested directly routes the button to SubmitForm_HelpRequested rather than
        /// to the system help handling.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Forget Windows help processing. It's useless.
            OnHelpRequested(new HelpEventArgs(MousePosition));
        }

        private void SubmitForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The help topic is chosen by mode, and by the add or check-in mix for CheckIn.
            // Rollback shares the check-in topic.
            switch (_submitMode)
            {
                case SubmitMode.AddComment:
                    HelpUtility.ShowTopic(this, "AddingComments.html");
                    break;

                case SubmitMode.EditComment:
                    HelpUtility.ShowTopic(this, "EditingComments.html");
                    break;

                case SubmitMode.ChangeState:
                    HelpUtility.ShowTopic(this, "AssigningStates.html");
                    break;

                case SubmitMode.Rollback:
                    HelpUtility.ShowTopic(this, "CheckingInFiles.html");
                    break;

                case SubmitMode.CheckIn:
                    if (_addingFiles && !_checkingInFiles)
                    {
                        HelpUtility.ShowTopic(this, "AddingFiles.html");
                    }
                    else if (!_addingFiles && _checkingInFiles)
                    {
                        HelpUtility.ShowTopic(this, "CheckingInFiles.html");
                    }
                    else
                    {
                        HelpUtility.ShowTopic(this, "CheckingInFiles.html");
                    }
                    break;
            }
            // Marks the request handled so it is not processed further.
            hlpevent.Handled = true;
        }

        private void checkBoxLeave_CheckedChanged(object sender, EventArgs e)
        {
        }

        #endregion

        #region Private Members

        /// <summary>
        /// The paths as given by the caller, including any '?' suffix, which is stripped only for
        /// display.
        /// </summary>
        private string[] _paths;
        /// <summary>
        /// Set when the first file's workflow has states. It makes a state selection required for
        /// submit.
        /// </summary>
        private bool _enableWorkflow;
        /// <summary>
        /// Set during a CheckIn load when at least one path does not yet exist.
        /// </summary>
        private bool _addingFiles;
        /// <summary>
        /// Set during a CheckIn load when at least one path already exists.
        /// </summary>
        private bool _checkingInFiles;
        private string _comments;
        private bool _leaveCheckedOut;
        private VaultSettings _settings;
        private SubmitMode _submitMode;
        /// <summary>
        /// One entry per path saying whether it existed at load; used only to tag mixed selections.
        /// </summary>
        bool[] _fileExists;

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Holds designer components, which are disposed with the form.
        /// </summary>
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label1;
        private CheckBox checkBoxLeave;
        private TableLayoutPanel tableLayoutPanel3;
        private Label labelNewState;
        private Label labelCurrentState;
        private TableLayoutPanel tableLayoutPanel4;
        private TextBox textBoxFile;
        private Label labelFile;
        private Panel panel1;
        private ComboBox comboNewState;
        private Label labelStateName;
        private RichTextBox textBoxComments;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonSubmit;
        private FlowLayoutPanel flowLayoutPanelMessage;
        private PictureBox pictureBoxMessage;
        private Label labelMessage;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from resources and wires every event handler used above. The code
        /// relies on these positions: the check box and message panel share row 6 of
        /// tableLayoutPanel1, and row 0 of tableLayoutPanel3 holds the current state.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SubmitForm));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label1 = new Label();
            this.checkBoxLeave = new CheckBox();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.comboNewState = new ComboBox();
            this.labelNewState = new Label();
            this.panel1 = new Panel();
            this.labelStateName = new Label();
            this.labelCurrentState = new Label();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.labelFile = new Label();
            this.textBoxFile = new TextBox();
            this.textBoxComments = new RichTextBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.buttonHelp = new Button();
            this.buttonCancel = new Button();
            this.buttonSubmit = new Button();
            this.flowLayoutPanelMessage = new FlowLayoutPanel();
            this.pictureBoxMessage = new PictureBox();
            this.labelMessage = new Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanelMessage.SuspendLayout();
            ((ISupportInitialize)(this.pictureBoxMessage)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = Color.Transparent;
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxLeave, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxComments, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanelMessage, 1, 6);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 2);
            this.label1.Name = "label1";
            // 
            // checkBoxLeave
            // 
            resources.ApplyResources(this.checkBoxLeave, "checkBoxLeave");
            this.checkBoxLeave.Name = "checkBoxLeave";
            this.checkBoxLeave.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel3, 2);
            this.tableLayoutPanel3.Controls.Add(this.comboNewState, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.labelNewState, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.panel1, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.labelCurrentState, 0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // comboNewState
            // 
            this.comboNewState.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboNewState.FormattingEnabled = true;
            resources.ApplyResources(this.comboNewState, "comboNewState");
            this.comboNewState.Name = "comboNewState";
            this.comboNewState.SelectedIndexChanged += new EventHandler(this.comboState_SelectedIndexChanged);
            // 
            // labelNewState
            // 
            resources.ApplyResources(this.labelNewState, "labelNewState");
            this.labelNewState.Name = "labelNewState";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.labelStateName);
            this.panel1.Name = "panel1";
            // 
            // labelStateName
            // 
            resources.ApplyResources(this.labelStateName, "labelStateName");
            this.labelStateName.Name = "labelStateName";
            // 
            // labelCurrentState
            // 
            resources.ApplyResources(this.labelCurrentState, "labelCurrentState");
            this.labelCurrentState.Name = "labelCurrentState";
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel4, 2);
            this.tableLayoutPanel4.Controls.Add(this.labelFile, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.textBoxFile, 0, 1);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // labelFile
            // 
            resources.ApplyResources(this.labelFile, "labelFile");
            this.tableLayoutPanel4.SetColumnSpan(this.labelFile, 2);
            this.labelFile.Name = "labelFile";
            // 
            // textBoxFile
            // 
            this.textBoxFile.AcceptsReturn = true;
            this.tableLayoutPanel4.SetColumnSpan(this.textBoxFile, 2);
            resources.ApplyResources(this.textBoxFile, "textBoxFile");
            this.textBoxFile.Name = "textBoxFile";
            this.textBoxFile.ReadOnly = true;
            this.textBoxFile.TabStop = false;
            // 
            // textBoxComments
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.textBoxComments, 2);
            resources.ApplyResources(this.textBoxComments, "textBoxComments");
            this.textBoxComments.Name = "textBoxComments";
            this.textBoxComments.TextChanged += new EventHandler(this.textBoxComments_TextChanged);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.buttonHelp);
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel1.Controls.Add(this.buttonSubmit);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonSubmit
            // 
            resources.ApplyResources(this.buttonSubmit, "buttonSubmit");
            this.buttonSubmit.Name = "buttonSubmit";
            this.buttonSubmit.UseVisualStyleBackColor = true;
            this.buttonSubmit.Click += new EventHandler(this.buttonSubmit_Click);
            // 
            // flowLayoutPanelMessage
            // 
            resources.ApplyResources(this.flowLayoutPanelMessage, "flowLayoutPanelMessage");
            this.flowLayoutPanelMessage.Controls.Add(this.pictureBoxMessage);
            this.flowLayoutPanelMessage.Controls.Add(this.labelMessage);
            this.flowLayoutPanelMessage.Name = "flowLayoutPanelMessage";
            // 
            // pictureBoxMessage
            // 
            resources.ApplyResources(this.pictureBoxMessage, "pictureBoxMessage");
            this.pictureBoxMessage.Image = Properties.Resources.error;
            this.pictureBoxMessage.Name = "pictureBoxMessage";
            this.pictureBoxMessage.TabStop = false;
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            // 
            // SubmitForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SubmitForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.SubmitForm_Load);
            this.HelpRequested += new HelpEventHandler(this.SubmitForm_HelpRequested);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanelMessage.ResumeLayout(false);
            this.flowLayoutPanelMessage.PerformLayout();
            ((ISupportInitialize)(this.pictureBoxMessage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
