/*
 * Tests LoggingQueueService and LoggingService against a throwaway SQLite file. A static
 * constructor installs an Entity Framework configuration that maps the SQLite providers once for
 * the process. Each test instance then makes a fresh database file, creates the
 * IntegrationMessages table by hand, and points DbProviderProperties at it before any service is
 * built. Messages submitted through the queue are read back and cleared through LoggingService.
 * Dispose empties SQLite's connection pools so the file can be deleted.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Linq;
using Seagull.BtSystem.DataAccess;
using Seagull.Framework.Extensions;
using Seagull.Services.Integration.Contracts.Logging;
using Seagull.Services.Integration.Contracts.Messaging;
using Seagull.Services.Integration.Server.Logging;
using Seagull.Services.Integration.Server.Logging.Data;
using Xunit;

namespace Seagull.Services.Integration.Server.Tests
{
	/// <summary>
	/// The message log as the logging services keep it: messages from the logging queue are stored,
	/// read back newest first a page at a time, and cleared. The IntegrationMessages table is in a
	/// SQLite file here, reached through the system database's connection string.
	/// </summary>
	public class LoggingServiceTests : IDisposable
	{
		/// <summary>
		/// Registers the ADO.NET factory and the EF6 provider services for SQLite, and makes every
		/// default connection a SQLiteConnection, so Entity Framework contexts built from the
		/// connection string reach the test file.
		/// </summary>
		private class SQLiteConfiguration : DbConfiguration
		{
			public SQLiteConfiguration()
			{
				SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
				SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
				// Entity Framework needs provider services to generate SQL for the
				// "System.Data.SQLite" invariant name; they are taken from SQLiteProviderFactory's
				// service lookup.
				SetProviderServices("System.Data.SQLite", (System.Data.Entity.Core.Common.DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(System.Data.Entity.Core.Common.DbProviderServices)));
				SetProviderFactoryResolver(new FactoryResolver());
				SetDefaultConnectionFactory(new ConnectionFactory());
			}
		}

		private class FactoryResolver : IDbProviderFactoryResolver
		{
			public DbProviderFactory ResolveProviderFactory(DbConnection connection)
			{
				// SQLite connections map straight to SQLiteFactory; any other connection falls
				// back to DbProviderFactories.
				return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
			}
		}

		private class ConnectionFactory : IDbConnectionFactory
		{
			public DbConnection CreateConnection(string nameOrConnectionString)
			{
				// The argument is always treated as a connection string, never as a name.
				return new SQLiteConnection(nameOrConnectionString);
			}
		}

		static LoggingServiceTests()
		{
			// The configuration has to be set before Entity Framework first uses one, and a static
			// constructor runs once, before the first test instance.
			DbConfiguration.SetConfiguration(new SQLiteConfiguration());
		}

		private readonly string _databaseFile = Path.Combine(Path.GetTempPath(), "IntegrationMessages-" + Guid.NewGuid().ToString("N") + ".db");
		private readonly Guid _integrationGUID = Guid.NewGuid();

		public LoggingServiceTests()
		{
			// BinaryGUID=False makes SQLite store GUIDs as text, so the uniqueidentifier columns
			// below hold their text form.
			string connectionString = "Data Source=" + _databaseFile + ";BinaryGUID=False";
			Assert.NotNull(LoggingDbConfigurationSingleton.Instance);
			DbProviderProperties.Instance.ConnectionString = connectionString;
			using (var connection = new SQLiteConnection(connectionString))
			using (var command = connection.CreateCommand())
			{
				connection.Open();
				// MessageID grows with each insert, so messages submitted in order get rising IDs.
				command.CommandText = "CREATE TABLE IntegrationMessages (MessageID integer PRIMARY KEY AUTOINCREMENT, InstanceID uniqueidentifier NOT NULL, " +
					"MessageTimestampTicks bigint NOT NULL, MessageTimestamp datetime NOT NULL, MessageNumber int NOT NULL, Severity nvarchar, Message nvarchar, " +
					"[User] nvarchar, MachineName nvarchar, Source nvarchar, ServiceSource nvarchar, ServiceInstanceName nvarchar, MessageType int NOT NULL, " +
					"IntegrationActionState nvarchar, ActionGUID uniqueidentifier NOT NULL, ParentGUID uniqueidentifier NOT NULL, IntegrationGUID uniqueidentifier NOT NULL, " +
					"ConnectionGUID uniqueidentifier NOT NULL, IntegrationEventGUID uniqueidentifier NOT NULL, IntegrationFileGUID uniqueidentifier NOT NULL, " +
					"ActionName nvarchar, IntegrationName nvarchar, IntegrationFileName nvarchar)";
				command.ExecuteNonQuery();
			}
		}

		public void Dispose()
		{
			// Pooled connections keep the database file open; clearing them lets File.Delete
			// remove it.
			SQLiteConnection.ClearAllPools();
			File.Delete(_databaseFile);
		}

		private void Submit(LoggingQueueService queue, int number, string instanceName, Guid integrationGUID)
		{
			// Minus ten minutes offset by the number: message 1 is stamped nine minutes ago and
			// message 5 five minutes ago, so higher numbers are newer.
			DateTime timestamp = DateTime.Now.AddMinutes(number - 10);
			queue.SubmitMessage(new AutomationMessageHeaderContract
			{
				Message = new AutomationMessageContract
				{
					MessageNumber = number,
					Message = "message " + number,
					SeverityLevel = AutomationMessageSeverityLevelContract.Warning,
					MessageTimestamp = timestamp,
					MessageTimestampTicks = timestamp.Ticks,
					ServiceSource = "Service.Integration.Server",
					ServiceInstanceName = instanceName,
					IntegrationGUID = integrationGUID,
					IntegrationActionState = "<IntegrationActionState />"
				}
			});
		}

		private static List<int> Numbers(GetMessagesResponse response)
		{
			return response.Messages.Select(message => message.Message.MessageNumber).ToList();
		}

		[Fact]
		public void StoredMessagesAreReadNewestFirstAPageAtATime()
		{
			var queue = new LoggingQueueService();
			for (int number = 1; number <= 5; number++)
			{
				// Even numbers go to instance "A" and odd to "B": A holds 2 and 4, and B holds 1,
				// 3 and 5.
				Submit(queue, number, number % 2 == 0 ? "A" : "B", Guid.Empty);
			}
			var logging = new LoggingService();

			// StartMessageID 0 starts from the newest message, so a page of two gives 5 and 4.
			GetMessagesResponse first = logging.GetMessages(new GetMessagesRequest { StartMessageID = 0, RecordsToRetrieve = 2 });
			// Passing the first page's LastMessageID continues just past it, giving 3 and 2.
			GetMessagesResponse second = logging.GetMessages(new GetMessagesRequest { StartMessageID = first.LastMessageID, RecordsToRetrieve = 2 });
			// The filter is source and instance joined by a colon in lower case, and is expected
			// to match instance "A" only: messages 4 and 2.
			GetMessagesResponse filtered = logging.GetMessages(new GetMessagesRequest { StartMessageID = 0, RecordsToRetrieve = 4, ServiceSourcesToLoad = new List<string> { "service.integration.server:a" } });

			Assert.Equal(new[] { 5, 4 }, Numbers(first).ToArray());
			Assert.Equal(2, first.TotalRetrievedMessages);
			Assert.Equal(new[] { 3, 2 }, Numbers(second).ToArray());
			Assert.Equal(new[] { 4, 2 }, Numbers(filtered).ToArray());
			Assert.Equal(4, filtered.TotalRetrievedMessages);
			AutomationMessageContract message = first.Messages[0].Message;
			Assert.Equal(AutomationMessageSeverityLevelContract.Warning, message.SeverityLevel);
			Assert.Equal("message 5", message.Message);
			// The stored state comes back compressed; UnZip restores the submitted text.
			Assert.Equal("<IntegrationActionState />", message.IntegrationActionState.UnZip());
		}

		[Fact]
		public void ClearingRemovesTheMessagesOfTheIntegrationAndInstanceOnly()
		{
			var queue = new LoggingQueueService();
			Submit(queue, 1, "A", _integrationGUID);
			Submit(queue, 2, "B", _integrationGUID);
			Submit(queue, 3, "A", Guid.NewGuid());
			var logging = new LoggingService();

			// Both the integration and instance "A" must match, so only message 1 is removed; 3 is
			// A's but from another integration, and 2 is B's.
			logging.ClearMessages(new ClearMessageRequest { IntegrationGUID = _integrationGUID, ServiceSourceInstanceName = "A" });
			Assert.Equal(new[] { 3, 2 }, Numbers(logging.GetMessages(new GetMessagesRequest { RecordsToRetrieve = 10 })).ToArray());

			// With no integration GUID, every message of instance "B" goes, here message 2.
			logging.ClearMessages(new ClearMessageRequest { ServiceSourceInstanceName = "B" });
			Assert.Equal(new[] { 3 }, Numbers(logging.GetMessages(new GetMessagesRequest { RecordsToRetrieve = 10 })).ToArray());

			// An empty request clears everything, after which Messages is expected to be null
			// rather than an empty list.
			logging.ClearMessages(new ClearMessageRequest());
			Assert.Null(logging.GetMessages(new GetMessagesRequest { RecordsToRetrieve = 10 }).Messages);
		}
	}
}
