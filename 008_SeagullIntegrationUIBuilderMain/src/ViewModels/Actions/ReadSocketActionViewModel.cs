/*
 * Exposes a ReadSocketAction's settings to the builder UI, and each property setter routes its
 * change through UndoRedoOperation.SubmitAndExecute, which writes the model and raises change
 * notifications. Private fields keep the last values the user chose for protocol, port, host
 * address, timeouts and response address, so that switching modes, such as reading from the
 * inbound connection or turning a timeout off, can restore them later. The constructor fills these
 * fields from the model and subscribes to protocol changes on the parent socket integration,
 * recomputing the settings that depend on inbound reading. InitializeAfterWizard picks starting
 * values from the parent integration's protocol. A nested TriggerDataEventViewModel is told
 * whether disconnect events apply, which is only for protocols other than UDP.
 */
using DevExpress.XtraEditors.DXErrorProvider;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Management.BuilderActionViewModel;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using Seagull.Framework.Serialization;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class ReadSocketActionViewModel : ActionViewModelBase
    {
        /// <summary>
        /// Backing action model; most getters read it directly, so it holds what will actually be
        /// saved.
        /// </summary>
        ReadSocketAction _readSocketAction;
        /// <summary>
        /// The user's own inbound choice, kept apart from the model because the model value is
        /// forced to false whenever the parent is not a TCP listener; it is restored when the
        /// parent switches back.
        /// </summary>
        bool _readFromInboundConnection;
        /// <summary>
        /// The user's protocol and port, restored when inbound reading is turned off, since inbound
        /// mode overwrites the model with TCPListener and SocketIntegration.DefaultPort.
        /// </summary>
        SocketProtocol _protocol;
        int _port;

        /// <summary>
        /// When true the model's HostIPAddress is empty; _hostIPAddress keeps the last chosen
        /// address so it can be written back.
        /// </summary>
        bool _useDefaultNetworkInterface;
        string _hostIPAddress;
        List<string> _localHostIPAddressList;

        /// <summary>
        /// Timeouts in milliseconds, kept even while the model's timeout is 0 (disabled) so
        /// re-enabling restores the value.
        /// </summary>
        int _readTimeout;
        int _writeTimeout;

        /// <summary>
        /// Host name and IP address are cached separately so toggling between the two modes brings
        /// back each one; a response port of -1 means no response connection.
        /// </summary>
        bool _responseInNewConnection;
        bool _responseAddressIsIP;
        string _responseHostAddress = string.Empty;
        string _responseIPAddress = string.Empty;
        int _responsePort = -1;

        public ReadSocketActionViewModel(ReadSocketAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _readSocketAction = integrationAction;

            _readFromInboundConnection = _readSocketAction.ReadFromInboundConnection;
            _protocol = _readSocketAction.Protocol;
            _port = _readSocketAction.Port;

            // An empty or whitespace host means the default interface; the cache is then prefilled
            // with the first local address, if there is one, so unchecking the option has a value
            // ready.
            _useDefaultNetworkInterface = string.IsNullOrWhiteSpace(_readSocketAction.HostIPAddress);
            if (!_useDefaultNetworkInterface)
                _hostIPAddress = _readSocketAction.HostIPAddress;
            else if (LocalHostIPAddressList != null && LocalHostIPAddressList.Count > 0)
                _hostIPAddress = LocalHostIPAddressList[0];

            // A non-positive model timeout means disabled; the cache then gets 1000 ms, e.g.
            // ReadTimeout 0 gives CanUseReadTimeout false and the UI shows 1.
            _readTimeout = _readSocketAction.ReadTimeout > 0 ? _readSocketAction.ReadTimeout : 1000; // 1s
            _writeTimeout = _readSocketAction.WriteTimeout > 0 ? _readSocketAction.WriteTimeout : 1000; // 1s

            // Both a non-empty address and a port above 0 are needed, e.g. address "host" with
            // port 0 gives false.
            _responseInNewConnection = !string.IsNullOrEmpty(_readSocketAction.ResponseAddress) && _readSocketAction.ResponsePort > 0;
            IPAddress ip;
            _responseAddressIsIP = !string.IsNullOrEmpty(_readSocketAction.ResponseAddress) && IPAddress.TryParse(_readSocketAction.ResponseAddress, out ip);
            if (_responseAddressIsIP)
                _responseIPAddress = _readSocketAction.ResponseAddress;
            // A non-IP address in use is kept; otherwise the local machine's host name from
            // Dns.GetHostName becomes the prefill for host-name mode.
            _responseHostAddress = _responseInNewConnection && !_responseAddressIsIP ? _readSocketAction.ResponseAddress : System.Net.Dns.GetHostName();
            // Copied even when no response connection is in use; the ResponsePort getter hides it
            // in that case.
            _responsePort = _readSocketAction.ResponsePort;
            // The second argument shows disconnect events only for non-UDP protocols.
            TriggerDataEventViewModel = new TriggerDataEventViewModel(_readSocketAction.TriggerEvent, _readSocketAction.Protocol != SocketProtocol.UDP);
            TriggerDataEventViewModel.PropertyChanged += (s, e) =>
            {
                // The selected trigger event goes straight into the model, outside
                // UndoRedoOperation.
                if (e.PropertyName == Utility.GetPropertyName(() => TriggerDataEventViewModel.SelectedTriggerDataEventItem))
                    _readSocketAction.TriggerEvent = (s as TriggerDataEventViewModel).SelectedTriggerDataEventItem.DataEvent;
            };

            // Without a SocketIntegrationViewModel parent there is no subscription, and parent
            // protocol changes are not tracked.
            var socketIntegrationViewModel = integrationViewModel as SocketIntegrationViewModel;
            if (socketIntegrationViewModel != null)
            {
                socketIntegrationViewModel.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == Utility.GetPropertyName(() => socketIntegrationViewModel.SocketProtocol))
                        {
                            // Notify all refer the changes of subscription and control properties.
                            NotifyOfPropertyChange(() => IsParentTCPSocketIntegration);

                            // ReadFromInboundConnection is written first because the following
                            // lines read the ReadFromInboundConnection property, which returns
                            // this model value. If the parent stops being a TCP listener, inbound
                            // reading is forced off while _readFromInboundConnection keeps the
                            // user's choice for a later switch back. These writes do not go
                            // through UndoRedoOperation.
                            _readSocketAction.ReadFromInboundConnection = IsParentTCPSocketIntegration ? _readFromInboundConnection : false;
                            _readSocketAction.Protocol = ReadFromInboundConnection ? SocketProtocol.TCPListener : _protocol;
                            _readSocketAction.Port = ReadFromInboundConnection ? SocketIntegration.DefaultPort : _port;
                            _readSocketAction.HostIPAddress = UseDefaultNetworkInterface || ReadFromInboundConnection ? string.Empty : _hostIPAddress;
                            NotifyOfPropertyChange(() => ReadFromInboundConnection);
                            NotifyOfPropertyChange(() => Protocol);
                            NotifyOfPropertyChange(() => Port);
                            NotifyOfPropertyChange(() => HostIPAddress);
                            TriggerDataEventViewModel.ShowDisconnectEventData(Protocol != SocketProtocol.UDP);
                        }
                    };
            }
        }

        /// <summary>
        /// A non-UDP socket parent leads to TCPListener with inbound reading and the parent's
        /// encoding; otherwise the model's protocol is kept and inbound reading is disabled.
        /// Protocol is set before ReadFromInboundConnection, so _protocol becomes TCPListener and
        /// is the protocol restored if inbound reading is later turned off.
        /// </summary>
        public override void InitializeAfterWizard(global::BarTender.Services.Integrations.Integration parentIntegtration)
        {
            var socketIntegration = parentIntegtration as SocketIntegration;
            if (socketIntegration != null && socketIntegration.Protocol != SocketProtocol.UDP)
            {
                Protocol = SocketProtocol.TCPListener;
                ReadFromInboundConnection = true;
                _readSocketAction.Encoding = socketIntegration.Encoding;
            }
            else
            {
                Protocol = _readSocketAction.Protocol;
                ReadFromInboundConnection = false;
            }
        }

        public bool IsParentTCPSocketIntegration
        {
            get
            {
                // Looked up from the root integration on each read; true only when the root is a
                // SocketIntegration whose protocol is TCPListener.
                var parentIntegration = BackendHelper.FindRootIntegration(_readSocketAction) as SocketIntegration;
                return parentIntegration != null && parentIntegration.Protocol == SocketProtocol.TCPListener;
            }
        }

        public bool ReadFromInboundConnection
        {
            get { return _readSocketAction.ReadFromInboundConnection; }
            set
            {
                // The current and requested values go to SubmitAndExecute with a lambda that
                // rebuilds every dependent model field from settingValue and the cached fields.
                UndoRedoOperation.SubmitAndExecute(ReadFromInboundConnection, value, settingValue =>
                {
                    _readFromInboundConnection = settingValue;
                    _readSocketAction.ReadFromInboundConnection = _readFromInboundConnection;
                    // Inbound true gives TCPListener, SocketIntegration.DefaultPort and an empty
                    // host; false restores _protocol, _port and _hostIPAddress, unless the default
                    // interface is selected.
                    _readSocketAction.Protocol = ReadFromInboundConnection ? SocketProtocol.TCPListener : _protocol;
                    _readSocketAction.Port = ReadFromInboundConnection ? SocketIntegration.DefaultPort : _port;
                    _readSocketAction.HostIPAddress = UseDefaultNetworkInterface || ReadFromInboundConnection ? string.Empty : _hostIPAddress;
                    NotifyOfPropertyChange(() => ReadFromInboundConnection);
                    NotifyOfPropertyChange(() => Protocol);
                    NotifyOfPropertyChange(() => HostIPAddress);
                    NotifyOfPropertyChange(() => Port);
                    // Protocol here reads the model value just written above.
                    TriggerDataEventViewModel.ShowDisconnectEventData(Protocol != SocketProtocol.UDP);
                });
            }
        }

        public SocketProtocol Protocol
        {
            get { return _readSocketAction.Protocol; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(Protocol, value, settingValue =>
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
                UndoRedoOperation.SubmitAndExecute(Port, value, settingValue =>
                {
                    // Stored as given; this setter does no range check.
                    _port = settingValue;
                    _readSocketAction.Port = _port;
                    NotifyOfPropertyChange(() => Port);
                });
            }
        }

        public bool UseDefaultNetworkInterface
        {
            get { return _useDefaultNetworkInterface; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(UseDefaultNetworkInterface, value, settingValue =>
                {
                    _useDefaultNetworkInterface = settingValue;
                    // The host is cleared when the default interface or inbound reading is in use;
                    // otherwise the cached address is written back.
                    _readSocketAction.HostIPAddress = UseDefaultNetworkInterface || ReadFromInboundConnection ? string.Empty : _hostIPAddress;
                    NotifyOfPropertyChange(() => UseDefaultNetworkInterface);
                    NotifyOfPropertyChange(() => HostIPAddress);
                });
            }
        }

        public string HostIPAddress
        {
            // Reads the model, so it shows empty in default-interface or inbound mode even while
            // _hostIPAddress holds an address.
            get { return _readSocketAction.HostIPAddress; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(HostIPAddress, value, settingValue =>
                {
                    _hostIPAddress = settingValue;
                    _readSocketAction.HostIPAddress = _hostIPAddress;
                    NotifyOfPropertyChange(() => HostIPAddress);
                });
            }
        }

        public IList<string> LocalHostIPAddressList
        {
            get
            {
                // Filled once per instance; later changes to the machine's addresses are not
                // picked up.
                if (_localHostIPAddressList == null)
                    _localHostIPAddressList = Utility.GetLocalHostIPAddressList();

                return _localHostIPAddressList;
            }
        }

        public bool CanUseReadTimeout
        {
            // Derived from the model value; 0 or less counts as disabled.
            get { return _readSocketAction.ReadTimeout > 0; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(CanUseReadTimeout, value, settingValue =>
                {
                    // Disabling writes 0 but leaves _readTimeout alone, so re-enabling restores
                    // e.g. 5000 ms.
                    _readSocketAction.ReadTimeout = settingValue ? _readTimeout : 0;
                    NotifyOfPropertyChange(() => CanUseReadTimeout);
                });
            }
        }

        // Note: ReadTimeout in Action model is in millisecond, but UI show the value in second.
        public int ReadTimeout
        {
            // Integer division, so 1500 ms shows as 1; the setter multiplies, so 3 becomes 3000. A
            // positive value written here also makes CanUseReadTimeout read true, since that
            // property reads the model.
            get { return _readTimeout / 1000; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(ReadTimeout, value, settingValue =>
                {
                    _readTimeout = settingValue * 1000;
                    _readSocketAction.ReadTimeout = _readTimeout;
                    NotifyOfPropertyChange(() => ReadTimeout);
                });
            }
        }

        public bool CanUseWriteTimeout
        {
            get { return _readSocketAction.WriteTimeout > 0; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(CanUseWriteTimeout, value, settingValue =>
                {
                    _readSocketAction.WriteTimeout = settingValue ? _writeTimeout : 0;
                    NotifyOfPropertyChange(() => CanUseWriteTimeout);
                });
            }
        }

        // Note: WriteTimeout in Action model is in millisecond, but UI show the value in second.
        public int WriteTimeout
        {
            // Same seconds-to-milliseconds conversion as ReadTimeout, e.g. 2 is stored as 2000.
            get { return _writeTimeout / 1000; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(WriteTimeout, value, settingValue =>
                {
                    _writeTimeout = settingValue * 1000;
                    _readSocketAction.WriteTimeout = _writeTimeout;
                    NotifyOfPropertyChange(() => WriteTimeout);
                });
            }
        }

        public string WelcomeMessage
        {
            get { return _readSocketAction.WelcomeMessage; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(WelcomeMessage, value, settingValue =>
                {
                    _readSocketAction.WelcomeMessage = settingValue;
                    NotifyOfPropertyChange(() => WelcomeMessage);
                });
            }
        }

        public string ResponseMessage
        {
            get { return _readSocketAction.ResponseMessage; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(ResponseMessage, value, settingValue =>
                {
                    _readSocketAction.ResponseMessage = settingValue;
                    NotifyOfPropertyChange(() => ResponseMessage);
                });
            }
        }

        public bool ResponseInNewConnection
        {
            get { return _responseInNewConnection; }
            set
            {
                // Turning this off clears the model address and sets the port to -1, but the
                // cached fields stay, so turning it back on writes the address that matches
                // _responseAddressIsIP and the cached port.
                UndoRedoOperation.SubmitAndExecute(_responseInNewConnection, value, settingValue =>
                {
                    _responseInNewConnection = settingValue;
                    if (!_responseInNewConnection)
                    {
                        _readSocketAction.ResponseAddress = string.Empty;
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

        public bool ResponseAddressIsIP
        {
            get { return _responseAddressIsIP; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(ResponseAddressIsIP, value, settingValue =>
                    {
                        _responseAddressIsIP = settingValue;
                        // The model receives whichever cached address matches the new mode, host
                        // name or IP.
                        _readSocketAction.ResponseAddress = _responseAddressIsIP ? _responseIPAddress : _responseHostAddress;
                        NotifyOfPropertyChange(() => ResponseAddressIsIP);
                        NotifyOfPropertyChange(() => ResponseHostAddress);
                        NotifyOfPropertyChange(() => ResponseIPAddress);
                    });
            }
        }
        public string ResponseHostAddress
        {
            get
            {
                // Returns empty unless a response connection is on and host-name mode is active,
                // so only one of the two address fields ever shows a value.
                if (!ResponseInNewConnection || _responseAddressIsIP)
                    return string.Empty;

                return _responseHostAddress;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(ResponseHostAddress, value, settingValue =>
                {
                    // Model and cache are both updated, so toggling to IP mode and back brings
                    // this host name back.
                    _readSocketAction.ResponseAddress = settingValue;
                    _responseHostAddress = settingValue;
                    NotifyOfPropertyChange(() => ResponseHostAddress);
                });
            }
        }
        public string ResponseIPAddress
        {
            get
            {
                if (!ResponseInNewConnection || !_responseAddressIsIP)
                    return string.Empty;

                return _responseIPAddress;
            }
            set
            {
                // The old value handed over is the cached field rather than the getter, which may
                // return empty.
                UndoRedoOperation.SubmitAndExecute(_responseIPAddress, value, settingValue =>
                {
                    _readSocketAction.ResponseAddress = settingValue;
                    _responseIPAddress = settingValue;
                    NotifyOfPropertyChange(() => ResponseIPAddress);
                });
            }
        }

        public int ResponsePort
        {
            get
            {
                // Returns -1 while off, the same value ResponseInNewConnection writes into the
                // model.
                if (!ResponseInNewConnection)
                    return -1;

                return _responsePort;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(ResponsePort, value, settingValue =>
                {
                    _responsePort = settingValue;
                    _readSocketAction.ResponsePort = settingValue;
                    NotifyOfPropertyChange(() => ResponsePort);
                });
            }
        }

        Dictionary<ActionTextEncoding, string> _socketEncodingList;
        public Dictionary<ActionTextEncoding, string> SocketEncodingList
        {
            get
            {
                if (_socketEncodingList == null)
                    _socketEncodingList = ActionTextEncodingHelper.GetEncodingList(false);

                return _socketEncodingList;
            }
        }

        public KeyValuePair<ActionTextEncoding, string> SelectedEncoding
        {
            // LINQ Single throws if the model's encoding does not match exactly one key in the
            // list.
            get { return SocketEncodingList.Single(p => p.Key == _readSocketAction.Encoding); }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SelectedEncoding, value, settingValue =>
                {
                    _readSocketAction.Encoding = settingValue.Key;
                    NotifyOfPropertyChange(() => SelectedEncoding);
                });
            }
        }

        public TriggerDataEventViewModel TriggerDataEventViewModel { get; private set; }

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
                UndoRedoOperation.SubmitAndExecute(DataInSoapMessage, value, settingValue =>
                {
                    _readSocketAction.ContentData.DataInSoapMessage = settingValue;
                    NotifyOfPropertyChange(() => DataInSoapMessage);
                });
            }
        }

        public string DataContentVariableName
        {
            // The model keeps the result of ValidateVariableName, and the getter formats it with
            // ValidateVariableFormat.
            get { return _readSocketAction.DataContentVariable.ValidateVariableFormat(); }
            set
            {
                UndoRedoOperation.SubmitAndExecute(DataContentVariableName, value, settingValue =>
                {
                    _readSocketAction.DataContentVariable = settingValue.ValidateVariableName();
                    NotifyOfPropertyChange(() => DataContentVariableName);
                });
            }
        }

        /// <summary>
        /// Goes through the property setter, so the change is recorded by UndoRedoOperation like
        /// any other edit.
        /// </summary>
        public void SetResponseAddressIsIP(bool value)
        {
            ResponseAddressIsIP = value;
        }

        /// <summary>
        /// Goes through the property setter, so clearing the default-interface option restores the
        /// cached host address.
        /// </summary>
        public void ResetUseDefaultNetwork()
        {
            UseDefaultNetworkInterface = false;
        }

        public void ValidateIPAddress(DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            // An empty value passes validation; a value that does not match the application
            // resource "IPAddressRegEx" is marked as a critical error with a localized message.
            if (string.IsNullOrEmpty(e.Value as string))
                return;

            var regEx = new System.Text.RegularExpressions.Regex(System.Windows.Application.Current.FindResource("IPAddressRegEx") as string);
            if (!regEx.IsMatch(e.Value as string))
            {
                e.IsValid = false;
                e.ErrorType = ErrorType.Critical;
                e.ErrorContent = Resources.SocketIntegration_InvalidIPAddress;
            }
        }

        public override string HelpIndex
        {
            // Help topic file opened for this action.
            get { return "Action_ReadFromNetworkSocket.htm"; }
        }
    }
}
