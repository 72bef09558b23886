/*
 * Carries no data; receivers react to the type of the message alone.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
	public class TryLoadAgainMessage
	{
		public TryLoadAgainMessage()
		{
		}
	}
}
