/*
 * Checks that the provider properties for SQL Server are found as the shared instance, that names
 * and connections follow whatever connection string is set on it, and that the server-name helper
 * splits, joins and validates server and instance names. The connection string test changes the
 * shared instance, so it restores the saved string in a finally block.
 */
using System;
using System.Data.SqlClient;
using Seagull.BtSystem.DataAccess.SqlClient;
using Xunit;

namespace Seagull.BtSystem.DataAccess.Tests
{
    /// <summary>
    /// The provider properties found by name, the connections made from them, and the SQL Server
    /// instance name helper of the setup wizard.
    /// </summary>
    public class ProviderAndNamesTests
    {
        [Fact]
        public void TheSqlServerPropertiesAreFoundByNameAndDefaultToTheLocalBarTenderDatabase()
        {
            DbProviderProperties properties = DbProviderProperties.Instance;
            Assert.IsType<DbProviderPropertiesSQL>(properties);

            var bldr = new SqlConnectionStringBuilder(properties.ConnectionString);
            Assert.Equal("BarTender", properties.DatabaseName);
            // The data source is this machine plus a named instance, so it begins with the machine
            // name and a backslash.
            Assert.StartsWith(Environment.MachineName + "\\", bldr.DataSource);
            Assert.True(bldr.IntegratedSecurity);
            Assert.Equal(5, bldr.ConnectTimeout);
            // The factory reads the same string as the properties instance.
            Assert.Equal(properties.ConnectionString, EntityFactory.ConnectionString);
        }

        [Fact]
        public void ConnectionsAndNamesFollowTheConnectionStringSet()
        {
            DbProviderProperties properties = DbProviderProperties.Instance;
            // The instance is shared by all tests, so the original string is kept and put back
            // even when an assertion fails.
            string saved = properties.ConnectionString;
            try
            {
                properties.ConnectionString = "Data Source=SRV1\\LABELS;Initial Catalog=Labels;Integrated Security=True";
                Assert.Equal("Labels", properties.DatabaseName);
                Assert.Equal("LABELS", properties.InstanceName);
                // ConnectionStringForDatabase keeps the server and swaps only the catalog.
                Assert.Equal("master", new SqlConnectionStringBuilder(properties.ConnectionStringForDatabase("master")).InitialCatalog);

                // With false this overload gives a reusable connection with the schema check off.
                using (EntityConnection connection = EntityFactory.CreateConnection(false))
                {
                    Assert.IsType<SqlConnection>(connection.Connection);
                    Assert.Equal("Labels", connection.Connection.Database);
                    Assert.True(connection.Reusable);
                    Assert.False(connection.TestSchemaVersion);
                }
                // The four-argument overload takes the timeout (15 here) and two flags, which come
                // out as not reusable with the schema check on.
                using (EntityConnection connection = EntityFactory.CreateConnection(EntityFactory.ConnectionString, 15, false, true))
                {
                    Assert.Equal(15, connection.Connection.ConnectionTimeout);
                    Assert.False(connection.Reusable);
                    Assert.True(connection.TestSchemaVersion);
                }

                // With no backslash in the data source, the whole server name is reported as the
                // instance name.
                properties.ConnectionString = "Data Source=SRV2;Initial Catalog=Labels";
                Assert.Equal("SRV2", properties.InstanceName);

                // The setter accepts a string with an unknown keyword; the names then read as
                // empty, but building a string for another database throws ArgumentException.
                properties.ConnectionString = "no such keyword=1";
                Assert.Equal(string.Empty, properties.DatabaseName);
                Assert.Equal(string.Empty, properties.InstanceName);
                Assert.Throws<ArgumentException>(() => properties.ConnectionStringForDatabase("master"));
            }
            finally
            {
                properties.ConnectionString = saved;
            }
        }

        [Fact]
        public void ServerAndInstanceAreSplitAtTheBackslashAndJoinedAgain()
        {
            // Spaces around the full name are trimmed before it is split at the backslash.
            var helper = new SqlDSNameHelper(" SRV1\\Labels ");
            Assert.Equal("SRV1", helper.ServerName);
            Assert.Equal("Labels", helper.InstanceName);
            Assert.Equal("SRV1\\Labels", helper.FullName);
            Assert.False(helper.IsLocal);

            // "(local)" is resolved to the machine name and MSSQLServer is treated as the default
            // instance, so the instance is empty and the full name has no backslash.
            helper.FullName = "(local)\\MSSQLServer";
            Assert.Equal(Environment.MachineName, helper.ServerName);
            Assert.Equal(string.Empty, helper.InstanceName);
            Assert.Equal(Environment.MachineName, helper.FullName);
            Assert.Equal("(local)", helper.FullGenericLocalName);

            // The two-argument form takes server and instance; "localhost" counts as local, and
            // the generic name joins "(local)" with the instance.
            helper = new SqlDSNameHelper("localhost", "BarTender");
            Assert.True(helper.IsLocal);
            Assert.Equal("(local)\\BarTender", helper.FullGenericLocalName);

            helper.FullName = "SRV2";
            Assert.Equal("SRV2", helper.FullName);
            // Setting null leaves the full name as an empty string, not null.
            helper.FullName = null;
            Assert.Equal(string.Empty, helper.FullName);
        }

        [Fact]
        public void LocalServerNamesAndValidInstanceNames()
        {
            Assert.True(SqlDSNameHelper.IsLocalSQLServer("LOCALHOST"));
            Assert.True(SqlDSNameHelper.IsLocalSQLServer("(Local)"));
            // A lower-case machine name with a domain suffix still counts as local, so case and
            // the domain part are ignored.
            Assert.True(SqlDSNameHelper.IsLocalSQLServer(Environment.MachineName.ToLowerInvariant() + ".corp.example"));
            Assert.False(SqlDSNameHelper.IsLocalSQLServer("other-host"));
            Assert.False(SqlDSNameHelper.IsLocalSQLServer(""));

            Assert.True(SqlDSNameHelper.ValidInstanceName("BarTender"));
            // Sixteen characters pass and seventeen fail, so 16 is the longest valid instance
            // name.
            Assert.True(SqlDSNameHelper.ValidInstanceName("A234567890123456"));
            Assert.False(SqlDSNameHelper.ValidInstanceName("A2345678901234567"));
            // A leading digit makes the name invalid.
            Assert.False(SqlDSNameHelper.ValidInstanceName("1Labels"));
            // The default instance names are refused, also in lower case, as is null.
            Assert.False(SqlDSNameHelper.ValidInstanceName("MyDefault"));
            Assert.False(SqlDSNameHelper.ValidInstanceName("mssqlserver"));
            Assert.False(SqlDSNameHelper.ValidInstanceName(null));
        }
    }
}
