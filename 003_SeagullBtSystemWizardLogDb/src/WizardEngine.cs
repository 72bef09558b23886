using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Seagull.BtSystem.Client;
using Seagull.BtSystem.DataAccess;
using Seagull.BtSystem.DataAccess.SqlClient;

namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// The work of the wizard: finding SQL Server instances, reading the databases of a server,
    /// installing the SQL Server Express instance, and setting up the system database (creating
    /// or upgrading it with the scripts in the Database folder) for the system data service of
    /// this computer, whose options file then names it.
    /// </summary>
    internal sealed class WizardEngine
    {
        #region SQL

        /// <summary>
        /// Placeholder of the database name in the scripts.
        /// </summary>
        internal const string cnsDbNameKey = "$(dbname)";

        private const string cnsServerRights =
            "SELECT IS_SRVROLEMEMBER('sysadmin'), HAS_PERMS_BY_NAME(NULL, NULL, 'CREATE ANY DATABASE')";

        /// <summary>
        /// The user databases (the four system databases have the IDs 1 to 4).
        /// </summary>
        private const string cnsDatabases =
            "SELECT name, HAS_DBACCESS(name) FROM sys.databases WHERE database_id > 4 ORDER BY name";

        private const string cnsTableCount =
            "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE'";

        private const string cnsDatabaseRights =
            "SELECT HAS_PERMS_BY_NAME(NULL, 'DATABASE', 'CONNECT'), HAS_PERMS_BY_NAME(NULL, 'DATABASE', 'CREATE TABLE'), HAS_PERMS_BY_NAME(NULL, 'DATABASE', 'ALTER')";

        /// <summary>
        /// The name is a parameter, quoted by the server.
        /// </summary>
        internal const string cnsCreateDatabase =
            "DECLARE @sql nvarchar(max) = N'CREATE DATABASE ' + QUOTENAME(@name); EXEC (@sql)";

        /// <summary>
        /// A file name without a folder goes to the server's backup folder.
        /// </summary>
        internal const string cnsBackupDatabase = "BACKUP DATABASE @name TO DISK = @file WITH INIT";

        /// <summary>
        /// Unattended install of the database engine as the named instance: {0} instance, {1}
        /// administrator account, {2} 1 when other computers may connect over TCP.
        /// </summary>
        internal const string cnsInstallArguments =
            "/QS /ACTION=Install /FEATURES=SQLEngine /INSTANCENAME={0} /SQLSYSADMINACCOUNTS=\"{1}\" /TCPENABLED={2} /IACCEPTSQLSERVERLICENSETERMS";

        #endregion

        private static readonly WizardEngine m_instance = new WizardEngine();

        private readonly WizardConfiguration m_config = WizardConfiguration.Instance;
        private readonly Logger m_logger = Logger.Instance;
        private readonly MsSqlSearcher m_searcher = new MsSqlSearcher();
        private readonly List<string> m_instances = new List<string>();
        private bool m_bSearchStarted;
        private volatile bool m_bSetupRunning;

        private WizardEngine()
        {
        }

        public static WizardEngine Instance
        {
            get { return m_instance; }
        }

        public MsSqlSearcher SQLsearcher
        {
            get { return m_searcher; }
        }

        /// <summary>
        /// The SQL Server instances found so far. The first read starts the search in the
        /// background; later reads return more as they are found.
        /// </summary>
        public IEnumerable<string> SqlInstances
        {
            get
            {
                lock (m_instances)
                {
                    if (!m_bSearchStarted)
                    {
                        m_bSearchStarted = true;
                        Thread search = new Thread(SearchInstances);
                        search.IsBackground = true;
                        search.Start();
                    }
                    return m_instances.ToArray();
                }
            }
        }

        /// <summary>
        /// Set when the server or login changed, so the databases must be read again.
        /// </summary>
        public bool EnumerationNeeded { get; set; }

        /// <summary>
        /// Set by DatabaseUpgradeRequired: the database works with this version of the system
        /// service before it is upgraded.
        /// </summary>
        public bool UpgradeIsBackwardsCompatible { get; private set; }

        /// <summary>
        /// True while PerformSetup runs.
        /// </summary>
        public bool SetupRunning
        {
            get { return m_bSetupRunning; }
        }

        /// <summary>
        /// The item of the list equal to the text, or null.
        /// </summary>
        public static string FindString(List<string> list, string text, bool bIgnoreCase)
        {
            return list.Find(delegate(string item) { return string.Compare(item, text, bIgnoreCase) == 0; });
        }

        /// <summary>
        /// Reads the options of the system data service of this computer. With /Upgrade
        /// (UpgradeOnlyMode) and a database the service uses that needs an upgrade, the wizard
        /// starts at the upgrade; else at the welcome page.
        /// </summary>
        public IWizardStep CreateFirstStep()
        {
            LoadServiceOptions();

            WizardFactory factory = WizardFactory.Instance;
            if (m_config.UpgradeOnlyMode && m_config.BssSystemDbIsSetup)
            {
                m_config.InstallNewSqlInstance = false;
                m_config.CreateNewDatabase = false;
                m_config.CreateSchemaOnly = false;
                m_config.ExistingDataSourceName = m_config.BssDataSourceName;
                m_config.ExistingDatabaseName = m_config.BssDatabase;
                m_config.SqlAuthenticationType = m_config.BssAuthentication;
                m_config.UserName = m_config.BssUsername ?? string.Empty;
                m_config.Password = m_config.BssPassword ?? string.Empty;

                if (EnumerateDatabases(false))
                {
                    m_config.UpgradeRequired = DatabaseUpgradeRequired();
                    m_config.UpgradeIsBackwardsCompatible = UpgradeIsBackwardsCompatible;
                    if (m_config.UpgradeRequired)
                    {
                        if (!m_config.ServerCharacteristics.CanUpgrade(m_config.FinalDatabaseName, true))
                            return factory.CreateStep(EWizardSteps.UnprivilegedUpgrader);
                        return factory.CreateStep(EWizardSteps.Upgrade);
                    }
                }
            }

            return factory.CreateStep(EWizardSteps.Welcome);
        }

        /// <summary>
        /// Reads the databases of the chosen server, what the login may do on each and which are
        /// system databases, into ServerCharacteristics (left empty when the server cannot be
        /// reached). A failure to reach a server just installed is reported later, when the
        /// wizard is idle.
        /// </summary>
        public bool EnumerateDatabases(bool fromNewSqlInstance)
        {
            DbServerCharacteristics sc = new DbServerCharacteristics();
            m_config.ServerCharacteristics = sc;
            m_config.DatabaseServerConnected = false;

            DbConnection connection = null;
            try
            {
                connection = OpenConnection(m_config.GetConnectionString(false));
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = cnsServerRights;
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            sc.UserIsSysAdmin = IsSet(reader, 0);
                            sc.UserCanCreate = IsSet(reader, 1);
                        }
                    }

                    List<DbCharacteristics> databases = new List<DbCharacteristics>();
                    command.CommandText = cnsDatabases;
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DbCharacteristics db = new DbCharacteristics(reader.GetString(0));
                            db.IsAccessDenied = !IsSet(reader, 1);
                            databases.Add(db);
                        }
                    }

                    foreach (DbCharacteristics db in databases)
                    {
                        if (!db.IsAccessDenied)
                            ReadDatabase(connection, command, db);
                        sc.DatabaseCharacteristics.Add(db);
                    }
                }

                sc.DetermineUserOptions();
                m_config.DatabaseServerConnected = true;
                m_config.DatabaseServerLoginError = false;
                EnumerationNeeded = false;
                return true;
            }
            catch (Exception e)
            {
                if (!(e is DbException) && !(e is InvalidOperationException) && !(e is ArgumentException))
                    throw;

                sc.Clear();
                m_config.DatabaseServerLoginError = true;
                m_logger.Verbose(e.Message);
                if (fromNewSqlInstance)
                    m_config.NeedDelayedConnectionFailedMessage = true;
                else
                    m_logger.Error(BtUiMessages.IDS_CONN_FAILED, m_config.FinalDataSourceName + ": " + e.Message);
                return false;
            }
            finally
            {
                if (null != connection)
                    connection.Dispose();
            }
        }

        /// <summary>
        /// Whether the chosen existing database is a system database of an earlier schema version,
        /// as read by EnumerateDatabases.
        /// </summary>
        public bool DatabaseUpgradeRequired()
        {
            int version = 0;
            DbServerCharacteristics sc = m_config.ServerCharacteristics;
            DbCharacteristics db = (null == sc) ? null : sc.FindDatabase(m_config.FinalDatabaseName, true);
            if (null != db)
                version = db.BtVersion;

            UpgradeIsBackwardsCompatible = version >= new SqlDbUpdateScripts().MinSchemaVersion;
            return version > 0 && DbSchemaVersion.IsUpgradeRequired(version);
        }

        /// <summary>
        /// Runs the installer of SQL Server Express and waits for it; true when it succeeded.
        /// </summary>
        public bool InstallSqlInstance()
        {
            string arguments = string.Format(cnsInstallArguments, m_config.NewDataSourceInstanceName,
                WizardConfiguration.WindowsUser, m_config.AllowRemoteSqlConnections ? 1 : 0);
            m_logger.Info(m_config.SqlInstallerPath + " " + arguments);
            try
            {
                ProcessStartInfo start = new ProcessStartInfo(m_config.SqlInstallerPath, arguments);
                start.UseShellExecute = false;
                using (Process setup = Process.Start(start))
                {
                    setup.WaitForExit();
                    if (0 == setup.ExitCode)
                        return true;
                    m_logger.Error(string.Format(Resources.IDS_SQL_INSTALL_EXIT_CODE, setup.ExitCode));
                }
            }
            catch (Win32Exception e)
            {
                m_logger.Error(e.Message);
            }
            catch (InvalidOperationException e)
            {
                m_logger.Error(e.Message);
            }
            return false;
        }

        /// <summary>
        /// Sets up the chosen database: creates it (new database), backs it up (upgrade, when
        /// asked), runs CreateDB.sql (new database or new tables in an empty one) or UpgradeDB.sql
        /// (upgrade) in one transaction, and names it in the options of the system data service.
        /// Each stage is reported to the ProgressReporter; the result is kept in SetupSuccess.
        /// </summary>
        public bool PerformSetup()
        {
            m_bSetupRunning = true;
            m_config.SetupAttempted = true;
            bool bSuccess = false;
            try
            {
                string dbName = m_config.FinalDatabaseName;
                string script = null;
                if (m_config.CreateNewDatabase || m_config.CreateSchemaOnly)
                    script = WizardConfiguration.CreateDBSqlFile;
                else if (m_config.UpgradeRequired)
                    script = WizardConfiguration.UpgradeDBSqlFile;

                bSuccess = PrepareDatabase(dbName) &&
                    (null == script || RunScript(script, dbName)) &&
                    SaveServiceOptions();
            }
            finally
            {
                m_config.SetupSuccess = bSuccess;
                string result = string.Format(bSuccess ? Resources.IDS_SETUP_SUCCEEDED : Resources.IDS_SETUP_FAILED,
                    m_config.FinalDatabaseName, m_config.FinalDataSourceName);
                if (bSuccess)
                    m_logger.SuccessNote(result);
                else
                    m_logger.FailureNote(result);
                ProgressReporter.Instance.IncreaseProgressBy(1, result);
                m_bSetupRunning = false;
            }

            return bSuccess;
        }

        #region Setup stages

        /// <summary>
        /// The statements run on the server before the script: creating the new database, or
        /// the backup before an upgrade.
        /// </summary>
        private bool PrepareDatabase(string dbName)
        {
            bool bCreate = m_config.CreateNewDatabase;
            bool bBackup = !bCreate && !m_config.CreateSchemaOnly && m_config.UpgradeRequired && m_config.DoBackup;
            if (!bCreate && !bBackup)
                return true;

            ProgressReporter pr = ProgressReporter.Instance;
            DbCommand command;
            DbConnection connection = SqlServerHelper.PrepareConnection(m_config.GetConnectionString(false), false, out command);
            if (null == connection)
                return false;

            bool bSuccess = false;
            try
            {
                AddParameter(command, "@name", dbName);
                if (bCreate)
                {
                    pr.IncreaseProgressBy(1, string.Format(Resources.IDS_SETUP_CREATE_DATABASE, dbName));
                    command.CommandText = cnsCreateDatabase;
                }
                else
                {
                    string file = BackupFileName(dbName, DateTime.Now);
                    pr.IncreaseProgressBy(1, string.Format(Resources.IDS_SETUP_BACKUP, dbName, file));
                    AddParameter(command, "@file", file);
                    command.CommandText = cnsBackupDatabase;
                }

                bSuccess = SqlServerHelper.ExecuteDBCommand(command, 0, 0);
            }
            finally
            {
                SqlServerHelper.CleanupConnection(connection, command, bSuccess);
            }
            return bSuccess;
        }

        /// <summary>
        /// Runs the batches of the script in the database, in one transaction that is rolled back
        /// when a batch fails.
        /// </summary>
        private bool RunScript(string script, string dbName)
        {
            ProgressReporter pr = ProgressReporter.Instance;
            if (!File.Exists(script))
            {
                string missing = string.Format(Resources.IDS_SETUP_SCRIPT_MISSING, script);
                m_logger.Error(missing);
                pr.IncreaseProgressBy(1, missing);
                return false;
            }

            pr.IncreaseProgressBy(1, string.Format(Resources.IDS_SETUP_SCRIPT, Path.GetFileName(script), dbName));
            DbCommand command;
            DbConnection connection = SqlServerHelper.PrepareConnection(m_config.GetConnectionString(true), true, out command);
            if (null == connection)
                return false;

            bool bSuccess = true;
            try
            {
                foreach (SQLScriptBlock block in ReadScript(script, dbName))
                {
                    string message = block.GetMessage();
                    if (message.Length > 0)
                    {
                        m_logger.Info(message);
                        pr.IncreaseProgressBy(1, message);
                    }

                    if (!block.Enabled)
                        continue;

                    command.CommandText = block.ToString();
                    if (!SqlServerHelper.ExecuteDBCommand(command, block.StartLine, block.EndLine))
                    {
                        bSuccess = false;
                        break;
                    }
                }
            }
            finally
            {
                SqlServerHelper.CleanupConnection(connection, command, bSuccess);
            }
            return bSuccess;
        }

        /// <summary>
        /// The batches of a script, each ended by a GO line (the last one by the end of the file),
        /// with the database name filled in. The same block object is handed out for every
        /// batch, so each must be used before the next is read.
        /// </summary>
        internal static IEnumerable<SQLScriptBlock> ReadScript(string script, string dbName)
        {
            SQLScriptParser parser = new SQLScriptParser();
            SQLScriptBlock block = new SQLScriptBlock();
            block.Replacements[cnsDbNameKey] = dbName;
            foreach (string line in File.ReadLines(script))
            {
                parser.ParseLine(line, block);
                if (block.Complete)
                {
                    yield return block;
                    block.Reset();
                }
            }

            if (block.Enabled)
                yield return block;
        }

        /// <summary>
        /// Makes the options file of the system data service of this computer name the database;
        /// the service uses it from its next start.
        /// </summary>
        private bool SaveServiceOptions()
        {
            string file = XmlDataService.LocalFileName;
            ProgressReporter.Instance.IncreaseProgressBy(1, string.Format(Resources.IDS_SETUP_SAVE, file));
            try
            {
                XmlDataService options = File.Exists(file) ? XmlDataService.Deserialize(File.ReadAllText(file)) : new XmlDataService();
                options.Database.ConnectionString = m_config.GetConnectionString(true);
                options.Maintenance = m_config.GetActiveMaintenance();
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, XmlDataService.Serialize(options));
                return true;
            }
            catch (Exception e)
            {
                if (!(e is IOException) && !(e is UnauthorizedAccessException) && !(e is InvalidOperationException))
                    throw;
                m_logger.Error(e.Message);
                ProgressReporter.Instance.IncreaseProgressBy(1, e.Message);
                return false;
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Takes the database the system data service of this computer uses from its options
        /// file, when there is one.
        /// </summary>
        private void LoadServiceOptions()
        {
            string file = XmlDataService.LocalFileName;
            if (!File.Exists(file))
                return;

            try
            {
                XmlDataService options = XmlDataService.Deserialize(File.ReadAllText(file));
                m_config.BssMaintenance = options.Maintenance;
                string connection = (null == options.Database) ? null : options.Database.ConnectionString;
                m_config.BssSystemDbIsSetup = !string.IsNullOrEmpty(connection) && m_config.ParseBssConnectionString(connection);
            }
            catch (Exception e)
            {
                if (!(e is IOException) && !(e is UnauthorizedAccessException) && !(e is InvalidOperationException))
                    throw;
                m_logger.Error(e.Message);
            }
        }

        internal static string BackupFileName(string dbName, DateTime time)
        {
            return string.Format("{0}_{1:yyyyMMddHHmmss}.{2}", dbName, time, BtStringResources.BtStrings.IDS_BACKUP_FILE_EXTENSION);
        }

        private static DbConnection OpenConnection(string connectionString)
        {
            DbConnection connection = DbProviderFactories.GetFactory("System.Data.SqlClient").CreateConnection();
            try
            {
                connection.ConnectionString = connectionString;
                connection.Open();
            }
            catch
            {
                connection.Dispose();
                throw;
            }
            return connection;
        }

        /// <summary>
        /// The login's rights in the database, its table count and its system database schema
        /// version (0 when it is none).
        /// </summary>
        private static void ReadDatabase(DbConnection connection, DbCommand command, DbCharacteristics db)
        {
            connection.ChangeDatabase(db.DatabaseName);

            command.CommandText = cnsTableCount;
            db.NumTables = Convert.ToInt32(command.ExecuteScalar());

            command.CommandText = cnsDatabaseRights;
            using (DbDataReader reader = command.ExecuteReader())
            {
                if (reader.Read())
                {
                    DbAccessRights rights = DbAccessRights.None;
                    if (IsSet(reader, 0))
                        rights |= DbAccessRights.Connect;
                    if (IsSet(reader, 1))
                        rights |= DbAccessRights.CreateOn;
                    if (IsSet(reader, 2))
                        rights |= DbAccessRights.Upgrade;
                    db.Rights = rights;
                }
            }

            db.BtVersion = VersionHelper.TryCheckVersion(connection);
        }

        private static bool IsSet(DbDataReader reader, int column)
        {
            return !reader.IsDBNull(column) && Convert.ToInt32(reader.GetValue(column)) == 1;
        }

        private static void AddParameter(DbCommand command, string name, string value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }

        private void SearchInstances()
        {
            List<string> found = m_searcher.FindInstances();
            lock (m_instances)
            {
                foreach (string instance in found)
                {
                    if (!m_instances.Contains(instance))
                        m_instances.Add(instance);
                }
            }
        }

        #endregion
    }
}
