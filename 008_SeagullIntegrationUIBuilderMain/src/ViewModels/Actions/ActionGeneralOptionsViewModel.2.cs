using Seagull.Framework;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// View model that supports view of action general options.
    /// </summary>
    public class ActionGeneralOptionsViewModel : IntegrationActionGeneralOptionsViewModelBase
    {
        private IntegrationAction _action;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionGeneralOptionsViewModel"/> class.
        /// </summary>
        /// <param name="action">IntegrationAction object.</param>
        /// <param name="associatedActionViewModel">Associated action view model.</param>
        public ActionGeneralOptionsViewModel(IntegrationAction action, ActionViewModelBase associatedActionViewModel)
            : base(action)
        {
            _action = action;
            this.AssociatedActionViewModelBase = associatedActionViewModel;
        }

        /// <summary>
        /// Gets or sets specific action run type.
        /// </summary>
        public ActionRunType RunType
        {
            get
            {
                return _action.RunType;
            }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<ActionRunType>
                (
                    this.RunType,
                    value,
                    settingValue =>
                    {
                        _action.RunType = settingValue;
                        this.NotifyOfPropertyChange(() => this.RunType);
                    },
                    true
                );
            }
        }

        /// <summary>
        /// Gets or sets a value whether to stop remaining actions if error happened.
        /// </summary>
        public bool StopRemainingActionsIfError
        {
            get
            {
                // The option is stored inverted: stopping on error is IgnoreErrors being false.
                return !_action.IgnoreErrors;
            }
            set
            {
                this.UndoRedoOperation.SubmitAndExecute<bool>
                (
                    this.StopRemainingActionsIfError,
                    value,
                    settingValue =>
                    {
                        // The inversion is applied both when set and on undo or redo, so the
                        // stored IgnoreErrors is always the opposite of the shown value.
                        _action.IgnoreErrors = !settingValue;
                        this.NotifyOfPropertyChange(() => this.StopRemainingActionsIfError);
                    },
                    true
                );
            }
        }

        /// <summary>
        /// Gets a view model on the action.
        /// </summary>
        public ActionViewModelBase AssociatedActionViewModelBase { get; private set; }
    }
}
