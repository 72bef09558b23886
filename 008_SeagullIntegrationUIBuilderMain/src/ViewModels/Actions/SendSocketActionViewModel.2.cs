/*
 * Exposes a send-to-socket action's settings for editing and writes them into the wrapped
 * SendSocketAction. Each setter calls UndoRedoOperation.SubmitAndExecute with the current value,
 * the new value and a lambda that writes the action and raises a change notification. The view
 * model also holds state the action lacks. It keeps both a host name and an IP address, though the
 * action stores a single HostName, and it keeps a timeout in whole seconds while the action stores
 * milliseconds, with -1 meaning disabled. SendToInboundConnection masks host and port as empty or
 * zero, and InitializeAfterWizard seeds defaults, copying protocol and port from a parent
 * SocketIntegration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Views.Actions.SendSocket;
using Seagull.IntegrationUI.BusinessLogic.Presenter.Actions;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class SendSocketActionViewModel : ActionViewModelBase
    {
        /// <summary>
        /// Backing data field for the action was configured.
        /// </summary>
        SendSocketAction _sendSocketAction;
        /// <summary>
        /// Local IP used as the default address; it is shared by all instances and filled by the
        /// first InitializeAfterWizard call that finds it empty.
        /// </summary>
        static string _defaultLocalIP;
        /// <summary>
        /// Computed once by Dns.GetHostName when the type is initialized, then reused as the
        /// default host name for every instance.
        /// </summary>
        static string _defaultLocalHostName = Dns.GetHostName();
        /// <summary>
        /// Both the IP and the host name are kept, so switching HostAddressIsIP back restores the
        /// other entry; the action's HostName holds only the active one.
        /// </summary>
        string _hostIPAddress = string.Empty;
        string _hostName = string.Empty;
        bool _hostAddressIsIP;
        /// <summary>
        /// Timeout in seconds, defaulting to 1; it outlives disabling, so re-enabling the timeout
        /// restores the last value.
        /// </summary>
        int _sendTimeout = 1;
        bool _canUseSocketEncoding = true;
        /// <summary>
        /// Shared across all instances and built lazily by SocketEncodingList.
        /// </summary>
        static Dictionary<ActionTextEncoding, string> _socketEncodingList;

        public SendSocketActionViewModel(SendSocketAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer) 
        {
            _sendSocketAction = integrationAction;
            // Only a positive action timeout seeds the local value, so -1 or 0 leaves the default
            // of 1 second; integer division truncates, so 2500 ms gives 2 seconds.
            if (_sendSocketAction.SendTimeout > 0)
            {
                _sendTimeout = _sendSocketAction.SendTimeout / 1000;
            }
            DataTargetSourceViewModel = new DataTargetSourceViewModel(_sendSocketAction.Source, _variableListProvider, false, true);
            // Disables the socket encoding choice while the data source's file encoding is UTF-8
            // with BOM, and re-enables it for any other file encoding.
            DataTargetSourceViewModel.FileStorageSiteViewModel.PropertyChanged += (s, e) =>
            {
                var fileStorageSite = s as FileStorageSiteSelectionViewModel;
                if (e.PropertyName == Utility.GetPropertyName(() => fileStorageSite.SelectedFileEncoding))
                {
                    CanUseSocketEncoding = fileStorageSite.SelectedFileEncoding.Key != Seagull.BarTender.Encoding.EncodingBase.EncodingType.UTF8WithBOM;
                }
            };

            IPAddress ip;
            // A non-empty HostName that parses as an IP address selects IP mode and fills
            // _hostIPAddress; anything else, including empty, is kept as a host name.
            _hostAddressIsIP = !string.IsNullOrEmpty(_sendSocketAction.HostName) && IPAddress.TryParse(_sendSocketAction.HostName, out ip);
            if (_hostAddressIsIP)
            {
                _hostIPAddress = _sendSocketAction.HostName;
            }
            else
            {
                _hostName = _sendSocketAction.HostName;
            }
        }

        public DataTargetSourceViewModel DataTargetSourceViewModel { get; private set; }

        public SocketProtocol Protocol
        {
            get { return _sendSocketAction.Protocol; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(Protocol, value,
                    settingValue =>
                    {
                        _sendSocketAction.Protocol = settingValue;
                        NotifyOfPropertyChange(() => Protocol);
                    }
                );
            }
        }

        public string HostIPAddress
        {
            get
            {
                // Empty when name mode is active or replies go to the inbound connection, so the
                // view shows only the field in use.
                return !HostAddressIsIP || SendToInboundConnection ? string.Empty : _hostIPAddress;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_hostIPAddress, value,
                    settingValue =>
                    {
                        // Updates both the action and the local copy, so the value survives a
                        // later mode switch.
                        _sendSocketAction.HostName = settingValue;
                        _hostIPAddress = settingValue;

                        NotifyOfPropertyChange(() => HostIPAddress);
                    }
                );
            }
        }

        public string HostName
        {
            get
            {
                return HostAddressIsIP || SendToInboundConnection ? string.Empty : _hostName;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(HostName, value,
                    settingValue =>
                    {
                        _sendSocketAction.HostName = settingValue;
                        _hostName = settingValue;

                        NotifyOfPropertyChange(() => HostName);
                    }
                );
            }
        }

        public bool HostAddressIsIP
        {
            get
            {
                return _hostAddressIsIP;
            }
            set
            {
                // Switching mode copies the kept value for the new mode into the action's HostName
                // and notifies both address properties, whose getters depend on this flag.
                UndoRedoOperation.SubmitAndExecute(HostAddressIsIP, value,
                    settingValue =>
                    {
                        _hostAddressIsIP = settingValue;

                        _sendSocketAction.HostName = _hostAddressIsIP ? _hostIPAddress : _hostName;

                        NotifyOfPropertyChange(() => HostAddressIsIP);
                        NotifyOfPropertyChange(() => HostName);
                        NotifyOfPropertyChange(() => HostIPAddress);
                        NotifyOfPropertyChange(() => HostName);
                    }
                );
            }
        }

        public int Port
        {
            get
            {
                // Reports 0 while sending to the inbound connection; the action's stored port is
                // left as it was.
                return SendToInboundConnection ? 0 : _sendSocketAction.Port;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(Port, value,
                    settingValue =>
                    {
                        _sendSocketAction.Port = settingValue;
                        NotifyOfPropertyChange(() => Port);
                    }
                );
            }
        }

        public Dictionary<ActionTextEncoding, string> SocketEncodingList
        {
            get
            {
                // Built on first access with GetEncodingList(true); the serial-port integration
                // passes false for its own list.
                if (_socketEncodingList == null)
                {
                    _socketEncodingList = ActionTextEncodingHelper.GetEncodingList(true);
                }

                return _socketEncodingList;
            }
        }

        public KeyValuePair<ActionTextEncoding, string> SelectedSocketEncoding
        {
            get
            {
                // Single requires the action's encoding to appear exactly once in the list;
                // otherwise it throws InvalidOperationException.
                return SocketEncodingList.Single(p => p.Key == _sendSocketAction.Encoding);
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SelectedSocketEncoding, value,
                    settingValue =>
                    {
                        _sendSocketAction.Encoding = settingValue.Key;

                        NotifyOfPropertyChange(() => SelectedSocketEncoding);
                    }
                );
            }
        }

        public bool TerminateWhenDone
        {
            get
            {
                // The inverse of the action's KeepAlive flag.
                return !_sendSocketAction.KeepAlive;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(TerminateWhenDone, value,
                    settingValue =>
                    {
                        _sendSocketAction.KeepAlive = !settingValue;
                        NotifyOfPropertyChange(() => TerminateWhenDone);
                    }
                );
            }
        }

        public bool IsParentSocketIntegration
        {
            get
            {
                // True when the top-level integration that owns this action is a
                // SocketIntegration.
                return BackendHelper.FindRootIntegration(_sendSocketAction) is SocketIntegration;
            }
        }

        public bool SendToInboundConnection
        {
            get
            {
                return _sendSocketAction.SendToInboundConnection;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SendToInboundConnection, value,
                    settingValue =>
                    {
                        // The host name, IP address and port getters all read this flag, so each
                        // is re-notified.
                        _sendSocketAction.SendToInboundConnection = settingValue;
                        NotifyOfPropertyChange(() => SendToInboundConnection);
                        NotifyOfPropertyChange(() => HostName);
                        NotifyOfPropertyChange(() => HostIPAddress);
                        NotifyOfPropertyChange(() => Port);
                    }
                );
            }
        }

        public int SendTimeout
        {
            get
            {
                // While the timeout is disabled, this shows the remembered seconds instead of
                // deriving a value from the stored -1.
                return !CanSendTimeout ? _sendTimeout : _sendSocketAction.SendTimeout / 1000;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SendTimeout, value,
                    settingValue =>
                    {
                        _sendTimeout = settingValue;
                        // The action stores milliseconds, so 30 seconds becomes 30000.
                        _sendSocketAction.SendTimeout = _sendTimeout * 1000;

                        NotifyOfPropertyChange(() => SendTimeout);
                    }
                );
            }
        }

        public bool CanSendTimeout
        {
            get
            {
                return _sendSocketAction.SendTimeout > 0;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(CanSendTimeout, value,
                    settingValue =>
                    {
                        // Disabling stores -1 in the action; enabling writes back the remembered
                        // seconds, so 5 becomes 5000 ms.
                        _sendSocketAction.SendTimeout = settingValue ? _sendTimeout * 1000 : -1;
                        NotifyOfPropertyChange(() => CanSendTimeout);
                    }
                );
            }
        }

        public int SendBufferSize
        {
            get
            {
                return _sendSocketAction.SendBufferSize;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SendBufferSize, value,
                    settingValue =>
                    {
                        _sendSocketAction.SendBufferSize = settingValue;

                        NotifyOfPropertyChange(() => SendBufferSize);
                    }
                );
            }
        }

        public bool CanUseSocketEncoding
        {
            get
            {
                return _canUseSocketEncoding;
            }
            set
            {
                // This setter does not go through the undo path; it follows the data source's file
                // encoding. When the choice is re-enabled, SelectedSocketEncoding is re-notified
                // so the bound selection refreshes.
                _canUseSocketEncoding = value;

                NotifyOfPropertyChange(() => CanUseSocketEncoding);
                if (value)
                {
                    NotifyOfPropertyChange(() => SelectedSocketEncoding);
                }
            }
        }

        /// <summary>
        /// Method form of the HostAddressIsIP setter, so the change takes the same undo path.
        /// </summary>
        public void SetHostAddressIsIP(bool value)
        {
            HostAddressIsIP = value;
        }
        
        /// <summary>
        /// Seeds defaults after the wizard. It selects name mode with the local host name and
        /// readies the cached local IP for IP mode. It then copies protocol and port from a parent
        /// SocketIntegration and sends on its inbound connection, or uses a fixed port otherwise.
        /// </summary>
        public override void InitializeAfterWizard(Integration parentIntegtration)
        {
            // IP mode is switched off first, so the HostName setter writes the active address into
            // the action.
            HostAddressIsIP = false;
            HostName = _defaultLocalHostName;
            if (string.IsNullOrEmpty(_defaultLocalIP))
            {
                var ips = Utility.GetLocalHostIPAddressList();
                // Uses the first address from the local list, or a fixed fallback address when the
                // list is empty.
                _defaultLocalIP = ips.Count > 0 ? ips[0] : "127.0.0.1";
            }
            // Set directly, bypassing undo, and not written to the action, because name mode is
            // active.
            _hostIPAddress = _defaultLocalIP;
            SocketIntegration si;
            if ((si = parentIntegtration as SocketIntegration) != null)
            {
                Protocol = si.Protocol;
                Port = si.Port;
                SendToInboundConnection = true;
            }
            else
            {
                Port = 1024;
            }
        }

        public override string HelpIndex
        {
            get
            {
                // Help topic file shown for this action.
                return "Action_SendToNetworkSocket.htm";
            }
        }
    }
}
