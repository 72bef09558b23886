/*
 * Placeholder tab page titled "Loading..." that subscribes itself, when constructed, to the event
 * aggregator resolved from IoC, which must already be registered.
 */
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Caliburn.Micro;
using Ninject;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    public class TestPageLoadingViewModel : Screen, ITabPageViewModel
    {
        [Inject]
        public TestPageLoadingViewModel()
        {
            IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();
            eventAggregator.Subscribe(this);
            DisplayName = "Loading...";
        }
    }
}
