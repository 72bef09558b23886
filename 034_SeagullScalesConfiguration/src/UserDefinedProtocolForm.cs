/*
 * Edits a user-defined scale protocol in a dialog. The form works on the result of cloning the
 * passed protocol, or on a new one when none is given. The constructor records the names of
 * protocols already in the depot as disallowed. On Load, InitializeControls copies the protocol's
 * commands and response patterns into the text boxes, and the copy button overwrites them with
 * those of a protocol picked in SelectProtocolForm. The OK handler checks the name and the
 * command/response pairs, keeps the dialog open on the first failure, and otherwise writes the
 * trimmed values back into the working copy that DefinedProtocol returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using Seagull.Framework.Controls;

namespace Seagull.Scales.Configuration
{
    /// <summary>
    /// Allows the definition of a user defined protocol to be defined by the user.
    /// </summary>
    public partial class UserDefinedProtocolForm : FrameworkForm
    {
        /// <summary>
        /// Working copy edited by the form and returned by DefinedProtocol; both the copy button
        /// and the OK handler write into it.
        /// </summary>
        private UserDefinedProtocol _userDefinedProtocol;
        /// <summary>
        /// Names the OK handler rejects: every key of the depot's ScaleProtocolsMap except the
        /// edited protocol's own name, so a protocol can keep its name.
        /// </summary>
        private List<string> _disallowedProtocolNames;
        private ScaleModelsDepot _scaleModelsDepot;
        /// <summary>
        /// Shown in a command box when the protocol lacks that command; being empty, such boxes
        /// start blank.
        /// </summary>
        private readonly string CommandPrompt = string.Empty;
        /// <summary>
        /// Fallback for a null stable or immediate response pattern, leaving that box blank.
        /// </summary>
        private readonly string ResponsePrompt = string.Empty;

        /// <summary>
        /// Meant to be read after the dialog closes with OK. After Cancel it still returns the
        /// working copy, which may hold values taken in by the copy button.
        /// </summary>
        public UserDefinedProtocol DefinedProtocol
        {
            get
            {
                return _userDefinedProtocol;
            }
        }

        /// <summary>
        /// userDefinedProtocol may be null to define a new protocol; scaleModelsDepot is
        /// dereferenced at once, so a null depot throws here.
        /// </summary>
        public UserDefinedProtocolForm(UserDefinedProtocol userDefinedProtocol, ScaleModelsDepot scaleModelsDepot)
        {
            InitializeComponent();
            _disallowedProtocolNames = new List<string>();
            _scaleModelsDepot = scaleModelsDepot;
            foreach (string name in _scaleModelsDepot.ScaleProtocolsMap.Keys)
            {
                // With no protocol every existing name is disallowed; otherwise its own name is
                // skipped. For example, editing "A" with map keys A and B disallows only B. The
                // comparison is case-sensitive.
                if ((userDefinedProtocol == null) || (userDefinedProtocol.Name != name))
                    _disallowedProtocolNames.Add(name);
            }
            // Edits go to the object that Clone returns, cast with as, not to the argument itself.
            if (userDefinedProtocol != null)
                _userDefinedProtocol = userDefinedProtocol.Clone() as UserDefinedProtocol;
            else
                _userDefinedProtocol = new UserDefinedProtocol();
        }

        private void UserDefinedProtocolForm_Load(object sender, EventArgs e)
        {
            InitializeControls();
        }

        /// <summary>
        /// Called on Load and again after the copy button. Commands are byte arrays shown through
        /// ScaleStrings.ConvertToString, and only when the matching Has... flag is set.
        /// </summary>
        private void InitializeControls()
        {
            this.protocolNameTextBox.Text = _userDefinedProtocol.Name;
            this.stableWeightCommandTextBox.Text = _userDefinedProtocol.HasStableWeightCommand ? ScaleStrings.ConvertToString(_userDefinedProtocol.StableWeightCommand) : CommandPrompt;
            this.immediateWeightCommandTextBox.Text = _userDefinedProtocol.HasImmediateWeightCommand ? ScaleStrings.ConvertToString(_userDefinedProtocol.ImmediateWeightCommand) : CommandPrompt;
            // Only the stable and immediate patterns fall back to ResponsePrompt; the three tare
            // patterns below are assigned without a fallback.
            this.stableWeightResponseTextBox.Text = _userDefinedProtocol.StableWeightResponsePattern ?? ResponsePrompt;
            this.immediateWeightResponseTextBox.Text = _userDefinedProtocol.ImmediateWeightResponsePattern ?? ResponsePrompt;
            this.tareCommandTextBox.Text = _userDefinedProtocol.HasTareCommand ? ScaleStrings.ConvertToString(_userDefinedProtocol.TareCommand) : CommandPrompt;
            this.clearTareWeightCommandTextBox.Text = _userDefinedProtocol.HasClearTareWeightCommand ? ScaleStrings.ConvertToString(_userDefinedProtocol.ClearTareWeightCommand) : CommandPrompt;
            this.getTareWeightCommandTextBox.Text = _userDefinedProtocol.HasGetTareWeightCommand ? ScaleStrings.ConvertToString(_userDefinedProtocol.GetTareWeightCommand) : CommandPrompt;
            this.tareResponseTextBox.Text = _userDefinedProtocol.TareResponsePattern;
            this.clearTareWeightResponseTextBox.Text = _userDefinedProtocol.ClearTareWeightResponsePattern;
            this.getTareWeightResponseTextBox.Text = _userDefinedProtocol.GetTareWeightResponsePattern;
        }

        /// <summary>
        /// Does nothing if the selection dialog is cancelled or returns no protocol. Otherwise,
        /// every command and pattern of the working copy is replaced by those of the chosen
        /// protocol, and the boxes are then redisplayed.
        /// </summary>
        private void copyButton_Click(object sender, EventArgs e)
        {
            SelectProtocolForm form = new SelectProtocolForm(_scaleModelsDepot);
            if (form.ShowDialog() == DialogResult.OK)
            {
                ProtocolBase protocol = form.SelectedProtocol;
                if (protocol != null)
                {
                    // The typed name is stored first because InitializeControls rewrites the name
                    // box from the working copy.
                    _userDefinedProtocol.Name = this.protocolNameTextBox.Text;
                    _userDefinedProtocol.ClearTareWeightCommand = protocol.ClearTareWeightCommand;
                    _userDefinedProtocol.ClearTareWeightResponsePattern = protocol.ClearTareWeightResponsePattern;
                    _userDefinedProtocol.GetTareWeightCommand = protocol.GetTareWeightCommand;
                    _userDefinedProtocol.GetTareWeightResponsePattern = protocol.GetTareWeightResponsePattern;
                    _userDefinedProtocol.ImmediateWeightCommand = protocol.ImmediateWeightCommand;
                    _userDefinedProtocol.ImmediateWeightResponsePattern = protocol.ImmediateWeightResponsePattern;
                    _userDefinedProtocol.StableWeightCommand = protocol.StableWeightCommand;
                    _userDefinedProtocol.StableWeightResponsePattern = protocol.StableWeightResponsePattern;
                    _userDefinedProtocol.TareCommand = protocol.TareCommand;
                    _userDefinedProtocol.TareResponsePattern = protocol.TareResponsePattern;
                    // ZeroCommand is copied too, although no box on this form shows or edits it.
                    _userDefinedProtocol.ZeroCommand = protocol.ZeroCommand;
                    InitializeControls();
                }
            }
        }

        /// <summary>
        /// The OK button's DialogResult closes the form after this handler unless a check sets
        /// DialogResult to None, which keeps the dialog open. Checks run in order and stop at the
        /// first failure, and this handler writes nothing until all of them pass.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            string protocolName = null;
            if (this.protocolNameTextBox.Text != null)
                protocolName = this.protocolNameTextBox.Text.Trim();
            if (string.IsNullOrEmpty(protocolName))
            {
                MessageBox.Show(Properties.Resources.IdsEnterProtocolName, Properties.Resources.InvalidScaleProtocolCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                DialogResult = DialogResult.None;
                return;
            }
            // The name is trimmed before this exact, case-sensitive match. For example, " B "
            // becomes "B" and is rejected if protocol B already exists.
            if ((_disallowedProtocolNames != null) && (_disallowedProtocolNames.Count > 0) && _disallowedProtocolNames.Contains(protocolName))
            {
                MessageBox.Show(Properties.Resources.DuplicateProtocolNameMessage, Properties.Resources.DuplicateProtocolNameCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                DialogResult = DialogResult.None;
                this.protocolNameTextBox.Focus();
                this.protocolNameTextBox.SelectAll();
                return;
            }

            string stableWeightCommand = stableWeightCommandTextBox.Text.Trim();
            string immediateWeightCommand = immediateWeightCommandTextBox.Text.Trim();
            // At least one weight command is required; either one may be empty on its own.
            if ((string.IsNullOrEmpty(stableWeightCommand) && string.IsNullOrEmpty(immediateWeightCommand)))
            {
                MessageBox.Show(Properties.Resources.IdsStableWeightOrImmediateWeightCommandRequired, Properties.Resources.InvalidScaleProtocolCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                DialogResult = DialogResult.None;
                return;
            }

            string immediateResponse = null;
            // A non-empty immediate command needs a pattern. When the command is empty,
            // immediateResponse stays null, and that null is what gets stored.
            if (!string.IsNullOrEmpty(immediateWeightCommand))
            {
                if (immediateWeightResponseTextBox.Text != null)
                    immediateResponse = immediateWeightResponseTextBox.Text.Trim();
                if (string.IsNullOrEmpty(immediateResponse))
                {
                    MessageBox.Show(Properties.Resources.IdsEmptyImmediateResponse, Properties.Resources.InvalidResponsePatternCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    DialogResult = DialogResult.None;
                    return;
                }
            }
            string stableResponse = null;
            if (!string.IsNullOrEmpty(stableWeightCommand))
            {
                if (stableWeightResponseTextBox.Text != null)
                    stableResponse = stableWeightResponseTextBox.Text.Trim();
                if (string.IsNullOrEmpty(stableResponse))
                {
                    MessageBox.Show(Properties.Resources.IdsEmptyStableResponse, Properties.Resources.InvalidResponsePatternCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    DialogResult = DialogResult.None;
                    return;
                }
            }

            // Unlike tare and clear-tare, whose patterns are optional, a get-tare command must
            // come with a response pattern.
            string getTareWeightCommand = getTareWeightCommandTextBox.Text.Trim();
            string getTareResponse = getTareWeightResponseTextBox.Text.Trim();
            if (!string.IsNullOrEmpty(getTareWeightCommand) && string.IsNullOrEmpty(getTareResponse))
            {
                MessageBox.Show(Properties.Resources.IdsEmptyGetTareResponse, Properties.Resources.InvalidResponsePatternCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                DialogResult = DialogResult.None;
                return;
            }

            _userDefinedProtocol.Name = protocolName;
            // Both weight commands and both patterns are written together, even when one of the
            // pair is empty.
            _userDefinedProtocol.StableWeightCommand = ScaleStrings.ConvertToByteArray(stableWeightCommand);
            _userDefinedProtocol.ImmediateWeightCommand = ScaleStrings.ConvertToByteArray(immediateWeightCommand);
            _userDefinedProtocol.StableWeightResponsePattern = stableResponse;
            _userDefinedProtocol.ImmediateWeightResponsePattern = immediateResponse;

            // For the optional commands, an empty command clears both the command and its pattern.
            // A command given with an empty pattern stores a null pattern.
            string tareCommand = tareCommandTextBox.Text.Trim();
            if (!string.IsNullOrEmpty(tareCommand))
            {
                _userDefinedProtocol.TareCommand = ScaleStrings.ConvertToByteArray(tareCommand);
                string tareResponse = null;
                if (this.tareResponseTextBox.Text != null)
                    tareResponse = this.tareResponseTextBox.Text.Trim();
                _userDefinedProtocol.TareResponsePattern = string.IsNullOrEmpty(tareResponse) ? null : tareResponse;
            }
            else
            {
                _userDefinedProtocol.TareCommand = null;
                _userDefinedProtocol.TareResponsePattern = null;
            }
            string clearTareWeightCommand = clearTareWeightCommandTextBox.Text.Trim();
            if (!string.IsNullOrEmpty(clearTareWeightCommand))
            {
                _userDefinedProtocol.ClearTareWeightCommand = ScaleStrings.ConvertToByteArray(clearTareWeightCommand);
                string clearResponse = null;
                if (this.clearTareWeightResponseTextBox.Text != null)
                    clearResponse = this.clearTareWeightResponseTextBox.Text.Trim();
                _userDefinedProtocol.ClearTareWeightResponsePattern = string.IsNullOrEmpty(clearResponse) ? null : clearResponse;
            }
            else
            {
                _userDefinedProtocol.ClearTareWeightCommand = null;
                _userDefinedProtocol.ClearTareWeightResponsePattern = null;
            }
            // getTareResponse has already been checked to be non-empty whenever this branch runs.
            if (!string.IsNullOrEmpty(getTareWeightCommand))
            {
                _userDefinedProtocol.GetTareWeightCommand = ScaleStrings.ConvertToByteArray(getTareWeightCommand);
                _userDefinedProtocol.GetTareWeightResponsePattern = getTareResponse;
            }
            else
            {
                _userDefinedProtocol.GetTareWeightCommand = null;
                _userDefinedProtocol.GetTareWeightResponsePattern = null;
            }
        }

        /// <summary>
        /// Sends the help button through the same HelpRequested path as the form's own help
        /// request, passing the current mouse position.
        /// </summary>
        private void helpButton_Click(object sender, EventArgs e)
        {
            OnHelpRequested(new HelpEventArgs(Control.MousePosition));
        }

        /// <summary>
        /// Shows the help topic for this form.
        /// </summary>
        /// <param name="hlpevent">A <see cref="HelpEventArgs">HelpEventArgs</see> that contains the event data.</param>
        private void UserDefinedProtocolForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpUtility.ShowTopic(this, "UserDefinedProtocolProperties.html");
            // Marks the request handled so it is not passed on for further handling.
            hlpevent.Handled = true;
        }
    }
}
