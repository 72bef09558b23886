/*
 * Shows a write-to-serial-port action in the builder. The constructor keeps the action and wraps
 * its Message in a DataTargetSourceViewModel, which the view binds to for choosing the data to
 * send.
 */
using Caliburn.Micro;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.Repository.SerialPort;
using Seagull.Repository.Serialization;
using Seagull.Repository.SettingsSets;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class WriteSerialPortActionViewModel : ReadWriteSerialPortActionViewModelBase
    {
        private WriteSerialPortAction _writeSerialPortAction;

        public WriteSerialPortActionViewModel(
            WriteSerialPortAction integrationAction,
            ActionGroupViewModel parentActionGroupViewModel,
            IntegrationViewModelBase integrationViewModel,
            OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            // Keeps the typed action so that its Message can be passed on when the data source
            // editor is built.
            _writeSerialPortAction = integrationAction;
            // Built once, here, from the action's Message and the variable list provider. The
            // property has a private setter, so the editor stays tied to this same Message.
            DataTargetSourceViewModel = new DataTargetSourceViewModel(_writeSerialPortAction.Message, _variableListProvider, false, false);
        }

        public PropertyChangedBase DataTargetSourceViewModel { get; private set; }

        public override string HelpIndex
        {
            get { return "Action_SendToSerialPort.htm"; }
        }
    }
}
