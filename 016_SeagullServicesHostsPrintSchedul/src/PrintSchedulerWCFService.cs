using System;
using System.Collections.Generic;
using Seagull.Framework.Logging;
using Seagull.Framework.Services.Host;
using Seagull.Services.Hosts.PrintScheduler.Properties;
using Seagull.Services.PrintScheduler.Server;

namespace Seagull.Services.Hosts.PrintScheduler
{
    /// <summary>
    /// Describes the scheduler's host type and settings to a WcfServicesController, which manages
    /// the services' lifetime.
    /// </summary>
    public class PrintSchedulerWCFService : IWcfWindowsService
    {
        #region Private members

        private readonly static Log _log = new Log();
        /// <summary>
        /// Static, so every instance in the process shares one controller. Start does nothing once
        /// a controller exists.
        /// </summary>
        private static WcfServicesController _servicesController = null;
        private Dictionary<string, string> _configParameters;

        private string _instanceName = string.Empty;
        #endregion

        #region Public properties

        /// <summary>
        /// Whether the Print Scheduler Services are running in 
        /// a console window.
        /// </summary>
        public bool RunInConsole { get; set; }

        /// <summary>
        /// The parent window handle passed on to the service.
        /// </summary>
        public IntPtr ParentWindow { get; set; }
        #endregion
        #region Start/Stop Methods

        /// <summary>
        /// Optional pass in an instance name so we can acquire services
        /// which are named differently based on the instance that this 
        /// service is running under.
        /// </summary>
        /// <param name="instanceName"></param>
        /// <param name="configParameters">Any optional configuration parameters weve captured.</param>
        public PrintSchedulerWCFService(string instanceName = "", Dictionary<string, string> configParameters = null)
        {
            // Defaults: no console and no parent window.
            _instanceName = instanceName;
            _configParameters = configParameters;
            ParentWindow = IntPtr.Zero;
            RunInConsole = false;
        }

        /// <summary>
        /// Starts the service running.
        /// </summary>
        public void Start()
        {
            //Create a List of WcfServiceItems that will be used to stand up the WCF Services
            var items = new List<WcfServiceItem>
            {
                new WcfServiceItem
                {
                    // Used as the name in start and stop log messages. The assembly and class
                    // names select the service type.
                    ServiceDescription = "Print Scheduler",
                    ServiceAssemblyName = "Seagull.Services.PrintScheduler.Server",
                    ServiceClassName = "PrintSchedulerService",
                    ServiceHost = typeof (PrintSchedulerServiceHost)
                },
            };

            //Setup a Services controller to manage the lifetime of the services.
            if (_servicesController == null)
            {
                // Settings are copied only when the controller is created, so RunInConsole and
                // ParentWindow must be set before the first Start.
                var serviceSettings = new PrintSchedulerServiceSettings();
                serviceSettings.RunInConsole = RunInConsole;
                serviceSettings.ParentWindow = ParentWindow;

                _servicesController = new WcfServicesController(items, _instanceName, serviceSettings, _configParameters);
                _servicesController.Start((serviceItem) =>
                {
                    // Logs the port from the "PrintSchedulerPort" parameter, or "unknown" when
                    // parameters are null or lack that key.
                    _log.Info(Resources.IDS_StartingService, serviceItem.ServiceDescription, _configParameters != null && _configParameters.ContainsKey("PrintSchedulerPort") ? _configParameters["PrintSchedulerPort"] : "unknown");
                },
                                          (exceptionMessage) =>
                                          {
                                              _log.Error(exceptionMessage);
                                          });
            }
        }

        /// <summary>
        /// Stops the service from running.
        /// </summary>
        public void Stop()
        {
            // Does nothing if Start never created a controller.
            if (_servicesController != null)
            {
                _servicesController.Stop((serviceItem) =>
                {
                    _log.Info(Resources.IDS_StoppingService, serviceItem.ServiceDescription);
                }, (exceptionMessage) =>
                            {
                                _log.Error(exceptionMessage);
                            });
            }
        }
        #endregion
    }
}
