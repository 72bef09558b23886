namespace Seagull.IntegrationUI.Builder.Main.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        public static string Msg_TestPage_TestDeployFailed {
            get {
                return ResourceManager.GetString("Msg_TestPage_TestDeployFailed", resourceCulture);
            }
        }
        
        public static string Msg_TestServicesUnavailable {
            get {
                return ResourceManager.GetString("Msg_TestServicesUnavailable", resourceCulture);
            }
        }
        
        public static string MultipleDatabaseError {
            get {
                return ResourceManager.GetString("MultipleDatabaseError", resourceCulture);
            }
        }
        
        public static string NameFilter_UseRegularExpression {
            get {
                return ResourceManager.GetString("NameFilter_UseRegularExpression", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ActionCategory_All {
            get {
                return ResourceManager.GetString("NewActionWizard_ActionCategory_All", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ActionCategory_Database {
            get {
                return ResourceManager.GetString("NewActionWizard_ActionCategory_Database", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ActionCategory_Execute {
            get {
                return ResourceManager.GetString("NewActionWizard_ActionCategory_Execute", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ActionCategory_Files {
            get {
                return ResourceManager.GetString("NewActionWizard_ActionCategory_Files", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ActionCategory_Input {
            get {
                return ResourceManager.GetString("NewActionWizard_ActionCategory_Input", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ActionCategory_Output {
            get {
                return ResourceManager.GetString("NewActionWizard_ActionCategory_Output", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ActionCategory_Print {
            get {
                return ResourceManager.GetString("NewActionWizard_ActionCategory_Print", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ActionCategory_Transform {
            get {
                return ResourceManager.GetString("NewActionWizard_ActionCategory_Transform", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ActionGroupAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_ActionGroupAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ActionGroupAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_ActionGroupAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_BTXMLAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_BTXMLAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_BTXMLAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_BTXMLAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_BTXMLPrintResponseToIBMWebSphereSensorEventsAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_BTXMLPrintResponseToIBMWebSphereSensorEventsAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_BTXMLPrintResponseToIBMWebSphereSensorEventsAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_BTXMLPrintResponseToIBMWebSphereSensorEventsAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_CommandLinePrintAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_CommandLinePrintAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_CommandLinePrintAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_CommandLinePrintAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_CopyFileAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_CopyFileAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_CopyFileAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_CopyFileAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_CreateFolderAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_CreateFolderAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_CreateFolderAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_CreateFolderAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_CSNETScriptAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_CSNETScriptAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_CSNETScriptAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_CSNETScriptAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_DecrementVariableAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_DecrementVariableAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_DecrementVariableAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_DecrementVariableAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_DelayAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_DelayAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_DelayAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_DelayAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_DeleteFileAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_DeleteFileAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_DeleteFileAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_DeleteFileAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ForEachDatabaseRecordAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_ForEachDatabaseRecordAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ForEachDatabaseRecordAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_ForEachDatabaseRecordAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ForLoopActionGroupAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_ForLoopActionGroupAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_GotoAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_GotoAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_IBMWebSphereSensorEventsToBTXMLAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_IBMWebSphereSensorEventsToBTXMLAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_IBMWebSphereSensorEventsToBTXMLAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_IBMWebSphereSensorEventsToBTXMLAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_IBMWebSphereSensorEventsToBTXMLWithPrintStatusAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_IBMWebSphereSensorEventsToBTXMLWithPrintStatusAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_IBMWebSphereSensorEventsToBTXMLWithPrintStatusAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_IBMWebSphereSensorEventsToBTXMLWithPrintStatusAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_IncrementVariableAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_IncrementVariableAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_IncrementVariableAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_IncrementVariableAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_InsertAfterEndOfSourceTextAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_InsertAfterEndOfSourceTextAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_InsertAfterEndOfSourceTextAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_InsertAfterEndOfSourceTextAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_InsertBeforeStartOfSourceTextAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_InsertBeforeStartOfSourceTextAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_InsertBeforeStartOfSourceTextAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_InsertBeforeStartOfSourceTextAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_IntegrationScriptAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_IntegrationScriptAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_IntegrationScriptAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_IntegrationScriptAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_LoadFileToVariablesAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_LoadFileToVariablesAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_LoadFileToVariablesAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_LoadFileToVariablesAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_MoveFileAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_MoveFileAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_MoveFileAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_MoveFileAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_OracleWMSAndMSCAPrintRequestToBTXMLAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_OracleWMSAndMSCAPrintRequestToBTXMLAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_OracleWMSAndMSCAPrintRequestToBTXMLAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_OracleWMSAndMSCAPrintRequestToBTXMLAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_PowerShellCommandAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_PowerShellCommandAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_PowerShellCommandAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_PowerShellCommandAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_PrintAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_PrintAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_PrintAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_PrintAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_PrintBatchAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_PrintBatchAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_PrintBatchAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_PrintBatchAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ReadDatabaseDataAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_ReadDatabaseDataAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ReadDatabaseDataAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_ReadDatabaseDataAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ReadSerialPortAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_ReadSerialPortAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ReadSerialPortAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_ReadSerialPortAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ReadSocketDataAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_ReadSocketDataAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ReadSocketDataAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_ReadSocketDataAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_RenameFileAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_RenameFileAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_RenameFileAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_RenameFileAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SAPAIIToBTXML_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_SAPAIIToBTXML_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SAPAIIToBTXML_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_SAPAIIToBTXML_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SaveFileAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_SaveFileAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SaveFileAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_SaveFileAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SearchAndDeleteAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_SearchAndDeleteAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SearchAndDeleteAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_SearchAndDeleteAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SearchAndDeleteEverythingAfterAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_SearchAndDeleteEverythingAfterAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SearchAndDeleteEverythingAfterAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_SearchAndDeleteEverythingAfterAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SearchAndDeleteEverythingBeforeAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_SearchAndDeleteEverythingBeforeAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SearchAndDeleteEverythingBeforeAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_SearchAndDeleteEverythingBeforeAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SearchAndInsertAfterAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_SearchAndInsertAfterAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SearchAndInsertAfterAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_SearchAndInsertAfterAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SearchAndInsertBeforeAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_SearchAndInsertBeforeAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SearchAndInsertBeforeAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_SearchAndInsertBeforeAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SearchAndReplaceAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_SearchAndReplaceAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SearchAndReplaceAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_SearchAndReplaceAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SearchFilter_NullText {
            get {
                return ResourceManager.GetString("NewActionWizard_SearchFilter_NullText", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SelectCaseAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_SelectCaseAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SendEmailAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_SendEmailAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SendEmailAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_SendEmailAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SendMessageQueueAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_SendMessageQueueAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SendMessageQueueAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_SendMessageQueueAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SendSocketDataAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_SendSocketDataAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SendSocketDataAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_SendSocketDataAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SendWebRequestAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_SendWebRequestAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SendWebRequestAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_SendWebRequestAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SetOneVariableAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_SetOneVariableAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SetOneVariableAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_SetOneVariableAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SetVariablesAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_SetVariablesAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_SetVariablesAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_SetVariablesAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ShellCommandAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_ShellCommandAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_ShellCommandAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_ShellCommandAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_StopAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_StopAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_StopAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_StopAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_TransformTextToRecordSetAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_TransformTextToRecordSetAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_TransformTextToRecordSetAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_TransformTextToRecordSetAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_VBNETScriptAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_VBNETScriptAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_VBNETScriptAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_VBNETScriptAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_WaitForFileAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_WaitForFileAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_WaitForFileAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_WaitForFileAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_WhileActionGroupAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_WhileActionGroupAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_WriteMessageAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_WriteMessageAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_WriteMessageAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_WriteMessageAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_WriteSerialPortAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_WriteSerialPortAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_WriteSerialPortAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_WriteSerialPortAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizard_XSLStyleSheetAction_Description {
            get {
                return ResourceManager.GetString("NewActionWizard_XSLStyleSheetAction_Description", resourceCulture);
            }
        }
        
        public static string NewActionWizard_XSLStyleSheetAction_Name {
            get {
                return ResourceManager.GetString("NewActionWizard_XSLStyleSheetAction_Name", resourceCulture);
            }
        }
        
        public static string NewActionWizardTitle {
            get {
                return ResourceManager.GetString("NewActionWizardTitle", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_DefaultTitlePrefix {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_DefaultTitlePrefix", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_HomePageIntro {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_HomePageIntro", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_DatabaseIntegration_Description {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_DatabaseIntegration_Description", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_DatabaseIntegration_Name {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_DatabaseIntegration_Name", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_EmailTriggerIntegration_Description {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_EmailTriggerIntegration_Description", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_EmailTriggerIntegration_Name {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_EmailTriggerIntegration_Name", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_FileTriggerIntegration_Description {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_FileTriggerIntegration_Description", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_FileTriggerIntegration_Name {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_FileTriggerIntegration_Name", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_MessageQueueIntegration_Description {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_MessageQueueIntegration_Description", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_MessageQueueIntegration_Name {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_MessageQueueIntegration_Name", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_SerialPortIntegration_Description {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_SerialPortIntegration_Description", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_SerialPortIntegration_Name {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_SerialPortIntegration_Name", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_SocketIntegration_Description {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_SocketIntegration_Description", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_SocketIntegration_Name {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_SocketIntegration_Name", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_TimeScheduleIntegration_Description {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_TimeScheduleIntegration_Description", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_TimeScheduleIntegration_Name {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_TimeScheduleIntegration_Name", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_WebRequestIntegration_Description {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_WebRequestIntegration_Description", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_SelectIntegration_WebRequestIntegration_Name {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_SelectIntegration_WebRequestIntegration_Name", resourceCulture);
            }
        }
        
        public static string NewIntegrationWizard_TitleFormatString {
            get {
                return ResourceManager.GetString("NewIntegrationWizard_TitleFormatString", resourceCulture);
            }
        }
        
        public static string Numeric_1 {
            get {
                return ResourceManager.GetString("Numeric_1", resourceCulture);
            }
        }
        
        public static string Numeric_10 {
            get {
                return ResourceManager.GetString("Numeric_10", resourceCulture);
            }
        }
        
        public static string Numeric_11 {
            get {
                return ResourceManager.GetString("Numeric_11", resourceCulture);
            }
        }
        
        public static string Numeric_12 {
            get {
                return ResourceManager.GetString("Numeric_12", resourceCulture);
            }
        }
        
        public static string Numeric_13 {
            get {
                return ResourceManager.GetString("Numeric_13", resourceCulture);
            }
        }
        
        public static string Numeric_14 {
            get {
                return ResourceManager.GetString("Numeric_14", resourceCulture);
            }
        }
        
        public static string Numeric_15 {
            get {
                return ResourceManager.GetString("Numeric_15", resourceCulture);
            }
        }
        
        public static string Numeric_16 {
            get {
                return ResourceManager.GetString("Numeric_16", resourceCulture);
            }
        }
        
        public static string Numeric_17 {
            get {
                return ResourceManager.GetString("Numeric_17", resourceCulture);
            }
        }
        
        public static string Numeric_18 {
            get {
                return ResourceManager.GetString("Numeric_18", resourceCulture);
            }
        }
        
        public static string Numeric_19 {
            get {
                return ResourceManager.GetString("Numeric_19", resourceCulture);
            }
        }
        
        public static string Numeric_2 {
            get {
                return ResourceManager.GetString("Numeric_2", resourceCulture);
            }
        }
        
        public static string Numeric_20 {
            get {
                return ResourceManager.GetString("Numeric_20", resourceCulture);
            }
        }
        
        public static string Numeric_21 {
            get {
                return ResourceManager.GetString("Numeric_21", resourceCulture);
            }
        }
        
        public static string Numeric_22 {
            get {
                return ResourceManager.GetString("Numeric_22", resourceCulture);
            }
        }
        
        public static string Numeric_23 {
            get {
                return ResourceManager.GetString("Numeric_23", resourceCulture);
            }
        }
        
        public static string Numeric_24 {
            get {
                return ResourceManager.GetString("Numeric_24", resourceCulture);
            }
        }
        
        public static string Numeric_25 {
            get {
                return ResourceManager.GetString("Numeric_25", resourceCulture);
            }
        }
        
        public static string Numeric_26 {
            get {
                return ResourceManager.GetString("Numeric_26", resourceCulture);
            }
        }
        
        public static string Numeric_27 {
            get {
                return ResourceManager.GetString("Numeric_27", resourceCulture);
            }
        }
        
        public static string Numeric_28 {
            get {
                return ResourceManager.GetString("Numeric_28", resourceCulture);
            }
        }
        
        public static string Numeric_29 {
            get {
                return ResourceManager.GetString("Numeric_29", resourceCulture);
            }
        }
        
        public static string Numeric_3 {
            get {
                return ResourceManager.GetString("Numeric_3", resourceCulture);
            }
        }
        
        public static string Numeric_30 {
            get {
                return ResourceManager.GetString("Numeric_30", resourceCulture);
            }
        }
        
        public static string Numeric_31 {
            get {
                return ResourceManager.GetString("Numeric_31", resourceCulture);
            }
        }
        
        public static string Numeric_4 {
            get {
                return ResourceManager.GetString("Numeric_4", resourceCulture);
            }
        }
        
        public static string Numeric_5 {
            get {
                return ResourceManager.GetString("Numeric_5", resourceCulture);
            }
        }
        
        public static string Numeric_6 {
            get {
                return ResourceManager.GetString("Numeric_6", resourceCulture);
            }
        }
        
        public static string Numeric_7 {
            get {
                return ResourceManager.GetString("Numeric_7", resourceCulture);
            }
        }
        
        public static string Numeric_8 {
            get {
                return ResourceManager.GetString("Numeric_8", resourceCulture);
            }
        }
        
        public static string Numeric_9 {
            get {
                return ResourceManager.GetString("Numeric_9", resourceCulture);
            }
        }
        
        public static string NumericSpinEdit_ValueOutOfRange {
            get {
                return ResourceManager.GetString("NumericSpinEdit_ValueOutOfRange", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string PortOptions_SectionTitle_CommunicationOptions {
            get {
                return ResourceManager.GetString("PortOptions_SectionTitle_CommunicationOptions", resourceCulture);
            }
        }
        
        public static string PortOptions_SectionTitle_ConnectionProtocol {
            get {
                return ResourceManager.GetString("PortOptions_SectionTitle_ConnectionProtocol", resourceCulture);
            }
        }
    }
}
