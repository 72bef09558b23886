/*
 * Lists the assemblies that a script can reference, in tabs for .NET, COM, a browsed file and
 * recently used items. The .NET list is built from DLLs in a fixed reference folder plus the
 * AssemblyFoldersEx registry folders of framework versions 1 to 4. The COM list is built from
 * registered type libraries that have a rooted win32 path. Each list is filled on first read and
 * kept in a static field, so it is built once and shared by every dialog instance.
 * SelectedAssembly returns the item from the active tab and records it in the shared recent list.
 */
using Microsoft.Win32;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.AddAssemblyReferenceDialog
{
    public class AddAssemblyReferenceDialogViewModel : PropertyChangedBase
    {
        #region AddAssemblyReferenceDialogViewModel

        /// <summary>
        /// This is static, so the last chosen tab carries over to the next dialog; the constructor
        /// only moves Browse back to DotNet.
        /// </summary>
        private static AssemblyCollection _selectedAssemblyCollection = AssemblyCollection.DotNet;


        public AddAssemblyReferenceDialogViewModel()
        {
            if (SelectedAssemblyCollection == AssemblyCollection.Browse)
                SelectedAssemblyCollection = AssemblyCollection.DotNet;
        }


        /// <summary>
        /// Each read records the result in RecentAssemblyInfoList, so reading it twice adds the
        /// item twice. The Browse case builds two separate items from SelectedBrowseFilePath, one
        /// stored and one returned.
        /// </summary>
        public ScriptAssemblyReferenceItem SelectedAssembly
        {
            get
            {
                switch (SelectedAssemblyCollection)
                {
                    case AssemblyCollection.DotNet:
                        if (SelectedDotNetAssembly != null)
                            RecentAssemblyInfoList.Add(SelectedDotNetAssembly);
                        return SelectedDotNetAssembly;

                    case AssemblyCollection.COM:
                        RecentAssemblyInfoList.Add(SelectedComAssembly);
                        return SelectedComAssembly;

                    case AssemblyCollection.Browse:
                        RecentAssemblyInfoList.Add(ScriptAssemblyReferenceItem.CreateInstance(SelectedBrowseFilePath));
                        return ScriptAssemblyReferenceItem.CreateInstance(SelectedBrowseFilePath);

                    case AssemblyCollection.Recent:
                        return SelectedRecentAssembly;

                    default:
                        // Any value outside the four handled collections yields null.
                        return null;
                }
            }
        }

        public AssemblyCollection SelectedAssemblyCollection
        {
            get { return _selectedAssemblyCollection; }
            set
            {
                if (_selectedAssemblyCollection != value)
                {
                    _selectedAssemblyCollection = value;
                    NotifyOfPropertyChange(() => SelectedAssemblyCollection);
                }
            }
        }
        #endregion

        #region .Net

        /// <summary>
        /// Shared by all instances, and filled on the first read of DotNetAssemblyInfoList.
        /// </summary>
        private static BindingList<ScriptAssemblyReferenceItem> _dotNetAssemblyInfoList;

        public BindingList<ScriptAssemblyReferenceItem> DotNetAssemblyInfoList
        {
            get
            {
                if (_dotNetAssemblyInfoList == null)
                {
                    _dotNetAssemblyInfoList = new BindingList<ScriptAssemblyReferenceItem>();

                    // On a 64-bit OS the Wow6432Node key is read, which holds the 32-bit view of
                    // the framework registration.
                    var registryKeyName = Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node\Microsoft\.NETFramework" : @"SOFTWARE\Microsoft\.NETFramework";
                    var assemblyFolders = new List<string>();
                    // This folder is always searched, whether or not the registry lists it.
                    assemblyFolders.Add(@"C:\Program Files (x86)\Reference Assemblies\Microsoft\Framework\.NETFramework\v4.0");
                    float dotNetVersion;

                    using (var registryKey = Registry.LocalMachine.OpenSubKey(registryKeyName))
                    {
                        foreach (var subKeyName in registryKey.GetSubKeyNames())
                        {
                            // A subkey counts as a framework version when it starts with 'v', has
                            // '.' as its third character and its first three characters after 'v'
                            // parse as 1 to 4. For example, "v4.0.30319" gives "4.0" and is
                            // included, and "v2.0.50727" gives 2.0. A name like "v10.0" fails
                            // because its third character is '0'.
                            if (subKeyName.Length >= 4 && subKeyName[0] == 'v' && subKeyName[2] == '.' && float.TryParse(subKeyName.Substring(1, 3), NumberStyles.Float, CultureInfo.InvariantCulture, out dotNetVersion) && dotNetVersion >= 1f && dotNetVersion <= 4f)
                            {
                                assemblyFolders.AddRange(GetInstalledDotNetAssemblyFolderList(registryKey, subKeyName + @"\AssemblyFoldersEx"));
                            }
                        }
                    }

                    // Distinct drops folders that both the registry and the fixed path list, so
                    // their DLLs are not added twice.
                    foreach (var assemblyFolder in assemblyFolders.Distinct())
                    {
                        if (Directory.Exists(assemblyFolder))
                        {
                            try
                            {
                                var dllPathNames = Directory.GetFiles(assemblyFolder, "*.dll");

                                foreach (var dllPathName in dllPathNames)
                                {
                                    // GetFiles returns full paths, so Combine returns dllPathName
                                    // unchanged; a file that CreateDotNetAssemblyInfo rejects
                                    // returns null and is skipped.
                                    var dotNetAssemblyInfo = ScriptAssemblyReferenceItem.CreateDotNetAssemblyInfo(Path.Combine(assemblyFolder, dllPathName));
                                    if (dotNetAssemblyInfo != null)
                                        _dotNetAssemblyInfoList.Add(dotNetAssemblyInfo);
                                }
                            }
                            catch
                            { 
                            }
                        }
                    }
                }
                return _dotNetAssemblyInfoList;
            }
        }

        private ScriptAssemblyReferenceItem _selectedDotNetAssembly;

        public ScriptAssemblyReferenceItem SelectedDotNetAssembly
        {
            get
            {
                // With no choice yet, the first .NET entry is selected, or null if the list is
                // empty.
                if (_selectedDotNetAssembly == null)
                    _selectedDotNetAssembly = DotNetAssemblyInfoList.FirstOrDefault();
                return _selectedDotNetAssembly;
            }
            set
            {
                if (!Equals(_selectedDotNetAssembly, value))
                {
                    _selectedDotNetAssembly = value;
                    NotifyOfPropertyChange(() => SelectedDotNetAssembly);
                }
            }
        }
        #endregion

        #region COM

        private static BindingList<ScriptAssemblyReferenceItem> _comAssemblyInfoList;

        public BindingList<ScriptAssemblyReferenceItem> ComAssemblyInfoList
        {
            get
            {
                if (_comAssemblyInfoList == null)
                {
                    _comAssemblyInfoList = new BindingList<ScriptAssemblyReferenceItem>();

                    // Reads the 32-bit view of the TypeLib registrations on a 64-bit OS.
                    var typelibRootKeyName = Environment.Is64BitOperatingSystem ? @"Wow6432Node\TypeLib" : @"TypeLib";
                    var refAssemblyInfoList = new List<Tuple<string, string, string>>();

                    using (RegistryKey typeLibRoot = Registry.ClassesRoot.OpenSubKey(typelibRootKeyName))
                    {
                        foreach (var typeLib in typeLibRoot.GetSubKeyNames())
                        {
                            using (var registryKey = typeLibRoot.OpenSubKey(typeLib))
                            {
                                // Each subkey of a type library is a version, and its default
                                // value is the component name.
                                foreach (var version in registryKey.GetSubKeyNames())
                                {
                                    if (string.IsNullOrEmpty(version)) continue;
                                    var componentName = GetRegistryKeyDefaultValue(registryKey, version);
                                    if (string.IsNullOrEmpty(componentName)) continue;
                                    var flags = GetRegistryKeyDefaultValue(registryKey, version + @"\FLAGS");
                                    // Only versions whose FLAGS default value is exactly "0" are
                                    // listed.
                                    if (!"0".Equals(flags)) continue;
                                    // Reads the type library path from version\0\win32 and expands
                                    // any environment variables in it, then drops the version if
                                    // the path is empty or not rooted.
                                    var path = GetRegistryKeyDefaultValue(registryKey, version + @"\0\win32");
                                    if (path != null)
                                    {
                                        path = Environment.ExpandEnvironmentVariables(path);
                                    }
                                    if (string.IsNullOrEmpty(path) || !Path.IsPathRooted(path)) continue;
                                    var filename = Path.GetFileName(path);
                                    int fileNumber;
                                    // When the last path segment is a number, the path is cut to
                                    // its parent, and the version is kept only if File.Exists
                                    // finds that parent.
                                    if (int.TryParse(filename, out fileNumber))
                                    {
                                        var index = path.LastIndexOf(Path.DirectorySeparatorChar);
                                        if (index > 0)
                                            path = path.Substring(0, index);
                                        if (!File.Exists(path)) continue;
                                    }
                                    refAssemblyInfoList.Add(new Tuple<string, string, string>(componentName, version, path));
                                }
                            }
                        }
                    }

                    // Tuples compare by value, so identical name, version and path triples are
                    // added only once.
                    foreach (var tuple in refAssemblyInfoList.Distinct())
                    {
                        _comAssemblyInfoList.Add(new ScriptAssemblyReferenceItem { ComponentName = tuple.Item1, Version = tuple.Item2, Path = tuple.Item3 });
                    }
                }
                return _comAssemblyInfoList;
            }
        }


        private ScriptAssemblyReferenceItem _selectedComAssembly;

        public ScriptAssemblyReferenceItem SelectedComAssembly
        {
            get
            {
                // Indexing [0] assumes at least one COM entry was found.
                if (_selectedComAssembly == null)
                    _selectedComAssembly = ComAssemblyInfoList[0];
                return _selectedComAssembly;
            }
            set
            {
                if (!Equals(_selectedComAssembly, value))
                {
                    _selectedComAssembly = value;
                    NotifyOfPropertyChange(() => SelectedComAssembly);
                }
            }
        }
        #endregion

        #region 拡張子.dllのアセンブリ参照情報

        /// <summary>
        /// The path chosen in the Browse tab; SelectedAssembly turns it into an item when that tab
        /// is active.
        /// </summary>
        public string SelectedBrowseFilePath { get; set; }
        #endregion

        #region 参照履歴アセンブリリスト

        /// <summary>
        /// Static, so the recently used items persist across dialogs for the life of the process;
        /// SelectedAssembly is the only code here that adds to it.
        /// </summary>
        private static BindingList<ScriptAssemblyReferenceItem> _recentAssemblyInfoList;

        public BindingList<ScriptAssemblyReferenceItem> RecentAssemblyInfoList
        {
            get
            {
                if (_recentAssemblyInfoList == null)
                {
                    _recentAssemblyInfoList = new BindingList<ScriptAssemblyReferenceItem>();
                }
                return _recentAssemblyInfoList;
            }
        }

        /// <summary>
        /// Also static, so the recent selection survives between dialog instances.
        /// </summary>
        private static ScriptAssemblyReferenceItem _selectedRecentAssembly;

        public ScriptAssemblyReferenceItem SelectedRecentAssembly
        {
            get
            {
                // Defaults to the first recent item only when one exists; otherwise it stays null.
                if (_selectedRecentAssembly == null && RecentAssemblyInfoList.Count > 0)
                    _selectedRecentAssembly = RecentAssemblyInfoList[0];
                return _selectedRecentAssembly;
            }
            set
            {
                if (!Equals(_selectedRecentAssembly, value))
                {
                    _selectedRecentAssembly = value;
                    NotifyOfPropertyChange(() => SelectedRecentAssembly);
                }
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Returns the default ("") value of the subkey as a string. A missing subkey, a non-string
        /// value or any registry error yields null.
        /// </summary>
        private static string GetRegistryKeyDefaultValue(RegistryKey registryKey, string subKeyName)
        {
            try
            {
                using (var subKey = registryKey.OpenSubKey(subKeyName))
                {
                    return subKey.GetValue("") as string;
                }
            }
            catch
            { }
            return null;
        }

        /// <summary>
        /// Collects the default value of each subkey under the AssemblyFoldersEx key, which is a
        /// folder path. A missing key or an error returns the paths gathered so far, possibly none.
        /// </summary>
        private static List<string> GetInstalledDotNetAssemblyFolderList(RegistryKey registryKey, string assemblyFoldersKeyName)
        {
            var files = new List<string>();
            try
            {
                using (var assemblyFolders = registryKey.OpenSubKey(assemblyFoldersKeyName))
                {
                    foreach (var subKeyName in assemblyFolders.GetSubKeyNames())
                    {
                        var path = GetRegistryKeyDefaultValue(assemblyFolders, subKeyName);
                        if (!string.IsNullOrEmpty(path))
                            files.Add(path);
                    }
                }
            }
            catch
            { }
            return files;
        }
        #endregion
    }
}
