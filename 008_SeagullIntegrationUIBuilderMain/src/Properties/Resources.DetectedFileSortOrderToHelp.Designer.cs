namespace Seagull.IntegrationUI.Builder.Main.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        public static string DetectedFileSortOrder_ToolTipMenuSortOrder {
            get {
                return ResourceManager.GetString("DetectedFileSortOrder_ToolTipMenuSortOrder", resourceCulture);
            }
        }
        
        public static string DetectionOptions_SectionTitle {
            get {
                return ResourceManager.GetString("DetectionOptions_SectionTitle", resourceCulture);
            }
        }
        
        public static string DisconnectedStreamDataEvent_DisplayName_ForSocket {
            get {
                return ResourceManager.GetString("DisconnectedStreamDataEvent_DisplayName_ForSocket", resourceCulture);
            }
        }
        
        public static string EditIsAnyOfConditionOperandsDialogView_Title {
            get {
                return ResourceManager.GetString("EditIsAnyOfConditionOperandsDialogView_Title", resourceCulture);
            }
        }
        
        public static string EditPage_OptionsPageName_Actions {
            get {
                return ResourceManager.GetString("EditPage_OptionsPageName_Actions", resourceCulture);
            }
        }
        
        public static string EditPage_OptionsPageName_Variables {
            get {
                return ResourceManager.GetString("EditPage_OptionsPageName_Variables", resourceCulture);
            }
        }
        
        public static string EditPage_Properties {
            get {
                return ResourceManager.GetString("EditPage_Properties", resourceCulture);
            }
        }
        
        public static string EditPage_Test {
            get {
                return ResourceManager.GetString("EditPage_Test", resourceCulture);
            }
        }
        
        public static string EditPage_Welcome {
            get {
                return ResourceManager.GetString("EditPage_Welcome", resourceCulture);
            }
        }
        
        public static string EditPageTitle {
            get {
                return ResourceManager.GetString("EditPageTitle", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_AttachmentInputEncoding {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_AttachmentInputEncoding", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_Attachments {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_Attachments", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_BodyFileName {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_BodyFileName", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_Delete {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_Delete", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_EmailBody {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_EmailBody", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_ForwardAndDelete {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_ForwardAndDelete", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_InboxOption_CheckInboxEvery {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_InboxOption_CheckInboxEvery", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_InboxOption_ContentSource {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_InboxOption_ContentSource", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_InboxOption_ForwardEMailTo {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_InboxOption_ForwardEMailTo", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_InboxOption_InboxSettings {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_InboxOption_InboxSettings", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_InboxOption_SaveAttachments {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_InboxOption_SaveAttachments", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_InboxOption_SaveBody {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_InboxOption_SaveBody", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_InboxOption_Subject {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_InboxOption_Subject", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_InboxOption_WhenMailArrives {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_InboxOption_WhenMailArrives", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_CanceledByUser {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_CanceledByUser", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_CanceledStatus {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_CanceledStatus", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_CancelingStatus {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_CancelingStatus", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_CancelProcess {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_CancelProcess", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_CheckingSentMessage {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_CheckingSentMessage", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_CloseDialog {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_CloseDialog", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_ConnectingPop3Server {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_ConnectingPop3Server", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_ConnectingSmtpServer {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_ConnectingSmtpServer", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_Failed {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_Failed", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_FailedStatus {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_FailedStatus", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_Header_Description {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_Header_Description", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_Header_Messages {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_Header_Messages", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_Header_Status {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_Header_Status", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_LoggingSmtpServer {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_LoggingSmtpServer", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_SendingTestMessage {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_SendingTestMessage", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_SucceededStatus {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_SucceededStatus", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_Success {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_Success", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_TestingStatus {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_TestingStatus", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_Title {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_Title", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MailSetupTest_Tooltip_ShowMessageDetails {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MailSetupTest_Tooltip_ShowMessageDetails", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MessageDialog_Close {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MessageDialog_Close", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_MessageDialog_Title {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_MessageDialog_Title", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_OptionsViewName_EmailDetection {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_OptionsViewName_EmailDetection", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_OptionsViewName_Setup {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_OptionsViewName_Setup", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_OverwriteFileOperation {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_OverwriteFileOperation", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_OverwriteFileOperation_Failed {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_OverwriteFileOperation_Failed", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_OverwriteFileOperation_Replace {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_OverwriteFileOperation_Replace", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_OverwriteFileOperation_SerializedSuffix {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_OverwriteFileOperation_SerializedSuffix", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_OverwriteFileOperation_Timestamp {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_OverwriteFileOperation_Timestamp", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_RunActionsUsingAttachmentContent {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_RunActionsUsingAttachmentContent", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_RunActionsUsingEmailBody {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_RunActionsUsingEmailBody", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_AdvancedOptions {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_AdvancedOptions", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_EmailAddress {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_EmailAddress", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_IncomingServerOptions {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_IncomingServerOptions", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_LogonSettings {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_LogonSettings", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_MailFrom {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_MailFrom", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_MailServer {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_MailServer", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_NetworkSettings {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_NetworkSettings", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_OutgoingServerOptions {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_OutgoingServerOptions", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_PortPOP3 {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_PortPOP3", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_PortSMTP {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_PortSMTP", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_RequireAuthentication {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_RequireAuthentication", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_ResetToDefaults {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_ResetToDefaults", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_Seconds {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_Seconds", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_SpecifyLogonSettings {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_SpecifyLogonSettings", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_Test {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_Test", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_Test2 {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_Test2", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_Timeout {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_Timeout", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_UseIncomingSettings {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_UseIncomingSettings", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_SetupOption_UseSSLAuthentications {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_SetupOption_UseSSLAuthentications", resourceCulture);
            }
        }
        
        public static string EmailTriggerIntegration_UseEmailAttachmentContentEncoding {
            get {
                return ResourceManager.GetString("EmailTriggerIntegration_UseEmailAttachmentContentEncoding", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string EventData_SoapMessage {
            get {
                return ResourceManager.GetString("EventData_SoapMessage", resourceCulture);
            }
        }
        
        public static string FileAction_Delete {
            get {
                return ResourceManager.GetString("FileAction_Delete", resourceCulture);
            }
        }
        
        public static string FileAction_DestinationOptions {
            get {
                return ResourceManager.GetString("FileAction_DestinationOptions", resourceCulture);
            }
        }
        
        public static string FileAction_FileOptions {
            get {
                return ResourceManager.GetString("FileAction_FileOptions", resourceCulture);
            }
        }
        
        public static string FileAction_Move {
            get {
                return ResourceManager.GetString("FileAction_Move", resourceCulture);
            }
        }
        
        public static string FileAction_NewFolder {
            get {
                return ResourceManager.GetString("FileAction_NewFolder", resourceCulture);
            }
        }
        
        public static string FileAction_None {
            get {
                return ResourceManager.GetString("FileAction_None", resourceCulture);
            }
        }
        
        public static string FileAction_Overwrite {
            get {
                return ResourceManager.GetString("FileAction_Overwrite", resourceCulture);
            }
        }
        
        public static string FileAction_Rename {
            get {
                return ResourceManager.GetString("FileAction_Rename", resourceCulture);
            }
        }
        
        public static string FileAction_SourceOptions {
            get {
                return ResourceManager.GetString("FileAction_SourceOptions", resourceCulture);
            }
        }
        
        public static string FileFolderOptions_FileAge {
            get {
                return ResourceManager.GetString("FileFolderOptions_FileAge", resourceCulture);
            }
        }
        
        public static string FileFolderOptions_FilesToScan {
            get {
                return ResourceManager.GetString("FileFolderOptions_FilesToScan", resourceCulture);
            }
        }
        
        public static string FileFolderOptions_FolderToScan {
            get {
                return ResourceManager.GetString("FileFolderOptions_FolderToScan", resourceCulture);
            }
        }
        
        public static string FileFolderOptions_IncludeSubFolders {
            get {
                return ResourceManager.GetString("FileFolderOptions_IncludeSubFolders", resourceCulture);
            }
        }
        
        public static string FileFolderOptions_LockedFileTimeout {
            get {
                return ResourceManager.GetString("FileFolderOptions_LockedFileTimeout", resourceCulture);
            }
        }
        
        public static string FileFolderOptions_MaximumFileSize {
            get {
                return ResourceManager.GetString("FileFolderOptions_MaximumFileSize", resourceCulture);
            }
        }
        
        public static string FileFolderOptions_MinimumFileSize {
            get {
                return ResourceManager.GetString("FileFolderOptions_MinimumFileSize", resourceCulture);
            }
        }
        
        public static string FileFolderOptions_MultipleServerScanning {
            get {
                return ResourceManager.GetString("FileFolderOptions_MultipleServerScanning", resourceCulture);
            }
        }
        
        public static string FileFolderOptions_ScanMethod {
            get {
                return ResourceManager.GetString("FileFolderOptions_ScanMethod", resourceCulture);
            }
        }
        
        public static string FileFolderOptions_ScanMethod_Notification {
            get {
                return ResourceManager.GetString("FileFolderOptions_ScanMethod_Notification", resourceCulture);
            }
        }
        
        public static string FileFolderOptions_ScanMethod_NotificationPolling {
            get {
                return ResourceManager.GetString("FileFolderOptions_ScanMethod_NotificationPolling", resourceCulture);
            }
        }
        
        public static string FileFolderOptions_ScanMethod_Polling {
            get {
                return ResourceManager.GetString("FileFolderOptions_ScanMethod_Polling", resourceCulture);
            }
        }
        
        public static string FileFolderOptions_ScanMethod_PollingInterval {
            get {
                return ResourceManager.GetString("FileFolderOptions_ScanMethod_PollingInterval", resourceCulture);
            }
        }
        
        public static string FilePage_Exit {
            get {
                return ResourceManager.GetString("FilePage_Exit", resourceCulture);
            }
        }
        
        public static string FilePage_Help {
            get {
                return ResourceManager.GetString("FilePage_Help", resourceCulture);
            }
        }
        
        public static string FilePage_New {
            get {
                return ResourceManager.GetString("FilePage_New", resourceCulture);
            }
        }
        
        public static string FilePage_Open {
            get {
                return ResourceManager.GetString("FilePage_Open", resourceCulture);
            }
        }
        
        public static string FilePage_Options {
            get {
                return ResourceManager.GetString("FilePage_Options", resourceCulture);
            }
        }
        
        public static string FilePage_Save {
            get {
                return ResourceManager.GetString("FilePage_Save", resourceCulture);
            }
        }
        
        public static string FilePage_SaveAs {
            get {
                return ResourceManager.GetString("FilePage_SaveAs", resourceCulture);
            }
        }
        
        public static string FilePageTitle {
            get {
                return ResourceManager.GetString("FilePageTitle", resourceCulture);
            }
        }
        
        public static string FileSystem_AmazonS3 {
            get {
                return ResourceManager.GetString("FileSystem_AmazonS3", resourceCulture);
            }
        }
        
        public static string FileSystem_BrowseFolder {
            get {
                return ResourceManager.GetString("FileSystem_BrowseFolder", resourceCulture);
            }
        }
        
        public static string FileSystem_ComputerNetwork {
            get {
                return ResourceManager.GetString("FileSystem_ComputerNetwork", resourceCulture);
            }
        }
        
        public static string FileSystem_Dropbox {
            get {
                return ResourceManager.GetString("FileSystem_Dropbox", resourceCulture);
            }
        }
        
        public static string FileSystem_FileEncoding {
            get {
                return ResourceManager.GetString("FileSystem_FileEncoding", resourceCulture);
            }
        }
        
        public static string FileSystem_FileName {
            get {
                return ResourceManager.GetString("FileSystem_FileName", resourceCulture);
            }
        }
        
        public static string FileSystem_FileNameOrFolder {
            get {
                return ResourceManager.GetString("FileSystem_FileNameOrFolder", resourceCulture);
            }
        }
        
        public static string FileSystem_FileStorageSite {
            get {
                return ResourceManager.GetString("FileSystem_FileStorageSite", resourceCulture);
            }
        }
        
        public static string FileSystem_Folder {
            get {
                return ResourceManager.GetString("FileSystem_Folder", resourceCulture);
            }
        }
        
        public static string FileSystem_FTP {
            get {
                return ResourceManager.GetString("FileSystem_FTP", resourceCulture);
            }
        }
        
        public static string FileSystem_Librarian {
            get {
                return ResourceManager.GetString("FileSystem_Librarian", resourceCulture);
            }
        }
        
        public static string FileSystem_OneDrive {
            get {
                return ResourceManager.GetString("FileSystem_OneDrive", resourceCulture);
            }
        }
        
        public static string FileSystem_SecureFTP {
            get {
                return ResourceManager.GetString("FileSystem_SecureFTP", resourceCulture);
            }
        }
        
        public static string FileSystem_UnknownAccount {
            get {
                return ResourceManager.GetString("FileSystem_UnknownAccount", resourceCulture);
            }
        }
        
        public static string FileSystem_WebDav {
            get {
                return ResourceManager.GetString("FileSystem_WebDav", resourceCulture);
            }
        }
        
        public static string FileSystemAddNew {
            get {
                return ResourceManager.GetString("FileSystemAddNew", resourceCulture);
            }
        }
        
        public static string FileSystenView_Options {
            get {
                return ResourceManager.GetString("FileSystenView_Options", resourceCulture);
            }
        }
        
        public static string FileTriggerIntegration_FileAction_Label {
            get {
                return ResourceManager.GetString("FileTriggerIntegration_FileAction_Label", resourceCulture);
            }
        }
        
        public static string FileTriggerIntegration_FileAction_MoveToFolder {
            get {
                return ResourceManager.GetString("FileTriggerIntegration_FileAction_MoveToFolder", resourceCulture);
            }
        }
        
        public static string FileTriggerIntegration_FileAction_Rename_FileOperation_Replace {
            get {
                return ResourceManager.GetString("FileTriggerIntegration_FileAction_Rename_FileOperation_Replace", resourceCulture);
            }
        }
        
        public static string FileTriggerIntegration_FileAction_Rename_FileOperation_Serialize {
            get {
                return ResourceManager.GetString("FileTriggerIntegration_FileAction_Rename_FileOperation_Serialize", resourceCulture);
            }
        }
        
        public static string FileTriggerIntegration_FileAction_Rename_FileOperation_Timestamp {
            get {
                return ResourceManager.GetString("FileTriggerIntegration_FileAction_Rename_FileOperation_Timestamp", resourceCulture);
            }
        }
        
        public static string FileTriggerIntegration_FileAction_RenameExtension {
            get {
                return ResourceManager.GetString("FileTriggerIntegration_FileAction_RenameExtension", resourceCulture);
            }
        }
        
        public static string FileTriggerIntegration_FileActionMove_SpecifyFolderToolTip {
            get {
                return ResourceManager.GetString("FileTriggerIntegration_FileActionMove_SpecifyFolderToolTip", resourceCulture);
            }
        }
        
        public static string FileTriggerIntegration_InputEncoding {
            get {
                return ResourceManager.GetString("FileTriggerIntegration_InputEncoding", resourceCulture);
            }
        }
        
        public static string FileTriggerIntegration_OptionsPageName_FileDetection {
            get {
                return ResourceManager.GetString("FileTriggerIntegration_OptionsPageName_FileDetection", resourceCulture);
            }
        }
        
        public static string FileTriggerIntegration_ScanFolder {
            get {
                return ResourceManager.GetString("FileTriggerIntegration_ScanFolder", resourceCulture);
            }
        }
        
        public static string FileTriggerIntegration_SectionTitle_FailureOptions {
            get {
                return ResourceManager.GetString("FileTriggerIntegration_SectionTitle_FailureOptions", resourceCulture);
            }
        }
        
        public static string FileTriggerIntegration_SectionTitle_SuccessOptions {
            get {
                return ResourceManager.GetString("FileTriggerIntegration_SectionTitle_SuccessOptions", resourceCulture);
            }
        }
        
        public static string FileTriggerIntegration_WizardMessage_ScanFolder {
            get {
                return ResourceManager.GetString("FileTriggerIntegration_WizardMessage_ScanFolder", resourceCulture);
            }
        }
        
        public static string ForEachRecordAction_DatabaseFields {
            get {
                return ResourceManager.GetString("ForEachRecordAction_DatabaseFields", resourceCulture);
            }
        }
        
        public static string ForEAchRecordAction_FieldPostfix {
            get {
                return ResourceManager.GetString("ForEAchRecordAction_FieldPostfix", resourceCulture);
            }
        }
        
        public static string ForEAchRecordAction_FieldPrefix {
            get {
                return ResourceManager.GetString("ForEAchRecordAction_FieldPrefix", resourceCulture);
            }
        }
        
        public static string ForEachRecordAction_FieldsDescription {
            get {
                return ResourceManager.GetString("ForEachRecordAction_FieldsDescription", resourceCulture);
            }
        }
        
        public static string ForEachRecordAction_RecordSetSource {
            get {
                return ResourceManager.GetString("ForEachRecordAction_RecordSetSource", resourceCulture);
            }
        }
        
        public static string ForEachRecordAction_UseDBIntegrationRecordSet {
            get {
                return ResourceManager.GetString("ForEachRecordAction_UseDBIntegrationRecordSet", resourceCulture);
            }
        }
        
        public static string ForEachRecordAction_UseVariable {
            get {
                return ResourceManager.GetString("ForEachRecordAction_UseVariable", resourceCulture);
            }
        }
        
        public static string ForLoopActionGroup_ChangeDuplicatedIterationVariable {
            get {
                return ResourceManager.GetString("ForLoopActionGroup_ChangeDuplicatedIterationVariable", resourceCulture);
            }
        }
        
        public static string ForLoopActionGroup_Decrement {
            get {
                return ResourceManager.GetString("ForLoopActionGroup_Decrement", resourceCulture);
            }
        }
        
        public static string ForLoopActionGroup_DecrementValue {
            get {
                return ResourceManager.GetString("ForLoopActionGroup_DecrementValue", resourceCulture);
            }
        }
        
        public static string ForLoopActionGroup_EndValue {
            get {
                return ResourceManager.GetString("ForLoopActionGroup_EndValue", resourceCulture);
            }
        }
        
        public static string ForLoopActionGroup_Increment {
            get {
                return ResourceManager.GetString("ForLoopActionGroup_Increment", resourceCulture);
            }
        }
        
        public static string ForLoopActionGroup_IncrementValue {
            get {
                return ResourceManager.GetString("ForLoopActionGroup_IncrementValue", resourceCulture);
            }
        }
        
        public static string ForLoopActionGroup_IterationNameValidation_Duplicated {
            get {
                return ResourceManager.GetString("ForLoopActionGroup_IterationNameValidation_Duplicated", resourceCulture);
            }
        }
        
        public static string ForLoopActionGroup_Options {
            get {
                return ResourceManager.GetString("ForLoopActionGroup_Options", resourceCulture);
            }
        }
        
        public static string ForLoopActionGroup_StartValue {
            get {
                return ResourceManager.GetString("ForLoopActionGroup_StartValue", resourceCulture);
            }
        }
        
        public static string ForLoopActionGroup_VariableName {
            get {
                return ResourceManager.GetString("ForLoopActionGroup_VariableName", resourceCulture);
            }
        }
        
        public static string GotoAction_GotoOptions {
            get {
                return ResourceManager.GetString("GotoAction_GotoOptions", resourceCulture);
            }
        }
        
        public static string GotoAction_Mode_Break {
            get {
                return ResourceManager.GetString("GotoAction_Mode_Break", resourceCulture);
            }
        }
        
        public static string GotoAction_Mode_Continue {
            get {
                return ResourceManager.GetString("GotoAction_Mode_Continue", resourceCulture);
            }
        }
        
        public static string GotoAction_Mode_SpecifySelectCase {
            get {
                return ResourceManager.GetString("GotoAction_Mode_SpecifySelectCase", resourceCulture);
            }
        }
        
        public static string GotoAction_Mode_SpecifyTargetAction {
            get {
                return ResourceManager.GetString("GotoAction_Mode_SpecifyTargetAction", resourceCulture);
            }
        }
        
        public static string GotoAction_ModesLabel {
            get {
                return ResourceManager.GetString("GotoAction_ModesLabel", resourceCulture);
            }
        }
        
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        public static string Help_AboutDialogText {
            get {
                return ResourceManager.GetString("Help_AboutDialogText", resourceCulture);
            }
        }
        
        public static string Help_ActivateBT_Body {
            get {
                return ResourceManager.GetString("Help_ActivateBT_Body", resourceCulture);
            }
        }
        
        public static string Help_ActivateBT_Title {
            get {
                return ResourceManager.GetString("Help_ActivateBT_Title", resourceCulture);
            }
        }
        
        public static string Help_Activation_Title {
            get {
                return ResourceManager.GetString("Help_Activation_Title", resourceCulture);
            }
        }
        
        public static string Help_ApplicationDescription {
            get {
                return ResourceManager.GetString("Help_ApplicationDescription", resourceCulture);
            }
        }
        
        public static string Help_ContactUs_Body {
            get {
                return ResourceManager.GetString("Help_ContactUs_Body", resourceCulture);
            }
        }
        
        public static string Help_ContactUs_Title {
            get {
                return ResourceManager.GetString("Help_ContactUs_Title", resourceCulture);
            }
        }
        
        public static string Help_GettingStarted_Body {
            get {
                return ResourceManager.GetString("Help_GettingStarted_Body", resourceCulture);
            }
        }
        
        public static string Help_GettingStarted_Title {
            get {
                return ResourceManager.GetString("Help_GettingStarted_Title", resourceCulture);
            }
        }
        
        public static string Help_HelpUsHelpYou_Body {
            get {
                return ResourceManager.GetString("Help_HelpUsHelpYou_Body", resourceCulture);
            }
        }
        
        public static string Help_HelpUsHelpYou_Title {
            get {
                return ResourceManager.GetString("Help_HelpUsHelpYou_Title", resourceCulture);
            }
        }
        
        public static string Help_IntegrationBuilderHelp_Body {
            get {
                return ResourceManager.GetString("Help_IntegrationBuilderHelp_Body", resourceCulture);
            }
        }
        
        public static string Help_IntegrationBuilderHelp_Title {
            get {
                return ResourceManager.GetString("Help_IntegrationBuilderHelp_Title", resourceCulture);
            }
        }
        
        public static string Help_RegisterOnWeb_Body {
            get {
                return ResourceManager.GetString("Help_RegisterOnWeb_Body", resourceCulture);
            }
        }
    }
}
