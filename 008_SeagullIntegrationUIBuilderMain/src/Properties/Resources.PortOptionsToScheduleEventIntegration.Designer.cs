namespace Seagull.IntegrationUI.Builder.Main.Properties {
    public partial class Resources {

        public static string PortOptions_Title_SendResponseMessage {
            get {
                return ResourceManager.GetString("PortOptions_Title_SendResponseMessage", resourceCulture);
            }
        }
        
        public static string PortOptions_Title_SendWelcomeMessage {
            get {
                return ResourceManager.GetString("PortOptions_Title_SendWelcomeMessage", resourceCulture);
            }
        }
        
        public static string PowerShellCommandAction_CommandOption {
            get {
                return ResourceManager.GetString("PowerShellCommandAction_CommandOption", resourceCulture);
            }
        }
        
        public static string PowerShellCommandAction_ExecutionTimeout {
            get {
                return ResourceManager.GetString("PowerShellCommandAction_ExecutionTimeout", resourceCulture);
            }
        }
        
        public static string PowerShellCommandAction_OutputOption {
            get {
                return ResourceManager.GetString("PowerShellCommandAction_OutputOption", resourceCulture);
            }
        }
        
        public static string PowerShellCommandAction_SaveCommandErrorsToVariable {
            get {
                return ResourceManager.GetString("PowerShellCommandAction_SaveCommandErrorsToVariable", resourceCulture);
            }
        }
        
        public static string PowerShellCommandAction_SaveCommandExceptionToVariable {
            get {
                return ResourceManager.GetString("PowerShellCommandAction_SaveCommandExceptionToVariable", resourceCulture);
            }
        }
        
        public static string PowerShellCommandAction_SaveCommandOutputErrorsToVariable {
            get {
                return ResourceManager.GetString("PowerShellCommandAction_SaveCommandOutputErrorsToVariable", resourceCulture);
            }
        }
        
        public static string PowerShellCommandAction_SendCommandOutputToMessageLog {
            get {
                return ResourceManager.GetString("PowerShellCommandAction_SendCommandOutputToMessageLog", resourceCulture);
            }
        }
        
        public static string PowerShellCommandAction_WaitForCommandToComplete {
            get {
                return ResourceManager.GetString("PowerShellCommandAction_WaitForCommandToComplete", resourceCulture);
            }
        }
        
        public static string PrintAction_AdvancedPrinterOptions_FormatCaching {
            get {
                return ResourceManager.GetString("PrintAction_AdvancedPrinterOptions_FormatCaching", resourceCulture);
            }
        }
        
        public static string PrintAction_AdvancedPrinterOptions_GraphicsCaching {
            get {
                return ResourceManager.GetString("PrintAction_AdvancedPrinterOptions_GraphicsCaching", resourceCulture);
            }
        }
        
        public static string PrintAction_AdvancedPrinterOptions_Serialization {
            get {
                return ResourceManager.GetString("PrintAction_AdvancedPrinterOptions_Serialization", resourceCulture);
            }
        }
        
        public static string PrintAction_AdvancedPrinterOptions_StaticGraphics {
            get {
                return ResourceManager.GetString("PrintAction_AdvancedPrinterOptions_StaticGraphics", resourceCulture);
            }
        }
        
        public static string PrintAction_AdvancedPrinterOptions_StaticObjects {
            get {
                return ResourceManager.GetString("PrintAction_AdvancedPrinterOptions_StaticObjects", resourceCulture);
            }
        }
        
        public static string PrintAction_AdvancedPrinterOptions_VariableDataOptimization {
            get {
                return ResourceManager.GetString("PrintAction_AdvancedPrinterOptions_VariableDataOptimization", resourceCulture);
            }
        }
        
        public static string PrintAction_AdvancedPrinterOptions_WarnTrueTypeFonts {
            get {
                return ResourceManager.GetString("PrintAction_AdvancedPrinterOptions_WarnTrueTypeFonts", resourceCulture);
            }
        }
        
        public static string PrintAction_AdvancedPrinterOptionsDialogTitle {
            get {
                return ResourceManager.GetString("PrintAction_AdvancedPrinterOptionsDialogTitle", resourceCulture);
            }
        }
        
        public static string PrintAction_DatabaseOptions {
            get {
                return ResourceManager.GetString("PrintAction_DatabaseOptions", resourceCulture);
            }
        }
        
        public static string PrintAction_DatabaseOptions_DatabaseSource_CurrentRecord {
            get {
                return ResourceManager.GetString("PrintAction_DatabaseOptions_DatabaseSource_CurrentRecord", resourceCulture);
            }
        }
        
        public static string PrintAction_DatabaseOptions_DatabaseSource_IntegrationInputData {
            get {
                return ResourceManager.GetString("PrintAction_DatabaseOptions_DatabaseSource_IntegrationInputData", resourceCulture);
            }
        }
        
        public static string PrintAction_DatabaseOptions_DatabaseSource_SAPIDocFile {
            get {
                return ResourceManager.GetString("PrintAction_DatabaseOptions_DatabaseSource_SAPIDocFile", resourceCulture);
            }
        }
        
        public static string PrintAction_DatabaseOptions_DatabaseSource_TextFile {
            get {
                return ResourceManager.GetString("PrintAction_DatabaseOptions_DatabaseSource_TextFile", resourceCulture);
            }
        }
        
        public static string PrintAction_DatabaseOptions_DatabaseSource_Variable {
            get {
                return ResourceManager.GetString("PrintAction_DatabaseOptions_DatabaseSource_Variable", resourceCulture);
            }
        }
        
        public static string PrintAction_DatabaseOptions_DataSource {
            get {
                return ResourceManager.GetString("PrintAction_DatabaseOptions_DataSource", resourceCulture);
            }
        }
        
        public static string PrintAction_DatabaseOptions_DelimitationType {
            get {
                return ResourceManager.GetString("PrintAction_DatabaseOptions_DelimitationType", resourceCulture);
            }
        }
        
        public static string PrintAction_DatabaseOptions_FieldDelimiter {
            get {
                return ResourceManager.GetString("PrintAction_DatabaseOptions_FieldDelimiter", resourceCulture);
            }
        }
        
        public static string PrintAction_DatabaseOptions_FindNumberOfFields {
            get {
                return ResourceManager.GetString("PrintAction_DatabaseOptions_FindNumberOfFields", resourceCulture);
            }
        }
        
        public static string PrintAction_DatabaseOptions_NumberOfFields {
            get {
                return ResourceManager.GetString("PrintAction_DatabaseOptions_NumberOfFields", resourceCulture);
            }
        }
        
        public static string PrintAction_DatabaseOptions_UseFirstRecord {
            get {
                return ResourceManager.GetString("PrintAction_DatabaseOptions_UseFirstRecord", resourceCulture);
            }
        }
        
        public static string PrintAction_DatabaseOptions_Variable {
            get {
                return ResourceManager.GetString("PrintAction_DatabaseOptions_Variable", resourceCulture);
            }
        }
        
        public static string PrintAction_DelimitationType_Comma {
            get {
                return ResourceManager.GetString("PrintAction_DelimitationType_Comma", resourceCulture);
            }
        }
        
        public static string PrintAction_DelimitationType_Custom {
            get {
                return ResourceManager.GetString("PrintAction_DelimitationType_Custom", resourceCulture);
            }
        }
        
        public static string PrintAction_DelimitationType_MixedQuoteAndComma {
            get {
                return ResourceManager.GetString("PrintAction_DelimitationType_MixedQuoteAndComma", resourceCulture);
            }
        }
        
        public static string PrintAction_DelimitationType_QuoteAndComma {
            get {
                return ResourceManager.GetString("PrintAction_DelimitationType_QuoteAndComma", resourceCulture);
            }
        }
        
        public static string PrintAction_DelimitationType_Tab {
            get {
                return ResourceManager.GetString("PrintAction_DelimitationType_Tab", resourceCulture);
            }
        }
        
        public static string PrintAction_DocumentOptions {
            get {
                return ResourceManager.GetString("PrintAction_DocumentOptions", resourceCulture);
            }
        }
        
        public static string PrintAction_DocumentOptions_AdvancedPrinterOptions {
            get {
                return ResourceManager.GetString("PrintAction_DocumentOptions_AdvancedPrinterOptions", resourceCulture);
            }
        }
        
        public static string PrintAction_DocumentOptions_BrowseDocuments {
            get {
                return ResourceManager.GetString("PrintAction_DocumentOptions_BrowseDocuments", resourceCulture);
            }
        }
        
        public static string PrintAction_DocumentOptions_CloseAtEndOfPrintJob {
            get {
                return ResourceManager.GetString("PrintAction_DocumentOptions_CloseAtEndOfPrintJob", resourceCulture);
            }
        }
        
        public static string PrintAction_DocumentOptions_Documents {
            get {
                return ResourceManager.GetString("PrintAction_DocumentOptions_Documents", resourceCulture);
            }
        }
        
        public static string PrintAction_DocumentOptions_PaperTray {
            get {
                return ResourceManager.GetString("PrintAction_DocumentOptions_PaperTray", resourceCulture);
            }
        }
        
        public static string PrintAction_DocumentOptions_Printer {
            get {
                return ResourceManager.GetString("PrintAction_DocumentOptions_Printer", resourceCulture);
            }
        }
        
        public static string PrintAction_DocumentOptions_SaveAfterPrint {
            get {
                return ResourceManager.GetString("PrintAction_DocumentOptions_SaveAfterPrint", resourceCulture);
            }
        }
        
        public static string PrintAction_DocumentOptions_SkipThumbnailRegeneration {
            get {
                return ResourceManager.GetString("PrintAction_DocumentOptions_SkipThumbnailRegeneration", resourceCulture);
            }
        }
        
        public static string PrintAction_ImportDocumentSettingMessage {
            get {
                return ResourceManager.GetString("PrintAction_ImportDocumentSettingMessage", resourceCulture);
            }
        }
        
        public static string PrintAction_ImportDocumentSettings {
            get {
                return ResourceManager.GetString("PrintAction_ImportDocumentSettings", resourceCulture);
            }
        }
        
        public static string PrintAction_Importing {
            get {
                return ResourceManager.GetString("PrintAction_Importing", resourceCulture);
            }
        }
        
        public static string PrintAction_ImportingOneMomentPlease {
            get {
                return ResourceManager.GetString("PrintAction_ImportingOneMomentPlease", resourceCulture);
            }
        }
        
        public static string PrintAction_MediaHandlingOptions {
            get {
                return ResourceManager.GetString("PrintAction_MediaHandlingOptions", resourceCulture);
            }
        }
        
        public static string PrintAction_NamedDataSources {
            get {
                return ResourceManager.GetString("PrintAction_NamedDataSources", resourceCulture);
            }
        }
        
        public static string PrintAction_NamedSubStrings_BarButtonItem_Copy {
            get {
                return ResourceManager.GetString("PrintAction_NamedSubStrings_BarButtonItem_Copy", resourceCulture);
            }
        }
        
        public static string PrintAction_NamedSubStrings_BarButtonItem_Cut {
            get {
                return ResourceManager.GetString("PrintAction_NamedSubStrings_BarButtonItem_Cut", resourceCulture);
            }
        }
        
        public static string PrintAction_NamedSubStrings_BarButtonItem_DeleteRow {
            get {
                return ResourceManager.GetString("PrintAction_NamedSubStrings_BarButtonItem_DeleteRow", resourceCulture);
            }
        }
        
        public static string PrintAction_NamedSubStrings_BarButtonItem_Paste {
            get {
                return ResourceManager.GetString("PrintAction_NamedSubStrings_BarButtonItem_Paste", resourceCulture);
            }
        }
        
        public static string PrintAction_NamedSubStrings_FieldName {
            get {
                return ResourceManager.GetString("PrintAction_NamedSubStrings_FieldName", resourceCulture);
            }
        }
        
        public static string PrintAction_NamedSubStrings_FieldValue {
            get {
                return ResourceManager.GetString("PrintAction_NamedSubStrings_FieldValue", resourceCulture);
            }
        }
        
        public static string PrintAction_NameSubStringOptions_DuplicateName {
            get {
                return ResourceManager.GetString("PrintAction_NameSubStringOptions_DuplicateName", resourceCulture);
            }
        }
        
        public static string PrintAction_NameSubStringOptions_NameIsEmpty {
            get {
                return ResourceManager.GetString("PrintAction_NameSubStringOptions_NameIsEmpty", resourceCulture);
            }
        }
        
        public static string PrintAction_PrintOptions {
            get {
                return ResourceManager.GetString("PrintAction_PrintOptions", resourceCulture);
            }
        }
        
        public static string PrintAction_PrintOptions_Copies {
            get {
                return ResourceManager.GetString("PrintAction_PrintOptions_Copies", resourceCulture);
            }
        }
        
        public static string PrintAction_PrintOptions_Description {
            get {
                return ResourceManager.GetString("PrintAction_PrintOptions_Description", resourceCulture);
            }
        }
        
        public static string PrintAction_PrintOptions_JobName {
            get {
                return ResourceManager.GetString("PrintAction_PrintOptions_JobName", resourceCulture);
            }
        }
        
        public static string PrintAction_PrintOptions_MaximumWaitTime {
            get {
                return ResourceManager.GetString("PrintAction_PrintOptions_MaximumWaitTime", resourceCulture);
            }
        }
        
        public static string PrintAction_PrintOptions_RecordRange {
            get {
                return ResourceManager.GetString("PrintAction_PrintOptions_RecordRange", resourceCulture);
            }
        }
        
        public static string PrintAction_PrintOptions_SerialNumbers {
            get {
                return ResourceManager.GetString("PrintAction_PrintOptions_SerialNumbers", resourceCulture);
            }
        }
        
        public static string PrintAction_PromptForDataInput {
            get {
                return ResourceManager.GetString("PrintAction_PromptForDataInput", resourceCulture);
            }
        }
        
        public static string PrintAction_QueryPrompts {
            get {
                return ResourceManager.GetString("PrintAction_QueryPrompts", resourceCulture);
            }
        }
        
        public static string PrintAction_QueryPromptsOptions_DuplicateName {
            get {
                return ResourceManager.GetString("PrintAction_QueryPromptsOptions_DuplicateName", resourceCulture);
            }
        }
        
        public static string PrintAction_QueryPromptsOptions_EnablePrompting {
            get {
                return ResourceManager.GetString("PrintAction_QueryPromptsOptions_EnablePrompting", resourceCulture);
            }
        }
        
        public static string PrintAction_QueryPromptsOptions_NameIsEmpty {
            get {
                return ResourceManager.GetString("PrintAction_QueryPromptsOptions_NameIsEmpty", resourceCulture);
            }
        }
        
        public static string PrintAction_SpecifyNamedDataSources {
            get {
                return ResourceManager.GetString("PrintAction_SpecifyNamedDataSources", resourceCulture);
            }
        }
        
        public static string PrintAction_SpecifyQueryPrompts {
            get {
                return ResourceManager.GetString("PrintAction_SpecifyQueryPrompts", resourceCulture);
            }
        }
        
        public static string PrintAction_UseDataSource {
            get {
                return ResourceManager.GetString("PrintAction_UseDataSource", resourceCulture);
            }
        }
        
        public static string PrintActionCommon_ContinueImmediately {
            get {
                return ResourceManager.GetString("PrintActionCommon_ContinueImmediately", resourceCulture);
            }
        }
        
        public static string PrintActionCommon_VerificationOptions {
            get {
                return ResourceManager.GetString("PrintActionCommon_VerificationOptions", resourceCulture);
            }
        }
        
        public static string PrintActionCommon_VerifyPrintedBeforeContinuing {
            get {
                return ResourceManager.GetString("PrintActionCommon_VerifyPrintedBeforeContinuing", resourceCulture);
            }
        }
        
        public static string PrintActionCommon_VerifyProcessedBeforeContinuing {
            get {
                return ResourceManager.GetString("PrintActionCommon_VerifyProcessedBeforeContinuing", resourceCulture);
            }
        }
        
        public static string PrintActionScript_ContinueImmediately {
            get {
                return ResourceManager.GetString("PrintActionScript_ContinueImmediately", resourceCulture);
            }
        }
        
        public static string PrintActionScript_VerifyProcessedBeforeContinuing {
            get {
                return ResourceManager.GetString("PrintActionScript_VerifyProcessedBeforeContinuing", resourceCulture);
            }
        }
        
        public static string PrintAdvancedOptions_PrintServer {
            get {
                return ResourceManager.GetString("PrintAdvancedOptions_PrintServer", resourceCulture);
            }
        }
        
        public static string ReadSerialPortAction_SaveDataToVariable {
            get {
                return ResourceManager.GetString("ReadSerialPortAction_SaveDataToVariable", resourceCulture);
            }
        }
        
        public static string ReadSerialPortAction_SectionTitle_PortOptions {
            get {
                return ResourceManager.GetString("ReadSerialPortAction_SectionTitle_PortOptions", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_CommunicationOptionsTitle {
            get {
                return ResourceManager.GetString("ReadSocketAction_CommunicationOptionsTitle", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_ContentType {
            get {
                return ResourceManager.GetString("ReadSocketAction_ContentType", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_NetworkAddress {
            get {
                return ResourceManager.GetString("ReadSocketAction_NetworkAddress", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_Port {
            get {
                return ResourceManager.GetString("ReadSocketAction_Port", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_Protocol {
            get {
                return ResourceManager.GetString("ReadSocketAction_Protocol", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_ProtocolMessageOptionsTitle {
            get {
                return ResourceManager.GetString("ReadSocketAction_ProtocolMessageOptionsTitle", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_ReadFromOriginalInBound {
            get {
                return ResourceManager.GetString("ReadSocketAction_ReadFromOriginalInBound", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_ReadTimeout {
            get {
                return ResourceManager.GetString("ReadSocketAction_ReadTimeout", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_ReadWithNewConnection {
            get {
                return ResourceManager.GetString("ReadSocketAction_ReadWithNewConnection", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_RespondInNewConnection {
            get {
                return ResourceManager.GetString("ReadSocketAction_RespondInNewConnection", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_ResponseHostName {
            get {
                return ResourceManager.GetString("ReadSocketAction_ResponseHostName", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_ResponseIPAddress {
            get {
                return ResourceManager.GetString("ReadSocketAction_ResponseIPAddress", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_ResponseMessage {
            get {
                return ResourceManager.GetString("ReadSocketAction_ResponseMessage", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_ResponsePort {
            get {
                return ResourceManager.GetString("ReadSocketAction_ResponsePort", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_SaveDataToVariable {
            get {
                return ResourceManager.GetString("ReadSocketAction_SaveDataToVariable", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_SendShutdownMessage {
            get {
                return ResourceManager.GetString("ReadSocketAction_SendShutdownMessage", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_UseDefaultSystem {
            get {
                return ResourceManager.GetString("ReadSocketAction_UseDefaultSystem", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_UseSpecificIP {
            get {
                return ResourceManager.GetString("ReadSocketAction_UseSpecificIP", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_WelcomeMessage {
            get {
                return ResourceManager.GetString("ReadSocketAction_WelcomeMessage", resourceCulture);
            }
        }
        
        public static string ReadSocketAction_WriteTimeout {
            get {
                return ResourceManager.GetString("ReadSocketAction_WriteTimeout", resourceCulture);
            }
        }
        
        public static string ReadWriteSerialPortActionViewModelBase_IntegrationConnectionPortName {
            get {
                return ResourceManager.GetString("ReadWriteSerialPortActionViewModelBase_IntegrationConnectionPortName", resourceCulture);
            }
        }
        
        public static string ReadWriteSerialPortActionViewModelBase_UnableGetPortName {
            get {
                return ResourceManager.GetString("ReadWriteSerialPortActionViewModelBase_UnableGetPortName", resourceCulture);
            }
        }
        
        public static string Recent_BackstageView_NoItemsInstructions {
            get {
                return ResourceManager.GetString("Recent_BackstageView_NoItemsInstructions", resourceCulture);
            }
        }
        
        public static string Recent_BackstageView_Title {
            get {
                return ResourceManager.GetString("Recent_BackstageView_Title", resourceCulture);
            }
        }
        
        public static string Recent_ContentMenu_UnPinFromList {
            get {
                return ResourceManager.GetString("Recent_ContentMenu_UnPinFromList", resourceCulture);
            }
        }
        
        public static string Recent_ContextMenu_ClearList {
            get {
                return ResourceManager.GetString("Recent_ContextMenu_ClearList", resourceCulture);
            }
        }
        
        public static string Recent_ContextMenu_CopyPathToClipboard {
            get {
                return ResourceManager.GetString("Recent_ContextMenu_CopyPathToClipboard", resourceCulture);
            }
        }
        
        public static string Recent_ContextMenu_Open {
            get {
                return ResourceManager.GetString("Recent_ContextMenu_Open", resourceCulture);
            }
        }
        
        public static string Recent_ContextMenu_PinToList {
            get {
                return ResourceManager.GetString("Recent_ContextMenu_PinToList", resourceCulture);
            }
        }
        
        public static string Recent_ContextMenu_RemoveFromList {
            get {
                return ResourceManager.GetString("Recent_ContextMenu_RemoveFromList", resourceCulture);
            }
        }
        
        public static string Recent_StartView_NoItemsInstructions {
            get {
                return ResourceManager.GetString("Recent_StartView_NoItemsInstructions", resourceCulture);
            }
        }
        
        public static string Recent_StartView_Title {
            get {
                return ResourceManager.GetString("Recent_StartView_Title", resourceCulture);
            }
        }
        
        public static string Recent_Tooltip_PinToList {
            get {
                return ResourceManager.GetString("Recent_Tooltip_PinToList", resourceCulture);
            }
        }
        
        public static string Recent_Tooltip_UnpinFromList {
            get {
                return ResourceManager.GetString("Recent_Tooltip_UnpinFromList", resourceCulture);
            }
        }
        
        public static string RegExSymbol_AnyCharInSet {
            get {
                return ResourceManager.GetString("RegExSymbol_AnyCharInSet", resourceCulture);
            }
        }
        
        public static string RegExSymbol_AnyCharNotInSet {
            get {
                return ResourceManager.GetString("RegExSymbol_AnyCharNotInSet", resourceCulture);
            }
        }
        
        public static string RegExSymbol_AnySingleCharacter {
            get {
                return ResourceManager.GetString("RegExSymbol_AnySingleCharacter", resourceCulture);
            }
        }
        
        public static string RegExSymbol_BeginOfLine {
            get {
                return ResourceManager.GetString("RegExSymbol_BeginOfLine", resourceCulture);
            }
        }
        
        public static string RegExSymbol_EndOfLine {
            get {
                return ResourceManager.GetString("RegExSymbol_EndOfLine", resourceCulture);
            }
        }
        
        public static string RegExSymbol_EscapeSpecialChar {
            get {
                return ResourceManager.GetString("RegExSymbol_EscapeSpecialChar", resourceCulture);
            }
        }
        
        public static string RegExSymbol_FourDigitChar {
            get {
                return ResourceManager.GetString("RegExSymbol_FourDigitChar", resourceCulture);
            }
        }
        
        public static string RegExSymbol_LineBreak {
            get {
                return ResourceManager.GetString("RegExSymbol_LineBreak", resourceCulture);
            }
        }
        
        public static string RegExSymbol_NextCharIsLiteral {
            get {
                return ResourceManager.GetString("RegExSymbol_NextCharIsLiteral", resourceCulture);
            }
        }
        
        public static string RegExSymbol_OneOrMore {
            get {
                return ResourceManager.GetString("RegExSymbol_OneOrMore", resourceCulture);
            }
        }
        
        public static string RegExSymbol_Or {
            get {
                return ResourceManager.GetString("RegExSymbol_Or", resourceCulture);
            }
        }
        
        public static string RegExSymbol_TagExpression {
            get {
                return ResourceManager.GetString("RegExSymbol_TagExpression", resourceCulture);
            }
        }
        
        public static string RegExSymbol_TwoDigitChar {
            get {
                return ResourceManager.GetString("RegExSymbol_TwoDigitChar", resourceCulture);
            }
        }
        
        public static string RegExSymbol_ZeroOrMore {
            get {
                return ResourceManager.GetString("RegExSymbol_ZeroOrMore", resourceCulture);
            }
        }
        
        public static string SaveFileAction_LockedFileTimeout {
            get {
                return ResourceManager.GetString("SaveFileAction_LockedFileTimeout", resourceCulture);
            }
        }
        
        public static string SaveFileAction_SavedPathVariableName {
            get {
                return ResourceManager.GetString("SaveFileAction_SavedPathVariableName", resourceCulture);
            }
        }
        
        public static string SaveFileAction_SaveMethod_Append {
            get {
                return ResourceManager.GetString("SaveFileAction_SaveMethod_Append", resourceCulture);
            }
        }
        
        public static string SaveFileAction_SaveMethod_Replace {
            get {
                return ResourceManager.GetString("SaveFileAction_SaveMethod_Replace", resourceCulture);
            }
        }
        
        public static string SaveFileAction_SaveMethod_SerializedSuffix {
            get {
                return ResourceManager.GetString("SaveFileAction_SaveMethod_SerializedSuffix", resourceCulture);
            }
        }
        
        public static string SaveFileAction_SaveMethod_Timestamp {
            get {
                return ResourceManager.GetString("SaveFileAction_SaveMethod_Timestamp", resourceCulture);
            }
        }
        
        public static string SaveFileAction_SaveOption {
            get {
                return ResourceManager.GetString("SaveFileAction_SaveOption", resourceCulture);
            }
        }
        
        public static string SaveFileAction_SourceOption {
            get {
                return ResourceManager.GetString("SaveFileAction_SourceOption", resourceCulture);
            }
        }
        
        public static string SaveFileAction_SourceValueLabel {
            get {
                return ResourceManager.GetString("SaveFileAction_SourceValueLabel", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_AllMonths {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_AllMonths", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_AllWeekDays {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_AllWeekDays", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_LastDay {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_LastDay", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_AdvancedOptions {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_AdvancedOptions", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_Daily {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_Daily", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_Days {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_Days", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_ForADurationOf {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_ForADurationOf", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_Monthly {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_Monthly", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_Months {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_Months", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_On {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_On", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_Once {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_Once", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_RecurEvery {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_RecurEvery", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_RepeatEvery {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_RepeatEvery", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_RunAction {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_RunAction", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_ScheduleOptions {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_ScheduleOptions", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_Start {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_Start", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_StartImmediately {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_StartImmediately", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_StopAtEnd {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_StopAtEnd", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_Weekly {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_Weekly", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_ScheduleOption_WeeksOn {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_ScheduleOption_WeeksOn", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_SelectAll {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_SelectAll", resourceCulture);
            }
        }
        
        public static string ScheduledEventIntegration_SelectAtLeastOne {
            get {
                return ResourceManager.GetString("ScheduledEventIntegration_SelectAtLeastOne", resourceCulture);
            }
        }
        
        public static string ScheduleEventIntegration_10Minutes {
            get {
                return ResourceManager.GetString("ScheduleEventIntegration_10Minutes", resourceCulture);
            }
        }
        
        public static string ScheduleEventIntegration_12Hours {
            get {
                return ResourceManager.GetString("ScheduleEventIntegration_12Hours", resourceCulture);
            }
        }
        
        public static string ScheduleEventIntegration_15Minutes {
            get {
                return ResourceManager.GetString("ScheduleEventIntegration_15Minutes", resourceCulture);
            }
        }
        
        public static string ScheduleEventIntegration_1Day {
            get {
                return ResourceManager.GetString("ScheduleEventIntegration_1Day", resourceCulture);
            }
        }
        
        public static string ScheduleEventIntegration_1Hour {
            get {
                return ResourceManager.GetString("ScheduleEventIntegration_1Hour", resourceCulture);
            }
        }
        
        public static string ScheduleEventIntegration_1Minute {
            get {
                return ResourceManager.GetString("ScheduleEventIntegration_1Minute", resourceCulture);
            }
        }
        
        public static string ScheduleEventIntegration_30Minutes {
            get {
                return ResourceManager.GetString("ScheduleEventIntegration_30Minutes", resourceCulture);
            }
        }
    }
}
