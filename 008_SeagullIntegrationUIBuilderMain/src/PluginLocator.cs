/*
 * Loads each assembly listed in PluginAssemblyNames when constructed and exposes the loaded set
 * through Plugins. A missing assembly is logged and skipped, and any other load failure is logged
 * and rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Caliburn.Micro;
using Ninject;
using Ninject.Parameters;
using Seagull.Framework.Logging;

namespace Seagull.IntegrationUI.Builder.Main
{
    public class PluginLocator : PropertyChangedBase
    {
        public readonly string[] PluginAssemblyNames = new string[]
        {
        };

        private readonly List<Assembly> _plugins;
        /// <summary>
        /// The field is static, so each new instance replaces the log that every instance uses.
        /// </summary>
        private static Log _log;

        [Inject]
        public PluginLocator(Log log)
        {
            _log = log;
            _plugins = new List<Assembly>();
            LoadPlugins();
        }

        public void LoadPlugins()
        {
            // Clearing first means a repeated call rebuilds the list instead of appending
            // duplicates.
            _plugins.Clear();
            foreach (var assemblyName in PluginAssemblyNames)
            {
                _log.Info("Attempting to load module {0}", assemblyName);
                try
                {
                    var plugin = Assembly.Load(assemblyName);
                    if (plugin != null)
                    {
                        _log.Info("Loaded module {0}", assemblyName);
                        _plugins.Add(plugin);
                    }
                }
                catch (Exception ex)
                {
                    _log.Info("Module {0} could not be loaded. Details: {1}", assemblyName, ex.Message);
                    // Any exception other than FileNotFoundException ends the loop. Assemblies
                    // loaded before it stay in the list, and no change notification is raised.
                    if (ex is FileNotFoundException) { continue; }
                    throw;
                }
            }
            NotifyOfPropertyChange(() => Plugins);
        }

        public IEnumerable<Assembly> Plugins
        {
            // Returns the live list, so callers see the result of later LoadPlugins calls.
            get { return _plugins; }
        }
    }
}
