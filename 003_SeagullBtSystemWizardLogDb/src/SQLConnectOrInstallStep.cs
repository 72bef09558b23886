namespace Seagull.BtSystem.Wizard.LogDb
{
    #region Using Directives

    using Seagull.BtSystem.DataAccess.SqlClient;
    using Seagull.BtSystem.UI;

    #endregion // Using Directives

    /// <summary>
    /// First step of SQL full install if we are trying to install the SQL Server.
    /// Most branches lead to the "Select SQL server" step.
    /// </summary>
    internal class SQLConnectOrInstallStep : BaseWizardStep
    {
        /// <summary>
        /// Initialize the object
        /// </summary>
        /// <param name="page">the actual page pointer</param>
        public SQLConnectOrInstallStep(IWizardPage page)
            : base(EWizardSteps.SQLConnectOrInstall, page)
        {
        }

        /// <summary>
        /// We handle the new instance setting, when entering this step
        /// </summary>
        /// <param name="direction">direction of flow</param>
        /// <param name="bRefresh">are we refreshing (forced call)?</param>
        /// <returns>false on error</returns>
        public override bool OnEnter(ENavigation direction, bool bRefresh)
        {
            // Detection runs on every entry, including Back and refresh, and before base.OnEnter
            // runs.
            m_config.DetectSQLExpressInstanceInstalled();
            // Unless the configuration asks to connect to an existing instance, installing becomes
            // the default only when no instance was detected.
            if (!m_config.ConnectExistingSqlInstance)
                m_config.InstallNewSqlInstance = !m_config.SqlInstanceInstalled;

            return base.OnEnter(direction, bRefresh);
        }

        /// <summary>
        /// Handle the next step options
        /// </summary>
        /// <param name="direction">the direction of flow</param>
        /// <returns>false on error</returns>
        public override bool OnLeave(ENavigation direction)
        {
            if (!base.OnLeave(direction))
                return false;

            if (direction != ENavigation.Forward)
                return true;

            // With a new instance chosen, leaving runs the later steps' OnLeave logic here, in the
            // order those pages would run.
            if (m_config.InstallNewSqlInstance)
            {
                if (!m_config.SqlInstanceInstalled)
                {
                    // With no instance yet, the install step's OnLeave does the work and its
                    // result decides whether this page can be left.
                    SQLInstallInstanceStep step = new SQLInstallInstanceStep(Page);
                    return step.OnLeave(ENavigation.Forward);
                }

                // what do we do in the BT Log database creation on this step?

                DBNameStep stepDBName = new DBNameStep(Page);
                // OnEnter is called before doesDatabaseExist, in the same order the wizard would
                // use.
                stepDBName.OnEnter(ENavigation.Forward, false);
                if (!stepDBName.doesDatabaseExist(m_config.NewDatabaseName))
                {
                    // no database with the same name exists, let the inner step handle this
                    m_config.CreateNewDatabase = true;
                    return stepDBName.OnLeave(ENavigation.Forward);
                }

                // database with the name exists, then, we connect to it
                SQLSelectServerStep stepSelectServer = new SQLSelectServerStep(Page);
                // The name is taken, so the server selection runs its enter and leave, and the
                // database is then treated as an existing one to connect to.
                stepSelectServer.OnEnter(ENavigation.Forward, false);
                stepSelectServer.OnLeave(ENavigation.Forward);

                // Both create flags are cleared and the existing name set before
                // SelectDBStep.OnLeave, which runs last and decides the result.
                m_config.CreateNewDatabase = false;
                m_config.CreateSchemaOnly = false;
                m_config.ExistingDatabaseName = m_config.NewDatabaseName;
                SelectDBStep stepSelectDB = new SelectDBStep(Page);
                return stepSelectDB.OnLeave(ENavigation.Forward);
            }

            // Connecting to an existing instance needs no work on leaving; CalculateNext sends the
            // wizard to server selection.
            return true;
        }

        /// <summary>
        /// Handle the next step options
        /// </summary>
        /// <returns>the next step</returns>
        public override IWizardStep CalculateNext()
        {
            WizardFactory factory = WizardFactory.Instance;

            // Checks run in this order: installer present, install outcome, database present, user
            // rights, upgrade.
            if (m_config.InstallNewSqlInstance)
            {
                if (!m_config.SqlInstallerExists)
                    return factory.CreateStep(EWizardSteps.SQLDownload);

                if (!m_config.SqlInstanceInstalled)
                {
                    // With no instance and no successful install, the wizard goes to the failure
                    // page.
                    if (!m_config.SqlInstallSuccess)
                        return factory.CreateStep(EWizardSteps.SQLInstallFail);

                    // reset the selection to Windows Authenticated user login
                    m_config.SqlAuthenticationType = ESqlAuthenticationType.Windows;
                    // After a fresh install, credentials fall back to Windows authentication with
                    // an empty user name and password.
                    m_config.UserName = string.Empty;
                    m_config.Password = string.Empty;
                }

                // the SQL Server instance should exist now and be on
                if (!m_config.DatabaseExists)
                {
                    // be sure we won't create local new database on remote SQL Server
                    if (SqlDSNameHelper.IsLocalSQLServer(m_config.FinalDataSourceServerName))
                    {
                        // A missing database is created only through the local maintenance path; a
                        // server name that is not local leads to the remote page.
                        return factory.CreateStep(EWizardSteps.Maintenance);
                    }
                    else
                    {
                        // this should not happen as radio buttons are disabled
                        // unless the server name is set to local host name.
                        // Leave this here because somebody else can create
                        // new DSN based on existing instance, changing the
                        // remote host name into local.
                        return factory.CreateStep(EWizardSteps.RemoteMaintenance);
                    }
                }
                

                // A user with no server options gets the unprivileged page before any upgrade
                // check.
                if (m_config.ServerCharacteristics.Options == UserOptions.None)
                    return factory.CreateStep(EWizardSteps.UnprivilegedUser);

                if (m_config.UpgradeRequired)
                {
                    // Without upgrade rights on FinalDatabaseName, the wizard stops at
                    // UnprivilegedUpgrader instead of Upgrade.
                    if (!m_config.ServerCharacteristics.CanUpgrade(m_config.FinalDatabaseName, true))
                        return factory.CreateStep(EWizardSteps.UnprivilegedUpgrader);

                    return factory.CreateStep(EWizardSteps.Upgrade);
                }

                return factory.CreateStep(EWizardSteps.ReadyToSetup);
            }

            // Any choice other than installing goes to server selection.
            return factory.CreateStep(EWizardSteps.SQLSelectServer);
        }
    }
}
