/*
 * Backs three print-related editors: a named sub-string grid row, the batch print action editor
 * and the advanced printer options dialog. The grid row and the batch action editor send every
 * property write through UndoRedoOperation.SubmitAndExecute, whose delegate stores the value and
 * raises the property change. The grid row checks its own name against the other rows of the list
 * set as its Parent. The dialog copies the printer capability flags and the action's current
 * settings once, in its constructor. It then keeps all edits in its own fields, and each Allow
 * getter reads false when the printer lacks the matching capability.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Caliburn.Micro;
using Seagull.BarTender.Print;
using Seagull.Framework;
using Seagull.Framework.Exceptions;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Actions;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.Framework.Serialization;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Controls;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    /// <summary>
    /// One row of a grid binding list. Parent is expected to be the GridControlBindingList that
    /// holds the row and Index its position in it; the duplicate-name check reads both, and without
    /// a matching Parent only the empty-name check runs.
    /// </summary>
    public class NamedSubStringItem : PropertyChangedBase, DevExpress.XtraEditors.DXErrorProvider.IDXDataErrorInfo, IHasBindingListParentData
    {
        /// <summary>
        /// While true, GetNamePropertyError reports nothing, so a new blank row shows no error. The
        /// first write to Name or Value clears it.
        /// </summary>
        private bool _suppressValidation;
        /// <summary>
        /// Name before the latest write. Later rows that matched this name are told to recheck, so
        /// a duplicate error on them can clear after a rename.
        /// </summary>
        private string _oldName = null;
        private string _name;

        private string _value;

        public object Parent { get; set; }
        public int Index { get; set; }

        public NamedSubStringItem()
        {
            _suppressValidation = true;
        }

        /// <summary>
        /// Assigning Name here clears _suppressValidation at once, so rows built from a pair are
        /// validated from the start. Both writes go through the undo operation like any user edit.
        /// </summary>
        public NamedSubStringItem(KeyValuePair<string, SerializableString> itemPair)
        {
            _suppressValidation = true;
            Name = itemPair.Key;
            Value = (string)itemPair.Value;
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_suppressValidation)
                {
                    _suppressValidation = false;
                }
                // The delegate saves the current name as _oldName before storing the new one. The
                // previous-name tracking therefore follows whatever value the undo operation
                // passes in.
                UndoRedoOperation.SubmitAndExecute(Name, value, delegate(string settingValue)
                                     {
                                         _oldName = _name;
                                         _name = settingValue;
                                         NotifyOfPropertyChange(() => Name);
                                     }, true, false);
            }
        }

        /// <summary>
        /// Value holds raw text with real control characters in _value. The getter shows them
        /// escaped and the setter unescapes its input. The old value submitted is the escaped form,
        /// which matches the delegate because the delegate unescapes whatever it receives.
        /// </summary>
        public string Value
        {
            get{ return _value.EscapeControlChars();}
            set
            {
                if (_suppressValidation)
                {
                    _suppressValidation = false;
                }
                UndoRedoOperation.SubmitAndExecute(Value, value, delegate(string settingValue)
                                                                 {
                                                                     _value = settingValue.UnescapseControlChars();
                                                                     NotifyOfPropertyChange(() => Value);
                                                                 }, true, false);
            }
        }

        /// <summary>
        /// Unescaped text as stored, for code that needs the real characters rather than the
        /// display form.
        /// </summary>
        public string RealValue
        {
            get { return _value; }
        }

        /// <summary>
        /// Raises a change for Name so the grid asks this row for its name error again.
        /// Neighbouring rows call it after a name changes.
        /// </summary>
        public void NotifyNameFieldPropertyError()
        {
            NotifyOfPropertyChange(() => Name);
        }

        /// <summary>
        /// An empty name is a critical error. A duplicate is flagged only when an earlier row
        /// (lower Index) has the same name, so the first occurrence stays valid. For example, with
        /// rows A(0), B(1), A(2), only row 2 is marked. Checking row 0 then notifies row 2 so its
        /// mark shows.
        /// </summary>
        private void GetNamePropertyError(DevExpress.XtraEditors.DXErrorProvider.ErrorInfo info)
        {
            if(_suppressValidation)
            {
                return;
            }

            if(string.IsNullOrEmpty(Name))
            {
                info.ErrorText = Properties.Resources.PrintAction_NameSubStringOptions_NameIsEmpty;
                info.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                return;
            }

            // With no list as Parent, only the empty-name check applies.
            var namedSubList = Parent as GridControlBindingList<NamedSubStringItem>;
            if (namedSubList != null)
            {
                for(var i = 0; i < Index; i++)
                {
                    if(namedSubList[i].Name == Name)
                    {
                        info.ErrorText = Properties.Resources.PrintAction_NameSubStringOptions_DuplicateName;
                        info.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                        // The first earlier match is enough, because the error text and type are
                        // already set.
                        break;
                    }
                }
                // Runs whether or not this row is a duplicate. Renaming row 0 from A to C in A, B,
                // A notifies row 2 through the _oldName match, and its recheck then finds no
                // earlier A.
                for (int i = Index + 1; i < namedSubList.Count; i++ )
                {
                    if(Name == namedSubList[i].Name)
                    {
                        namedSubList[i].NotifyNameFieldPropertyError();
                    }
                    if(_oldName == namedSubList[i].Name)
                    {
                        namedSubList[i].NotifyNameFieldPropertyError();
                    }
                }
            }
        }

        /// <summary>
        /// The row-level error uses the same name check, so a bad name marks the whole row.
        /// </summary>
        void DevExpress.XtraEditors.DXErrorProvider.IDXDataErrorInfo.GetError(DevExpress.XtraEditors.DXErrorProvider.ErrorInfo info)
        {
            GetNamePropertyError(info);
        }

        /// <summary>
        /// Only Name is validated, so Value never shows an error.
        /// </summary>
        void DevExpress.XtraEditors.DXErrorProvider.IDXDataErrorInfo.GetPropertyError(string propertyName, DevExpress.XtraEditors.DXErrorProvider.ErrorInfo info)
        {
            if(propertyName == "Name")
            {
                GetNamePropertyError(info);
            }
        }

        /// <summary>
        /// Resolved from the IoC container on each access rather than held in a field.
        /// </summary>
        private UndoRedoOperation UndoRedoOperation
        {
            get { return IoC.Get<UndoRedoOperation>(); }
        }
    }

    /// <summary>
    /// Edits a BarTenderBatchAction. Each setter submits the old and new value to the undo
    /// operation, and the delegate writes the action and raises the change.
    /// </summary>
    public class BarTenderBatchActionViewModel : PrintActionViewModelBase
    {
        private readonly BarTenderBatchAction _btBatchAction = null;

        public BarTenderBatchActionViewModel(BarTenderBatchAction integrationAction, Integrations.IntegrationViewModelBase integrationViewModel) :
            base(integrationAction, integrationViewModel)
        {
            _btBatchAction = integrationAction;
            // The batch XML source is edited through a DataTargetSourceViewModel over the
            // inherited variable list provider. The last flag is false here, while the save-file
            // editor passes true for its binary-encoding option.
            BatchScriptDataTargetSourceViewModel = new DataTargetSourceViewModel(_btBatchAction.BatchXml, _variableListProvider, true, false);
        }

        public string PrintServer
        {
            get { return _btBatchAction.PrintServer; }
            set { UndoRedoOperation.SubmitAndExecute(PrintServer, value,
                  delegate(string settingValue)
                     {
                         _btBatchAction.PrintServer = settingValue;
                         NotifyOfPropertyChange(() => PrintServer);
                     }, true, false);
                }
        }

        public int MaximumRetriesOnEngineFailure
        {
            get { return _btBatchAction.MaximumRetriesOnEngineFailure; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_btBatchAction.MaximumRetriesOnEngineFailure, value,
                      delegate(int settingValue)
                      {
                          _btBatchAction.MaximumRetriesOnEngineFailure = settingValue;
                          NotifyOfPropertyChange(() => MaximumRetriesOnEngineFailure);
                      }, true, false);
            }
        }

        public bool ResendFailedJobs
        {
            get { return _btBatchAction.ResendFailedJobs; }
            set { UndoRedoOperation.SubmitAndExecute(_btBatchAction.ResendFailedJobs, value,
                    delegate (bool settingValue)
                    {
                        _btBatchAction.ResendFailedJobs = settingValue;
                        NotifyOfPropertyChange(() => ResendFailedJobs);
                    }, true, false);
                }
        }

        public bool IsInteractive
        {
            get { return _btBatchAction.IsInteractive; }
            set { UndoRedoOperation.SubmitAndExecute(IsInteractive, value,
                    delegate(bool settingValue)
                    {
                        _btBatchAction.IsInteractive = settingValue;
                        NotifyOfPropertyChange(() => IsInteractive);
                    }, true, false);
                }
        }

        /// <summary>
        /// The response variable reads as empty whenever WaitForCompletion is false, but the stored
        /// name is kept. The setter stores the name as normalised by ValidateVariableName, and the
        /// getter formats it with ValidateVariableFormat.
        /// </summary>
        public override string ResponseVariable
        {
            get { return WaitForCompletion ? VariableNameHelper.ValidateVariableFormat(_btBatchAction.PrintResponseVariable) : ""; }
            set
            {
                UndoRedoOperation.SubmitAndExecute(_btBatchAction.PrintResponseVariable, value,
                        delegate(string settingValue)
                        {
                            _btBatchAction.PrintResponseVariable = VariableNameHelper.ValidateVariableName(settingValue);
                            NotifyOfPropertyChange(() => ResponseVariable);
                        }, true, false);
            }
        }

        public PropertyChangedBase BatchScriptDataTargetSourceViewModel { get; private set; }

        public override string HelpIndex
        {
            // Batch files held in a FileDataSystem open the batch help page; any other data system
            // opens the XML script page.
            get { return _btBatchAction.BatchXml.DataSystem is FileDataSystem ? @"Action_PrintBatch.htm" : @"Action_PrintBTXMLScript.htm"; }
        }
    }

    /// <summary>
    /// Nothing here writes the edits back to the PrintAction. They stay in these fields, and the
    /// setters only raise change notifications and bypass the undo operation.
    /// </summary>
    public class AdvancedPrinterOptionsDialogViewModel : Screen
    {
        private readonly bool _prnSupportFormatCaching;
        private bool _allowFormatCaching;

        private readonly bool _prnSupportGraphicsCaching;
        private bool _allowGraphicsCaching;

        private readonly bool _prnSupportSerialization;
        private bool _allowSerialization;

        private readonly bool _prnSupportStaticGraphics;
        private bool _allowStaticGraphics;

        private readonly bool _prnSupportStaticObjects;
        private bool _allowStaticObjects;

        private readonly bool _prnSupportLabelFormat;
        private bool _allowVariableDataOptimization;

        private bool _warnWhenUsingTrueTypeFonts;

        /// <summary>
        /// Each printer capability flag is stored next to the action's current setting for the same
        /// feature. Label-format support gates variable data optimization.
        /// </summary>
        public AdvancedPrinterOptionsDialogViewModel(PrintAction printAction, PerformancePrinterSupport prnSupportPerformance)
        {
            DisplayName = Properties.Resources.PrintAction_AdvancedPrinterOptionsDialogTitle;

            this._prnSupportStaticGraphics = prnSupportPerformance.m_prnSupportsStaticGraphic;
            _allowStaticGraphics = printAction.AllowStaticGraphics;

            this._prnSupportStaticObjects = prnSupportPerformance.m_prnSupportsStaticLabel;
            _allowStaticObjects = printAction.AllowStaticObjects;

            this._prnSupportSerialization = prnSupportPerformance.m_prnSupportsSerialization;
            _allowSerialization = printAction.AllowSerialization;

            this._prnSupportLabelFormat = prnSupportPerformance.m_prnSupportsLabelFormat;
            _allowVariableDataOptimization = printAction.AllowVariableDataOptimization;

            this._prnSupportGraphicsCaching = prnSupportPerformance.m_prnSupportsGraphicCache;
            _allowGraphicsCaching = printAction.AllowGraphicsCaching;

            this._prnSupportFormatCaching = prnSupportPerformance.m_prnSupportsFormatCache;
            _allowFormatCaching = printAction.AllowFormatCaching;

            _warnWhenUsingTrueTypeFonts = printAction.WarnWhenUsingTrueTypeFonts;
        }

        public bool SupportFormatCaching
        {
            get { return _prnSupportFormatCaching; }
        }

        public bool AllowFormatCaching
        {
            // The getter masks the stored value but the setter compares with the raw field. A
            // stored true on an unsupported printer reads false, yet setting false still changes
            // the field and raises the notification.
            get { return SupportFormatCaching ? _allowFormatCaching : false; }
            set
            {
                if (_allowFormatCaching != value)
                {
                    _allowFormatCaching = value;
                    NotifyOfPropertyChange(() => AllowFormatCaching);
                }
            }
        }

        public bool SupportGraphicsCaching
        {
            get { return _prnSupportGraphicsCaching; }
        }

        public bool AllowGraphicsCaching
        {
            get { return SupportGraphicsCaching ? _allowGraphicsCaching : false; }
            set
            {
                if (_allowGraphicsCaching != value)
                {
                    _allowGraphicsCaching = value;
                    NotifyOfPropertyChange(() => AllowGraphicsCaching);
                }
            }
        }

        public bool SupportSerialization
        {
            get { return _prnSupportSerialization; }
        }

        public bool AllowSerialization
        {
            get { return SupportSerialization ? _allowSerialization : false; }
            set
            {
                if (_allowSerialization != value)
                {
                    _allowSerialization = value;
                    NotifyOfPropertyChange(() => AllowSerialization);
                }
            }
        }

        public bool SupportStaticGraphics
        {
            get { return _prnSupportStaticGraphics; }
        }

        public bool AllowStaticGraphics
        {
            get { return SupportStaticGraphics ? _allowStaticGraphics : false; }
            set
            {
                if (_allowStaticGraphics != value)
                {
                    _allowStaticGraphics = value;
                    NotifyOfPropertyChange(() => AllowStaticGraphics);
                }
            }
        }

        public bool SupportStaticObjects
        {
            get { return _prnSupportStaticObjects; }
        }

        public bool AllowStaticObjects
        {
            get { return SupportStaticObjects ? _allowStaticObjects : false; }
            set
            {
                if (_allowStaticObjects != value)
                {
                    _allowStaticObjects = value;
                    NotifyOfPropertyChange(() => AllowStaticObjects);
                }
            }
        }

        public bool SupportLabelFormat
        {
            get { return _prnSupportLabelFormat; }
        }

        public bool AllowVariableDataOptimization
        {
            get { return SupportLabelFormat ? _allowVariableDataOptimization : false; }
            set
            {
                if (_allowVariableDataOptimization != value)
                {
                    _allowVariableDataOptimization = value;
                    NotifyOfPropertyChange(() => AllowVariableDataOptimization);
                }
            }
        }

        /// <summary>
        /// Has no printer capability gate, unlike the other options.
        /// </summary>
        public bool WarnWhenUsingTrueTypeFonts
        {
            get { return _warnWhenUsingTrueTypeFonts; }
            set
            {
                if (_warnWhenUsingTrueTypeFonts != value)
                {
                    _warnWhenUsingTrueTypeFonts = value;
                    NotifyOfPropertyChange(() => WarnWhenUsingTrueTypeFonts);
                }
            }
        }

        /// <summary>
        /// Closes the dialog with a true result.
        /// </summary>
        public void OKClicked()
        {
            TryClose(true);
        }
    }  
}
