/*
 * SQL Server implementation of IDbUpdateScripts. It supplies T-SQL that creates the
 * DsDbVersionUpdates table when it is missing, reads all its rows, and records a version number in
 * it. It lists 151 as both its only schema version and the minimum. TryGetUpdates looks versions
 * up in a private dictionary keyed by version number.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace Seagull.BtSystem.DataAccess.SqlClient
{
    public class SqlDbUpdateScripts : IDbUpdateScripts
    {
        public static int VersionUpdateTable = 1;
        public static int Version151 = 151;

        #region update scripts

        private static readonly string _dbUpdateTable = "DsDbVersionUpdates";

        /// <summary>
        /// Guarded by an INFORMATION_SCHEMA check, so rerunning it leaves an existing table alone,
        /// and it selects 1 only on the path that creates the table. UpdateID starts at
        /// -2147483647, one above Int32.MinValue, and steps by 1.
        /// </summary>
        private static readonly string _createUpdateTableSql =
            "If NOT EXISTS (SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = N'" + _dbUpdateTable + "') BEGIN " +
            "CREATE TABLE " + _dbUpdateTable + "(" +
            "[UpdateID] [int] IDENTITY(-2147483647,1) NOT NULL, " +
            "[VersionID] [int] NOT NULL, " +
            "CONSTRAINT [PK_DsDbVersionUpdates] PRIMARY KEY CLUSTERED ([UpdateID] ASC) " +
            "WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]) " +
            "ON [PRIMARY]; SELECT 1 END";

        private static readonly string _readUpdateTableSql =
            "SELECT * FROM " + _dbUpdateTable;

        /// <summary>
        /// {0} is a String.Format placeholder for the version and appears twice. Formatting with
        /// 151 inserts a row only if no row already has VersionID 151. Both the check and the
        /// insert request an exclusive table lock through TABLOCKX and XLOCK.
        /// </summary>
        private static readonly string _insertUpdateTableSql =
            "IF NOT EXISTS (SELECT VersionID FROM " + _dbUpdateTable + " WITH (TABLOCKX,XLOCK) WHERE VersionID = {0}) BEGIN INSERT INTO " +
            _dbUpdateTable + " WITH (TABLOCKX,XLOCK) VALUES ({0}) END";

        #endregion

        public SqlDbUpdateScripts()
        {
            // The list holds Version151 alone, and MinSchemaVersion returns that same value.
            SchemaVersions = new List<int>() { Version151 };
        }

        public List<int> SchemaVersions { get; private set; }

        public int MinSchemaVersion { get { return Version151; } }

        public string UpdateTableName
        {
            get { return _dbUpdateTable; }
        }

        public string UpdateTableCreationScript
        {
            get { return _createUpdateTableSql; }
        }

        public string UpdateTableReadScript
        {
            get { return _readUpdateTableSql; }
        }

        public string UpdateTableInsertScript
        {
            get { return _insertUpdateTableSql; }
        }

        public bool TryGetUpdates(int version, out List<DbUpdateSql> updates)
        {
            // Standard Dictionary lookup: a version with no entry returns false and sets updates
            // to null.
            return _updates.TryGetValue(version, out updates);
        }

        private Dictionary<int, List<DbUpdateSql>> _updates = new Dictionary<int, List<DbUpdateSql>>();
    }
}
