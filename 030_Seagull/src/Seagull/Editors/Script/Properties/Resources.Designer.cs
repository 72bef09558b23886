namespace Seagull.Editors.Script.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal Resources() {
        }
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Seagull.Editors.Script.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add an existing script library....
        /// </summary>
        internal static string AddExistingScriptLibrary {
            get {
                return ResourceManager.GetString("AddExistingScriptLibrary", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add a new script library....
        /// </summary>
        internal static string AddNewScriptLibrary {
            get {
                return ResourceManager.GetString("AddNewScriptLibrary", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Help.
        /// </summary>
        internal static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A script library holds functions and subroutines that the scripts of this document can call. Enter the name of the new script library..
        /// </summary>
        internal static string NewScriptLibraryDialog_Label {
            get {
                return ResourceManager.GetString("NewScriptLibraryDialog_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New Script Library.
        /// </summary>
        internal static string NewScriptLibraryDialog_Title {
            get {
                return ResourceManager.GetString("NewScriptLibraryDialog_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Script Libraries.
        /// </summary>
        internal static string ScriptLibrary {
            get {
                return ResourceManager.GetString("ScriptLibrary", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Script libraries hold functions and subroutines that every script of this document can call..
        /// </summary>
        internal static string ScriptLibraryDescription {
            get {
                return ResourceManager.GetString("ScriptLibraryDescription", resourceCulture);
            }
        }
    }
}
