/*
 * Holds a SQL Server name split into server and instance parts, and converts between that pair and
 * the single server\instance form. Setters and parsing trim backslashes and whitespace from each
 * part. A server that names the local machine reads back as the machine name, or as "(local)"
 * through the generic properties. An instance equal to MSSQLServer is stored as empty. A new
 * object starts with the machine name and a default instance taken from the string resources.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.Support;

namespace Seagull.BtSystem.DataAccess.SqlClient
{
    public class SqlDSNameHelper
    {
        internal static readonly string LOCALHOST = "localhost";
        internal static readonly string LOCALSQLSERVER = "(local)";
        internal static readonly string MS_SQL_SERVER = "MSSQLServer";
        /// <summary>
        /// A valid instance is a letter followed by up to 15 word characters, so 16 characters at
        /// most. For example, "Sales_2" passes, while "2Sales" and any 17-character name fail.
        /// </summary>
        private static readonly Regex m_rgxValidInstance = new Regex("^[a-zA-Z][\\w]{0,15}$");
        /// <summary>
        /// The pattern is unanchored and case-insensitive, so a name containing "default" or
        /// "mssqlserver" anywhere, such as "MyDefaultDb", is rejected.
        /// </summary>
        private static readonly Regex m_rgxInvalidInstance = new Regex("(Default|" + MS_SQL_SERVER + ")", RegexOptions.IgnoreCase);
        /// <summary>
        /// Read once when the class is initialized, so a later machine rename is not seen by this
        /// helper.
        /// </summary>
        private static readonly string m_sDefaultServer = Environment.MachineName;
        private static readonly string m_sDefaultInstance = BtStrings.IDS_BARTENDER;
        private string m_sServer = m_sDefaultServer;
        private string m_sInstance = m_sDefaultInstance;

        // construction
        public SqlDSNameHelper()
        {
        }

        public SqlDSNameHelper(string sSqlInstance)
        {
            ParseFullInstanceName(sSqlInstance);
        }

        public SqlDSNameHelper(string sSqlServer, string sSqlInstance)
        {
            ServerName = sSqlServer; // resolve sServer first!
            InstanceName = sSqlInstance;
        }

        // static helpers
        public static string DefaultServerName
        {
            get { return m_sDefaultServer; }
        }

        public static string DefaultInstanceName
        {
            get { return m_sDefaultInstance; }
        }

        public static bool ValidInstanceName(string sInstance)
        {
            if (string.IsNullOrEmpty(sInstance))
                return false;
            // Both tests must pass. For example, "Default1" fits the valid pattern but is rejected
            // by the reserved-name test.
            return (m_rgxValidInstance.IsMatch(sInstance) && !m_rgxInvalidInstance.IsMatch(sInstance));
        }

        public static bool IsLocalSQLServer(string sServerName)
        {
            if (string.IsNullOrEmpty(sServerName))
                return false;
            if (string.Compare(sServerName, LOCALHOST, StringComparison.InvariantCultureIgnoreCase) == 0)
                return true;
            if (string.Compare(sServerName, LOCALSQLSERVER, StringComparison.InvariantCultureIgnoreCase) == 0)
                return true;
            // Falls back to Utils.CompareNetBiosName against the machine name captured at startup,
            // so the machine's own name also counts as local.
            return Utils.CompareNetBiosName(sServerName, m_sDefaultServer);
        }

        // properties
        public string ServerName
        {
            get
            {
                // Local aliases such as "localhost" read back as the machine name, while the
                // stored value stays as it was set.
                if (IsLocalSQLServer(m_sServer))
                    return m_sDefaultServer;
                return m_sServer;
            }
            set
            {
                if (m_sServer != value)
                    SafeAssign(value, out m_sServer);
            }
        }

        public string GenericLocalServerName
        {
            get
            {
                // The reverse of ServerName: any local form, including the machine name itself,
                // reads back as "(local)".
                if (IsLocalSQLServer(m_sServer))
                    return LOCALSQLSERVER;
                return m_sServer;
            }
        }

        public bool IsLocal
        {
            get { return IsLocalSQLServer(m_sServer); }
        }

        public string InstanceName
        {
            get { return m_sInstance; }
            set
            {
                // Returns early when the value is unchanged. Otherwise it trims the value, then
                // maps the default instance name MSSQLServer (in any case) to empty so joined
                // names carry no instance part.
                if (m_sInstance == value)
                    return;
                SafeAssign(value, out m_sInstance);
                if (string.Compare(m_sInstance, MS_SQL_SERVER, StringComparison.InvariantCultureIgnoreCase) == 0)
                    m_sInstance = string.Empty;
            }
        }

        public string FullName
        {
            // FullName reads m_sInstance directly, while FullGenericLocalName goes through
            // InstanceName; both read the same field.
            get { return JoinNamePieces(ServerName, m_sInstance); }
            set { ParseFullInstanceName(value); }
        }

        public string FullGenericLocalName
        {
            get { return JoinNamePieces(GenericLocalServerName, InstanceName); }
        }

        // internal helpers
        private void ParseFullInstanceName(string sSqlInstance)
        {
            string wrkString = string.Empty;
            SafeAssign(sSqlInstance, out wrkString);

            // Null, empty, or a value made only of trimmed characters (for example a lone
            // backslash) clears both parts rather than restoring the defaults.
            if (wrkString == string.Empty)
            {
                m_sServer = string.Empty;
                m_sInstance = string.Empty;
                return;
            }

            // With no backslash, the whole value is the server and the instance is cleared; for
            // example, "db01" gives server "db01" and no instance.
            if (wrkString.IndexOf('\\') < 0)
            {
                ServerName = wrkString;
                m_sInstance = string.Empty;
                return;
            }

            // Only the first two pieces are used, so "host\inst\extra" gives server "host" and
            // instance "inst". The instance goes through InstanceName, so MSSQLServer becomes
            // empty there, and "host\\inst" yields an empty instance.
            string[] pieces = wrkString.Split('\\');
            ServerName = pieces[0];
            InstanceName = pieces[1];
        }

        private void SafeAssign(string sInput, out string sOutput)
        {
            // Trims backslashes, spaces, tabs and line breaks from both ends only; for example, "
            // \srv\ " becomes "srv", while inner backslashes remain.
            if (string.IsNullOrEmpty(sInput))
                sOutput = string.Empty;
            else
                sOutput = sInput.Trim('\\', ' ', '\t', '\r', '\n');
        }

        private string JoinNamePieces(string server, string instance)
        {
            // An empty instance returns the bare server name, so no trailing backslash is
            // produced.
            if (string.IsNullOrEmpty(instance))
                return server;
            return server + '\\' + instance;
        }
    }
}
