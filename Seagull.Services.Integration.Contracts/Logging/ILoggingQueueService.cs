using System.ServiceModel;
using Seagull.Services.Integration.Contracts.Messaging;

namespace Seagull.Services.Integration.Contracts.Logging
{
	/// <summary>
	/// Receives the queued messages that are to be stored in the message log.
	/// </summary>
	[ServiceContract]
	public interface ILoggingQueueService
	{
		[OperationContract(IsOneWay = true)]
		void SubmitMessage(AutomationMessageHeaderContract message);
	}
}
