using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Caliburn.Micro;
using DevExpress.Xpf.Core;
using Ninject;
using Seagull.BtSystem.Support;
using Seagull.BtSystem.UI;
using Seagull.Framework.About;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.Framework.Utility;
using Seagull.Framework.Win32.WMI;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.Models.Integrations;
using Seagull.IntegrationUI.Builder.Main.Services.Core;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Manager;
using Seagull.IO;
using Seagull.Librarian;
using Seagull.Repository;
using Seagull.Security;
using Seagull.Services.Integration.Client.Messaging;
using Seagull.IntegrationUI.Messaging;
using Seagull.Wpf.Mvvm.CaliburnUtilities;
using Seagull.IO.Extensions;
using Seagull.IntegrationUI.Builder.Main.Properties;

namespace Seagull.IntegrationUI.Builder.Main
{
    /// <summary>
    /// Caliburn.Micro bootstrapper that resolves every service from a Ninject kernel and shows
    /// ShellViewModel as the root view.
    /// </summary>
    internal class AppBootstrapper : Bootstrapper<ShellViewModel>
    {
        private IKernel _kernel;
        private BuilderIntegrationServices _integrationBuilderServices;
        /// <summary>
        /// The "nosplash" switch is also appended when a file is handed on to a new instance, so
        /// that instance starts without a splash screen.
        /// </summary>
        private static readonly string CommandLine_NoSplash = "nosplash";
        private static readonly string CommandLine_IntegrationFile = "IntegrationFile";

        /// <summary>
        /// Static, so the same instance logs before the kernel exists and is later bound as the
        /// shared Log.
        /// </summary>
        private static Log _log = new Log();

        protected override void Configure()
        {
            //Remove any existing TraceListeners...
            Debug.Listeners.Clear();       

            _log.Info("Starting Integration Builder. Command line == {0}", Environment.CommandLine);

            // CultureSupport for localization
            CultureSupport.UpdateCurrentUICulture();

            // Set up Caliburn.Micro conventions to find matching views, etc.
            CustomizeViewResolution();

            //DevExpress Conventions
            Seagull.Wpf.Mvvm.CaliburnUtilities.Conventions.DevExpressLayoutControls();     
            Seagull.Wpf.Mvvm.CaliburnUtilities.Conventions.DevExpressEditControls();                       
                        
            // Skip the setup below when running in the designer.
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {           
                // Create the Ninject kernel
                _kernel = new StandardKernel();

                // Add the location of the integration messaging assembly
                AssemblySource.Instance.Add(Assembly.Load("Seagull.IntegrationUI.Messaging"));
                AssemblySource.Instance.Add(Assembly.Load("Seagull.IntegrationUI.Management"));
                AssemblySource.Instance.Add(Assembly.Load("Seagull.IntegrationUI.CloudStorage"));
                AssemblySource.Instance.Add(Assembly.Load("Seagull.Data.Configuration"));
                AssemblySource.Instance.Add(Assembly.Load("Seagull.Data.CommonDialogs"));
              
                // Find out what assemblies are in our application domain
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();

                // Assembly.Load above has already brought the listed assemblies into the domain,
                // so their Ninject modules are loaded here too.
                _log.Info("Loading domain assemblies.");
                foreach (var assembly in assemblies)
                {
                    _log.Trace("Assembly Name: {0}, Version: {1}, Location: {2}", assembly.GetAssemblyName(), assembly.GetName().Version, assembly.Location);
                    // Any extensions will need to be skipped to avoid a binding error.
                    if (assembly.FullName.Contains("Ninject.Extensions.Factory") || assembly.FullName.Contains("NLog"))
                    {
                        continue;
                    }

                    // Load the assembly into our Kernel - this will load
                    // it's Ninject Module and bind all dependencies
                    _kernel.Load(assembly);
                }

                // Bind our full path log.
                _log.Info("Binding Log");
                // Bound after the modules load, so every consumer receives this one log instance.
                _kernel.Bind<Log>().ToConstant(_log).InSingletonScope();              
                
                // Add the plugin assemblies into the assembly source...
                var locator = _kernel.Get<PluginLocator>();
                // PluginLocator is resolved from the kernel, so this must follow the module
                // loading; adding plugins to AssemblySource lets Caliburn find their views.
                var plugins = locator.Plugins;
                AssemblySource.Instance.AddRange(plugins);             
            }
        }

