/*
 * Sets up and runs the Integration Builder application with Caliburn.Micro and a Ninject kernel.
 * Configure runs first: it builds the kernel from the modules in loaded assemblies, registers
 * assemblies and plugins for view lookup, and makes view lookup fall back to base model types.
 * GetInstance and GetAllInstances then answer framework lookups from that kernel. OnStartup checks
 * the license edition and user permission, reads command-line switches, binds the shared builder
 * context and starts integration services before showing the shell, exiting the process when a
 * check or start-up step fails. OnExit stops those services, and unhandled dispatcher exceptions
 * are logged and swallowed.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using Seagull.BarTender.Print;
using Seagull.BtSystem.Support;
using Seagull.BtSystem.UI;
using Seagull.Framework.About;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.Utility;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels;
using Seagull.IntegrationUI.CloudStorage;
using Seagull.IntegrationUI.Management;
using Seagull.IntegrationUI.Messaging;
using Seagull.Librarian;
using Seagull.Security;
using Seagull.Services.Integration.Client;
using Seagull.Services.Integration.Client.Messaging;
using Seagull.Wpf.Mvvm.CaliburnUtilities;
using Ninject;
using MessageBox = System.Windows.MessageBox;



namespace Seagull.IntegrationUI.Builder.Main
{
    /// <summary>
    /// Defines component composition and application bootstrap operations.
    /// </summary>
    class AppBootstrapper : Bootstrapper<ShellViewModel>
    {
        #region Fields (4)

        /// <summary>
        /// Switch name looked up in the parsed command-line dictionary; when it is present the
        /// splash screen is not shown.
        /// </summary>
        private static readonly string CommandLine_NoSplash = "nosplash";
        /// <summary>
        /// Switch whose values name integration files; only the first value is handed to the shell.
        /// </summary>
        private static readonly string CommandLine_IntegrationFile = "IntegrationFile";

        /// <summary>
        /// Shared by every method here and bound into the kernel as a constant, so services
        /// resolved from it log through this same instance.
        /// </summary>
        static Log _log = new Log();
        IKernel _kernel;
        /// <summary>
        /// Assigned near the end of OnStartup and stays null if startup exits earlier, which is why
        /// OnExit checks it.
        /// </summary>
        BuilderIntegrationServices _integrationBuilderServices;
        
        #endregion Fields

        #region Methods (7)

        // Public Methods (7) 

        public static IEnumerable<string> GetReferencesAssembliesPaths(Type type)
        {
            // This is an iterator, so nothing is loaded until the caller enumerates, and a failure
            // from ReflectionOnlyLoad surfaces inside the caller's loop rather than at the call;
            // the type's own assembly path comes first, then one path per direct reference.
            yield return type.Assembly.Location;

            var assemblyNames = type.Assembly.GetReferencedAssemblies();

            foreach (var assemblyName in assemblyNames)
            {
                yield return Assembly.ReflectionOnlyLoad(assemblyName.FullName).Location;
            }
        }

        /// <summary>
        /// Configures application bootstrap and specifies root view and view model for application.
        /// </summary>
        protected override void Configure()
        {
            // Removes the default listeners, so Debug output goes nowhere unless a listener is
            // added later.
            Debug.Listeners.Clear();

            _log.Info("Starting Integration Builder. Command line == {0}", Environment.CommandLine);

            CultureSupport.UpdateCurrentUICulture();

            // Runs before any view is resolved, since it replaces the locator delegate in place.
            CustomizeViewResolution();

            Conventions.DevExpressLayoutControls();
            Conventions.DevExpressEditControls();

            // In the designer the method stops here, so no kernel, modules or plugins are built.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                return;

            _kernel = new StandardKernel();

            // Loading these by name also places them in the app domain, so the scan below loads
            // their modules too; adding them to AssemblySource lets views and view models in them
            // be found by convention.
            AssemblySource.Instance.Add(Assembly.Load("Seagull.IntegrationUI.Messaging"));
            AssemblySource.Instance.Add(Assembly.Load("Seagull.IntegrationUI.Management"));
            AssemblySource.Instance.Add(Assembly.Load("Seagull.IntegrationUI.CloudStorage"));
            AssemblySource.Instance.Add(Assembly.Load("Seagull.Data.Configuration"));

            var assemblies = AppDomain.CurrentDomain.GetAssemblies();

            _log.Info("Loading domain assemblies.");

            foreach (Assembly assembly in assemblies)
            {
                _log.Trace("Assembly Name: {0}, Version: {1}, Location: {2}", assembly.GetAssemblyName(), assembly.GetName().Version, assembly.Location);

                // A substring match on the full name skips these library assemblies; every other
                // loaded assembly has its modules loaded into the kernel.
                if (!assembly.FullName.Contains("Ninject.Extensions.Factory") && !assembly.FullName.Contains("NLog"))
                    _kernel.Load(assembly);
            }

            _log.Info("Binding Log");
            // Bound after module loading; components resolved from here on receive the shared
            // static log.
            _kernel.Bind<Log>().ToConstant(_log).InSingletonScope();


            // Resolved from the kernel so its dependencies are injected; the assemblies it reports
            // as plugins join the view search list.
            PluginLocator locator = _kernel.Get<PluginLocator>();

            var allPlugins = locator.Plugins;

            AssemblySource.Instance.AddRange(allPlugins);

        }

        private void CustomizeViewResolution()
        {
            // Captures the previous delegate so the replacement can call it for each lookup.
            var currentLocator = ViewLocator.LocateTypeForModelType;

            ViewLocator.LocateTypeForModelType = (modelType, displayLocation, context) =>
            {
                var viewType = currentLocator(modelType, displayLocation, context);

                // Walks up the inheritance chain until a view is found or System.Object is
                // reached; for example, a derived model with no view of its own, whose base model
                // has one, gets the base model's view.
                while (viewType == null && modelType != typeof(Object))
                {
                    modelType = modelType.BaseType;

                    viewType = currentLocator(modelType, displayLocation, context);
                }

                return viewType;
            };
        }

        /// <summary>
        /// Override to tell the framework how to locate services.
        /// </summary>
        /// <param name="service">The service to locate.</param>
        /// <param name="key">The key name to use.</param>
        /// <returns>The located service.</returns>
        protected override object GetInstance(Type service, string key)
        {
            if (service == null)
                throw new ArgumentNullException("service");

            // The key is ignored, so lookups go by type only.
            return _kernel.Get(service);
        }

        /// <summary>
        /// Override to tell the framework how to locate all instances of a service.
        /// </summary>
        /// <param name="service">The service to locate.</param>
        /// <returns>The located services.</returns>
        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            if (service == null)
                throw new ArgumentNullException("service");

            return _kernel.GetAll(service);
        }

        /// <summary>
        /// Override this to add custom behavior to execute after the application starts.
        /// </summary>
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            _log.Info("Starting all modules...");

            // Refreshed before the check so the edition reflects current registry values.
            BarTenderLicensingRegistryInfo.Refresh();

            if (!BarTenderLicensingRegistryInfo.IsAutomationEditionOrBetter())
            {
                SeagullMessage.Show(Properties.Resources.ApplicationTitle, SeagullMessage.MsgNum.MT_INTEG_ACCESS_NOT_ALLOWED, BarTenderLicensingRegistryInfo.EditionString, "Integration Builder", BarTenderLicensingRegistryInfo.GetEditionString(BtEdition.Automation));
                _log.Error("Trial expired.");
                // Exits with code 0 before any services or windows are created.
                Environment.Exit(0);
            }

            if (!SecurityManager.Instance.HasPermission(SecurityPermission.IntegrationBuilderAccess))
            {
                string errorMsg = SecurityMessage.GetDescription(SecurityMessage.MsgNum.MT_INTEG_NO_ACCESS, WindowsIdentity.GetCurrent().Name, SecurityManager.SecurityPermissionText(SecurityPermission.IntegrationBuilderAccess), SecurityManager.SecurityApplicationText(SecurityPermission.IntegrationBuilderAccess));
                MessageBox.Show(errorMsg, ReflectionUtility.GetAssemblyAttribute<AssemblyTitleAttribute>(Assembly.GetExecutingAssembly()).Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                Environment.Exit(0);
            }

            // Switches are prefixed with "/", and each switch name maps to its array of values.
            IDictionary<String, String[]> namedArgsDictionary = Utilities.CommandLine.ParseCommandLineArgs(e.Args, "/", true);
            bool hasNoSplashCommandLineArg = namedArgsDictionary.ContainsKey(CommandLine_NoSplash);

            if (!hasNoSplashCommandLineArg)
            {
                Splash.Instance.Title = Properties.Resources.ApplicationTitle;
                Splash.Instance.Culture = Thread.CurrentThread.CurrentCulture;
                Splash.Instance.CollectData();
                Splash.Instance.TopMost = true;
                Splash.Instance.ShowSplashForXMilliseconds = 0;
                Splash.Instance.Show();
            }

            if (namedArgsDictionary.ContainsKey(CommandLine_IntegrationFile))
            {
                // The shell is resolved through the kernel, and only the first listed file is
                // passed on; extra values are ignored.
                var shell = IoC.Get<ShellViewModel>();
                String[] integrationFiles = namedArgsDictionary[CommandLine_IntegrationFile];

                if (integrationFiles.Length >= 1)
                    shell.CommandLineOpenFile = integrationFiles[0];
            }

            _log.Info("Binding Integration Builder Context...");

            EventWaitHandle newInstanceWaitHandle = null;
            try
            {
                // This singleton binding has to exist before the context is first resolved; it
                // carries the parsed arguments and whether the user is an administrator.
                _kernel.Bind<BuilderContext>().ToSelf().InSingletonScope().WithConstructorArgument("args", namedArgsDictionary).WithConstructorArgument("userIsAdministrator", Utility.IsAdministrator());
                // A named, manual-reset event: setting it releases any process waiting on that
                // name, and it stays signalled.
                newInstanceWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, ShellViewModel.NewInstanceMutexName);
                newInstanceWaitHandle.Set();
                FileDialog.LoadDependencies();

                _integrationBuilderServices = IoC.Get<BuilderIntegrationServices>();
                _integrationBuilderServices.InitializeForServices();

                // Shows the root shell, and is reached only if every step above succeeded.
                base.OnStartup(sender, e);
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format("An unexpected error occurred while starting Integration Builder. Details: " +
                                    "{0}", ex.FlattenMessage());
                // Any failure in this block is logged with its message and stack, shown to the
                // user, and ends the process.
                _log.Error(errorMessage + ", Stack Trace: {0}", (ex.StackTrace != null) ? ex.StackTrace : string.Empty);
                System.Windows.MessageBox.Show(errorMessage);
                Environment.Exit(0);
            }
        }

        protected override void OnExit(object sender, EventArgs e)
        {
            if(_integrationBuilderServices != null)
            {
                // Removes the file under test before stopping the services; message watchers are
                // disposed afterwards whether or not services ever started.
                _integrationBuilderServices.RemoveIntegrationFileUnderTest();
                _integrationBuilderServices.StopServices();
            }

            MessageWatcher.DisposeMessageWatchServices();

            base.OnExit(sender, e);
        }

        /// <summary>
        /// Override this to add custom behavior for unhandled exceptions.
        /// </summary>
        protected override void OnUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            if (e.Exception != null)
                _log.Error("An unexpected dispatch error occurred. Details: {0}", e.Exception.FlattenMessage());

            // Marking the exception handled keeps the application running instead of terminating,
            // so it is only logged.
            e.Handled = true;

            base.OnUnhandledException(sender, e);
        }

        #endregion Methods


    }



}
