/*
 * Exposes a stop action's ReportError flag and ErrorMessage text to its action view. The getters
 * read the wrapped action directly, and the setters go through undo/redo submissions. Each
 * submission's callback writes the action field and raises the property change, so the view
 * refreshes whenever a value is applied.
 */
using Caliburn.Micro;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Models;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class StopActionViewModel : ActionViewModelBase
    {
        #region Private Fields
        
        private StopAction _stopAction;
        #endregion

        #region Constructor

        public StopActionViewModel(StopAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _stopAction = integrationAction;
        }

        /// <summary>
        /// Nothing is cached: each read comes straight from the action, so this view model always
        /// shows the action's current value.
        /// </summary>
        public bool ReportError
        {
            get { return _stopAction.ReportError; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ReportError, value, (settingValue) =>
                {
                    _stopAction.ReportError = settingValue;
                    NotifyOfPropertyChange(() => ReportError);
                });
            }
        }

        public string ErrorMessage
        {
            get { return _stopAction.ErrorMessage; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(this.ErrorMessage, value, (settingValue) =>
                {
                    _stopAction.ErrorMessage = settingValue;
                    NotifyOfPropertyChange(() => ErrorMessage);
                });
            }
        }
        #endregion

        #region Overriden IHelpProvider Implementations

        /// <summary>
        /// Help topic key used when help is requested for this action's page.
        /// </summary>
        public override string HelpIndex
        {
            get { return "Action_Stop.htm"; }
        }
        #endregion
    }
}
