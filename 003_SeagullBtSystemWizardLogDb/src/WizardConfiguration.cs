/*
 * Holds the wizard's settings in one shared instance. Static initialization builds the fixed paths
 * and defaults once. Instance members hold the page choices: whether to install or connect to a
 * SQL Server instance, which database to create or use, and how to log in, plus a separate set of
 * settings for the BSS data source and its maintenance. Paired "existing" and "new" name helpers
 * are chosen between by InstallNewSqlInstance when the Final* properties, GetConnectionString and
 * GetActiveMaintenance build their results. The class also keeps a most-recently-used server list
 * in the registry and checks the registry for an installed SQL Server Express instance.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Win32;
using Seagull.BtSystem.Support;
using Seagull.Framework.Utility;
using Seagull.Framework.Extensions;
using Seagull.BtSystem.UI;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.DataAccess.SqlClient;
using Seagull.BtSystem.Network;

namespace Seagull.BtSystem.Wizard.LogDb
{
    /// <summary>
    /// Only one instance exists; the private constructor is called once, from a static field
    /// initializer, and callers reach it through Instance.
    /// </summary>
    internal sealed class WizardConfiguration
    {
        #region Constants and Readonly Members

        /// <summary>
        /// Connection-string keys shared by GetConnectionString and ParseBssConnectionString;
        /// DbConnectionStringBuilder compares keys case-insensitively, so a parsed "Data Source"
        /// still matches these lowercase keys.
        /// </summary>
        internal static readonly String INITIAL_CATALOG = "initial catalog";

        internal static readonly String DATA_SOURCE = "data source";

        internal static readonly String USERID = "user id";

        internal static readonly String INTEGRATED_SECURITY = "integrated security";

        internal static readonly String SSPI = "SSPI";

        internal static readonly String PASSWORD = "password";

        internal static readonly String WINDOWS_AUTHENTICATION = "Windows";

        internal static readonly String SQL_AUTHENTICATION = "SQL";

        internal static readonly String INSTALL_SQL_EXPRESS = "InstallSQLExpress";
        internal static readonly String CONNECT_SQL_EXPRESS = "Connect";
        internal static readonly String CONNECT_OR_INSTALL_SQL_EXPRESS = "ConnectOrInstall";

        internal static readonly String LOCALHOST = "localhost";
        /// <summary>
        /// Installer file names looked up under DatabasePath by InitializeSqlServerInstallerPath,
        /// the 32-bit name first.
        /// </summary>
        internal static readonly String SQLEXPRESS_EXE = "SQLEXPR32_x86_ENU.exe";
        internal static readonly String SQLEXPRESS_EXE64 = "SQLEXPR_x64_ENU.exe";

        private static readonly String m_windowsUser = Environment.UserDomainName +
                                                       Path.DirectorySeparatorChar + Environment.UserName;

        private static readonly String m_defaultInstanceName = BtStrings.IDS_BARTENDER;
        private static readonly String m_defaultDBName = BtStrings.IDS_SYSTEM_DATABASE_DB_NAME;
        private static readonly String m_defaultServerName = Environment.MachineName;

        /// <summary>
        /// These four paths are empty here and are filled by the static constructor, which runs
        /// only after every static field initializer in the class has run.
        /// </summary>
        private static readonly String m_programPath = String.Empty;
        private static readonly String m_databasePath = String.Empty;

        private static readonly String m_createDBSqlFile = String.Empty;
        private static readonly String m_upgradeDBSqlFile = String.Empty;
        /// <summary>
        /// The shared application-data folder plus two subfolders, ending in a separator so a file
        /// name can be appended directly.
        /// </summary>
        private static readonly String m_defaultLogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Seagull", "System") + Path.DirectorySeparatorChar;
        /// <summary>
        /// The directory separator and a space.
        /// </summary>
        private static readonly Char[] m_dataSourceTrimChars = new Char[] {Path.DirectorySeparatorChar, ' '};

        //The hostname passed to Dns.GetHostName() will be read from 
        //\Windows\system32\drivers\etc\hosts and principally the IP address of the 
        //corresponding line will be returned and cached in this static variable. If the 
        //cached IP address, once beginning with string "127" (for example, this might be 
        //127.0.0.1), changes underneath us, then the calls to Dns.GetHostName() and  
        //Dns.GetHostEntry(sHostName) will fail with obscure socket error messages. More 
        //specifically, the original error message that we field in caller functions was
        //"No such host is known" and the sockets error was WSAHOST_NOT_FOUND.
        private static readonly Peer m_defaultPeer = new Peer(Seagull.BtSystem.Support.Utils.LocalMachineName);

        /// <summary>
        /// The entry assembly; its Location gives ProgramPath in the static constructor.
        /// </summary>
        private static readonly Assembly m_programAssembly = Assembly.GetEntryAssembly();
        /// <summary>
        /// Major version numbers compared with the installer's product version and with registry
        /// instance prefixes; 2008 R2 is major 10 with a minor of at least 50.
        /// </summary>
        public static readonly int SQLServer2005Version = 9;
        public static readonly int SQLServer2008Version = 10;
        public static readonly int SQLServer2008R2VersionMinor = 50;
        public static readonly int SQLServer2012Version = 11;
        public static readonly int SQLServer2014Version = 12;
        /// <summary>
        /// Registry path under which the MRU list is stored; MRUKeyPath is passed to
        /// RegistryUtility together with it.
        /// </summary>
        public static readonly String RegistryPath = @"Software\Seagull Scientific\System\DbWizard";
        private static readonly String MRUKeyPath = @"UserRoot:MRU";
        private static readonly String SQLServerKey = "SQL Server Name";

        #endregion

        #region Static and Readonly Member Accessors

        internal static String DefaultInstanceName { get { return m_defaultInstanceName; } }

        internal static String DefaultDBName { get { return m_defaultDBName; } }

        internal static String DefaultServerName { get { return m_defaultServerName; } }

        internal static String ProgramPath { get { return m_programPath; } }

        internal static String DatabasePath { get { return m_databasePath; } }

        internal static String CreateDBSqlFile { get { return m_createDBSqlFile; } }

        internal static String UpgradeDBSqlFile { get { return m_upgradeDBSqlFile; } }

        internal static String DefaultLogPath { get { return m_defaultLogPath; } }

        internal static Char[] DataSourceTrimChars { get { return m_dataSourceTrimChars; } }

        internal static String WindowsUser { get { return m_windowsUser; } }

        internal static Peer DefaultPeer { get { return m_defaultPeer; } }

        internal static Assembly ProgramAssembly { get { return m_programAssembly; } }

        #endregion

        #region Instance Members
        /// <summary>
        /// Resets the page-driven choices to their defaults before a wizard run. New name helpers
        /// replace the old ones, so any server or instance names set earlier are dropped.
        /// UICulture, ForcedInteractiveMode, the upgrade flags other than DoBackup, the installer
        /// version numbers, the MRU list and all BSS fields are left as they are.
        /// </summary>
        internal void Initialize()
        {
            this.SilentMode = false;
            this.UpgradeOnlyMode = false;
            this.PassiveMode = false;
            this.SetupAttempted = false;
            this.SetupSuccess = false;
            this.DoBackup = true;

            //Initialization
            this.InitializationErrorMsg = null;
            this.InitializationErrors = null;

            //SQL Connect or Install dialog 
            this.InstallNewSqlInstance = true;
            this.ConnectExistingSqlInstance = false;
            this.ConnectOrInstallNewSqlInstance = false;

            this.SqlInstallerPath = String.Empty;
            this.SqlInstallerExists = false;
            this.AllowRemoteSqlConnections = true;

            this.m_DataSourceNameHelper = new SqlDSNameHelper(DefaultServerName, DefaultInstanceName);
            this.m_newDataSourceNameHelper = new SqlDSNameHelper(DefaultServerName, DefaultInstanceName);

            this.SqlInstallAttempted = false;
            this.SqlInstallSuccess = false;
            this.SqlInstanceUpgrade = false;
            this.SqlInstanceInstalled = false;

            //Database page values
            this.CreateNewDatabase = false;
            this.ExistingDatabaseName = DefaultDBName;
            this.NewDatabaseName = DefaultDBName;
            this.SchemaDatabaseName = DefaultDBName;
            this.DatabaseExists = false;

            //Database server login page values
            this.DatabaseServerLoginError = false;
            this.SqlAuthenticationType = ESqlAuthenticationType.Windows;
            this.UserName = String.Empty;
            this.Password = String.Empty;
            this.DatabaseServerConnected = false;

            this.CreateSchemaOnly = false;
        }

        /// <summary>
        /// Tries sPath first, then the 32-bit and then the 64-bit installer under DatabasePath, and
        /// stops at the first file that exists. If none exists, SqlInstallerPath is left at the
        /// 64-bit candidate with SqlInstallerExists false.
        /// </summary>
        internal void InitializeSqlServerInstallerPath(String sPath)
        {
            if (!String.IsNullOrEmpty(sPath))
            {
                this.SqlInstallerPath = sPath;
                this.SqlInstallerExists = File.Exists(this.SqlInstallerPath);
            }

            // SqlInstallerExists carries over from before this call, so when sPath is empty and an
            // earlier call already found an installer, these fallbacks are skipped.
            if (!this.SqlInstallerExists)
            {
                this.SqlInstallerPath = DatabasePath + SQLEXPRESS_EXE;
                this.SqlInstallerExists = File.Exists(this.SqlInstallerPath);
            }

            if (!this.SqlInstallerExists)
            { // try the 64-bit version
                this.SqlInstallerPath = DatabasePath + SQLEXPRESS_EXE64;
                this.SqlInstallerExists = File.Exists(this.SqlInstallerPath);
            }

            this.UpdateInstallerMajorAndMinorVersionNumbers();
        }

        /// <summary>
        /// Copies the product major and minor parts from the installer file's version resource; for
        /// example, a product version of 12.0.x gives 12 and 0. Any failure is swallowed and the
        /// previous numbers are kept.
        /// </summary>
        internal void UpdateInstallerMajorAndMinorVersionNumbers()
        {
            if (!this.SqlInstallerExists)
                return;

            try
            {
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(SqlInstallerPath);
                this.SqlInstallerVersionMajor = info.ProductMajorPart;
                this.SqlInstallerVersionMinor = info.ProductMinorPart;
            }
            catch { }
        }
        #endregion

        #region Singleton Members

        internal static WizardConfiguration Instance { get { return m_Instance; } }
        private static WizardConfiguration m_Instance = new WizardConfiguration();

        /// <summary>
        /// Field initializers run in textual order before this body, so the instance behind
        /// m_Instance is built while ProgramPath, DatabasePath and the script paths are still
        /// empty; the instance constructor does not read them.
        /// </summary>
        static WizardConfiguration()
        {
            m_programPath = Path.GetDirectoryName(ProgramAssembly.Location);
            m_databasePath = m_programPath + Path.DirectorySeparatorChar + "Database" + Path.DirectorySeparatorChar;
            m_createDBSqlFile = m_databasePath + "CreateDB.sql";
            m_upgradeDBSqlFile = m_databasePath + "UpgradeDB.sql";
        }

        private WizardConfiguration()
        {
            m_Logger = Logger.Instance;

            this.SQLServerMRUList = new List<ServerSelectionInfo>();
        }

        #endregion

        /// <summary>
        /// Name helpers for the existing and the new SQL Server instance; the properties below read
        /// and write through them, and Initialize replaces both.
        /// </summary>
        private SqlDSNameHelper m_DataSourceNameHelper = new SqlDSNameHelper(DefaultServerName, DefaultInstanceName);
        private SqlDSNameHelper m_newDataSourceNameHelper = new SqlDSNameHelper(DefaultServerName, DefaultInstanceName);

        //Commandline related
        internal CultureInfo UICulture { get; set; }
        internal Boolean SilentMode { get; set; }
        internal Boolean ForcedInteractiveMode { get; set; }
        internal Boolean UpgradeOnlyMode { get; set; }
        internal Boolean PassiveMode { get; set; }
        internal Boolean SetupAttempted { get; set; }
        internal Boolean SetupSuccess { get; set; }

        //Initialization
        internal SeagullMessage.MsgNum? InitializationErrorMsg
        {
            get { return m_initializationErrMsg; }
            set { m_initializationErrMsg = value; }
        }
        private SeagullMessage.MsgNum? m_initializationErrMsg = null;

        internal String[] InitializationErrors
        {
            get { return m_initializationErrors; }
            set { m_initializationErrors = value; }
        }
        private String[] m_initializationErrors;

        internal Boolean UpgradeRequired { get; set; }
        internal Boolean UpgradeIsBackwardsCompatible { get; set; }
        internal Boolean DoUpgrade { get; set; }
        internal Boolean DoBackup { get; set; }

        //SQL Connect or Install dialog 
        internal Boolean InstallNewSqlInstance { get; set; }
        internal Boolean ConnectExistingSqlInstance { get; set; }
        internal Boolean ConnectOrInstallNewSqlInstance { get; set; }
        internal String SQLUninstallGUID32bit { get; set; }

        internal String SqlInstallerPath { get; set; }
        internal Boolean SqlInstallerExists { get; set; }
        internal int SqlInstallerVersionMajor { get; set; }
        internal int SqlInstallerVersionMinor { get; set; }
        /// <summary>
        /// True for installer major version 10 or above.
        /// </summary>
        internal Boolean IsSQLServer2008OrGreater
        {
            get { return this.SqlInstallerVersionMajor >= SQLServer2008Version; }
        }
        internal Boolean IsSQLServer2008R2OrGreater
        {
            // For example, 10.50 gives true and 10.0 gives false; any major version of 11 or more
            // returns true through the 2012 check without looking at the minor part.
            get {
                if (this.IsSQLServer2012OrGreater)
                    return true;
                return (this.SqlInstallerVersionMajor == SQLServer2008Version) &&
                       (this.SqlInstallerVersionMinor >= SQLServer2008R2VersionMinor);
            }
        }
        internal Boolean IsSQLServer2012OrGreater
        {
            get { return this.SqlInstallerVersionMajor >= SQLServer2012Version; }
        }
        internal Boolean IsSQLServer2014OrGreater
        {
            get { return this.SqlInstallerVersionMajor >= SQLServer2014Version; }
        }
        internal Boolean AllowRemoteSqlConnections { get; set; }

        //SQL server information
        internal String ExistingDataSourceServerName
        {
            get { return this.m_DataSourceNameHelper.ServerName; }
            set { this.m_DataSourceNameHelper.ServerName = value; }
        }
        internal String ExistingDataSourceInstanceName
        {
            get { return this.m_DataSourceNameHelper.InstanceName; }
            set { this.m_DataSourceNameHelper.InstanceName = value; }
        }
        internal String ExistingDataSourceName
        {
            get { return this.m_DataSourceNameHelper.FullName; }
            set { this.m_DataSourceNameHelper.FullName = value; }
        }
        internal String NewDataSourceServerName
        {
            get { return m_newDataSourceNameHelper.ServerName; }
            set { m_newDataSourceNameHelper.ServerName = value; }
        }
        internal String NewDataSourceInstanceName
        {
            get { return m_newDataSourceNameHelper.InstanceName; }
            set { m_newDataSourceNameHelper.InstanceName = value; }
        }
        internal String NewDataSourceName
        {
            get { return m_newDataSourceNameHelper.FullName; }
            set { m_newDataSourceNameHelper.FullName = value; }
        }
        /// <summary>
        /// The Final* properties use the new-instance helper whenever InstallNewSqlInstance is set,
        /// and the existing one otherwise.
        /// </summary>
        internal String FinalDataSourceServerName
        {
            get
            {
                if (this.InstallNewSqlInstance)
                    return this.m_newDataSourceNameHelper.ServerName;
                return this.m_DataSourceNameHelper.ServerName;
            }
        }
        internal String FinalDataSourceInstanceName
        {
            get
            {
                if (this.InstallNewSqlInstance)
                    return this.m_newDataSourceNameHelper.InstanceName;
                return this.m_DataSourceNameHelper.InstanceName;
            }
        }
        /// <summary>
        /// Returns the helper's FullGenericLocalName rather than FullName, so it can differ from
        /// ExistingDataSourceName or NewDataSourceName.
        /// </summary>
        internal String FinalDataSourceName
        {
            get
            {
                if (this.InstallNewSqlInstance)
                    return this.m_newDataSourceNameHelper.FullGenericLocalName;
                return this.m_DataSourceNameHelper.FullGenericLocalName;
            }
        }
        internal Boolean SqlInstallAttempted { get; set; }
        internal Boolean SqlInstallSuccess { get; set; }
        internal Boolean SqlInstanceUpgrade { get; set; }
        internal Boolean SqlInstanceInstalled { get; set; }

        //Database
        internal Boolean CreateNewDatabase { get; set; }
        internal Boolean CreateSchemaOnly { get; set; }
        internal String ExistingDatabaseName { get; set; }
        internal String NewDatabaseName { get; set; }
        internal String SchemaDatabaseName { get; set; }
        internal Boolean DatabaseExists { get; set; }

        /// <summary>
        /// Priority is new database, then schema-only, then existing; with both flags set,
        /// NewDatabaseName wins.
        /// </summary>
        internal String FinalDatabaseName
        {
            get
            {
                if (this.CreateNewDatabase)
                    return this.NewDatabaseName;

                if (this.CreateSchemaOnly)
                    return this.SchemaDatabaseName;

                return this.ExistingDatabaseName;
            }
        }

        //Database server login
        internal Boolean DatabaseServerLoginError { get; set; }
        internal DbServerCharacteristics ServerCharacteristics { get; set; }
        internal ESqlAuthenticationType SqlAuthenticationType { get; set; }
        internal String UserName { get; set; }
        internal String Password { get; set; }
        internal Boolean DatabaseServerConnected { get; set; }

        //MRUs
        internal List<ServerSelectionInfo> SQLServerMRUList { get; private set; }

        //This flag is used to supress Connection failed messages in Ready to Install,
        //if the reason for failure is that an SQL Server Express instance is still
        //being installed.
        internal Boolean NeedDelayedConnectionFailedMessage { get; set; }

        #region BSS Database members
        /// <summary>
        /// Starts as the shared DefaultPeer built during static initialization.
        /// </summary>
        private Peer m_bssHost = DefaultPeer;

        private SqlDSNameHelper m_bssDataSourceNameHelper = new SqlDSNameHelper(DefaultServerName, DefaultInstanceName);

        private String m_bssDatabase = null;

        private String m_bssUsername = null;

        private String m_bssPassword = null;

        private ESqlAuthenticationType m_bssAuthentication = ESqlAuthenticationType.Windows;

        private DataServiceMaintenance m_maintenanceSettings = null;

        private DataServiceMaintenance m_bssMaintenance = null;

        private Boolean m_bBssDatabaseSetup = false;

        /// <summary>
        /// The setter rejects a null peer or one without a name with ArgumentException, so readers
        /// such as BssHostIsRemote can rely on Name being present.
        /// </summary>
        internal Peer BssHost
        {
            get { return this.m_bssHost; }
            set
            {
                //A host that is null or has no name is not accepted
                if (value == null || value.Name == null)
                {
                    throw new ArgumentException();
                }

                //If the PC name equals the localhost flies out the window
                if (IsLocalNetworkHost(value.Name))
                {
                    // Local names are replaced by DefaultPeer, so BssHostIsRemote, which compares
                    // against DefaultPeer's name, reports false for them.
                    this.m_bssHost = DefaultPeer;
                }
                else
                {
                    this.m_bssHost = value;
                }
            }
        }

        private Logger m_Logger;

        internal String BssDataSourceServerName
        {
            get { return this.m_bssDataSourceNameHelper.ServerName; }
            set { this.m_bssDataSourceNameHelper.ServerName = value; }
        }

        internal String BssDataSourceInstanceName
        {
            get { return this.m_bssDataSourceNameHelper.InstanceName; }
            set { this.m_bssDataSourceNameHelper.InstanceName = value; }
        }

        internal String BssDataSourceName
        {
            get { return this.m_bssDataSourceNameHelper.FullName; }
            set { this.m_bssDataSourceNameHelper.FullName = value; }
        }

        internal String BssDatabase
        {
            get { return this.m_bssDatabase; }
            set { this.m_bssDatabase = value; }
        }

        internal String BssUsername
        {
            get { return this.m_bssUsername; }
            set { this.m_bssUsername = value; }
        }

        internal String BssPassword
        {
            get { return this.m_bssPassword; }
            set { this.m_bssPassword = value; }
        }

        internal ESqlAuthenticationType BssAuthentication
        {
            get { return this.m_bssAuthentication; }
            set { this.m_bssAuthentication = value; }
        }

        /// <summary>
        /// Created on first read as an enabled setting with one default task; the same object is
        /// returned until the setter replaces it, and assigning null makes the next read build a
        /// fresh default.
        /// </summary>
        internal DataServiceMaintenance MaintenanceSettings
        {
            get
            {
                if (m_maintenanceSettings == null)
                {
                    m_maintenanceSettings = new DataServiceMaintenance();

                    DataServiceMaintenanceTasksTask task = new DataServiceMaintenanceTasksTask();

                    m_maintenanceSettings.Tasks = new DataServiceMaintenanceTasksTask[] {task};
                    m_maintenanceSettings.Enable = true;
                }

                return m_maintenanceSettings;
            }
            set { m_maintenanceSettings = value; }
        }

        internal DataServiceMaintenance BssMaintenance
        {
            get { return this.m_bssMaintenance; }
            set { this.m_bssMaintenance = value; }
        }

        internal Boolean BssSystemDbIsSetup
        {
            get { return this.m_bBssDatabaseSetup; }
            set { this.m_bBssDatabaseSetup = value; }
        }

        /// <summary>
        /// Case-insensitive comparison of the host name with DefaultPeer's name.
        /// </summary>
        internal Boolean BssHostIsRemote
        {
            get { return !BssHost.Name.EqualInvariantCultureIgnoreCase(DefaultPeer.Name); }
        }

        internal Boolean BssDBIsLocal
        {
            get { return SqlDSNameHelper.IsLocalSQLServer(this.BssDataSourceServerName); }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Always sets the data source from FinalDataSourceName. Windows authentication adds
        /// integrated security=SSPI and no credentials; otherwise user id and password are added.
        /// The initial catalog is added only when bSpecifyDatabase is true, so with SQL
        /// authentication and false the result holds just data source, user id and password.
        /// </summary>
        internal String GetConnectionString(Boolean bSpecifyDatabase)
        {
            DbConnectionStringBuilder conBuilder = new DbConnectionStringBuilder();

            conBuilder[DATA_SOURCE] = this.FinalDataSourceName;

            if (SqlAuthenticationType == ESqlAuthenticationType.Windows)
            {
                conBuilder[INTEGRATED_SECURITY] = SSPI;
            }
            else
            {
                conBuilder[USERID] = UserName;
                conBuilder[PASSWORD] = Password;
            }

            if (bSpecifyDatabase)
                conBuilder[INITIAL_CATALOG] = this.FinalDatabaseName;

            return conBuilder.ConnectionString;
        }

        /// <summary>
        /// Returns false if the string cannot be parsed; that failure happens when ConnectionString
        /// is assigned, before any field changes, so the BSS settings stay as they were.
        /// </summary>
        internal Boolean ParseBssConnectionString(String sConnection)
        {
            Boolean bRetVal = false;
            try
            {
                //Create an object for easy manipulation
                DbConnectionStringBuilder conBuilder = new DbConnectionStringBuilder();
                conBuilder.ConnectionString = sConnection;

                if (conBuilder.ContainsKey(DATA_SOURCE))
                    this.BssDataSourceName = conBuilder[DATA_SOURCE] as String;

                if (conBuilder.ContainsKey(INITIAL_CATALOG))
                    this.m_bssDatabase = conBuilder[INITIAL_CATALOG] as String;

                // Any integrated security key, whatever its value, selects Windows authentication
                // and clears both credentials.
                if (conBuilder.ContainsKey(INTEGRATED_SECURITY))
                {
                    this.m_bssAuthentication = ESqlAuthenticationType.Windows;
                    this.m_bssUsername = String.Empty;
                    this.m_bssPassword = String.Empty;
                }
                else
                {
                    // Without a user id key, the earlier username and password are kept; a
                    // password is read only when a user id is present.
                    this.m_bssAuthentication = ESqlAuthenticationType.SqlServer;

                    if (conBuilder.ContainsKey(USERID))
                    {
                        this.m_bssUsername = conBuilder[USERID] as String;
                        if (conBuilder.ContainsKey(PASSWORD))
                            this.m_bssPassword = conBuilder[PASSWORD] as String;
                    }
                }
                bRetVal = true;
            }
            catch
            {
            }
            return bRetVal;
        }

        internal Boolean IsNonExpiredProfessional()
        {
            // Refresh runs first so that both flags reflect current licensing values.
            BarTenderLicensingRegistryInfo.Refresh();
            return BarTenderLicensingRegistryInfo.IsPro && !BarTenderLicensingRegistryInfo.IsExpiredTrial;
        }

        internal Boolean IsAutomationEditionOrBetterOrNonExpiredTrial()
        {
            //all SKUs now have enough licenses to contain a System DataBase.
            return true;
        }

        internal Boolean IsValidDatabaseName(String sName)
        {
            return DatabaseNameValidator.IsValid(sName);
        }

        /// <summary>
        /// Uses BssMaintenance only when the final data source matches the BSS data source, by full
        /// name or by generic local name. Otherwise, or when BssMaintenance is null, it falls back
        /// to MaintenanceSettings, which is never null.
        /// </summary>
        internal DataServiceMaintenance GetActiveMaintenance()
        {
            DataServiceMaintenance activeMaintenance = null;

            if (this.FinalDataSourceName == this.BssDataSourceName ||
                this.FinalDataSourceName == this.m_bssDataSourceNameHelper.FullGenericLocalName)
            {
                // it's the same DB as we're connected to... probably don't need the security registry info, which would only be set if the connection worked
                activeMaintenance = this.BssMaintenance;
            }

            if (activeMaintenance == null)
            {
                activeMaintenance = this.MaintenanceSettings;
            }

            return activeMaintenance;
        }

        /// <summary>
        /// "localhost" matches in any case; any other name must equal Dns.GetHostName() exactly and
        /// case-sensitively, so a fully qualified name or an IP address is not treated as local.
        /// </summary>
        internal Boolean IsLocalNetworkHost(String sHostName)
        {
            //Right away
            if (LOCALHOST.EqualInvariantCultureIgnoreCase(sHostName))
                return true;

            return (sHostName == System.Net.Dns.GetHostName());
        }

        #endregion

        #region MRU List Persistence
        /// <summary>
        /// Clears the list and reloads it in stored order. A missing key or value leaves the list
        /// empty, and entries that FromString rejects are dropped.
        /// </summary>
        internal void LoadSQLServerMRUs()
        {
            this.SQLServerMRUList.Clear();
            using (RegistryKey key = RegistryUtility.OpenKeyReadOnly(RegistryPath, MRUKeyPath))
            {
                if (key != null)
                {
                    String[] serverInfoStrings = key.GetValue(SQLServerKey) as String[];
                    if (serverInfoStrings != null && serverInfoStrings.Length > 0)
                    {
                        ServerSelectionInfo serverInfo;
                        foreach (String infoString in serverInfoStrings)
                        {
                            serverInfo = new ServerSelectionInfo();
                            if (serverInfo.FromString(infoString))
                                this.SQLServerMRUList.Add(serverInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty list returns without writing, so saving after clearing the list leaves the
        /// stored entries in place.
        /// </summary>
        internal void SaveSQLServerMRUs()
        {
            if (SQLServerMRUList.Count == 0)
                return;

            List<String> serverInfoStrings = new List<String>();

            foreach (ServerSelectionInfo serverInfo in SQLServerMRUList)
            {
                serverInfoStrings.Add(serverInfo.ToString());
            }

            using (RegistryKey key = RegistryUtility.CreateKey(RegistryPath, MRUKeyPath))
            {
                key.SetValue(SQLServerKey, serverInfoStrings.ToArray());
            }
        }
        /// <summary>
        /// An entry equal to serverInfo is updated in place and keeps its position; a new entry is
        /// inserted at the front.
        /// </summary>
        internal void AddOrUpdateSQLServerMRU(ServerSelectionInfo serverInfo)
        {
            //Update information about existing servers
            foreach (ServerSelectionInfo existingServerInfo in this.SQLServerMRUList)
            {
                //Just check the name not the instance name...a blank key value will screw up the
                //registry reading string array...
                if (existingServerInfo.Equals(serverInfo)) 
                {
                    existingServerInfo.CopyFrom(serverInfo);
                    return;
                }
            }

            //Cap the maximum number of elemnts
            while (this.SQLServerMRUList.Count > 10)
            {
                this.SQLServerMRUList.RemoveAt(this.SQLServerMRUList.Count - 1);
            }

            //Add the new MRU
            this.SQLServerMRUList.Insert(0, serverInfo);
        }
        #endregion

        /// <summary>
        /// Sets SqlInstanceInstalled to true only when the SQL instance-names key lists the named
        /// instance with a value shaped like MSSQLnn.name and nn is at least 11. Every early return
        /// and every exception leaves it false.
        /// </summary>
        internal void DetectSQLExpressInstanceInstalled()
        {
            this.SqlInstanceInstalled = false;

            try
            {
                //Disjoint from where Bartender installed below, this is the native architecture--which tells us the RegistryView to open
                RegistryView registryView = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;

                using (RegistryKey localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
                {
                    using (RegistryKey btKey = localMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\BARTENDER"))
                    {
                        using (RegistryKey instances = localMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL"))
                        {
                            string bartenderKey = "BARTENDER";
                            if (instances == null)
                                return; //NO SQL Server instance at all, not installed!
                            string bartenderInstance = (string)instances.GetValue(bartenderKey);

                            if (string.IsNullOrWhiteSpace(bartenderInstance))
                                return; //NO Instance, not installed!

                            // A value such as "MSSQL13.name" splits into "MSSQL13" and the
                            // instance name; fewer than two parts ends the check.
                            string[] bartenderInstanceUniquenessSplit = bartenderInstance.Split('.');
                            if (bartenderInstanceUniquenessSplit == null ||
                                bartenderInstanceUniquenessSplit.Length < 2)
                            {
                                return; //OOPS, its valid and supported if this doesn't work our way now.
                            }

                            //Example: "MSSQL16.BARTENDER"
                            string standardPrefix = "MSSQL";
                            bool installed2012 = false;

                            // Length above 6 requires at least two characters after MSSQL, so
                            // "MSSQL9" is rejected. Substring(5, 2) reads exactly two digits:
                            // "MSSQL13" gives 13, which is 11 or more, so the instance counts as
                            // installed.
                            if (bartenderInstanceUniquenessSplit[1] == bartenderKey &&
                                bartenderInstanceUniquenessSplit[0].Length > 6)
                            {
                                string leadIn = bartenderInstanceUniquenessSplit[0].Substring(0,5);
                                if (leadIn == standardPrefix)
                                {
                                    string majorVersion = bartenderInstanceUniquenessSplit[0].Substring(5, 2);
                                    int majorVersionFound;
                                    if (!int.TryParse(majorVersion, out majorVersionFound))
                                        return; //OOPS, its valid and supported if this doesn't work our way now.

                                    if (majorVersionFound >= SQLServer2012Version) 
                                        installed2012 = true;
                                }
                            }

                            if (instances != null)
                            {
                                if (installed2012)
                                    this.SqlInstanceInstalled = true;
                            }
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                // Failures are only logged; SqlInstanceInstalled keeps the false set at the start.
                m_Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Reading this property has a side effect. It scans the 32-bit uninstall entries, and the
        /// first one whose InstanceId or DisplayName ends with the named instance (compared in
        /// upper case) and whose major version is below 11 stores its UninstallString in
        /// SQLUninstallGUID32bit and makes the property true.
        /// </summary>
        internal Boolean IsDefaultSQLInstance32bit
        {
            get
            {
                try
                {
                    //This approach catches instances installed by install shield for deep cleanup prior to switching to a single instance installer approach.
                    using (RegistryKey uninstallKey = Registry.LocalMachine.OpenSubKey(@"Software\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"))
                    {
                        foreach (String subKeyName in uninstallKey.GetSubKeyNames())
                        {
                            using (RegistryKey myKey = uninstallKey.OpenSubKey(subKeyName))
                            {
                                if (myKey != null)
                                {
                                    // Convert.ToString turns a missing value into an empty string,
                                    // so absent values simply fail to match.
                                    string keyNameUC = Convert.ToString(myKey.GetValue("InstanceId")).ToUpper();
                                    string displayNameUC = Convert.ToString(myKey.GetValue("DisplayName")).ToUpper();
                                    string[] sqlVersion = Convert.ToString(myKey.GetValue("DisplayVersion")).Split('.');
                                    int majorVersion;
                                    // An unparsable first segment leaves majorVersion at 0, which
                                    // counts as older than 2012; for example, "10.50.1600" gives
                                    // 10.
                                    int.TryParse(sqlVersion[0], out majorVersion);

                                    if (keyNameUC.EndsWith("BARTENDER") || displayNameUC.EndsWith("(BARTENDER)"))
                                    {
                                        if (majorVersion < SQLServer2012Version)
                                        {
                                            this.SQLUninstallGUID32bit = Convert.ToString(myKey.GetValue("UninstallString"));
                                            uninstallKey.Close();
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                        uninstallKey.Close();
                    }
                }
                catch (Exception e)
                {
                    // Any failure, including a missing uninstall key, is logged and the property
                    // returns false.
                    m_Logger.FailureNote("Failure to open registry key: " + e.Message);
                }
                return false;
            }
        }
    }
}
