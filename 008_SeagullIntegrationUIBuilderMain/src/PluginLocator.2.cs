/*
 * Loads the assemblies listed in PluginAssemblyNames by name into a list exposed as Plugins. A
 * missing assembly is logged and skipped. Any other load failure is logged and rethrown. A
 * property-change notification is raised once after the loop succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Caliburn.Micro;
using Ninject;
using Seagull.Framework.Logging;
using Seagull.Framework.Util;

namespace Seagull.IntegrationUI.Builder.Main
{
    public class PluginLocator : PropertyChangedBase
    {
        #region instance variables

        private readonly List<Assembly> _plugins;
        public readonly string[] PluginAssemblyNames = new string[] { };

        #endregion instance variables

        #region lifecycle methods

        /// <summary>
        /// The injected Log is stored before LoadPlugins runs because LoadPlugins writes to it;
        /// since _log is static, each construction replaces the logger that all instances share.
        /// </summary>
        [Inject]
        public PluginLocator(Log log)
        {
            _log = log;
            _plugins = new List<Assembly>();
            LoadPlugins();
        }

        #endregion lifecycle methods

        #region public methods

        public void LoadPlugins()
        {
            // Clearing first makes each call a full reload rather than appending duplicate
            // assemblies.
            _plugins.Clear();
            foreach (string pluginAssemblyName in PluginAssemblyNames)
            {
                _log.Info("Attempting to load module {0}", pluginAssemblyName);
                try
                {
                    // Assembly.Load takes an assembly name, not a file path, so each entry must be
                    // a name the runtime can resolve.
                    var assembly = Assembly.Load(pluginAssemblyName);
                    if (assembly != null)
                    {
                        _log.Info("Loaded module {0}", pluginAssemblyName);
                        _plugins.Add(assembly);
                    }
                }
                catch (Exception ex)
                {
                    // A FileNotFoundException only skips that entry. Any other exception is
                    // rethrown, which stops the loop and skips the change notification below.
                    _log.Info("Module {0} could not be loaded. Details: {1}", pluginAssemblyName, ex.Message);
                    
                    // If the exception is not a FileNotFoundException, then rethrow.
                    if (ex is FileNotFoundException == false)
                        throw;
                }
            }

            // Bound views re-read Plugins only after this notification, and it is reached only if
            // no exception was rethrown.
            NotifyOfPropertyChange(() => Plugins);
        }

        public IEnumerable<Assembly> Plugins
        {
            // The live list is returned rather than a copy, so callers holding it see the result
            // of later LoadPlugins calls.
            get { return _plugins; }
        }

        #endregion public methods

        #region private variables

        /// <summary>
        /// Static, so it is shared by every PluginLocator and holds whichever logger was injected
        /// last.
        /// </summary>
        private static Log _log;

        #endregion private variables
    }
}
