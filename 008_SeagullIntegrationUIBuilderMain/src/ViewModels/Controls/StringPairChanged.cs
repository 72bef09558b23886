/*
 * Declares the handler signature for events reporting string pair changes.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public delegate void StringPairChangedHandler(object sender, StringPairChangedEventArgs e);
}
