/*
 * Backs a dialog that picks an assembly reference from four sources. These are .NET assemblies
 * found in a fixed folder and in registry-listed folders, COM type libraries registered in the
 * registry, a browsed file path, and a recent list. The source lists, the chosen tab and the
 * recent selection are static, so they are built once per process and shared by every dialog
 * instance. The .NET and COM selections belong to each instance. Each list is built lazily on its
 * first read by scanning the registry and the file system. SelectedAssembly returns the choice for
 * the current tab and records it in the recent list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Win32;
using System.IO;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Actions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Dialogs.AddAssemblyReferenceDialog
{
    public class AddAssemblyReferenceDialogViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Static, so the last tab chosen carries over to the next dialog. It defaults to DotNet.
        /// </summary>
        private static AssemblyCollection _selectedAssemblyCollection = AssemblyCollection.DotNet;
        private static BindingList<ScriptAssemblyReferenceItem> _dotNetAssemblyInfoList;
        private ScriptAssemblyReferenceItem _selectedDotNetAssembly;
        private static BindingList<ScriptAssemblyReferenceItem> _comAssemblyInfoList;
        private ScriptAssemblyReferenceItem _selectedComAssembly;
        private static BindingList<ScriptAssemblyReferenceItem> _recentAssemblyInfoList;
        /// <summary>
        /// Unlike the .NET and COM selections, this one is static and so persists between dialogs.
        /// </summary>
        private static ScriptAssemblyReferenceItem _selectedRecentAssembly;

        public AddAssemblyReferenceDialogViewModel()
        {
            // A dialog never reopens on the Browse tab; it falls back to .NET. Any other
            // remembered tab is kept.
            if (SelectedAssemblyCollection == AssemblyCollection.Browse)
            {
                SelectedAssemblyCollection = AssemblyCollection.DotNet;
            }
        }

        public ScriptAssemblyReferenceItem SelectedAssembly
        {
            get
            {
                // Every read of this property for the .NET, COM or Browse tab adds an entry to the
                // recent list, so repeated reads add duplicates. It goes through
                // RecentAssemblyInfoList, which creates the list if needed.
                switch (SelectedAssemblyCollection)
                {
                    case AssemblyCollection.DotNet:
                        // A null .NET selection, which happens when the list is empty, is returned
                        // without touching the recent list.
                        if (SelectedDotNetAssembly != null)
                            RecentAssemblyInfoList.Add(SelectedDotNetAssembly);
                        return SelectedDotNetAssembly;
                    case AssemblyCollection.COM:
                        // The COM selection is added without a null check. Reading
                        // SelectedComAssembly picks the first COM entry when none has been chosen.
                        RecentAssemblyInfoList.Add(SelectedComAssembly);
                        return SelectedComAssembly;
                    case AssemblyCollection.Browse:
                        // Two separate items are created from the same path, so the recent entry
                        // and the returned item are different objects.
                        RecentAssemblyInfoList.Add(ScriptAssemblyReferenceItem.CreateInstance(SelectedBrowseFilePath));
                        return ScriptAssemblyReferenceItem.CreateInstance(SelectedBrowseFilePath);
                    case AssemblyCollection.Recent:
                        // The Recent tab returns its selection without adding it, so picking from
                        // the recent list does not grow that list.
                        return SelectedRecentAssembly;
                }

                // Reached only for a collection value outside the four handled cases.
                return null;
            }
        }

        public AssemblyCollection SelectedAssemblyCollection
        {
            get
            {
                return _selectedAssemblyCollection;
            }
            set
            {
                // The notification is raised only when the tab actually changes.
                if (_selectedAssemblyCollection != value)
                {
                    _selectedAssemblyCollection = value;
                    NotifyOfPropertyChange(() => SelectedAssemblyCollection);
                }
            }
        }

        public BindingList<ScriptAssemblyReferenceItem> DotNetAssemblyInfoList
        {
            get
            {
                // Built once on the first read and then shared by every instance, because the
                // field is static.
                if (_dotNetAssemblyInfoList == null)
                {
                    _dotNetAssemblyInfoList = new BindingList<ScriptAssemblyReferenceItem>();
                // On a 64-bit OS the 32-bit registry view under Wow6432Node is read.
                string registryPath = Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node\Microsoft\.NETFramework" : @"SOFTWARE\Microsoft\.NETFramework";
                List<string> installedDotNetAssemblyFolderList = new List<string>();
                // This fixed folder is always listed. The Directory.Exists check below skips it
                // when it is absent.
                installedDotNetAssemblyFolderList.Add(@"C:\Program Files (x86)\Reference Assemblies\Microsoft\Framework\.NETFramework\v4.0");

                float versionNumber;
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(registryPath))
                {
                    foreach (string vStr in rk.GetSubKeyNames())
                    {
                        // Keeps subkeys shaped like "vN.N…", reading the three characters after
                        // 'v' as a number in 1 to 4. For example, "v4.0.30319" gives 4.0 and
                        // "v2.0.50727" gives 2.0, and both are kept, while "v4.5" gives 4.5 and is
                        // dropped.
                        if ((vStr.Length >= 4)
                            && (vStr[0] == 'v')
                            && (vStr[2] == '.')
                            && (float.TryParse(vStr.Substring(1, 3), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out versionNumber))
                            && (1 <= versionNumber && versionNumber <= 4))
                        {
                            // The AssemblyFoldersEx key under each accepted version names folders
                            // through the default values of its subkeys.
                            installedDotNetAssemblyFolderList.AddRange(GetInstalledDotNetAssemblyFolderList(rk, vStr + @"\AssemblyFoldersEx"));
                        }
                    }
                }

                // Distinct drops folder paths that are listed under several versions, but only
                // when the strings match exactly.
                foreach (string folderPath in installedDotNetAssemblyFolderList.Distinct())
                {
                    // A folder that fails to list is skipped, and the scan goes on with the next
                    // folder.
                    try
                    {
                        if (Directory.Exists(folderPath))
                        {
                            // With a rooted folder path, GetFiles returns full paths, and
                            // Path.Combine returns its rooted second argument unchanged.
                            string[] assemblyFileList = Directory.GetFiles(folderPath, "*.dll");

                            foreach (string assemblyFilePath in assemblyFileList)
                            {
                                var item = ScriptAssemblyReferenceItem.CreateDotNetAssemblyInfo(Path.Combine(folderPath, assemblyFilePath));
                                // Files for which CreateDotNetAssemblyInfo returns null are left
                                // out of the list.
                                if (item != null)
                                {
                                    _dotNetAssemblyInfoList.Add(item);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                }

                return _dotNetAssemblyInfoList;
            }
        }

        public ScriptAssemblyReferenceItem SelectedDotNetAssembly
        {
            get
            {
                if (_selectedDotNetAssembly == null)
                {
                    // Stays null if no .NET assemblies were found, because an empty list has no
                    // first item.
                    _selectedDotNetAssembly = DotNetAssemblyInfoList.FirstOrDefault();
                }
                return _selectedDotNetAssembly;
            }
            set
            {
                // Equals decides whether the selection changed, and a notification is raised only
                // in that case.
                if (!object.Equals(_selectedDotNetAssembly, value))
                {
                    _selectedDotNetAssembly = value;
                    NotifyOfPropertyChange(()=>SelectedDotNetAssembly);
                }
            }
        }

        public BindingList<ScriptAssemblyReferenceItem> ComAssemblyInfoList
        {
            get
            {
                if (_comAssemblyInfoList == null)
                {
                    _comAssemblyInfoList = new BindingList<ScriptAssemblyReferenceItem>();
                // TypeLib sits under HKEY_CLASSES_ROOT, read through Wow6432Node on a 64-bit OS.
                string registryPath = Environment.Is64BitOperatingSystem ? @"Wow6432Node\TypeLib" : @"TypeLib";
                var com32InfoList = new List<Tuple<string, string, string>>();                    

                using (RegistryKey typeLibKey = Registry.ClassesRoot.OpenSubKey(registryPath))
                {
                    // Each TypeLib subkey is one library. Its own subkeys are versions, and the
                    // default value of each version is the library name.
                    foreach (string key in typeLibKey.GetSubKeyNames())
                    {
                        using (RegistryKey registryKey = typeLibKey.OpenSubKey(key))
                        {
                            try
                            {
                                foreach (string subKeyName in registryKey.GetSubKeyNames())
                                {
                                    if (!string.IsNullOrEmpty(subKeyName))
                                    {
                                        string name = GetRegistryKeyDefaultValue(registryKey, subKeyName);
                                        // Versions without a name are skipped.
                                        if (!string.IsNullOrEmpty(name))
                                        {
                                            string flags = GetRegistryKeyDefaultValue(registryKey, subKeyName + @"\FLAGS");

                                            // Only versions whose FLAGS default value is exactly
                                            // "0" are kept.
                                            if ("0" == flags)
                                            {
                                                // The file path comes from the 0\win32 subkey, and
                                                // environment variables in it are expanded, so
                                                // "%SystemRoot%\…" becomes the real folder.
                                                string path = GetRegistryKeyDefaultValue(registryKey, subKeyName + @"\0\win32");

                                                if (path != null)
                                                {
                                                    path = Environment.ExpandEnvironmentVariables(path);
                                                }

                                                // Only non-empty, rooted paths are kept.
                                                if (!string.IsNullOrEmpty(path) && Path.IsPathRooted(path))
                                                {
                                                    var fileName = Path.GetFileName(path);
                                                    int number;
                                                    // When the last path segment is a number, as in
                                                    // "C:\lib\x.tlb\3", that segment is cut to give
                                                    // "C:\lib\x.tlb". The entry is kept only if that
                                                    // file exists; otherwise continue moves on to the
                                                    // next version.
                                                    if (int.TryParse(fileName, out number))
                                                    {
                                                        int lastSeperatorIndex = path.LastIndexOf(Path.DirectorySeparatorChar);
                                                        if (lastSeperatorIndex > 0)
                                                        {
                                                            path = path.Substring(0, lastSeperatorIndex);
                                                        }

                                                        if (!File.Exists(path))
                                                        {
                                                            continue;
                                                        }
                                                    }

                                                    // Each tuple holds the library name, the version key
                                                    // name and the path.
                                                    com32InfoList.Add(new Tuple<string, string, string>(name, subKeyName, path));
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                            finally 
                            {
                                if (registryKey != null)
                                {
                                    registryKey.Dispose();
                                }
                            }
                        }
                    }
                }

                // Distinct on the tuples compares all three values, so a registration repeated
                // exactly appears once.
                foreach (var info in com32InfoList.Distinct())
                {
                    _comAssemblyInfoList.Add(new ScriptAssemblyReferenceItem() 
                    { 
                        ComponentName = info.Item1, 
                        Version = info.Item2, 
                        Path = info.Item3, 
                    });
                }
                }
                
                return _comAssemblyInfoList;
            }
        }

        public ScriptAssemblyReferenceItem SelectedComAssembly
        {
            get
            {
                if (_selectedComAssembly == null)
                {
                    // When nothing has been chosen, the first scanned COM entry becomes the
                    // selection.
                    _selectedComAssembly = ComAssemblyInfoList[0];
                }
                return _selectedComAssembly;
            }
            set
            {
                if (!object.Equals(_selectedComAssembly, value))
                {
                    _selectedComAssembly = value;
                    NotifyOfPropertyChange(() => SelectedComAssembly);
                }
            }
        }

        /// <summary>
        /// Filled from the Browse tab. SelectedAssembly builds an item from this path.
        /// </summary>
        public string SelectedBrowseFilePath
        {
            get;
            set;
        }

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

        public ScriptAssemblyReferenceItem SelectedRecentAssembly
        {
            get
            {
                // Stays null while the recent list is empty; otherwise the first recent entry
                // becomes the selection.
                if (_selectedRecentAssembly == null && RecentAssemblyInfoList.Count > 0)
                {
                    _selectedRecentAssembly = RecentAssemblyInfoList[0];
                }
                return _selectedRecentAssembly;
            }
            set
            {
                if (!object.Equals(_selectedRecentAssembly, value))
                {
                    _selectedRecentAssembly = value;
                    NotifyOfPropertyChange(()=>SelectedRecentAssembly);
                }
            }
        }

        /// <summary>
        /// Returns the subkey's default value as a string. A missing subkey makes OpenSubKey return
        /// null, so the GetValue call throws, and the catch returns null; a non-string value also
        /// gives null.
        /// </summary>
        private static string GetRegistryKeyDefaultValue(RegistryKey registryKey, string subKeyName)
        {
            try
            {
                using(RegistryKey subRegistryKey = registryKey.OpenSubKey(subKeyName))
                {
                    return subRegistryKey.GetValue("") as string;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Collects the non-empty default values of the subkeys under the named key. If the key is
        /// missing or reading fails, it returns whatever was gathered before the failure, which may
        /// be an empty list.
        /// </summary>
        private static List<string> GetInstalledDotNetAssemblyFolderList(RegistryKey registryKey, string assemblyFoldersKeyName)
        {
            List<string> folderListList = new List<string>();
            try
            {
                using (RegistryKey assemblyFoldersKey = registryKey.OpenSubKey(assemblyFoldersKeyName))
                {
                    foreach (string name in assemblyFoldersKey.GetSubKeyNames())
                    {
                        string path = GetRegistryKeyDefaultValue(assemblyFoldersKey, name);
                        if (!string.IsNullOrEmpty(path))
                        {
                            folderListList.Add(path);
                        }
                    }
                }
            }
            catch { }

            return folderListList;
        }
    }

}
