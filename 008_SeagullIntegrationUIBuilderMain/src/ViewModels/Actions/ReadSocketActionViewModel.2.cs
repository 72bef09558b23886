/*
 * Backs an editing screen for a ReadSocketAction: each property reads from or writes to the
 * wrapped action and raises a change notification so bound controls refresh. Setters pass the old
 * value, the new value and an apply delegate to UndoRedoOperation.SubmitAndExecute rather than
 * assigning directly. Private fields cache the last values the user entered, so switching modes
 * (inbound connection, default interface, timeouts, response in a new connection) can blank the
 * action's field and later put the earlier entry back. The constructor seeds those caches from the
 * action and subscribes to the trigger-event view model and the parent socket integration.
 * InitializeAfterWizard then sets the protocol and inbound choice from the parent integration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Text;
using System.Net;
using Caliburn.Micro;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;
using Seagull.Framework.Serialization;
using Seagull.IntegrationUI.Builder.Main.Properties;
using System.Text.RegularExpressions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// The derived rules are the same in every path that changes these settings. Inbound reading
    /// forces TCP, port 1024 and an empty host. An empty host in the action means the default
    /// network interface. A timeout of 0 means it is turned off.
    /// </summary>
    public class ReadSocketActionViewModel : ActionViewModelBase
    {
        #region Fields

        /// <summary>
        /// Each property change is written to this object, and most getters read their value
        /// straight from it.
        /// </summary>
        readonly ReadSocketAction _readSocketAction;
        /// <summary>
        /// Holds the user's last choices. These stay set while the action holds forced or blanked
        /// values, so a mode can be switched back without losing what was typed.
        /// </summary>
        bool _readFromInboundConnection;
        SocketProtocol _protocol;
        int _port;
        bool _useDefaultNetworkInterface;
        string _hostIPAddress;
        List<string> _localHostIPAddressList;
        int _readTimeout;
        int _writeTimeout;
        bool _responseInNewConnection;
        bool _responseAddressIsIP;
        /// <summary>
        /// The response values start as an empty address and port -1, which is the state the action
        /// holds when no separate response connection is used.
        /// </summary>
        string _responseHostAddress = String.Empty;
        string _responseIPAddress = String.Empty;
        int _responsePort = -1;
        /// <summary>
        /// Built on first use by SocketEncodingList.
        /// </summary>
        Dictionary<ActionTextEncoding, string> _socketEncodingList;

        #endregion

        #region Constructor

        public ReadSocketActionViewModel(ReadSocketAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _readSocketAction = integrationAction;
            _readFromInboundConnection = _readSocketAction.ReadFromInboundConnection;
            _protocol = _readSocketAction.Protocol;
            _port = _readSocketAction.Port;

            // A null, empty or whitespace host in the action means the default interface. In that
            // case the first local address is still cached, so unticking the default option has a
            // ready value to write.
            _useDefaultNetworkInterface = String.IsNullOrWhiteSpace(_readSocketAction.HostIPAddress);
            if (!_useDefaultNetworkInterface)
                _hostIPAddress = _readSocketAction.HostIPAddress;
            else if (LocalHostIPAddressList != null && LocalHostIPAddressList.Count > 0)
                _hostIPAddress = LocalHostIPAddressList[0];

            // Timeouts are kept in milliseconds. A value of 0 or less in the action means the
            // timeout is off, but the cache falls back to 1000 so that turning it on later gives
            // one second. Example: action ReadTimeout 0 gives _readTimeout 1000, CanUseReadTimeout
            // false, and ReadTimeout shows 1.
            _readTimeout = _readSocketAction.ReadTimeout > 0 ? _readSocketAction.ReadTimeout : 1000;
            _writeTimeout = _readSocketAction.WriteTimeout > 0 ? _readSocketAction.WriteTimeout : 1000;

            _responseInNewConnection = (!String.IsNullOrEmpty(_readSocketAction.ResponseAddress) && _readSocketAction.ResponsePort > 0);
            IPAddress dummy;
            _responseAddressIsIP = (!String.IsNullOrEmpty(_readSocketAction.ResponseAddress) && IPAddress.TryParse(_readSocketAction.ResponseAddress, out dummy));
            if (_responseAddressIsIP)
                _responseIPAddress = _readSocketAction.ResponseAddress;

            // The host cache takes the stored address only when it is a host name in use.
            // Otherwise the local machine's host name is used as the value to offer if host mode
            // is chosen later.
            _responseHostAddress = (_responseInNewConnection && !_responseAddressIsIP) ? _readSocketAction.ResponseAddress : Dns.GetHostName();
            _responsePort = _readSocketAction.ResponsePort;

            //Trigger event views
            TriggerDataEventViewModel = new TriggerDataEventViewModel(_readSocketAction.TriggerEvent, _readSocketAction.Protocol != SocketProtocol.UDP);
            TriggerDataEventViewModel.PropertyChanged += (s, e) =>
            {
                // Copies the chosen trigger event back into the action whenever the selection
                // changes.
                if (e.PropertyName == Utility.GetPropertyName<TriggerDataEventItem>(() => TriggerDataEventViewModel.SelectedTriggerDataEventItem))
                    _readSocketAction.TriggerEvent = (s as TriggerDataEventViewModel).SelectedTriggerDataEventItem.DataEvent;
            };

            //Property changed event hook up
            var socketIntegrationViewModel = integrationViewModel as SocketIntegrationViewModel;
            if (socketIntegrationViewModel != null)
            {
                // When the parent integration's protocol changes, the inbound choice is kept only
                // if the parent is TCP. Protocol, port and host are then worked out again from the
                // caches. These writes go to the action directly, not through the undo path.
                socketIntegrationViewModel.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == Utility.GetPropertyName<SocketProtocol>(() => socketIntegrationViewModel.SocketProtocol))
                    {
                        NotifyOfPropertyChange(() => IsParentTCPSocketIntegration);
                        _readSocketAction.ReadFromInboundConnection = IsParentTCPSocketIntegration ? _readFromInboundConnection : false;
                        _readSocketAction.Protocol = ReadFromInboundConnection ? SocketProtocol.TCP : _protocol;
                        // Inbound reading fixes the port at 1024. When inbound is off, the cached
                        // _port, _protocol and _hostIPAddress are written back.
                        _readSocketAction.Port = ReadFromInboundConnection ? 1024 : _port;
                        _readSocketAction.HostIPAddress = UseDefaultNetworkInterface || ReadFromInboundConnection ? String.Empty : _hostIPAddress;
                        NotifyOfPropertyChange(() => ReadFromInboundConnection);
                        NotifyOfPropertyChange(() => Protocol);
                        NotifyOfPropertyChange(() => Port);
                        NotifyOfPropertyChange(() => HostIPAddress);
                        TriggerDataEventViewModel.ShowDisconnectEventData(Protocol != SocketProtocol.UDP);
                    }
                };
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A socket parent whose protocol is not UDP starts the action as TCP reading from the
        /// inbound connection; any other parent keeps the action's protocol with inbound off.
        /// Protocol is set first, so the TCP value also lands in the _protocol cache. Both
        /// assignments go through the property setters.
        /// </summary>
        public override void InitializeAfterWizard(Integration parentIntegtration)
        {
            var socketIntegration = parentIntegtration as SocketIntegration;
            if (socketIntegration != null && socketIntegration.Protocol != SocketProtocol.UDP)
            {
                Protocol = SocketProtocol.TCP;
                ReadFromInboundConnection = true;
            }
            else
            {
                Protocol = _readSocketAction.Protocol;
                ReadFromInboundConnection = false;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Looks up the root integration on each read. Only a SocketIntegration whose protocol is
        /// TCP gives true.
        /// </summary>
        public bool IsParentTCPSocketIntegration
        {
            get
            {
                var rootIntegration = _readSocketAction.FindRootIntegration() as SocketIntegration;
                return (rootIntegration != null && rootIntegration.Protocol == SocketProtocol.TCP);
            }
        }

        /// <summary>
        /// Within the apply delegate, the action's flag is written before the protocol, port and
        /// host lines run. This order matters because those lines read ReadFromInboundConnection,
        /// which comes from the action.
        /// </summary>
        public bool ReadFromInboundConnection
        {
            get { return _readSocketAction.ReadFromInboundConnection; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ReadFromInboundConnection, value, settingValue =>
                {
                    _readFromInboundConnection = settingValue;
                    _readSocketAction.ReadFromInboundConnection = _readFromInboundConnection;
                    _readSocketAction.Protocol = ReadFromInboundConnection ? SocketProtocol.TCP : _protocol;
                    _readSocketAction.Port = ReadFromInboundConnection ? 1024 : _port;
                    _readSocketAction.HostIPAddress = UseDefaultNetworkInterface || ReadFromInboundConnection ? String.Empty : _hostIPAddress;
                    NotifyOfPropertyChange(() => ReadFromInboundConnection);
                    NotifyOfPropertyChange(() => Protocol);
                    NotifyOfPropertyChange(() => HostIPAddress);
                    NotifyOfPropertyChange(() => Port);
                    TriggerDataEventViewModel.ShowDisconnectEventData(Protocol != SocketProtocol.UDP);
                });
            }
        }

        /// <summary>
        /// Updating _protocol as well as the action means leaving inbound mode brings back this
        /// choice rather than TCP.
        /// </summary>
        public SocketProtocol Protocol
        {
            get { return _readSocketAction.Protocol; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.Protocol, value, settingValue =>
                {
                    _protocol = settingValue;
                    _readSocketAction.Protocol = _protocol;
                    NotifyOfPropertyChange(() => Protocol);
                    TriggerDataEventViewModel.ShowDisconnectEventData(Protocol != SocketProtocol.UDP);
                });
            }
        }

        public int Port
        {
            get { return _readSocketAction.Port; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.Port, value, settingValue =>
                {
                    _port = settingValue;
                    _readSocketAction.Port = _port;
                    NotifyOfPropertyChange(() => Port);
                });
            }
        }

        /// <summary>
        /// Only the action's host is blanked here. _hostIPAddress keeps the typed address, so
        /// turning the option off writes it back.
        /// </summary>
        public bool UseDefaultNetworkInterface
        {
            get { return _useDefaultNetworkInterface; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.UseDefaultNetworkInterface, value, settingValue =>
                    {
                        _useDefaultNetworkInterface = settingValue;
                        _readSocketAction.HostIPAddress = UseDefaultNetworkInterface || ReadFromInboundConnection ? String.Empty : _hostIPAddress;
                        NotifyOfPropertyChange(() => UseDefaultNetworkInterface);
                        NotifyOfPropertyChange(() => HostIPAddress);
                    });
            }
        }

        /// <summary>
        /// The getter returns the action's value, so it shows empty while the default interface or
        /// inbound mode is on.
        /// </summary>
        public string HostIPAddress
        {
            get { return _readSocketAction.HostIPAddress; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.HostIPAddress, value, settingValue =>
                {
                    _hostIPAddress = settingValue;
                    _readSocketAction.HostIPAddress = _hostIPAddress;
                    NotifyOfPropertyChange(() => HostIPAddress);
                });
            }
        }

        /// <summary>
        /// Filled on first read and reused after that. The constructor reads it only when the
        /// default interface is in use.
        /// </summary>
        public IList<string> LocalHostIPAddressList
        {
            get
            {
                if (_localHostIPAddressList == null)
                    _localHostIPAddressList = Utility.GetLocalHostIPAddressList();
                return _localHostIPAddressList;
            }
        }

        /// <summary>
        /// Enabled state is derived from the action holding a positive value. Turning the timeout
        /// off writes 0 but leaves _readTimeout alone, so turning it on restores the old length.
        /// </summary>
        public bool CanUseReadTimeout
        {
            get { return _readSocketAction.ReadTimeout > 0; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.CanUseReadTimeout, value, settingValue =>
                {
                    _readSocketAction.ReadTimeout = settingValue ? _readTimeout : 0;
                    NotifyOfPropertyChange(() => CanUseReadTimeout);
                });
            }
        }

        /// <summary>
        /// Shown in whole seconds using integer division, so 2500 ms displays as 2. Entering 3
        /// stores 3000 in both the cache and the action.
        /// </summary>
        public int ReadTimeout
        {
            get { return _readTimeout / 1000; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ReadTimeout, value, settingValue =>
                    {
                        _readTimeout = settingValue * 1000;
                        _readSocketAction.ReadTimeout = _readTimeout;
                        NotifyOfPropertyChange(() => ReadTimeout);
                    });
            }
        }

        /// <summary>
        /// Works the same way as CanUseReadTimeout, using the write timeout and _writeTimeout.
        /// </summary>
        public bool CanUseWriteTimeout
        {
            get { return _readSocketAction.WriteTimeout > 0; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.CanUseWriteTimeout, value, settingValue =>
                {
                    _readSocketAction.WriteTimeout = settingValue ? _writeTimeout : 0;
                    NotifyOfPropertyChange(() => CanUseWriteTimeout);
                });
            }
        }

        /// <summary>
        /// Seconds in the UI map to milliseconds in storage, as with ReadTimeout.
        /// </summary>
        public int WriteTimeout
        {
            get { return _writeTimeout / 1000; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.WriteTimeout, value, settingValue =>
                {
                    _writeTimeout = settingValue * 1000;
                    _readSocketAction.WriteTimeout = _writeTimeout;
                    NotifyOfPropertyChange(() => WriteTimeout);
                });
            }
        }

        /// <summary>
        /// Converts between the plain string used by the editor and the action's SerializableString
        /// type, in both directions.
        /// </summary>
        public string WelcomeMessage
        {
            get { return (string)_readSocketAction.WelcomeMessage; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.WelcomeMessage, value, settingValue =>
                    {
                        _readSocketAction.WelcomeMessage = (SerializableString)settingValue;
                        NotifyOfPropertyChange(() => WelcomeMessage);
                    });
            }
        }

        public string ResponseMessage
        {
            get { return (string)_readSocketAction.ResponseMessage; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ResponseMessage, value, settingValue =>
                    {
                        _readSocketAction.ResponseMessage = (SerializableString)settingValue;
                        NotifyOfPropertyChange(() => ResponseMessage);
                    });
            }
        }

        /// <summary>
        /// Turning this off clears the action's address and sets the port to -1. Turning it on
        /// writes the cached IP or host address, plus the cached port. All three dependent getters
        /// are notified because their results depend on this flag.
        /// </summary>
        public bool ResponseInNewConnection
        {
            get { return _responseInNewConnection; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_responseInNewConnection, value, settingValue =>
                    {
                        _responseInNewConnection = settingValue;
                        if (!_responseInNewConnection)
                        {
                            _readSocketAction.ResponseAddress = String.Empty;
                            _readSocketAction.ResponsePort = -1;
                        }
                        else
                        {
                            _readSocketAction.ResponseAddress = _responseAddressIsIP ? _responseIPAddress : _responseHostAddress;
                            _readSocketAction.ResponsePort = _responsePort;
                        }
                        NotifyOfPropertyChange(() => ResponseInNewConnection);
                        NotifyOfPropertyChange(() => ResponseHostAddress);
                        NotifyOfPropertyChange(() => ResponseIPAddress);
                        NotifyOfPropertyChange(() => ResponsePort);
                    });
            }
        }

        /// <summary>
        /// Chooses which cached address, IP or host, goes into the action. Neither cache is
        /// cleared, so switching back and forth keeps both entries.
        /// </summary>
        public bool ResponseAddressIsIP
        {
            get { return _responseAddressIsIP; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ResponseAddressIsIP, value, settingValue =>
                    {
                        _responseAddressIsIP = settingValue;
                        _readSocketAction.ResponseAddress = _responseAddressIsIP ? _responseIPAddress : _responseHostAddress;
                        NotifyOfPropertyChange(() => ResponseAddressIsIP);
                        NotifyOfPropertyChange(() => ResponseHostAddress);
                        NotifyOfPropertyChange(() => ResponseIPAddress);
                    });
            }
        }

        /// <summary>
        /// Returns empty unless a new connection is on and host mode is chosen. Example: on with
        /// ResponseAddressIsIP false shows the cached host; off shows empty even if a host is
        /// cached.
        /// </summary>
        public string ResponseHostAddress
        {
            get { return (!ResponseInNewConnection || _responseAddressIsIP) ? String.Empty : _responseHostAddress; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ResponseHostAddress, value, settingValue =>
                    {
                        _readSocketAction.ResponseAddress = settingValue;
                        _responseHostAddress = settingValue;
                        NotifyOfPropertyChange(() => ResponseHostAddress);
                    });
            }
        }

        /// <summary>
        /// This is the mirror of ResponseHostAddress and shows the cached IP only in IP mode. The
        /// setter updates both the action and the IP cache.
        /// </summary>
        public string ResponseIPAddress
        {
            get { return (!ResponseInNewConnection || !_responseAddressIsIP) ? String.Empty : _responseIPAddress; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_responseIPAddress, value, settingValue =>
                    {
                        _readSocketAction.ResponseAddress = settingValue;
                        _responseIPAddress = settingValue;
                        NotifyOfPropertyChange(() => ResponseIPAddress);
                    });
            }
        }

        /// <summary>
        /// Returns -1 while no separate response connection is used, which matches the value the
        /// action holds in that case.
        /// </summary>
        public int ResponsePort
        {
            get { return (!ResponseInNewConnection) ? -1 : _responsePort; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ResponsePort, value, settingValue =>
                    {
                        _responsePort = settingValue;
                        _readSocketAction.ResponsePort = settingValue;
                        NotifyOfPropertyChange(() => ResponsePort);
                    });
            }
        }

        /// <summary>
        /// Built once, without the auto-detect option.
        /// </summary>
        public Dictionary<ActionTextEncoding, string> SocketEncodingList
        {
            get
            {
                if (_socketEncodingList == null)
                    _socketEncodingList = ActionTextEncodingHelper.GetEncodingList(includeAutoDetectOption: false);
                return _socketEncodingList;
            }
        }

        public KeyValuePair<ActionTextEncoding, string> SelectedEncoding
        {
            // Single throws InvalidOperationException if the action's encoding matches no entry,
            // or more than one entry, in SocketEncodingList.
            get { return SocketEncodingList.Single(p => p.Key == _readSocketAction.Encoding); }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.SelectedEncoding, value, settingValue =>
                {
                    _readSocketAction.Encoding = settingValue.Key;
                    NotifyOfPropertyChange(() => SelectedEncoding);
                });
            }
        }

        /// <summary>
        /// Created in the constructor, which also keeps it in step with the parent protocol through
        /// ShowDisconnectEventData calls.
        /// </summary>
        public TriggerDataEventViewModel TriggerDataEventViewModel { get; private set; }

        /// <summary>
        /// The content data settings are read from and written to the action's ContentData object.
        /// </summary>
        public ContentDataType ContentDataType
        {
            get { return _readSocketAction.ContentData.ContentDataType; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_readSocketAction.ContentData.ContentDataType, value, settingValue =>
                    {
                        _readSocketAction.ContentData.ContentDataType = settingValue;
                        NotifyOfPropertyChange(() => ContentDataType);
                    });
            }
        }

        public bool DataInSoapMessage
        {
            get { return _readSocketAction.ContentData.DataInSoapMessage; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.DataInSoapMessage, value, settingValue =>
                {
                    _readSocketAction.ContentData.DataInSoapMessage = settingValue;
                    NotifyOfPropertyChange(() => DataInSoapMessage);
                });
            }
        }

        /// <summary>
        /// The getter passes the stored name through ValidateVariableFormat. The setter passes the
        /// entry through ValidateVariableName before storing it, so the stored form and the shown
        /// form can differ.
        /// </summary>
        public string DataContentVariableName
        {
            get { return VariableNameHelper.ValidateVariableFormat(_readSocketAction.DataContentVariable); }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.DataContentVariableName, value, settingValue =>
                {
                    _readSocketAction.DataContentVariable = VariableNameHelper.ValidateVariableName(settingValue);
                    NotifyOfPropertyChange(() => DataContentVariableName);
                });
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Lets the view set the address mode through a method call. It still goes through the
        /// property setter and so through the undo path.
        /// </summary>
        public void SetResponseAddressIsIP(bool value)
        {
            ResponseAddressIsIP = value;
        }

        /// <summary>
        /// Turns off the default-interface option through its setter, so the cached host address is
        /// written back to the action unless inbound mode is on.
        /// </summary>
        public void ResetUseDefaultNetwork()
        {
            UseDefaultNetworkInterface = false;
        }

        /// <summary>
        /// Empty input is accepted. Other input must match the "IPAddressRegEx" pattern from the
        /// application resources; otherwise it is marked as a critical error with the
        /// invalid-address message. The regex is built again on each call.
        /// </summary>
        public void ValidateIPAddress(ValidationEventArgs e)
        {
            if (String.IsNullOrEmpty((string)e.Value))
                return;

            var regex = new Regex(Application.Current.FindResource("IPAddressRegEx") as string);
            if (!regex.IsMatch((string)e.Value))
            {
                e.IsValid = false;
                e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                e.ErrorContent = Resources.SocketIntegration_InvalidIPAddress;
            }
        }

        #endregion

        #region ActionViewModelBase

        /// <summary>
        /// Names the help topic page opened for this action.
        /// </summary>
        public override string HelpIndex
        {
            get { return "Action_ReadFromNetworkSocket.htm"; }
        }
        #endregion
    }
}
