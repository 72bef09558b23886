/*
 * A placeholder tab page titled "Loading..." that subscribes itself to the application event
 * aggregator, fetched from IoC, as soon as it is built; Ninject uses the marked parameterless
 * constructor.
 */
using System;
using System.Windows;
using Caliburn.Micro;
using Ninject;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    public class TestPageLoadingViewModel : Screen, ITabPageViewModel
    {
        #region constructors
        [Inject]
        public TestPageLoadingViewModel()
        {
            var eventAggregator = IoC.Get<IEventAggregator>();
            eventAggregator.Subscribe(this);
            DisplayName = "Loading...";
        }
        #endregion
    }
}
