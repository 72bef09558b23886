/*
 * Edits a SerialPortIntegration for the builder UI. It registers Port, Data and Response option
 * pages and wraps the trigger event and port settings in child view models. Setters route through
 * UndoRedoOperation.SubmitAndExecute with a closure that applies the value and raises change
 * notifications. The welcome and response messages each keep local text plus an enabled flag. The
 * model gets the text only while the flag is set and an empty string otherwise, so turning a flag
 * off and on again restores the earlier text. Port choices combine detected ports, COM1–COM8 and
 * the configured name.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using Caliburn.Micro;
using Seagull.Framework.Serialization;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.Views.Integrations.SerialPortIntegration;
using Seagull.IntegrationUI.Builder.Main.Views.Controls;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.Wpf.Mvvm;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations
{
    public class SerialPortIntegrationViewModel : IntegrationViewModelBase
    {
        /// <summary>
        /// The enabled flags start from whether the stored message is non-empty, so an integration
        /// saved with an empty message opens with sending turned off.
        /// </summary>
        public SerialPortIntegrationViewModel(SerialPortIntegration integration)
            : base(integration)
        {
            _serialPortIntegration = integration;
            _canSendWelcomeMessage = !string.IsNullOrEmpty((string)_serialPortIntegration.WelcomeMessage);
            _welcomeMessage = (string)_serialPortIntegration.WelcomeMessage;
            _canSendResponseMessage = !string.IsNullOrEmpty((string)_serialPortIntegration.ResponseMessage);
            _responseMessage = (string)_serialPortIntegration.ResponseMessage;

            // Offers only variables available once the trigger event has completed. It is attached
            // to the response page in OnViewAttaching.
            _responseVariableListProvider = new VariableListProvider(integration) { Filter = VariableListProvider.VariableAvailableWhen.TriggerEventCompleted };

            using (UndoRedoOperation.UndoSuppressor)
            {
                TypeName = string.Format(Resources.IntegrationTitleName, integration.Name);

                AddOptionsPage(Resources.SerialPortIntegration_OptionsViewName_Port, typeof(PortOptionsView));
                AddOptionsPage(Resources.Integration_OptionsViewName_Data, typeof(DataOptionsView));
                AddOptionsPage(Resources.Integration_OptionsViewName_Response, typeof(ResponseOptionsView));

                TriggerDataEventViewModel = new TriggerDataEventViewModel(_serialPortIntegration.TriggerEvent, false);
                // Only changes to SelectedTriggerDataEventItem are pushed back. The selected
                // item's DataEvent is copied straight into the model's TriggerEvent, not through
                // SubmitAndExecute.
                TriggerDataEventViewModel.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == Utility.GetPropertyName(() => TriggerDataEventViewModel.SelectedTriggerDataEventItem))
                        _serialPortIntegration.TriggerEvent = (s as TriggerDataEventViewModel).SelectedTriggerDataEventItem.DataEvent;
                };
                SerialPortSettingViewModel = new SerialPortSettingViewModel(_serialPortIntegration.Port);
            }
        }

        /// <summary>
        /// Runs for each attached view. Only a ResponseOptionsView receives the variable list
        /// provider, and other views are ignored.
        /// </summary>
        public override void OnViewAttaching(object view, object context)
        {
            ResponseOptionsView responseOptionsView = view as ResponseOptionsView;
            if (responseOptionsView != null)
            {
                InsertVariableControl.SetVariableListProvider(responseOptionsView, _responseVariableListProvider);
            }
        }

        /// <summary>
        /// Builds a new sorted list on every read. A configured name outside the defaults, such as
        /// "COM12", is appended so the current selection still shows. Sorting is by string, so
        /// "COM10" lands before "COM2".
        /// </summary>
        public List<string> PortNameItems
        {
            get
            {
                List<string> list = new List<string>(GetDefaultPortNameList());
                if (!list.Contains(_serialPortIntegration.Port.PortName))
                    list.Add(_serialPortIntegration.Port.PortName);
                list.Sort();
                return list;
            }
        }

        public string PortName
        {
            get { return _serialPortIntegration.Port.PortName; }
            set
            {
                // PortNameItems is also notified because its contents depend on the current port
                // name.
                UndoRedoOperation.SubmitAndExecute(PortName, value,
                                                   settingValue =>
                                                       {
                                                           _serialPortIntegration.Port.PortName = settingValue;
                                                           NotifyOfPropertyChange(() => PortName);
                                                           NotifyOfPropertyChange(() => PortNameItems);
                                                       });
            }
        }

        public SerialPortSettingViewModel SerialPortSettingViewModel { get; set; }

        public TriggerDataEventViewModel TriggerDataEventViewModel { get; private set; }

        public bool CanSendWelcomeMessage
        {
            get { return _canSendWelcomeMessage; }
            set
            {
                // Turning the flag off empties the model's WelcomeMessage but keeps
                // _welcomeMessage, and turning it on writes that text back. WelcomeMessage is
                // notified because its getter depends on the flag.
                UndoRedoOperation.SubmitAndExecute(CanSendWelcomeMessage, value,
                   settingValue =>
                       {
                           _canSendWelcomeMessage = settingValue;
                           _serialPortIntegration.WelcomeMessage = (SerializableString)(_canSendWelcomeMessage
                                                                                            ? _welcomeMessage
                                                                                            : string.Empty);
                           NotifyOfPropertyChange(() => CanSendWelcomeMessage);
                           NotifyOfPropertyChange(() => WelcomeMessage);
                       });
            }
        }

        public bool CanSendResponseMessage
        {
            get { return _canSendResponseMessage; }
            set
            {
                // Same pattern as the welcome flag: the text is kept locally and only the model's
                // copy is blanked while disabled.
                UndoRedoOperation.SubmitAndExecute(CanSendResponseMessage, value,
                   settingValue =>
                       {
                           _canSendResponseMessage = settingValue;
                           _serialPortIntegration.ResponseMessage = (SerializableString)(_canSendResponseMessage
                                                                                            ? _responseMessage
                                                                                            : string.Empty);
                           NotifyOfPropertyChange(() => CanSendResponseMessage);
                           NotifyOfPropertyChange(() => ResponseMessage);
                       });
            }
        }

        public string WelcomeMessage
        {
            // Reads return an empty string while sending is disabled, even though the local text
            // is still held.
            get { return CanSendWelcomeMessage ? _welcomeMessage : string.Empty; }
            set
            {
                // The text is always stored locally. The model receives it only while
                // CanSendWelcomeMessage is true.
                UndoRedoOperation.SubmitAndExecute(WelcomeMessage, value,
                    settingValue =>
                        {
                            _welcomeMessage = settingValue;
                            _serialPortIntegration.WelcomeMessage = (SerializableString)(
                                CanSendWelcomeMessage ? _welcomeMessage : string.Empty);
                            NotifyOfPropertyChange(() => WelcomeMessage);
                        });
            }
        }

        public string ResponseMessage
        {
            get { return CanSendResponseMessage ? _responseMessage : string.Empty; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(ResponseMessage, value,
                   settingValue =>
                       {
                           _responseMessage = settingValue;
                           _serialPortIntegration.ResponseMessage = (SerializableString)(
                               CanSendResponseMessage ? _responseMessage : string.Empty);
                           NotifyOfPropertyChange(() => ResponseMessage);
                       });
            }
        }

        private Dictionary<ActionTextEncoding, string> _connectionEncodingList;
        public Dictionary<ActionTextEncoding, string> ConnectionEncodingList
        {
            get
            {
                // Built on first read, without binary encodings, and cached for the life of the
                // view model.
                if (_connectionEncodingList == null)
                {
                    bool includingBinary = false;
                    _connectionEncodingList = ActionTextEncodingHelper.GetEncodingList(includingBinary);
                }
                return _connectionEncodingList;
            }
        }

        public KeyValuePair<ActionTextEncoding, string> SelectedConnectionEncoding
        {
            get
            {
                // Single throws if the model's Encoding is not a key of the cached list.
                return ConnectionEncodingList.Single(p => p.Key == _serialPortIntegration.Encoding);
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SelectedConnectionEncoding, value,
                    settingValue =>
                    {
                        // Only the encoding key is stored in the model. The display text stays in
                        // the list.
                        _serialPortIntegration.Encoding = settingValue.Key;
                        NotifyOfPropertyChange(() => SelectedConnectionEncoding);
                    });
            }
        }

        /// <summary>
        /// Detected ports come first, then any of COM1–COM8 not already present. For example,
        /// hardware ["COM3","COM9"] gives ["COM3","COM9","COM1","COM2","COM4",…,"COM8"], left
        /// unsorted here. Contains is case-sensitive, so a detected "com3" would not suppress
        /// "COM3".
        /// </summary>
        public static List<string> GetDefaultPortNameList()
        {
            List<string> serialPortNamesHardware = new List<string>(SerialPort.GetPortNames());
            for (int commPort = 1; commPort <= 8; commPort++)
            {
                var portName = string.Format("COM{0}", commPort);
                if (!serialPortNamesHardware.Contains(portName))
                    serialPortNamesHardware.Add(portName);
            }
            return serialPortNamesHardware;
        }

        private SerialPortIntegration _serialPortIntegration;
        private VariableListProvider _responseVariableListProvider;

        /// <summary>
        /// Local copies of the message texts and their enabled flags, so disabling sending does not
        /// lose what was typed.
        /// </summary>
        private bool _canSendWelcomeMessage;
        private bool _canSendResponseMessage;
        private string _welcomeMessage;
        private string _responseMessage;
    }
}
