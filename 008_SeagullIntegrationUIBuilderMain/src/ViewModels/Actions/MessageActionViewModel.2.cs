/*
 * Exposes a message action's settings to the editor. Changes to Level go through the shared
 * undo/redo operation. The message text is edited through a separate DataTargetSourceViewModel,
 * built in the constructor over the action's Message.
 */
using System.Windows;
using Caliburn.Micro;

using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Mvvm.Services;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// This class provides the UI Logic for the Message action
    /// </summary>
    public class MessageActionViewModel : ActionViewModelBase
    {
        /// <summary>
        /// The same action object the base class receives, kept with its MessageAction type so
        /// Level can be read and written.
        /// </summary>
        private readonly MessageAction _messageAction;

        public MessageActionViewModel(
            MessageAction integrationAction,
            ActionGroupViewModel parentActionGroupViewModel,
            IntegrationViewModelBase integrationViewModel,
            OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            this._messageAction = integrationAction;

            // Relies on _variableListProvider from the base class, which is set up by the time
            // this constructor body runs.
            this.DataTargetSourceViewModel = new DataTargetSourceViewModel(
                this._messageAction.Message, this._variableListProvider, false, false);
        }

        public ActionMessageLevel Level
        {
            get { return this._messageAction.Level; }
            set
            {
                // Hands the current level, the new level and an apply lambda to the undo/redo
                // operation, so the model is changed only inside the lambda and not directly here.
                this.UndoRedoOperation.SubmitAndExecute(this.Level, value, t =>
                    {
                        this._messageAction.Level = t;
                        this.NotifyOfPropertyChange(() => this.Level);
                    });
            }
        }

        public PropertyChangedBase DataTargetSourceViewModel { get; private set; }

        /// <summary>
        /// Topic name that the base help handling opens for this action.
        /// </summary>
        public override string HelpIndex => "Action_WriteMessagetoLog.htm";
    }
}
