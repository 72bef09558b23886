/*
 * Edits how long a delay action waits, keeping a TimeInterval wrapper and the action's
 * DelayMilliseconds in step. The getter builds the wrapper from the action the first time it is
 * read. The setter hands the current and new values to the undo/redo operation, whose callback
 * stores the wrapper, writes the milliseconds back to the action and raises the change
 * notification. InitializeAfterWizard sets a three-second default after the base setup has run.
 */
using Caliburn.Micro;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// A view model binding action view for the action which waits for some time to pass and then continues the integration.
    /// </summary>
    public class DelayActionViewModel : ActionViewModelBase
    {
        #region Private Fields ********************************************

        private DelayAction _delayAction;
        private TimeInterval _delayInterval;
        #endregion

        #region Constructor **********************************************

        public DelayActionViewModel(DelayAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _delayAction = integrationAction;
        }

        #endregion

        #region Public Methods *******************************************

        public override void InitializeAfterWizard(Integration parentIntegtration)
        {
            // The base setup runs first, then the default goes through the property setter, so the
            // action's milliseconds are updated and the change is submitted like any user edit.
            base.InitializeAfterWizard(parentIntegtration);
            // By definition initial value must be 3 sec.
            this.DelayInterval = new TimeInterval(3000) ;
        }
        #endregion

        #region Public Properties *****************************************

        public TimeInterval DelayInterval
        {
            get
            {
                // Built from the action's stored milliseconds on first read. After that the cached
                // wrapper is returned until a set replaces it.
                if (_delayInterval == null)
                {
                    _delayInterval = new TimeInterval((long)_delayAction.DelayMilliseconds);
                }
                return _delayInterval; 
            }
            set
            {
                // The getter is called for the old value, so the wrapper always exists before it
                // is submitted. The field and the action are changed only inside the callback.
                UndoRedoOperation.SubmitAndExecute(this.DelayInterval, value, (settingValue) =>
                {
                   _delayInterval = settingValue;
                   // Milliseconds are written back to the action as an int, for example 3000 for
                   // the wizard default.
                   _delayAction.DelayMilliseconds = (int)_delayInterval.TimeIntervalMilliseconds;
                   NotifyOfPropertyChange(() => DelayInterval);
                });
            }
        }

        #endregion

        #region Overriden IHelpProvider Implementations

        public override string HelpIndex
        {
            get { return "Action_Wait.htm"; }
        }
        #endregion
    }
}
