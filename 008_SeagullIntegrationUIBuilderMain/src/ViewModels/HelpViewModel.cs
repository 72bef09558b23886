/*
 * Runs the help and support actions picked from a list. The view model subscribes itself to the
 * shared event aggregator when it is built. Each HelpListItemClickedMessage it receives is matched
 * by its lower-cased item name to one help, support or system tool launch.
 */
using System;
using System.Windows;
using Caliburn.Micro;
using Ninject;
using Seagull.BtSystem.Support;
using Seagull.Framework.Logging;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Messaging.Product;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.Wpf;


namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// View model for the Help and support Q window
    /// </summary>
    internal class HelpViewModel : Screen, ITabPageViewModel, IHandle<HelpListItemClickedMessage>
    {
        private static Log _log = new Log();

        /// <summary>
        /// Initializes a new instance of the HelpViewModel class
        /// </summary>
        [Inject]
        public HelpViewModel()
        {


            // The aggregator comes from the IoC container, not from the constructor, so each
            // instance registers itself with the same shared aggregator.
            var eventAggregator = IoC.Get<IEventAggregator>();
            // Subscribing is what routes published HelpListItemClickedMessage instances to Handle
            // below; an instance that never reaches this line gets no clicks.
            eventAggregator.Subscribe(this);
        }

        #region IHandle Members

        /// <summary>
        /// The message handler
        /// </summary>
        /// <param name="message"></param>
        public void Handle(HelpListItemClickedMessage message)
        {
            if (message == null)
            {
                // A null message does nothing, and no busy cursor is shown.
                return;
            }

            // The busy cursor goes up before the switch, so it shows even when the name matches no
            // case.
            BusyCursor.Wait();

            // Lower-casing first makes the match case-insensitive, so "BuilderHelp" and
            // "builderhelp" both reach the same case. A name that matches no case falls through
            // and does nothing.
            switch (message.ItemName.ToLower())
            {
                case "moreinformation":
                    HelpHelper.ShowMoreInformation();
                    break;
                case "gettingstarted":
                    HelpHelper.ShowGettingStarted();
                    break;
                case "builderhelp":
                    HelpHelper.ShowBuilderHelp();
                    break;
                case "contactus":
                    HelpUtility.ShowTechSupport();
                    break;
                case "helpushelpyou":
                    SeagullAppManager.LaunchSupportCollector();
                    break;
                case "systeminformation":
                    SeagullAppManager.LaunchSystemInfo();
                    break;
                case "registeronweb":
                    HelpUtility.ShowRegisterOnTheWeb();
                    break;
                case "activatebartender":
                    var notify = IoC.Get<Seagull.Wpf.Mvvm.Services.INotification>();
                    notify.Notify("Not Implemented");
                    break;
            }
        }

        #endregion

        #region Binding Methods

        /// <summary>
        /// Launches the help window to the About documentation page.
        /// </summary>
        public void About()
        {
            HelpHelper.ShowAbout();
        }


        #endregion
    }
}
