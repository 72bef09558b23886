namespace Seagull.BtSystem.Wizard.LogDb
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Seagull.BtSystem.BtStringResources;
    using Seagull.BtSystem.DataAccess.SqlClient;
    using Seagull.BtSystem.UI;

    #endregion // Using Directives

    /// <summary>
    /// Let the user to enter a selected database name, if we are about to create it.
    /// </summary>
    public partial class DBNamePage : BaseActionPage
    {
        //////////////////////////////////////////////////////////////////////
        #region Members
        //////////////////////////////////////////////////////////////////////

        private ValidationEngine m_validator = new ValidationEngine();
        /// <summary>
        /// Set on Deactivate so UpdateButtons retries the error tip; cleared when the name is
        /// valid, schema mode is chosen, or the form loses focus or starts moving.
        /// </summary>
        private bool m_bNeedTipUpdate = false;
        private bool m_bValidName = true;
        /// <summary>
        /// ShowErrorTip does nothing while this is false; it is true only between a forward
        /// Activate and the next Deactivate.
        /// </summary>
        private bool m_bActivated = false;
        /// <summary>
        /// Counts tip attempts since the last Deactivate; UpdateButtons stops at 2.
        /// </summary>
        private int m_tipUpdates = 0;
        /// <summary>
        /// The last typed name and last selected empty database are kept so that switching radios
        /// can restore them.
        /// </summary>
        private string m_sNewDatabase = string.Empty;
        private string m_sEmptyDatabase = string.Empty;

        #endregion // Members

        //////////////////////////////////////////////////////////////////////
        #region Constructor/Destructor
        //////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Initialize the object
        /// </summary>
        public DBNamePage()
        {
            BasicInitialization();
            Title = BtStrings.IDS_WIZARD_NEW_DB;
        }

        /// <summary>
        /// Initialize the object
        /// </summary>
        /// <param name="sTitle">the page title</param>
        /// <param name="parent">the parent form</param>
        /// <param name="config">the wizard user configuration manager</param>
        internal DBNamePage(string sTitle, IWizardController parent, WizardConfiguration config)
            : base(sTitle, parent, config)
        {
            BasicInitialization();
        }

        /// <summary>
        /// IDisposable method
        /// </summary>
        /// <param name="disposing">true if controls need dispose</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #endregion // Constructor/Destructor

        //////////////////////////////////////////////////////////////////////
        #region Public Methods
        //////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Activation Handler
        /// </summary>
        /// <param name="direction">Step direction</param>
        /// <param name="bRefresh">are we refreshing (forced call)?</param>
        /// <returns>false on error</returns>
        public override bool Activate(ENavigation direction, bool bRefresh)
        {
            if (!base.Activate(direction, bRefresh))
                return false;

            if (bRefresh)
                return true;

            // On a non-forward activation only the Next state is refreshed; the controls keep
            // their current contents.
            if (direction != ENavigation.Forward)
            {
                // in wizard, we came from above
                UpdateButtons();
                return true;
            }

            // m_bActivated is set last, so tips requested while the controls are being filled are
            // not shown.
            AdjustControlsForOptions();
            UpdateButtons();
            m_bActivated = true;

            return true;
        }

        /// <summary>
        /// Deactivation Handler
        /// </summary>
        /// <param name="direction">Step direction</param>
        /// <returns>false on error</returns>
        public override bool Deactivate(ENavigation direction)
        {
            // The tip is hidden before m_bActivated is cleared; in the other order ShowErrorTip
            // would return early and leave the balloon on screen.
            m_bNeedTipUpdate = true;
            m_tipUpdates = 0;
            ShowErrorTip(false);
            m_bActivated = false;
            if (!base.Deactivate(direction))
                return false;

            // Both flags follow the radios even when the radios are hidden.
            m_config.CreateNewDatabase = m_rbCreate.Checked;
            m_config.CreateSchemaOnly = m_rbSchema.Checked;

            // save the last entered database name

            if (!string.IsNullOrEmpty(m_textNewDbName.Text))
                m_sNewDatabase = m_textNewDbName.Text;

            // The text box is empty while schema mode is on, so the remembered name is used; it is
            // trimmed before reaching the configuration, e.g. " Log " is stored as "Log".
            if (!string.IsNullOrEmpty(m_sNewDatabase))
            {
                m_sNewDatabase = m_sNewDatabase.Trim();
                m_config.NewDatabaseName = m_sNewDatabase;
            }

            // if we have anything valid selected, save the empty database's name

            if (!string.IsNullOrEmpty(m_sEmptyDatabase))
                m_config.SchemaDatabaseName = m_sEmptyDatabase;

            return true;
        }

        /// <summary>
        /// Helper method to handle different enabled/disable next button state.
        /// </summary>
        protected override void UpdateButtons()
        {
            if (m_parent == null)
                return;

            NavigationButtonMessage button = NextButtonMessage;
            NavigationButtonEventArgs args = NavigationEventArgs;

            bool bNext = false;


            if (m_rbCreate.Checked)
            {
                // Create mode needs a non-empty name that passed validation; schema mode needs a
                // selected list entry.
                bNext = m_bValidName && !string.IsNullOrEmpty(m_textNewDbName.Text);
            }
            else
            {
                bNext = m_lbxEmptyDbs.SelectedIndex != -1;
            }

            args.Clear();
            button.Enabled = bNext;
            args.Messages.Add(button);

            // A valid name or schema mode leaves no error tip to restore.
            if (m_bValidName || m_rbSchema.Checked)
                m_bNeedTipUpdate = false;

            // try twice to check if we have the error tooltip on the screen
            // in such case, close the tooltip and restore its defaults
            if (m_bNeedTipUpdate && (m_tipUpdates < 2))
            {
                // At most two calls after each Deactivate try to show the tip; after that the flag
                // is cleared.
                ShowErrorTip(true);
                m_tipUpdates++;
            }
            else
                m_bNeedTipUpdate = false;
            
            m_parent.UpdateNavigationButtons(args);
        }

        /// <summary>
        /// noticing form state
        /// </summary>
        /// <param name="notification">the form state notification</param>
        public override void OnFormEvent(EFormNotification notification)
        {
            switch (notification)
            {
                case EFormNotification.Activate:
                    ShowErrorTip(!m_bValidName);
                    break;

                case EFormNotification.Deactivate:
                    if (!m_bValidName)
                    {
                        // When the form loses focus with the left button down, the tip stays if
                        // the pointer is inside the parent's client area and is hidden otherwise;
                        // without the button it is always hidden.
                        if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
                        {
                            if (m_parent != null)
                            {
                                if (!m_parent.ClientRectangle.Contains(PointToClient(Control.MousePosition)))
                                    ShowErrorTip(false);
                            }
                        }
                        else
                            ShowErrorTip(false);
                    }
                    m_bNeedTipUpdate = false;
                    break;

                // The balloon is hidden while the form moves and shown again at MoveEnd, so it
                // reappears next to the text box.
                case EFormNotification.MoveBegin:
                    ShowErrorTip(false);
                    m_bNeedTipUpdate = false;
                    break;

                case EFormNotification.MoveEnd:
                    ShowErrorTip(!m_bValidName);
                    break;
            }
        }

        #endregion // Public Methods

        //////////////////////////////////////////////////////////////////////
        #region Event Members
        //////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Parse the database name to match validation rules and to check for errors
        /// </summary>
        /// <param name="sender">control-generic parameter</param>
        /// <param name="e">event parameter</param>
        private void DbNameChanged(object sender, EventArgs e)
        {
            // Every text change, including text set from code, revalidates the name and shows or
            // hides the tip.
            m_bValidName = m_validator.Execute(m_textNewDbName.Text);
            ShowErrorTip(!m_bValidName);
        }

        /// <summary>
        /// User entered the new db name, let's select the corresponding radio button
        /// </summary>
        /// <param name="sender">control-generic parameter</param>
        /// <param name="e">event parameter</param>
        private void m_textNewDbName_Enter(object sender, EventArgs e)
        {
            // If create mode was not already on, checking it refills the box from m_sNewDatabase.
            m_rbCreate.Checked = true;
        }

        /// <summary>
        /// The Create Database radio button selection changed.
        /// </summary>
        /// <param name="sender">control-generic parameter</param>
        /// <param name="e">event parameter</param>
        private void m_rbCreate_CheckedChanged(object sender, EventArgs e)
        {
            // Checking a radio button clears TabStop on its siblings; setting both back keeps each
            // reachable with Tab.
            m_rbCreate.TabStop = true;
            m_rbSchema.TabStop = true;

            // The typed name is kept in m_sNewDatabase while schema mode is on and restored when
            // create mode returns; an empty box does not overwrite it.
            if (m_rbCreate.Checked)
            {
                m_textNewDbName.Text = m_sNewDatabase;
            }
            else
            {
                if (!string.IsNullOrEmpty(m_textNewDbName.Text))
                    m_sNewDatabase = m_textNewDbName.Text;

                m_textNewDbName.Text = string.Empty;
            }
        }

        /// <summary>
        /// The Create Schema radio button selection changed.
        /// </summary>
        /// <param name="sender">control-generic parameter</param>
        /// <param name="e">event parameter</param>
        private void m_rbSchema_CheckedChanged(object sender, EventArgs e)
        {
            m_rbCreate.TabStop = true;
            m_rbSchema.TabStop = true;

            if (m_rbSchema.Checked)
            {
                // Restores the last chosen empty database, otherwise the first entry; index 0
                // requires a non-empty list.
                if (!string.IsNullOrEmpty(m_sEmptyDatabase))
                    m_lbxEmptyDbs.SelectedItem = m_sEmptyDatabase;
                else
                    m_lbxEmptyDbs.SelectedIndex = 0;
            }
            else
            {
                // The selection is saved before being cleared, since clearing it makes
                // SelectedItem null.
                string sSelection = m_lbxEmptyDbs.SelectedItem as string;
                if (!string.IsNullOrEmpty(sSelection))
                    m_sEmptyDatabase = sSelection;

                m_lbxEmptyDbs.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Remember the last selected empty database.
        /// </summary>
        /// <param name="sender">control-generic parameter</param>
        /// <param name="e">event parameter</param>
        private void m_lbxEmptyDbs_SelectedIndexChanged(object sender, EventArgs e)
        {
            string sSelection = m_lbxEmptyDbs.SelectedItem as string;

            if (!string.IsNullOrEmpty(sSelection))
                m_sEmptyDatabase = sSelection;

            // Only a selection made while the list has focus switches to schema mode; selections
            // set from code leave the radios alone.
            if (m_lbxEmptyDbs.Focused)
            {
                m_rbSchema.Checked = true;
            }
        }

        #endregion // Event Members

        //////////////////////////////////////////////////////////////////////
        #region Helper Methods
        //////////////////////////////////////////////////////////////////////

        private void BasicInitialization()
        {
            InitializeComponent();

            // StripAmpersands is off, so DefaultTheToolTip removes '&' from the hover text itself.
            m_DbNameToolTip.StripAmpersands = false;
            m_validator.AddValidator(new SqlCharValidator());
            m_validator.AddValidator(new SqlNameValidator());
            UiHelper.ReplaceIDSString(m_lblNewDatabase);
            DefaultTheToolTip();
        }

        // be sure the tool tip can handle i18n + rtl
        private void ShowErrorTip(bool bOnOff)
        {
            if (!m_bActivated)
                return;

            if (bOnOff)
            {
                m_DbNameToolTip.ToolTipTitle = BtStrings.IDS_DB_INVALIDNAME;
                m_DbNameToolTip.ToolTipIcon = ToolTipIcon.Error;
                // The balloon is placed 3 pixels right of the text box and 3 pixels below its
                // bottom edge.
                m_DbNameToolTip.Show(m_validator.ErrorMessage, m_textNewDbName, 3, m_textNewDbName.Height + 3);
            }
            else
            {
                m_DbNameToolTip.Hide(m_textNewDbName);
                DefaultTheToolTip();
            }
        }

        private void DefaultTheToolTip()
        {
            m_DbNameToolTip.ToolTipTitle = string.Empty;
            m_DbNameToolTip.ToolTipIcon = ToolTipIcon.None;
            // The label's mnemonic marker is removed, e.g. "&Name" becomes "Name".
            m_DbNameToolTip.SetToolTip(m_textNewDbName, m_lblNewDatabase.Text.Replace("&", ""));
        }

        /// <summary>
        /// The radios show only when creating and selecting are both possible. With no server
        /// characteristics or no empty databases, create mode is forced and the list is hidden;
        /// without create rights, schema mode is forced.
        /// </summary>
        private void AdjustControlsForOptions()
        {
            DbServerCharacteristics sc = m_config.ServerCharacteristics;
            bool bValidate = (sc != null);
            bool bCanCreate = (sc == null) || (sc.UserCanCreate);
            bool bCanSelect = bValidate && (sc.EmptyDatabaseCount > 0);
            bool bShowRadios = bCanCreate && bCanSelect;

            m_rbCreate.Visible = bShowRadios;
            m_rbCreate.Checked = m_config.CreateNewDatabase || !bCanSelect;
            m_rbSchema.Visible = bShowRadios;
            // This runs after the create radio's assignment, so when it sets true it takes
            // precedence.
            m_rbSchema.Checked = m_config.CreateSchemaOnly || !bCanCreate;
            m_tblNewDb.Visible = bCanCreate;
            m_tblSelectDb.Visible = bCanSelect;

            // Setting the text below fires DbNameChanged, so the proposed name is validated at
            // once.
            m_sNewDatabase = GetNewDatabaseName();
            m_sEmptyDatabase = m_config.SchemaDatabaseName;

            if (m_rbCreate.Checked)
                m_textNewDbName.Text = m_sNewDatabase;
            else
                m_textNewDbName.Text = string.Empty;

            if (bCanSelect)
            {
                // Clearing also removes the placeholder items added by the designer.
                m_lbxEmptyDbs.Items.Clear();
                List<string> dbs = bValidate ? sc.GetEmptyDatabases() : new List<string>();
                m_lbxEmptyDbs.Items.AddRange(dbs.ToArray());

                string sEmptyDb = WizardEngine.FindString(dbs, m_config.SchemaDatabaseName, true);
                if (!string.IsNullOrEmpty(sEmptyDb))
                    m_lbxEmptyDbs.SelectedItem = sEmptyDb;
                else
                    m_lbxEmptyDbs.SelectedIndex = 0;

                // The selection is read into m_sEmptyDatabase before it is cleared for create
                // mode, so switching to schema mode can bring it back.
                m_sEmptyDatabase = m_lbxEmptyDbs.SelectedItem as string;
                if (!m_rbSchema.Checked)
                    m_lbxEmptyDbs.SelectedIndex = -1;
            }

            if (m_rbCreate.Checked)
            {
                if (!m_bValidName && !string.IsNullOrEmpty(m_textNewDbName.Text))
                {
                    // fast fix for showing the error message balloon
                    // being somewhere on a line above the static
                    // label when we move back to here.
                    ShowErrorTip(true);
                }
                m_textNewDbName.Focus();
            }
        }

        /// <summary>
        /// This is a simplified, one stage rename algorithm from BT 10
        /// </summary>
        /// <returns>the proposed new database name</returns>
        private string GetNewDatabaseName()
        {
            // the database name of an empty database should be based on the name
            // it will contain the first time, not to confuse the user with a BT62
            // database that contains BT95 data.

            string sNewDatabaseName = m_config.NewDatabaseName;

            // Without a stored name the IDS_BARTENDER string is the base; without server
            // information the name is proposed unchanged.
            if (string.IsNullOrEmpty(sNewDatabaseName))
                sNewDatabaseName = BtStrings.IDS_BARTENDER;
            if (m_config.ServerCharacteristics == null)
                return sNewDatabaseName;

            List<string> databases = m_config.ServerCharacteristics.GetBtCompatibleDatabases();
            // With no compatible databases on the server, the stored name is used as is.
            if (databases.Count == 0)
                return sNewDatabaseName;

            // Suffixes count up from 1 until FindString finds no match: with "Log" and "Log1"
            // present, "Log" becomes "Log2".
            string sFormat = sNewDatabaseName + "{0}";
            int nSuffix = 1;
            while (WizardEngine.FindString(databases, sNewDatabaseName, true) != null)
                sNewDatabaseName = string.Format(sFormat, nSuffix++);

            return sNewDatabaseName;
        }

        #endregion // Helper Methods
    }
}
