/*
 * Describes a script reference file by its component name, version, runtime and path.
 * CreateInstance first tries to read the file as a .NET assembly. If that yields null, it falls
 * back to the file's version resource and leaves Runtime null. Type reports ".NET" when Runtime is
 * non-empty and "COM" otherwise, so every item built through the fallback reads as COM.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions
{
    public class ScriptAssemblyReferenceItem
    {
        public string ComponentName { get; set; }

        public string Version { get; set; }

        public string Runtime { get; set; }

        public string Path { get; set; }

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

        public static ScriptAssemblyReferenceItem CreateInstance(string filePath)
        {
            // A file that cannot be read as a managed assembly makes the first call return null,
            // so the file-version reader runs instead.
            return CreateDotNetAssemblyInfo(filePath) ?? CreateAssemblyInfo(filePath);
        }

        public static ScriptAssemblyReferenceItem CreateDotNetAssemblyInfo(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            var assembly = default(Assembly);
            try
            {
                // Reflection-only loading reads the assembly's metadata without executing any of
                // its code.
                assembly = Assembly.ReflectionOnlyLoadFrom(filePath);
                return new ScriptAssemblyReferenceItem
                {
                    ComponentName = System.IO.Path.GetFileNameWithoutExtension(filePath),
                    Version = assembly.GetName().Version.ToString(),
                    Runtime = assembly.ImageRuntimeVersion,
                    Path = filePath
                };
            }
            catch (FileLoadException)
            {
                // Fail to reflect assembly due to locking
                // create alternate AppDomain to load component then use Reflection to read info
                var assemblyReflector = new AssemblyReflectionManager();
                // A locked file raises FileLoadException. In that case the assembly is loaded into
                // a separate AppDomain named altAppDomain, read there, and unloaded. If loading
                // fails, control falls through to the final null.
                if (assemblyReflector.LoadAssembly(filePath, "altAppDomain"))
                {
                    // The lambda builds the list as version then runtime, which is why values[0]
                    // and values[1] are read in that order.
                    var values = assemblyReflector.Reflect(filePath, a => new List<string> { a.GetName().Version.ToString(), a.ImageRuntimeVersion });
                    assemblyReflector.UnloadAssembly(filePath);
                    return new ScriptAssemblyReferenceItem
                    {
                        ComponentName = System.IO.Path.GetFileNameWithoutExtension(filePath),
                        Version = values[0],
                        Runtime = values[1],
                        Path = filePath
                    };
                }
            }
            catch (FileNotFoundException)
            {
                // A missing file gives null here, and the fallback then also returns null for it.
                return null;
            }
            catch
            {
            }

            // Every other exception is swallowed and ends here, so CreateInstance moves on to
            // CreateAssemblyInfo.
            return null;
        }

        public static ScriptAssemblyReferenceItem CreateAssemblyInfo(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            try
            {
                // FileVersion can be null for files without version information; Runtime is set to
                // null so Type reports COM.
                var fileInfo = FileVersionInfo.GetVersionInfo(filePath);
                return new ScriptAssemblyReferenceItem
                {
                    ComponentName = System.IO.Path.GetFileNameWithoutExtension(filePath),
                    Version = fileInfo.FileVersion,
                    Runtime = null,
                    Path = filePath
                };
            }
            catch
            {
                // Any failure while reading the version information gives null, so CreateInstance
                // then returns null as well.
                return null;
            }
        }
    }
}
