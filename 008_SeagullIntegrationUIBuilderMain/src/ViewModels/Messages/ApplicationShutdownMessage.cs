/*
 * Carries no data; the type itself serves as the message.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    public class ApplicationShutdownMessage 
    {
    }
}
