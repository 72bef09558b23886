/*
 * Keeps the list of integration servers the UI shows, together with which one is active. The
 * public Connect(info) builds a server, tries to connect it, adds it even when that fails, and
 * makes it active without connecting a second time. AddIntegrationServer adds a server without
 * connecting it, taking its port from app settings. Setting ActiveItem connects the chosen server
 * only if it is already in the list. RefreshConnection works on all servers or on one found by
 * GUID, and Remove(Guid) throws when the GUID is absent.
 */
using System.Collections.Specialized;
using System.Linq;
using System;
using System.Configuration;

using Caliburn.Micro;
using Ninject;

using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Management.Models.Interfaces;

namespace Seagull.IntegrationUI.Management.Models
{
    public class IntegrationServerCollection : BindableCollection<IntegrationServer>, IModelCollection
    {
        #region Constructor
        [Inject]
        public IntegrationServerCollection(IKernel kernel)
        {
            _kernel = kernel;
        }

        /// <summary>
        /// Adds a local-machine entry, then a per-user desktop instance only if its service is
        /// running. An exception logs the error and skips whatever entries remain.
        /// </summary>
        private void Initialize()
        {
            IntegrationServiceConnectionInfo integrationServiceConnectionInfo = new IntegrationServiceConnectionInfo();

            try
            {
                integrationServiceConnectionInfo.Address = Environment.MachineName;
                this.AddIntegrationServer(integrationServiceConnectionInfo);

                // A new info object is needed because the first one is now held by the first
                // server's ServiceConnectionInfo, and changing it would change that server.
                integrationServiceConnectionInfo = new IntegrationServiceConnectionInfo();
                integrationServiceConnectionInfo.Address = Environment.MachineName;

                // For user name U in session 2 this gives "Desktop-U-2"; AddIntegrationServer
                // turns any name starting with "Desktop" into the DesktopServiceInstancePort
                // setting key.
                integrationServiceConnectionInfo.ServiceInstanceName = "Desktop-" + Environment.UserName + "-" + System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString();

                if (IntegrationServiceConnectionMonitor.IsServiceRunning(integrationServiceConnectionInfo))
                {
                    this.AddIntegrationServer(integrationServiceConnectionInfo);
                }
            }
            catch (Exception ex)
            {
                _log.Error("Unable to add integration server {0}. Details: {1}", integrationServiceConnectionInfo, ex.FlattenMessage());
            }
        }

        #endregion

        #region Private Properties
        private static Log _log = new Log();
        private readonly IKernel _kernel;
        /// <summary>
        /// Null means no explicit choice, so the ActiveItem getter falls back to the first item.
        /// </summary>
        private IntegrationServer _activeItem;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets an item that is an active item. Notice if there is only one item in the collection which is the default item, 
        /// the active item should be the local machine.
        /// </summary>
        public IntegrationServer ActiveItem
        {
            get
            {
                // Returns null when empty, this[0] when nothing was chosen, and otherwise the
                // stored choice.
                if (this.Count == 0)
                {
                    return null;
                }

                if (_activeItem == null)
                {
                    return this[0];
                }

                return _activeItem;
            }
            set
            {
                // A value not in the collection, null included, clears the choice, so the getter
                // falls back to the first item; only a member is connected.
                _activeItem = (Contains(value)) ? value : null;

                if (_activeItem != null)
                {
                    Connect(_activeItem);
                }

                NotifyOfPropertyChange(PropertyUtility.GetPropertyName(() => ActiveItem));
            }
        }

        public bool CanConnect
        {
            get { return true; }
        }