        /// <summary>
        /// Customize view resolution so that a view model without a view of its own
        /// resolves to the view of its nearest base type that has one.
        /// </summary>
        private void CustomizeViewResolution()
        {
            // Capture the previous locator before replacing it; reading the property inside the
            // lambda would call the lambda itself and never end.
            var currentLocator = ViewLocator.LocateTypeForModelType;
            ViewLocator.LocateTypeForModelType = (modelType, displayLocation, context) =>
            {
                // if that didn't work, keep looking up the hierarchy chain
                var type = currentLocator(modelType, displayLocation, context);
                // Walks up base types until a view is found; returns null if none is found up to
                // object.
                while (type == null && modelType != typeof(object))
                {
                    modelType = modelType.BaseType;
                    type = currentLocator(modelType, displayLocation, context);
                }
                return type;
            };
        }

        /// <summary>
        /// The key is ignored; lookups go by type only.
        /// </summary>
        protected override object GetInstance(Type service, string key)
        {
            if (service == null)
            {
                throw new ArgumentNullException("service");
            }

            return _kernel.Get(service);
        }

        protected override IEnumerable<Object> GetAllInstances(Type service)
        {
            if (service == null)
            {
                throw new ArgumentNullException("service");
            }

            return _kernel.GetAll(service);
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            _log.Info("Starting all modules...");
            
            // Refresh first so the edition checks below read current licensing data.
            BarTenderLicensingRegistryInfo.Refresh();

            // Below Automation edition the app shows a message and exits before any service starts
            // or any file opens.
            if (!BarTenderLicensingRegistryInfo.IsAutomationEditionOrBetter)
            {
                string editionString = BarTenderLicensingRegistryInfo.EditionString;

                SeagullMessage.Show(Seagull.IntegrationUI.Builder.Main.Properties.Resources.ApplicationTitle, SeagullMessage.MsgNum.TrialOrBetterLicenseRequired, editionString, "Integration Builder", BarTenderLicensingRegistryInfo.GetEditionString(BtEdition.Trial));

                _log.Error("Trial expired.");

                // Exits with code 0 even though startup was refused.
                Environment.Exit(0);
            }

            // The permission check runs only after the license check has passed.
            if (!SecurityManager.Instance.HasPermission(SecurityPermission.IntegrationBuilder))
            {
                string message = SecurityMessage.GetDescription(SecurityMessage.MsgNum.UserNotOnAccessControlList, 
                    WindowsIdentity.GetCurrent().Name, 
                    SecurityManager.SecurityPermissionText(SecurityPermission.IntegrationBuilder), 
                    SecurityManager.SecurityApplicationText(SecurityPermission.IntegrationBuilder));          

                MessageBox.Show(message, ReflectionUtility.GetAssemblyAttribute<AssemblyTitleAttribute>(Assembly.GetExecutingAssembly()).Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                Environment.Exit(0);
            }

            // Set our default folder only when running as a standalone version by checking that the path is a local file and not the network.
            string integrationBuilderDefaultFolder;
            // Any exception from the folder lookup or the directory change is swallowed; the
            // working directory is then left as it was.
            try
            {
                integrationBuilderDefaultFolder = Utility.IntegrationBuilderDefaultFolder();
                if (Seagull.Repository.Path.IsLocalFilePath(integrationBuilderDefaultFolder))
                {
                    System.IO.Directory.SetCurrentDirectory(integrationBuilderDefaultFolder);
                }
            }
            catch
            {
                // Checking for a local file path is a nice to have.                
            }

            IDictionary<string, string[]> dictionary = CommandLine.ParseCommandLineArgs(e.Args, "/", true);
            var noSplashScreen = dictionary.ContainsKey(CommandLine_NoSplash);
            if (noSplashScreen == false)
            {               
                // Show Splash Screen
                Splash.Instance.Title = Seagull.IntegrationUI.Builder.Main.Properties.Resources.ApplicationTitle;
                Splash.Instance.Culture = Thread.CurrentThread.CurrentCulture;
                Splash.Instance.CollectData();
                Splash.Instance.TopMost = true;                
                Splash.Instance.ShowSplashForXMilliseconds = 0;
                Splash.Instance.Show();
            }          
          
            // In case this instance of Integration Builder is passed an .Integration file from the command line or from associated file
            if (dictionary.ContainsKey(CommandLine_IntegrationFile))
            {
                ShellViewModel shellViewModel = IoC.Get<ShellViewModel>();
                string[] integrationFiles = dictionary[CommandLine_IntegrationFile];
                // Only the first value of the IntegrationFile switch is opened; the rest are
                // ignored.
                if (integrationFiles.Length >= 1)
                {
                    shellViewModel.CommandLineOpenFile = integrationFiles[0];                                      
                }
            }
            else
            {
                bool argumentPathUsed = false;
                // The first existing .Integration or .Commander argument opens here; each later
                // one starts a new instance. Names that do not exist are skipped silently.
                foreach (string argument in e.Args)
                {
                    // All arguments may not be file names...check if it's a valid .Integration or .Commander file name first
                    if (argument.EndsWith(DocumentModel.FileExtension) || argument.EndsWith(DocumentModel.CommanderFileExtension))
                    {
                        if (File.Exists(argument))
                        {
                            if (!argumentPathUsed)
                            {                          
                                ShellViewModel shellViewModel = IoC.Get<ShellViewModel>();
                                shellViewModel.CommandLineOpenFile = argument;

                                argumentPathUsed = true;
                            }
                            else
                            {                                
                                // Pass on argument to a new instance of Integration Builder
                                SeagullAppManager.LaunchBarTenderIntegrationBuilder(new [] { $"{CommandLine_IntegrationFile}=\"{argument}\" /{CommandLine_NoSplash}" });
                            }
                        }
                    }
                }
            }       

            _log.Info("Binding Integration Builder Context...");           

            try
            {
                // Bound before anything below is resolved, with the parsed switches and the
                // administrator flag as constructor arguments.
                _kernel.Bind<BuilderContext>()
                    .ToSelf()
                    .InSingletonScope()
                    .WithConstructorArgument("args", dictionary)
                    .WithConstructorArgument("userIsAdministrator", Utility.IsAdministrator());

                // Create our single instance mutex using the new instance mutex name.
                EventWaitHandle mutex = new EventWaitHandle(false, EventResetMode.ManualReset, ShellViewModel.NewInstanceMutexName);

                // We've started up, signal any other instances of Integration Builder that need to know this instance is running.
                mutex.Set();     
                
                // load the file dialog dependencies now, before they are needed.
                FileDialog.LoadDependencies();

                // Kept in a field so OnExit can stop the services; it stays null if startup fails
                // before this point.
                _integrationBuilderServices = IoC.Get<BuilderIntegrationServices>();
                _integrationBuilderServices.InitializeForServices();          

                // Inside the try so a failure while showing the root view is reported and logged
                // as well.
                base.OnStartup(sender, e);
            }
            catch (Exception startupException)
            {
                string errorMessage =
                    $"An unexpected error occurred while starting Integration Builder. Details: {startupException.FlattenMessage()}";
                // StackTrace can be null, so an empty string is logged instead.
                _log.Error(errorMessage + ", Stack Trace: {0}", startupException.StackTrace ?? string.Empty);

                MessageBox.Show(errorMessage);

                // The process exits with code 0 even after a startup failure.
                Environment.Exit(0);
            }

        }

        /// <summary>
        /// Recursively returns an enumerator of type @string,
        ///     where each entry represents the physical path of
        ///     the referenced assembly.
        /// </summary>
        /// <param name="type">Type from which to obtain assembly information.
        /// </param>
        /// <returns>An enumerator.</returns>
        public static IEnumerable<string> GetReferencesAssembliesPaths(Type type)
        {
            // Return the location of the specified type.
            yield return type.Assembly.Location;

            // Loop over the referenced assemblies of the specified type.
            foreach (AssemblyName name in type.Assembly.GetReferencedAssemblies())
            {
                // Return the location of the referenced assembly.
                yield return Assembly.ReflectionOnlyLoad(name.FullName).Location;
            }
        }

        protected override void OnExit(object sender, EventArgs e)
        {           
            // Null when startup never reached the services, so there is nothing to stop.
            if (_integrationBuilderServices != null)
            {
                // The file under test is removed before the services are stopped.
                _integrationBuilderServices.RemoveIntegrationFileUnderTest();
                _integrationBuilderServices.StopServices();                               
            }

            // Dispose of the Integration Message Watch Services.
            MessageWatcher.DisposeMessageWatchServices();

            base.OnExit(sender, e);
        }

        protected override void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            if (e.Exception != null)
            {
                _log.Error("An unexpected dispatch error occurred. Details: {0}", e.Exception.FlattenMessage());
            }

            // Marking the exception handled keeps the application running; the error is only
            // logged.
            e.Handled = true;
            base.OnUnhandledException(sender, e);
        }
    }
}
