namespace Seagull.BtSystem.Interfaces
{
	/// <summary>
	/// Kinds of the messages the services log into the system database (the MessageType column).
	/// 2 and 3 are integration events and test events.
	/// </summary>
	public enum MessageType
	{
		IntegrationActionStart = 4,
		IntegrationActionEnd = 5,
	}
}
