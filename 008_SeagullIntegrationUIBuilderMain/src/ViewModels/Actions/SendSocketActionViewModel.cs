using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using Seagull.Framework.Undo;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// ActionViewModel used to populate the view which creates, edits, or deletes a <see cref="SendSocketAction">SendSocketAction</see>
    /// </summary>
    public class SendSocketActionViewModel : ActionViewModelBase
    {
        private SendSocketAction _sendSocketAction;
        /// <summary>
        /// Resolved once, when the type is first used. New actions get it as their default
        /// hostname.
        /// </summary>
        private static string _defaultLocalHostName = Dns.GetHostName();
        /// <summary>
        /// Filled on first use in InitializeAfterWizard and shared by every instance.
        /// </summary>
        private static string _defaultLocalIP;
        private bool _hostAddressIsIP = false;
        private string _hostIPAddress = string.Empty;
        private string _hostName = string.Empty;
        /// <summary>
        /// The timeout in seconds is remembered here while the timeout is off, so turning it on
        /// again restores it. The action itself stores milliseconds.
        /// </summary>
        private int _sendTimeout = 1;
        private static Dictionary<ActionTextEncoding, string> _socketEncodingList;

        /// <summary>
        /// Constructor for this viewmodel
        /// </summary>
        /// <param name="integrationAction"></param>
        /// <param name="integrationViewModel"></param>
        public SendSocketActionViewModel(SendSocketAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _sendSocketAction = integrationAction;
            if (_sendSocketAction.SendTimeout > 0)
            {
                _sendTimeout = _sendSocketAction.SendTimeout / 1000;
            }

            const bool includeBinaryEncoding = true;

            DataTargetSourceViewModel = new DataTargetSourceViewModel(_sendSocketAction.Source, _variableListProvider, true, includeBinaryEncoding);
            DataTargetSourceViewModel.PropertyChanged += OnDataTargetSourcePropertyChanged;
            // Encoding availability depends on both the source type and the file encoding, so both
            // are watched.
            DataTargetSourceViewModel.FileStorageSiteViewModel.PropertyChanged += OnFileStorageSitePropertyChanged;

            // The action holds one HostName. Whether it parses as an IP decides which field it
            // fills. A null or empty name goes to _hostName.
            IPAddress hostAddress;
            _hostAddressIsIP = !string.IsNullOrEmpty(_sendSocketAction.HostName) &&
                               IPAddress.TryParse(_sendSocketAction.HostName, out hostAddress);
            if (_hostAddressIsIP)
                _hostIPAddress = _sendSocketAction.HostName;
            else
                _hostName = _sendSocketAction.HostName;
        }

        /// <summary>
        /// Contains the <see cref="DataTargetSourceViewModel">DataTargetSourceViewModel</see> for the current action
        /// </summary>
        public DataTargetSourceViewModel DataTargetSourceViewModel { get; private set; }

        /// <summary>
        /// Gets or sets <see cref="SocketProtocol">SocketProtocol</see> which will be used when sending the contents.
        /// </summary>
        public SocketProtocol Protocol
        {
            get { return _sendSocketAction.Protocol; }
            set { UndoRedoOperation.SubmitAndExecute(Protocol, value, settingValue =>
            {
                _sendSocketAction.Protocol = settingValue;
                NotifyOfPropertyChange(() => Protocol);
            });
            }
        }

        /// <summary>
        /// Gets or sets the IP Address to send the bytes to
        /// </summary>
        public string HostIPAddress
        {
            // Only the active field shows a value. Both fields read empty while sending to the
            // inbound connection.
            get { return HostAddressIsIP && !SendToInboundConnection ? _hostIPAddress : string.Empty; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_hostIPAddress, value, settingValue =>
                {
                    // Either field overwrites the action's single HostName. The other field's text
                    // stays here, so switching HostAddressIsIP brings it back.
                    _sendSocketAction.HostName = settingValue;
                    _hostIPAddress = settingValue;
                    NotifyOfPropertyChange(() => HostIPAddress);
                });
            }
        }

        /// <summary>
        /// Gets or sets the hostname to send the bytes to
        /// </summary>
        public string HostName
        {
            get { return !HostAddressIsIP && !SendToInboundConnection ? _hostName : string.Empty; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(HostName, value, settingValue =>
                {
                    _sendSocketAction.HostName = settingValue;
                    _hostName = settingValue;
                    NotifyOfPropertyChange(() => HostName);
                });
            }
        }

        /// <summary>
        /// Sets the value of <see cref="HostAddressIsIP">HostAddressIsIP</see>.  This must be manually set within the
        /// View's code behind.
        /// </summary>
        /// <param name="value"><see cref="Boolean">value</see>True to make <see cref="HostIPAddress">HostIPAddress</see>
        /// a visible property, otherwise <see cref="HostName">HostName</see> will be visible.
        /// </param>
        public void SetHostAddressIsIP(bool value)
        {
            // Goes through the property, so the change is submitted to UndoRedoOperation and
            // notified.
            HostAddressIsIP = value;
        }

        /// <summary>
        /// Gets or sets whether the IP Address will be sent as an IP address, otherwise <see cref="HostName">HostName</see>
        /// will be sent instead.
        /// </summary>
        public bool HostAddressIsIP
        {
            get { return _hostAddressIsIP; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(HostAddressIsIP, value, settingValue =>
                {
                    _hostAddressIsIP = settingValue;
                    // Switching copies the remembered field into the action. For example,
                    // switching to IP writes _hostIPAddress into HostName.
                    _sendSocketAction.HostName = _hostAddressIsIP ? _hostIPAddress : _hostName;
                    NotifyOfPropertyChange(() => HostAddressIsIP);
                    NotifyOfPropertyChange(() => HostName);
                    NotifyOfPropertyChange(() => HostIPAddress);
                    NotifyOfPropertyChange(() => HostName);
                });
            }
        }

        /// <summary>
        /// Gets or sets the Port the bytes will be sent to
        /// </summary>
        public int Port
        {
            // Reads 0 while sending to the inbound connection. The stored port is left unchanged.
            get { return !SendToInboundConnection ? _sendSocketAction.Port : 0; }
            set { UndoRedoOperation.SubmitAndExecute(Port, value, settingValue =>
            {
                _sendSocketAction.Port = settingValue;
                NotifyOfPropertyChange(() => Port);
            });
            }
        }

        /// <summary>
        /// Gets the various <see cref="ActionTextEncoding">EncodingList</see> and their
        /// descriptions that can be used when calling this action.
        /// </summary>
        public Dictionary<ActionTextEncoding, string> SocketEncodingList
        {
            get
            {
                // Built once and shared by every instance.
                if (_socketEncodingList == null)
                    _socketEncodingList = ActionTextEncodingHelper.GetEncodingList(true);
                return _socketEncodingList;
            }
        }

        /// <summary>
        /// Gets or sets the Encoding to be used when setting text files.
        /// </summary>
        public KeyValuePair<ActionTextEncoding, string> SelectedSocketEncoding
        {
            // Single throws if the action's encoding is not a key in the list.
            get { return SocketEncodingList.Single(p => p.Key == _sendSocketAction.Encoding); }
            set { UndoRedoOperation.SubmitAndExecute(SelectedSocketEncoding, value, settingValue =>
            {
                _sendSocketAction.Encoding = settingValue.Key;
                NotifyOfPropertyChange(() => SelectedSocketEncoding);
            });
            }
        }

        /// <summary>
        /// Gets or sets whether the connection will remain alive between calls.
        /// Set to false to keep the connection inactive when not in use.
        /// </summary>
        public bool TerminateWhenDone
        {
            // Inverse of KeepAlive.
            get { return !_sendSocketAction.KeepAlive; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(TerminateWhenDone, value, settingValue =>
                {
                    _sendSocketAction.KeepAlive = !settingValue;
                    NotifyOfPropertyChange(() => TerminateWhenDone);
                });
            }
        }

        /// <summary>
        /// Gets whether the SendSocketAction's parent Integration is a SocketIntegration or an inherited one
        /// </summary>
        public bool IsParentSocketIntegration
        {
            // True for SocketIntegration and its subclasses, checked on the root integration.
            get { return BackendHelper.FindRootIntegration(_sendSocketAction) is SocketIntegration; }
        }

        /// <summary>
        /// Gets or sets if the SendSocketAction uses the connection that initiated the IntegrationEvent by which 
        /// the action was called
        /// </summary>
        public bool SendToInboundConnection
        {
            get { return _sendSocketAction.SendToInboundConnection; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SendToInboundConnection, value, settingValue =>
                {
                    _sendSocketAction.SendToInboundConnection = settingValue;
                    // Replying over the inbound connection forces KeepAlive on through the
                    // undoable setter.
                    if (_sendSocketAction.SendToInboundConnection)
                        TerminateWhenDone = false;
                    NotifyOfPropertyChange(() => SendToInboundConnection);
                    // The host and port getters depend on this flag.
                    NotifyOfPropertyChange(() => HostName);
                    NotifyOfPropertyChange(() => HostIPAddress);
                    NotifyOfPropertyChange(() => Port);
                });
            }
        }

        /// <summary>
        /// Gets or sets the Timeout (in seconds) to be used when sending bytes
        /// </summary>
        public int SendTimeout
        {
            // Integer division truncates, so 5000 ms reads as 5 and 1500 ms as 1. While the
            // timeout is off, the remembered seconds are shown.
            get { return CanSendTimeout ? _sendSocketAction.SendTimeout/1000 : _sendTimeout; }
            set { UndoRedoOperation.SubmitAndExecute(SendTimeout, value, settingValue =>
            {
                _sendTimeout = settingValue;
                // For example, 5 s is stored as 5000. A positive value also makes CanSendTimeout
                // true, and 0 turns it off.
                _sendSocketAction.SendTimeout = _sendTimeout*1000;
                NotifyOfPropertyChange(() => SendTimeout);
            });
            }
        }

        /// <summary>
        /// Gets or sets whether a timeout is being used when sending bytes.
        /// </summary>
        public bool CanSendTimeout
        {
            get { return _sendSocketAction.SendTimeout > 0; }
            set { UndoRedoOperation.SubmitAndExecute(CanSendTimeout, value, settingValue =>
            {
                // Off is stored as 0 ms. On restores the remembered seconds, which default to 1
                // and are stored as 1000 ms.
                _sendSocketAction.SendTimeout = settingValue ? _sendTimeout*1000 : 0;
                NotifyOfPropertyChange(() => CanSendTimeout);
            });
            }
        }

        /// <summary>
        /// Gets or sets the buffer size to be used when sending bytes
        /// </summary>
        public int SendBufferSize
        {
            get { return _sendSocketAction.SendBufferSize; }
            set { UndoRedoOperation.SubmitAndExecute(SendBufferSize, value, settingValue =>
            {
                _sendSocketAction.SendBufferSize = settingValue;
                NotifyOfPropertyChange(() => SendBufferSize);
            });
            }
        }

        /// <summary>
        /// Determines whether or not the <see cref="SelectedSocketEncoding">SelectedSocketEncoding</see> can be changed, depending
        /// on the type (Text/Binary) of <see cref="IntegrationDataTarget">FileStorageSite</see>
        /// </summary>
        public bool CanUseSocketEncoding
        {
            get { return _sendSocketAction.Source.IsText; }
        }

        private void OnDataTargetSourcePropertyChanged(object s, PropertyChangedEventArgs e)
        {
            var datatargetSource = s as DataTargetSourceViewModel;

            // Encoding only applies to text sources, so the selection is refreshed only when it
            // can be used.
            if (e.PropertyName == Utility.GetPropertyName(() => datatargetSource.SourceType))
            {
                NotifyOfPropertyChange(() => CanUseSocketEncoding);
                if (CanUseSocketEncoding)
                    NotifyOfPropertyChange(() => SelectedSocketEncoding);
            }
        }

        private void OnFileStorageSitePropertyChanged(object s, PropertyChangedEventArgs e)
        {
            var fileStorageSite = s as FileStorageSiteSelectionViewModel;

            if (e.PropertyName == Utility.GetPropertyName(() => fileStorageSite.SelectedFileEncoding))
            {
                NotifyOfPropertyChange(() => CanUseSocketEncoding);

                if (CanUseSocketEncoding)
                    NotifyOfPropertyChange(() => SelectedSocketEncoding);
            }
        }

        /// <summary>
        /// Initializes common properties for the new integration
        /// </summary>
        /// <param name="parentIntegtration"></param>
        public override void InitializeAfterWizard(Integration parentIntegtration)
        {
            // Set before HostName, so the action's HostName ends up holding the hostname.
            HostAddressIsIP = false;
            HostName = _defaultLocalHostName;
            if (string.IsNullOrEmpty(_defaultLocalIP))
            {
                var addresses = Utility.GetLocalHostIPAddressList();
                // Uses the first local address, or loopback when none is found.
                _defaultLocalIP = addresses.Count > 0 ? addresses[0] : "127.0.0.1";
            }
            // Assigned to the field only, so the action keeps the hostname until the user switches
            // to IP.
            _hostIPAddress = _defaultLocalIP;
            // Under a socket integration, the action copies its protocol, port and encoding, and
            // replies on the inbound connection. Otherwise the port defaults to 1024.
            var parentSocketIntegration = parentIntegtration as SocketIntegration;
            if (parentSocketIntegration != null)
            {
                Protocol = parentSocketIntegration.Protocol;
                Port = parentSocketIntegration.Port;
                SendToInboundConnection = true;
                // Written to the action directly, so no undo entry or change notification is
                // raised.
                _sendSocketAction.Encoding = parentSocketIntegration.Encoding;
            }
            else
                Port = SocketIntegration.DefaultPort;
        }

        /// <summary>
        /// Gets the Help Index page in the IntegrationBuilder documentation that provides
        /// information on this IntegrationAction
        /// </summary>
        public override string HelpIndex
        {
            get { return "Action_SendToNetworkSocket.htm"; }
        }
    }
}
