/*
 * Backs the start tab page. It holds a child view model for recent items and exposes three help
 * actions that pass straight to HelpHelper. Assigning RecentViewModel binds the child to this
 * screen's lifecycle and raises a change notification, and every activation raises that
 * notification again so bound views re-read the property.
 */
using System.Windows;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Models;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.Wpf.Mvvm;
using Seagull.Framework;
using Seagull.Framework.Applications;
using Seagull.Framework.IO.Events;
using Seagull.Framework.TextHandling;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    public class StartPageViewModel : Screen, ITabPageViewModel
    {
        private RecentViewModel _recentViewModel;

        public StartPageViewModel()
        {
        }

        public RecentViewModel RecentViewModel
        {
            get { return _recentViewModel; }
            set
            {
                _recentViewModel = value;

                // ConductWith ties the child's activation and deactivation to this screen, so the
                // recent list is activated and deactivated along with the start page; it runs on
                // every assignment.
                _recentViewModel.ConductWith(this);
                NotifyOfPropertyChange(() => RecentViewModel);
            }
        }

        public void ExecuteGettingStarted()
        {
            HelpHelper.ShowGettingStarted();
        }

        public void ExecuteBuilderHelp()
        {
            // The builder help is requested with a null argument.
            HelpHelper.ShowBuilderHelp(null);
        }

        public void ExecuteMoreInformation()
        {
            HelpHelper.ShowMoreInformation();
        }

        protected override void OnActivate()
        {
            // Re-raised before base activation so a view bound while the page was inactive picks
            // up the current child.
            NotifyOfPropertyChange(() => RecentViewModel);
            base.OnActivate();
        }
    }
}
