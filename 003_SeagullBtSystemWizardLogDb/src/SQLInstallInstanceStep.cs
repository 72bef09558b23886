namespace Seagull.BtSystem.Wizard.LogDb
{
    using System.IO;
    using Seagull.BtSystem.DataAccess.SqlClient;

    /// <summary>
    /// Installs the SQL Server Express instance of the wizard on this computer when left forward.
    /// The system database is then created in the new instance.
    /// </summary>
    internal class SQLInstallInstanceStep : BaseWizardStep
    {
        public SQLInstallInstanceStep(IWizardPage page)
            : base(EWizardSteps.SQLInstallInstance, page)
        {
        }

        /// <summary>
        /// Without an installer nothing is done here and CalculateNext leads to the download
        /// page. A failed install does not keep the wizard here either; it leads to the failure
        /// page.
        /// </summary>
        public override bool OnLeave(ENavigation direction)
        {
            if (!base.OnLeave(direction))
                return false;

            if (direction != ENavigation.Forward)
                return true;

            // The installer may have been put in place since the wizard started (download page).
            m_config.SqlInstallerExists = File.Exists(m_config.SqlInstallerPath);
            if (!m_config.SqlInstallerExists)
                return true;

            m_config.InstallNewSqlInstance = true;
            m_config.SqlInstallAttempted = true;
            m_config.SqlInstallSuccess = WizardEngine.Instance.InstallSqlInstance();
            if (m_config.SqlInstallSuccess)
            {
                m_config.CreateNewDatabase = true;
                m_config.DatabaseExists = false;
            }

            return true;
        }

        public override IWizardStep CalculateNext()
        {
            WizardFactory factory = WizardFactory.Instance;
            if (!m_config.SqlInstallerExists)
                return factory.CreateStep(EWizardSteps.SQLDownload);

            if (!m_config.SqlInstallSuccess)
                return factory.CreateStep(EWizardSteps.SQLInstallFail);

            // The new instance is reached with the Windows login of the user who installed it.
            m_config.SqlAuthenticationType = ESqlAuthenticationType.Windows;
            m_config.UserName = string.Empty;
            m_config.Password = string.Empty;

            if (SqlDSNameHelper.IsLocalSQLServer(m_config.FinalDataSourceServerName))
                return factory.CreateStep(EWizardSteps.Maintenance);

            return factory.CreateStep(EWizardSteps.RemoteMaintenance);
        }
    }
}
