/*
 * Base screen for pages built from three child screens: a header, a content screen and a messages
 * screen. Each assignment raises a property change so a bound view can swap the displayed child.
 * IntegrationsPageViewModel fills these slots as integrations are selected.
 */
using System.Linq.Expressions;
using Caliburn.Micro;
using Ninject;

namespace Seagull.IntegrationUI.Management.ViewModels
{
    public class PageViewModel : Screen
    {
        private IScreen _headerViewModel;
        private IScreen _contentViewModel;
        private IScreen _messagesViewModel;

        /// <summary>
        /// Constructor for PageViewModel
        /// </summary>
        [Inject]
        public PageViewModel()
        {
            // Placeholder title, which subclasses can overwrite through DisplayName.
            DisplayName = "Page View Model";
        }

        #region Properties       
        public IScreen HeaderViewModel
        {
            get { return _headerViewModel; }
            set
            {
                _headerViewModel = value;
                NotifyOfPropertyChange(() => HeaderViewModel);
            }
        }
        public IScreen ContentViewModel
        {
            get { return _contentViewModel; }
            set
            {
                _contentViewModel = value;
                NotifyOfPropertyChange(() => ContentViewModel);
            }
        }
        public IScreen MessagesViewModel
        {
            get { return _messagesViewModel; }
            set
            {
                _messagesViewModel = value;
                NotifyOfPropertyChange(() => MessagesViewModel);
            }
        }
        #endregion
    }
}
