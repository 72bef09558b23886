/*
 * Checks that SystemData.CanConnect returns false for a configured database it cannot reach and
 * fills its ref argument with a non-empty error.
 */
using Xunit;

namespace Seagull.BtSystem.Server.Tests
{
    [Collection("ServiceProperties")]
    public class SystemDataTests
    {
        [Fact]
        public void WithAConfiguredDatabaseThatCannotBeReachedCanConnectTellsWhy()
        {
            Options.Use(new XmlDataService { Database = { ConnectionString = Options.Unreachable } });
            string error = null;

            Assert.False(new SystemData().CanConnect(ref error, null));

            Assert.False(string.IsNullOrEmpty(error));
        }
    }
}
