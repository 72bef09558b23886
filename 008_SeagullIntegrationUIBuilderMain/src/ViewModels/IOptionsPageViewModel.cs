/*
 * Options page view models get a view-attach hook and a collection-change callback on top of
 * property-change notification.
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
