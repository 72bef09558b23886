/*
 * A group box showing an info label and two links, one to add a new script library and one to add
 * an existing one. A click on either link raises the matching public event, passing the
 * controller's active document with a false flag. The host can hide either link or replace the
 * info text, then call AdjustControlsSize so the box fits the rows still visible.
 */
namespace Seagull.Editors.Script
{
    using System.Windows.Forms;

    public partial class ScriptLibrariesFolderOptionsUserControl : UserControl
    {
        /// <summary>
        /// May be null; the click handlers then pass a null document.
        /// </summary>
        private ScriptEditorController _controller;

        public event DelegateAddNewScriptLibraryLinkClicked AddNewScriptLibraryLinkClicked;
        public event DelegateAddExistingScriptLibraryLinkClicked AddExistingScriptLibraryLinkClicked;

        public delegate void DelegateAddNewScriptLibraryLinkClicked(object sender, ScriptEditorEventArgs args);
        public delegate void DelegateAddExistingScriptLibraryLinkClicked(object sender, ScriptEditorEventArgs args);

        public ScriptLibrariesFolderOptionsUserControl(ScriptEditorController controller)
        {
            this.InitializeComponent();
            _controller = controller;
        }

        public bool AddNewScriptLibraryLabelVisible
        {
            get { return _addNewScriptLibraryLinkLabel.Visible; }
            set { _addNewScriptLibraryLinkLabel.Visible = value; }
        }

        public bool AddExistingScriptLibraryLabelVisible
        {
            get { return _addExistingScriptLibraryLinkLabel.Visible; }
            set { _addExistingScriptLibraryLinkLabel.Visible = value; }
        }

        public string InfoLabelText
        {
            set { _scriptLibrariesInfoLabel.Text = value; }

        }

        /// <summary>
        /// Needs a non-null Parent. Example: width 400 gives a box 390 wide and a table 380 wide;
        /// rows of 26, 13 and 13 give a table 52 high and a box 72 high.
        /// </summary>
        public void AdjustControlsSize(int width, int height)
        {
            this.Parent.Width = width;
            this.Width = width;

            scriptLibraryOptionsGroupBox.Width = width - 10;
            tableLayoutPanel.Width = scriptLibraryOptionsGroupBox.Width - 10;

            int tableLayoutPanelHeight = 0;

            // Hidden rows are skipped, so call this after changing link visibility.
            foreach (Control control in tableLayoutPanel.Controls)
            {
                if (control.Visible)
                {
                    tableLayoutPanelHeight += control.Height;
                }
            }
            tableLayoutPanel.Height = tableLayoutPanelHeight;
            // The extra 20 covers the table's 16-pixel top offset inside the box plus a small
            // margin.
            scriptLibraryOptionsGroupBox.Height = tableLayoutPanelHeight + 20;
        }

        private void AddNewScriptLibrary_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // With no subscriber the click does nothing.
            if (AddNewScriptLibraryLinkClicked != null)
            {
                AddNewScriptLibraryLinkClicked(this, new ScriptEditorEventArgs(_controller != null ? _controller.ActiveDocument : null, false));
            }
        }

        private void AddExistingScriptLibrary_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (AddExistingScriptLibraryLinkClicked != null)
            {
                AddExistingScriptLibraryLinkClicked(this, new ScriptEditorEventArgs(_controller != null ? _controller.ActiveDocument : null, false));
            }
        }
    }
}
