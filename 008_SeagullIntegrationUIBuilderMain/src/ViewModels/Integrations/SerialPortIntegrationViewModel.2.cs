/*
 * Presents a serial-port integration's settings for editing and writes each change into the
 * wrapped SerialPortIntegration through UndoRedoOperation.SubmitAndExecute, raising change
 * notifications. The constructor registers the port, data and response option pages, builds the
 * child view models, and forwards trigger-event selections from the child back to the integration.
 * Welcome and response messages each pair an enable flag with a remembered text; the integration
 * holds the text only while its flag is on and an empty string otherwise. The port list merges the
 * ports the system reports with COM1 to COM8 and the current port name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.SerialPortIntegration;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    public class SerialPortIntegrationViewModel : IntegrationViewModelBase
    {
        SerialPortIntegration _serialPortIntegration;
        bool _canSendWelcomeMessage;
        bool _canSendResponseMessage;
        string _welcomeMessage;
        string _responseMessage;
        Dictionary<ActionTextEncoding, string> _connectionEncodingList;

        public SerialPortIntegrationViewModel(SerialPortIntegration integration)
            : base(integration)
        {
            _serialPortIntegration = integration;
            // An empty or null stored message means the feature starts disabled, while its text is
            // still cached.
            _canSendWelcomeMessage = !string.IsNullOrEmpty(_serialPortIntegration.WelcomeMessage);
            _welcomeMessage = _serialPortIntegration.WelcomeMessage;
            _canSendResponseMessage = !string.IsNullOrEmpty(_serialPortIntegration.ResponseMessage);
            _responseMessage = _serialPortIntegration.ResponseMessage;
            
            // The title, option pages and child view models are created inside the UndoSuppressor
            // scope, which ends with the block.
            using (UndoRedoOperation.UndoSuppressor)
            {
                TypeName = string.Format(Properties.Resources.IntegrationTitleName, integration.Name);

                AddOptionsPage(Properties.Resources.SerialPortIntegration_OptionsViewName_Port, typeof(PortOptionsView));
                AddOptionsPage(Properties.Resources.Integration_OptionsViewName_Data, typeof(DataOptionsView));
                AddOptionsPage(Properties.Resources.Integration_OptionsViewName_Response, typeof(ResponseOptionsView));

                TriggerDataEventViewModel = new TriggerDataEventViewModel(_serialPortIntegration.TriggerEvent, false);
                // Keeps the integration's TriggerEvent in step with the child's selected item;
                // other property changes are ignored.
                TriggerDataEventViewModel.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == Utility.GetPropertyName(() => TriggerDataEventViewModel.SelectedTriggerDataEventItem))
                    {
                        _serialPortIntegration.TriggerEvent = (s as TriggerDataEventViewModel).SelectedTriggerDataEventItem.DataEvent;
                    }
                };
                SerialPortSettingViewModel = new SerialPortSettingViewModel(_serialPortIntegration.Port);
            }
        }

        public List<string> PortNameItems
        {
            get
            {
                // Copies the default list so the current name can be added without changing it,
                // then sorts with the default string comparer, which puts COM10 before COM2.
                var portNames = new List<string>(GetDefaultPortNameList());
                // A stored name that the system does not report still appears, so the current
                // selection stays in the list.
                if (!portNames.Contains(_serialPortIntegration.Port.PortName))
                {
                    portNames.Add(_serialPortIntegration.Port.PortName);
                }

                portNames.Sort();

                return portNames;
            }
        }

        public string PortName
        {
            get
            {
                return _serialPortIntegration.Port.PortName;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(PortName, value,
                    settingValue =>
                    {
                        _serialPortIntegration.Port.PortName = settingValue;

                        NotifyOfPropertyChange(() => PortName);
                        // The items list includes the current name, so it is re-notified too.
                        NotifyOfPropertyChange(() => PortNameItems);
                    }
                );
            }
        }


        public SerialPortSettingViewModel SerialPortSettingViewModel { get; set; }

        public TriggerDataEventViewModel TriggerDataEventViewModel { get; private set; }

        public bool CanSendWelcomeMessage
        {
            get
            {
                return _canSendWelcomeMessage;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(CanSendWelcomeMessage, value,
                    settingValue =>
                    {
                        _canSendWelcomeMessage = settingValue;
                        // Turning the flag off blanks the integration's message but keeps
                        // _welcomeMessage, so turning it back on restores the text.
                        _serialPortIntegration.WelcomeMessage = _canSendWelcomeMessage ? _welcomeMessage : string.Empty;

                        NotifyOfPropertyChange(() => CanSendWelcomeMessage);
                        NotifyOfPropertyChange(() => WelcomeMessage);
                    }
                );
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
                    settingValue =>
                    {
                        _canSendResponseMessage = settingValue;
                        // Same flag-and-text rule as the welcome message: off blanks the
                        // integration's text, on restores _responseMessage.
                        _serialPortIntegration.ResponseMessage = _canSendResponseMessage ? _responseMessage : string.Empty;

                        NotifyOfPropertyChange(() => CanSendResponseMessage);
                        NotifyOfPropertyChange(() => ResponseMessage);
                    }
                );
            }
        }

        public string WelcomeMessage
        {
            get
            {
                // Empty while disabled, even though the remembered text is kept.
                return CanSendWelcomeMessage ? _welcomeMessage : string.Empty;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(WelcomeMessage, value,
                    settingValue =>
                    {
                        _welcomeMessage = settingValue;
                        // Text edited while the flag is off is remembered locally but not written
                        // to the integration.
                        _serialPortIntegration.WelcomeMessage = CanSendWelcomeMessage ? _welcomeMessage : string.Empty;

                        NotifyOfPropertyChange(() => WelcomeMessage);
                    }
                );
            }
        }

        public string ResponseMessage
        {
            get
            {
                return CanSendResponseMessage ? _responseMessage : string.Empty;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(ResponseMessage, value,
                    settingValue =>
                    {
                        _responseMessage = settingValue;
                        _serialPortIntegration.ResponseMessage = CanSendResponseMessage ? _responseMessage : string.Empty;

                        NotifyOfPropertyChange(() => ResponseMessage);
                    }
                );
            }
        }

        public Dictionary<ActionTextEncoding, string> ConnectionEncodingList
        {
            get
            {
                if (_connectionEncodingList == null)
                {
                    // Built once per instance with GetEncodingList(false), a different list from
                    // the one the socket action uses.
                    _connectionEncodingList = ActionTextEncodingHelper.GetEncodingList(false);
                }

                return _connectionEncodingList;
            }
        }

        public KeyValuePair<ActionTextEncoding, string> SelectedConnectionEncoding
        {
            get
            {
                // The integration's encoding must occur exactly once in the list, or Single
                // throws.
                return ConnectionEncodingList.Single(p => p.Key == _serialPortIntegration.Encoding);
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SelectedConnectionEncoding, value,
                    settingValue =>
                    {
                        _serialPortIntegration.Encoding = settingValue.Key;

                        NotifyOfPropertyChange(() => SelectedConnectionEncoding);
                    }
                );
            }
        }

        /// <summary>
        /// Static, so it can be called without an instance.
        /// </summary>
        public static List<string> GetDefaultPortNameList()
        {
            var portNames = new List<string>(SerialPort.GetPortNames());
            // Adds COM1 to COM8 when absent: if the system reports COM3 and COM12, the result is
            // COM3, COM12, COM1, COM2, then COM4 to COM8, unsorted.
            for (int i = 1; i <= 8; i++)
            {
                string comPortName = string.Format("COM{0}", i);
                if (!portNames.Contains(comPortName))
                {
                    portNames.Add(comPortName);
                }
            }

            return portNames;
        }
    }
}
