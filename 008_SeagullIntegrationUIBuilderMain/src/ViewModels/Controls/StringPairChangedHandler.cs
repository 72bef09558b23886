/*
 * Delegate for handlers that receive the sender and a StringPairChangedEventArgs.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public delegate void StringPairChangedHandler(object sender, StringPairChangedEventArgs e);
}
