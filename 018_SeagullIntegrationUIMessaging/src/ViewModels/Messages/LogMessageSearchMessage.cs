/*
 * Carries a search text, set by the constructor and writable afterwards.
 */
namespace Seagull.IntegrationUI.Messaging.ViewModels.Messages
{
	public class LogMessageSearchMessage
	{
		public LogMessageSearchMessage(string searchText)
		{
			SearchText = searchText;
		}

		public string SearchText { get; set; }
	}
}
