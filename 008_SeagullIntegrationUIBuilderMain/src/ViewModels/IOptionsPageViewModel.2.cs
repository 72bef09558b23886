/*
 * Adds hooks for view attachment and collection changes to property-change notification.
 */
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    public interface IOptionsPageViewModel : INotifyPropertyChangedEx
    {
        void OnViewAttaching(object view, object context);

        void OnCollectionChanged();
    }
}
