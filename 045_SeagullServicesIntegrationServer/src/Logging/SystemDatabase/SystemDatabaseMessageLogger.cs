using System;
using Seagull.BtSystem.DataAccess;
using Seagull.Services.Integration.Contracts.Messaging;

namespace Seagull.Services.Integration.Server.Logging.SystemDatabase
{
	/// <summary>
	/// Writes integration messages into the message log of the system database: a MessageLog row
	/// whose message, severity and category (the service source) texts are MessageStrings rows.
	/// </summary>
	public class SystemDatabaseMessageLogger
	{
		public void LogMessage(AutomationMessageHeaderContract message)
		{
			AutomationMessageContract automationMessage = message.Message;
			DateTime timestamp = automationMessage.MessageTimestamp;

			using (EntityConnection connection = EntityFactory.CreateConnection(false))
			{
				MessageLogEntity entry = EntityFactory.CreateEntity<MessageLogEntity>(connection);
				entry.GUID = Guid.NewGuid();
				entry.InstanceGUID = automationMessage.InstanceID;
				entry.Number = automationMessage.MessageNumber;
				entry.EventDateTime = timestamp.Ticks;
				entry.UTC = timestamp.ToUniversalTime().Ticks;
				entry.TimeZone = (int)TimeZoneInfo.Local.GetUtcOffset(timestamp).TotalMinutes;
				entry.EventDaylightSavings = TimeZoneInfo.Local.IsDaylightSavingTime(timestamp);
				entry.MessageStringID = SaveString(connection, automationMessage.Message);
				entry.SeverityStringID = SaveString(connection, automationMessage.SeverityLevel.ToString());
				entry.CategoryStringID = SaveString(connection, automationMessage.ServiceSource);
				entry.Save();
			}
		}

		/// <summary>
		/// The ID of the text's MessageStrings row, added when the text is not there yet.
		/// </summary>
		private static int SaveString(EntityConnection connection, string text)
		{
			MessageStringsEntity entry = EntityFactory.CreateEntity<MessageStringsEntity>(connection);
			entry.Text = text ?? string.Empty;
			bool existed;
			return entry.SaveUnique(out existed);
		}
	}
}
