namespace Seagull.BtSystem.Wizard.LogDb
{
    using System.Windows.Forms;

    /// <summary>
    /// Lets the user turn the scheduled maintenance of the new database on or off. On a remote
    /// server the page tells that the maintenance works on files of that server.
    /// </summary>
    public class MaintenancePage : BaseActionPage
    {
        private Label m_lblMessage;
        private CheckBox m_cbEnable;

        internal MaintenancePage(string sTitle, bool bRemote, IWizardController parent, WizardConfiguration config)
            : base(sTitle, parent, config)
        {
            m_lblMessage = new Label();
            m_lblMessage.Name = "m_lblMessage";
            m_lblMessage.Text = bRemote ? Resources.IDS_MSG_RemoteMaintenance : Resources.IDS_MSG_Maintenance;
            m_lblMessage.SetBounds(0, 0, 440, 100);
            m_cbEnable = new CheckBox();
            m_cbEnable.Name = "m_cbEnable";
            m_cbEnable.Text = Resources.IDS_MAINTENANCE_ENABLE;
            m_cbEnable.SetBounds(0, 110, 440, 24);
            m_panelContent.Controls.AddRange(new Control[] { m_lblMessage, m_cbEnable });
        }

        public override bool Activate(ENavigation direction, bool bRefresh)
        {
            if (!base.Activate(direction, bRefresh))
                return false;

            if (!bRefresh)
                m_cbEnable.Checked = m_config.GetActiveMaintenance().Enable;

            UpdateButtons();
            return true;
        }

        public override bool Deactivate(ENavigation direction)
        {
            m_config.GetActiveMaintenance().Enable = m_cbEnable.Checked;
            return base.Deactivate(direction);
        }
    }
}
