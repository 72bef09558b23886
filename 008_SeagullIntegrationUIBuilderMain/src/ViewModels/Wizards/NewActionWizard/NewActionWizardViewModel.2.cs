/*
 * Backs a wizard that picks which kind of integration action to create. A catalog of action
 * categories is built lazily on first access, and the "All" category is appended last as the
 * sorted, de-duplicated union of the others. Which categories can be chosen is controlled through
 * ShowCategories or HidePrintCategory. The chosen category and SearchFilter together produce a
 * fresh filtered ActionTypeInfoList each time it is read. Picking an entry sets
 * SelectedActionTypeInfo, which drives IsSelectionAccepted, and GetResultingIntegrationAction then
 * asks IntegrationActionFactory for a new action of that type id.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using BarTender.Services.Integrations;
using BuilderHelpers = Seagull.IntegrationUI.Builder.Main.Utilities.HelpHelper;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Wizards.NewActionWizard
{
	/// <summary>
	/// Also implements IHelpIndexProvider through HelpIndex and DoHelp at the end of the class,
	/// which open a fixed help topic.
	/// </summary>
	public class NewActionWizardViewModel : PropertyChangedBase, IHelpIndexProvider
	{
		/// <summary>
		/// These keys are stored in ActionCategory.IconResKey, and ShowCategories and
		/// EnableActionCategory look categories up by them, never by the localized Name.
		/// </summary>
		public const string ActionCategoryKeyPrint = "Print";
		public const string ActionCategoryKeyTransform = "Transform";
		public const string ActionCategoryKeyInput = "Input";
		public const string ActionCategoryKeyOutput = "Output";
		public const string ActionCategoryKeyFiles = "Files";
		public const string ActionCategoryKeyExecute = "Execute";
		/// <summary>
		/// The category with this key is always added last, after the others, because its contents
		/// are computed from them.
		/// </summary>
		public const string ActionCategoryKeyAll = "All";
		public const string ActionCategoryKeyDatabase = "Database";

		/// <summary>
		/// Enabled is never set while the catalog is built, so every category starts as false.
		/// SelectedActionCategory can pick nothing until ShowCategories or HidePrintCategory turns
		/// categories on.
		/// </summary>
		public class ActionCategory
		{
			public string Name {get; set;}
			public string IconResKey {get; set;}
			public bool Enabled {get; set;}
			public List<ActionTypeInfo> ActionTypeInfoList {get; set;}
		}

		public class ActionTypeInfo
		{
			/// <summary>
			/// Enabled starts true. IsSelectionAccepted checks it together with the null check on
			/// the selection.
			/// </summary>
			public ActionTypeInfo(IntegrationActionFactory.ActionTypeId typeId, string name, string description)
			{
				TypeId = typeId;
				Name = name;
				Description = description;
				Enabled = true;
			}

			public IntegrationActionFactory.ActionTypeId TypeId {get; set;}
			public string Name {get; set;}
			public string Description {get; set;}
			public bool Enabled {get; set;}

			/// <summary>
			/// Equality depends only on TypeId, so two entries with different Name, Description or
			/// Enabled values are still equal if their ids match. Distinct in the All list and the
			/// SelectedActionTypeInfo setter rely on this.
			/// </summary>
			public override bool Equals(object obj)
			{
				return (obj is ActionTypeInfo && ((ActionTypeInfo)obj).TypeId == this.TypeId);
			}

			/// <summary>
			/// The hash comes from TypeId alone, matching Equals, so hash-based operations such as
			/// Distinct group entries by id.
			/// </summary>
			public override int GetHashCode()
			{
				return TypeId.GetHashCode();
			}
		}

		private List<ActionCategory> _actionCategoryList;
		/// <summary>
		/// The list is built once on the first get and the same instance is returned afterwards.
		/// The order of the Add calls is the display order and decides which category
		/// FirstEnabledActionCategory falls back to.
		/// </summary>
		public List<ActionCategory> ActionCategoryList
		{
			get
			{
				if (_actionCategoryList == null)
				{
					_actionCategoryList = new List<ActionCategory>();

					// Print is added first, so whenever it is enabled it becomes the default
					// selection.
					_actionCategoryList.Add(new ActionCategory {
						Name = Builder.Main.Properties.Resources.NewActionWizard_ActionCategory_Print,
						IconResKey = ActionCategoryKeyPrint,
						ActionTypeInfoList = new List<ActionTypeInfo> {
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.Print, Builder.Main.Properties.Resources.NewActionWizard_PrintAction_Name,Builder.Main.Properties.Resources.NewActionWizard_PrintAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.BTXMLScript, Builder.Main.Properties.Resources.NewActionWizard_BTXMLAction_Name,Builder.Main.Properties.Resources.NewActionWizard_BTXMLAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.PrintBatch, Builder.Main.Properties.Resources.NewActionWizard_PrintBatchAction_Name,Builder.Main.Properties.Resources.NewActionWizard_PrintBatchAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.IntegrationScript, Builder.Main.Properties.Resources.NewActionWizard_IntegrationScriptAction_Name, Builder.Main.Properties.Resources.NewActionWizard_IntegrationScriptAction_Description)
						}
					});

					_actionCategoryList.Add(new ActionCategory {
						Name = Builder.Main.Properties.Resources.NewActionWizard_ActionCategory_Transform,
						IconResKey = ActionCategoryKeyTransform,
						ActionTypeInfoList = new List<ActionTypeInfo> {
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SearchAndReplace, Builder.Main.Properties.Resources.NewActionWizard_SearchAndReplaceAction_Name,Builder.Main.Properties.Resources.NewActionWizard_SearchAndReplaceAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SearchAndInsertBefore,Builder.Main.Properties.Resources.NewActionWizard_SearchAndInsertBeforeAction_Name,Builder.Main.Properties.Resources.NewActionWizard_SearchAndInsertBeforeAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SearchAndInsertAfter,Builder.Main.Properties.Resources.NewActionWizard_SearchAndInsertAfterAction_Name,Builder.Main.Properties.Resources.NewActionWizard_SearchAndInsertAfterAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SearchAndDelete,Builder.Main.Properties.Resources.NewActionWizard_SearchAndDeleteAction_Name,Builder.Main.Properties.Resources.NewActionWizard_SearchAndDeleteAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SearchAndDeleteEverythingBefore,Builder.Main.Properties.Resources.NewActionWizard_SearchAndDeleteEverythingBeforeAction_Name,Builder.Main.Properties.Resources.NewActionWizard_SearchAndDeleteEverythingBeforeAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SearchAndDeleteEverythingAfter,Builder.Main.Properties.Resources.NewActionWizard_SearchAndDeleteEverythingAfterAction_Name,Builder.Main.Properties.Resources.NewActionWizard_SearchAndDeleteEverythingAfterAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.InsertBeforeStartOfSourceText,Builder.Main.Properties.Resources.NewActionWizard_InsertBeforeStartOfSourceTextAction_Name,Builder.Main.Properties.Resources.NewActionWizard_InsertBeforeStartOfSourceTextAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.InsertAfterEndOfSourceText,Builder.Main.Properties.Resources.NewActionWizard_InsertAfterEndOfSourceTextAction_Name,Builder.Main.Properties.Resources.NewActionWizard_InsertAfterEndOfSourceTextAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.TransformTextToRecordSet,Builder.Main.Properties.Resources.NewActionWizard_TransformTextToRecordSetAction_Name,Builder.Main.Properties.Resources.NewActionWizard_TransformTextToRecordSetAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.XSLStyleSheet,Builder.Main.Properties.Resources.NewActionWizard_XSLStyleSheetAction_Name,Builder.Main.Properties.Resources.NewActionWizard_XSLStyleSheetAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.OracleWMSAndMSCAPrintReponseToBTXML,Builder.Main.Properties.Resources.NewActionWizard_OracleWMSAndMSCAPrintRequestToBTXMLAction_Name,Builder.Main.Properties.Resources.NewActionWizard_OracleWMSAndMSCAPrintRequestToBTXMLAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SAPAIIToBTXML,Builder.Main.Properties.Resources.NewActionWizard_SAPAIIToBTXML_Name,Builder.Main.Properties.Resources.NewActionWizard_SAPAIIToBTXML_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.BTXMLPrintResponseToIBMWebSphereSensorEvents,Builder.Main.Properties.Resources.NewActionWizard_BTXMLPrintResponseToIBMWebSphereSensorEventsAction_Name,Builder.Main.Properties.Resources.NewActionWizard_BTXMLPrintResponseToIBMWebSphereSensorEventsAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.IBMWebSphereSensorEventsToBTXML,Builder.Main.Properties.Resources.NewActionWizard_IBMWebSphereSensorEventsToBTXMLAction_Name,Builder.Main.Properties.Resources.NewActionWizard_IBMWebSphereSensorEventsToBTXMLAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.IBMWebSphereSensorEventsToBTXMLWithPrintStatus,Builder.Main.Properties.Resources.NewActionWizard_IBMWebSphereSensorEventsToBTXMLWithPrintStatusAction_Name,Builder.Main.Properties.Resources.NewActionWizard_IBMWebSphereSensorEventsToBTXMLWithPrintStatusAction_Description),
						}
					});
					
					// LoadFileToVariables and WaitForFile are listed here and again under Files
					// and Execute. Each listing is a separate instance, but they are equal by
					// TypeId.
					_actionCategoryList.Add(new ActionCategory {
						Name = Builder.Main.Properties.Resources.NewActionWizard_ActionCategory_Input,
						IconResKey = ActionCategoryKeyInput,
						ActionTypeInfoList =
							new List<ActionTypeInfo> {
								new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.ReadSerialPort,Builder.Main.Properties.Resources.NewActionWizard_ReadSerialPortAction_Name,Builder.Main.Properties.Resources.NewActionWizard_ReadSerialPortAction_Description),
								new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.ReadSocketData,Builder.Main.Properties.Resources.NewActionWizard_ReadSocketDataAction_Name,Builder.Main.Properties.Resources.NewActionWizard_ReadSocketDataAction_Description),
                                new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.LoadFileToVariables,Builder.Main.Properties.Resources.NewActionWizard_LoadFileToVariablesAction_Name,Builder.Main.Properties.Resources.NewActionWizard_LoadFileToVariablesAction_Description),
								new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.WaitForFile,Builder.Main.Properties.Resources.NewActionWizard_WaitForFileAction_Name,Builder.Main.Properties.Resources.NewActionWizard_WaitForFileAction_Description),
							}
					});

					_actionCategoryList.Add(new ActionCategory {
						Name = Builder.Main.Properties.Resources.NewActionWizard_ActionCategory_Output,
						IconResKey = ActionCategoryKeyOutput,
						ActionTypeInfoList = new List<ActionTypeInfo> {
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SendWebRequest,Builder.Main.Properties.Resources.NewActionWizard_SendWebRequestAction_Name,Builder.Main.Properties.Resources.NewActionWizard_SendWebRequestAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SendEmail,Builder.Main.Properties.Resources.NewActionWizard_SendEmailAction_Name,Builder.Main.Properties.Resources.NewActionWizard_SendEmailAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SendSocketData,Builder.Main.Properties.Resources.NewActionWizard_SendSocketDataAction_Name,Builder.Main.Properties.Resources.NewActionWizard_SendSocketDataAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.WriteSerialPort,Builder.Main.Properties.Resources.NewActionWizard_WriteSerialPortAction_Name,Builder.Main.Properties.Resources.NewActionWizard_WriteSerialPortAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SendMessageQueue,Builder.Main.Properties.Resources.NewActionWizard_SendMessageQueueAction_Name,Builder.Main.Properties.Resources.NewActionWizard_SendMessageQueueAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SaveFile,Builder.Main.Properties.Resources.NewActionWizard_SaveFileAction_Name,Builder.Main.Properties.Resources.NewActionWizard_SaveFileAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.WriteMessage,Builder.Main.Properties.Resources.NewActionWizard_WriteMessageAction_Name,Builder.Main.Properties.Resources.NewActionWizard_WriteMessageAction_Description),
						}
					});

					// BTXMLScript, IntegrationScript, WaitForFile and ForEachDatabaseRecord repeat
					// ids that also appear in other categories.
					_actionCategoryList.Add(new ActionCategory
					{
						Name = Builder.Main.Properties.Resources.NewActionWizard_ActionCategory_Execute,
						IconResKey = ActionCategoryKeyExecute,
						ActionTypeInfoList = new List<ActionTypeInfo>
						{
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.ActionGroup, Builder.Main.Properties.Resources.NewActionWizard_ActionGroupAction_Name, Builder.Main.Properties.Resources.NewActionWizard_ActionGroupAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.ForEachDatabaseRecord, Builder.Main.Properties.Resources.NewActionWizard_ForEachDatabaseRecordAction_Name, Builder.Main.Properties.Resources.NewActionWizard_ForEachDatabaseRecordAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.ShellCommand, Builder.Main.Properties.Resources.NewActionWizard_ShellCommandAction_Name, Builder.Main.Properties.Resources.NewActionWizard_ShellCommandAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.PowerShellCommand, Builder.Main.Properties.Resources.NewActionWizard_PowerShellCommandAction_Name, Builder.Main.Properties.Resources.NewActionWizard_PowerShellCommandAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.BTXMLScript, Builder.Main.Properties.Resources.NewActionWizard_BTXMLAction_Name,Builder.Main.Properties.Resources.NewActionWizard_BTXMLAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.Delay, Builder.Main.Properties.Resources.NewActionWizard_DelayAction_Name,Builder.Main.Properties.Resources.NewActionWizard_DelayAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.WaitForFile, Builder.Main.Properties.Resources.NewActionWizard_WaitForFileAction_Name,Builder.Main.Properties.Resources.NewActionWizard_WaitForFileAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SetVariable, Builder.Main.Properties.Resources.NewActionWizard_SetVariableAction_Name,Builder.Main.Properties.Resources.NewActionWizard_SetVariableAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.IntegrationScript, Builder.Main.Properties.Resources.NewActionWizard_IntegrationScriptAction_Name, Builder.Main.Properties.Resources.NewActionWizard_IntegrationScriptAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.CommandLinePrint, Builder.Main.Properties.Resources.NewActionWizard_CommandLinePrintAction_Name, Builder.Main.Properties.Resources.NewActionWizard_CommandLinePrintAction_Description)
						}
					});

					_actionCategoryList.Add(new ActionCategory
					{
						Name = Builder.Main.Properties.Resources.NewActionWizard_ActionCategory_Files,
						IconResKey = ActionCategoryKeyFiles,
						ActionTypeInfoList = new List<ActionTypeInfo>
						{
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.LoadFileToVariables, Builder.Main.Properties.Resources.NewActionWizard_LoadFileToVariablesAction_Name, Builder.Main.Properties.Resources.NewActionWizard_LoadFileToVariablesAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.SaveFile, Builder.Main.Properties.Resources.NewActionWizard_SaveFileAction_Name, Builder.Main.Properties.Resources.NewActionWizard_SaveFileAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.CopyFile, Builder.Main.Properties.Resources.NewActionWizard_CopyFileAction_Name, Builder.Main.Properties.Resources.NewActionWizard_CopyFileAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.DeleteFile, Builder.Main.Properties.Resources.NewActionWizard_DeleteFileAction_Name, Builder.Main.Properties.Resources.NewActionWizard_DeleteFileAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.MoveFile, Builder.Main.Properties.Resources.NewActionWizard_MoveFileAction_Name, Builder.Main.Properties.Resources.NewActionWizard_MoveFileAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.RenameFile, Builder.Main.Properties.Resources.NewActionWizard_RenameFileAction_Name, Builder.Main.Properties.Resources.NewActionWizard_RenameFileAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.CreateFolder, Builder.Main.Properties.Resources.NewActionWizard_CreateFolderAction_Name, Builder.Main.Properties.Resources.NewActionWizard_CreateFolderAction_Description)
						}
					});

					// Both entries here duplicate ids from Execute and Transform.
					_actionCategoryList.Add(new ActionCategory
					{
						Name = Builder.Main.Properties.Resources.NewActionWizard_ActionCategory_Database,
						IconResKey = ActionCategoryKeyDatabase,
						ActionTypeInfoList = new List<ActionTypeInfo>
						{
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.ForEachDatabaseRecord, Builder.Main.Properties.Resources.NewActionWizard_ForEachDatabaseRecordAction_Name, Builder.Main.Properties.Resources.NewActionWizard_ForEachDatabaseRecordAction_Description),
							new ActionTypeInfo(IntegrationActionFactory.ActionTypeId.TransformTextToRecordSet,Builder.Main.Properties.Resources.NewActionWizard_TransformTextToRecordSetAction_Name,Builder.Main.Properties.Resources.NewActionWizard_TransformTextToRecordSetAction_Description)
						}
					});

					// All will be filtered by search filter
					var allActions = new List<ActionTypeInfo>();
					// Entries are concatenated in category order, so the All category is not yet
					// in the list and cannot feed into itself.
					foreach (var actionCategory in _actionCategoryList)
					{
						allActions.AddRange(actionCategory.ActionTypeInfoList);
					}
					// OrderBy is a stable sort by localized Name, and Distinct then keeps the
					// first entry for each TypeId. For example, BTXMLScript, listed under both
					// Print and Execute, appears only once.
					allActions = allActions.OrderBy(o => o.Name).Distinct().ToList();

					// The All category holds the same ActionTypeInfo instances as the other
					// categories, so a change to one entry's Enabled flag shows in both places.
					_actionCategoryList.Add(new ActionCategory
					{
						Name = Builder.Main.Properties.Resources.NewActionWizard_ActionCategory_All,
						IconResKey = ActionCategoryKeyAll,
						ActionTypeInfoList = allActions
					});

				}
				return _actionCategoryList;
			}
		}

		private ActionCategory _selectedActionCategory;
		public ActionCategory SelectedActionCategory
		{
			get
			{
				// The getter repairs the selection: a null or disabled category is replaced by the
				// first enabled one, without raising a change notification. Before the catalog
				// exists, or when no category is enabled, this yields null.
				if (_selectedActionCategory == null || _selectedActionCategory.Enabled == false)
					_selectedActionCategory = FirstEnabledActionCategory;

				return _selectedActionCategory;
			}
			set
			{
				// Any value is accepted, including null or a disabled category; the getter
				// substitutes a fallback on its next read.
				_selectedActionCategory = value;
				NotifyOfPropertyChange(() => SelectedActionCategory);
				// ActionTypeInfoList is derived from the selected category, so bound views must
				// re-read it.
				NotifyOfPropertyChange(() => ActionTypeInfoList);
			}
		}

		public bool HidePrintCategory
		{
			// This property is write-only. Setting it to true disables the Print category and
			// false enables it, and either way it forces the catalog to be built.
			set { EnableActionCategory(ActionCategoryKeyPrint, !value); }
		}

		public List<string> ShowCategories
		{
			// A null or empty list enables every category, including All. Otherwise only
			// categories whose key is listed are enabled. For example, ["Files", "All"] enables
			// those two, and Files becomes the fallback because it comes before All. Unlike
			// HidePrintCategory, this setter raises no change notification.
			set { ActionCategoryList.ForEach(category => category.Enabled = (value == null || value.Count == 0 || value.Contains(category.IconResKey))); }
		}

		private ActionCategory FirstEnabledActionCategory
		{
			// This reads the backing field, not the property, so it never triggers the build. Find
			// returns the first enabled category in list order, or null.
			get { return (_actionCategoryList != null) ? _actionCategoryList.Find(category => category.Enabled) : null; }
		}

		/// <summary>
		/// Starts empty so that no filtering applies until the user types something.
		/// </summary>
		private string _searchFilter = string.Empty;
		public string SearchFilter
		{
			get { return _searchFilter; }
			set
			{
				_searchFilter = value;
				NotifyOfPropertyChange(() => SearchFilter);
				// The visible list depends on the filter text, so bound views are told to re-read
				// it.
				NotifyOfPropertyChange(() => ActionTypeInfoList);
			}
		}

		public ObservableCollection<ActionTypeInfo> ActionTypeInfoList
		{
			get
			{
				// A new collection is built on every read, so changes made to a returned
				// collection are lost. After each notification, bindings receive a fresh instance.
				var actionTypes = new ObservableCollection<ActionTypeInfo>();

				// Reading SelectedActionCategory may itself swap the selection to the first
				// enabled category.
				if (SelectedActionCategory != null)
				{
					foreach (var actionTypeInfo in SelectedActionCategory.ActionTypeInfoList)
					{
						// An entry passes when the filter is null or empty, or when its Name or
						// Description contains the filter ignoring case with ordinal comparison.
						// For example, "FILE" matches a name containing "File". A null or empty
						// Name or Description never matches a non-empty filter.
						if (string.IsNullOrEmpty(SearchFilter)
						    || (!string.IsNullOrEmpty(actionTypeInfo.Name) && actionTypeInfo.Name.IndexOf(SearchFilter, System.StringComparison.OrdinalIgnoreCase) >= 0)
						    || (!string.IsNullOrEmpty(actionTypeInfo.Description) && actionTypeInfo.Description.IndexOf(SearchFilter, System.StringComparison.OrdinalIgnoreCase) >= 0))
						{
							actionTypes.Add(actionTypeInfo);
						}
					}
				}

				return actionTypes;
			}
		}

		private NewActionWizardViewModel.ActionTypeInfo _selectedActionTypeInfo;
		public NewActionWizardViewModel.ActionTypeInfo SelectedActionTypeInfo
		{
			get
			{
				return _selectedActionTypeInfo;
			}
			set
			{
				// The static Equals handles nulls and then uses the TypeId equality. Choosing
				// another instance with the same id, such as BTXMLScript under Execute after
				// picking it under Print, keeps the old instance and raises nothing.
				if (! Equals(_selectedActionTypeInfo, value))
				{
					_selectedActionTypeInfo = value;
					NotifyOfPropertyChange(() => SelectedActionTypeInfo);
					// Acceptance depends on the selection, so the view re-reads it whenever the
					// selection changes.
					NotifyOfPropertyChange(() => IsSelectionAccepted);
				}
			}
		}

		public bool IsSelectionAccepted
		{
			get { return _selectedActionTypeInfo != null && _selectedActionTypeInfo.Enabled; }
		}

		public IntegrationAction GetResultingIntegrationAction()
		{
			// Each call asks the factory for a new action. It returns null when nothing is
			// selected and does not consult IsSelectionAccepted.
			return (SelectedActionTypeInfo != null)
			       	? IntegrationActionFactory.CreateIntegrationAction(SelectedActionTypeInfo.TypeId)
			       	: null;
		}

		/// <summary>
		/// A null category, for example from a key that matched nothing, is silently ignored.
		/// </summary>
		private void EnableActionCategory(ActionCategory actionCategory, bool enable)
		{
			if (actionCategory != null)
			{
				actionCategory.Enabled = enable;
				// The SelectedActionCategory notification makes views re-read the getter, which
				// falls back to another category if this one was just disabled.
				NotifyOfPropertyChange(() => SelectedActionCategory);
				NotifyOfPropertyChange(() => ActionCategoryList);
			}
		}

		private void EnableActionCategory(string categoryName, bool enable)
		{
			// The category is matched by IconResKey, so callers pass the ActionCategoryKey
			// constants. Reading ActionCategoryList here builds the catalog if it does not exist
			// yet.
			EnableActionCategory(ActionCategoryList.Find(x => x.IconResKey == categoryName), enable);
		}

		public virtual string HelpIndex
		{
			// The help topic name is fixed; derived classes can override it because the property
			// is virtual.
			get { return "NewActionDialog.htm"; }
		}

		public virtual void DoHelp()
		{
			// Opens help using whatever HelpIndex returns, including any override.
			BuilderHelpers.ShowBuilderHelp(HelpIndex);
		}
	}
}
