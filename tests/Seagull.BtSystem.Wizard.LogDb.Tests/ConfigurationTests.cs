/*
 * Checks the wizard's configuration singleton in three roles: taking options from the command
 * line, building connection strings from the user's choices, and reading back the connection
 * string held in the service's options. Each test wraps its work in a Wizard, which resets
 * WizardConfiguration.Instance and records log entries. This keeps state from one test out of the
 * next.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace Seagull.BtSystem.Wizard.LogDb.Tests
{
    /// <summary>
    /// What the wizard takes from its command line and the service's options, and the
    /// connection strings it builds from the user's choices.
    /// </summary>
    public class ConfigurationTests
    {
        [Fact]
        public void TheAdministrationConsoleArgumentsSetLanguageParentUpgradeAndMaintenance()
        {
            using (var wizard = new Wizard())
            {
                // Arguments have the form /Name or /Name=Value; an argument the parser does not
                // know is not an error but is written to the wizard's log, as the last assertion
                // shows.
                Program.ParseCommandLine(wizard.Config, new[] { "/Language=de-DE", "/ParentHWND=4242", "/Upgrade", "/EnableMaintenance=False", "/Unknown" });

                Assert.Equal(CultureInfo.GetCultureInfo("de-DE"), wizard.Config.UICulture);
                // The parent window handle is stored on the Logger, not in the configuration.
                Assert.Equal(new IntPtr(4242), Logger.ParentWindow.Handle);
                Assert.True(wizard.Config.UpgradeOnlyMode);
                Assert.False(wizard.Config.MaintenanceSettings.Enable);
                Assert.Equal("/Unknown", wizard.Messages.Single().Message);
            }
        }

        [Fact]
        public void TheConnectionStringFollowsTheLoginAndNamesTheDatabaseOnlyWhenAsked()
        {
            using (var wizard = new Wizard())
            {
                wizard.Config.InstallNewSqlInstance = false;
                wizard.Config.ExistingDataSourceName = Environment.MachineName + "\\Inst";
                wizard.Config.ExistingDatabaseName = "Labels";
                // A data source naming this computer is written as (local) and keeps its instance
                // suffix. Windows login gives integrated security=SSPI. Passing false leaves out
                // the catalog even though a database name is set.
                Assert.Equal("data source=(local)\\Inst;integrated security=SSPI", wizard.Config.GetConnectionString(false));

                wizard.Config.SqlAuthenticationType = ESqlAuthenticationType.SqlServer;
                wizard.Config.UserName = "setup";
                wizard.Config.Password = "secret1";
                wizard.Config.CreateNewDatabase = true;
                wizard.Config.NewDatabaseName = "Tracking";
                string connection = wizard.Config.GetConnectionString(true);
                // With SQL Server login, a user id and password replace integrated security.
                // Passing true adds the new database's name as the catalog, because
                // CreateNewDatabase is set.
                Assert.Equal("data source=(local)\\Inst;user id=setup;password=secret1;initial catalog=Tracking", connection);
                // HidePassword masks the password; here the seven-character password becomes seven
                // asterisks, and the rest of the string is left as it was.
                Assert.Equal("data source=(local)\\Inst;user id=setup;password=*******;initial catalog=Tracking", SqlServerHelper.HidePassword(connection));
            }
        }

        [Fact]
        public void TheServiceOptionsGiveTheDatabaseTheServiceUses()
        {
            using (var wizard = new Wizard())
            {
                // A user ID and password in the string mean SQL Server login.
                Assert.True(wizard.Config.ParseBssConnectionString("Data Source=DbHost\\Sql;Initial Catalog=Labels;User ID=svc;Password=pw"));
                Assert.Equal("DbHost\\Sql", wizard.Config.BssDataSourceName);
                Assert.Equal("Labels", wizard.Config.BssDatabase);
                Assert.Equal(ESqlAuthenticationType.SqlServer, wizard.Config.BssAuthentication);
                Assert.Equal("svc", wizard.Config.BssUsername);
                // The data source names a computer other than this one, so the database is not
                // local.
                Assert.False(wizard.Config.BssDBIsLocal);

                // Parsing again overwrites every field, including the user name left by the
                // previous call, which becomes empty.
                Assert.True(wizard.Config.ParseBssConnectionString("Data Source=(local);Initial Catalog=Labels;Integrated Security=SSPI"));
                Assert.Equal(ESqlAuthenticationType.Windows, wizard.Config.BssAuthentication);
                Assert.Equal(string.Empty, wizard.Config.BssUsername);
                Assert.True(wizard.Config.BssDBIsLocal);
                // A string with no key=value pair cannot be parsed, so the method returns false.
                Assert.False(wizard.Config.ParseBssConnectionString("Data Source"));
            }
        }
    }
}
