/*
 * Builds server descriptions from a login's sysadmin and create-database flags plus a list of
 * databases with their access rights, then checks the options the setup wizard may offer, which
 * databases count as compatible or empty, and when an upgrade is allowed. Options are computed
 * when DetermineUserOptions runs, while CanUpgrade reads the sysadmin flag at the moment it is
 * asked.
 */
using Seagull.BtSystem.DataAccess.SqlClient;
using Xunit;

namespace Seagull.BtSystem.DataAccess.Tests
{
    /// <summary>
    /// What the setup wizard may offer a login on a server: connect to a BarTender database, create
    /// the schema in an empty one, create a database, or upgrade.
    /// </summary>
    public class ServerCharacteristicsTests
    {
        /// <summary>
        /// Databases must be added before DetermineUserOptions, because Options is filled from them
        /// at that call.
        /// </summary>
        static DbServerCharacteristics Server(bool sysAdmin, bool canCreate, params DbCharacteristics[] databases)
        {
            var server = new DbServerCharacteristics { UserIsSysAdmin = sysAdmin, UserCanCreate = canCreate };
            server.DatabaseCharacteristics.AddRange(databases);
            server.DetermineUserOptions();
            return server;
        }

        /// <summary>
        /// Sysadmin gives All whatever the rights; the create-database right adds CreateDatabase;
        /// CreateOn on the empty database adds schema creation to Connect.
        /// </summary>
        [Theory]
        [InlineData(false, false, DbAccessRights.None, UserOptions.None)]
        [InlineData(false, false, DbAccessRights.Connect, UserOptions.Connect)]
        [InlineData(false, false, DbAccessRights.CreateOn, UserOptions.ConnectAndCreateSchema)]
        [InlineData(false, true, DbAccessRights.Connect, UserOptions.CreateDatabaseAndConnect)]
        [InlineData(false, true, DbAccessRights.None, UserOptions.CreateDatabase)]
        [InlineData(true, false, DbAccessRights.None, UserOptions.All)]
        public void OptionsFollowTheRightsOnACompatibleAndAnEmptyDatabase(bool sysAdmin, bool canCreate, DbAccessRights rights, UserOptions expected)
        {
            // Both databases get the same rights, so each row checks one rights value against a
            // compatible database and an empty one.
            var server = Server(sysAdmin, canCreate,
                new DbCharacteristics("Labels", rights, 40, 151),
                new DbCharacteristics("Empty", rights, 0, 0));

            Assert.Equal(expected, server.Options);
        }

        [Fact]
        public void OnlyDatabasesWithAVersionCountAsBarTenderAndOnlyEmptyOnesForNewSchemas()
        {
            var server = Server(false, false,
                new DbCharacteristics("Labels", DbAccessRights.FullControl, 40, 151),
                new DbCharacteristics("Other", DbAccessRights.FullControl, 3, 0),
                new DbCharacteristics("Empty", DbAccessRights.CreateOn, 0, 0),
                new DbCharacteristics("Denied", DbAccessRights.FullControl, 0, 151) { IsAccessDenied = true });

            // Only Labels counts as compatible and only Empty as empty; Other fits neither list,
            // and Denied is left out because access was denied.
            Assert.Equal(new[] { "Labels" }, server.GetBtCompatibleDatabases());
            Assert.Equal(new[] { "Empty" }, server.GetEmptyDatabases());
            Assert.Equal(UserOptions.ConnectAndCreateSchema, server.Options);
            // Count includes every database added, even those in neither list.
            Assert.Equal(4, server.Count);

            server.Clear();
            // Clear also resets Options, not just the database list.
            Assert.Equal(UserOptions.None, server.Options);
            Assert.Equal(0, server.Count);
        }

        [Fact]
        public void UpgradeNeedsTheUpgradeRightOrSysAdmin()
        {
            var server = Server(false, false,
                new DbCharacteristics("Labels", DbAccessRights.Connect | DbAccessRights.CreateOn, 40, 150),
                new DbCharacteristics("Full", DbAccessRights.FullControl, 40, 150));

            // Names are matched without regard to case, and Connect with CreateOn is not enough to
            // upgrade.
            Assert.False(server.CanUpgrade("LABELS", true));
            // With false as the second argument even full control gives no upgrade.
            Assert.False(server.CanUpgrade("full", false));
            Assert.True(server.CanUpgrade("full", true));
            Assert.True(server.FindDatabase("Full", false).HasFullRights);
            Assert.False(server.FindDatabase("Labels", false).HasFullRights);

            // Options is not recomputed here; CanUpgrade sees the new flag directly.
            server.UserIsSysAdmin = true;
            Assert.True(server.CanUpgrade("LABELS", true));
            // A database that is not on the server cannot be upgraded, even by a sysadmin.
            Assert.False(server.CanUpgrade("Missing", true));
        }
    }
}
