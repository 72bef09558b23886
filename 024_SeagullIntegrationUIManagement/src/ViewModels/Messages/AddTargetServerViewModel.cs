/*
 * Declares an empty AddNewDeploymentMessage type, and a dialog screen that enters a target server
 * either by host name or by IP address. The constructor pre-fills both values from this machine's
 * DNS entry. HostAddressIsIP selects which value is exposed, and the other reads as empty.
 * ShowDialog opens the screen modally through the window manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using Caliburn.Micro;
using Ninject;
using Seagull.Framework.Logging;
using Seagull.IntegrationUI.Management.Properties;

namespace Seagull.IntegrationUI.Management.ViewModels.Messages
{
    /// <summary>
    /// Carries no data, so the message's type alone is the signal.
    /// </summary>
    public class AddNewDeploymentMessage
    {
        public AddNewDeploymentMessage()
        {
        }
    }
}

namespace Seagull.IntegrationUI.Management.ViewModels
{
    public class AddTargetServerViewModel : Screen
    {
        private readonly IWindowManager _windowManager;
        private bool _hostAddressIsIP;
        private static Log _log = new Log();
        private string _hostName = String.Empty;
        private string _hostIPAddress = String.Empty;

        [Inject]
        public AddTargetServerViewModel(bool defaultPlan = true)
        {
            _windowManager = IoC.Get<IWindowManager>();
            // Get IP address.
            List<string> ipAddrList = null;
            // Any DNS failure is swallowed, leaving both fields empty. Addresses are sorted by
            // family, and InterNetwork sorts before InterNetworkV6. As a result an IPv4 address is
            // chosen over IPv6 ones when both exist.
            try
            {
                // Retrieve the Dns information for the current machine.
                IPHostEntry hostInfo = Dns.GetHostEntry(Dns.GetHostName());
                // This is the list of IPv4/IPv6 (if connected) addresses for this machine
                ipAddrList = hostInfo.AddressList.OrderBy(addr => addr.AddressFamily).Where(addr => addr.AddressFamily == AddressFamily.InterNetwork || addr.AddressFamily == AddressFamily.InterNetworkV6).Select(addr => addr.ToString()).ToList();
                if (hostInfo != null && (!string.IsNullOrWhiteSpace(hostInfo.HostName)))
                {
                    _hostName = hostInfo.HostName;
                }
            }
            catch
            {
                //ignore
            }
            if (ipAddrList != null && ipAddrList.Count > 0)
            {
                _hostIPAddress = ipAddrList[0];
            }
        }

        public bool? ShowDialog()
        {
            // Keeps the dialog off the taskbar and applies the DialogWindowStyle resource.
            // FindResource throws if that resource is missing.
            var windowSettings = new Dictionary<string, object> {
                { "ShowInTaskbar", false },
                { "Style", Application.Current.FindResource("DialogWindowStyle") }
            };
            DisplayName = Resources.Deployment_AddTargetServer;
            // Returns the window manager's dialog result, with no context passed.
            return _windowManager.ShowDialog(this, null, windowSettings);
        }
        public bool HostAddressIsIP
        {
            get { return _hostAddressIsIP; }
            // Notifies all three properties because both address getters depend on this flag.
            set
            {
                _hostAddressIsIP = value;
                NotifyOfPropertyChange(() => HostAddressIsIP);
                NotifyOfPropertyChange(() => HostIPAddress);
                NotifyOfPropertyChange(() => HostName);
            }
        }

        public void SetHostAddressIsIP(bool value)
        {
            HostAddressIsIP = value;
        }
        public string HostName
        {
            // The stored name is kept while hidden, so switching back to host-name mode shows it
            // again.
            get { return HostAddressIsIP ? string.Empty : _hostName; }
            set
            {
                _hostName = value;
                NotifyOfPropertyChange(() => HostName);
            }
        }

        public string HostIPAddress
        {
            // Exposed only in IP mode; the stored address is kept otherwise.
            get { return !HostAddressIsIP ? string.Empty : _hostIPAddress; }
            set
            {
                _hostIPAddress = value;
                NotifyOfPropertyChange(() => HostIPAddress);
            }
        }

        /// <summary>
        /// Plain property that this class never fills.
        /// </summary>
        public string TargetServer { get; set; }
    }
}
