using System.Runtime.Serialization;

namespace Seagull.Services.Integration.Contracts.Messaging
{
	/// <summary>
	/// Severity of an automation message. The names are stored as text in the message log.
	/// </summary>
	[DataContract]
	public enum AutomationMessageSeverityLevelContract
	{
		[EnumMember]
		Error,

		[EnumMember]
		Trace,

		[EnumMember]
		Information,

		[EnumMember]
		Warning
	}
}
