/*
 * Builds the catalogue of action types a user can pick from when adding an action, and lets a
 * wizard view browse it by category and search text. A static, lazily built list groups action
 * types into categories and ends with an "All" category that gathers every type sorted by name. A
 * separate internal category holds the Case action, which is looked up by type id but never shown
 * in the category list. Each wizard instance tracks the selected category and action type, filters
 * the visible actions by the search text, and hands the chosen type id to IntegrationActionFactory
 * to create the action.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BarTender.Services.Integrations;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Caliburn.Micro;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewActionWizard
{
    /// <summary>
    /// View model behind the new-action wizard; property change notifications come from the
    /// Caliburn.Micro base class, and help support from IHelpIndexProvider. Category data is static
    /// and shared, while the selection and search text belong to each instance.
    /// </summary>
    public class NewActionWizardViewModel : PropertyChangedBase, IHelpIndexProvider
    {
        // Action Category keys (used to load category icon)
        public const string ActionCategoryKeyPrint = "Print";
        public const string ActionCategoryKeyTransform = "Transform";
        public const string ActionCategoryKeyInput = "Input";
        public const string ActionCategoryKeyOutput = "Output";
        public const string ActionCategoryKeyFiles = "Files";
        public const string ActionCategoryKeyExecute = "Execute";
        /// <summary>
        /// Key of the combined category that ActionCategoryList appends last, after every other
        /// category has been built.
        /// </summary>
        public const string ActionCategoryKeyAll = "All";
        public const string ActionCategoryKeyDatabase = "Database";
        /// <summary>
        /// Key of the category that holds the Case action; kept private because that category is
        /// never added to ActionCategoryList.
        /// </summary>
        private const string ActionCategoryKeyInternal = "Internal";
        /// <summary>
        /// Shared by all wizard instances and built on first access to ActionCategoryList, so
        /// Enabled flags set through one instance remain on the same category objects for every
        /// other instance.
        /// </summary>
        private static List<ActionCategory> _actionCategoryList;
        /// <summary>
        /// Read through the SelectedActionCategory getter, which replaces it when it is null or its
        /// category is disabled.
        /// </summary>
        private ActionCategory _selectedActionCategory;
        /// <summary>
        /// Set from the view; IsSelectionAccepted and GetResultingIntegrationAction both read this
        /// field.
        /// </summary>
        private ActionTypeInfo _selectedActionTypeInfo;
        /// <summary>
        /// Null until InternalActionCategory is first read, then reused for every later call.
        /// </summary>
        private static ActionCategory _internalActionCategory = null;

        /// <summary>
        /// Lazily creates the internal category; GetActionTypeInfo and IsInternalAction both go
        /// through this property, so either one can be called before the main list exists.
        /// </summary>
        private static ActionCategory InternalActionCategory
        {
            get
            {
                if (_internalActionCategory == null)
                {
                    _internalActionCategory = new ActionCategory()
                    {
                        Name = ActionCategoryKeyInternal,
                        IconResKey = ActionCategoryKeyInternal,
                        ActionTypeInfoList = new List<ActionTypeInfo>(),
                    };
                    // The Case entry's Category is pointed back at the internal category so that
                    // IsInternalAction can recognise it by that reference.
                    _internalActionCategory.ActionTypeInfoList.Add(
                        new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.CaseAction, "Case", "")
                            {Category= _internalActionCategory});
                }

                return _internalActionCategory;
            }
        }

        /// <summary>
        /// True only when the info's Category is the internal category object; a null info, or any
        /// entry from ActionCategoryList, gives false.
        /// </summary>
        public static bool IsInternalAction(ActionTypeInfo info)
        {
            return info != null &&
                   info.Category == InternalActionCategory;
        }

        /// <summary>
        /// Returns the shared category list, building it on the first call; the order in which
        /// categories are added is the order the view shows them, and FirstEnabledActionCategory
        /// picks the earliest enabled one.
        /// </summary>
        public static List<ActionCategory> ActionCategoryList
        {
            get
            {
                // Category entries are built with the category's key as IconResKey and a localized
                // Name, so lookups elsewhere match on IconResKey rather than Name.
                if (_actionCategoryList == null)
                {
                    // ADD NEW ACTION CATEGORIES HERE
                    _actionCategoryList = new List<ActionCategory>();

                    _actionCategoryList.Add(new ActionCategory()
                    {
                        Name = Properties.Resources.NewActionWizard_ActionCategory_Print,
                        IconResKey = ActionCategoryKeyPrint,
                        ActionTypeInfoList = new List<ActionTypeInfo> 
                        { 
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.Print, Properties.Resources.NewActionWizard_PrintAction_Name, Properties.Resources.NewActionWizard_PrintAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.BTXMLScript, Properties.Resources.NewActionWizard_BTXMLAction_Name, Properties.Resources.NewActionWizard_BTXMLAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.PrintBatch, Properties.Resources.NewActionWizard_PrintBatchAction_Name, Properties.Resources.NewActionWizard_PrintBatchAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.IntegrationScript, Properties.Resources.NewActionWizard_IntegrationScriptAction_Name, Properties.Resources.NewActionWizard_IntegrationScriptAction_Description),
                        },
                    });

                    _actionCategoryList.Add(new ActionCategory()
                    {
                        Name = Properties.Resources.NewActionWizard_ActionCategory_Transform,
                        IconResKey = ActionCategoryKeyTransform,
                        ActionTypeInfoList = new List<ActionTypeInfo> 
                        { 
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SearchAndReplace, Properties.Resources.NewActionWizard_SearchAndReplaceAction_Name, Properties.Resources.NewActionWizard_SearchAndReplaceAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SearchAndInsertBefore, Properties.Resources.NewActionWizard_SearchAndInsertBeforeAction_Name, Properties.Resources.NewActionWizard_SearchAndInsertBeforeAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SearchAndInsertAfter, Properties.Resources.NewActionWizard_SearchAndInsertAfterAction_Name, Properties.Resources.NewActionWizard_SearchAndInsertAfterAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SearchAndDelete, Properties.Resources.NewActionWizard_SearchAndDeleteAction_Name, Properties.Resources.NewActionWizard_SearchAndDeleteAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SearchAndDeleteEverythingBefore, Properties.Resources.NewActionWizard_SearchAndDeleteEverythingBeforeAction_Name, Properties.Resources.NewActionWizard_SearchAndDeleteEverythingBeforeAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SearchAndDeleteEverythingAfter, Properties.Resources.NewActionWizard_SearchAndDeleteEverythingAfterAction_Name, Properties.Resources.NewActionWizard_SearchAndDeleteEverythingAfterAction_Description),

                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.InsertBeforeStartOfSourceText, Properties.Resources.NewActionWizard_InsertBeforeStartOfSourceTextAction_Name, Properties.Resources.NewActionWizard_InsertBeforeStartOfSourceTextAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.InsertAfterEndOfSourceText, Properties.Resources.NewActionWizard_InsertAfterEndOfSourceTextAction_Name, Properties.Resources.NewActionWizard_InsertAfterEndOfSourceTextAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.TransformTextToRecordSet, Properties.Resources.NewActionWizard_TransformTextToRecordSetAction_Name, Properties.Resources.NewActionWizard_TransformTextToRecordSetAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.XSLStyleSheet, Properties.Resources.NewActionWizard_XSLStyleSheetAction_Name, Properties.Resources.NewActionWizard_XSLStyleSheetAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.OracleWMSAndMSCAPrintReponseToBTXML, Properties.Resources.NewActionWizard_OracleWMSAndMSCAPrintRequestToBTXMLAction_Name, Properties.Resources.NewActionWizard_OracleWMSAndMSCAPrintRequestToBTXMLAction_Description),

                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SAPAIIToBTXML, Properties.Resources.NewActionWizard_SAPAIIToBTXML_Name, Properties.Resources.NewActionWizard_SAPAIIToBTXML_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.BTXMLPrintResponseToIBMWebSphereSensorEvents, Properties.Resources.NewActionWizard_BTXMLPrintResponseToIBMWebSphereSensorEventsAction_Name, Properties.Resources.NewActionWizard_BTXMLPrintResponseToIBMWebSphereSensorEventsAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.IBMWebSphereSensorEventsToBTXML, Properties.Resources.NewActionWizard_IBMWebSphereSensorEventsToBTXMLAction_Name, Properties.Resources.NewActionWizard_IBMWebSphereSensorEventsToBTXMLAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.IBMWebSphereSensorEventsToBTXMLWithPrintStatus, Properties.Resources.NewActionWizard_IBMWebSphereSensorEventsToBTXMLWithPrintStatusAction_Name, Properties.Resources.NewActionWizard_IBMWebSphereSensorEventsToBTXMLWithPrintStatusAction_Description),
                        },
                    });

                    _actionCategoryList.Add(new ActionCategory()
                    {
                        Name = Properties.Resources.NewActionWizard_ActionCategory_Input,
                        IconResKey = ActionCategoryKeyInput,
                        ActionTypeInfoList = new List<ActionTypeInfo>
                        { 
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.ReadSerialPort, Properties.Resources.NewActionWizard_ReadSerialPortAction_Name, Properties.Resources.NewActionWizard_ReadSerialPortAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.ReadSocketData, Properties.Resources.NewActionWizard_ReadSocketDataAction_Name, Properties.Resources.NewActionWizard_ReadSocketDataAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.LoadFileToVariables, Properties.Resources.NewActionWizard_LoadFileToVariablesAction_Name, Properties.Resources.NewActionWizard_LoadFileToVariablesAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.WaitForFile, Properties.Resources.NewActionWizard_WaitForFileAction_Name, Properties.Resources.NewActionWizard_WaitForFileAction_Description),
                        },
                    });

                    _actionCategoryList.Add(new ActionCategory()
                    {
                        Name = Properties.Resources.NewActionWizard_ActionCategory_Output,
                        IconResKey = ActionCategoryKeyOutput,
                        ActionTypeInfoList = new List<ActionTypeInfo>
                        { 
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SendWebRequest, Properties.Resources.NewActionWizard_SendWebRequestAction_Name, Properties.Resources.NewActionWizard_SendWebRequestAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SendEmail, Properties.Resources.NewActionWizard_SendEmailAction_Name, Properties.Resources.NewActionWizard_SendEmailAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SendSocketData, Properties.Resources.NewActionWizard_SendSocketDataAction_Name, Properties.Resources.NewActionWizard_SendSocketDataAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.WriteSerialPort, Properties.Resources.NewActionWizard_WriteSerialPortAction_Name, Properties.Resources.NewActionWizard_WriteSerialPortAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SendMessageQueue, Properties.Resources.NewActionWizard_SendMessageQueueAction_Name, Properties.Resources.NewActionWizard_SendMessageQueueAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SaveFile, Properties.Resources.NewActionWizard_SaveFileAction_Name, Properties.Resources.NewActionWizard_SaveFileAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.WriteMessage, Properties.Resources.NewActionWizard_WriteMessageAction_Name, Properties.Resources.NewActionWizard_WriteMessageAction_Description),
                        },
                    });

                    // Some types here, such as BTXMLScript, WaitForFile and IntegrationScript,
                    // also appear in other categories; each occurrence is a separate
                    // ActionTypeInfo object created by its own constructor call.
                    _actionCategoryList.Add(new ActionCategory()
                    {
                        Name = Properties.Resources.NewActionWizard_ActionCategory_Execute,
                        IconResKey = ActionCategoryKeyExecute,
                        ActionTypeInfoList = new List<ActionTypeInfo> 
                        { 
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.ActionGroup, Properties.Resources.NewActionWizard_ActionGroupAction_Name, Properties.Resources.NewActionWizard_ActionGroupAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.WhileActionGroup, "While Loop", Properties.Resources.NewActionWizard_WhileActionGroupAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.ForLoopActionGroup, "For Loop", Properties.Resources.NewActionWizard_ForLoopActionGroupAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SelectCaseAction, "Select Case", Properties.Resources.NewActionWizard_SelectCaseAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.GotoAction, "Go To", Properties.Resources.NewActionWizard_GotoAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.ForEachDatabaseRecord, Properties.Resources.NewActionWizard_ForEachDatabaseRecordAction_Name, Properties.Resources.NewActionWizard_ForEachDatabaseRecordAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.StopAction, Properties.Resources.NewActionWizard_StopAction_Name, Properties.Resources.NewActionWizard_StopAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.ShellCommand, Properties.Resources.NewActionWizard_ShellCommandAction_Name, Properties.Resources.NewActionWizard_ShellCommandAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.PowerShellCommand, Properties.Resources.NewActionWizard_PowerShellCommandAction_Name, Properties.Resources.NewActionWizard_PowerShellCommandAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.BTXMLScript, Properties.Resources.NewActionWizard_BTXMLAction_Name, Properties.Resources.NewActionWizard_BTXMLAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.Delay, Properties.Resources.NewActionWizard_DelayAction_Name, Properties.Resources.NewActionWizard_DelayAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.WaitForFile, Properties.Resources.NewActionWizard_WaitForFileAction_Name, Properties.Resources.NewActionWizard_WaitForFileAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SetOneVariable, Properties.Resources.NewActionWizard_SetOneVariableAction_Name, Properties.Resources.NewActionWizard_SetOneVariableAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SetVariables, Properties.Resources.NewActionWizard_SetVariablesAction_Name, Properties.Resources.NewActionWizard_SetVariablesAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.IncrementVariable, Properties.Resources.NewActionWizard_IncrementVariableAction_Name, Properties.Resources.NewActionWizard_IncrementVariableAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.DecrementVariable, Properties.Resources.NewActionWizard_DecrementVariableAction_Name, Properties.Resources.NewActionWizard_DecrementVariableAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.IntegrationScript, Properties.Resources.NewActionWizard_IntegrationScriptAction_Name, Properties.Resources.NewActionWizard_IntegrationScriptAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.CommandLinePrint, Properties.Resources.NewActionWizard_CommandLinePrintAction_Name, Properties.Resources.NewActionWizard_CommandLinePrintAction_Description),
                        },
                    });
                    // LoadFileToVariables and SaveFile are listed here as well as under Input and
                    // Output, each as a new ActionTypeInfo instance.
                    _actionCategoryList.Add(new ActionCategory()
                    {
                        Name = Properties.Resources.NewActionWizard_ActionCategory_Files,
                        IconResKey = ActionCategoryKeyFiles,
                        ActionTypeInfoList = new List<ActionTypeInfo> 
                        { 
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.LoadFileToVariables, Properties.Resources.NewActionWizard_LoadFileToVariablesAction_Name, Properties.Resources.NewActionWizard_LoadFileToVariablesAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SaveFile, Properties.Resources.NewActionWizard_SaveFileAction_Name, Properties.Resources.NewActionWizard_SaveFileAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.CopyFile, Properties.Resources.NewActionWizard_CopyFileAction_Name, Properties.Resources.NewActionWizard_CopyFileAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.DeleteFile, Properties.Resources.NewActionWizard_DeleteFileAction_Name, Properties.Resources.NewActionWizard_DeleteFileAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.MoveFile, Properties.Resources.NewActionWizard_MoveFileAction_Name, Properties.Resources.NewActionWizard_MoveFileAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.RenameFile, Properties.Resources.NewActionWizard_RenameFileAction_Name, Properties.Resources.NewActionWizard_RenameFileAction_Description),
                            new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.CreateFolder, Properties.Resources.NewActionWizard_CreateFolderAction_Name, Properties.Resources.NewActionWizard_CreateFolderAction_Description),
                        },
                    });
                    // Both entries also appear in Execute and Transform respectively, again as
                    // separate instances.
                    _actionCategoryList.Add(new ActionCategory()
                    {
                        Name = Properties.Resources.NewActionWizard_ActionCategory_Database,
                        IconResKey = ActionCategoryKeyDatabase,
                        ActionTypeInfoList = new List<ActionTypeInfo> 
                        { 
                           new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.ForEachDatabaseRecord, Properties.Resources.NewActionWizard_ForEachDatabaseRecordAction_Name, Properties.Resources.NewActionWizard_ForEachDatabaseRecordAction_Description),
                           new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.TransformTextToRecordSet, Properties.Resources.NewActionWizard_TransformTextToRecordSetAction_Name, Properties.Resources.NewActionWizard_TransformTextToRecordSetAction_Description),
                        },
                    });

                    // Build all action category
                    List<ActionTypeInfo> allActionsList = new List<ActionTypeInfo>();
                    // Collect all actions
                    foreach (ActionCategory actionCategory in _actionCategoryList)
                    {
                        // The "All" list keeps references to the same ActionTypeInfo objects that
                        // the per-category lists hold, so both lists share each entry rather than
                        // holding copies.
                        allActionsList.AddRange(actionCategory.ActionTypeInfoList);
                        // Sibce allActionsList could contain more than one time the same action,
                        // this association will reference the actionCategory hosting the action in the allActionsList
                        // the last time the action is added to the allActionsList.
                        actionCategory.ActionTypeInfoList.ForEach(info => info.Category = actionCategory);
                    }
                    // Sorted by Name before Distinct is applied; whether entries listed in two
                    // categories collapse to one depends on how ActionTypeInfo defines equality,
                    // because every entry comes from a separate constructor call.
                    allActionsList = allActionsList.OrderBy(o => o.Name).Distinct().ToList();

                    // Added only after the loop above, so no entry's Category is ever set to
                    // "All"; an item chosen from the All view still reports the category it was
                    // declared in.
                    _actionCategoryList.Add(new ActionCategory()
                    {
                        Name = Properties.Resources.NewActionWizard_ActionCategory_All,
                        IconResKey = ActionCategoryKeyAll,
                        ActionTypeInfoList = allActionsList,
                    });

                }

                // The same list instance is returned on every call, so callers that change it
                // change the catalogue for every wizard.
                return _actionCategoryList;
            }
        }

        /// <summary>
        /// Category currently shown in the wizard; the getter never returns a disabled category
        /// while at least one enabled category exists.
        /// </summary>
        public ActionCategory SelectedActionCategory
        {
            get
            {
                // A null or disabled selection falls back to the first enabled category and stores
                // it, so disabling the selected category moves the selection on the next read; if
                // no category is enabled the result is null.
                if (_selectedActionCategory == null ||
                    !_selectedActionCategory.Enabled)
                {
                    _selectedActionCategory = FirstEnabledActionCategory;
                }

                return _selectedActionCategory;
            }
            set
            {
                // The setter stores the value without checking Enabled; a disabled value is
                // replaced by the getter on its next read.
                _selectedActionCategory = value;
                NotifyOfPropertyChange(() => SelectedActionCategory);
                // The visible action list depends on the selected category, so it is re-raised as
                // well.
                NotifyOfPropertyChange(() => ActionTypeInfoList);
            }
        }

        /// <summary>
        /// Write-only switch; setting true disables the Print category and false enables it,
        /// raising notifications through EnableActionCategory.
        /// </summary>
        public bool HidePrintCategory
        {
            set { EnableActionCategory(ActionCategoryKeyPrint, !value); }
        }

        /// <summary>
        /// Write-only filter that enables only the categories whose IconResKey is in the given
        /// list, for example a list of "Print" and "Files" leaves just those two enabled and
        /// disables the rest, including "All".
        /// </summary>
        public List<string> ShowCategories
        {
            set
            {
                ActionCategoryList.ForEach(category =>
                    {
                        // A null or empty list enables every category; because each category is
                        // reassigned here, setting this after HidePrintCategory overrides its
                        // Print setting, and no property change is raised.
                        category.Enabled = value == null || value.Count == 0 || value.Contains(category.IconResKey);
                    });
            }
        }

        /// <summary>
        /// Reads the field rather than ActionCategoryList, so it returns null if the list has not
        /// yet been built instead of building it.
        /// </summary>
        private ActionCategory FirstEnabledActionCategory
        {
            // List.Find returns the earliest enabled category in list order, or null if none is
            // enabled.
            get { return _actionCategoryList == null ? null : _actionCategoryList.Find(category => category.Enabled); }
        }

        private string _searchFilter = String.Empty;
        /// <summary>
        /// Case-insensitive substring filter applied by ActionTypeInfoList; an empty or null value
        /// shows every action of the selected category.
        /// </summary>
        public string SearchFilter
        {
            get { return _searchFilter; }
            set
            {
                _searchFilter = value;
                NotifyOfPropertyChange(() => SearchFilter);
                // The filtered list is computed on each read, so raising its change here makes the
                // view ask for a fresh collection.
                NotifyOfPropertyChange(() => ActionTypeInfoList);
            }
        }

        /// <summary>
        /// Builds a new collection on every read from the selected category's actions that pass the
        /// search filter, rather than keeping a live collection in step.
        /// </summary>
        public ObservableCollection<ActionTypeInfo> ActionTypeInfoList
        {
            get
            {
                // A fresh collection is returned even when nothing matches, so the view always
                // gets an empty list instead of null.
                ObservableCollection<ActionTypeInfo> actionTypeInfoList = new ObservableCollection<ActionTypeInfo>();

                if (SelectedActionCategory != null)
                {
                    foreach (ActionTypeInfo actionTypeInfo in SelectedActionCategory.ActionTypeInfoList)
                    {
                        // An action passes if the filter is empty or occurs anywhere in its Name
                        // or Description ignoring case, e.g. a filter "ab" matches a name "xABy";
                        // null or empty names and descriptions are skipped instead of searched.
                        if (string.IsNullOrEmpty(SearchFilter) ||
                            (!String.IsNullOrEmpty(actionTypeInfo.Name) && actionTypeInfo.Name.IndexOf(SearchFilter, StringComparison.OrdinalIgnoreCase) >= 0) ||
                            (!String.IsNullOrEmpty(actionTypeInfo.Description) && actionTypeInfo.Description.IndexOf(SearchFilter, StringComparison.OrdinalIgnoreCase) >= 0)
                           )
                        {
                            actionTypeInfoList.Add(actionTypeInfo);
                        }
                    }
                }

                return actionTypeInfoList;
            }
        }

        /// <summary>
        /// Resolves a type id to its catalogue entry, checking the internal category first and then
        /// the "All" category; returns null if neither holds the id.
        /// </summary>
        public static ActionTypeInfo GetActionTypeInfo(IntegrationActionFactory.ActionTypeId typeId)
        {
            // The internal category is searched first because the Case type id is never placed in
            // ActionCategoryList, so the "All" search below could not find it.
            ActionTypeInfo actionTypeInfo = InternalActionCategory.ActionTypeInfoList.Find(info => info.TypeId == typeId);
            if (actionTypeInfo != null)
                return actionTypeInfo;

            // Goes through the "All" category, which builds the shared list on first use; where
            // one type id has several entries, Find returns the first in name order.
            return GetActionTypeInfoList(ActionCategoryKeyAll).Find(info => info.TypeId == typeId);
        }

        /// <summary>
        /// Looks up a category by its key constant (IconResKey), not by its localized Name.
        /// </summary>
        public static List<ActionTypeInfo> GetActionTypeInfoList(string actionCategoryKey)
        {
            ActionCategory actionCategory = ActionCategoryList.Find(category => category.IconResKey == actionCategoryKey);
            // An unknown key yields a new empty list, while a known key returns the category's own
            // list, so changes made by the caller affect the shared catalogue.
            return actionCategory == null ? new List<ActionTypeInfo>() : actionCategory.ActionTypeInfoList;
        }

        /// <summary>
        /// Action type chosen in the wizard; IsSelectionAccepted derives from it.
        /// </summary>
        public ActionTypeInfo SelectedActionTypeInfo
        {
            get { return _selectedActionTypeInfo; }
            set
            {
                // Skips the assignment and both notifications when the same value is set again.
                if (!Equals(_selectedActionTypeInfo, value))
                {
                    _selectedActionTypeInfo = value;
                    NotifyOfPropertyChange(() => SelectedActionTypeInfo);
                    // IsSelectionAccepted is computed from this field, so it is raised together
                    // with the selection.
                    NotifyOfPropertyChange(() => IsSelectionAccepted);
                }
            }
        }

        /// <summary>
        /// True only when an action type is selected and that entry is enabled; a null selection
        /// gives false.
        /// </summary>
        public bool IsSelectionAccepted
        {
            get { return _selectedActionTypeInfo != null && _selectedActionTypeInfo.Enabled; }
        }

        /// <summary>
        /// Returns the action for the selected type id as produced by IntegrationActionFactory, or
        /// null when nothing is selected; it does not check IsSelectionAccepted.
        /// </summary>
        public IntegrationAction GetResultingIntegrationAction()
        {
            if (SelectedActionTypeInfo == null)
            {
                return null;
            }
            // Only the type id is passed on, so the name, description and category of the entry
            // play no part in what the factory creates.
            return IntegrationActionFactory.CreateIntegrationAction(SelectedActionTypeInfo.TypeId);
        }

        /// <summary>
        /// Sets a category's Enabled flag and notifies the view; a null category, as from an
        /// unknown key, is ignored without any notification.
        /// </summary>
        private void EnableActionCategory(ActionCategory actionCategory, bool enable)
        {
            if (actionCategory != null)
            {
                actionCategory.Enabled = enable;
                // The selected category's getter may now fall back to another category, so the
                // view is told to read it again.
                NotifyOfPropertyChange(() => SelectedActionCategory);
                NotifyOfPropertyChange(() => ActionCategoryList);
            }
        }

        /// <summary>
        /// The string parameter is matched against IconResKey, so it takes one of the key
        /// constants, not a display name.
        /// </summary>
        private void EnableActionCategory(string categoryName, bool enable)
        {
            EnableActionCategory(ActionCategoryList.Find(x => x.IconResKey == categoryName), enable);
        }

        /// <summary>
        /// Help topic for this wizard, passed to HelpHelper by DoHelp; derived view models can
        /// override it to point at another topic.
        /// </summary>
        public virtual string HelpIndex
        {
            get { return "NewActionDialog.htm"; }
        }

        /// <summary>
        /// Virtual so that subclasses can replace how help is shown; ExecuteHelp calls this method.
        /// </summary>
        public virtual void DoHelp()
        {
            HelpHelper.ShowBuilderHelp(HelpIndex);
        }

        /// <summary>
        /// Always true; by Caliburn.Micro's convention a Can property guards the action method of
        /// the same name, so the help action is never disabled.
        /// </summary>
        public bool CanExecuteHelp
        {
            get { return true; }
        }

        /// <summary>
        /// Action method the view binds to for help; it defers to DoHelp so an override of DoHelp
        /// also changes what this does.
        /// </summary>
        public void ExecuteHelp()
        {
            DoHelp();
        }
    }
}
