/*
 * Carries a file-message type and a file name, which defaults to empty when the constructor omits
 * it.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    public class IntegrationFileMessage
    {
        public IntegrationFileMessage(IntegrationFileMessageType type, string fileName = "")
        {
            MessageType = type;
            FileName = fileName;
        }

        public IntegrationFileMessageType MessageType { get; set; }

        public string FileName { get; set; }
    }
}
