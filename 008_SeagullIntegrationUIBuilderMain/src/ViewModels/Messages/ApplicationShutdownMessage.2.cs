/*
 * An empty message class whose type alone is the signal; it carries no data.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
	public class ApplicationShutdownMessage
	{
	}
}
