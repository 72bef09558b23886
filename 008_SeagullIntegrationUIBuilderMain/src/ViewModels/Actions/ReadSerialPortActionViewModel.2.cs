/*
 * Exposes the settings of a serial-port read action for data binding: the content data type, the
 * SOAP flag, the target variable name and the trigger event. Port, encoding and inbound-connection
 * handling come from the base class. The constructor wraps the action's trigger event in a
 * TriggerDataEventViewModel and listens to its PropertyChanged, so picking a trigger item writes
 * that item's DataEvent back to the action. The other setters pass the current value, the new
 * value and an apply callback to UndoRedoOperation. Each callback writes to the action and raises
 * the matching change notification.
 */
using System.ComponentModel;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class ReadSerialPortActionViewModel : ReadWriteSerialPortActionViewModelBase
    {
        /// <summary>
        /// The same action object the base class receives, kept with its concrete type so the
        /// read-only members such as TriggerEvent and ContentData can be reached without casts.
        /// </summary>
        ReadSerialPortAction _readSerialPortAction;

        public ReadSerialPortActionViewModel(ReadSerialPortAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _readSerialPortAction = integrationAction;
            // Built from the action's stored trigger event, so the selector starts on the value
            // already saved in the action.
            TriggerDataEventViewModel = new TriggerDataEventViewModel(_readSerialPortAction.TriggerEvent, false);
            TriggerDataEventViewModel.PropertyChanged += new PropertyChangedEventHandler(
                delegate(object s, PropertyChangedEventArgs e)
                {
                    // Only a change of SelectedTriggerDataEventItem is copied to the action, and
                    // every other notification from the trigger view model is ignored. The name
                    // comes from an expression, so a rename of the property keeps this comparison
                    // in step.
                    if (e.PropertyName == Utility.GetPropertyName<TriggerDataEventItem>(() => TriggerDataEventViewModel.SelectedTriggerDataEventItem))
                    {
                        // The sender is the trigger view model created above. The DataEvent of its
                        // selected item becomes the action's TriggerEvent, and this write goes
                        // straight to the action rather than through UndoRedoOperation.
                        _readSerialPortAction.TriggerEvent = (s as TriggerDataEventViewModel).SelectedTriggerDataEventItem.DataEvent;
                    }
                });
        }

        public ContentDataType ContentDataType
        {
            get
            {
                return _readSerialPortAction.ContentData.ContentDataType;
            }
            set
            {
                // The callback both updates ContentData and raises the notification, so the
                // binding refreshes each time the callback runs.
                UndoRedoOperation.SubmitAndExecute<ContentDataType>(
                        ContentDataType,
                        value,
                        settingValue =>
                        {
                            _readSerialPortAction.ContentData.ContentDataType = settingValue;
                            NotifyOfPropertyChange(() => ContentDataType);
                        },
                        true,
                        false);
            }
        }

        public bool DataInSoapMessage
        {
            get
            {
                return _readSerialPortAction.ContentData.DataInSoapMessage;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute<bool>(
                        DataInSoapMessage,
                        value,
                        settingValue =>
                        {
                            _readSerialPortAction.ContentData.DataInSoapMessage = settingValue;
                            NotifyOfPropertyChange(() => DataInSoapMessage);
                        },
                        true,
                        false);
            }
        }

        public string DataContentVariableName
        {
            get
            {
                // The getter returns the stored name passed through ValidateVariableFormat, while
                // the setter stores the name passed through ValidateVariableName, so the displayed
                // form and the stored form can differ.
                return VariableNameHelper.ValidateVariableFormat(_readSerialPortAction.DataContentVariable);
            }
            set
            {
                // The old value given here is the formatted value from the getter, not the raw
                // DataContentVariable string.
                UndoRedoOperation.SubmitAndExecute<string>(
                        DataContentVariableName,
                        value,
                        settingValue =>
                        {
                            _readSerialPortAction.DataContentVariable = VariableNameHelper.ValidateVariableName(settingValue);
                            NotifyOfPropertyChange(() => DataContentVariableName);
                        },
                        true,
                        false);
            }
        }

        /// <summary>
        /// Assigned once in the constructor. The PropertyChanged handler there is attached to that
        /// instance only, so replacing it later would stop trigger changes from reaching the
        /// action.
        /// </summary>
        public TriggerDataEventViewModel TriggerDataEventViewModel { get; set; }

        public override string HelpIndex
        {
            // A fixed help topic name for the read-from-serial-port action page.
            get { return @"Action_ReadFromSerialPort.htm"; }
        }
    }
}
