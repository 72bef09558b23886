/*
 * Checks how the wizard's steps choose the next step and whether they accept being left. Each test
 * describes the server through Wizard.Server, which sets the login's roles and the databases it
 * sees. OnLeave validates the user's choices and records them in WizardConfiguration.
 * CalculateNext then reads that configuration to pick the Id of the following step.
 */
using System;
using Seagull.BtSystem.DataAccess.SqlClient;
using Seagull.BtSystem.UI;
using Xunit;

namespace Seagull.BtSystem.Wizard.LogDb.Tests
{
    /// <summary>
    /// Where the steps lead, from what the server holds and what the login may do there. The
    /// steps run without pages here.
    /// </summary>
    public class StepTests
    {
        /// <summary>
        /// A database the login fully controls, with schema version 151, which needs no upgrade in
        /// these tests.
        /// </summary>
        static readonly DbCharacteristics SystemDb = new DbCharacteristics("Labels", DbAccessRights.FullControl, 7, 151);

        [Fact]
        public void AfterTheServerTheWizardAsksForADatabaseOrStopsWhenTheLoginCanDoNothing()
        {
            using (var wizard = new Wizard())
            {
                var step = new SQLSelectServerStep(null);

                // A login that can only connect to another database, is not an admin and may not
                // create anything has nothing to do, so the wizard stops at UnprivilegedUser.
                wizard.Config.ServerCharacteristics = Wizard.Server(false, false, new DbCharacteristics("Other", DbAccessRights.Connect, 3, 0));
                Assert.Equal(EWizardSteps.UnprivilegedUser, step.CalculateNext().Id);

                wizard.Config.ServerCharacteristics = Wizard.Server(false, false, SystemDb);
                // A usable database leads to choosing a database.
                Assert.Equal(EWizardSteps.SelectDB, step.CalculateNext().Id);

                wizard.Config.ServerCharacteristics = Wizard.Server(false, true);
                // With no databases but the right to create one, the wizard goes straight to
                // naming a new database.
                Assert.Equal(EWizardSteps.NewDBName, step.CalculateNext().Id);
            }
        }

        [Fact]
        public void AServerReachedIsRememberedFirstWithItsLoginButNotItsPassword()
        {
            using (var wizard = new Wizard())
            {
                // An older entry is already in the list of recent servers.
                wizard.Config.SQLServerMRUList.Add(new ServerSelectionInfo { Name = "Old" });
                wizard.Config.ServerCharacteristics = Wizard.Server(true, true);
                wizard.Config.InstallNewSqlInstance = false;
                wizard.Config.ExistingDataSourceName = "DbHost\\Sql";
                wizard.Config.SqlAuthenticationType = ESqlAuthenticationType.SqlServer;
                wizard.Config.UserName = "setup";
                wizard.Config.Password = "secret";

                // Leaving forward stores the reached server in the recent list; LoadSQLServerMRUs
                // reads the stored list back, so the checks below cover what was saved.
                Assert.True(new SQLSelectServerStep(null).OnLeave(ENavigation.Forward));
                wizard.Config.LoadSQLServerMRUs();

                // The reached server comes first, ahead of the older entry.
                Assert.Equal(new[] { "DbHost\\Sql", "Old" }, wizard.Config.SQLServerMRUList.ConvertAll(s => s.Name));
                ServerSelectionInfo reached = wizard.Config.SQLServerMRUList[0];
                Assert.Equal(ESqlAuthenticationType.SqlServer, reached.Authentication);
                Assert.Equal("setup", reached.User);
                // The login type and user are stored, but the password is stored empty.
                Assert.Equal(string.Empty, reached.Password);
                // A string without the expected fields cannot be parsed into an entry.
                Assert.False(new ServerSelectionInfo().FromString("NoFields"));
            }
        }

        [Fact]
        public void ANewDatabaseNeedsAValidNameNotUsedOnTheServer()
        {
            using (var wizard = new Wizard())
            {
                wizard.Config.ServerCharacteristics = Wizard.Server(true, true, SystemDb);
                var step = new DBNameStep(null);

                wizard.Config.NewDatabaseName = "1st";
                // A name that starts with a digit is refused.
                Assert.False(step.OnLeave(ENavigation.Forward));
                wizard.Config.NewDatabaseName = "LABELS";
                // A name matching an existing database is refused even when its case differs.
                Assert.False(step.OnLeave(ENavigation.Forward));
                wizard.Config.NewDatabaseName = "Tracking_2";
                Assert.True(step.OnLeave(ENavigation.Forward));

                // Each refusal writes one warning that names the rejected name, in order; the
                // accepted name writes none.
                Assert.Equal(new[] { SeagullMessage.GetDescription(SeagullMessage.MsgNum.W_DB_INVALID_DB_NAME, "1st"), SeagullMessage.GetDescription(SeagullMessage.MsgNum.W_DB_DB_NAME_ALREADY_EXISTS, "LABELS") },
                    wizard.Messages.ConvertAll(m => m.Message));
                // This computer's server keeps its backups here; another computer's keeps them there.
                wizard.Config.InstallNewSqlInstance = false;
                // A server named after this computer leads to the local maintenance step; any
                // other host leads to the remote one.
                wizard.Config.ExistingDataSourceName = Environment.MachineName;
                Assert.Equal(EWizardSteps.Maintenance, step.CalculateNext().Id);
                wizard.Config.ExistingDataSourceName = "DbHost";
                Assert.Equal(EWizardSteps.RemoteMaintenance, step.CalculateNext().Id);
            }
        }

        /// <summary>
        /// Version 150 is below 151: full control leads to Upgrade and connect-only to
        /// UnprivilegedUpgrader, while at 151 no upgrade is needed even with connect-only rights.
        /// </summary>
        [Theory]
        [InlineData(150, DbAccessRights.FullControl, "Upgrade")]
        [InlineData(150, DbAccessRights.Connect, "UnprivilegedUpgrader")]
        [InlineData(151, DbAccessRights.Connect, "ReadyToSetup")]
        public void AnExistingDatabaseOfAnEarlierVersionIsUpgradedByALoginAllowedTo(int version, DbAccessRights rights, string expected)
        {
            using (var wizard = new Wizard())
            {
                wizard.Config.ServerCharacteristics = Wizard.Server(false, false, new DbCharacteristics("Labels", rights, 7, version));
                // The chosen name differs in case from the server's database and is still matched.
                wizard.Config.ExistingDatabaseName = "labels";
                var step = new SelectDBStep(null);

                // OnLeave accepts every case; the difference shows only in the next step.
                Assert.True(step.OnLeave(ENavigation.Forward));

                Assert.Equal(expected, step.CalculateNext().Id.ToString());
                // Versions before the oldest this version of the service reads must be upgraded.
                Assert.Equal(version >= 151, wizard.Config.UpgradeIsBackwardsCompatible);
            }
        }

        [Fact]
        public void ADatabaseWithoutSchemaVersionIsNoUpgrade()
        {
            using (var wizard = new Wizard())
            {
                // A database with schema version 0, and then a name the server does not hold, both
                // report that no upgrade is required.
                wizard.Config.ServerCharacteristics = Wizard.Server(true, true, new DbCharacteristics("Plain", DbAccessRights.FullControl, 12, 0));
                wizard.Config.ExistingDatabaseName = "Plain";

                Assert.False(WizardEngine.Instance.DatabaseUpgradeRequired());
                wizard.Config.ExistingDatabaseName = "Missing";
                Assert.False(WizardEngine.Instance.DatabaseUpgradeRequired());
            }
        }
    }
}
