/*
 * Describes one file referenced by a script: its name, version, runtime and path. CreateInstance
 * first tries to read the file as a .NET assembly with a reflection-only load, retrying in a
 * second application domain when the file cannot be loaded in the current one. If that fails, it
 * falls back to the file's version resource. Both factories return null instead of throwing, and
 * Type then reports ".NET" when a runtime version was read and "COM" otherwise.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Seagull.Framework;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class ScriptAssemblyReferenceItem
    {
        #region Public Static Methods

        /// <summary>
        /// Null only when the path is empty or both readers fail.
        /// </summary>
        public static ScriptAssemblyReferenceItem CreateInstance(string filePath)
        {
            return CreateDotNetAssemblyInfo(filePath) ?? CreateAssemblyInfo(filePath);
        }

        #endregion Public Static Methods

        #region Public Static Methods

        /// <summary>
        /// Reads the assembly's version and target runtime version from metadata; returns null for
        /// non-assemblies, missing files and any other failure.
        /// </summary>
        public static ScriptAssemblyReferenceItem CreateDotNetAssemblyInfo(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            try
            {
                // ReflectionOnlyLoadFrom loads metadata without running code from the assembly.
                Assembly assembly = Assembly.ReflectionOnlyLoadFrom(filePath);
                return new ScriptAssemblyReferenceItem
                {
                    ComponentName = System.IO.Path.GetFileNameWithoutExtension(filePath),
                    Version = assembly.GetName().Version.ToString(),
                    Runtime = assembly.ImageRuntimeVersion,
                    Path = filePath,
                };
            }
            catch (FileLoadException)
            {
                // This will occur if we are trying to reference an assembly that is already loaded
                // User may have added the same assembly twice or a file is reference twice by
                // the same assembly. This is because we can only reflect only once in each app domain.
                // Unfortunately, this will back us into using an alternate app domain
                AssemblyReflectionManager manager = new AssemblyReflectionManager();
                // If the alternate domain cannot load the file either, control drops to the final
                // return null.
                if (manager.LoadAssembly(filePath, "altAppDomain"))
                {
                    // The lambda returns the version at index 0 and the runtime at index 1, and
                    // the item below reads them back by those positions.
                    List<string> results = manager.Reflect(filePath, a => new List<string>()
                    {
                        a.GetName().Version.ToString(),
                        a.ImageRuntimeVersion
                    });

                    // Unloads the file from the alternate domain once the two strings are copied
                    // out.
                    manager.UnloadAssembly(filePath);

                    return new ScriptAssemblyReferenceItem
                    {
                        ComponentName = System.IO.Path.GetFileNameWithoutExtension(filePath),
                        Version = results[0],
                        Runtime = results[1],
                        Path = filePath,
                    };
                }
            }
            catch (FileNotFoundException)
            {
                // Do nothing
            }
            catch
            {
                // All other exceptions are unrecoverable
                // do nothing
            }

            // Reached after a missing file, an unrecoverable error or a failed alternate load;
            // CreateInstance then tries CreateAssemblyInfo.
            return null;
        }

        /// <summary>
        /// Builds an item from the Win32 version resource with Runtime null, so Type reports "COM";
        /// Version is null when the file has no version resource.
        /// </summary>
        public static ScriptAssemblyReferenceItem CreateAssemblyInfo(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            try
            {
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(filePath);
                return new ScriptAssemblyReferenceItem
                {
                    ComponentName = System.IO.Path.GetFileNameWithoutExtension(filePath),
                    Version = versionInfo.FileVersion,
                    Runtime = null,
                    Path = filePath,
                };
            }
            catch
            {
                // Any failure, such as a missing file, yields null.
                return null;
            }
        }

        #endregion Public Static Methods

        #region Properties

        public string ComponentName { get; set; }
        public string Version { get; set; }
        public string Runtime { get; set; }
        public string Path { get; set; }
        /// <summary>
        /// A null or empty Runtime gives "COM", so every item from CreateAssemblyInfo is labeled
        /// COM.
        /// </summary>
        public string Type
        {
            get
            {
                if (!string.IsNullOrEmpty(Runtime))
                {
                    return ".NET";
                }
                else
                {
                    return "COM";
                }
            }
        }

        #endregion Properties
    }
}
