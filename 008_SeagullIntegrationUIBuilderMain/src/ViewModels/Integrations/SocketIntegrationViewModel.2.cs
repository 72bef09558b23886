/*
 * View model for a socket integration that keeps the bound UI and the wrapped SocketIntegration
 * model in step, with every change sent through UndoRedoOperation.SubmitAndExecute. Several model
 * settings have an off state stored in the value itself: an empty host address, a zero timeout, an
 * empty message, or an empty response address with port -1. For these the class keeps a private
 * cache of the user's value plus a flag, so switching a feature off and on writes the cached value
 * back. The constructor derives those caches and flags from the model once. Getters return an
 * empty or -1 value while the owning flag is off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Interactivity;

using Caliburn.Micro;

using DevExpress.Xpf.Core;

using Seagull.Framework.Serialization;
using Seagull.Framework.Undo;

using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;

using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.SocketIntegration;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;

using Seagull.IntegrationUI.Management.Helpers;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    public class SocketIntegrationViewModel : IntegrationViewModelBase
    {
        private SocketIntegration _socketIntegration;

        private bool _useDefaultNetworkInterface;
        private string _hostIPAddress;
        private List<string> _localHostIPAddressList;

        private int _readTimeout;
        private int _writeTimeout;

        private bool _canSendWelcomeMessage;
        private string _welcomeMessage;

        private bool _canSendResponseMessage;
        private string _responseMessage;

        private bool _responseInNewConnection;
        private string _responseIPAddress = string.Empty;
        private string _responseHostAddress = string.Empty;
        private int _responsePort = -1;
        private bool _responseAddressIsIP;

        private Dictionary<ActionTextEncoding, string> _socketEncodingList;

        public SocketIntegrationViewModel(SocketIntegration integration)
            : base(integration)
        {
            _socketIntegration = integration;

            // The cast to IntegrationAction supplies the name that fills the resource title
            // pattern.
            this.TypeName = string.Format(Resources.IntegrationTitleName, (_socketIntegration as IntegrationAction).Name);

            this.AddOptionsPage(Resources.SocketIntegration_OptionsViewName_Socket, typeof(SocketOptionsView));
            this.AddOptionsPage(Resources.Integration_OptionsViewName_Data, typeof(DataOptionsView));
            this.AddOptionsPage(Resources.Integration_OptionsViewName_Response, typeof(ResponseOptionsView));

            // The second argument is false only for UDP; the SocketProtocol setter reapplies the
            // same test whenever the protocol changes.
            TriggerDataEventViewModel = new TriggerDataEventViewModel(_socketIntegration.TriggerEvent, this._socketIntegration.Protocol != SocketProtocol.UDP);
            TriggerDataEventViewModel.PropertyChanged += (s, e) =>
            {
                // The selection is written back to the model only when
                // SelectedTriggerDataEventItem changes; the name is obtained with
                // Utility.GetPropertyName, so it follows renames.
                if (e.PropertyName == Utilities.Utility.GetPropertyName<TriggerDataEventItem>(() => TriggerDataEventViewModel.SelectedTriggerDataEventItem))
                {
                    _socketIntegration.TriggerEvent = (s as TriggerDataEventViewModel).SelectedTriggerDataEventItem.DataEvent;
                }
            };

            // A blank or whitespace host address in the model means the default interface. In that
            // case the cache is seeded with the first local address, if any, so turning the
            // default off has an address to store.
            _useDefaultNetworkInterface = string.IsNullOrWhiteSpace(_socketIntegration.HostIPAddress);
            if (!_useDefaultNetworkInterface)
            {
                _hostIPAddress = _socketIntegration.HostIPAddress;
            }
            else
            {
                if (this.LocalHostIPAddressList != null && this.LocalHostIPAddressList.Count > 0)
                    _hostIPAddress = this.LocalHostIPAddressList[0];
            }

            // A non-positive stored timeout means the timeout is disabled; the cache then falls
            // back to 1000 ms. Example: stored 0 gives a cache of 1000, ReadTimeout shows 1 and
            // CanUseReadTimeout is false.
            _readTimeout = _socketIntegration.ReadTimeout > 0 ? _socketIntegration.ReadTimeout : 1000;
            _writeTimeout = _socketIntegration.WriteTimeout > 0 ? _socketIntegration.WriteTimeout : 1000;

            // A response goes over a separate connection only when the model has both a non-empty
            // address and a port above zero.
            _responseInNewConnection = (!string.IsNullOrEmpty(_socketIntegration.ResponseAddress) && _socketIntegration.ResponsePort > 0);
            System.Net.IPAddress address;
            _responseAddressIsIP = (!string.IsNullOrEmpty(_socketIntegration.ResponseAddress) && System.Net.IPAddress.TryParse(_socketIntegration.ResponseAddress, out address));
            if (_responseAddressIsIP)
                _responseIPAddress = _socketIntegration.ResponseAddress;
            _responseHostAddress = _responseInNewConnection && !_responseAddressIsIP ? _socketIntegration.ResponseAddress : System.Net.Dns.GetHostName();
            _responsePort = _socketIntegration.ResponsePort;

            // An empty stored message means sending is off; the text is cached either way.
            _canSendWelcomeMessage = !string.IsNullOrEmpty(_socketIntegration.WelcomeMessage);
            _welcomeMessage = _socketIntegration.WelcomeMessage;

            _canSendResponseMessage = !string.IsNullOrEmpty(_socketIntegration.ResponseMessage);
            _responseMessage = _socketIntegration.ResponseMessage;
        }

        public SocketProtocol SocketProtocol
        {
            get
            {
                return _socketIntegration.Protocol;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.SocketProtocol, value, (settingValue) =>
                {
                    _socketIntegration.Protocol = settingValue;
                    this.NotifyOfPropertyChange(() => this.SocketProtocol);

                    // Refreshes the trigger events so their disconnect handling matches the new
                    // protocol; UDP is treated as connectionless.
                    TriggerDataEventViewModel.ShowDisconnectEventData(this.SocketProtocol != SocketProtocol.UDP);
                });
            }
        }

        public int Port
        {
            get
            {
                return _socketIntegration.Port;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.Port, value, (settingValue) =>
                {
                    _socketIntegration.Port = settingValue;
                    this.NotifyOfPropertyChange(() => this.Port);
                });
            }
        }

        public bool UseDefaultNetworkInterface
        {
            get
            {
                return _useDefaultNetworkInterface;
            }
            set
            {
                // An empty model address is how the default interface is stored. Turning the
                // default off writes the cached address back. HostIPAddress is notified too
                // because its getter depends on this flag.
                UndoRedoOperation.SubmitAndExecute(this.UseDefaultNetworkInterface, value, (settingValue) =>
                {
                    _useDefaultNetworkInterface = settingValue;
                    if (_useDefaultNetworkInterface)
                    {
                        _socketIntegration.HostIPAddress = string.Empty;
                    }
                    else
                    {
                        _socketIntegration.HostIPAddress = _hostIPAddress;
                    }
                    this.NotifyOfPropertyChange(() => this.UseDefaultNetworkInterface);
                    this.NotifyOfPropertyChange(() => this.HostIPAddress);
                });
            }
        }

        public string HostIPAddress
        {
            get
            {
                if (this.UseDefaultNetworkInterface)
                    return string.Empty;
                return _socketIntegration.HostIPAddress;
            }
            set
            {
                // The model and the cache are updated together, so the address survives a later
                // toggle of the default interface.
                UndoRedoOperation.SubmitAndExecute(this.HostIPAddress, value, (settingValue) =>
                {
                    _socketIntegration.HostIPAddress = settingValue;
                    _hostIPAddress = settingValue;
                    this.NotifyOfPropertyChange(() => this.HostIPAddress);
                });
            }
        }

        public IList<string> LocalHostIPAddressList
        {
            get
            {
                // Loaded on first use and then reused; a null result is fetched again on the next
                // read.
                if (_localHostIPAddressList == null)
                    _localHostIPAddressList = Utility.GetLocalHostIPAddressList();
                return _localHostIPAddressList;
            }
        }

        public int ReadTimeout
        {
            get
            {
                // Shown in whole seconds and stored in milliseconds; the division truncates, so
                // 1500 ms displays as 1.
                return _readTimeout / 1000;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ReadTimeout, value, (settingValue) =>
                {
                    // Seconds are converted to milliseconds and stored both in the cache and in
                    // the model.
                    _readTimeout = settingValue * 1000;
                    _socketIntegration.ReadTimeout = _readTimeout;
                    this.NotifyOfPropertyChange(() => this.ReadTimeout);
                });
            }
        }

        public bool CanUseReadTimeout
        {
            get
            {
                return _socketIntegration.ReadTimeout > 0;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.CanUseReadTimeout, value, (settingValue) =>
                {
                    // Disabling stores 0 in the model but keeps the cached milliseconds, so
                    // enabling restores the last timeout.
                    _socketIntegration.ReadTimeout = settingValue ? _readTimeout : 0;
                    this.NotifyOfPropertyChange(() => this.CanUseReadTimeout);
                });
            }
        }

        public int WriteTimeout
        {
            get
            {
                // Same seconds-to-milliseconds scheme as ReadTimeout, over the write timeout
                // cache.
                return _writeTimeout / 1000;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.WriteTimeout, value, (settingValue) =>
                {
                    _writeTimeout = settingValue * 1000;
                    _socketIntegration.WriteTimeout = _writeTimeout;
                    this.NotifyOfPropertyChange(() => this.WriteTimeout);
                });
            }
        }

        public bool CanUseWriteTimeout
        {
            get
            {
                return _socketIntegration.WriteTimeout > 0;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.CanUseWriteTimeout, value, (settingValue) =>
                {
                    // Disabling stores 0 in the model; enabling writes the cached write timeout
                    // back.
                    _socketIntegration.WriteTimeout = settingValue ? _writeTimeout : 0;
                    this.NotifyOfPropertyChange(() => this.CanUseWriteTimeout);
                });
            }
        }

        public int MaximumConnections
        {
            get
            {
                return _socketIntegration.MaximumConnections;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.MaximumConnections, value, (settingValue) =>
                {
                    _socketIntegration.MaximumConnections = settingValue;
                    this.NotifyOfPropertyChange(() => this.MaximumConnections);
                });
            }
        }

        public bool CanSendWelcomeMessage
        {
            get
            {
                return _canSendWelcomeMessage;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.CanSendWelcomeMessage, value, (settingValue) =>
                {
                    _canSendWelcomeMessage = settingValue;
                    // Turning sending off empties the model message but keeps the typed text in
                    // the cache for re-enabling.
                    _socketIntegration.WelcomeMessage = _canSendWelcomeMessage ? _welcomeMessage : string.Empty;
                    this.NotifyOfPropertyChange(() => this.CanSendWelcomeMessage);
                    this.NotifyOfPropertyChange(() => this.WelcomeMessage);
                });
            }
        }

        public string WelcomeMessage
        {
            get
            {
                if (!this.CanSendWelcomeMessage)
                    return string.Empty;
                return _welcomeMessage;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.WelcomeMessage, value, (settingValue) =>
                {
                    // The cache always takes the new text; the model gets it only while sending is
                    // enabled.
                    _welcomeMessage = settingValue;
                    _socketIntegration.WelcomeMessage = this.CanSendWelcomeMessage ? _welcomeMessage : string.Empty;
                    this.NotifyOfPropertyChange(() => this.WelcomeMessage);
                });
            }
        }

        public bool CanSendResponseMessage
        {
            get
            {
                return _canSendResponseMessage;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.CanSendResponseMessage, value, (settingValue) =>
                {
                    _canSendResponseMessage = settingValue;
                    // Same pattern as the welcome message: off empties the model and keeps the
                    // cache.
                    _socketIntegration.ResponseMessage = _canSendResponseMessage ? _responseMessage : string.Empty;
                    this.NotifyOfPropertyChange(() => this.CanSendResponseMessage);
                    this.NotifyOfPropertyChange(() => this.ResponseMessage);
                });
            }
        }

        public string ResponseMessage
        {
            get
            {
                if (!this.CanSendResponseMessage)
                    return string.Empty;
                return _responseMessage;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ResponseMessage, value, (settingValue) =>
                {
                    // The cache always takes the new text; the model gets it only while sending is
                    // enabled.
                    _responseMessage = settingValue;
                    _socketIntegration.ResponseMessage = this.CanSendResponseMessage ? _responseMessage : string.Empty;
                    this.NotifyOfPropertyChange(() => this.ResponseMessage);
                });
            }
        }

        public void ResetUseDefaultNetwork()
        {
            // Goes through the property setter, so this reset is recorded for undo and raises the
            // same notifications.
            this.UseDefaultNetworkInterface = false;
        }

        public void ValidateIPAddress(DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            // An empty value passes; only non-empty text is checked.
            if (string.IsNullOrEmpty((string)e.Value))
                return;

            // The pattern is read from the application resource "IPAddressRegEx", so the resource
            // must exist for the check to work.
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(Application.Current.FindResource("IPAddressRegEx") as string);
            if (!re.IsMatch((string)e.Value))
            {
                e.IsValid = false;
                e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                e.ErrorContent = Resources.SocketIntegration_InvalidIPAddress;
            }
        }

        public TriggerDataEventViewModel TriggerDataEventViewModel { get; private set; }

        public bool ResponseInNewConnection
        {
            get
            {
                return _responseInNewConnection;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_responseInNewConnection, value, (settingValue) =>
                {
                    _responseInNewConnection = settingValue;
                    // Off stores an empty address and port -1, which the constructor reads back as
                    // no separate connection. On writes the cache matching the current IP or host
                    // mode, plus the cached port. Every dependent getter is notified.
                    if (!_responseInNewConnection)
                    {
                        _socketIntegration.ResponseAddress = string.Empty;
                        _socketIntegration.ResponsePort = -1;
                    }
                    else
                    {
                        _socketIntegration.ResponseAddress = _responseAddressIsIP ? _responseIPAddress : _responseHostAddress;
                        _socketIntegration.ResponsePort = _responsePort;
                    }
                    this.NotifyOfPropertyChange(() => this.ResponseInNewConnection);
                    this.NotifyOfPropertyChange(() => this.ResponseHostAddress);
                    this.NotifyOfPropertyChange(() => this.ResponseIPAddress);
                    this.NotifyOfPropertyChange(() => this.ResponsePort);
                });
            }
        }

        public string ResponseIPAddress
        {
            get
            {
                // Shows the IP only in new-connection, IP mode; otherwise empty.
                if (!this.ResponseInNewConnection || !_responseAddressIsIP)
                    return string.Empty;
                return _responseIPAddress;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_responseIPAddress, value, (settingValue) =>
                {
                    _socketIntegration.ResponseAddress = settingValue;
                    _responseIPAddress = settingValue;
                    this.NotifyOfPropertyChange(() => this.ResponseIPAddress);
                });
            }
        }

        public string ResponseHostAddress
        {
            get
            {
                // Shows the host name only in new-connection, host mode; otherwise empty.
                if (!this.ResponseInNewConnection || _responseAddressIsIP)
                    return string.Empty;
                return _responseHostAddress;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ResponseHostAddress, value, (settingValue) =>
                {
                    _socketIntegration.ResponseAddress = settingValue;
                    _responseHostAddress = settingValue;
                    this.NotifyOfPropertyChange(() => this.ResponseHostAddress);
                });
            }
        }

        public int ResponsePort
        {
            get
            {
                // -1 stands for no separate response connection, matching what the model holds in
                // that state.
                if (!this.ResponseInNewConnection)
                    return -1;
                return _responsePort;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ResponsePort, value, (settingValue) =>
                {
                    _responsePort = settingValue;
                    _socketIntegration.ResponsePort = settingValue;
                    this.NotifyOfPropertyChange(() => this.ResponsePort);
                });
            }
        }

        public bool ResponseAddressIsIP
        {
            get
            {
                return _responseAddressIsIP;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ResponseAddressIsIP, value, (settingValue) =>
                {
                    // Both caches are kept, so switching between IP and host mode writes the
                    // remembered address for the chosen mode into the model.
                    _responseAddressIsIP = settingValue;
                    _socketIntegration.ResponseAddress = _responseAddressIsIP ? _responseIPAddress : _responseHostAddress;
                    this.NotifyOfPropertyChange(() => this.ResponseAddressIsIP);
                    this.NotifyOfPropertyChange(() => this.ResponseHostAddress);
                    this.NotifyOfPropertyChange(() => this.ResponseIPAddress);
                });
            }
        }

        public void SetResponseAddressIsIP(bool value)
        {
            // Routes through the property setter so the change is undoable and notifies bindings.
            this.ResponseAddressIsIP = value;
        }

        public Dictionary<ActionTextEncoding, string> SocketEncodingList
        {
            get
            {
                // Built once on first access and reused.
                if (_socketEncodingList == null)
                    _socketEncodingList = ActionTextEncodingHelper.GetEncodingList(false);
                return _socketEncodingList;
            }
        }

        public KeyValuePair<ActionTextEncoding, string> SelectedEncoding
        {
            get
            {
                // Single requires the model's encoding to be a key of the list; otherwise it
                // throws InvalidOperationException.
                return this.SocketEncodingList.Single((p) => p.Key == _socketIntegration.Encoding);
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.SelectedEncoding, value, (settingValue) =>
                {
                    _socketIntegration.Encoding = settingValue.Key;
                    this.NotifyOfPropertyChange(() => this.SelectedEncoding);
                });
            }
        }
    }
}
