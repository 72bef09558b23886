/*
 * Declares an event for collection changes that carries only the sender, with no event details.
 */
namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    #region Interface INotifyCollectionChangedEx
    public interface INotifyCollectionChangedEx
    {
        event NotifyCollectionChangedExEventHandler CollectionChangedEx;
    }

    public delegate void NotifyCollectionChangedExEventHandler(object sender);
    #endregion
}
