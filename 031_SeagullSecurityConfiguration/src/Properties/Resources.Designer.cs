namespace Seagull.Security.Configuration.Properties
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(), global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Seagull.Security.Configuration.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string _Action
        {
            get
            {
                return ResourceManager.GetString("_Action", resourceCulture);
            }
        }

        internal static string _Allow
        {
            get
            {
                return ResourceManager.GetString("_Allow", resourceCulture);
            }
        }

        internal static string _AllowAll
        {
            get
            {
                return ResourceManager.GetString("_AllowAll", resourceCulture);
            }
        }

        internal static string _Allowed
        {
            get
            {
                return ResourceManager.GetString("_Allowed", resourceCulture);
            }
        }

        internal static string _Application
        {
            get
            {
                return ResourceManager.GetString("_Application", resourceCulture);
            }
        }

        internal static string _CheckAll
        {
            get
            {
                return ResourceManager.GetString("_CheckAll", resourceCulture);
            }
        }

        internal static string _Deny
        {
            get
            {
                return ResourceManager.GetString("_Deny", resourceCulture);
            }
        }

        internal static string _DenyAll
        {
            get
            {
                return ResourceManager.GetString("_DenyAll", resourceCulture);
            }
        }

        internal static string _Log
        {
            get
            {
                return ResourceManager.GetString("_Log", resourceCulture);
            }
        }

        internal static string _Reset_to_defaults
        {
            get
            {
                return ResourceManager.GetString("_Reset_to_defaults", resourceCulture);
            }
        }

        internal static string _SignatureRequired
        {
            get
            {
                return ResourceManager.GetString("_SignatureRequired", resourceCulture);
            }
        }

        internal static string _SystemDatabaseSetup
        {
            get
            {
                return ResourceManager.GetString("_SystemDatabaseSetup", resourceCulture);
            }
        }

        internal static string _UncheckAll
        {
            get
            {
                return ResourceManager.GetString("_UncheckAll", resourceCulture);
            }
        }

        internal static string Abort_Hotkeyed
        {
            get
            {
                return ResourceManager.GetString("Abort_Hotkeyed", resourceCulture);
            }
        }

        internal static string ActivationRequired
        {
            get
            {
                return ResourceManager.GetString("ActivationRequired", resourceCulture);
            }
        }

        internal static string All_Applications
        {
            get
            {
                return ResourceManager.GetString("All_Applications", resourceCulture);
            }
        }

        internal static string Application_Only
        {
            get
            {
                return ResourceManager.GetString("Application_Only", resourceCulture);
            }
        }

        internal static string Cancel
        {
            get
            {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        internal static string ChangeFileState
        {
            get
            {
                return ResourceManager.GetString("ChangeFileState", resourceCulture);
            }
        }

        internal static global::System.Drawing.Icon ComputerIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("ComputerIcon", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static string ConfirmRemoveGroup
        {
            get
            {
                return ResourceManager.GetString("ConfirmRemoveGroup", resourceCulture);
            }
        }

        internal static string ConfirmRemoveUser
        {
            get
            {
                return ResourceManager.GetString("ConfirmRemoveUser", resourceCulture);
            }
        }

        internal static string ConfirmResetOfPermissions
        {
            get
            {
                return ResourceManager.GetString("ConfirmResetOfPermissions", resourceCulture);
            }
        }

        internal static string Credentials_Error
        {
            get
            {
                return ResourceManager.GetString("Credentials_Error", resourceCulture);
            }
        }

        internal static string DatabaseBssConnectFail
        {
            get
            {
                return ResourceManager.GetString("DatabaseBssConnectFail", resourceCulture);
            }
        }

        internal static string DelayMessage
        {
            get
            {
                return ResourceManager.GetString("DelayMessage", resourceCulture);
            }
        }

        internal static string DelayTitle
        {
            get
            {
                return ResourceManager.GetString("DelayTitle", resourceCulture);
            }
        }

        internal static string DeleteEncryptionKeyMessage
        {
            get
            {
                return ResourceManager.GetString("DeleteEncryptionKeyMessage", resourceCulture);
            }
        }

        internal static string DeleteEncryptionKeyWarning
        {
            get
            {
                return ResourceManager.GetString("DeleteEncryptionKeyWarning", resourceCulture);
            }
        }

        internal static string DenySecurityCenter
        {
            get
            {
                return ResourceManager.GetString("DenySecurityCenter", resourceCulture);
            }
        }

        internal static string DuplicateEncryptionKeyMessage
        {
            get
            {
                return ResourceManager.GetString("DuplicateEncryptionKeyMessage", resourceCulture);
            }
        }

        internal static string ErrorEncryption
        {
            get
            {
                return ResourceManager.GetString("ErrorEncryption", resourceCulture);
            }
        }

        internal static string ErrorInvalidFormat
        {
            get
            {
                return ResourceManager.GetString("ErrorInvalidFormat", resourceCulture);
            }
        }

        internal static string ErrorLocalSelected
        {
            get
            {
                return ResourceManager.GetString("ErrorLocalSelected", resourceCulture);
            }
        }

        internal static string ErrorNotRegistered
        {
            get
            {
                return ResourceManager.GetString("ErrorNotRegistered", resourceCulture);
            }
        }

        internal static string FileStates
        {
            get
            {
                return ResourceManager.GetString("FileStates", resourceCulture);
            }
        }

        internal static global::System.Drawing.Icon GroupIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("GroupIcon", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static string Ignore_Hotkeyed
        {
            get
            {
                return ResourceManager.GetString("Ignore_Hotkeyed", resourceCulture);
            }
        }

        internal static string Message
        {
            get
            {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }

        internal static string No_Hotkeyed
        {
            get
            {
                return ResourceManager.GetString("No_Hotkeyed", resourceCulture);
            }
        }

        internal static string OK
        {
            get
            {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap PermissionAllowed
        {
            get
            {
                object obj = ResourceManager.GetObject("PermissionAllowed", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap PermissionDenied
        {
            get
            {
                object obj = ResourceManager.GetObject("PermissionDenied", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string Retry_Hotkeyed
        {
            get
            {
                return ResourceManager.GetString("Retry_Hotkeyed", resourceCulture);
            }
        }

        internal static string SecurityCenterName
        {
            get
            {
                return ResourceManager.GetString("SecurityCenterName", resourceCulture);
            }
        }

        internal static string SelectSharedFile
        {
            get
            {
                return ResourceManager.GetString("SelectSharedFile", resourceCulture);
            }
        }

        internal static string SelectUser
        {
            get
            {
                return ResourceManager.GetString("SelectUser", resourceCulture);
            }
        }

        internal static string SelectUserDescription
        {
            get
            {
                return ResourceManager.GetString("SelectUserDescription", resourceCulture);
            }
        }

        internal static string Successful
        {
            get
            {
                return ResourceManager.GetString("Successful", resourceCulture);
            }
        }

        internal static string Unsuccessful
        {
            get
            {
                return ResourceManager.GetString("Unsuccessful", resourceCulture);
            }
        }

        internal static global::System.Drawing.Icon UserIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("UserIcon", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static string UserPagePermissionHeader
        {
            get
            {
                return ResourceManager.GetString("UserPagePermissionHeader", resourceCulture);
            }
        }

        internal static string UserPagePermissionHeaderEmpty
        {
            get
            {
                return ResourceManager.GetString("UserPagePermissionHeaderEmpty", resourceCulture);
            }
        }

        internal static string Validation_error
        {
            get
            {
                return ResourceManager.GetString("Validation_error", resourceCulture);
            }
        }

        internal static string XmlFileTypeFilter
        {
            get
            {
                return ResourceManager.GetString("XmlFileTypeFilter", resourceCulture);
            }
        }

        internal static string Yes_Hotkeyed
        {
            get
            {
                return ResourceManager.GetString("Yes_Hotkeyed", resourceCulture);
            }
        }
    }
}
