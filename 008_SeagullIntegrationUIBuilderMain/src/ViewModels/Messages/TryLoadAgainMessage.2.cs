namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    /// <summary>
    /// Messages that should be handled to go to try loading tab again.
    /// </summary>
    public class TryLoadAgainMessage
    {
        /// <summary>
        /// Carries no data. Receiving the message is the whole signal.
        /// </summary>
        public TryLoadAgainMessage()
        {
        }
    }
}
