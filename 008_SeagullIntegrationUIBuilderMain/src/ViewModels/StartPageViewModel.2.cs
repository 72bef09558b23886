/*
 * Backs the start page tab: it holds the recent-modules view model and makes this screen its
 * conductor on every assignment. It forwards the three help commands to HelpHelper. Activation
 * re-raises the RecentViewModel change so the view rebinds each time the tab is shown.
 */
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels
{
    /// <summary>
    /// 开始页相关的视图对应的视图模型．
    /// </summary>
    public class StartPageViewModel : Screen, ITabPageViewModel
    {
        RecentViewModel _recentViewModel;

        public StartPageViewModel()
        {
        }

        /// <summary>
        /// 获取或设置最近打开的集成模块．
        /// </summary>
        public RecentViewModel RecentViewModel
        {
            get { return _recentViewModel; }
            set
            {
                _recentViewModel = value;
                // In Caliburn.Micro, ConductWith ties the child's activation and deactivation to
                // this screen, so the recent list is activated along with the start page.
                _recentViewModel.ConductWith(this);         //重要!
                this.NotifyOfPropertyChange(() => this.RecentViewModel);
            }
        }

        /// <summary>
        /// 开始页中的＂GettingStarted＂．
        /// </summary>
        public void ExecuteGettingStarted()
        {
            HelpHelper.ShowGettingStarted();
        }

        /// <summary>
        /// 开始页中的＂Builder Help＂．
        /// </summary>
        public void ExecuteBuilderHelp()
        {
            HelpHelper.ShowBuilderHelp(null);
        }

        /// <summary>
        /// 开始页中的＂More Information＂．
        /// </summary>
        public void ExecuteMoreInformation()
        {
            HelpHelper.ShowMoreInformation();
        }

        protected override void OnActivate()
        {
            // Raised before base activation so bindings re-read the recent list whenever the tab
            // becomes active, even when the same instance was kept.
            this.NotifyOfPropertyChange(() => this.RecentViewModel);
            base.OnActivate();
        }
    }
}
