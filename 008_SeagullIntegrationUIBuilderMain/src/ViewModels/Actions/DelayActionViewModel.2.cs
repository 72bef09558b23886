/*
 * Edits the wait time of a delay action. The interval is cached as a TimeInterval that is built
 * lazily from the action's millisecond count. The setter routes each change through the undo/redo
 * operation, whose callback writes the value back to the action and raises a change notification.
 * A newly created action starts with 3000 ms.
 */
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Models.Core;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class DelayActionViewModel : ActionViewModelBase
    {
        private DelayAction _delayAction;
        /// <summary>
        /// Cached interval; it stays null until the first read fills it from the action's
        /// DelayMilliseconds.
        /// </summary>
        private TimeInterval _delayInterval;

        /// <summary>
        /// initialize a instance of the <see cref="DelayActionViewModel"/> class
        /// </summary>
        /// <param name="integrationAction"></param>
        /// <param name="parentActionGroupViewModel"></param>
        public DelayActionViewModel(DelayAction integrationAction,
            ActionGroupViewModel parentActionGroupViewModel,
            IntegrationViewModelBase integrationViewModel,
            OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            this._delayAction = integrationAction;
        }

        public override void InitializeAfterWizard(global::BarTender.Services.Integrations.Integration parentIntegtration)
        {
            base.InitializeAfterWizard(parentIntegtration);

            // Assigning through the property rather than the field records the default as an
            // undoable change and stores 3000 in the action.
            DelayInterval = new TimeInterval(3000);     // 3 seconds
        }
        public TimeInterval DelayInterval
        {
            get
            {
                // On the first read the cache is built from the action's current milliseconds, so
                // the action's stored value is shown.
                if (_delayInterval == null)
                {
                    _delayInterval = new TimeInterval(_delayAction.DelayMilliseconds);
                }

                return _delayInterval;
            }
            set
            {
                // The getter is read first and supplies the old value. The callback applies
                // whichever interval it receives, so cache, action milliseconds and binding stay
                // in step.
                UndoRedoOperation.SubmitAndExecute(DelayInterval, value,
                    (settingValue) =>
                    {
                        _delayInterval = settingValue;
                        _delayAction.DelayMilliseconds = _delayInterval.TimeIntervalMilliseconds;
                        NotifyOfPropertyChange(() => this.DelayInterval);
                    }, true, false);
            }
        }

        #region IViewportHelpIndexProvider
        public override string HelpIndex { get { return "Action_Wait.htm"; } }
        #endregion
    }
}
