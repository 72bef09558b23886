/*
 * Holds one automation message as plain settable properties and copies them one to one into the
 * contract form that is queued. ToContract is internal, so only this assembly converts. It builds
 * a new AutomationMessageHeaderContract whose Message is a new AutomationMessageContract carrying
 * every property of the same name.
 */
using System;
using Seagull.Services.Integration.Contracts.Messaging;

namespace Seagull.Services.Integration.Client.Messaging
{
	/// <summary>
	/// A message a service sends to messaging: what happened, where, and in which action.
	/// </summary>
	public class AutomationMessage
	{
		/// <summary>
		/// Kept apart from MessageTimestamp and copied as set. Nothing here derives either one from
		/// the other, so callers fill both.
		/// </summary>
		public long MessageTimestampTicks { get; set; }

		public DateTime MessageTimestamp { get; set; }

		public int MessageNumber { get; set; }

		public AutomationMessageSeverityLevelContract SeverityLevel { get; set; }

		public string Message { get; set; }

		public string User { get; set; }

		public string MachineName { get; set; }

		public string Source { get; set; }

		public Guid ActionGUID { get; set; }

		public Guid ParentGUID { get; set; }

		public Guid IntegrationGUID { get; set; }

		public Guid ConnectionGUID { get; set; }

		public Guid IntegrationEventGUID { get; set; }

		public Guid IntegrationFileGUID { get; set; }

		public string ActionName { get; set; }

		public string IntegrationName { get; set; }

		public string IntegrationFileName { get; set; }

		/// <summary>The service that sends the message, e.g. "Service.Integration.Server".</summary>
		public string ServiceSource { get; set; }

		public string ServiceInstanceName { get; set; }

		public int MessageType { get; set; }

		/// <summary>State of the action (XML), for playback; may be empty.</summary>
		public string IntegrationActionState { get; set; }

		/// <summary>
		/// The message as it is queued.
		/// </summary>
		internal AutomationMessageHeaderContract ToContract()
		{
			// Each call builds new contract objects, so later edits to this message do not change
			// a contract already returned. Only the header's Message is set here.
			return new AutomationMessageHeaderContract
			{
				Message = new AutomationMessageContract
				{
					MessageTimestampTicks = MessageTimestampTicks,
					MessageTimestamp = MessageTimestamp,
					MessageNumber = MessageNumber,
					SeverityLevel = SeverityLevel,
					Message = Message,
					User = User,
					MachineName = MachineName,
					Source = Source,
					ActionGUID = ActionGUID,
					ParentGUID = ParentGUID,
					IntegrationGUID = IntegrationGUID,
					ConnectionGUID = ConnectionGUID,
					IntegrationEventGUID = IntegrationEventGUID,
					IntegrationFileGUID = IntegrationFileGUID,
					ActionName = ActionName,
					IntegrationName = IntegrationName,
					IntegrationFileName = IntegrationFileName,
					ServiceSource = ServiceSource,
					ServiceInstanceName = ServiceInstanceName,
					MessageType = MessageType,
					IntegrationActionState = IntegrationActionState
				}
			};
		}
	}
}
