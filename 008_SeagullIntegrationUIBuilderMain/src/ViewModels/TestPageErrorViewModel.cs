/*
 * Error tab page: it holds a message to display, and TryAgain shows a wait cursor and publishes
 * TryLoadAgainMessage on the application event aggregator so that a subscriber can retry the load.
 * It subscribes itself to the same aggregator when created.
 */
using System;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.Wpf;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
   public class TestPageErrorViewModel : Screen, ITabPageViewModel
   {
      string _message = string.Empty;
      [Ninject.Inject]
      public TestPageErrorViewModel()
      {
         // ReSharper disable DoNotCallOverridableMethodsInConstructor
         IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();
         // ReSharper restore DoNotCallOverridableMethodsInConstructor
         eventAggregator.Subscribe(this);
         DisplayName = "Error";
      }

      #region ITabPageViewModel Memebers

      public String Message
      {
         get
         {
            return _message;
         }
         set
         {
            _message = value;
            NotifyOfPropertyChange(() => Message);
         }
      }

      public void TryAgain()
      {
         BusyCursor.Wait();
         IEventAggregator eventAggregator = IoC.Get<IEventAggregator>();
         eventAggregator.Publish(new TryLoadAgainMessage());
      }
      #endregion
   }
}