        public bool CanRemove
        {
            get { return true; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Logs connection failures instead of throwing, so setting ActiveItem never throws because
        /// of a failed connection.
        /// </summary>
        private void Connect(IntegrationServer server)
        {
            if (server == null)
            {
                return;
            }

            try
            {
                server.Connect(server.ServiceConnectionInfo);
            }
            catch (Exception ex)
            {
                _log.Error("Unable to connect to integration server {0}. Details: {1}", server.ServiceConnectionInfo, ex.FlattenMessage());
            }
        }

        public void RefreshConnection()
        {
            foreach (var item in this)
            {
                item.RefreshConnection();
            }
        }

        /// <summary>
        /// Refreshes the first item with a matching GUID; a missing GUID is logged and ignored,
        /// whereas Remove(Guid) throws.
        /// </summary>
        public void RefreshConnection(Guid guid)
        {
            var query = from item in this where item.GUID == guid select item;

            var server = query.FirstOrDefault();

            if (server == null)
            {
                _log.Error("Unable to refresh integration server connection for {0}. Entry not found in collection.", guid);
                return;
            }

            server.RefreshConnection();
        }

        /// <summary>
        /// Connects to the integration server described by the specified connection info, sets it as the active item
        /// and adds it to the collection. The server is added even if the connection fails.
        /// </summary>
        /// <param name="serviceConnectionInfo"></param>
        /// <returns></returns>
        public IntegrationServer Connect(IntegrationServiceConnectionInfo serviceConnectionInfo)
        {
            var server = new IntegrationServer();

            try
            {
                server.Connect(serviceConnectionInfo);
            }
            catch (Exception ex)
            {
                _log.Error("Unable to connect to integration server {0}. Details: {1}", server.ServiceConnectionInfo, ex.FlattenMessage());

                //Since we are not using ApplicationBootstrapper just create the server object anyway just so its in the UI, but not connected.
            }

            this.Add(server);

            // Set past the ActiveItem setter, which would connect the server a second time.
            _activeItem = server;
            // The change is raised by hand because the field was set directly rather than through
            // the setter.
            NotifyOfPropertyChange(PropertyUtility.GetPropertyName(() => ActiveItem));

            return server;
        }

        /// <summary>
        /// Removes a server from the server collection
        /// </summary>
        /// <param name="guid">The ID of the server item to remove.</param>
        public void Remove(Guid guid)
        {
            // Linear search; only the first item with a matching GUID is removed, and a plain
            // Exception is thrown when there is none.
            IntegrationServer itemToRemove = null;

            foreach (var item in this)
            {
                if (item.GUID == guid)
                {
                    itemToRemove = item;
                    break;
                }
            }

            if (itemToRemove != null)
            {
                // The argument is an IntegrationServer, so this calls the collection's
                // Remove(item) overload, not Remove(Guid).
                this.Remove(itemToRemove);
            }
            else
            {
                string exceptionMessage = String.Format("Unable to remove integration server ID {0} because it does not exist as a connected server."
                    , guid.ToString());

                throw new Exception(exceptionMessage);
            }
        }

        public IntegrationServer AddIntegrationServer(IntegrationServiceConnectionInfo integrationServiceConnectionInfo)
        {
            IntegrationServer server = new IntegrationServer();
            server.ServiceConnectionInfo = integrationServiceConnectionInfo;

            try
            {
                // A blank instance name skips the lookup and keeps the port already in the info. A
                // null info throws here, inside the try, so it is logged and null is returned.
                if (!String.IsNullOrWhiteSpace(integrationServiceConnectionInfo.ServiceInstanceName))
                {
                    var instanceName = integrationServiceConnectionInfo.ServiceInstanceName;

                    if (integrationServiceConnectionInfo.ServiceInstanceName
                        .StartsWith("Desktop", StringComparison.InvariantCultureIgnoreCase))
                    {
                        instanceName = "Desktop";
                    }

                    // For example, "Desktop-U-2" gives the key "DesktopServiceInstancePort", and a
                    // setting of "5160" sets ServicePort to 5160.
                    var appSettingKey = instanceName + "ServiceInstancePort";

                    NameValueCollection settings = ConfigurationManager.AppSettings;
                    if (settings != null)
                    {
                        var appSettingValue = settings[appSettingKey];

                        if (!String.IsNullOrWhiteSpace(appSettingValue))
                        {
                            // A non-numeric value makes Convert.ToInt32 throw FormatException; the
                            // catch then logs, the server is not added, and null is returned.
                            server.ServiceConnectionInfo.ServicePort = Convert.ToInt32(appSettingValue);
                        }
                    }
                }

                this.Add(server);
            }
            catch (Exception ex)
            {
                _log.Error("Unable to add integration server {0}. Details: {1}", integrationServiceConnectionInfo, ex.FlattenMessage());

                return null;
            }

            return server;
        }
        #endregion
    }
}
