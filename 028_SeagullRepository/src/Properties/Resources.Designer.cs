namespace Seagull.Repository.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Seagull.Repository.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Objects cannot be copied or moved to a bucket of another region..
        /// </summary>
        internal static string Msg_AmazonS3_CannotCopyToDifferentRegion {
            get {
                return ResourceManager.GetString("Msg_AmazonS3_CannotCopyToDifferentRegion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The root folder of an Amazon S3 account cannot be deleted..
        /// </summary>
        internal static string Msg_AmazonS3_CannotDeleteRootFolder {
            get {
                return ResourceManager.GetString("Msg_AmazonS3_CannotDeleteRootFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The destination belongs to another account..
        /// </summary>
        internal static string Msg_AmazonS3_DestinationBelongsToDifferentAccount {
            get {
                return ResourceManager.GetString("Msg_AmazonS3_DestinationBelongsToDifferentAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The path names no bucket..
        /// </summary>
        internal static string Msg_AmazonS3_NoBucketDefined {
            get {
                return ResourceManager.GetString("Msg_AmazonS3_NoBucketDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The path names no account..
        /// </summary>
        internal static string Msg_DropboxAccount_NoAccountName {
            get {
                return ResourceManager.GetString("Msg_DropboxAccount_NoAccountName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no Dropbox account named "{0}"..
        /// </summary>
        internal static string Msg_DropboxAccount_NotFound {
            get {
                return ResourceManager.GetString("Msg_DropboxAccount_NotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to "{0}" is not a valid path..
        /// </summary>
        internal static string Msg_FilePath_Invalid {
            get {
                return ResourceManager.GetString("Msg_FilePath_Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file "{0}" already exists..
        /// </summary>
        internal static string Msg_FileSystem_FileExists {
            get {
                return ResourceManager.GetString("Msg_FileSystem_FileExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file "{0}" was not found..
        /// </summary>
        internal static string Msg_FileSystem_FileNotFound {
            get {
                return ResourceManager.GetString("Msg_FileSystem_FileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to "{0}" and "{1}" are not on the same server..
        /// </summary>
        internal static string Msg_FTP_DifferentAuthority {
            get {
                return ResourceManager.GetString("Msg_FTP_DifferentAuthority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to "{0}" is not a valid path..
        /// </summary>
        internal static string Msg_FTP_InvalidPath {
            get {
                return ResourceManager.GetString("Msg_FTP_InvalidPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder "{0}" is not empty..
        /// </summary>
        internal static string Msg_Repository_FolderContainsObjects {
            get {
                return ResourceManager.GetString("Msg_Repository_FolderContainsObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to "{0}" already exists..
        /// </summary>
        internal static string Msg_Repository_FolderExists {
            get {
                return ResourceManager.GetString("Msg_Repository_FolderExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder "{0}" was not found..
        /// </summary>
        internal static string Msg_Repository_FolderNotFound {
            get {
                return ResourceManager.GetString("Msg_Repository_FolderNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is not supported for {1}..
        /// </summary>
        internal static string Msg_Repository_NotSupported {
            get {
                return ResourceManager.GetString("Msg_Repository_NotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The path to watch must not be empty..
        /// </summary>
        internal static string Msg_Repository_Watcher_PathNullOrEmpty {
            get {
                return ResourceManager.GetString("Msg_Repository_Watcher_PathNullOrEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The path cannot be changed while the watcher is running..
        /// </summary>
        internal static string MSG_Repository_Watcher_CannotChangePath {
            get {
                return ResourceManager.GetString("MSG_Repository_Watcher_CannotChangePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The path "{0}" does not belong to the file system of the target..
        /// </summary>
        internal static string Msg_TargetFS_Mismatch {
            get {
                return ResourceManager.GetString("Msg_TargetFS_Mismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A variable file system has no settings until it is substituted..
        /// </summary>
        internal static string Msg_VariableFileSystem_NotImplemented {
            get {
                return ResourceManager.GetString("Msg_VariableFileSystem_NotImplemented", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The variable "{0}" does not hold a file system..
        /// </summary>
        internal static string Msg_VariableFileSystem_ReferenceNotFound {
            get {
                return ResourceManager.GetString("Msg_VariableFileSystem_ReferenceNotFound", resourceCulture);
            }
        }
    }
}
