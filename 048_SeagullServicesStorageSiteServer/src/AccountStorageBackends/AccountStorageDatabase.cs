/*
 * Storage accounts are read from and written to a CloudAccounts table, where each row holds an
 * account name and the account serialized as XML. The constructor loads and applies the shared
 * service properties before any database call is made. Load returns a dictionary keyed by the
 * row's name with spaces removed. Save replaces the whole table inside one transaction. Load and
 * Save share the text of the last SqlException, so an identical failure repeated across calls is
 * logged only once until a call succeeds.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using Seagull.BtSystem.DataAccess;
using Seagull.BtSystem.Server;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Services.StorageSite.Accounts;
using Log = Seagull.Framework.Logging.Log;

namespace Seagull.Services.StorageSite.Server.AccountStorageBackends
{
    public class AccountStorageDatabase : IAccountStorageBackend
    {
        /// <summary>
        /// Shared singleton; the constructor loads it before Load or Save run.
        /// </summary>
        private readonly ServiceProperties _serviceProperties = ServiceProperties.Instance;

        public AccountStorageDatabase()
        {
            try
            {
                // The settings are read first and then applied, so Apply works on the freshly
                // loaded values.
                _serviceProperties.Load();
                _serviceProperties.Apply(false);
            }
            catch (Exception e)
            {
                // A failure here is only traced, so construction still succeeds.
                _logger.Trace("Couldn't load Database Settings from configuration file. Details: {0}", e.FlattenMessage());
            }
        }
        private static Log _logger = new Log();

        /// <summary>
        /// Holds the message of the last SqlException from either Load or Save; it is reset to
        /// empty after a successful call.
        /// </summary>
        private string _lastErrorMessage = string.Empty;
        public ConcurrentDictionary<string, StorageAccount> Load()
        {
            try
            {
                var accounts = new ConcurrentDictionary<string, StorageAccount>();
                var table = new DataTable();
                using (var connection = EntityFactory.CreateConnection(EntityFactory.ConnectionString, true))
                {
                    // The connection string is copied into a builder so both password spellings
                    // can be removed before it is written to the trace log.
                    var connectionStringBuilder = new DbConnectionStringBuilder { ConnectionString = connection.Connection.ConnectionString };
                    connectionStringBuilder.Remove("Password");
                    connectionStringBuilder.Remove("Pwd");
                    _logger.Trace("Database connection string '{0}'", connectionStringBuilder.ConnectionString);
                    connection.Open();
                    // The table is filled while the connection is open, and its rows are processed
                    // after the connection is disposed.
                    connection.Command.CommandText = "SELECT * FROM CloudAccounts";
                    var select = EntityFactory.DbFactory.CreateDataAdapter();
                    select.SelectCommand = connection.Command;
                    select.Fill(table);
                }

                foreach (DataRow row in table.Rows)
                {
                    var accountName = row["AccountName"] as string;
                    // All spaces are stripped from the key, so "My Account" becomes "MyAccount".
                    accountName = accountName.Replace(" ", "");
                    var storageAccount = StorageAccount.FromXML(row["AccountXML"] as string);

                    // Falls back to AccountName when the stored XML has no URL name.
                    if (string.IsNullOrEmpty(storageAccount.UrlAccountName))
                    {
                        storageAccount.UrlAccountName = storageAccount.AccountName;
                    }
                    // The indexer overwrites, so if two rows map to the same key, the later row
                    // wins.
                    accounts[accountName] = storageAccount;
                }
                // Clearing the message lets the next failure be logged even if its text repeats an
                // earlier one.
                _lastErrorMessage = string.Empty;
                return accounts;
            }
            catch (SqlException sqlException)
            {
                // Errors is set and the failure is logged only when the message differs from the
                // last one recorded, so a failure that repeats on every call is reported once.
                if (string.IsNullOrWhiteSpace(_lastErrorMessage) || !_lastErrorMessage.Equals(sqlException.Message))
                {
                    if (sqlException.Class == 16)// Invalid Column
                    {
                        Errors = new Exception(
                            string.Format(
                                Properties.Resources
                                          .Error_BtSystemAccountTableError, "CloudAccounts", sqlException.Message));
                    }
                    else
                    {
                        Errors = new Exception(
                            string.Format(Properties.Resources.Error_DatabaseNotSetup, sqlException.Message));
                    }
                    _lastErrorMessage = sqlException.Message;
                    _logger.Error(Properties.Resources.Error_BtSystemDatabaseErrorWithDetails, "CloudAccounts",
                                  sqlException.Message);
                }
            }
            // Reached only after a SqlException; other exception types propagate to the caller.
            return null;
        }

        public void Save(ConcurrentDictionary<string, StorageAccount> accounts)
        {
            try
            {
                using (var connection = EntityFactory.CreateConnection(false))
                {

                    connection.Open();
                    // The delete and every insert run in this transaction, and Commit is reached
                    // only if all of them succeed.
                    var transaction = connection.Connection.BeginTransaction();
                    var sqlDataAdapter = EntityFactory.DbFactory.CreateDataAdapter();
                    sqlDataAdapter.DeleteCommand = connection.Connection.CreateCommand();
                    sqlDataAdapter.DeleteCommand.Transaction = transaction;
                    // Clearing the table first makes Save a full replacement rather than a merge.
                    sqlDataAdapter.DeleteCommand.CommandText = "DELETE FROM CloudAccounts";
                    sqlDataAdapter.DeleteCommand.ExecuteNonQuery();

                    // When accounts is null, the commit leaves the table empty.
                    if (accounts != null)
                    {
                        // Copies the values into a list so the loop works on a fixed set of
                        // accounts.
                        var storageAccounts = accounts.Values.ToList();
                        foreach (var storageAccount in storageAccounts)
                        {
                            // A fresh command is created for each account, so its parameters never
                            // pile up across iterations.
                            sqlDataAdapter.InsertCommand = connection.Connection.CreateCommand();
                            sqlDataAdapter.InsertCommand.Transaction = transaction;
                            sqlDataAdapter.InsertCommand.CommandText =
                                "INSERT INTO CloudAccounts (AccountName, AccountXML) VALUES (@AccountName, @AccountXML);";
                            var accountNameParameter = sqlDataAdapter.InsertCommand.CreateParameter();
                            accountNameParameter.ParameterName = "@AccountName";
                            // The AccountName column is taken from UrlAccountName, and a null
                            // value is stored as an empty string.
                            accountNameParameter.Value = storageAccount.UrlAccountName ?? string.Empty;
                            sqlDataAdapter.InsertCommand.Parameters.Add(accountNameParameter);
                            var accountXmlParameter = sqlDataAdapter.InsertCommand.CreateParameter();
                            accountXmlParameter.ParameterName = "@AccountXML";
                            accountXmlParameter.Value = storageAccount.ToXML() ?? string.Empty;
                            sqlDataAdapter.InsertCommand.Parameters.Add(accountXmlParameter);
                            sqlDataAdapter.InsertCommand.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
                _lastErrorMessage = string.Empty;
            }
            catch (SqlException sqlException)
            {
                // Unlike Load, Save only logs the failure and leaves Errors unchanged.
                if (string.IsNullOrWhiteSpace(_lastErrorMessage) || !_lastErrorMessage.Equals(sqlException.Message))
                {
                    _lastErrorMessage = sqlException.Message;
                    _logger.Error(Properties.Resources.Error_BtSystemDatabaseErrorWithDetails, "CloudAccounts",
                                  sqlException.Message);
                }
            }
        }

        /// <summary>
        /// Set by Load when it hits a SqlException; nothing in this class clears it after a
        /// success.
        /// </summary>
        public Exception Errors
        {
            get; set;
        }
    }
}
