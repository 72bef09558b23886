using System;

namespace Seagull.BtSystem.Support
{
	/// <summary>
	/// An error whose message is ready to be shown to the user as it is.
	/// </summary>
	[Serializable]
	public class SeagullMessageException : Exception
	{
		public SeagullMessageException(string message)
			: base(message)
		{
		}

		public SeagullMessageException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
