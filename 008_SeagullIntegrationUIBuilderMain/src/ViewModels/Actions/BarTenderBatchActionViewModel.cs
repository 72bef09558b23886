/*
 * Exposes a batch print action's settings to the builder's editing page. Each property reads
 * straight from the wrapped BarTenderBatchAction and writes through
 * UndoRedoOperation.SubmitAndExecute. That call is handed the current value, the new value and a
 * delegate that stores a value and raises the change notification. The constructor keeps the
 * action and builds a data-source view model over its BatchXml. HelpIndex picks a help page from
 * the kind of data system that BatchXml holds.
 */
using System.Linq.Expressions;
using Seagull.Framework;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.IntegrationUI.Builder.Main.Views;
using PropertyChangedBase = Caliburn.Micro.PropertyChangedBase;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class BarTenderBatchActionViewModel : PrintActionViewModelBase
    {
        #region Private Fields
        private BarTenderBatchAction _btBatchAction; 
        #endregion

        #region Public Properties
        /// <summary>
        /// Inverts the action's Asynchronous flag: setting true stores Asynchronous = false,
        /// because the setter delegate negates the value again before storing it.
        /// </summary>
        public bool WaitForCompletion
        {
            get { return !_btBatchAction.Asynchronous; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(WaitForCompletion, value,
                    settingValue =>
                    {
                        _btBatchAction.Asynchronous = !settingValue;
                        NotifyOfPropertyChange(() => WaitForCompletion);
                    });
            }
        }

        public string PrintServer
        {
            get { return _btBatchAction.PrintServer; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(PrintServer, value,
                    settingValue =>
                    {
                        _btBatchAction.PrintServer = settingValue;
                        NotifyOfPropertyChange(() => PrintServer);
                    });
            }
        }

        public int MaximumRetriesOnEngineFailure
        {
            get { return _btBatchAction.MaximumRetriesOnEngineFailure; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_btBatchAction.MaximumRetriesOnEngineFailure, value,
                    settingValue =>
                    {
                        _btBatchAction.MaximumRetriesOnEngineFailure = settingValue;
                        NotifyOfPropertyChange(() => MaximumRetriesOnEngineFailure);
                    });
            }
        }

        public bool ResendFailedJobs
        {
            get { return _btBatchAction.ResendFailedJobs; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_btBatchAction.ResendFailedJobs, value,
                    settingValue =>
                    {
                        _btBatchAction.ResendFailedJobs = settingValue;
                        NotifyOfPropertyChange(() => ResendFailedJobs);
                    });
            }
        }

        public bool IsInteractive
        {
            get { return _btBatchAction.IsInteractive; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(IsInteractive, value,
                    settingValue =>
                    {
                        _btBatchAction.IsInteractive = settingValue;
                        NotifyOfPropertyChange(() => IsInteractive);
                    });
            }
        } 

        /// <summary>
        /// When WaitForCompletion is false the getter returns an empty string whatever is stored.
        /// Otherwise it formats the stored name with ValidateVariableFormat, while the setter
        /// stores what ValidateVariableName returns.
        /// </summary>
        public override string ResponseVariable
        {
            get
            {
                if (!WaitForCompletion)
                    return "";

                return VariableNameHelper.ValidateVariableFormat(_btBatchAction.PrintResponseVariable);
            }
            set
            {
                // The old value handed over is the raw stored name, not the formatted string the
                // getter returns.
                UndoRedoOperation.SubmitAndExecute(_btBatchAction.PrintResponseVariable, value,
                    settingValue =>
                    {
                        _btBatchAction.PrintResponseVariable = VariableNameHelper.ValidateVariableName(settingValue);
                        NotifyOfPropertyChange(() => ResponseVariable);
                    });
            }
        }

        public PropertyChangedBase BatchScriptDataTargetSourceViewModel { get; private set; } 

        #endregion

        #region Constructor
        public BarTenderBatchActionViewModel(BarTenderBatchAction integrationAction,
            ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            // The action is stored before the data-source view model is built because that
            // constructor reads BatchXml from it; _variableListProvider is inherited from the base
            // class.
            _btBatchAction = integrationAction;
            // The fourth argument is false here, whereas SaveFileActionViewModel passes true
            // through a constant named includeInternalVariables.
            BatchScriptDataTargetSourceViewModel = new DataTargetSourceViewModel(_btBatchAction.BatchXml, _variableListProvider, false, false);
        }
        #endregion

        #region Help Related
        public override string HelpIndex
        {
            get
            {
		            // A BatchXml backed by a FileDataSystem opens the batch-file help page; any
		            // other data system opens the XML script page.
		            return _btBatchAction.BatchXml.DataSystem is FileDataSystem
			            ? "Action_PrintBatch.htm"
			            : "Action_PrintBTXMLScript.htm";
                    
                
            }
        } 
        #endregion
    }
}
