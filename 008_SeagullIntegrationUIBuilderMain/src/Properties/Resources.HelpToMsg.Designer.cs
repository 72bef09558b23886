#pragma warning disable 1591

namespace Seagull.IntegrationUI.Builder.Main.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Register on the Web.
        /// </summary>
        public static string Help_RegisterOnWeb_Title {
            get {
                return ResourceManager.GetString("Help_RegisterOnWeb_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forums ({0}), Blog ({1}), Knowledge base ({2}), Videos ({3}), Latest360 ({4}).
        /// </summary>
        public static string Help_SeagullOnTheWeb_Body {
            get {
                return ResourceManager.GetString("Help_SeagullOnTheWeb_Body", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seagull on the Web.
        /// </summary>
        public static string Help_SeagullOnTheWeb_Title {
            get {
                return ResourceManager.GetString("Help_SeagullOnTheWeb_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Support (Open to paying customers only).
        /// </summary>
        public static string Help_Support_Title {
            get {
                return ResourceManager.GetString("Help_Support_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seagull version {0}&lt;br /&gt;BarTender version {1}&lt;br /&gt;.Net Framework version {2}.
        /// </summary>
        public static string Help_SystemInfo_Body {
            get {
                return ResourceManager.GetString("Help_SystemInfo_Body", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to System info.
        /// </summary>
        public static string Help_SystemInfo_Title {
            get {
                return ResourceManager.GetString("Help_SystemInfo_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Path Idle.
        /// </summary>
        public static string IdleStreamDataEvent_DisplayName {
            get {
                return ResourceManager.GetString("IdleStreamDataEvent_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Variable name.
        /// </summary>
        public static string IncrementDecrementVariableAction_VariableName {
            get {
                return ResourceManager.GetString("IncrementDecrementVariableAction_VariableName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        public static string IncrementVariableAction_SectionTitle {
            get {
                return ResourceManager.GetString("IncrementVariableAction_SectionTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Increment by.
        /// </summary>
        public static string IncrementVariableAction_ValueSpinEditTitle {
            get {
                return ResourceManager.GetString("IncrementVariableAction_ValueSpinEditTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input data format.
        /// </summary>
        public static string InputData_InputDataFormat {
            get {
                return ResourceManager.GetString("InputData_InputDataFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to More variables....
        /// </summary>
        public static string InsertVariableControl_BarSubItem_MoreVariables {
            get {
                return ResourceManager.GetString("InsertVariableControl_BarSubItem_MoreVariables", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Special character.
        /// </summary>
        public static string InsertVariableControl_BarSubItem_SpecialCharacter {
            get {
                return ResourceManager.GetString("InsertVariableControl_BarSubItem_SpecialCharacter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Variable.
        /// </summary>
        public static string InsertVariableControl_BarSubItem_Variables {
            get {
                return ResourceManager.GetString("InsertVariableControl_BarSubItem_Variables", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Choose a variable.
        /// </summary>
        public static string InsertVariableDialog_Title {
            get {
                return ResourceManager.GetString("InsertVariableDialog_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Action.
        /// </summary>
        public static string InsertVariableDialog_VariableCategory_Action {
            get {
                return ResourceManager.GetString("InsertVariableDialog_VariableCategory_Action", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a variable that provides information on integration actions.
        /// </summary>
        public static string InsertVariableDialog_VariableCategory_Action_Description {
            get {
                return ResourceManager.GetString("InsertVariableDialog_VariableCategory_Action_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Environment.
        /// </summary>
        public static string InsertVariableDialog_VariableCategory_Environment {
            get {
                return ResourceManager.GetString("InsertVariableDialog_VariableCategory_Environment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a variable that provides information on the environment in which the integrations are run.
        /// </summary>
        public static string InsertVariableDialog_VariableCategory_Environment_Description {
            get {
                return ResourceManager.GetString("InsertVariableDialog_VariableCategory_Environment_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Integration.
        /// </summary>
        public static string InsertVariableDialog_VariableCategory_Integration {
            get {
                return ResourceManager.GetString("InsertVariableDialog_VariableCategory_Integration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a variable that provides information on the current integration.
        /// </summary>
        public static string InsertVariableDialog_VariableCategory_Integration_Description {
            get {
                return ResourceManager.GetString("InsertVariableDialog_VariableCategory_Integration_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Integration file.
        /// </summary>
        public static string InsertVariableDialog_VariableCategory_IntegrationFile {
            get {
                return ResourceManager.GetString("InsertVariableDialog_VariableCategory_IntegrationFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a variable that provides an integration file that can be loaded and run by another integration.
        /// </summary>
        public static string InsertVariableDialog_VariableCategory_IntegrationFile_Description {
            get {
                return ResourceManager.GetString("InsertVariableDialog_VariableCategory_IntegrationFile_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There is an Action with the same name. Please use a different name..
        /// </summary>
        public static string Integration_GeneralOptions_NameValidation_Duplicated {
            get {
                return ResourceManager.GetString("Integration_GeneralOptions_NameValidation_Duplicated", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start Integration.
        /// </summary>
        public static string Integration_GeneralOptions_StartIntegration_ComboBox {
            get {
                return ResourceManager.GetString("Integration_GeneralOptions_StartIntegration_ComboBox", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to End integration.
        /// </summary>
        public static string Integration_GeneralOptions_StopIntegrationAfter_CheckBox {
            get {
                return ResourceManager.GetString("Integration_GeneralOptions_StopIntegrationAfter_CheckBox", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  execution(s).
        /// </summary>
        public static string Integration_GeneralOptions_StopIntegrationAfter_Executions {
            get {
                return ResourceManager.GetString("Integration_GeneralOptions_StopIntegrationAfter_Executions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  failure(s).
        /// </summary>
        public static string Integration_GeneralOptions_StopIntegrationAfter_Failures {
            get {
                return ResourceManager.GetString("Integration_GeneralOptions_StopIntegrationAfter_Failures", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Integration.
        /// </summary>
        public static string Integration_Options_Title_Integration {
            get {
                return ResourceManager.GetString("Integration_Options_Title_Integration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data.
        /// </summary>
        public static string Integration_OptionsViewName_Data {
            get {
                return ResourceManager.GetString("Integration_OptionsViewName_Data", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Response.
        /// </summary>
        public static string Integration_OptionsViewName_Response {
            get {
                return ResourceManager.GetString("Integration_OptionsViewName_Response", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to    Response considerations.
        /// </summary>
        public static string Integration_SectionTitle_ResponseOptions {
            get {
                return ResourceManager.GetString("Integration_SectionTitle_ResponseOptions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_ActionMessageLevel_Error {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_ActionMessageLevel_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Info.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_ActionMessageLevel_Info {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_ActionMessageLevel_Info", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trace.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_ActionMessageLevel_Trace {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_ActionMessageLevel_Trace", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_ActionMessageLevel_Warning {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_ActionMessageLevel_Warning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C#.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_ConditionExpressionLanguage_CSharp {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_ConditionExpressionLanguage_CSharp", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Visual Basic.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_ConditionExpressionLanguage_VB {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_ConditionExpressionLanguage_VB", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit....
        /// </summary>
        public static string IntegrationAction_GeneralOptions_ConditionExpressionScript_EditButton {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_ConditionExpressionScript_EditButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Write a script that evaluates to a boolean.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_ConditionExpressionScript_TextBox {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_ConditionExpressionScript_TextBox", resourceCulture);
            } 
        }

        /// <summary>
        ///   Looks up a localized string similar to Continue with the rest of the integration.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_ContinueWhenFail_CheckBox {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_ContinueWhenFail_CheckBox", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_Description_TextBox {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_Description_TextBox", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Maximum retries:.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_MaxRetries_Label {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_MaxRetries_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Minimum message level.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_MinimumMessageLevel_Label {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_MinimumMessageLevel_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_Name_Label {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_Name_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There is an Action with the same name. Please use a different name..
        /// </summary>
        public static string IntegrationAction_GeneralOptions_NameValidation_Duplicated {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_NameValidation_Duplicated", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name cannot be empty.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_NameValidation_Empty {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_NameValidation_Empty", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Password:.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_Password_Label {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_Password_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Resend failed jobs.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_ResendFailedJobs_Label {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_ResendFailedJobs_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Retry if failed.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_RetryIfFailed_CheckBox {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_RetryIfFailed_CheckBox", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wait time between retries:.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_RetryInterval {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_RetryInterval", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Run Always in a loop.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_RunAction_Always_Looping_RadioButton {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_RunAction_Always_Looping_RadioButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Run Always.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_RunAction_Always_RadioButton {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_RunAction_Always_RadioButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Run Conditionally based on the following expression is True.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_RunAction_Conditionally_BasedOnExpression {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_RunAction_Conditionally_BasedOnExpression", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Text View.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_RunAction_Conditionally_BasedOnExpression_TextView {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_RunAction_Conditionally_BasedOnExpression_TextView", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tree View.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_RunAction_Conditionally_BasedOnExpression_TreeView {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_RunAction_Conditionally_BasedOnExpression_TreeView", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Run Conditionally based on the following variable is True or exists.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_RunAction_Conditionally_BasedOnVariable {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_RunAction_Conditionally_BasedOnVariable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Run Action.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_RunAction_Label {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_RunAction_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Run Never.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_RunAction_Never_RadioButton {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_RunAction_Never_RadioButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Run while the following expression is True.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_RunWhile_Label {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_RunWhile_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error Handling and Diagnostics.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_Title_ErrorHandlingAndDiagnostics {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_Title_ErrorHandlingAndDiagnostics", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_Title_General {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_Title_General", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User Account.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_Title_UserAccount {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_Title_UserAccount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User name:.
        /// </summary>
        public static string IntegrationAction_GeneralOptions_UserName_Label {
            get {
                return ResourceManager.GetString("IntegrationAction_GeneralOptions_UserName_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Action.
        /// </summary>
        public static string IntegrationAction_Options_Title_Action {
            get {
                return ResourceManager.GetString("IntegrationAction_Options_Title_Action", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Output options.
        /// </summary>
        public static string IntegrationAction_SectionTitle_OutputOptions {
            get {
                return ResourceManager.GetString("IntegrationAction_SectionTitle_OutputOptions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Inherit from the user account for the Integration.
        /// </summary>
        public static string IntegrationAction_UserAccountOptions_InheritFromIntegration_RadioButton {
            get {
                return ResourceManager.GetString("IntegrationAction_UserAccountOptions_InheritFromIntegration_RadioButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Inherit from the user account for the parent action.
        /// </summary>
        public static string IntegrationAction_UserAccountOptions_InheritFromParentAction_RadioButton {
            get {
                return ResourceManager.GetString("IntegrationAction_UserAccountOptions_InheritFromParentAction_RadioButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Inherit from the Service account.
        /// </summary>
        public static string IntegrationAction_UserAccountOptions_InheritFromService_RadioButton {
            get {
                return ResourceManager.GetString("IntegrationAction_UserAccountOptions_InheritFromService_RadioButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Specify user credentials for this action.
        /// </summary>
        public static string IntegrationAction_UserAccountOptions_SpecifyUserCredentials_RadioButton {
            get {
                return ResourceManager.GetString("IntegrationAction_UserAccountOptions_SpecifyUserCredentials_RadioButton", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon IntegrationBuilder {
            get {
                object obj = ResourceManager.GetObject("IntegrationBuilder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Script.
        /// </summary>
        public static string IntegrationCommandScriptAction_Script {
            get {
                return ResourceManager.GetString("IntegrationCommandScriptAction_Script", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to    Options.
        /// </summary>
        public static string IntegrationCommandScriptAction_SectionTitle_Options {
            get {
                return ResourceManager.GetString("IntegrationCommandScriptAction_SectionTitle_Options", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Condition Expression Language.
        /// </summary>
        public static string IntegrationFile_GeneralOptions_ConditionExpressionLanguage_ComboBox {
            get {
                return ResourceManager.GetString("IntegrationFile_GeneralOptions_ConditionExpressionLanguage_ComboBox", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All files (*.*).
        /// </summary>
        public static string IntegrationFileDialog_AllFilesDescription {
            get {
                return ResourceManager.GetString("IntegrationFileDialog_AllFilesDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to BarTender document files (*.btw).
        /// </summary>
        public static string IntegrationFileDialog_BarTenderDocumentDescription {
            get {
                return ResourceManager.GetString("IntegrationFileDialog_BarTenderDocumentDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Builder extension files (*.btbe).
        /// </summary>
        public static string IntegrationFileDialog_BuilderExtensionOpenDescription {
            get {
                return ResourceManager.GetString("IntegrationFileDialog_BuilderExtensionOpenDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to open one or more of selected files since the integration is already loaded. Please check the list of old files available under File in the main menu..
        /// </summary>
        public static string IntegrationFileDialog_MultipleFilesUnableToOpen {
            get {
                return ResourceManager.GetString("IntegrationFileDialog_MultipleFilesUnableToOpen", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Builder legacy files (*.btts)|*.btts|Task List files (*.tlxml).
        /// </summary>
        public static string IntegrationFileDialog_TaskListExtensionOpenDescription {
            get {
                return ResourceManager.GetString("IntegrationFileDialog_TaskListExtensionOpenDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to open file..
        /// </summary>
        public static string IntegrationFileDialog_UnableToOpen {
            get {
                return ResourceManager.GetString("IntegrationFileDialog_UnableToOpen", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to save file.
        /// </summary>
        public static string IntegrationFileDialog_UnableToSave {
            get {
                return ResourceManager.GetString("IntegrationFileDialog_UnableToSave", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Integration files (*.suite).
        /// </summary>
        public static string IntegrationFileDialog_XmlExtensionSaveDescription {
            get {
                return ResourceManager.GetString("IntegrationFileDialog_XmlExtensionSaveDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to If the integration includes a section across variables and actions that manipulate data please specify how the integration or action should handle command line variables and what are the input file format options..
        /// </summary>
        public static string IntegrationInputData_Description {
            get {
                return ResourceManager.GetString("IntegrationInputData_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input data format.
        /// </summary>
        public static string IntegrationInputData_InputDataFormat {
            get {
                return ResourceManager.GetString("IntegrationInputData_InputDataFormat", resourceCulture);
            }
        }

        /// <summary>
        ///  Looks up a localized string similar to    Input options.
        /// </summary>
        public static string IntegrationInputDataFormat_SectionTitle {
            get {
                return ResourceManager.GetString("IntegrationInputDataFormat_SectionTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Integration.
        /// </summary>
        public static string IntegrationTitleName {
            get {
                return ResourceManager.GetString("IntegrationTitleName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Logon settings.
        /// </summary>
        public static string InternetMailSetup_LogonSettings {
            get {
                return ResourceManager.GetString("InternetMailSetup_LogonSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Network timeout.
        /// </summary>
        public static string InternetMailSetup_NetworkTimeout {
            get {
                return ResourceManager.GetString("InternetMailSetup_NetworkTimeout", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OutgoingSMTP port.
        /// </summary>
        public static string InternetMailSetup_OutgoingSmtpPort {
            get {
                return ResourceManager.GetString("InternetMailSetup_OutgoingSmtpPort", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        public static string InternetMailSetup_Password {
            get {
                return ResourceManager.GetString("InternetMailSetup_Password", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reset to defaults.
        /// </summary>
        public static string InternetMailSetup_ResetToDefaults {
            get {
                return ResourceManager.GetString("InternetMailSetup_ResetToDefaults", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Smtp mail from.
        /// </summary>
        public static string InternetMailSetup_SmtpMailFrom {
            get {
                return ResourceManager.GetString("InternetMailSetup_SmtpMailFrom", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SMTP Requires Authentication.
        /// </summary>
        public static string InternetMailSetup_SmtpRequiresAuthentication {
            get {
                return ResourceManager.GetString("InternetMailSetup_SmtpRequiresAuthentication", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SMTP server.
        /// </summary>
        public static string InternetMailSetup_SmtpServer {
            get {
                return ResourceManager.GetString("InternetMailSetup_SmtpServer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User name.
        /// </summary>
        public static string InternetMailSetup_UserName {
            get {
                return ResourceManager.GetString("InternetMailSetup_UserName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Seagull has removed .tlxml extentions from your list of integrations and constructed an equivalent modern integration for you..
        /// </summary>
        public static string LegacyTLFileConverted {
            get {
                return ResourceManager.GetString("LegacyTLFileConverted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This file is not checked out. Do you want to make sure the file is checked out in your system and get the latest version?.
        /// </summary>
        public static string LibrarianFile_CheckOutConfirm {
            get {
                return ResourceManager.GetString("LibrarianFile_CheckOutConfirm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Encoding.
        /// </summary>
        public static string LoadFileAction_Encoding {
            get {
                return ResourceManager.GetString("LoadFileAction_Encoding", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File content format.
        /// </summary>
        public static string LoadFileAction_FileContentFormat {
            get {
                return ResourceManager.GetString("LoadFileAction_FileContentFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save File Contents (Bytes) to Variable.
        /// </summary>
        public static string LoadFileAction_SaveFileContentsBytesToVariable {
            get {
                return ResourceManager.GetString("LoadFileAction_SaveFileContentsBytesToVariable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save File Path and Contents to Variable.
        /// </summary>
        public static string LoadFileAction_SaveFileContentsToVariable {
            get {
                return ResourceManager.GetString("LoadFileAction_SaveFileContentsToVariable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to    File source.
        /// </summary>
        public static string LoadFileAction_SourceOptions_Title {
            get {
                return ResourceManager.GetString("LoadFileAction_SourceOptions_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to    Wait for file.
        /// </summary>
        public static string LoadFileAction_WaitForFileOptions_Title {
            get {
                return ResourceManager.GetString("LoadFileAction_WaitForFileOptions_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to    Wait for file to arrive at this location before proceeding with the rest of the actions.
        /// </summary>
        public static string LoadFileAction_WaitForFileOptions_WaitForFileToArrive {
            get {
                return ResourceManager.GetString("LoadFileAction_WaitForFileOptions_WaitForFileToArrive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You will be leaving the integration builder application to manage your cloud account. Do you want to proceed?.
        /// </summary>
        public static string ManageCloudStorageLocations {
            get {
                return ResourceManager.GetString("ManageCloudStorageLocations", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to After copies.
        /// </summary>
        public static string MediaHandling_AfterCopies {
            get {
                return ResourceManager.GetString("MediaHandling_AfterCopies", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to After data value changes.
        /// </summary>
        public static string MediaHandling_AfterDataChanged {
            get {
                return ResourceManager.GetString("MediaHandling_AfterDataChanged", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to After every page.
        /// </summary>
        public static string MediaHandling_AfterEveryPage {
            get {
                return ResourceManager.GetString("MediaHandling_AfterEveryPage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to After every record.
        /// </summary>
        public static string MediaHandling_AfterEveryRecord {
            get {
                return ResourceManager.GetString("MediaHandling_AfterEveryRecord", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to After specified number of records.
        /// </summary>
        public static string MediaHandling_AfterSpecifiedNumber {
            get {
                return ResourceManager.GetString("MediaHandling_AfterSpecifiedNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to At end of print job.
        /// </summary>
        public static string MediaHandling_AtEndOfPrintJob {
            get {
                return ResourceManager.GetString("MediaHandling_AtEndOfPrintJob", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cut.
        /// </summary>
        public static string MediaHandling_Cut {
            get {
                return ResourceManager.GetString("MediaHandling_Cut", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cut and pause after each cut.
        /// </summary>
        public static string MediaHandling_CutAndPause {
            get {
                return ResourceManager.GetString("MediaHandling_CutAndPause", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Database Field.
        /// </summary>
        public static string MediaHandling_DatabaseField {
            get {
                return ResourceManager.GetString("MediaHandling_DatabaseField", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Defined by driver settings.
        /// </summary>
        public static string MediaHandling_DriverSettings {
            get {
                return ResourceManager.GetString("MediaHandling_DriverSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Named Data Source.
        /// </summary>
        public static string MediaHandling_NamedDataSource {
            get {
                return ResourceManager.GetString("MediaHandling_NamedDataSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value expression.
        /// </summary>
        public static string MediaHandling_ObjectValue {
            get {
                return ResourceManager.GetString("MediaHandling_ObjectValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Page breaks.
        /// </summary>
        public static string MediaHandling_PageBreak {
            get {
                return ResourceManager.GetString("MediaHandling_PageBreak", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Partial cut.
        /// </summary>
        public static string MediaHandling_PartialCut {
            get {
                return ResourceManager.GetString("MediaHandling_PartialCut", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Partial cut and pause after each partial cut.
        /// </summary>
        public static string MediaHandling_PartialCutAndPause {
            get {
                return ResourceManager.GetString("MediaHandling_PartialCutAndPause", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pause.
        /// </summary>
        public static string MediaHandling_Pause {
            get {
                return ResourceManager.GetString("MediaHandling_Pause", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wait for label taken sensor.
        /// </summary>
        public static string MediaHandling_WaitForLabelTakenSensor {
            get {
                return ResourceManager.GetString("MediaHandling_WaitForLabelTakenSensor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Action.
        /// </summary>
        public static string Menu_Action {
            get {
                return ResourceManager.GetString("Menu_Action", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deploy.
        /// </summary>
        public static string Menu_Deploy {
            get {
                return ResourceManager.GetString("Menu_Deploy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Redo undo.
        /// </summary>
        public static string Menu_Edit_Hint_Redo {
            get {
                return ResourceManager.GetString("Menu_Edit_Hint_Redo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Undo.
        /// </summary>
        public static string Menu_Edit_Hint_Undo {
            get {
                return ResourceManager.GetString("Menu_Edit_Hint_Undo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Redo.
        /// </summary>
        public static string Menu_Edit_Redo {
            get {
                return ResourceManager.GetString("Menu_Edit_Redo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Undo.
        /// </summary>
        public static string Menu_Edit_Undo {
            get {
                return ResourceManager.GetString("Menu_Edit_Undo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string Menu_File_Close {
            get {
                return ResourceManager.GetString("Menu_File_Close", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string Menu_File_Exit {
            get {
                return ResourceManager.GetString("Menu_File_Exit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Close integration.
        /// </summary>
        public static string Menu_File_Hint_Close {
            get {
                return ResourceManager.GetString("Menu_File_Hint_Close", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exit.
        /// </summary>
        public static string Menu_File_Hint_Exit {
            get {
                return ResourceManager.GetString("Menu_File_Hint_Exit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New integration.
        /// </summary>
        public static string Menu_File_Hint_New {
            get {
                return ResourceManager.GetString("Menu_File_Hint_New", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Open integration.
        /// </summary>
        public static string Menu_File_Hint_Open {
            get {
                return ResourceManager.GetString("Menu_File_Hint_Open", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save integration.
        /// </summary>
        public static string Menu_File_Hint_Save {
            get {
                return ResourceManager.GetString("Menu_File_Hint_Save", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save as.
        /// </summary>
        public static string Menu_File_Hint_SaveAs {
            get {
                return ResourceManager.GetString("Menu_File_Hint_SaveAs", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string Menu_File_New {
            get {
                return ResourceManager.GetString("Menu_File_New", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Open.
        /// </summary>
        public static string Menu_File_Open {
            get {
                return ResourceManager.GetString("Menu_File_Open", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string Menu_File_Save {
            get {
                return ResourceManager.GetString("Menu_File_Save", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save As.
        /// </summary>
        public static string Menu_File_SaveAs {
            get {
                return ResourceManager.GetString("Menu_File_SaveAs", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Help.
        /// </summary>
        public static string Menu_Help {
            get {
                return ResourceManager.GetString("Menu_Help", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Integration.
        /// </summary>
        public static string Menu_Integration {
            get {
                return ResourceManager.GetString("Menu_Integration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to More integrations.
        /// </summary>
        public static string Menu_MoreIntegrations {
            get {
                return ResourceManager.GetString("Menu_MoreIntegrations", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        public static string Menu_Options {
            get {
                return ResourceManager.GetString("Menu_Options", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recent.
        /// </summary>
        public static string Menu_Recent {
            get {
                return ResourceManager.GetString("Menu_Recent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Level.
        /// </summary>
        public static string MessageAction_Level {
            get {
                return ResourceManager.GetString("MessageAction_Level", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message options.
        /// </summary>
        public static string MessageAction_MessageOptions {
            get {
                return ResourceManager.GetString("MessageAction_MessageOptions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string MessageAction_Value {
            get {
                return ResourceManager.GetString("MessageAction_Value", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message Header.
        /// </summary>
        public static string MessageHeader {
            get {
                return ResourceManager.GetString("MessageHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create the queue if this does not exist.
        /// </summary>
        public static string MessageQueueIntegration_CreateIfNotExist {
            get {
                return ResourceManager.GetString("MessageQueueIntegration_CreateIfNotExist", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message content type.
        /// </summary>
        public static string MessageQueueIntegration_MessageContentType {
            get {
                return ResourceManager.GetString("MessageQueueIntegration_MessageContentType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message encoding.
        /// </summary>
        public static string MessageQueueIntegration_MessageEncoding {
            get {
                return ResourceManager.GetString("MessageQueueIntegration_MessageEncoding", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Message queue.
        /// </summary>
        public static string MessageQueueIntegration_MessageQueue {
            get {
                return ResourceManager.GetString("MessageQueueIntegration_MessageQueue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to MSMQ (Microsoft Message Queuing).
        /// </summary>
        public static string MessageQueueIntegration_MSMQ {
            get {
                return ResourceManager.GetString("MessageQueueIntegration_MSMQ", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Queue.
        /// </summary>
        public static string MessageQueueIntegration_OptionsPageName_Queue {
            get {
                return ResourceManager.GetString("MessageQueueIntegration_OptionsPageName_Queue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Format.
        /// </summary>
        public static string MessageQueueIntegration_QueueMessageFormat {
            get {
                return ResourceManager.GetString("MessageQueueIntegration_QueueMessageFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string MessageQueueIntegration_QueueMessageFormat_Text {
            get {
                return ResourceManager.GetString("MessageQueueIntegration_QueueMessageFormat_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to XML.
        /// </summary>
        public static string MessageQueueIntegration_QueueMessageFormat_XML {
            get {
                return ResourceManager.GetString("MessageQueueIntegration_QueueMessageFormat_XML", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to    Message options.
        /// </summary>
        public static string MessageQueueIntegration_SectionTitle_MessageOptions {
            get {
                return ResourceManager.GetString("MessageQueueIntegration_SectionTitle_MessageOptions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to    Message queue setup.
        /// </summary>
        public static string MessageQueueIntegration_SectionTitle_MessageQueueSetup {
            get {
                return ResourceManager.GetString("MessageQueueIntegration_SectionTitle_MessageQueueSetup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transactional.
        /// </summary>
        public static string MessageQueueIntegration_Transactional {
            get {
                return ResourceManager.GetString("MessageQueueIntegration_Transactional", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deploying this integration to the Builder Integration Service has failed: {0}.
        /// </summary>
        public static string Msg_DeployToBuilderIntegrationServiceFailed {
            get {
                return ResourceManager.GetString("Msg_DeployToBuilderIntegrationServiceFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File reading error.
        /// </summary>
        public static string Msg_FileReadingErrorTitle {
            get {
                return ResourceManager.GetString("Msg_FileReadingErrorTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File saving error.
        /// </summary>
        public static string Msg_FileSavingErrorTitle {
            get {
                return ResourceManager.GetString("Msg_FileSavingErrorTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid data. Unable to extract data fields to create aliases.
        /// </summary>
        public static string Msg_InvalidFieldNameToAlias {
            get {
                return ResourceManager.GetString("Msg_InvalidFieldNameToAlias", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Some field names are not valid.
        /// </summary>
        public static string Msg_InvalidFieldNameWarning {
            get {
                return ResourceManager.GetString("Msg_InvalidFieldNameWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Submitting a file to the Librarian repository failed.
        /// </summary>
        public static string Msg_Librarian_SubmitFileFailed {
            get {
                return ResourceManager.GetString("Msg_Librarian_SubmitFileFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to open the integration {0}: {1}.
        /// </summary>
        public static string Msg_OpenDocumentFailed {
            get {
                return ResourceManager.GetString("Msg_OpenDocumentFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to open the BarTender help system.
        /// </summary>
        public static string Msg_OpenHelpFailed {
            get {
                return ResourceManager.GetString("Msg_OpenHelpFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save changes to {0}?.
        /// </summary>
        public static string Msg_SaveChanges {
            get {
                return ResourceManager.GetString("Msg_SaveChanges", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Saving the integration {0} failed: {1}.
        /// </summary>
        public static string Msg_SaveDocumentFailed {
            get {
                return ResourceManager.GetString("Msg_SaveDocumentFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Loading.
        /// </summary>
        public static string Msg_TestPage_Loading {
            get {
                return ResourceManager.GetString("Msg_TestPage_Loading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No integrations to load.
        /// </summary>
        public static string Msg_TestPage_NoIntegrationsToLoad {
            get {
                return ResourceManager.GetString("Msg_TestPage_NoIntegrationsToLoad", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
