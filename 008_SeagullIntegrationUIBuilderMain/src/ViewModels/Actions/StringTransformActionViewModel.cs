/*
 * View model for editing a string transform action. Each editable property's setter goes through
 * UndoRedoOperation.SubmitAndExecute, passing the current value, the requested value and a lambda
 * that writes the action and raises change notifications. Getters hide the fields that the current
 * Type does not use, returning empty, false or null, while the stored values stay untouched. This
 * is why the Type setter re-raises every dependent property. The occurrence mode is kept in the
 * view model, derived from MaxOccurrences when the object is built (0 means All, 1 means
 * FirstOnly, and anything else means FirstOccurrences). It is written back only through the
 * OccurrenceTypeValue and SpinMaxOccurrences setters.
 */
using System;
using System.Linq.Expressions;
using Caliburn.Micro;
using Seagull.Framework.Serialization;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;
using Seagull.Wpf.Mvvm;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class StringTransformActionViewModel : ActionViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// The wrapped action; every public property reads from or writes to it.
        /// </summary>
        private readonly StringTransformAction _stringTransformAction;
        /// <summary>
        /// The chosen occurrence mode, held apart from MaxOccurrences. What OccurrenceTypeValue
        /// returns can differ from it when the Type forces or hides the mode.
        /// </summary>
        private OccurrenceType? _occurrenceTypeValue;
        /// <summary>
        /// The count shown in the spinner; it starts at 2 and its setter accepts only values above
        /// 1.
        /// </summary>
        private int _spinMaxOccurrences;

        #endregion

        #region Constructor

        public StringTransformActionViewModel(StringTransformAction integrationAction, IntegrationViewModelBase integrationViewModel)
            : base(integrationAction, integrationViewModel)
        {
            _stringTransformAction = integrationAction;
            // The default is 2 because a count of 1 is covered by FirstOnly.
            _spinMaxOccurrences = 2;
            switch (_stringTransformAction.MaxOccurrences)
            {
                case 0:
                    _occurrenceTypeValue = OccurrenceType.All;
                    break;

                case 1:
                    _occurrenceTypeValue = OccurrenceType.FirstOnly;
                    break;

                // Example: a stored MaxOccurrences of 5 gives FirstOccurrences with a spinner
                // value of 5. A stored value of 3 gives a spinner value of 3. Negative values also
                // land here but leave the spinner at 2, since they are not above 2.
                default:
                    _occurrenceTypeValue = OccurrenceType.FirstOccurrences;
                    if (_stringTransformAction.MaxOccurrences > _spinMaxOccurrences)
                    {
                        _spinMaxOccurrences = _stringTransformAction.MaxOccurrences;
                    }
                    break;
            }
            // Built once from the action's Source; it is not rebuilt when Type changes.
            DataTargetSourceViewModel = new DataTargetSourceViewModel(_stringTransformAction.Source, _variableListProvider, false, false);
        }

        #endregion

        #region Method overrides

        public override string HelpIndex
        {
            get
            {
                // Any Type not listed falls through to the replace help page below.
                switch (Type)
                {
                    case StringTransformType.Replace:
                        return "Action_SearchandReplace.htm";

                    case StringTransformType.Delete:
                        return "Action_SearchandDelete.htm";

                    case StringTransformType.DeleteEverythingAfter:
                        return "Action_SearchandDeleteEverythingAfter.htm";

                    case StringTransformType.DeleteEverythingBefore:
                        return "Action_SearchandDeleteEverythingBefore.htm";

                    case StringTransformType.InsertAfter:
                        return "Action_SearchandInsertAfter.htm";

                    case StringTransformType.InsertBefore:
                        return "Action_SearchandInsertBefore.htm";

                    case StringTransformType.InsertBeforeStartOfSourceText:
                        return "Action_InsertBeforeStartofSourceText.htm";
                    case StringTransformType.InsertAfterEndOfSourceText:
                        return "Action_InsertAfterEndofSourceText.htm";
                }

                return "Action_SearchandReplace.htm";
            }
        }
        #endregion

        #region Public Properties

        public PropertyChangedBase DataTargetSourceViewModel { get; private set; }

        public StringTransformType Type
        {
            get { return _stringTransformAction.Type; }
            set
            {
                var undoRedoOperation = UndoRedoOperation;
                undoRedoOperation.SubmitAndExecute(
                    Type,
                    value,
                    settingValue =>
                    {
                        // Nearly every other getter switches on Type, so changing it must re-raise
                        // all of them for bound controls to show the masked or unmasked values.
                        _stringTransformAction.Type = settingValue;
                        NotifyOfPropertyChange(() => Type);
                        NotifyOfPropertyChange(() => CanUseNewText);
                        NotifyOfPropertyChange(() => CanUseSearchText);
                        NotifyOfPropertyChange(() => CanUseOccurrences);
                        NotifyOfPropertyChange(() => SubstituteNewText);
                        NotifyOfPropertyChange(() => SubstituteSearchText);
                        NotifyOfPropertyChange(() => NewTextLabel);
                        NotifyOfPropertyChange(() => NewTextSubstituteLabel);
                        NotifyOfPropertyChange(() => OccurrenceTypeValue);
                        NotifyOfPropertyChange(() => SpinMaxOccurrences);
                        NotifyOfPropertyChange(() => SearchMethod);
                        NotifyOfPropertyChange(() => SearchText);
                        NotifyOfPropertyChange(() => NewText);
                    },
                    true
                );
            }
        }

        /// <summary>
        /// The two edge-insert types do no searching, so null is reported for them while the stored
        /// SearchSyntax is kept.
        /// </summary>
        public StringTransformSearchSyntax? SearchMethod
        {
            get
            {
                switch (Type)
                {
                    case StringTransformType.InsertBeforeStartOfSourceText:
                    case StringTransformType.InsertAfterEndOfSourceText:
                        return null;
                    default:
                        return _stringTransformAction.SearchSyntax;
                }
            }
            set
            {
                var undoRedoOperation = UndoRedoOperation;
                undoRedoOperation.SubmitAndExecute(
                    SearchMethod, 
                    value, settingValue =>
                    {
                        // Nullable .Value throws InvalidOperationException on null, so writing
                        // through this setter needs a non-null syntax.
                        _stringTransformAction.SearchSyntax = settingValue.Value;
                        NotifyOfPropertyChange(() => SearchMethod);
                    },
                    true
                );
            }
        }

        public string SearchText
        {
            get
            {
                switch (Type)
                {
                    case StringTransformType.InsertBeforeStartOfSourceText:
                    case StringTransformType.InsertAfterEndOfSourceText:
                        return string.Empty;
                    default:
                        // For every type except the edge inserts the stored text is shown. Text
                        // hidden while an edge insert was selected reappears when Type switches
                        // back.
                        return _stringTransformAction.SearchText.ToString();
                }
            }
            set
            {
                var undoRedoOperation = UndoRedoOperation;
                undoRedoOperation.SubmitAndExecute(
                    SearchText, value, settingValue =>
                    {
                        // The string is stored through an explicit conversion to
                        // SerializableString.
                        _stringTransformAction.SearchText = (SerializableString)settingValue;
                        NotifyOfPropertyChange(() => SearchText);
                    },
                    true
                );
            }
        }

        public string NewText
        {
            get
            {
                // The three delete types insert or replace nothing, so they show empty text while
                // the stored NewText is kept.
                switch (Type)
                {
                    case StringTransformType.Delete:
                    case StringTransformType.DeleteEverythingAfter:
                    case StringTransformType.DeleteEverythingBefore:
                        return string.Empty;
                    default:
                        return _stringTransformAction.NewText.ToString();
                }
            }
            set
            {
                var undoRedoOperation = UndoRedoOperation;
                undoRedoOperation.SubmitAndExecute(
                    NewText, value, settingValue =>
                    {
                        _stringTransformAction.NewText = (SerializableString)settingValue;
                        NotifyOfPropertyChange(() => NewText);
                    },
                    true
                );
            }
        }

        public string NewTextLabel
        {
            get
            {
                // The insert types label the new-text field as inserted text; the delete, replace
                // and unlisted types fall to the replace-with label.
                switch (Type)
                {
                    case StringTransformType.InsertAfter:
                    case StringTransformType.InsertBefore:
                    case StringTransformType.InsertBeforeStartOfSourceText:
                    case StringTransformType.InsertAfterEndOfSourceText:
                        return Resources.StringTransformAction_Insert;
                    case StringTransformType.DeleteEverythingAfter:
                    case StringTransformType.DeleteEverythingBefore:
                    case StringTransformType.Delete:
                    case StringTransformType.Replace:
                    default:
                        return Resources.StringTransformAction_ReplaceWith;
                }
            }
        }

        public string NewTextSubstituteLabel
        {
            get
            {
                switch (Type)
                {
                    case StringTransformType.InsertAfter:
                    case StringTransformType.InsertBefore:
                    case StringTransformType.InsertBeforeStartOfSourceText:
                    case StringTransformType.InsertAfterEndOfSourceText:
                        return Resources.StringTransformAction_SubstituteInsertText;
                    case StringTransformType.DeleteEverythingAfter:
                    case StringTransformType.DeleteEverythingBefore:
                    case StringTransformType.Delete:
                    case StringTransformType.Replace:
                    default:
                        return Resources.StringTransformAction_SubstituteReplaceText;
                }
            }
        }

        /// <summary>
        /// Delete-everything-after and delete-everything-before act on one match, and the edge
        /// inserts have no match, so the occurrence choice is disabled for these four.
        /// </summary>
        public bool CanUseOccurrences
        {
            get
            {
                switch (Type)
                {
                    case StringTransformType.DeleteEverythingAfter:
                    case StringTransformType.DeleteEverythingBefore:
                    case StringTransformType.InsertBeforeStartOfSourceText:
                    case StringTransformType.InsertAfterEndOfSourceText:
                        return false;
                    default:
                        return true;
                }
            }
        }

        public bool CanUseSearchText
        {
            get
            {
                switch (Type)
                {
                    case StringTransformType.InsertBeforeStartOfSourceText:
                    case StringTransformType.InsertAfterEndOfSourceText:
                        return false;
                    default:
                        return true;
                }
            }
        }

        public bool CanUseNewText
        {
            get
            {
                switch (Type)
                {
                    case StringTransformType.Delete:
                    case StringTransformType.DeleteEverythingAfter:
                    case StringTransformType.DeleteEverythingBefore:
                        return false;
                    default:
                        return true;
                }
            }
        }

        public string OutputVariableName
        {
            // The name passes through VariableNameHelper both on write and on read, so the value
            // read back is the helper's result rather than the raw input.
            get { return VariableNameHelper.ValidateVariableFormat(_stringTransformAction.OutputVariableName.ToString()); }
            set
            {
                var undoRedoOperation = UndoRedoOperation;
                undoRedoOperation.SubmitAndExecute(
                    OutputVariableName, value, settingValue =>
                    {
                        _stringTransformAction.OutputVariableName = (SerializableString)VariableNameHelper.ValidateVariableName(settingValue);
                        NotifyOfPropertyChange(() => OutputVariableName);
                    },
                    true
                );
            }
        }

        public bool SubstituteSearchText
        {
            get
            {
                // The edge-insert types report false without changing the stored
                // AllowSearchTextVariables flag.
                switch (Type)
                {
                    case StringTransformType.InsertBeforeStartOfSourceText:
                    case StringTransformType.InsertAfterEndOfSourceText:
                        return false;
                    default:
                        return _stringTransformAction.AllowSearchTextVariables;
                }
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SubstituteSearchText, value, settingValue =>
                {
                    _stringTransformAction.AllowSearchTextVariables = settingValue;
                    NotifyOfPropertyChange(() => SubstituteSearchText);
                },
                true);
            }
        }

        public bool SubstituteNewText
        {
            get
            {
                // The delete types report false without changing the stored AllowNewTextVariables
                // flag.
                switch (Type)
                {
                    case StringTransformType.Delete:
                    case StringTransformType.DeleteEverythingAfter:
                    case StringTransformType.DeleteEverythingBefore:
                        return false;
                    default:
                        return _stringTransformAction.AllowNewTextVariables;
                }
            }
            set
            {
                UndoRedoOperation.SubmitAndExecute(SubstituteNewText, value, settingValue =>
                {
                    _stringTransformAction.AllowNewTextVariables = settingValue;
                    NotifyOfPropertyChange(() => SubstituteNewText);
                },
                true);
            }
        }

        /// <summary>
        /// Private and without undo or notification; it is written only from inside the undo
        /// lambdas of the two occurrence setters.
        /// </summary>
        private int MaxOccurrences
        {
            get { return _stringTransformAction.MaxOccurrences; }
            set { _stringTransformAction.MaxOccurrences = value; }
        }

        public OccurrenceType? OccurrenceTypeValue
        {
            get
            {
                // Delete-everything-after and delete-everything-before always act on the first
                // match, so FirstOnly is reported whatever is stored; the edge inserts report
                // null.
                switch (Type)
                {
                    case StringTransformType.DeleteEverythingAfter:
                    case StringTransformType.DeleteEverythingBefore:
                        return OccurrenceType.FirstOnly;
                    case StringTransformType.InsertBeforeStartOfSourceText:
                    case StringTransformType.InsertAfterEndOfSourceText:
                        return null;
                    default:
                        return _occurrenceTypeValue;
                }
            }
            set
            {
                // The stored field, not the masked getter, is passed as the old value, so the
                // previous mode that is submitted is the one actually held.
                UndoRedoOperation.SubmitAndExecute(_occurrenceTypeValue, value, settingValue =>
                {
                    _occurrenceTypeValue = settingValue;
                    NotifyOfPropertyChange(() => OccurrenceTypeValue);
                    // This reads the masked getter, not settingValue. Example: with Type
                    // DeleteEverythingAfter the getter returns FirstOnly, so MaxOccurrences
                    // becomes 1 whatever was chosen. With an edge-insert Type it returns null and
                    // MaxOccurrences is left alone.
                    if (OccurrenceTypeValue != null)
                    {
                        switch (OccurrenceTypeValue.Value)
                        {
                            case OccurrenceType.All:
                                MaxOccurrences = 0;
                                break;
                            case OccurrenceType.FirstOnly:
                                MaxOccurrences = 1;
                                break;
                            case OccurrenceType.FirstOccurrences:
                                // Example: with the spinner at 4, choosing FirstOccurrences stores
                                // MaxOccurrences 4.
                                MaxOccurrences = SpinMaxOccurrences;
                                break;
                        }
                        
                    }
                },
                true);
            }
        }

        public int SpinMaxOccurrences
        {
            get
            {
                return _spinMaxOccurrences;
            }
            set
            {
                // A value of 1 or less is ignored, with no undo entry and no notification; a count
                // of one is expressed by FirstOnly instead.
                if (value > 1)
                {
                    UndoRedoOperation.SubmitAndExecute(SpinMaxOccurrences, value, settingValue =>
                    {
                        _spinMaxOccurrences = settingValue;
                        NotifyOfPropertyChange(() => SpinMaxOccurrences);

                        // Written only while FirstOccurrences is chosen, so spinning while All or
                        // FirstOnly is selected leaves the stored count alone.
                        if (_occurrenceTypeValue == OccurrenceType.FirstOccurrences)
                        {
                            MaxOccurrences = settingValue;
                        }
                    },
                    true);
                }
            }
        }

        #endregion       
    }
}
