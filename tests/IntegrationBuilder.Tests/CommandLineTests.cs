using System.Collections.Generic;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Xunit;

namespace IntegrationBuilder.Tests
{
    /// <summary>
    /// The builder's command line as its start (AppBootstrapper.OnStartup) parses it.
    /// </summary>
    public class CommandLineTests
    {
        [Fact]
        public void SwitchesCountWhereverTheyStandAndAFileAfterAnOptionStaysOutOfItsValue()
        {
            IDictionary<string, string[]> args = CommandLine.ParseCommandLineArgs(
                new[] { "/nosplash", @"/IntegrationFile=C:\My Jobs\Orders.btin", "Other.btin" }, "/", true);

            Assert.True(args.ContainsKey("nosplash"));
            Assert.Equal(new[] { @"C:\My Jobs\Orders.btin" }, args["IntegrationFile"]);
        }
    }
}
