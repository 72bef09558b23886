/*
 * Wizard step that collects the name for a new log database. On entry it asks the engine to
 * enumerate databases when no server characteristics are cached, and a forward entry marks the
 * configuration as creating a new database. On a forward leave it rejects an invalid name or one
 * that already exists on the server, unless only the schema is being created. The next step is
 * Maintenance for a local SQL server and RemoteMaintenance otherwise.
 */
namespace Seagull.BtSystem.Wizard.LogDb
{
    using Seagull.BtSystem.Support;
    using Seagull.BtSystem.UI;
    using Seagull.BtSystem.DataAccess.SqlClient;

    #region DBNameStep Class

    internal class DBNameStep : BaseWizardStep
    {
        public DBNameStep(IWizardPage page)
            : base(EWizardSteps.NewDBName, page)
        {
        }

        public override bool OnEnter(ENavigation direction, bool bRefresh)
        {
            WizardEngine engine = WizardEngine.Instance;
            bool fromNewSqlInstance = m_config.InstallNewSqlInstance;
            // Enumeration runs only when the cached characteristics are null or empty. It comes
            // before the base check, so it runs even if that check then fails.
            if (null == m_config.ServerCharacteristics || m_config.ServerCharacteristics.Count == 0)
            {
                engine.EnumerateDatabases(fromNewSqlInstance);
            }

            // Base class verification
            if (!base.OnEnter(direction, bRefresh))
            {
                return false;
            }

            // Only forward entry sets the new-database choice; arriving with Back leaves the flag
            // as it was.
            if (ENavigation.Forward == direction)
            {
                m_config.CreateNewDatabase = true;
            }

            return true;
        }

        public override bool OnLeave(ENavigation direction)
        {
            // Base class verification
            if (!base.OnLeave(direction))
            {
                return false;
            }

            // Verify the name of the database
            if (ENavigation.Forward == direction)
            {
                // Schema-only mode skips both the name validation and the existence check.
                if (m_config.CreateSchemaOnly)
                {
                    return true;
                }

                if (!m_config.IsValidDatabaseName(m_config.NewDatabaseName))
                {
                    m_Logger.Error(SeagullMessage.MsgNum.W_DB_INVALID_DB_NAME, m_config.NewDatabaseName);
                    return false;
                }

                // doesDatabaseExist also writes its answer into m_config.DatabaseExists, so this
                // check updates shared configuration as a side effect.
                if (doesDatabaseExist(m_config.NewDatabaseName))
                {
                    m_Logger.Error(SeagullMessage.MsgNum.W_DB_DB_NAME_ALREADY_EXISTS, m_config.NewDatabaseName);
                    return false;
                }
            }

            return true;
        }

        public override IWizardStep CalculateNext()
        {
            WizardFactory factory = WizardFactory.Instance;
            // Routing depends on whether the final data source name refers to the local machine.
            if (SqlDSNameHelper.IsLocalSQLServer(m_config.FinalDataSourceServerName))
            {
                return factory.CreateStep(EWizardSteps.Maintenance);
            }
            else
            {
                return factory.CreateStep(EWizardSteps.RemoteMaintenance);
            }
        }

        #region Internal Methods

        internal bool doesDatabaseExist(string databaseName)
        {
            // The name is lowercased with ToLowerInvariant before the lookup. If
            // ServerCharacteristics is null, the database counts as absent and DatabaseExists
            // becomes false.
            if (null != m_config.ServerCharacteristics && null != m_config.ServerCharacteristics.FindDatabase(databaseName.ToLowerInvariant(),true))
            {
                m_config.DatabaseExists = true;
                return true;
            }
            else
            {
                m_config.DatabaseExists = false;
                return false;
            }
        }

        #endregion
    }

    #endregion

}
