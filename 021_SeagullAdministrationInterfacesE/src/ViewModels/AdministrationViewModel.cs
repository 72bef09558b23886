using System;
using System.Linq;
using Caliburn.Micro;
using Seagull.Administration.Interfaces;
using Seagull.Administration.Interfaces.ExtensionMethods;
using Seagull.Administration.Messages;
using Seagull.BtSystem.Support;
using Seagull.Security.Licensing;

namespace Seagull.Administration.ViewModels
{
    /// <summary>
    /// The administration console's page host: holds the module pages the installed edition
    /// allows and shows one at a time.
    /// </summary>
    public class AdministrationViewModel : Conductor<IScreen>.Collection.OneActive, IHandle<NavigationRequestMessage>
    {
        private readonly AdministrationModuleContext _context;

        public AdministrationViewModel(IEventAggregator eventAggregator,
                                       AdministrationModuleContext context)
        {
            _context = context;
            eventAggregator.Subscribe(this);
        }

        /// <summary>
        /// Takes the page in when it names no editions or its editions include the installed one.
        /// </summary>
        /// <returns>True if the page was taken in.</returns>
        public bool RegisterModule(IAdminModuleMenuItem module)
        {
            var allowedEdition = BarTenderLicensingRegistryInfo.Edition.ToAllowedBarTenderEdition(BarTenderLicensingRegistryInfo.IsTrial && !BarTenderLicensingRegistryInfo.IsExpiredTrial);
            if (module.Editions != BarTenderEditions.None && (module.Editions & allowedEdition) == BarTenderEditions.None)
            {
                return false;
            }

            module.Context = _context;
            module.Register();
            Items.Add((IScreen)module);
            return true;
        }

        /// <summary>
        /// Shows the page with the id; an unknown id changes nothing.
        /// </summary>
        public void SelectItem(string pageId)
        {
            var page = Items.OfType<IAdminModuleMenuItem>()
                            .FirstOrDefault(item => string.Equals(item.PageId, pageId, StringComparison.OrdinalIgnoreCase));
            if (page != null)
            {
                ActivateItem((IScreen)page);
            }
        }

        public void Handle(NavigationRequestMessage message)
        {
            SelectItem(message.PageId);
        }

        protected override void OnDeactivate(bool close)
        {
            if (close)
            {
                foreach (var module in Items.OfType<IAdminModuleMenuItem>())
                {
                    module.Unregister();
                }
            }

            base.OnDeactivate(close);
        }
    }
}
