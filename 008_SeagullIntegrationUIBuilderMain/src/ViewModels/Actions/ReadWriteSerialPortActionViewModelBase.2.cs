/*
 * A shared view model base for the serial-port read and write actions, holding the port, encoding
 * and inbound-connection settings that both actions use. The constructor accepts only
 * ReadSerialPortAction or WriteSerialPortAction. It copies the port, encoding and inbound flag
 * into fields and builds a SerialPortSettingViewModel for the port. Setters go through
 * UndoRedoOperation, and their callbacks update the field, write the matching member on whichever
 * action type is held, and raise notifications. Whether the action sits under a
 * SerialPortIntegration is found by walking up to the root integration, and that result decides
 * how the inbound-connection option is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using System.Linq.Expressions;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class ReadWriteSerialPortActionViewModelBase : ActionViewModelBase
    {
        /// <summary>
        /// Kept as the base type. The setters test its runtime type to choose between the read and
        /// write members, for example ReadFromInboundCounnection or SendToInboundCounnection.
        /// </summary>
        IntegrationAction _action;
        bool _inBoundConnection;
        /// <summary>
        /// Set from the action's Port in the constructor. PortName reads it and writes into it.
        /// </summary>
        SerialInterfacePort _port;
        ActionTextEncoding _encoding;
        /// <summary>
        /// Filled on the first read of ConnectionEncodingList and reused after that.
        /// </summary>
        Dictionary<ActionTextEncoding, string> _connectionEncodingList;

        public ReadWriteSerialPortActionViewModelBase(IntegrationAction action, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(action, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            // Any other action type throws, so a subclass must pass one of these two types.
            bool isValidAction = action is ReadSerialPortAction || action is WriteSerialPortAction;
            if (!isValidAction)
            {
                throw new Exception("Invalid action for ReadWriteSerialPortActionViewModelBase");
            }

            _action = action;
            var readAction = action as ReadSerialPortAction; 
            var writeAction = action as WriteSerialPortAction;

            if (readAction != null)
            {
                // When the root is a serial-port integration, the view model's flag is forced to
                // false no matter what the stored ReadFromInboundCounnection holds. The action
                // itself is not changed at this point.
                if (ParentIsSerialPortIntegration)
                {
                    _inBoundConnection = false;
                }
                else
                {
                    _inBoundConnection = readAction.ReadFromInboundCounnection;                    
                }
                _port = readAction.Port;
                _encoding = readAction.Encoding;

                // Built from the same Port object the fields were read from.
                SerialPortSettingViewModel = new SerialPortSettingViewModel(readAction.Port);
            }
            else if (writeAction != null)
            {
                if (ParentIsSerialPortIntegration)
                {
                    _inBoundConnection = false;
                }
                else
                {
                    _inBoundConnection = writeAction.SendToInboundCounnection;
                }
                _port = writeAction.Port;
                _encoding = writeAction.Encoding;
                SerialPortSettingViewModel = new SerialPortSettingViewModel(writeAction.Port);
            }            
        }

        public override void InitializeAfterWizard(Integration parentIntegtration)
        {
            base.InitializeAfterWizard(parentIntegtration);
            // Goes through the undo-wrapped setter. After the wizard the flag becomes true exactly
            // when the parent is a SerialPortIntegration, and the setter then also writes the
            // action and disables the port settings.
            InBoundConnectionEnabled = parentIntegtration is SerialPortIntegration;
        }

        public bool ParentIsSerialPortIntegration 
        { 
            get 
            {
                // Evaluated again on every read by walking up to the root integration, so the
                // result is never cached.
                return BackendHelper.FindRootIntegration(_action) is SerialPortIntegration;
            }
        }
        
        public string InBoundConnectionContent
        {
            get
            {
                // Stays empty when the root is not a serial-port integration or when its port has
                // no name. Both cases return the "unable to get port name" resource.
                string portName = string.Empty;
                SerialPortIntegration integration = BackendHelper.FindRootIntegration(_action) as SerialPortIntegration;
                if (integration != null)
                {
                    portName = integration.Port.PortName;
                }
                if (portName == string.Empty)
                {
                    return Properties.Resources.ReadWriteSerialPortActionViewModelBase_UnableGetPortName;
                }

                // Otherwise the port name, for example "COM3", is formatted into the
                // integration-connection resource string.
                return string.Format(Properties.Resources.ReadWriteSerialPortActionViewModelBase_IntegrationConnectionPortName, portName);
            }
        }

        public bool InBoundConnectionEnabled
        {
            get
            {
                return _inBoundConnection;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(
                      InBoundConnectionEnabled,
                      value,
                      settingValue =>
                      {
                          _inBoundConnection = settingValue;
                          if (_action is ReadSerialPortAction) ((ReadSerialPortAction)_action).ReadFromInboundCounnection = settingValue;
                          if (_action is WriteSerialPortAction) ((WriteSerialPortAction)_action).SendToInboundCounnection = settingValue;
                          NotifyOfPropertyChange(() => InBoundConnectionEnabled);
                          // The port settings can be edited only while the inbound connection is
                          // off, because turning it on sets IsEnabled to false.
                          SerialPortSettingViewModel.IsEnabled = !settingValue;
                      },
                      true,
                      false);
            }
        }

        public List<string> PortNameItems
        {
            get
            {
                // A copy of the default list, so adding the current name does not change the
                // defaults.
                List<string> portNameList = new List<string>(SerialPortIntegrationViewModel.GetDefaultPortNameList());

                // A port name that is not among the defaults is added, so the current choice
                // always appears. For example, defaults COM1 and COM2 plus the current name COM10
                // sort as COM1, COM10, COM2, because the default string comparison compares
                // character by character.
                if (!portNameList.Contains(_port.PortName))
                {
                    portNameList.Add(_port.PortName);
                }

                portNameList.Sort();

                return portNameList;
            }
        }

        public string PortName
        {
            get
            {
                return _port.PortName;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<string>(
                       PortName, 
                       value,
                       settingValue =>
                       {
                           _port.PortName = settingValue;
                           NotifyOfPropertyChange(() => PortName);
                           // PortNameItems is refreshed as well, since a new name may now need to
                           // be added to that list.
                           NotifyOfPropertyChange(() => PortNameItems);
                       },
                       true,
                       false);
            }
        }

        public Dictionary<ActionTextEncoding, string> ConnectionEncodingList
        {
            get
            {
                if (_connectionEncodingList == null)
                {
                    _connectionEncodingList = ActionTextEncodingHelper.GetEncodingList(false);
                }

                return _connectionEncodingList;
            }
        }

        public KeyValuePair<ActionTextEncoding, string> SelectedConnectionEncoding
        {
            get
            {
                // Single needs exactly one key equal to the stored encoding, and it throws if the
                // list has none or more than one.
                return ConnectionEncodingList.Single(p => p.Key == _encoding);
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<KeyValuePair<ActionTextEncoding, string>>(
                        SelectedConnectionEncoding,
                        value,
                        settingValue =>
                        {
                            _encoding = settingValue.Key;
                            // Only the member of the concrete action type held is written. The
                            // field keeps the view model's own copy.
                            if (_action is ReadSerialPortAction) ((ReadSerialPortAction)_action).Encoding = settingValue.Key;
                            if (_action is WriteSerialPortAction) ((WriteSerialPortAction)_action).Encoding = settingValue.Key;
                            NotifyOfPropertyChange(() => SelectedConnectionEncoding);
                        },
                        true,
                        false);
            }
        }

        /// <summary>
        /// Set in the constructor. InBoundConnectionEnabled toggles its IsEnabled.
        /// </summary>
        public SerialPortSettingViewModel SerialPortSettingViewModel { get; set; }
    }
    
}
