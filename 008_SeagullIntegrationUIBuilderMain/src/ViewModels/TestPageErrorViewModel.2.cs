/*
 * Error tab page with a Message and a TryAgain command. TryAgain shows a busy cursor and publishes
 * a TryLoadAgainMessage on the event aggregator, to which this instance also subscribes itself.
 */
using System;
using Caliburn.Micro;
using Ninject;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    public class TestPageErrorViewModel : Screen, ITabPageViewModel
    {
        private string _message = string.Empty;

        [Inject]
        public TestPageErrorViewModel()
        {
            // Subscribing here registers the page with the aggregator as soon as it is created.
            var events = IoC.Get<IEventAggregator>();
            events.Subscribe(this);

            base.DisplayName = @"Error";
        }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        public void TryAgain()
        {
            // The busy cursor is shown before publishing, because handlers of the reload message
            // may take time.
            Seagull.Wpf.BusyCursor.Wait();
            var events = IoC.Get<IEventAggregator>();
            events.Publish(new TryLoadAgainMessage());  
        }
    }
}
