namespace Seagull.Administration.Module.Security.Properties {
    using System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Seagull.Administration.Module.Security.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Action {
            get {
                return ResourceManager.GetString("Action", resourceCulture);
            }
        }

        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }

        public static string AllApplications {
            get {
                return ResourceManager.GetString("AllApplications", resourceCulture);
            }
        }

        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }

        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        public static string CheckAll {
            get {
                return ResourceManager.GetString("CheckAll", resourceCulture);
            }
        }

        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }

        public static string CloseParen {
            get {
                return ResourceManager.GetString("CloseParen", resourceCulture);
            }
        }

        public static string Domain {
            get {
                return ResourceManager.GetString("Domain", resourceCulture);
            }
        }

        public static string EffectivePermissions_AllowedHeader {
            get {
                return ResourceManager.GetString("EffectivePermissions_AllowedHeader", resourceCulture);
            }
        }

        public static string EffectivePermissionsView_GroupUserName {
            get {
                return ResourceManager.GetString("EffectivePermissionsView_GroupUserName", resourceCulture);
            }
        }

        public static string EffectivePermissionsView_Header {
            get {
                return ResourceManager.GetString("EffectivePermissionsView_Header", resourceCulture);
            }
        }

        public static string EffectivePermissionsViewModel_DisplayName {
            get {
                return ResourceManager.GetString("EffectivePermissionsViewModel_DisplayName", resourceCulture);
            }
        }

        public static string FeatureUnavailableNoSystemDb {
            get {
                return ResourceManager.GetString("FeatureUnavailableNoSystemDb", resourceCulture);
            }
        }

        public static string FunctionalityNotAvailableNoSecurity {
            get {
                return ResourceManager.GetString("FunctionalityNotAvailableNoSecurity", resourceCulture);
            }
        }

        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }

        public static string LabelSuffix {
            get {
                return ResourceManager.GetString("LabelSuffix", resourceCulture);
            }
        }

        public static string LimitedPermissions {
            get {
                return ResourceManager.GetString("LimitedPermissions", resourceCulture);
            }
        }

        public static string Local {
            get {
                return ResourceManager.GetString("Local", resourceCulture);
            }
        }

        public static string Logging {
            get {
                return ResourceManager.GetString("Logging", resourceCulture);
            }
        }

        public static string NewEncryptionKeyView_Comments {
            get {
                return ResourceManager.GetString("NewEncryptionKeyView_Comments", resourceCulture);
            }
        }

        public static string NewEncryptionKeyView_NewKey {
            get {
                return ResourceManager.GetString("NewEncryptionKeyView_NewKey", resourceCulture);
            }
        }

        public static string NewEncryptionKeyViewModel_DisplayName {
            get {
                return ResourceManager.GetString("NewEncryptionKeyViewModel_DisplayName", resourceCulture);
            }
        }

        public static string NewEncryptionKeyViewModel_ValidateKey_KeyAlreadyDefined {
            get {
                return ResourceManager.GetString("NewEncryptionKeyViewModel_ValidateKey_KeyAlreadyDefined", resourceCulture);
            }
        }

        public static string NewEncryptionKeyViewModel_ValidateKey_KeyRequired {
            get {
                return ResourceManager.GetString("NewEncryptionKeyViewModel_ValidateKey_KeyRequired", resourceCulture);
            }
        }

        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

        public static string Only {
            get {
                return ResourceManager.GetString("Only", resourceCulture);
            }
        }

        public static string OpenParen {
            get {
                return ResourceManager.GetString("OpenParen", resourceCulture);
            }
        }

        public static string Permissions_ContextMenu_AllowAll {
            get {
                return ResourceManager.GetString("Permissions_ContextMenu_AllowAll", resourceCulture);
            }
        }

        public static string Permissions_ContextMenu_DenyAll {
            get {
                return ResourceManager.GetString("Permissions_ContextMenu_DenyAll", resourceCulture);
            }
        }

        public static string Permissions_ContextMenu_EffectivePermissions {
            get {
                return ResourceManager.GetString("Permissions_ContextMenu_EffectivePermissions", resourceCulture);
            }
        }

        public static string Permissions_ContextMenu_ResetToDefaults {
            get {
                return ResourceManager.GetString("Permissions_ContextMenu_ResetToDefaults", resourceCulture);
            }
        }

        public static string Permissions_DataGrid_Header_Allow {
            get {
                return ResourceManager.GetString("Permissions_DataGrid_Header_Allow", resourceCulture);
            }
        }

        public static string Permissions_DataGrid_Header_Deny {
            get {
                return ResourceManager.GetString("Permissions_DataGrid_Header_Deny", resourceCulture);
            }
        }

        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }

        public static string SearchUsers {
            get {
                return ResourceManager.GetString("SearchUsers", resourceCulture);
            }
        }

        public static string Security_GeneralException_Save {
            get {
                return ResourceManager.GetString("Security_GeneralException_Save", resourceCulture);
            }
        }

        public static string Security_UnauthorizedAccessException_Save {
            get {
                return ResourceManager.GetString("Security_UnauthorizedAccessException_Save", resourceCulture);
            }
        }

        public static string SecurityEncryptionView_CommentsHeader {
            get {
                return ResourceManager.GetString("SecurityEncryptionView_CommentsHeader", resourceCulture);
            }
        }

        public static string SecurityEncryptionView_DateCreatedHeader {
            get {
                return ResourceManager.GetString("SecurityEncryptionView_DateCreatedHeader", resourceCulture);
            }
        }

        public static string SecurityEncryptionView_DeleteKey {
            get {
                return ResourceManager.GetString("SecurityEncryptionView_DeleteKey", resourceCulture);
            }
        }

        public static string SecurityEncryptionView_EncryptDocuments {
            get {
                return ResourceManager.GetString("SecurityEncryptionView_EncryptDocuments", resourceCulture);
            }
        }

        public static string SecurityEncryptionView_EncryptionKeyLabel {
            get {
                return ResourceManager.GetString("SecurityEncryptionView_EncryptionKeyLabel", resourceCulture);
            }
        }

        public static string SecurityEncryptionView_KeyHeader {
            get {
                return ResourceManager.GetString("SecurityEncryptionView_KeyHeader", resourceCulture);
            }
        }

        public static string SecurityEncryptionView_ModifyKey {
            get {
                return ResourceManager.GetString("SecurityEncryptionView_ModifyKey", resourceCulture);
            }
        }

        public static string SecurityEncryptionView_WarningPanelContent {
            get {
                return ResourceManager.GetString("SecurityEncryptionView_WarningPanelContent", resourceCulture);
            }
        }

        public static string SecurityEncryptionViewModel_DeleteActiveKey {
            get {
                return ResourceManager.GetString("SecurityEncryptionViewModel_DeleteActiveKey", resourceCulture);
            }
        }

        public static string SecurityEncryptionViewModel_DisplayName {
            get {
                return ResourceManager.GetString("SecurityEncryptionViewModel_DisplayName", resourceCulture);
            }
        }

        public static string SecurityEncryptionViewModel_SortKey {
            get {
                return ResourceManager.GetString("SecurityEncryptionViewModel_SortKey", resourceCulture);
            }
        }

        public static string SecurityLoggingViewModel_DisplayName {
            get {
                return ResourceManager.GetString("SecurityLoggingViewModel_DisplayName", resourceCulture);
            }
        }

        public static string SecurityLoggingViewModel_ListCaption {
            get {
                return ResourceManager.GetString("SecurityLoggingViewModel_ListCaption", resourceCulture);
            }
        }

        public static string SecurityLoggingViewModel_SortKey {
            get {
                return ResourceManager.GetString("SecurityLoggingViewModel_SortKey", resourceCulture);
            }
        }

        public static string SecurityPermissionsView_AllowLoginOverride {
            get {
                return ResourceManager.GetString("SecurityPermissionsView_AllowLoginOverride", resourceCulture);
            }
        }

        public static string SecurityPermissionsView_PermissionsFor {
            get {
                return ResourceManager.GetString("SecurityPermissionsView_PermissionsFor", resourceCulture);
            }
        }

        public static string SecurityPermissionsView_UsersAndGroups {
            get {
                return ResourceManager.GetString("SecurityPermissionsView_UsersAndGroups", resourceCulture);
            }
        }

        public static string SecurityPermissionsViewModel_DisplayName {
            get {
                return ResourceManager.GetString("SecurityPermissionsViewModel_DisplayName", resourceCulture);
            }
        }

        public static string SecurityPermissionsViewModel_NotifyAndRemoveSecurityPrincipal {
            get {
                return ResourceManager.GetString("SecurityPermissionsViewModel_NotifyAndRemoveSecurityPrincipal", resourceCulture);
            }
        }

        public static string SecurityPermissionsViewModel_SortKey {
            get {
                return ResourceManager.GetString("SecurityPermissionsViewModel_SortKey", resourceCulture);
            }
        }

        public static string SecurityPrincipalViewModel_DisplayName_Format {
            get {
                return ResourceManager.GetString("SecurityPrincipalViewModel_DisplayName_Format", resourceCulture);
            }
        }

        public static string SecuritySignaturesViewModel_DisplayName {
            get {
                return ResourceManager.GetString("SecuritySignaturesViewModel_DisplayName", resourceCulture);
            }
        }

        public static string SecuritySignaturesViewModel_ListCaption {
            get {
                return ResourceManager.GetString("SecuritySignaturesViewModel_ListCaption", resourceCulture);
            }
        }

        public static string SecuritySignaturesViewModel_SortKey {
            get {
                return ResourceManager.GetString("SecuritySignaturesViewModel_SortKey", resourceCulture);
            }
        }

        public static string SecurityStorageView_DenyAccess {
            get {
                return ResourceManager.GetString("SecurityStorageView_DenyAccess", resourceCulture);
            }
        }

        public static string SecurityStorageView_ErrorHandlingHeader {
            get {
                return ResourceManager.GetString("SecurityStorageView_ErrorHandlingHeader", resourceCulture);
            }
        }

        public static string SecurityStorageView_FileName {
            get {
                return ResourceManager.GetString("SecurityStorageView_FileName", resourceCulture);
            }
        }

        public static string SecurityStorageView_IsSecurityEnabled {
            get {
                return ResourceManager.GetString("SecurityStorageView_IsSecurityEnabled", resourceCulture);
            }
        }

        public static string SecurityStorageView_SecurityStorageHeader {
            get {
                return ResourceManager.GetString("SecurityStorageView_SecurityStorageHeader", resourceCulture);
            }
        }

        public static string SecurityStorageView_SettingsNotAccessible {
            get {
                return ResourceManager.GetString("SecurityStorageView_SettingsNotAccessible", resourceCulture);
            }
        }

        public static string SecurityStorageView_Setup {
            get {
                return ResourceManager.GetString("SecurityStorageView_Setup", resourceCulture);
            }
        }

        public static string SecurityStorageView_SharedFile {
            get {
                return ResourceManager.GetString("SecurityStorageView_SharedFile", resourceCulture);
            }
        }

        public static string SecurityStorageView_UseCached {
            get {
                return ResourceManager.GetString("SecurityStorageView_UseCached", resourceCulture);
            }
        }

        public static string SecurityStorageView_UseLocalFileStorage {
            get {
                return ResourceManager.GetString("SecurityStorageView_UseLocalFileStorage", resourceCulture);
            }
        }

        public static string SecurityStorageViewModel_CreateFile {
            get {
                return ResourceManager.GetString("SecurityStorageViewModel_CreateFile", resourceCulture);
            }
        }

        public static string SecurityStorageViewModel_DisplayName {
            get {
                return ResourceManager.GetString("SecurityStorageViewModel_DisplayName", resourceCulture);
            }
        }

        public static string SecurityStorageViewModel_SharedFileBrowse_Description {
            get {
                return ResourceManager.GetString("SecurityStorageViewModel_SharedFileBrowse_Description", resourceCulture);
            }
        }

        public static string SecurityStorageViewModel_SortKey {
            get {
                return ResourceManager.GetString("SecurityStorageViewModel_SortKey", resourceCulture);
            }
        }

        public static string SecurityStorageViewModel_ValidateSharedStorageFileName_FileCreateError {
            get {
                return ResourceManager.GetString("SecurityStorageViewModel_ValidateSharedStorageFileName_FileCreateError", resourceCulture);
            }
        }

        public static string SecurityStorageViewModel_ValidateSharedStorageFileName_FileLoadError {
            get {
                return ResourceManager.GetString("SecurityStorageViewModel_ValidateSharedStorageFileName_FileLoadError", resourceCulture);
            }
        }

        public static string SecurityStorageViewModel_ValidateSharedStorageFileName_FileNameRequired {
            get {
                return ResourceManager.GetString("SecurityStorageViewModel_ValidateSharedStorageFileName_FileNameRequired", resourceCulture);
            }
        }

        public static string SystemDatabase {
            get {
                return ResourceManager.GetString("SystemDatabase", resourceCulture);
            }
        }

        public static string SystemDatabaseWizard {
            get {
                return ResourceManager.GetString("SystemDatabaseWizard", resourceCulture);
            }
        }

        public static string SystemDbConnectionError {
            get {
                return ResourceManager.GetString("SystemDbConnectionError", resourceCulture);
            }
        }

        public static string SystemDbConnectionErrorForLogging {
            get {
                return ResourceManager.GetString("SystemDbConnectionErrorForLogging", resourceCulture);
            }
        }

        public static string SystemDbDoesNotExist {
            get {
                return ResourceManager.GetString("SystemDbDoesNotExist", resourceCulture);
            }
        }

        public static string SystemDbDoesNotExist2 {
            get {
                return ResourceManager.GetString("SystemDbDoesNotExist2", resourceCulture);
            }
        }

        public static string UncheckAll {
            get {
                return ResourceManager.GetString("UncheckAll", resourceCulture);
            }
        }

        public static string UserSearchView_Location {
            get {
                return ResourceManager.GetString("UserSearchView_Location", resourceCulture);
            }
        }

        public static string UserSearchView_SearchHeader {
            get {
                return ResourceManager.GetString("UserSearchView_SearchHeader", resourceCulture);
            }
        }

        public static string UserSearchView_SelectUsers {
            get {
                return ResourceManager.GetString("UserSearchView_SelectUsers", resourceCulture);
            }
        }

        public static string UserSearchView_UserOrGroupName {
            get {
                return ResourceManager.GetString("UserSearchView_UserOrGroupName", resourceCulture);
            }
        }

        public static string UserSearchViewModel_DisplayName {
            get {
                return ResourceManager.GetString("UserSearchViewModel_DisplayName", resourceCulture);
            }
        }
    }
}
