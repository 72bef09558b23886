namespace Seagull.BtSystem.Wizard.LogDb
{
    using Seagull.BtSystem.DataAccess.SqlClient;

    /// <summary>
    /// Selecting an existing SQL Server and the login to it. Leaving forward reads the databases
    /// of the server, which fails when it cannot be reached with that login.
    /// </summary>
    internal class SQLSelectServerStep : BaseWizardStep
    {
        public SQLSelectServerStep(IWizardPage page)
            : base(EWizardSteps.SQLSelectServer, page)
        {
        }

        /// <summary>
        /// This step connects to an existing instance: an instance chosen to be installed becomes
        /// the existing one.
        /// </summary>
        public override bool OnEnter(ENavigation direction, bool bRefresh)
        {
            if (m_config.InstallNewSqlInstance)
            {
                m_config.ExistingDataSourceName = m_config.NewDataSourceName;
                m_config.InstallNewSqlInstance = false;
            }

            return base.OnEnter(direction, bRefresh);
        }

        /// <summary>
        /// A server reached is put first in the most recently used list.
        /// </summary>
        public override bool OnLeave(ENavigation direction)
        {
            if (!base.OnLeave(direction))
                return false;

            if (direction != ENavigation.Forward)
                return true;

            WizardEngine engine = WizardEngine.Instance;
            bool bConnected = true;
            if (engine.EnumerationNeeded || null == m_config.ServerCharacteristics)
                bConnected = engine.EnumerateDatabases(false);

            IWizardController controller = WizardFactory.Instance.Container;
            if (null != controller)
                controller.ShowWaitMode(false);

            if (!bConnected)
                return false;

            ServerSelectionInfo server = new ServerSelectionInfo();
            server.Name = m_config.ExistingDataSourceName;
            server.Authentication = m_config.SqlAuthenticationType;
            server.User = m_config.UserName;
            server.WindowsUser = WizardConfiguration.WindowsUser;
            m_config.AddOrUpdateSQLServerMRU(server);
            m_config.SaveSQLServerMRUs();
            return true;
        }

        /// <summary>
        /// A login that can do nothing on the server stops the wizard; with system databases on
        /// the server the user picks one or a new one, else a new one is named.
        /// </summary>
        public override IWizardStep CalculateNext()
        {
            WizardFactory factory = WizardFactory.Instance;
            DbServerCharacteristics sc = m_config.ServerCharacteristics;
            if (sc.Options == UserOptions.None)
                return factory.CreateStep(EWizardSteps.UnprivilegedUser);

            if (sc.BtCompatibleCount > 0)
                return factory.CreateStep(EWizardSteps.SelectDB);

            return factory.CreateStep(EWizardSteps.NewDBName);
        }
    }
}
