/*
 * Declares a collection-change event whose handler gets only the sender, with no change details.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public delegate void NotifyCollectionChangedExEventHandler(object sender);
    public interface INotifyCollectionChangedEx
    {
        event NotifyCollectionChangedExEventHandler CollectionChangedEx;
    }
}
