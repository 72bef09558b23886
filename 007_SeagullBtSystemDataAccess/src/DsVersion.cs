/*
 * Defines what a provider supplies to bring a schema up to date: its schema versions, and scripts
 * that create, read and insert into a table of applied versions. It also supplies, per version, a
 * list of DbUpdateSql statements.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Seagull.BtSystem.DataAccess
{
    public interface IDbUpdateScripts
    {
        List<int> SchemaVersions { get; }

        int MinSchemaVersion { get; }

        string UpdateTableName { get; }

        string UpdateTableCreationScript { get; }

        string UpdateTableReadScript { get; }

        string UpdateTableInsertScript { get; }

        bool TryGetUpdates(int version, out List<DbUpdateSql> updates);
    }

    public class DbUpdateSql
    {
        public int Version { get; set; }

        public string Sql { get; set; }

        public bool ApplyForward { get; set; }

        public DbUpdateSql(int version, string sql, bool applyForward)
        {
            Version = version;
            Sql = sql;
            ApplyForward = applyForward;
        }

        /// <summary>
        /// Leaves Version at 0, Sql null and ApplyForward false until the properties are set.
        /// </summary>
        public DbUpdateSql()
        {
        }
    }
}
