/*
 * View model that edits a ForEachDatabaseRecordAction's record-set source and its field-name
 * prefix and postfix. Every edit goes through UndoRedoOperation. The record set is either the
 * tagged EventData variable or a chosen variable, and EventData is offered only when the action's
 * root integration is a DatabaseIntegration. The constructor derives the initial choice from the
 * action's existing RecordSet under an undo suppressor. The choosable variables are the provider's
 * action variables of type DbRecordSet, cached until the collection changes or the view activates.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.Framework.Logging;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using LoopIntegration = BarTender.Services.Integrations.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// ViewModel for ForEachDatabaseRecordAction
    /// </summary>
    public class ForEachDatabaseRecordActionViewModel : ActionGroupViewModel
    {
        #region Private Fields
        private ForEachDatabaseRecordAction _forEachDBRecordAction;
        private string _selectedVariableName;
        private ObservableCollection<VariableInfoExt> _variableNameList;
        /// <summary>
        /// Stores the user's choice only. The UseEventData getter also requires
        /// CanUseRecordSetEventData, so this field can be true while the property reads false.
        /// </summary>
        private bool _useEventData = true;
        #endregion

        #region Constructor
        public ForEachDatabaseRecordActionViewModel(ForEachDatabaseRecordAction integrationAction, ActionGroupViewModel parentActionGroupViewModel, IntegrationViewModelBase integrationViewModel, OptionsPageContainerBase optionsPageContainer)
            : base(integrationAction, parentActionGroupViewModel, integrationViewModel, optionsPageContainer)
        {
            _forEachDBRecordAction = integrationAction;

            using (UndoRedoOperation.UndoSuppressor)
            {
                // An existing DataTarget is read back: its value with brackets stripped becomes
                // the selected name, and EventData mode applies when that name equals "EventData".
                // Any other RecordSet, including null, is replaced with the tagged EventData
                // target.
                if (_forEachDBRecordAction.RecordSet is DataTarget)
                {
                    DataTarget target = _forEachDBRecordAction.RecordSet as DataTarget;
                    // The selected name is set before UseEventData, so when EventData mode is
                    // applied it has the last say over RecordSet.
                    SelectedVariableName = VariableNameHelper.StripBrackets((string)target.Value);

                    // The stripped name is compared with the untagged EventData name.
                    UseEventData = (_selectedVariableName == "EventData");
                }
                else
                {
                    _forEachDBRecordAction.RecordSet = DataTarget.CreateDataTarget(VariableNames.GetVariableWithTags("EventData"));
                    SelectedVariableName = "EventData";
                    // Passes CanUseRecordSetEventData, so EventData mode is requested only when
                    // the root integration is a DatabaseIntegration.
                    UseEventData = CanUseRecordSetEventData;
                }
            }
        }
        #endregion

        #region Public Properties

        public string FieldVariablePrefix
        {
            get { return _forEachDBRecordAction.FieldVariableNamePrefix; }
            set
            {
                // Both the write and the change notice sit inside the action given to
                // UndoRedoOperation, so whenever that action runs, the bound view is refreshed
                // too.
                UndoRedoOperation.SubmitAndExecute(FieldVariablePrefix, value, settingValue =>
                {
                    _forEachDBRecordAction.FieldVariableNamePrefix = settingValue;
                    NotifyOfPropertyChange(() => FieldVariablePrefix);
                });
            }
        }

        public string FieldVariablePostfix
        {
            get { return _forEachDBRecordAction.FieldVariableNamePostfix; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(FieldVariablePostfix, value, settingValue =>
                {
                    _forEachDBRecordAction.FieldVariableNamePostfix = settingValue;
                    NotifyOfPropertyChange(() => FieldVariablePostfix);
                });
            }
        }

        public bool UseEventData
        {
            get
            {
                // True only when the user's choice is on and the root integration is a
                // DatabaseIntegration. For example, moving the action under another integration
                // type makes this false without changing _useEventData.
                return _useEventData && CanUseRecordSetEventData;
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(UseEventData, value, settingValue =>
                {
                    _useEventData = settingValue;
                    // Turning the mode on points RecordSet at the tagged EventData. Turning it off
                    // points RecordSet at the selected variable, formatted by
                    // ValidateVariableFormat.
                    if (_useEventData)
                        _forEachDBRecordAction.RecordSet = DataTarget.CreateDataTarget(VariableNames.GetVariableWithTags("EventData"));
                    else
                        _forEachDBRecordAction.RecordSet = DataTarget.CreateDataTarget(VariableNameHelper.ValidateVariableFormat(_selectedVariableName));

                    NotifyOfPropertyChange(() => UseEventData);
                });
            }
        }

        public string SelectedVariableName
        {
            get { return _selectedVariableName; }
            set
            {
                UndoRedoOperation.SubmitAndExecute<string>(SelectedVariableName, value, settingValue =>
                {
                    _selectedVariableName = settingValue;
                    // A name that is missing from the list is added as a string-typed entry, so
                    // the bound selection still has a matching item. An example is a name read
                    // from a saved RecordSet that is not among the current DbRecordSet variables.
                    if (VariableNameList.FirstOrDefault(x => x.VariableName == _selectedVariableName) == null)
                        VariableNameList.Add(new VariableInfoExt(_selectedVariableName, typeof(string), ""));
                    // Retargets RecordSet to the selected variable even while EventData mode is
                    // on. OnCollectionChanged restores EventData afterwards in that case.
                    _forEachDBRecordAction.RecordSet = DataTarget.CreateDataTarget(VariableNameHelper.ValidateVariableFormat(_selectedVariableName));
                    NotifyOfPropertyChange(() => SelectedVariableName);
                });
            }
        }

        public ObservableCollection<VariableInfoExt> VariableNameList
        {
            get
            {
                // Built on first read after being cleared. ActionVariableList is read twice here,
                // and each read rebuilds the list from the provider. Only entries whose type is
                // DbRecordSet are kept.
                if (_variableNameList == null)
                {
                    _variableNameList = new ObservableCollection<VariableInfoExt>();
                    if (_variableListProvider.ActionVariableList != null)
                    {
                        _variableListProvider.ActionVariableList.ForEach(item =>
                        {
                            if(item.VariableType == typeof(DbRecordSet))
                                _variableNameList.Add(item);
                        });
                    }
                }

                return _variableNameList;
            }
        }


        /// <summary>
        /// Finds the root of the action's tree on every read. EventData is allowed only when that
        /// root is a DatabaseIntegration.
        /// </summary>
        public bool CanUseRecordSetEventData
        {
            get
            {
                var rootIntegration = BackendHelper.FindRootIntegration(_forEachDBRecordAction);

                return (rootIntegration is LoopIntegration.DatabaseIntegration);
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// After the action tree changes, the cached list is cleared so it rebuilds on next read.
        /// The selected name is set again without brackets, which retargets RecordSet and re-adds
        /// the name if missing. EventData is then reapplied if still allowed, overriding that
        /// retarget.
        /// </summary>
        public override void OnCollectionChanged()
        {
            base.OnCollectionChanged();

            _variableNameList = null;
            SelectedVariableName = VariableNameHelper.StripBrackets(_selectedVariableName);
            if (UseEventData)
                _forEachDBRecordAction.RecordSet = DataTarget.CreateDataTarget(VariableNames.GetVariableWithTags("EventData"));
        }

        /// <summary>
        /// Clears the cached variable list on each activation, so the next read rebuilds it from
        /// the current variables.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();

            _variableNameList = null;
        }

        /// <summary>
        /// Help topic file shown for this action.
        /// </summary>
        public override string HelpIndex
        {
            get
            {
                return "Action_ForEachDatabaseRecord.htm";
            }
        }
        #endregion
    }
}
