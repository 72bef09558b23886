using System;
using System.Collections.Generic;
using System.Reflection;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    /// <summary>
    /// Loads assemblies for reflection into separate application domains, one per assembly path,
    /// through an <see cref="AssemblyReflectionProxy"/>, so a locked or foreign assembly can be read
    /// and the domain unloaded afterwards.
    /// </summary>
    public class AssemblyReflectionManager
    {
        private readonly Dictionary<string, AppDomain> _domains = new Dictionary<string, AppDomain>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, AssemblyReflectionProxy> _proxies = new Dictionary<string, AssemblyReflectionProxy>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Loads the assembly into a new domain of the given name. False when it is loaded already
        /// or the domain or proxy cannot be created.
        /// </summary>
        public bool LoadAssembly(string assemblyPath, string domainName)
        {
            if (_proxies.ContainsKey(assemblyPath))
            {
                return false;
            }
            AppDomain domain = null;
            try
            {
                domain = AppDomain.CreateDomain(domainName, AppDomain.CurrentDomain.Evidence, AppDomain.CurrentDomain.SetupInformation);
                Type proxyType = typeof(AssemblyReflectionProxy);
                var proxy = (AssemblyReflectionProxy)domain.CreateInstanceFromAndUnwrap(proxyType.Assembly.Location, proxyType.FullName);
                proxy.LoadAssembly(assemblyPath);
                _domains.Add(assemblyPath, domain);
                _proxies.Add(assemblyPath, proxy);
                return true;
            }
            catch (Exception)
            {
                if (domain != null)
                {
                    AppDomain.Unload(domain);
                }
                return false;
            }
        }

        /// <summary>
        /// Runs <paramref name="func"/> on the loaded assembly inside its domain; default when the
        /// assembly was not loaded. The function and its result cross the domain boundary.
        /// </summary>
        public TResult Reflect<TResult>(string assemblyPath, Func<Assembly, TResult> func)
        {
            AssemblyReflectionProxy proxy;
            return _proxies.TryGetValue(assemblyPath, out proxy) ? proxy.Reflect(func) : default(TResult);
        }

        /// <summary>
        /// Unloads the domain of the assembly. False when it was not loaded.
        /// </summary>
        public bool UnloadAssembly(string assemblyPath)
        {
            AppDomain domain;
            if (!_domains.TryGetValue(assemblyPath, out domain))
            {
                return false;
            }
            _domains.Remove(assemblyPath);
            _proxies.Remove(assemblyPath);
            AppDomain.Unload(domain);
            return true;
        }
    }
}
