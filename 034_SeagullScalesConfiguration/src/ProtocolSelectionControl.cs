/*
 * Lets the user choose which scale protocols a scale model supports and which one is its default.
 * Initialize must run first: it stores the depots and the model, builds one ProtocolItem per entry
 * of the depot's protocol map, binds that list to the grid, and fills the default combo with only
 * the checked protocols. After that, the grid's check column, the new, edit and remove buttons and
 * the combo keep three things in step: _protocols, the combo's items and the depot's protocol map.
 * The buttons write to the shared depot straight away. Callers read GetSupportedProtocols and
 * DefaultProtocol once ValidateControl returns true.
 */
namespace Seagull.Scales.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Seagull.Scales.Configuration.Properties;
    using Seagull.Framework.Utility;

    /// <summary>
    /// This class describes a scale protocol selection control.
    /// </summary>
    public partial class ProtocolSelectionControl : UserControl
    {
        /// <summary>
        /// One grid row. The grid columns bind to the field names "Protocol" and "Selected", so
        /// these two property names must stay as they are.
        /// </summary>
        private class ProtocolItem
        {
            private ProtocolBase _protocol;

            private bool _selected;

            public ProtocolItem(ProtocolBase protocol, bool selected)
            {
                _protocol = protocol;
                _selected = selected;
            }

            public ProtocolBase Protocol
            {
                get { return _protocol; }
                set { _protocol = value; }
            }

            public bool Selected
            {
                get { return _selected; }
                set { _selected = value; }
            }

            /// <summary>
            /// Compares Protocol with ==. It is used as a Predicate for List.Find: the caller wraps
            /// the protocol it is looking for in a throwaway item and passes that item's method.
            /// </summary>
            public bool ProtocolPredicate(ProtocolItem protocolItem)
            {
                return Protocol == protocolItem.Protocol;
            }
        }

        private ScaleModel _currentScaleModel;
        private ScalesDepot _scalesDepot;
        private ScaleModelsDepot _scaleModelsDepot;

        /// <summary>
        /// Backing list of the grid, so its order is the row order. newProtocolButton_Click relies
        /// on this when it focuses the last row after appending.
        /// </summary>
        private List<ProtocolItem> _protocols = new List<ProtocolItem>();

        /// <summary>
        /// Protocol in the focused grid row. It drives the button states and is the target of edit
        /// and remove.
        /// </summary>
        private ProtocolBase _selectedProtocol;
        /// <summary>
        /// Set only by the combo's SelectedIndexChanged handler, so any programmatic change to the
        /// combo's selection also updates it.
        /// </summary>
        private IScale _defaultProtocol;

        /// <summary>
        /// While true, protocolGridView_CellValueChanging ignores check changes.
        /// </summary>
        private bool _modifying;

        public ProtocolSelectionControl()
        {
            InitializeComponent();
        }

        #region Public methods

        /// <summary>
        /// Initializes this property page.
        /// </summary>
        /// <param name="initialProtocol">Current protocol name.</param>
        /// <param name="scalesDepot">Scales depot.</param>
        /// <param name="scaleModelsDepot">Scale models depot.</param>
        /// <param name="currentScaleModel">Current scale model.</param>
        public void Initialize(string initialProtocol, ScalesDepot scalesDepot,
            ScaleModelsDepot scaleModelsDepot, ScaleModel currentScaleModel)
        {
            _scalesDepot = scalesDepot;
            _scaleModelsDepot = scaleModelsDepot;
            _currentScaleModel = currentScaleModel;

            // Find a protocol in the list of registered protocols for this scale model:
            ProtocolBase protocol = null;
            // TryGetValue leaves protocol null when the name is not in the map.
            _scaleModelsDepot.ScaleProtocolsMap.TryGetValue(initialProtocol, out protocol);
            _selectedProtocol = protocol;

            if (_selectedProtocol == null)
            {
                // The fallback may not be in the map, in which case LocateByValue finds no row to
                // focus.
                _selectedProtocol = ProtocolHelper.DefaultProtocol;
            }

            _protocols.Clear();
            defaultProtocolCombo.Items.Clear();

            ProtocolItem protocolItem;
            foreach (KeyValuePair<string, ProtocolBase> p in _scaleModelsDepot.ScaleProtocolsMap)
            {
                // A protocol starts checked only if the current model lists its key. With no
                // model, every row starts unchecked and the combo stays empty.
                protocolItem = new ProtocolItem(p.Value,
                    _currentScaleModel != null && _currentScaleModel.SupportedProtocols.Contains(p.Key));
                _protocols.Add(protocolItem);
                if (protocolItem.Selected)
                {
                    // The combo holds only checked protocols, in map order.
                    defaultProtocolCombo.Items.Add(p.Value);
                }
            }

            protocolGridControl.DataSource = _protocols;
            protocolGridControl.RefreshDataSource();
            // Searches the Protocol column from row 0 for the row holding _selectedProtocol and
            // focuses it.
            protocolGridView.FocusedRowHandle = protocolGridView.LocateByValue(
                0, protocolNameGridColumn, _selectedProtocol);

            defaultProtocolCombo.SelectedItem = _selectedProtocol;
            // If the initial protocol is not among the checked ones, SelectedItem stays null and
            // the first checked entry is chosen. Example: A and B checked with initial C gives A.
            if (defaultProtocolCombo.SelectedItem == null && defaultProtocolCombo.Items.Count > 0)
            {
                defaultProtocolCombo.SelectedIndex = 0;
            }

            // The combo and its label are enabled only when the combo has items.
            UpdateButtonStates();
        }

        /// <summary>
        /// Reads the changes performed to the supported protocols by the selection control.
        /// </summary>
        /// <returns>Selected protocols.</returns>
        public List<string> GetSupportedProtocols()
        {
            // Names come out in grid row order, taken from each protocol's Name property.
            List<string> protocols = new List<string>();
            foreach (ProtocolItem pi in _protocols)
            {
                if (pi.Selected)
                {
                    protocols.Add(pi.Protocol.Name);
                }
            }
            return protocols;
        }

        /// <summary>
        /// Validates this property page.
        /// </summary>
        /// <returns>True if no validation errors found.</returns>
        public bool ValidateControl()
        {
            // Check if at least one protocol is selected:
            bool selected = false;
            // The checks run in order: first at least one checked row, then a chosen default. Each
            // failure shows its own message and returns false.
            foreach (ProtocolItem pi in _protocols)
            {
                if (pi.Selected)
                {
                    selected = true;
                    break;
                }
            }

            if (!selected)
            {
                MessageBox.Show(Resources.IdsSelectProtocol,
                    Resources.IdsScaleModelProperties, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // A disabled combo means it has no items, so there is nothing to pick as the default.
            if (!defaultProtocolCombo.Enabled || defaultProtocolCombo.SelectedItem == null)
            {
                MessageBox.Show(Resources.IdsSelectDefaultProtocol,
                    Resources.IdsScaleModelProperties, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if the user-defined protocol can be deleted or edited
        /// (if it is referenced by any scale model).
        /// </summary>
        /// <param name="protocolName">Protocol name.</param>
        /// <returns>True if can delete, False if cannot.</returns>
        private bool CanDeleteUserDefinedProtocol(string protocolName)
        {
            // Returns false as soon as any model other than the current one lists the protocol;
            // names are compared culture-invariantly and ignoring case. Example: models M1 and M2
            // both list P; editing M1 still blocks because of M2. With no current model, any
            // referencing model blocks.
            bool canDelete = true;
            foreach (KeyValuePair<string, ScaleModel> kvp in _scaleModelsDepot.ModelsMap)
            {
                if (kvp.Value.SupportedProtocols.Contains(protocolName))
                {
                    // It can be OK if the edited scale model is the only one referencing this protocol.
                    if (_currentScaleModel == null ||
                        (_currentScaleModel != null && !StringUtility.EqualInvariantCultureIgnoreCase(
                        _currentScaleModel.Name, kvp.Value.Name)))
                    {
                        canDelete = false;
                        break;
                    }
                }
            }

            return canDelete;
        }

        /// <summary>
        /// Updates the states of add, remove and edit buttons.
        /// </summary>
        private void UpdateButtonStates()
        {
            // Remove and edit are enabled only for a focused protocol that is not built in. With
            // no focused protocol, both are disabled.
            if (_selectedProtocol != null)
            {
                removeProtocolButton.Enabled = !_selectedProtocol.BuiltIn;
                editProtocolButton.Enabled = !_selectedProtocol.BuiltIn;
            }
            else
            {
                removeProtocolButton.Enabled = false;
                editProtocolButton.Enabled = false;
            }

            defaultProtocolCombo.Enabled = defaultProtocolCombo.Items.Count > 0;
            defaultProtocolLabel.Enabled = defaultProtocolCombo.Enabled;
        }

        #endregion

        /// <summary>
        /// Gets a reference to the selected default protocol.
        /// </summary>
        public IScale DefaultProtocol
        {
            get { return _defaultProtocol; }
        }

        /// <summary>
        /// Gets or sets a value signifying that the combo control is modifying
        /// list of items in defaultProtocolCombo and this prevents any value
        /// changing events from firing.
        /// </summary>
        public bool Modifying
        {
            get { return _modifying; }
            set { _modifying = value; }
        }

        #region Control Event Handlers

        // Handles the protocol selection change event:
        private void protocolGridView_FocusedRowChanged(object sender,
            DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // The cast yields null when no row is focused, which disables edit and remove.
            _selectedProtocol = protocolGridView.GetFocusedRowCellValue(protocolNameGridColumn)
                as ProtocolBase;
            UpdateButtonStates();
        }

        // Handles the default protocol change event:
        private void defaultProtocolCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Combo items are ProtocolBase objects. The cast gives null when nothing is selected.
            _defaultProtocol = defaultProtocolCombo.SelectedItem as IScale;
        }

        // Handles the add protocol action:
        private void newProtocolButton_Click(object sender, EventArgs e)
        {
            // Passing no existing protocol opens the form for a new one.
            UserDefinedProtocolForm definedProtocolForm = new UserDefinedProtocolForm(
                null, _scaleModelsDepot);

            DialogResult dr = definedProtocolForm.ShowDialog();
            if (dr == DialogResult.OK)
            {
                // Assigning through the indexer replaces any entry that already has the same name.
                _scaleModelsDepot.ScaleProtocolsMap[definedProtocolForm.DefinedProtocol.Name] =
                    definedProtocolForm.DefinedProtocol;
                // New protocols are appended already checked, so the last row is theirs. Focusing
                // it raises FocusedRowChanged, which updates _selectedProtocol.
                _protocols.Add(new ProtocolItem(definedProtocolForm.DefinedProtocol, true));
                protocolGridControl.RefreshDataSource();
                protocolGridView.FocusedRowHandle = protocolGridView.GetRowHandle(_protocols.Count - 1);

                // The new protocol is checked, so it also goes into the combo. The first entry is
                // picked only when the combo had no selection.
                defaultProtocolCombo.Items.Add(definedProtocolForm.DefinedProtocol);
                if (defaultProtocolCombo.SelectedItem == null && defaultProtocolCombo.Items.Count > 0)
                {
                    defaultProtocolCombo.SelectedIndex = 0;
                }

                UpdateButtonStates();
            }
        }

        private void editProtocolButton_Click(object sender, EventArgs e)
        {
            // Edit is enabled only when the focused protocol is not built in, as
            // UpdateButtonStates decides.
            UserDefinedProtocol protocol = _selectedProtocol as UserDefinedProtocol;
            // The old name is captured before the dialog opens, because the form may rename the
            // protocol and references must be moved from the old name.
            string oldName = protocol.Name;
            UserDefinedProtocolForm definedProtocolForm = new UserDefinedProtocolForm(
                protocol, _scaleModelsDepot);
            DialogResult dr = definedProtocolForm.ShowDialog();
            if (dr == DialogResult.OK)
            {
                // Update the protocol map
                ScalesDepot.UpdateScaleProtocolReferences(oldName,
                    definedProtocolForm.DefinedProtocol.Name, _scalesDepot, _scaleModelsDepot);
                // The edited protocol is stored under its possibly new name.
                _scaleModelsDepot.ScaleProtocolsMap[definedProtocolForm.DefinedProtocol.Name] =
                    definedProtocolForm.DefinedProtocol;

                // Captured before removal: removing the selected combo item clears the selection
                // and fires SelectedIndexChanged, which would overwrite _defaultProtocol.
                bool wasDefault = _selectedProtocol == _defaultProtocol;
                bool inCombo = defaultProtocolCombo.Items.Contains(_selectedProtocol);
                // The edited object replaces the old one only if the old one was in the combo. It
                // is appended at the end, and it is reselected if it was the default.
                defaultProtocolCombo.Items.Remove(_selectedProtocol);
                if (inCombo)
                {
                    defaultProtocolCombo.Items.Add(definedProtocolForm.DefinedProtocol);
                }
                if (wasDefault)
                {
                    defaultProtocolCombo.SelectedItem = definedProtocolForm.DefinedProtocol;
                }

                // The row holding the old object gets the edited one. Its Selected flag stays as
                // it was.
                ProtocolItem protocolItem = _protocols.Find(
                    new ProtocolItem(_selectedProtocol, false).ProtocolPredicate);
                if (protocolItem != null)
                {
                    protocolItem.Protocol = definedProtocolForm.DefinedProtocol;
                }

                protocolGridControl.RefreshDataSource();
                // Updated last, because the steps above look up the old reference.
                _selectedProtocol = definedProtocolForm.DefinedProtocol;
            }
        }

        private void removeProtocolButton_Click(object sender, EventArgs e)
        {
            // Remove the selected protocol from the list:
            ProtocolBase protocol;
            // Acts only when the map still holds a protocol under this name that is not built in.
            if (_scaleModelsDepot.ScaleProtocolsMap.TryGetValue(_selectedProtocol.Name, out protocol)
                && !protocol.BuiltIn)
            {
                // Check if user-defined protocol can be removed:
                if (CanDeleteUserDefinedProtocol(_selectedProtocol.Name))
                {
                    // Confirm removal of the protocol since it will cause all
                    // scale devices associated with it to be removed as well.
                    string message = String.Format(Resources.RemoveScaleProtocolWarningMessage,
                        _selectedProtocol.Name);
                    DialogResult dr = MessageBox.Show(message,
                        Resources.RemoveScaleProtocolWarningCaption, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        // Captured before removing from the combo, for the same selection-clearing
                        // reason as in edit.
                        bool wasDefault = _selectedProtocol == _defaultProtocol;
                        defaultProtocolCombo.Items.Remove(_selectedProtocol);
                        _scaleModelsDepot.ScaleProtocolsMap.Remove(_selectedProtocol.Name);

                        // Computes the next focus target before the list shrinks. Removing the
                        // last visible row moves focus up one; otherwise the same index now holds
                        // the following row. Example: with 4 rows, removing index 3 focuses 2 and
                        // removing index 1 focuses the old index 2. With a single row the result
                        // is -1, and no row is focused.
                        int newVisibleRowIndex = protocolGridView.GetVisibleIndex(
                            protocolGridView.FocusedRowHandle);
                        if (newVisibleRowIndex >= protocolGridView.RowCount - 1)
                        {
                            newVisibleRowIndex = protocolGridView.RowCount - 2;
                        }

                        ProtocolItem selectedProtocolItem = _protocols.Find(
                            new ProtocolItem(_selectedProtocol, false).ProtocolPredicate);
                        if (selectedProtocolItem != null)
                        {
                            _protocols.Remove(selectedProtocolItem);
                        }

                        protocolGridControl.SuspendLayout();
                        protocolGridControl.RefreshDataSource();

                        if (newVisibleRowIndex >= 0)
                        {
                            protocolGridView.FocusedRowHandle = protocolGridView.GetVisibleRowHandle(
                                newVisibleRowIndex);
                        }
                        protocolGridControl.ResumeLayout();

                        // If the removed protocol was the default, the first remaining combo entry
                        // becomes the default. An empty combo leaves none.
                        if (wasDefault && defaultProtocolCombo.Items.Count > 0)
                        {
                            defaultProtocolCombo.SelectedIndex = 0;
                        }
                    }
                }
                else
                {
                    // Display an error indicating that this user-defined protocol cannot
                    // be deleted as it is referenced by other scale model.
                    string message = String.Format(Resources.IdsProtocolInUseErrorMessage,
                        _selectedProtocol.Name);
                    MessageBox.Show(message,
                        Resources.IdsProtocolInUseErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void protocolGridView_CellValueChanging(object sender,
            DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // Modifying is raised while the combo is changed and cleared in finally, even if a
            // step throws.
            if (!Modifying)
            {
                try
                {
                    if (e.Column == protocolCheckGridColumn)
                    {
                        Modifying = true;
                        ProtocolBase protocol = (ProtocolBase)
                            protocolGridView.GetRowCellValue(e.RowHandle, protocolNameGridColumn);
                        // e.Value holds the check state being entered. Checking adds the row's
                        // protocol to the combo; unchecking removes it.
                        if ((bool)e.Value)
                        {
                            defaultProtocolCombo.Items.Add(protocol);
                        }
                        else
                        {
                            defaultProtocolCombo.Items.Remove(protocol);
                        }

                        // Picks the first entry when nothing is selected, for example after
                        // unchecking the current default.
                        if (defaultProtocolCombo.SelectedItem == null
                            && defaultProtocolCombo.Items.Count > 0)
                        {
                            defaultProtocolCombo.SelectedIndex = 0;
                        }
                    }
                }
                finally
                {
                    Modifying = false;
                }

                // Refreshes the enabled state of the combo, its label and the buttons after the
                // combo's item count may have changed.
                UpdateButtonStates();
            }
        }

        #endregion
    }
}
