/*
 * Edits a for-each-database-record action: where its record set comes from, and the prefix and
 * postfix for its field variable names. The record set is either the built-in EventData variable
 * or a chosen variable of type DbRecordSet. Every setter passes the old and new value to
 * UndoRedoOperation.SubmitAndExecute, and its action writes the model and raises the property
 * change. The selectable variables come from the inherited _variableListProvider; VariableNameList
 * caches them and drops the cache when the view activates or the action collection changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class ForEachDatabaseRecordActionViewModel : ActionGroupViewModel
    {
        #region Private Fields

        private ForEachDatabaseRecordAction _forEachDBRecordAction;
        private String _selectedVariableName;
        private ObservableCollection<VariableInfoExt> _variableNameList;
        /// <summary>
        /// The user's choice; the exposed UseEventData also requires a database integration at the
        /// root.
        /// </summary>
        private bool _useEventData = true;

        #endregion

        #region Constructor

        public ForEachDatabaseRecordActionViewModel(ForEachDatabaseRecordAction integrationAction, 
                                                    IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _forEachDBRecordAction = integrationAction;

            // The suppressor keeps these start-up assignments out of the undo history; they still
            // run the setters' actions, which rewrite RecordSet.
            using (UndoRedoOperation.UndoSuppressor)
            {
                if (_forEachDBRecordAction.RecordSet is DataTarget)
                {
                    DataTarget dataTarget = _forEachDBRecordAction.RecordSet as DataTarget;
                    // The stored value carries variable tags; stripping them gives the bare name
                    // used in the list, and a tagged EventData reference becomes EventData, which
                    // makes UseEventData true below.
                    SelectedVariableName = ((string)dataTarget.Value).RemoveTags();

                    UseEventData = (_selectedVariableName == VariableNames.GetVariableWithTags("EventData", true).RemoveTags());
                }
                else
                {
                    // An action with no data target starts on EventData.
                    _forEachDBRecordAction.RecordSet = DataTarget.CreateDataTarget(VariableNames.GetVariableWithTags("EventData", true));
                    SelectedVariableName = "EventData";

                    // True only when the root integration is a database integration; otherwise the
                    // stored flag is false.
                    UseEventData = CanUseRecordSetEventData;
                }
            }
         }

        #endregion

        #region ForEachDatabaseRecordActionViewModel Specific Properties

        public String FieldVariablePrefix
        {
            // Read and written straight on the model; the postfix below works the same way.
            get { return _forEachDBRecordAction.FieldVariableNamePrefix; }
            set { UndoRedoOperation.SubmitAndExecute(FieldVariablePrefix, 
                                                     value, 
                                                     (String settingValue) =>
                                                     {
                                                         _forEachDBRecordAction.FieldVariableNamePrefix = settingValue;
                                                         NotifyOfPropertyChange(() => FieldVariablePrefix);
                                                     });
            }
        }


        public String FieldVariablePostfix
        {
            get { return _forEachDBRecordAction.FieldVariableNamePostfix; }
            set { UndoRedoOperation.SubmitAndExecute(FieldVariablePostfix,
                                                     value,
                                                     (String settingValue) =>
                                                     {
                                                         _forEachDBRecordAction.FieldVariableNamePostfix = settingValue;
                                                         NotifyOfPropertyChange(() => FieldVariablePostfix);
                                                     });
            }
        }

        public bool UseEventData
        {
            // On a non-database integration this reads false even when the stored flag is true.
            get { return (_useEventData && CanUseRecordSetEventData); }
            set
            {
                // The old value passed is the combined getter value, not the raw flag.
                UndoRedoOperation.SubmitAndExecute(UseEventData,
                                                   value,
                                                   (bool settingValue) =>
                                                   {
                                                       _useEventData = settingValue;

                                                       if (_useEventData)
                                                       {
                                                           _forEachDBRecordAction.RecordSet = DataTarget.CreateDataTarget(VariableNames.GetVariableWithTags("EventData", true));
                                                       }
                                                       else
                                                       {
                                                           // Turning event data off points RecordSet back at
                                                           // the current selection after
                                                           // ValidateVariableFormat.
                                                           _forEachDBRecordAction.RecordSet = DataTarget.CreateDataTarget(_selectedVariableName.ValidateVariableFormat());
                                                       }
                                                       NotifyOfPropertyChange(() => UseEventData);
                                                   });
            }
        }

        public String SelectedVariableName
        {
            get { return _selectedVariableName; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SelectedVariableName,
                                                   value,
                                                   (String settingValue) =>
                                                   {
                                                       _selectedVariableName = settingValue;

                                                       // Reading VariableNameList here may build the list
                                                       // first.
                                                       if (VariableNameList.FirstOrDefault(x => x.VariableName == _selectedVariableName) == null)
                                                       {
                                                           // Likely a user typed value, add it to the list as a string with default value
                                                           VariableNameList.Add(new VariableInfoExt(_selectedVariableName, typeof(string), ""));
                                                       }

                                                       // Selecting a name always points RecordSet at it,
                                                       // whatever UseEventData says.
                                                       _forEachDBRecordAction.RecordSet = DataTarget.CreateDataTarget(_selectedVariableName.ValidateVariableFormat());
                                                       NotifyOfPropertyChange(() => SelectedVariableName);
                                                   });
            }
        }

        public ObservableCollection<VariableInfoExt> VariableNameList
        {
            get 
            {
                // Built on the first read after a reset. Only action variables of type DbRecordSet
                // are kept, and the list stays empty when the provider returns null.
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
        /// Evaluated on every read, so it follows the action if its root integration changes.
        /// </summary>
        public bool CanUseRecordSetEventData
        {
            get
            {
                // Can use if database integration
                return (_forEachDBRecordAction.FindRootIntegration() is global::BarTender.Services.Integrations.Integrations.DatabaseIntegration);
            }
        }

        #endregion

        /// <summary>
        /// Runs after the base handling, so the variable choices and the record set are refreshed
        /// against the changed collection.
        /// </summary>
        public override void OnCollectionChanged()
        {
            base.OnCollectionChanged();

            // Need to update build choices
            _variableNameList = null;

            // Assigning the selection again after the reset rebuilds the list. It re-adds a typed
            // name that is no longer offered and rewrites the record set, which goes back to
            // EventData while event data is used.
            SelectedVariableName = _selectedVariableName.RemoveTags();
            if (UseEventData)
                _forEachDBRecordAction.RecordSet = DataTarget.CreateDataTarget(VariableNames.GetVariableWithTags("EventData", true));
        }

        /// <summary>
        /// Activated
        /// </summary>
        protected override void OnActivate()
        {
            // Reset on every activation so the next read of VariableNameList rebuilds it from the
            // provider.
            base.OnActivate();

            // Need to update build choices
            _variableNameList = null;
        }

        #region IHelpAvailable

        /// <summary>
        /// Names the help topic page opened for this action.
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
