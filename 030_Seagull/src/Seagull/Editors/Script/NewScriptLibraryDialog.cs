/*
 * Lets the user name a new script library and checks the name on every keystroke. Each check
 * escapes the name into a file name, adds the BTVBS resource extension, joins it to the libraries
 * folder and asks the injected file service whether that file exists. OK is enabled only for a
 * non-blank name whose file does not exist; an existing file shows a red message instead.
 * ScriptLibraryName exposes the typed text. The Help button and F1 both open the same localized
 * help topic.
 */
using System.IO;
using Seagull.Editors.Script.Resources;
using Seagull.Editors.Script.Utility;
using Seagull.Framework.Utility;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// Form for creating a new script library file.
    /// </summary>
    public partial class NewScriptLibraryDialog : Form
    {
        #region Fields

        private IScriptLibraryFile _ScriptLibraryFile;
        private string _scriptLibrariesFolderPath = string.Empty;

        #endregion

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public NewScriptLibraryDialog(IScriptLibraryFile scriptLibraryFile, string scriptLibrariesFolderPath)
        {
            _ScriptLibraryFile = scriptLibraryFile;
            _scriptLibrariesFolderPath = scriptLibrariesFolderPath;
            InitializeComponent();
            // These must come after InitializeComponent, which creates the controls; OK starts
            // disabled and the error label hidden.
            _ok.Enabled = false;
            _errorMessagelabel.Visible = false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The script library name specified by the user.
        /// </summary>
        public string ScriptLibraryName
        {
            get { return _scriptLibraryName.Text; }
            set { _scriptLibraryName.Text = value; }
        }

        #endregion

        #region Event Handling

        private void Cancel_Clicked(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OK_Clicked(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ScriptLibraryName_TextChanged(object sender, EventArgs e)
        {
            // Blank or whitespace-only text disables OK and skips the file check.
            if (string.IsNullOrWhiteSpace(_scriptLibraryName.Text) || _scriptLibraryName.TextLength == 0)
            {
                _ok.Enabled = false;
                return;
            }
            try
            {
                string escaped = FileHelper.EscapeFilenameChars(_scriptLibraryName.Text);
                string ext = "." + Seagull.Editors.Script.Resources.Resources.BTVBS;
                // The check uses the escaped name, so two names that escape to the same text count
                // as duplicates.
                string fullSourcePath = Path.Combine(_scriptLibrariesFolderPath, escaped + ext);
                if (_ScriptLibraryFile.Exists(fullSourcePath))
                {
                    // The message shows the name as typed, not the escaped form.
                    _errorMessagelabel.Text = string.Format(Seagull.Editors.Script.Resources.Resources.ScriptLibraryAlreadyExists, _scriptLibraryName.Text);
                    _errorMessagelabel.ForeColor = Color.Red;
                    _errorMessagelabel.Visible = true;
                    _ok.Enabled = false;
                }
                else
                {
                    _errorMessagelabel.Text = "";
                    _errorMessagelabel.Visible = false;
                    _ok.Enabled = true;
                }
            }
            catch(Exception exception)
            {
                // A failure in escaping, path building or the existence check is shown in a
                // message box and leaves OK disabled.
                MessageBox.Show(exception.Message, Seagull.Editors.Script.Resources.Resources.ScriptLibrary, MessageBoxButtons.OK);
                _ok.Enabled = false;
            }
        }
        #endregion

        #region Private Methods

        private void Help_Clicked(object sender, System.EventArgs e)
        {
            // HelpPath is set before ShowTopic so that the topic opens from the localized help
            // file.
            HelpUtility.HelpPath = HelpUtility.GetLocalizedHelpFilePath(@"Help\BTVBScript.chm");
            HelpUtility.ShowTopic(this,"se_intro_script_libraries.htm");
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            HelpUtility.HelpPath = HelpUtility.GetLocalizedHelpFilePath(@"Help\BTVBScript.chm");
            HelpUtility.ShowTopic(this, "se_intro_script_libraries.htm");
            // Marking the event handled stops it being passed on to a parent control.
            hlpevent.Handled = true;
        }

        private void NewScriptLibraryDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData equals Keys.N only when N is pressed with no modifier keys held.
            if (e.KeyData == Keys.N)
            {
                _scriptLibraryName.Focus();
            }
        }

        #endregion
    }
}
