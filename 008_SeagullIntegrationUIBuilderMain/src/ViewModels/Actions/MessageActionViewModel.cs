/*
 * Wraps a MessageAction so its message level and message text can be edited. Reads of Level go
 * straight to the action. Writes go through the undo/redo service, so each change can be undone
 * and redone. The constructor builds a DataTargetSourceViewModel over the action's Message, using
 * the variable list provider inherited from the base class.
 */
using System.Linq.Expressions;
using Caliburn.Micro;
using Seagull.Framework.Setting;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.Text.Symbols;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// An override of <see cref="Seagull.IntegrationUI.Builder.Main.ViewModels.ActionViewModelBase"/> that configures and details
    /// an instance of a <see cref="Seagull.Integrations.Actions.MessageAction"/>
    /// </summary>
    public class MessageActionViewModel : ActionViewModelBase
    {
        /// <summary>
        /// The same instance handed to the base constructor, kept with its concrete type so Level
        /// can be read and written without a cast.
        /// </summary>
        private MessageAction _messageAction;

        /// <summary>
        /// Gets or sets the <see cref="Seagull.Integrations.ActionMessageLevel"/> of the message.
        /// </summary>
        public ActionMessageLevel Level
        {
            get
            {
                return _messageAction.Level;
            }
            set
            {
                // SubmitAndExecute runs this lambda now and again with the old or new value on
                // undo or redo. The notification sits inside it so the view refreshes in every one
                // of those cases.
                System.Action<ActionMessageLevel> setter = settingvalue =>
                                                               {
                                                                   _messageAction.Level = settingvalue;
                                                                   NotifyOfPropertyChange(() => Level);
                                                               };

                // The current Level is passed as the old value, so undoing this step calls the
                // setter with it.
                UndoRedoOperation.SubmitAndExecute(Level, value, setter);   
            }
        }

        public PropertyChangedBase DataTargetSourceViewModel
        {
            get;
            private set;
        }
        #region Constructor
        /// <summary>
        /// Initializes a new instance of <see cref="Seagull.IntegrationUI.Builder.Main.ViewModels.Actions.MessageActionViewModel"/>
        /// </summary>
        public MessageActionViewModel(MessageAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
                _messageAction = integrationAction;
                // The inherited _variableListProvider supplies the variables that the message
                // source can refer to.
                DataTargetSourceViewModel = new DataTargetSourceViewModel(_messageAction.Message, _variableListProvider, true, false);
        }
        #endregion

        /// <summary>
        /// Gets the Help Url
        /// </summary>
        public override string HelpIndex
        {
            // Names the help page shown for this action.
            get { return "Action_WriteMessagetoLog.htm"; }
        }
    }
}
