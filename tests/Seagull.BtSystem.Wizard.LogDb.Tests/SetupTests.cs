/*
 * Checks the setup the wizard runs at its end. WizardEngine.ReadScript splits a SQL script into
 * batches, and PerformSetup connects to the server and writes the service's options file. Batches
 * turns each batch into its SQL text and progress message. The script tests read the scripts
 * copied beside the test assembly or a temporary script. The setup tests rely on Wizard to point
 * the options file at a temporary path, then check what PerformSetup leaves in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Seagull.BtSystem.BtStringResources;
using Seagull.BtSystem.DataAccess;
using Xunit;

namespace Seagull.BtSystem.Wizard.LogDb.Tests
{
    /// <summary>
    /// The setup the wizard runs at its end: the scripts it runs in the database and the options
    /// of the system service it writes.
    /// </summary>
    public class SetupTests
    {
        /// <summary>
        /// A script as it ships beside the program (the program's folder is the test's).
        /// </summary>
        static string Shipped(string name)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(SetupTests).Assembly.Location), "Database", name);
        }

        /// <summary>
        /// Each entry pairs a batch's SQL text with its progress message.
        /// </summary>
        static List<string[]> Batches(string script, string dbName)
        {
            // Each batch is read before the next one replaces it.
            return WizardEngine.ReadScript(script, dbName).Select(b => new[] { b.ToString(), b.GetMessage() }).ToList();
        }

        [Fact]
        public void TheCreationScriptRunsInBatchesInTheChosenDatabaseAndRecordsTheVersionTheServiceExpects()
        {
            using (new Wizard())
            {
                // Only the file name of the configured script path is kept, so the copy next to
                // the test assembly is the one read.
                string script = Shipped(Path.GetFileName(WizardConfiguration.CreateDBSqlFile));

                List<string[]> batches = Batches(script, "Tracking");

                // The creation script splits into four batches: one that selects the database,
                // then the tables, the job states and the schema version.
                Assert.Equal(4, batches.Count);
                // ReadScript puts the chosen name in place of the placeholder, so the first batch
                // switches to [Tracking].
                Assert.Contains("USE [Tracking]", batches[0][0]);
                // No placeholder is left in any batch, and the GO lines that separate batches are
                // not part of any batch.
                Assert.DoesNotContain(batches, b => b[0].Contains(WizardEngine.cnsDbNameKey) || b[0].Contains("\nGO"));
                // The first batch reports an empty message; each later batch reports the resource
                // text for its part.
                Assert.Equal(new[] { "", Resources.ResourceManager.GetString("IDS_SCRIPT_TABLES"), Resources.ResourceManager.GetString("IDS_SCRIPT_STATES"), Resources.ResourceManager.GetString("IDS_SCRIPT_VERSION") },
                    batches.Select(b => b[1]));
                // The job states the service records, and the version its data access checks.
                foreach (string state in new[] { "CREA", "SPOO", "STAR", "PAUS", "RESU", "CANC", "SENT", "PRIN", "COMP", "ERRO", "UNKO" })
                    Assert.Contains("N'" + state + "'", batches[2][0]);
                // The version the creation script inserts must equal the one the data access
                // expects, and the upgrade script's last batch inserts the same value.
                Assert.Contains("VALUES (" + DbSchemaVersion.ExpectedSchemaVersion + ")", batches[3][0]);
                Assert.Contains("VALUES (" + DbSchemaVersion.ExpectedSchemaVersion + ")", Batches(Shipped(Path.GetFileName(WizardConfiguration.UpgradeDBSqlFile)), "Tracking").Last()[0]);
            }
        }

        [Fact]
        public void TransactionLinesOfAScriptArePrintedInsteadOfRunAndProceduresAreKeptWhole()
        {
            string script = Path.GetTempFileName();
            try
            {
                // The script holds an opening transaction line, a GO padded with spaces, a
                // procedure with its own begin tran, blank lines, a commit, and a GO followed by a
                // count.
                File.WriteAllLines(script, new[]
                {
                    "begin tran", "create table [$(dbname)].dbo.T (A int)", "  go  ",
                    "create procedure P as", "begin tran", "select 1", "GO",
                    "", "    ", "commit", "GO 5",
                });

                List<string[]> batches = Batches(script, "Db");

                // Three batches result: the table creation, the whole procedure, and the lines
                // that remain.
                Assert.Equal(3, batches.Count);
                // Outside a procedure, begin tran becomes a PRINT of itself, $(dbname) becomes Db,
                // and the padded GO still ends the batch. Line endings are normalized so the
                // comparison does not depend on the platform.
                Assert.Equal("PRINT 'begin tran'\r\ncreate table [Db].dbo.T (A int)\r\n", batches[0][0].Replace(Environment.NewLine, "\r\n"));
                // Inside a procedure body, the begin tran line is kept as written.
                Assert.Equal("create procedure P as\r\nbegin tran\r\nselect 1\r\n", batches[1][0].Replace(Environment.NewLine, "\r\n"));
                // "GO 5" ends no batch; a block of only printed lines still runs as the last one.
                Assert.Contains("GO 5", batches[2][0]);
            }
            finally
            {
                // The temporary script is deleted even when an assertion fails.
                File.Delete(script);
            }
        }

        [Fact]
        public void UsingAnExistingCurrentDatabaseNamesItInTheServiceOptionsAndKeepsTheirOtherSettings()
        {
            using (var wizard = new Wizard())
            {
                var options = new XmlDataService();
                options.Settings.TcpPortDataService = 6160;
                // An options file with a non-default port already exists, so the test can show
                // that setup keeps it rather than writing fresh options.
                File.WriteAllText(XmlDataService.LocalFileName, XmlDataService.Serialize(options));
                wizard.Config.InstallNewSqlInstance = false;
                wizard.Config.ExistingDataSourceName = "DbHost\\Sql";
                wizard.Config.ExistingDatabaseName = "Labels";
                wizard.Config.MaintenanceSettings.Enable = false;

                // With an existing database chosen, setup only has to write the connection string
                // and maintenance choice into the options file.
                Assert.True(WizardEngine.Instance.PerformSetup());

                XmlDataService saved = XmlDataService.Deserialize(File.ReadAllText(XmlDataService.LocalFileName));
                // The saved string uses integrated security and names the chosen database as the
                // catalog.
                Assert.Equal("data source=DbHost\\Sql;integrated security=SSPI;initial catalog=Labels", saved.Database.ConnectionString);
                // The port from the earlier file survives alongside the new database and
                // maintenance settings.
                Assert.Equal(6160, saved.Settings.TcpPortDataService);
                Assert.False(saved.Maintenance.Enable);
                Assert.True(wizard.Config.SetupSuccess);
                // Once PerformSetup returns, SetupRunning is false again.
                Assert.False(WizardEngine.Instance.SetupRunning);
            }
        }

        [Fact]
        public void ASetupThatCannotReachTheServerFailsAndLeavesTheServiceOptionsAlone()
        {
            using (var wizard = new Wizard())
            {
                wizard.Config.InstallNewSqlInstance = false;
                wizard.Config.ExistingDataSourceName = Wizard.Unreachable;
                wizard.Config.SqlAuthenticationType = ESqlAuthenticationType.SqlServer;
                wizard.Config.UserName = "setup";
                wizard.Config.Password = "secret";
                wizard.Config.CreateNewDatabase = true;
                wizard.Config.NewDatabaseName = "Tracking";

                // Setup with SQL Server login and a new database fails when the server cannot be
                // reached.
                Assert.False(WizardEngine.Instance.PerformSetup());

                // No options file is created when the database step fails.
                Assert.False(File.Exists(XmlDataService.LocalFileName));
                Assert.True(wizard.Config.SetupAttempted);
                Assert.False(wizard.Config.SetupSuccess);
                // The last log entry is the setup-failed message, naming the database and the
                // server.
                Assert.Equal(string.Format(Resources.IDS_SETUP_FAILED, "Tracking", Wizard.Unreachable), wizard.Messages.Last().Message);
                // No log message or detail text contains the password.
                Assert.DoesNotContain(wizard.Messages, m => (m.Message + m.DetailMessage).Contains("secret"));
            }
        }

        [Fact]
        public void TheBackupBeforeAnUpgradeIsNamedAfterTheDatabaseAndTime()
        {
            // The file name is the database name, an underscore, then the time with a four-digit
            // year and two digits each for month, day, hour, minute and second, with no
            // separators, followed by the backup extension.
            Assert.Equal("Labels_20240305140609." + BtStrings.IDS_BACKUP_FILE_EXTENSION, WizardEngine.BackupFileName("Labels", new DateTime(2024, 3, 5, 14, 6, 9)));
        }
    }
}
