/*
 * Loads an assembly for reflection only and runs caller-supplied inspection code against it. While
 * that code runs, dependencies are resolved from the assembly's own folder. Because the class
 * derives from MarshalByRefObject, it can be called across AppDomain boundaries. LoadAssembly must
 * run before Reflect, because Reflect reads the stored path.
 */
namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    public class AssemblyReflectionProxy : MarshalByRefObject
    {
        private string _assemblyPath;

        public void LoadAssembly(string assemblyPath)
        {
            try
            {
                // The path is stored before loading, so if the file is missing, the exception is
                // swallowed but Reflect still uses this path.
                _assemblyPath = assemblyPath;
                Assembly.ReflectionOnlyLoadFrom(assemblyPath);
            }
            catch (FileNotFoundException)
            {
            }
        }

        public TResult Reflect<TResult>(Func<Assembly, TResult> func)
        {
            var pluginFile = new FileInfo(this._assemblyPath);
            var pluginFolder = pluginFile.Directory;
            System.ResolveEventHandler handler =
                (s, e) => this.OnReflectionOnlyResolve(
                    e,
                    pluginFolder);
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += handler;
            // When no reflection-only assembly has exactly this Location, func receives null.
            Assembly assembly =
                AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies().FirstOrDefault(
                    a =>
                    a.Location.CompareTo(this._assemblyPath) == 0);

            TResult result = func.Invoke(assembly);
            // The resolver is attached only while func runs, so dependencies resolve through the
            // plugin folder just for this call.
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= handler;

            return result;
        }

        private Assembly OnReflectionOnlyResolve(
            ResolveEventArgs args, DirectoryInfo directory)
        {
            Assembly loadedAssembly =
                AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies().FirstOrDefault(
                    asm =>
                    string.Equals(asm.FullName, args.Name, StringComparison.OrdinalIgnoreCase));

            if (loadedAssembly != null)
            {
                return loadedAssembly;
            }

            var assemblyName = new AssemblyName(args.Name);
            var dependentAssemblyFilename = Path.Combine(directory.FullName, assemblyName.Name + ".dll");

            if (File.Exists(dependentAssemblyFilename))
            {
                return Assembly.ReflectionOnlyLoadFrom(dependentAssemblyFilename);
            }

            return Assembly.ReflectionOnlyLoad(args.Name);
        }
    }
}
