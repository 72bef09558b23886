/*
 * Screen with no state of its own that reports PageIdentifiers.NoService as its ID, so code that
 * picks pages by identifier can find it.
 */
using Caliburn.Micro;
using Ninject;

using Seagull.IntegrationUI.Management.ViewModels.Interfaces;

namespace Seagull.IntegrationUI.Management.ViewModels
{
    public class ServiceConnectionErrorViewModel : Screen, IPage<PageIdentifiers>
    {
        #region Constructor
        [Inject]
        public ServiceConnectionErrorViewModel()
        {

        }
        #endregion

        #region Properties
        public PageIdentifiers ID
        {
            get { return PageIdentifiers.NoService; }
        }
        #endregion
    }
}
