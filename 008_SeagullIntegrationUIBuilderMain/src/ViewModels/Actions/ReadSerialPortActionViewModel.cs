/*
 * Exposes a read-from-serial-port action's settings for editing, on top of the shared serial port
 * base view model. The content type, SOAP flag and variable name setters go through
 * UndoRedoOperation.SubmitAndExecute. The delegate each one passes is what writes the new value
 * into the wrapped action and raises the change notification. A TriggerDataEventViewModel built in
 * the constructor copies its selected data event back into the action's TriggerEvent whenever that
 * selection changes.
 */
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using System.Linq.Expressions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class ReadSerialPortActionViewModel : ReadWriteSerialPortActionViewModelBase
    {
        #region Private Field
        /// <summary>
        /// Same object the base receives, held with its derived type so ContentData,
        /// DataContentVariable and TriggerEvent are reachable without casts.
        /// </summary>
        ReadSerialPortAction _readSerialPortAction;
        #endregion

        #region Constuctor
        public ReadSerialPortActionViewModel(ReadSerialPortAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _readSerialPortAction = integrationAction;
            // Built from the action's current trigger event; the handler below keeps the action in
            // step with later selections.
            TriggerDataEventViewModel = new TriggerDataEventViewModel(_readSerialPortAction.TriggerEvent, false);
            TriggerDataEventViewModel.PropertyChanged += (s, e) =>
            {
                // Only a change of the selected item matters; any other property change on the
                // trigger view model is ignored.
                if (e.PropertyName == Utility.GetPropertyName(() => TriggerDataEventViewModel.SelectedTriggerDataEventItem))
                {
                    // The sender is the trigger view model itself, and this write goes straight to
                    // the action rather than through UndoRedoOperation.
                    _readSerialPortAction.TriggerEvent = (s as TriggerDataEventViewModel).SelectedTriggerDataEventItem.DataEvent;
                }
            };
        }
        #endregion

        #region Public Properties

        public ContentDataType ContentDataType
        {
            get
            {
                return _readSerialPortAction.ContentData.ContentDataType;
            }
            set
            {
                // The current value is read through the getter and passed with the new one; the
                // action's content type only changes inside the delegate.
                UndoRedoOperation.SubmitAndExecute(ContentDataType, value, (settingValue) =>
                {
                    // Execute delegate
                    _readSerialPortAction.ContentData.ContentDataType = settingValue;
                    NotifyOfPropertyChange(() => ContentDataType);
                });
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
                UndoRedoOperation.SubmitAndExecute(DataInSoapMessage, value, (settingValue) =>
                {
                    // Execute delegate
                    _readSerialPortAction.ContentData.DataInSoapMessage = settingValue;
                    NotifyOfPropertyChange(() => DataInSoapMessage);
                });
            }
        }

        public string DataContentVariableName
        {
            get
            {
                // The getter passes the stored name through ValidateVariableFormat and the setter
                // stores it through ValidateVariableName. The shown and stored forms can therefore
                // differ, and SubmitAndExecute receives the shown form as the old value.
                return VariableNameHelper.ValidateVariableFormat(_readSerialPortAction.DataContentVariable);
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(DataContentVariableName, value, (settingValue) =>
                {
                    // Execute delegate
                    _readSerialPortAction.DataContentVariable = VariableNameHelper.ValidateVariableName(settingValue);
                    NotifyOfPropertyChange(() => DataContentVariableName);
                });
            }
        }
        public TriggerDataEventViewModel TriggerDataEventViewModel
        {
            get;
            set;
        }
        #endregion

        #region Public Methods
        public override string HelpIndex
        {
            get
            {
                // Help topic returned for this action type.
                return "Action_ReadFromSerialPort.htm";
            }
        }
        #endregion
    }
}
