namespace Seagull.IntegrationUI.Builder.Main.Properties {
    using System;
    
    
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Imports a Commander tasklist (.icw file) into the current integration..
        /// </summary>
        public static string Start_ImportCmdrTaskListDesc {
            get {
                return ResourceManager.GetString("Start_ImportCmdrTaskListDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open integration file.
        /// </summary>
        public static string Start_OpenIntegrationFile {
            get {
                return ResourceManager.GetString("Start_OpenIntegrationFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opens an existing integration (.iwf) file for integration development.
        /// </summary>
        public static string Start_OpenIntegrationFileDesc {
            get {
                return ResourceManager.GetString("Start_OpenIntegrationFileDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        public static string Start_Start {
            get {
                return ResourceManager.GetString("Start_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatically.
        /// </summary>
        public static string StartIntegration_Automatic {
            get {
                return ResourceManager.GetString("StartIntegration_Automatic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string StartIntegration_Disabled {
            get {
                return ResourceManager.GetString("StartIntegration_Disabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manually by clicking the Start button from the Manage page..
        /// </summary>
        public static string StartIntegration_Manual {
            get {
                return ResourceManager.GetString("StartIntegration_Manual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error Message.
        /// </summary>
        public static string StopAction_ErrorMessage_Title {
            get {
                return ResourceManager.GetString("StopAction_ErrorMessage_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generate Error Report.
        /// </summary>
        public static string StopAction_ReportErrorOptions_Title {
            get {
                return ResourceManager.GetString("StopAction_ReportErrorOptions_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Action.
        /// </summary>
        public static string StringTransformAction_Action {
            get {
                return ResourceManager.GetString("StringTransformAction_Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All occurrences.
        /// </summary>
        public static string StringTransformAction_AllOccurrences {
            get {
                return ResourceManager.GetString("StringTransformAction_AllOccurrences", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Append text.
        /// </summary>
        public static string StringTransformAction_Append {
            get {
                return ResourceManager.GetString("StringTransformAction_Append", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete all existing.
        /// </summary>
        public static string StringTransformAction_Delete {
            get {
                return ResourceManager.GetString("StringTransformAction_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete everything after.
        /// </summary>
        public static string StringTransformAction_DeleteEverythingAfter {
            get {
                return ResourceManager.GetString("StringTransformAction_DeleteEverythingAfter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete everything before.
        /// </summary>
        public static string StringTransformAction_DeleteEverythingBefore {
            get {
                return ResourceManager.GetString("StringTransformAction_DeleteEverythingBefore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First.
        /// </summary>
        public static string StringTransformAction_First {
            get {
                return ResourceManager.GetString("StringTransformAction_First", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First occurrence only.
        /// </summary>
        public static string StringTransformAction_FirstOnlyOccurrence {
            get {
                return ResourceManager.GetString("StringTransformAction_FirstOnlyOccurrence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert.
        /// </summary>
        public static string StringTransformAction_Insert {
            get {
                return ResourceManager.GetString("StringTransformAction_Insert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert after.
        /// </summary>
        public static string StringTransformAction_InsertAfter {
            get {
                return ResourceManager.GetString("StringTransformAction_InsertAfter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert before.
        /// </summary>
        public static string StringTransformAction_InsertBefore {
            get {
                return ResourceManager.GetString("StringTransformAction_InsertBefore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Literal.
        /// </summary>
        public static string StringTransformAction_Literal {
            get {
                return ResourceManager.GetString("StringTransformAction_Literal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply Action to.
        /// </summary>
        public static string StringTransformAction_Occurrences {
            get {
                return ResourceManager.GetString("StringTransformAction_Occurrences", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Occurrences.
        /// </summary>
        public static string StringTransformAction_OccurrencesLabel {
            get {
                return ResourceManager.GetString("StringTransformAction_OccurrencesLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Transformed Value to Variable.
        /// </summary>
        public static string StringTransformAction_OutputVariable {
            get {
                return ResourceManager.GetString("StringTransformAction_OutputVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prepend text.
        /// </summary>
        public static string StringTransformAction_Prepend {
            get {
                return ResourceManager.GetString("StringTransformAction_Prepend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Regular Expression.
        /// </summary>
        public static string StringTransformAction_RegExpression {
            get {
                return ResourceManager.GetString("StringTransformAction_RegExpression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace.
        /// </summary>
        public static string StringTransformAction_Replace {
            get {
                return ResourceManager.GetString("StringTransformAction_Replace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search and Replace Options.
        /// </summary>
        public static string StringTransformAction_ReplaceOptions {
            get {
                return ResourceManager.GetString("StringTransformAction_ReplaceOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace With.
        /// </summary>
        public static string StringTransformAction_ReplaceWith {
            get {
                return ResourceManager.GetString("StringTransformAction_ReplaceWith", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search For.
        /// </summary>
        public static string StringTransformAction_SearchFor {
            get {
                return ResourceManager.GetString("StringTransformAction_SearchFor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Method.
        /// </summary>
        public static string StringTransformAction_SearchMethod {
            get {
                return ResourceManager.GetString("StringTransformAction_SearchMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source Options.
        /// </summary>
        public static string StringTransformAction_SourceOptions {
            get {
                return ResourceManager.GetString("StringTransformAction_SourceOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text to Insert.
        /// </summary>
        public static string StringTransformAction_SubstituteInsertText {
            get {
                return ResourceManager.GetString("StringTransformAction_SubstituteInsertText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text to Replace.
        /// </summary>
        public static string StringTransformAction_SubstituteReplaceText {
            get {
                return ResourceManager.GetString("StringTransformAction_SubstituteReplaceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text to Search.
        /// </summary>
        public static string StringTransformAction_SubstituteSearchText {
            get {
                return ResourceManager.GetString("StringTransformAction_SubstituteSearchText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string StringTransformAction_Value {
            get {
                return ResourceManager.GetString("StringTransformAction_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wildcards.
        /// </summary>
        public static string StringTransformAction_Wildcards {
            get {
                return ResourceManager.GetString("StringTransformAction_Wildcards", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Home.
        /// </summary>
        public static string TabItem_Home {
            get {
                return ResourceManager.GetString("TabItem_Home", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage.
        /// </summary>
        public static string TabItem_Manage {
            get {
                return ResourceManager.GetString("TabItem_Manage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tools.
        /// </summary>
        public static string TabItem_Tools {
            get {
                return ResourceManager.GetString("TabItem_Tools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Try Again.
        /// </summary>
        public static string TestPage_TryAgain {
            get {
                return ResourceManager.GetString("TestPage_TryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test.
        /// </summary>
        public static string TestPageTitle {
            get {
                return ResourceManager.GetString("TestPageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hours.
        /// </summary>
        public static string TimeIntervalUnit_Hours {
            get {
                return ResourceManager.GetString("TimeIntervalUnit_Hours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Milliseconds.
        /// </summary>
        public static string TimeIntervalUnit_Milliseconds {
            get {
                return ResourceManager.GetString("TimeIntervalUnit_Milliseconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minutes.
        /// </summary>
        public static string TimeIntervalUnit_Minutes {
            get {
                return ResourceManager.GetString("TimeIntervalUnit_Minutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seconds.
        /// </summary>
        public static string TimeIntervalUnit_Seconds {
            get {
                return ResourceManager.GetString("TimeIntervalUnit_Seconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string ToolTip_Add {
            get {
                return ResourceManager.GetString("ToolTip_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string ToolTip_Delete {
            get {
                return ResourceManager.GetString("ToolTip_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database Connection.
        /// </summary>
        public static string TransformTextToRecordSetAction_DatabaseConnection {
            get {
                return ResourceManager.GetString("TransformTextToRecordSetAction_DatabaseConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample File.
        /// </summary>
        public static string TransformTextToRecordSetAction_SampleFile {
            get {
                return ResourceManager.GetString("TransformTextToRecordSetAction_SampleFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Source.
        /// </summary>
        public static string TransformTextToRecordSetAction_TextSource {
            get {
                return ResourceManager.GetString("TransformTextToRecordSetAction_TextSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output Options.
        /// </summary>
        public static string TransformTextToRecorSetAction_OutputOptions {
            get {
                return ResourceManager.GetString("TransformTextToRecorSetAction_OutputOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save RecordSet to Variable.
        /// </summary>
        public static string TransformTextToRecorSetAction_SaveRecordSetToVariable {
            get {
                return ResourceManager.GetString("TransformTextToRecorSetAction_SaveRecordSetToVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Characters.
        /// </summary>
        public static string TriggerDataEvent_Title_Characters {
            get {
                return ResourceManager.GetString("TriggerDataEvent_Title_Characters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Idle time.
        /// </summary>
        public static string TriggerDataEvent_Title_IdleTimeUntilTriggerEvent {
            get {
                return ResourceManager.GetString("TriggerDataEvent_Title_IdleTimeUntilTriggerEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send each package as separate data event.
        /// </summary>
        public static string TriggerDataEvent_Title_IncludeSequenceInEventContents {
            get {
                return ResourceManager.GetString("TriggerDataEvent_Title_IncludeSequenceInEventContents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to milliseconds.
        /// </summary>
        public static string TriggerDataEvent_Title_Milliseconds {
            get {
                return ResourceManager.GetString("TriggerDataEvent_Title_Milliseconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger Event.
        /// </summary>
        public static string TriggerDataEvent_Title_TriggerEvent {
            get {
                return ResourceManager.GetString("TriggerDataEvent_Title_TriggerEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlimited.
        /// </summary>
        public static string Unlimited {
            get {
                return ResourceManager.GetString("Unlimited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Windows Default.
        /// </summary>
        public static string UseWindowsDefault {
            get {
                return ResourceManager.GetString("UseWindowsDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decimal.
        /// </summary>
        public static string VariableDataType_Decimal {
            get {
                return ResourceManager.GetString("VariableDataType_Decimal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string VariableDataType_Text {
            get {
                return ResourceManager.GetString("VariableDataType_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample Value.
        /// </summary>
        public static string VariableGrid_ColumnHeader_SampleValue {
            get {
                return ResourceManager.GetString("VariableGrid_ColumnHeader_SampleValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string VariableGrid_ColumnHeader_Type {
            get {
                return ResourceManager.GetString("VariableGrid_ColumnHeader_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable Name.
        /// </summary>
        public static string VariableGrid_ColumnHeader_VariableName {
            get {
                return ResourceManager.GetString("VariableGrid_ColumnHeader_VariableName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Variable Options.
        /// </summary>
        public static string VariableOptions_Title_SetOneVariableOptions {
            get {
                return ResourceManager.GetString("VariableOptions_Title_SetOneVariableOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string VariablesOptions_Add {
            get {
                return ResourceManager.GetString("VariablesOptions_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Variable.
        /// </summary>
        public static string VariablesOptions_AddVariable {
            get {
                return ResourceManager.GetString("VariablesOptions_AddVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Integration Variables are built into the software and cannot be deleted. Integrations can set the value of Integration Variables.
        ///If you modify the value of an Integration Variable within an integration, that value is maintained for the next time that the same integration is run..
        /// </summary>
        public static string VariablesOptions_BuiltIn_Integration_Variables_Description {
            get {
                return ResourceManager.GetString("VariablesOptions_BuiltIn_Integration_Variables_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IntegrationFile Variables are built into the software and cannot be deleted. Integrations can set the value of IntegrationFile Variables.
        ///Unlike Integration Variables, modifying the value of an IntegrationFile Variable affects the value that is used/stored in all integrations (i.e. the values stored in IntegrationFile Variables apply to the integration in which they are modified, as well as across all other integrations)..
        /// </summary>
        public static string VariablesOptions_BuiltIn_IntegrationFile_Variables_Description {
            get {
                return ResourceManager.GetString("VariablesOptions_BuiltIn_IntegrationFile_Variables_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string VariablesOptions_Export {
            get {
                return ResourceManager.GetString("VariablesOptions_Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        public static string VariablesOptions_Import {
            get {
                return ResourceManager.GetString("VariablesOptions_Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please choose a different variable name</
        ///The specified name conflicts with built-in Integration variable names.
        ///.
        /// </summary>
        public static string VariablesOptions_NameValidation_CollideWithBuiltInVariable {
            get {
                return ResourceManager.GetString("VariablesOptions_NameValidation_CollideWithBuiltInVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please choose a different variable name</
        ///The specified name conflicts with an existing Custom variable name.
        ///.
        /// </summary>
        public static string VariablesOptions_NameValidation_CollideWithCustomVariable {
            get {
                return ResourceManager.GetString("VariablesOptions_NameValidation_CollideWithCustomVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please choose a different variable name</
        ///The specified name conflicts with built-in IntegrationFile variable names.
        ///.
        /// </summary>
        public static string VariablesOptions_NameValidation_CollideWithIntegrationFileVariable {
            get {
                return ResourceManager.GetString("VariablesOptions_NameValidation_CollideWithIntegrationFileVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please choose a different variable name</
        ///The specified name conflicts with an integration variable name.
        ///.
        /// </summary>
        public static string VariablesOptions_NameValidation_CollideWithIntegrationVariable {
            get {
                return ResourceManager.GetString("VariablesOptions_NameValidation_CollideWithIntegrationVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The variable name is empty
        ///Please specify a variable name.
        ///.
        /// </summary>
        public static string VariablesOptions_NameValidation_Empty {
            get {
                return ResourceManager.GetString("VariablesOptions_NameValidation_Empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The variable name you specified ends in ':'
        ///The Runtime status of this variable cannot be modified. Please rename this variable.
        ///.
        /// </summary>
        public static string VariablesOptions_NameValidation_ModifyRunTimeVariable {
            get {
                return ResourceManager.GetString("VariablesOptions_NameValidation_ModifyRunTimeVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please choose a different variable name</
        ///Variable names cannot begin with a colon
        ///.
        /// </summary>
        public static string VariablesOptions_NameValidation_ReservedPrefix {
            get {
                return ResourceManager.GetString("VariablesOptions_NameValidation_ReservedPrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resetting the value of built-in IntegrationFile variables affects the value that is used/stored in all integrations (i.e. the values stored in IntegrationFile Variables apply to the integration in which they are modified, as well as across all other integrations).
        ///Are you sure you want to continue?.
        /// </summary>
        public static string VariablesOptions_NameValidation_ResetBuiltInVariableWarning {
            get {
                return ResourceManager.GetString("VariablesOptions_NameValidation_ResetBuiltInVariableWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following actions reference this variable:.
        /// </summary>
        public static string VariablesOptions_TheFollowingActionsReferenceThisVariable {
            get {
                return ResourceManager.GetString("VariablesOptions_TheFollowingActionsReferenceThisVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following integrations reference this variable:.
        /// </summary>
        public static string VariablesOptions_TheFollowingIntegrationsReferenceThisVariable {
            get {
                return ResourceManager.GetString("VariablesOptions_TheFollowingIntegrationsReferenceThisVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This variable is not currently referenced by any integrations or actions, and can therefore be safely deleted.
        ///To delete the variable, click Ok..
        /// </summary>
        public static string VariablesOptions_ThisVariableIsNotCurrentlyReferencedByAnyIntegrations {
            get {
                return ResourceManager.GetString("VariablesOptions_ThisVariableIsNotCurrentlyReferencedByAnyIntegrations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This variable is not currently referenced by any integrations or actions, and can therefore be safely deleted.
        ///To delete the variable, click Ok..
        /// </summary>
        public static string VariablesOptions_ThisVariableIsNotCurrentlyReferencedByAnyIntegrationsOrActions {
            get {
                return ResourceManager.GetString("VariablesOptions_ThisVariableIsNotCurrentlyReferencedByAnyIntegrationsOrActions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Built-in Integration Variables.
        /// </summary>
        public static string VariablesOptions_Title_BuiltIn_Integration_Variables {
            get {
                return ResourceManager.GetString("VariablesOptions_Title_BuiltIn_Integration_Variables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Built-in IntegrationFile Variables.
        /// </summary>
        public static string VariablesOptions_Title_BuiltIn_IntegrationFile_Variables {
            get {
                return ResourceManager.GetString("VariablesOptions_Title_BuiltIn_IntegrationFile_Variables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Integration Variables.
        /// </summary>
        public static string VariablesOptions_Title_Custom_Integration_Variables {
            get {
                return ResourceManager.GetString("VariablesOptions_Title_Custom_Integration_Variables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom IntegrationFile Variables.
        /// </summary>
        public static string VariablesOptions_Title_Custom_IntegrationFile_Variables {
            get {
                return ResourceManager.GetString("VariablesOptions_Title_Custom_IntegrationFile_Variables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Variable Options.
        /// </summary>
        public static string VariablesOptions_Title_SetVariablesOptions {
            get {
                return ResourceManager.GetString("VariablesOptions_Title_SetVariablesOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable datatype.
        /// </summary>
        public static string VariablesOptions_VariableDataType {
            get {
                return ResourceManager.GetString("VariablesOptions_VariableDataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable name.
        /// </summary>
        public static string VariablesOptions_VariableName {
            get {
                return ResourceManager.GetString("VariablesOptions_VariableName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variables.
        /// </summary>
        public static string VariablesOptions_Variables {
            get {
                return ResourceManager.GetString("VariablesOptions_Variables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample variable value.
        /// </summary>
        public static string VariablesOptions_VariableValue {
            get {
                return ResourceManager.GetString("VariablesOptions_VariableValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save File Path To Variable.
        /// </summary>
        public static string WaitForFileAction_SaveFileNameToVariable {
            get {
                return ResourceManager.GetString("WaitForFileAction_SaveFileNameToVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server.
        /// </summary>
        public static string WebRequestIntegration_OptionsPageName_Server {
            get {
                return ResourceManager.GetString("WebRequestIntegration_OptionsPageName_Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port.
        /// </summary>
        public static string WebRequestIntegration_Port {
            get {
                return ResourceManager.GetString("WebRequestIntegration_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Response to Variable.
        /// </summary>
        public static string WebRequestIntegration_ProcessResponse {
            get {
                return ResourceManager.GetString("WebRequestIntegration_ProcessResponse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numbered Header Name.
        /// </summary>
        public static string WebRequestIntegration_ResoonseHeader {
            get {
                return ResourceManager.GetString("WebRequestIntegration_ResoonseHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Response.
        /// </summary>
        public static string WebRequestIntegration_ResponseActions_ContentPanel_Caption {
            get {
                return ResourceManager.GetString("WebRequestIntegration_ResponseActions_ContentPanel_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Response Actions.
        /// </summary>
        public static string WebRequestIntegration_ResponseActions_OptionsPageName {
            get {
                return ResourceManager.GetString("WebRequestIntegration_ResponseActions_OptionsPageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Response.
        /// </summary>
        public static string WebRequestIntegration_ResponseActions_TreePanel_Caption {
            get {
                return ResourceManager.GetString("WebRequestIntegration_ResponseActions_TreePanel_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary.
        /// </summary>
        public static string WebRequestIntegration_ResponseDataSourceType_ActionSummary {
            get {
                return ResourceManager.GetString("WebRequestIntegration_ResponseDataSourceType_ActionSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Embedded Template.
        /// </summary>
        public static string WebRequestIntegration_ResponseDataSourceType_EmbeddedTemplate {
            get {
                return ResourceManager.GetString("WebRequestIntegration_ResponseDataSourceType_EmbeddedTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Response Format.
        /// </summary>
        public static string WebRequestIntegration_ResponseFormat {
            get {
                return ResourceManager.GetString("WebRequestIntegration_ResponseFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HTTP Response Headers.
        /// </summary>
        public static string WebRequestIntegration_ResponseHeadersName {
            get {
                return ResourceManager.GetString("WebRequestIntegration_ResponseHeadersName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Response Options.
        /// </summary>
        public static string WebRequestIntegration_ResponseOptions {
            get {
                return ResourceManager.GetString("WebRequestIntegration_ResponseOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server Options.
        /// </summary>
        public static string WebRequestIntegration_SectionTitle_ServerOptions {
            get {
                return ResourceManager.GetString("WebRequestIntegration_SectionTitle_ServerOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authentication.
        /// </summary>
        public static string WebRequestIntegration_SectionTitle_WebRequestAuthentication {
            get {
                return ResourceManager.GetString("WebRequestIntegration_SectionTitle_WebRequestAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Response to Client.
        /// </summary>
        public static string WebRequestIntegration_SendResponseToClient {
            get {
                return ResourceManager.GetString("WebRequestIntegration_SendResponseToClient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Name.
        /// </summary>
        public static string WebRequestIntegration_ServiceName {
            get {
                return ResourceManager.GetString("WebRequestIntegration_ServiceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to URL Path.
        /// </summary>
        public static string WebRequestIntegration_URLPath {
            get {
                return ResourceManager.GetString("WebRequestIntegration_URLPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Anonymous.
        /// </summary>
        public static string WebRequestIntegration_UseAnonymous {
            get {
                return ResourceManager.GetString("WebRequestIntegration_UseAnonymous", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Basic.
        /// </summary>
        public static string WebRequestIntegration_UseBasic {
            get {
                return ResourceManager.GetString("WebRequestIntegration_UseBasic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows.
        /// </summary>
        public static string WebRequestIntegration_UseWindows {
            get {
                return ResourceManager.GetString("WebRequestIntegration_UseWindows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wait For Actions.
        /// </summary>
        public static string WebRequestIntegration_WaitForActions {
            get {
                return ResourceManager.GetString("WebRequestIntegration_WaitForActions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When Executing Actions.
        /// </summary>
        public static string WebRequestIntegration_WhenExecutingActions {
            get {
                return ResourceManager.GetString("WebRequestIntegration_WhenExecutingActions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message Options.
        /// </summary>
        public static string WriteSerialPortAction_SectionTitle_MessageOptions {
            get {
                return ResourceManager.GetString("WriteSerialPortAction_SectionTitle_MessageOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message.
        /// </summary>
        public static string WriteSerialPortAction_Title_Message {
            get {
                return ResourceManager.GetString("WriteSerialPortAction_Title_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source Options.
        /// </summary>
        public static string XslTransformAction_Title_SourceOptions {
            get {
                return ResourceManager.GetString("XslTransformAction_Title_SourceOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XSLT Transformation.
        /// </summary>
        public static string XslTransformAction_Title_TransformOptions {
            get {
                return ResourceManager.GetString("XslTransformAction_Title_TransformOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transformation.
        /// </summary>
        public static string XslTransformAction_Transformation {
            get {
                return ResourceManager.GetString("XslTransformAction_Transformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string XslTransformAction_Value {
            get {
                return ResourceManager.GetString("XslTransformAction_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Transformed Value to Variable.
        /// </summary>
        public static string XslTransfromAction_SaveOutputToVariable {
            get {
                return ResourceManager.GetString("XslTransfromAction_SaveOutputToVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XSL Style Sheet.
        /// </summary>
        public static string XslTransfromAction_XSLStyleSheet {
            get {
                return ResourceManager.GetString("XslTransfromAction_XSLStyleSheet", resourceCulture);
            }
        }
    }
}
