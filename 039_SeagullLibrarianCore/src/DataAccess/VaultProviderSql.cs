/*
 * Gives VaultProvider the SQL Server provider name and SqlBuilderSql builders, which the base uses
 * to create its factory and SQL builders.
 */
using System.Data.Common;

namespace Seagull.Librarian.Core.DataAccess
{
    internal class VaultProviderSql : VaultProvider
    {
        private const string ProviderNameSql = "System.Data.SqlClient";

        protected override string ProviderName
        {
            get { return ProviderNameSql; }
        }

        protected override SqlBuilder CreateSqlBuilder()
        {
            return new SqlBuilderSql();
        }

        public VaultProviderSql()
        {
        }
    }
}
