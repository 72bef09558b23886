/*
 * Runs the storage site service over the SQL database back end, with a connection string that
 * points at a port where nothing answers. The options file is written to a temporary path and
 * handed to ServiceProperties, which is where the back end gets its connection string. NLog is set
 * up to capture the back end's log in memory. The test checks the service's error replies, the
 * back end's null load and silent save, and what the log shows.
 */
using System;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;
using Seagull.BtSystem;
using Seagull.BtSystem.Server;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Services.StorageSite.Contracts;
using Seagull.Services.StorageSite.Server.AccountStorageBackends;
using Xunit;

namespace Seagull.Services.StorageSite.Server.Tests
{
    /// <summary>
    /// The system database back-end where no SQL Server answers: the service reports the database
    /// failure instead of accounts, and the log shows the connection without its password.
    /// </summary>
    public class AccountStorageDatabaseTests : IDisposable
    {
        /// <summary>
        /// A GUID in the file name keeps parallel or repeated runs from sharing an options file.
        /// </summary>
        private readonly string _optionsFile = Path.Combine(Path.GetTempPath(), "DataService-" + Guid.NewGuid() + ".xml");

        public void Dispose()
        {
            File.Delete(_optionsFile);
            // Clears the NLog configuration so the memory target does not go on capturing in later
            // tests.
            LogManager.Configuration = null;
        }

        [Fact]
        public void WithoutADatabaseTheServiceAnswersWithTheDatabaseError()
        {
            // Port 1 on the loopback address, with a two-second connect timeout, makes the
            // connection fail fast.
            var options = new XmlDataService { Database = { ConnectionString = "Data Source=127.0.0.1,1;Initial Catalog=SysDb;User ID=u;Password=secret-pw;Connect Timeout=2" } };
            File.WriteAllText(_optionsFile, XmlDataService.Serialize(options));
            // The back end reads its connection string through this process-wide singleton, so it
            // must be set before the back end is created.
            ServiceProperties.Instance.FileName = _optionsFile;
            var log = new MemoryTarget { Layout = "${level} ${message}" };
            var config = new LoggingConfiguration();
            // The rule only takes messages from the logger named after AccountStorageDatabase.
            config.AddRule(NLog.LogLevel.Trace, NLog.LogLevel.Fatal, log, typeof(AccountStorageDatabase).FullName);
            LogManager.Configuration = config;

            var database = new AccountStorageDatabase();
            var service = new CloudAccountStorageService { StorageMethod = database };
            service.Start();

            // The message is formatted with an empty argument and compared only up to its first
            // quote, because the real message puts the failure text inside the quotes.
            string expected = string.Format(Properties.Resources.Error_DatabaseNotSetup, "");
            CloudAccountCollectionResponse list = service.GetCloudAccounts(new GetStorageAccountsRequest());
            Assert.True(list.Error);
            Assert.StartsWith(expected.Substring(0, expected.IndexOf('\'')), list.ErrorMessage);
            CloudAccountResponse added = service.AddCloudAccount(new AddCloudAccountRequest { CloudAccount = new FtpStorageAccount { AccountName = "Ftp" } });
            // Adding an account meets the same stored failure, so it returns the same message as
            // listing.
            Assert.Equal(list.ErrorMessage, added.ErrorMessage);

            // After the failure, Load returns null and Save(null) raises no error.
            Assert.Null(database.Load());
            database.Save(null);
            service.Stop();

            // Trace shows the server address, while the password does not appear in any entry.
            Assert.Contains(log.Logs, entry => entry.StartsWith("Trace") && entry.Contains("127.0.0.1,1"));
            Assert.DoesNotContain(log.Logs, entry => entry.Contains("secret-pw"));
            // The error entry names the CloudAccounts table.
            Assert.Contains(log.Logs, entry => entry.StartsWith("Error") && entry.Contains("'CloudAccounts'"));
        }
    }
}
