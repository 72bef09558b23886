using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Seagull.Services.Integration.Contracts.Messaging;

namespace Seagull.Services.Integration.Contracts.Logging
{
	/// <summary>
	/// Request of <see cref="ILoggingService.GetMessages"/>.
	/// </summary>
	[DataContract]
	public class GetMessagesRequest
	{
		/// <summary>0 for the newest page; else the <see cref="GetMessagesResponse.LastMessageID"/> of the page before.</summary>
		[DataMember]
		public long StartMessageID { get; set; }

		[DataMember]
		public int RecordsToRetrieve { get; set; }

		/// <summary>Sources to keep, each "source" or "source:instance" (any case); null for all.</summary>
		[DataMember]
		public List<string> ServiceSourcesToLoad { get; set; }
	}

	/// <summary>
	/// Response of <see cref="ILoggingService.GetMessages"/>.
	/// </summary>
	[DataContract]
	public class GetMessagesResponse
	{
		/// <summary>Number of the oldest message read for this page.</summary>
		[DataMember]
		public long LastMessageID { get; set; }

		[DataMember]
		public List<AutomationMessageHeaderContract> Messages { get; set; }

		/// <summary>Messages read for this page, before the source filter.</summary>
		[DataMember]
		public int TotalRetrievedMessages { get; set; }
	}

	/// <summary>
	/// Request of <see cref="ILoggingService.ClearMessages"/>.
	/// </summary>
	[DataContract]
	public class ClearMessageRequest
	{
		[DataMember]
		public Guid IntegrationGUID { get; set; }

		[DataMember]
		public string ServiceSourceInstanceName { get; set; }
	}

	/// <summary>
	/// Request of <see cref="ILoggingService.GetLogDatabaseConnectionString"/>.
	/// </summary>
	[DataContract]
	public class GetLogDatabaseConnectionStringRequest
	{
		/// <summary>True to read the system database settings again first.</summary>
		[DataMember]
		public bool LoadSystemDatabaseConfigurationFile { get; set; }
	}

	/// <summary>
	/// Response of <see cref="ILoggingService.GetLogDatabaseConnectionString"/>.
	/// </summary>
	[DataContract]
	public class GetLogDatabaseConnectionStringResponse
	{
		[DataMember]
		public string ConnectionString { get; set; }
	}
}
