/*
 * Loads an assembly into the current domain's reflection-only context, then runs caller code
 * against it, resolving dependencies from the assembly's own folder. Being a MarshalByRefObject
 * lets another AppDomain call it through a proxy. LoadAssembly must run before Reflect, which
 * looks the assembly up by the path LoadAssembly records.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    public class AssemblyReflectionProxy : MarshalByRefObject
    {
        private string _assemblyPath;

        public void LoadAssembly(string assemblyPath)
        {
            try
            {
                // The path is kept even if loading throws FileNotFoundException, so Reflect then
                // finds no match and passes null to func.
                _assemblyPath = assemblyPath;
                Assembly.ReflectionOnlyLoadFrom(assemblyPath);
            }
            catch (FileNotFoundException)
            {
                // plugin is not available in work path, just ignore this assembly
            }
        }

        public TResult Reflect<TResult>(Func<Assembly, TResult> func)
        {
            var directory = new FileInfo(_assemblyPath).Directory;
            // The handler is attached only while func runs.
            ResolveEventHandler handler = (s, e) => OnReflectionOnlyResolve(e, directory);
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += handler;
            // The match compares Location with the stored path as exact strings.
            var assembly = AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies()
                .FirstOrDefault(a => a.Location.CompareTo(_assemblyPath) == 0);

            var result = func(assembly);
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= handler;
            return result;
        }

        private Assembly OnReflectionOnlyResolve(ResolveEventArgs args, DirectoryInfo directory)
        {
            var loadedAssembly = AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies().
                FirstOrDefault(asm => string.Equals(asm.FullName, args.Name, StringComparison.OrdinalIgnoreCase));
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
