/*
 * Base view model for actions that read from or write to a serial port, wrapping a
 * ReadWriteSerialPortActionBase. The action either uses its own port settings, edited through
 * SerialPortSettingViewModel, or reuses the inbound connection of its root integration when that
 * root is a SerialPortIntegration. InBoundConnectionEnabled switches between the two and enables
 * or disables the settings editor. The shown encoding follows the same choice. Setters route
 * through UndoRedoOperation.SubmitAndExecute and also notify the properties whose values depend on
 * the one being changed.
 */
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using BarTender.Services.Integrations.Integrations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Lang = Seagull.IntegrationUI.Builder.Main.Properties.Resources;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class ReadWriteSerialPortActionViewModelBase : ActionViewModelBase
    {
        #region Private Field
        ReadWriteSerialPortActionBase _action;
        /// <summary>
        /// Filled on the first read of ConnectionEncodingList and reused afterwards.
        /// </summary>
        Dictionary<ActionTextEncoding, string> _connectionEncodingList = null;
        #endregion // Private Field

        #region Public Constructor
        public ReadWriteSerialPortActionViewModelBase(ReadWriteSerialPortActionBase action, IntegrationViewModelBase integrationViewModel)
            : base(action, integrationViewModel)
        {
            _action = action;
            SerialPortSettingViewModel = new SerialPortSettingViewModel(action.Port);
            // Reads through the getter, which is false unless the root integration is a
            // SerialPortIntegration, so the editor starts enabled in that case.
            SerialPortSettingViewModel.IsEnabled = !InBoundConnectionEnabled;
        }

        /// <summary>
        /// Override base InitializeAfterWizard method.
        /// This function will Initialize the View Model after wizard. 
        /// </summary>
        /// <param name="parentIntegtration"></param>
        public override void InitializeAfterWizard(Integration parentIntegtration)
        {
            base.InitializeAfterWizard(parentIntegtration);
            SerialPortIntegration serialPortIntegration = parentIntegtration as SerialPortIntegration;
            // Assigning through the property submits an undo operation and updates the settings
            // editor's IsEnabled; the value is true only under a serial port integration.
            InBoundConnectionEnabled = (serialPortIntegration != null);
            if (serialPortIntegration != null)
            {
                // Copies the integration's encoding into the action so the action's own encoding
                // matches the inbound one.
                _action.Encoding = serialPortIntegration.Encoding;
            }
        }

        #endregion // Public Constructor

        #region Public Properties
        public bool ParentIsSerialPortIntegration
        {
            get
            {
                // Looks the root integration up on every read; nothing is cached.
                return BackendHelper.FindRootIntegration(_action) is SerialPortIntegration;
            }
        }
        /// <summary>
        /// Gets and sets the value to indicate use inbound connection information of a read from serialPort action.
        /// </summary>
        public string InBoundConnectionContent
        {
            get
            {
                string portName = string.Empty;
                SerialPortIntegration serialPortIntegration = BackendHelper.FindRootIntegration(_action) as SerialPortIntegration;
                if (serialPortIntegration != null)
                {
                    portName = serialPortIntegration.Port.PortName;
                }
                // A missing serial port root and an empty port name both yield the "unable to get
                // port name" text.
                if (portName == string.Empty)
                {
                    return Lang.ReadWriteSerialPortActionViewModelBase_UnableGetPortName;
                }
                return String.Format(Lang.ReadWriteSerialPortActionViewModelBase_IntegrationConnectionPortName, portName);
            }
        }

        public bool InBoundConnectionEnabled
        {
            get
            {
                // Outside a serial port integration the stored flag is ignored and false is
                // returned.
                if (!ParentIsSerialPortIntegration)
                {
                    return false;
                }
                return _action.UseInboundCounnection;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(InBoundConnectionEnabled, value, (settingValue) =>
                {
                    // Execute delegate
                    _action.UseInboundCounnection = settingValue;
                    NotifyOfPropertyChange(() => InBoundConnectionEnabled);
                    // SelectedConnectionEncoding switches source on this flag, so its binding must
                    // refresh too.
                    NotifyOfPropertyChange(() => SelectedConnectionEncoding);
                    SerialPortSettingViewModel.IsEnabled = !settingValue;
                });
            }
        }

        public List<string> PortNameItems
        {
            get
            {
                // Works on a copy of the default list, adding the action's current name if absent
                // so it stays selectable. The result is sorted as text, so "COM10" comes before
                // "COM2".
                List<string> items = new List<string>(SerialPortIntegrationViewModel.GetDefaultPortNameList());
                if (!items.Contains(_action.Port.PortName))
                {
                    items.Add(_action.Port.PortName);
                }
                items.Sort();
                return items;
            }
        }

        public string PortName
        {
            get
            {
                return _action.Port.PortName;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(PortName, value, (settingValue) =>
                {
                    // Execute delegate
                    _action.Port.PortName = settingValue;
                    NotifyOfPropertyChange(() => PortName);
                    // The items list contains the current name, so it is rebuilt when the name
                    // changes.
                    NotifyOfPropertyChange(() => PortNameItems);
                });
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
                if (InBoundConnectionEnabled)
                {
                    // UTF-8 is used only if the root lookup yields no SerialPortIntegration.
                    ActionTextEncoding inBoundConnectionEncoding = ActionTextEncoding.UnicodeUTF8;
                    SerialPortIntegration serialPortIntegration = BackendHelper.FindRootIntegration(_action) as SerialPortIntegration;
                    if (serialPortIntegration != null)
                    {
                        inBoundConnectionEncoding = serialPortIntegration.Encoding;
                    }
                    // Single needs the encoding to be a key of the list; keys are unique, so there
                    // is at most one match, and an absent key throws InvalidOperationException.
                    return ConnectionEncodingList.Single(p => p.Key == inBoundConnectionEncoding);
                }
                // Without an inbound connection, the action's own encoding is shown.
                return ConnectionEncodingList.Single(p => p.Key == _action.Encoding);
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SelectedConnectionEncoding, value, (settingValue) =>
                {
                    // Execute delegate
                    _action.Encoding = settingValue.Key;
                    NotifyOfPropertyChange(() => SelectedConnectionEncoding);
                });
            }
        }
        public SerialPortSettingViewModel SerialPortSettingViewModel
        {
            get;
            set;
        }
        #endregion // Public Properties
    }
}
