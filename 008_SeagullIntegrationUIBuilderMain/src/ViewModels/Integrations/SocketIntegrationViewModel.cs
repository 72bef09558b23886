/*
 * Edits the settings of a SocketIntegration in a builder UI: each public setter routes its change
 * through UndoRedoOperation.SubmitAndExecute, whose lambda writes to the integration and raises
 * change notification. The constructor reads the integration once into backing fields. Those
 * fields keep what the user entered while an option is switched off, and the integration meanwhile
 * holds an empty string, 0 or -1. That is why getters of dependent values check their governing
 * flag first. The trigger view model pushes its selected event back to the integration, and
 * OnViewAttaching gives the response view its variable list provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;

using Seagull.Framework.Serialization;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;

using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;

using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.SocketIntegration;

#pragma warning disable 67  

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    using global::BarTender.Services.Integrations;
    using global::BarTender.Services.Integrations.Triggers;

    public class SocketIntegrationViewModel : IntegrationViewModelBase
    {
        #region Private Members

        /// <summary>
        /// The model being edited; every setter lambda writes its result here.
        /// </summary>
        SocketIntegration _socketIntegration;
        /// <summary>
        /// Built in the constructor and handed only to ResponseOptionsView in OnViewAttaching.
        /// </summary>
        VariableListProvider _responseVariableListProvider;
        private bool _useDefaultNetworkInterface;
        /// <summary>
        /// Last non-default interface address; written back to the integration when
        /// UseDefaultNetworkInterface is turned off.
        /// </summary>
        private string _hostIPAddress;
        private List<string> _localHostIPAddressList;
        /// <summary>
        /// Stored in milliseconds and kept while the timeout is disabled, so re-enabling restores
        /// it.
        /// </summary>
        private int _readTimeout;
        private int _writeTimeout;
        private bool _canSendWelcomeMessage;
        private string _welcomeMessage;
        private bool _canSendResponseMessage;
        private string _responseMessage;
        private bool _responseInNewConnection;
        /// <summary>
        /// The three response fields cache both address kinds and the port, so switching mode or
        /// toggling the new connection restores earlier entries.
        /// </summary>
        private string _responseIPAddress = string.Empty;
        private string _responseHostAddress = string.Empty;
        private int _responsePort = -1;
        private bool _responseAddressIsIP;
        /// <summary>
        /// Filled lazily by the SocketEncodingList getter.
        /// </summary>
        private Dictionary<ActionTextEncoding, string> _socketEncodingList;
        #endregion

        #region Constructor

        public SocketIntegrationViewModel(SocketIntegration integration)
            : base(integration)
        {
            _socketIntegration = integration;
            TypeName = string.Format(Resources.IntegrationTitleName, integration.Name);
            AddOptionsPage(Resources.SocketIntegration_OptionsViewName_Socket, typeof(SocketOptionsView));
            AddOptionsPage(Resources.Integration_OptionsViewName_Data, typeof(DataOptionsView));
            AddOptionsPage(Resources.Integration_OptionsViewName_Response, typeof(ResponseOptionsView));

            // Initializes trigger
            TriggerDataEventViewModel = new TriggerDataEventViewModel(_socketIntegration.TriggerEvent,
                (_socketIntegration.Protocol != SocketProtocol.HttpServer));
            // Only a change of the selected item is copied back to the integration's TriggerEvent;
            // other property changes are ignored.
            TriggerDataEventViewModel.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == Utility.GetPropertyName<TriggerDataEventItem>(() => TriggerDataEventViewModel.SelectedTriggerDataEventItem))
                    {
                        _socketIntegration.TriggerEvent = ((TriggerDataEventViewModel)s).SelectedTriggerDataEventItem.DataEvent;
                    }
                };

            // Initializes local network interface
            _useDefaultNetworkInterface = string.IsNullOrWhiteSpace(_socketIntegration.HostIPAddress);
            // An empty or whitespace host address means the default interface. The first local
            // address then becomes the cached value, so unchecking the default has an address to
            // write.
            if (!_useDefaultNetworkInterface)
            {
                _hostIPAddress = _socketIntegration.HostIPAddress;
            }
            else if (LocalHostIPAddressList != null && LocalHostIPAddressList.Count > 0)
            {
                _hostIPAddress = LocalHostIPAddressList[0];
            }

            // A zero or negative stored timeout means disabled, so the cache falls back to 1000
            // ms. For example, a stored 0 gives CanUseReadTimeout false and ReadTimeout 1, and
            // re-enabling writes 1000.
            _readTimeout = _socketIntegration.ReadTimeout > 0 ? _socketIntegration.ReadTimeout : 1000;
            _writeTimeout = _socketIntegration.WriteTimeout > 0 ? _socketIntegration.WriteTimeout : 1000;

            // Initializes response
            _responseInNewConnection = !string.IsNullOrEmpty(_socketIntegration.ResponseAddress) && _socketIntegration.ResponsePort > 0;
            // Needed only as the out target of TryParse; the parsed value is discarded.
            IPAddress ipAddress;
            _responseAddressIsIP = !string.IsNullOrEmpty(_socketIntegration.ResponseAddress) && IPAddress.TryParse(_socketIntegration.ResponseAddress, out ipAddress);
            if (_responseAddressIsIP)
            {
                _responseIPAddress = _socketIntegration.ResponseAddress;
            }

            // The host field falls back to the local machine name unless a new connection with a
            // host name was stored, so host mode always starts with a value.
            _responseHostAddress = _responseInNewConnection && !_responseAddressIsIP ? _socketIntegration.ResponseAddress : Dns.GetHostName();
            // Copied as stored; -1 means no separate response port.
            _responsePort = _socketIntegration.ResponsePort;

            // Initializes welcome and response message
            _canSendWelcomeMessage = !string.IsNullOrEmpty((string)_socketIntegration.WelcomeMessage);
            // The message is cached even when empty, so the checkbox and text stay independent.
            _welcomeMessage = (string)_socketIntegration.WelcomeMessage;
            _canSendResponseMessage = !string.IsNullOrEmpty((string)_socketIntegration.ResponseMessage);
            _responseMessage = (string)_socketIntegration.ResponseMessage;

            // Restricts the variables offered in the response message to those available once the
            // trigger event completes.
            _responseVariableListProvider = new VariableListProvider(integration)
            {
                Filter = VariableListProvider.VariableAvailableWhen.TriggerEventCompleted
            };
        }

        /// <summary>
        /// Views other than ResponseOptionsView get nothing attached.
        /// </summary>
        public override void OnViewAttaching(object view, object context)
        {
            var responseOptionsView = view as ResponseOptionsView;
            if (responseOptionsView != null)
            {
                Seagull.IntegrationUI.Builder.Main.Views.Controls.InsertVariableControl.SetVariableListProvider(responseOptionsView, _responseVariableListProvider);
            }
        }


        #endregion Constructor

        #region Properties

        public SocketProtocol SocketProtocol
        {
            get { return _socketIntegration.Protocol; }
            set
            {
                // Passes the current and requested values; the lambda applies whichever value it
                // is given, then notifies.
                UndoRedoOperation.SubmitAndExecute(
                    SocketProtocol,
                    value,
                    (settingValue) =>
                    {
                        _socketIntegration.Protocol = settingValue;
                        NotifyOfPropertyChange(() => SocketProtocol);

                        // HttpServer hides the disconnect event data, the same rule the
                        // constructor applies when creating the trigger view model.
                        TriggerDataEventViewModel.ShowDisconnectEventData(SocketProtocol != SocketProtocol.HttpServer);
                    },
                    true, false);
            }
        }

        public int Port
        {
            get { return _socketIntegration.Port; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    Port,
                    value,
                    (settingValue) =>
                    {
                        _socketIntegration.Port = settingValue;
                        NotifyOfPropertyChange(() => Port);
                    },
                    true, false);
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
                UndoRedoOperation.SubmitAndExecute(
                    UseDefaultNetworkInterface,
                    value,
                    (settingValue) =>
                    {
                        _useDefaultNetworkInterface = settingValue;
                        // The default interface is stored as an empty string, and _hostIPAddress
                        // is left untouched for a later uncheck.
                        if (_useDefaultNetworkInterface)
                        {
                            _socketIntegration.HostIPAddress = string.Empty;
                        }
                        else
                        {
                            _socketIntegration.HostIPAddress = _hostIPAddress;
                        }
                        NotifyOfPropertyChange(() => UseDefaultNetworkInterface);
                        // HostIPAddress is notified too, because its getter depends on this flag.
                        NotifyOfPropertyChange(() => HostIPAddress);
                    },
                    true);
            }
        }

        public string HostIPAddress
        {
            get
            {
                // Shows empty while the default interface is in use, regardless of the stored
                // address.
                return UseDefaultNetworkInterface ? string.Empty : _socketIntegration.HostIPAddress;

            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    HostIPAddress,
                    value,
                    (settingValue) =>
                    {
                        // Updates both the integration and the cache that
                        // UseDefaultNetworkInterface restores from.
                        _socketIntegration.HostIPAddress = settingValue;
                        _hostIPAddress = settingValue;
                        NotifyOfPropertyChange(() => HostIPAddress);
                    },
                   true);
            }
        }

        public IList<string> LocalHostIPAddressList
        {
            get
            {
                // Queried once and kept, so later network changes do not appear until a new view
                // model is created.
                if (_localHostIPAddressList == null)
                {
                    _localHostIPAddressList = Utility.GetLocalHostIPAddressList();
                }
                return _localHostIPAddressList;
            }
        }

        public void ResetUseDefaultNetwork()
        {
            // Goes through the property, so the reset can be undone like a user change.
            UseDefaultNetworkInterface = false;
        }

        public void ValidateIPAddress(ValidationEventArgs e)
        {
            // An empty value is accepted without marking an error.
            if (string.IsNullOrEmpty((string)e.Value))
                return;

            // The pattern comes from the application resource "IPAddressRegEx"; FindResource
            // throws if that key is missing.
            Regex r = new Regex(Application.Current.FindResource("IPAddressRegEx") as string);

            if (!r.IsMatch((string)e.Value))
            {
                // Marks the edit as critically invalid with the localized message.
                e.IsValid = false;
                e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                e.ErrorContent = Resources.SocketIntegration_InvalidIPAddress;
            }
        }

        public int ReadTimeout
        {
            get
            {
                // Integer division converts milliseconds to whole seconds; a stored 1500 displays
                // as 1.
                return _readTimeout / 1000;
            }

            set
            {
                // The interface minimum value is 1 so the setting value always is greater than 0
                UndoRedoOperation.SubmitAndExecute(
                    ReadTimeout,
                    value,
                    (settingValue) =>
                    {
                        // _readTimeout is measured in millisecond
                        _readTimeout = settingValue * 1000;
                        // The integration receives milliseconds, for example 5 entered becomes
                        // 5000.
                        _socketIntegration.ReadTimeout = _readTimeout;
                        NotifyOfPropertyChange(() => ReadTimeout);
                    },
                    true);
            }
        }

        public bool CanUseReadTimeout
        {
            get
            {
                // The enabled state is derived from the stored value being positive; there is no
                // separate flag.
                return _socketIntegration.ReadTimeout > 0;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    CanUseReadTimeout,
                    value,
                    (settingValue) =>
                    {
                        // Disabling writes 0 while _readTimeout keeps the last value, so
                        // re-enabling restores it.
                        _socketIntegration.ReadTimeout = settingValue ? _readTimeout : 0;
                        NotifyOfPropertyChange(() => CanUseReadTimeout);
                    },
                    true);
            }
        }

        public int WriteTimeout
        {
            get
            {
                // Same seconds conversion as ReadTimeout.
                return _writeTimeout / 1000;
            }

            set
            {
                // The interface minimum value is 1 so the setting value always is greater than 0
                UndoRedoOperation.SubmitAndExecute(
                    WriteTimeout,
                    value,
                    (settingValue) =>
                    {
                        // _writeTimeout is measured in millisecond
                        _writeTimeout = settingValue * 1000;
                        _socketIntegration.WriteTimeout = _writeTimeout;
                        NotifyOfPropertyChange(() => WriteTimeout);
                    },
                   true);
            }
        }

        public bool CanUseWriteTimeout
        {
            get
            {
                // Derived from the stored write timeout being positive.
                return _socketIntegration.WriteTimeout > 0;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(
                    CanUseWriteTimeout,
                    value,
                    (settingValue) =>
                    {
                        // Disabling stores 0 and re-enabling restores the cached milliseconds.
                        _socketIntegration.WriteTimeout = settingValue ? _writeTimeout : 0;
                        NotifyOfPropertyChange(() => CanUseWriteTimeout);
                    },
                    true);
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
                UndoRedoOperation.SubmitAndExecute(
                    MaximumConnections,
                    value,
                    (settingValue) =>
                    {
                        _socketIntegration.MaximumConnections = settingValue;
                        NotifyOfPropertyChange(() => MaximumConnections);
                    },
                    true);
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
                UndoRedoOperation.SubmitAndExecute(CanSendWelcomeMessage, value,
                    (settingValue) =>
                        {
                            _canSendWelcomeMessage = settingValue;
                            // The integration gets the cached text only while enabled; otherwise
                            // it gets an empty string.
                            _socketIntegration.WelcomeMessage = _canSendWelcomeMessage ? _welcomeMessage : string.Empty;
                            NotifyOfPropertyChange(() => CanSendWelcomeMessage);
                            // WelcomeMessage is notified because its getter is gated by this flag.
                            NotifyOfPropertyChange(() => WelcomeMessage);
                        },
                       true);
            }
        }

        public string WelcomeMessage
        {
            get
            {
                // Shows empty while sending is disabled.
                return CanSendWelcomeMessage ? _welcomeMessage : string.Empty;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(WelcomeMessage, value,
                    (settingValue) =>
                    {
                        _welcomeMessage = settingValue;
                        // While disabled, the edit only updates the cache.
                        _socketIntegration.WelcomeMessage = CanSendWelcomeMessage ? _welcomeMessage : string.Empty;
                        NotifyOfPropertyChange(() => WelcomeMessage);
                    },
                     true);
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
                UndoRedoOperation.SubmitAndExecute(CanSendResponseMessage, value,
                    (settingValue) =>
                    {
                        _canSendResponseMessage = settingValue;
                        // The response message follows the same rule as the welcome message: empty
                        // in the integration while off, and the text is cached.
                        _socketIntegration.ResponseMessage = _canSendResponseMessage ? _responseMessage : string.Empty;
                        NotifyOfPropertyChange(() => CanSendResponseMessage);
                        NotifyOfPropertyChange(() => ResponseMessage);
                    }, true);
            }
        }

        public string ResponseMessage
        {
            get
            {
                // Shows empty while sending is disabled.
                return CanSendResponseMessage ? _responseMessage : string.Empty;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(ResponseMessage, value,
                    (settingValue) =>
                    {
                        _responseMessage = settingValue;
                        // The cache always updates; the integration receives the text only when
                        // enabled.
                        _socketIntegration.ResponseMessage = CanSendResponseMessage ? _responseMessage : string.Empty;
                        NotifyOfPropertyChange(() => ResponseMessage);
                    }, true);
            }
        }

        /// <summary>
        /// Assigned once in the constructor.
        /// </summary>
        public TriggerDataEventViewModel TriggerDataEventViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value that indiciates whether a different network interface to the request will be used to send response
        /// </summary>
        public bool ResponseInNewConnection
        {
            get
            {
                return _responseInNewConnection;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_responseInNewConnection, value,
                    (settingValue) =>
                    {
                        _responseInNewConnection = settingValue;
                        // Off clears the address and sets the port to -1. On writes the cached IP
                        // or host address, depending on the mode, together with the cached port.
                        if (!_responseInNewConnection)
                        {
                            _socketIntegration.ResponseAddress = string.Empty;
                            _socketIntegration.ResponsePort = -1;
                        }
                        else if (!_responseAddressIsIP)
                        {
                            _socketIntegration.ResponseAddress = _responseHostAddress;
                            _socketIntegration.ResponsePort = _responsePort;
                        }
                        else
                        {
                            _socketIntegration.ResponseAddress = _responseIPAddress;
                            _socketIntegration.ResponsePort = _responsePort;
                        }
                        // All dependent properties are notified because their getters are gated by
                        // this flag.
                        NotifyOfPropertyChange(() => ResponseInNewConnection);
                        NotifyOfPropertyChange(() => ResponseHostAddress);
                        NotifyOfPropertyChange(() => ResponseIPAddress);
                        NotifyOfPropertyChange(() => ResponsePort);

                    },
                   true);
            }
        }

        public string ResponseIPAddress
        {
            get
            {
                // Empty unless a new connection is used and IP mode is selected.
                return ResponseInNewConnection && _responseAddressIsIP ? _responseIPAddress : string.Empty;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_responseIPAddress, value,
                    (settingValue) =>
                    {
                        // Written straight to the integration's ResponseAddress, which is shared
                        // with the host-name field.
                        _socketIntegration.ResponseAddress = settingValue;
                        _responseIPAddress = settingValue;
                        NotifyOfPropertyChange(() => ResponseIPAddress);
                    }, true);
            }
        }

        public string ResponseHostAddress
        {
            get
            {
                // Empty unless a new connection is used and host-name mode is selected.
                return ResponseInNewConnection && !_responseAddressIsIP ? _responseHostAddress : string.Empty;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(ResponseHostAddress, value,
                    (settingValue) =>
                    {
                        // Overwrites the same ResponseAddress that the IP setter uses; the mode
                        // decides which cache is read back.
                        _socketIntegration.ResponseAddress = settingValue;
                        _responseHostAddress = settingValue;
                        NotifyOfPropertyChange(() => ResponseHostAddress);
                    }, true);
            }
        }

        public int ResponsePort
        {
            get
            {
                // Reports -1 while no new connection is used, matching what the integration stores
                // then.
                return ResponseInNewConnection ? _responsePort : -1;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(ResponsePort, value,
                    (settingValue) =>
                    {
                        // The cache keeps the port so toggling the new connection off and on
                        // restores it.
                        _responsePort = settingValue;
                        _socketIntegration.ResponsePort = settingValue;
                        NotifyOfPropertyChange(() => ResponsePort);
                    }, true);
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
                UndoRedoOperation.SubmitAndExecute(ResponseAddressIsIP, value,
                    (settingValue) =>
                    {
                        _responseAddressIsIP = settingValue;
                        // Switching mode writes the matching cached address and keeps both caches.
                        // For example, switching to IP writes _responseIPAddress, leaving
                        // _responseHostAddress for a switch back.
                        _socketIntegration.ResponseAddress = _responseAddressIsIP ? _responseIPAddress : _responseHostAddress;

                        NotifyOfPropertyChange(() => ResponseAddressIsIP);
                        NotifyOfPropertyChange(() => ResponseHostAddress);
                        NotifyOfPropertyChange(() => ResponseIPAddress);
                    }, true);
            }
        }

        /// <summary>
        /// Method form of the setter; the change still goes through undo.
        /// </summary>
        public void SetResponseAddressIsIP(bool value)
        {
            ResponseAddressIsIP = value;
        }


        public Dictionary<ActionTextEncoding, string> SocketEncodingList
        {
            get
            {
                if (_socketEncodingList == null)
                {
                    // Built once and cached for the view model's lifetime.
                    _socketEncodingList = ActionTextEncodingHelper.GetEncodingList(false);
                }
                return _socketEncodingList;
            }
        }

        public KeyValuePair<ActionTextEncoding, string> SelectedEncoding
        {
            get
            {
                // Single throws if the integration's encoding is not a key in the list; dictionary
                // keys cannot repeat.
                return SocketEncodingList.Single((p) => p.Key == _socketIntegration.Encoding);
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SelectedEncoding, value,
                    (settingValue) =>
                    {
                        // Only the encoding key is stored; the display text comes from the list.
                        _socketIntegration.Encoding = settingValue.Key;

                        NotifyOfPropertyChange(() => SelectedEncoding);
                    }, true);
            }
        }
        #endregion Properties
    }
}
