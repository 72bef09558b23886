/*
 * Asks for the user's consent to upgrade the chosen database. On a real entry, Activate fills in
 * the text and the backup choice from the configuration. Deactivate writes the backup choice back
 * and marks the upgrade as wanted when the page is left forward.
 */
namespace Seagull.BtSystem.Wizard.LogDb
{
    using System.Windows.Forms;

    /// <summary>
    /// Tells the user that the chosen database needs an upgrade; Next upgrades it, after a backup
    /// unless the user turns that off.
    /// </summary>
    public class UpgradePage : BaseActionPage
    {
        private Label m_lblMessage;
        private CheckBox m_cbBackup;

        internal UpgradePage(string sTitle, IWizardController parent, WizardConfiguration config)
            : base(sTitle, parent, config)
        {
            m_lblMessage = new Label();
            m_lblMessage.Name = "m_lblMessage";
            m_lblMessage.SetBounds(0, 0, 440, 120);
            m_cbBackup = new CheckBox();
            m_cbBackup.Name = "m_cbBackup";
            m_cbBackup.Text = Resources.IDS_UPGRADE_BACKUP;
            m_cbBackup.SetBounds(0, 130, 440, 24);
            m_panelContent.Controls.AddRange(new Control[] { m_lblMessage, m_cbBackup });
        }

        public override bool Activate(ENavigation direction, bool bRefresh)
        {
            if (!base.Activate(direction, bRefresh))
                return false;

            // On a refresh the text and the user's checkbox are kept as they are.
            if (!bRefresh)
            {
                string message = m_config.UpgradeIsBackwardsCompatible ? Resources.IDS_MSG_UpgradeCompatible : Resources.IDS_MSG_Upgrade;
                // The text gets the database name as {0} and the data source name as {1}.
                m_lblMessage.Text = string.Format(message, m_config.FinalDatabaseName, m_config.FinalDataSourceName);
                m_cbBackup.Checked = m_config.DoBackup;
            }

            UpdateButtons();
            return true;
        }

        /// <summary>
        /// Leaving forward is the user's consent to the upgrade.
        /// </summary>
        public override bool Deactivate(ENavigation direction)
        {
            // Saved in both directions, so going Back and returning keeps the user's choice.
            m_config.DoBackup = m_cbBackup.Checked;
            if (direction == ENavigation.Forward)
                m_config.DoUpgrade = true;
            return base.Deactivate(direction);
        }
    }
}
