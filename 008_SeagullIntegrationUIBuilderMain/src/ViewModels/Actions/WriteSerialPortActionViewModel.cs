/*
 * Wraps a write-to-serial-port integration action for editing: the base class covers the shared
 * serial port settings, while this view model adds an editor for the outgoing message and names
 * the help topic for the action.
 */
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using BarTender.Services.Integrations.Actions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
   public class WriteSerialPortActionViewModel : ReadWriteSerialPortActionViewModelBase
   {
      private readonly WriteSerialPortAction _writeSerialPortAction;

      public WriteSerialPortActionViewModel(WriteSerialPortAction integrationAction, IntegrationViewModelBase integrationViewModel)
         : base(integrationAction, integrationViewModel)
      {
         _writeSerialPortAction = integrationAction;
         // The editor is bound directly to the action's Message object and to the variable list
         // provider inherited from the base, so edits made in it land on the action being
         // configured.
         DataTargetSourceViewModel = new DataTargetSourceViewModel(_writeSerialPortAction.Message, _variableListProvider, true);
      }
      public PropertyChangedBase DataTargetSourceViewModel { get; private set; }

      public override string HelpIndex
      {
         get { return "Action_SendToSerialPort.htm"; }
      }
   }
}
