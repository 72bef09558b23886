/*
 * Receives integration automation messages and writes each one to the system database through a
 * fresh logging context, to the system database message log, or both, as two app config switches
 * allow. The constructor reads those switches and the playback-state frequency. It then opens a
 * trial connection, which decides whether later failures are logged as errors or only traced.
 * StoreMessage maps the message onto a MessageEntity and keeps the action state only when the
 * frequency setting asks for it.
 */
using System;
using System.Data.Entity.Infrastructure;
using System.ServiceModel;
using Seagull.BtSystem.Data.Entity;
using Seagull.BtSystem.DataAccess;
using Seagull.BtSystem.Interfaces;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Services.Integration.Contracts.Logging;
using Seagull.Services.Integration.Contracts.Messaging;
using Seagull.Services.Integration.Server.Logging.Data;
using Seagull.Services.Integration.Server.Logging.SystemDatabase;
using Seagull.Services.Integration.Server.Properties;
using Seagull.Framework.WCF;

namespace Seagull.Services.Integration.Server.Logging
{
	/// <summary>
	/// One instance serves all calls, one call at a time, so the fields below change without
	/// locking.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
	public class LoggingQueueService : ILoggingQueueService
	{
		private static Log _log = new Log();
		private SystemDatabaseMessageLogger _btSystemLogger;

		private IntegrationPlaybackStateLogFrequency _integrationPlaybackStateLogFrequency;
		private bool _dbConnectionValid = false;
		private bool _logIntegrationMessagesToSystemDatabase = true;
		private bool _logIntegrationMessagesToSystemDatabaseMessageLog = true;

		public LoggingQueueService()
		{
			_btSystemLogger = new SystemDatabaseMessageLogger();

			try
			{
				_integrationPlaybackStateLogFrequency = AppConfigExtensions.Get<IntegrationPlaybackStateLogFrequency>("Integration.Messaging.PlaybackStateLogFrequency", IntegrationPlaybackStateLogFrequency.All);				
			}
			catch
			{
				// A failed read of the frequency falls back to logging state for every message.
				_integrationPlaybackStateLogFrequency = IntegrationPlaybackStateLogFrequency.All;
			}
			_logIntegrationMessagesToSystemDatabase = AppConfigExtensions.Get<bool>("Integration.Messaging.SystemDatabase.LogEnabled", true);
			_logIntegrationMessagesToSystemDatabaseMessageLog = AppConfigExtensions.Get<bool>("Integration.Messaging.SystemDatabase.MessageStoreLogEnabled", true);

			try
			{
				// With database logging off, the probe is skipped and the connection still counts
				// as valid.
				if (_logIntegrationMessagesToSystemDatabase)
				{
					using (var db = new LoggingDbContext())
					{
						((IObjectContextAdapter)db).ObjectContext.Connection.Open();
					}
				}
				_dbConnectionValid = true;
			}
			catch (Exception e)
			{
				_log.Error(LoggingResource.Msg_UnableToConnectToSysDb, e.FlattenMessage());
				_dbConnectionValid = false;
			}
		}

		public void SubmitMessage(AutomationMessageHeaderContract message)
		{
			try
			{
				if (_logIntegrationMessagesToSystemDatabase)
				{
					// A new context per message; the connection is opened explicitly before the
					// entity is added and saved.
					using (var db = new LoggingDbContext())
					{
						((IObjectContextAdapter)db).ObjectContext.Connection.Open();
						StoreMessage(db, message);
						db.SaveChanges();
					}
				}

				// This sits in the same try as the database write, so a failed save skips the
				// message log for that message.
				if (_logIntegrationMessagesToSystemDatabaseMessageLog)
				{
					_btSystemLogger.LogMessage(message);

				}

				// Only the constructor ever sets this false, so after one successful submission
				// every later failure is logged as an error. Before that, failures that follow a
				// failed probe are only traced.
				_dbConnectionValid = true;
			}
			catch (Exception e)
			{
				if(_dbConnectionValid)
				{
					_log.Error(LoggingResource.Msg_UnableToLogMessage, e.FlattenMessage(), message.Message.Message);
				}
				else
				{
					_log.Trace(LoggingResource.Msg_UnableToLogMessage, e.FlattenMessage(), message.Message.Message);
				}
			}
		}
		private void StoreMessage(LoggingDbContext db, AutomationMessageHeaderContract message)
		{
			string storedState = string.Empty;

			// With EventsOnly, an IntegrationActionStart message keeps the Zip() result of its
			// state, while any other type stores an empty string. None, and any value without a
			// case, always store an empty string.
			switch (_integrationPlaybackStateLogFrequency)
			{
				case IntegrationPlaybackStateLogFrequency.All:
					storedState = message.Message.IntegrationActionState.Zip();
					break;
				case IntegrationPlaybackStateLogFrequency.EventsOnly:
					if (message.Message.MessageType == (int)MessageType.IntegrationActionEnd ||
						message.Message.MessageType == (int)MessageType.IntegrationActionStart)
					{
						storedState = message.Message.IntegrationActionState.Zip();
					}
					break;
				case IntegrationPlaybackStateLogFrequency.None:
					break;
			}

			var messageEntity = new MessageEntity
			{
				InstanceID = message.Message.InstanceID,
				MessageTimestampTicks = message.Message.MessageTimestampTicks,
				MessageTimestamp = message.Message.MessageTimestamp,
				MessageNumber = message.Message.MessageNumber,
				Severity = message.Message.SeverityLevel.ToString(),
				Message = message.Message.Message,
				User = message.Message.User,
				MachineName = message.Message.MachineName,
				Source = message.Message.Source,
				ServiceSource = message.Message.ServiceSource,
				ServiceInstanceName = message.Message.ServiceInstanceName,
				MessageType = message.Message.MessageType,
				IntegrationActionState = storedState,
				ActionGUID = message.Message.ActionGUID,
				ParentGUID = message.Message.ParentGUID,
				IntegrationGUID = message.Message.IntegrationGUID,
				ConnectionGUID = message.Message.ConnectionGUID,
				IntegrationEventGUID = message.Message.IntegrationEventGUID,
				IntegrationFileGUID = message.Message.IntegrationFileGUID,
				ActionName = message.Message.ActionName,
				IntegrationName = message.Message.IntegrationName,
				IntegrationFileName = message.Message.IntegrationFileName
			};
			db.Messages.Add(messageEntity);
		}
	}
}
