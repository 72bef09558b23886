/*
 * Drives the help tab: it subscribes to the event aggregator and handles help-list click messages
 * by launching the matching help, support, registration or system-information action. About opens
 * the about dialog.
 */
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.Wpf;
using Seagull.Wpf.Mvvm.Services;
using Seagull.BtSystem.Support;
using Ninject;
using Seagull.Framework.Logging;
using Seagull.Framework;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.Properties;
using System;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// view model that will be providing the activity for the help workflow/views
    /// </summary>
    internal class HelpViewModel : Screen, ITabPageViewModel, IHandle<HelpListItemClickedMessage>
    {
        #region Constructors

        /// <summary>
        /// constructor of help view model.
        /// </summary>
        [Inject]
        public HelpViewModel()
        {
            // Subscribing here is what routes HelpListItemClickedMessage instances to Handle.
            var eventAggregator = IoC.Get<IEventAggregator>();
            eventAggregator.Subscribe(this);
        }

        #endregion end constructors

        #region Methods

        public void Handle(HelpListItemClickedMessage message)
        {
            if (message == null) return;

            // The busy cursor is shown before any launch, including for names that match no case.
            BusyCursor.Wait();
            // Names are lowercased with the current culture before matching, so "GettingStarted"
            // selects the gettingstarted case. ItemName must be non-null.
            switch (message.ItemName.ToLower())
            {
                case "moreinformation":
                    HelpHelper.ShowMoreInformation();
                    break;
                case "gettingstarted":
                    HelpHelper.ShowGettingStarted();
                    break;
                case "builderhelp":
                    HelpHelper.ShowBuilderHelp(null);
                    break;
                case "contactus":
                    HelpUtility.ShowTechSupport(null);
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
                    // This entry only shows a notification with fixed text.
                    INotification BtActivateMessageBox = IoC.Get<INotification>();
                    BtActivateMessageBox.Notify("Not Implemented");
                    break;
                // Unrecognized names do nothing.
                default:
                    return;
            }
        }

        /// <summary>
        /// launches the about dialog.
        /// </summary>
        public void About()
        {
            HelpHelper.ShowAbout();
        }
        #endregion

        #region Fields

        static Log _log = new Log();

        #endregion
    }
}
