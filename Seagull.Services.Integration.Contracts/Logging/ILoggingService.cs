using System.ServiceModel;

namespace Seagull.Services.Integration.Contracts.Logging
{
	/// <summary>
	/// Reads and clears the message log of the integration services.
	/// </summary>
	[ServiceContract]
	public interface ILoggingService
	{
		/// <summary>One page of the logged messages, newest first.</summary>
		[OperationContract]
		GetMessagesResponse GetMessages(GetMessagesRequest request);

		/// <summary>Removes the logged messages of an integration or of a service instance.</summary>
		[OperationContract]
		void ClearMessages(ClearMessageRequest request);

		[OperationContract]
		void Ping();

		/// <summary>The connection string of the database that holds the log.</summary>
		[OperationContract]
		GetLogDatabaseConnectionStringResponse GetLogDatabaseConnectionString(GetLogDatabaseConnectionStringRequest request);
	}
}
