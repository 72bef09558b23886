/*
 * A wizard page on which the user either creates a new system database or picks one from the
 * compatible databases on the server. Activate fills the list and sets the choice from the shared
 * configuration, but only on a forward, non-refresh entry. Deactivate writes the choice back to
 * that configuration whenever the page is left. UpdateButtons enables Next only when the choice is
 * complete.
 */
namespace Seagull.BtSystem.Wizard.LogDb
{
    using System;
    using System.Windows.Forms;

    using Seagull.BtSystem.DataAccess.SqlClient;

    /// <summary>
    /// Lets the user choose between creating a new system database and using one of the system
    /// databases on the server.
    /// </summary>
    public class SelectDBPage : BaseActionPage
    {
        private RadioButton m_rbNew;
        private RadioButton m_rbExisting;
        private ListBox m_lbxDatabases;

        internal SelectDBPage(string sTitle, IWizardController parent, WizardConfiguration config)
            : base(sTitle, parent, config)
        {
            m_rbNew = new RadioButton();
            m_rbNew.Name = "m_rbNew";
            m_rbNew.Text = Resources.IDS_SELECTDB_NEW;
            m_rbNew.AutoSize = true;
            // With AutoSize on, the width given here is replaced by the text's own size; only the
            // position counts.
            m_rbNew.SetBounds(0, 0, 400, 24);
            m_rbExisting = new RadioButton();
            m_rbExisting.Name = "m_rbExisting";
            m_rbExisting.Text = Resources.IDS_SELECTDB_EXISTING;
            m_rbExisting.AutoSize = true;
            m_rbExisting.SetBounds(0, 32, 400, 24);
            m_lbxDatabases = new ListBox();
            m_lbxDatabases.Name = "m_lbxDatabases";
            m_lbxDatabases.SetBounds(20, 60, 380, 150);
            // The radio button is switched only while the list has focus, so the SelectedIndex set
            // in Activate does not change the user's choice.
            m_lbxDatabases.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                // Picking a database means using it.
                if (m_lbxDatabases.Focused)
                    m_rbExisting.Checked = true;
            };
            // The controls go into the content panel that the base page provides, not onto the
            // page itself.
            m_panelContent.Controls.AddRange(new Control[] { m_rbNew, m_rbExisting, m_lbxDatabases });
        }

        /// <summary>
        /// A forward entry lists the system databases of the server, with the chosen one (else the
        /// first) selected. New databases need the right to create one.
        /// </summary>
        public override bool Activate(ENavigation direction, bool bRefresh)
        {
            if (!base.Activate(direction, bRefresh))
                return false;

            // A backward or refresh entry skips this block, so the list and the radio buttons keep
            // what the user set before.
            if (!bRefresh && direction == ENavigation.Forward)
            {
                DbServerCharacteristics sc = m_config.ServerCharacteristics;
                m_lbxDatabases.Items.Clear();
                m_lbxDatabases.Items.AddRange(sc.GetBtCompatibleDatabases().ToArray());
                // Looks for the database named in the configuration among the compatible ones;
                // null means it is not there.
                string selected = WizardEngine.FindString(sc.GetBtCompatibleDatabases(), m_config.ExistingDatabaseName, true);
                // For example, if the saved name is the third entry, index 2 is selected; if the
                // name is missing, the first entry is selected.
                m_lbxDatabases.SelectedIndex = (null != selected) ? m_lbxDatabases.Items.IndexOf(selected) : 0;

                // A new database is allowed if the user may create one or if the server has an
                // empty database that can be used.
                bool bCanCreate = sc.UserCanCreate || sc.EmptyDatabaseCount > 0;
                m_rbNew.Enabled = bCanCreate;
                // When creating is not allowed, the New option cannot stay checked even if the
                // configuration asked for it, and Existing is checked instead.
                m_rbNew.Checked = bCanCreate && m_config.CreateNewDatabase;
                m_rbExisting.Checked = !m_rbNew.Checked;
            }

            // Runs on every activation, including refreshes and backward entries, so Next always
            // matches the current choice.
            UpdateButtons();
            return true;
        }

        public override bool Deactivate(ENavigation direction)
        {
            // The choice is saved on every exit, forward or back.
            m_config.CreateNewDatabase = m_rbNew.Checked;
            string selected = m_lbxDatabases.SelectedItem as string;
            // The name is stored only when Existing is chosen, so choosing New keeps the name
            // saved earlier.
            if (!m_rbNew.Checked && null != selected)
                m_config.ExistingDatabaseName = selected;
            return base.Deactivate(direction);
        }

        /// <summary>
        /// Next needs a new database or a selected one.
        /// </summary>
        protected override void UpdateButtons()
        {
            // Without a controller there are no buttons to update.
            if (m_parent == null)
                return;

            NavigationButtonMessage next = NextButtonMessage;
            // SelectedIndex is -1 when nothing is selected in the list.
            next.Enabled = m_rbNew.Checked || m_lbxDatabases.SelectedIndex != -1;
            NavigationButtonEventArgs args = NavigationEventArgs;
            // The shared args object is reused, so it is cleared before the one Next message is
            // added.
            args.Clear();
            args.Messages.Add(next);
            m_parent.UpdateNavigationButtons(args);
        }
    }
}
