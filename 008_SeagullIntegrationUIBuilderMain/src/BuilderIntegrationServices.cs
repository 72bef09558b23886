/*
 * Tracks two local integration service instances, a fixed test instance and a production instance
 * named in app config, and reports which account the running one uses. InitializeForServices
 * starts a background probe of the test instance and a timer. When the probe ends it sets a static
 * ManualResetEvent, which ServicesAreRunning and WaitUntilServicesAreRunning read and which gates
 * every timer tick. Each tick probes both instances under _lockServices and updates
 * ServiceAccountName, whose setter publishes a status-changed message on the event aggregator when
 * the value changes. Instance names are cached behind a separate lock and filled on first read.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using IntegrationServices = Seagull.Services.Integration.Management;
using Seagull.Framework;
using Seagull.Framework.Extensions;
using Seagull.Framework.Logging;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.IntegrationUI.Builder.Main.Models.Core;

namespace Seagull.IntegrationUI.Builder.Main
{
    public class BuilderIntegrationServices
    {
        private static Log _log = new Log();
        /// <summary>
        /// Held by the startup probe and by each timer tick so the two never probe at the same
        /// time; ticks use TryEnter and skip rather than wait.
        /// </summary>
        private object _lockServices = new object();
        /// <summary>
        /// Guards the cached instance names read by TestServiceInstanceName and
        /// ProductionServiceInstanceName.
        /// </summary>
        private object _lockFindInstanceNames = new object();
        private Timer _updateServiceStatusTimer;
        /// <summary>
        /// Static, so it is shared by every instance of this class; it starts unset, is set when
        /// the startup probe ends, and nothing in this class resets it.
        /// </summary>
        private static ManualResetEvent _manualResetEvent = new ManualResetEvent(false);

        /// <summary>
        /// Both names start empty; a blank name makes its getter run FindServiceInstances, which
        /// fills both names.
        /// </summary>
        private string _instanceName_Production_Test = string.Empty;
        private string _instanceName_Production = string.Empty;
        private string _serviceAccountName;

        public BuilderIntegrationServices()
        {
            IsTestProductionServiceInstanceRunning = false;
        }

        public string TestServiceInstanceName
        {
            get
            {
                lock (_lockFindInstanceNames)
                {
                    // FindTestServiceInstances always assigns a non-empty name, so this probe runs
                    // only on the first read. That first read probes both instances, not just the
                    // test one.
                    if (String.IsNullOrWhiteSpace(_instanceName_Production_Test))
                    {
                        FindServiceInstances();
                    }

                    DocumentModel documentModel = IoC.Get<DocumentModel>();

                    return _instanceName_Production_Test;
                }
            }
        }

        /// <summary>
        /// Gets the Production Service instance name.
        /// </summary>
        public string ProductionServiceInstanceName
        {
            get
            {
                lock (_lockFindInstanceNames)
                {
                    // Runs again on any read while the name is still blank, for example when the
                    // configured value is blank.
                    if (String.IsNullOrWhiteSpace(_instanceName_Production))
                    {
                        FindServiceInstances();
                    }

                    DocumentModel documentModel = IoC.Get<DocumentModel>();

                    return _instanceName_Production;
                }
            }
        }

        public bool IsTestProductionServiceInstanceRunning { get; private set; }

        public bool IsProductionServiceInstanceRunning { get; private set; }

        /// <summary>
        /// Polls the event with a zero timeout, so it never blocks; it is true once the startup
        /// probe has finished, whether or not a service answered.
        /// </summary>
        public static bool ServicesAreRunning
        {
            get
            {
                return _manualResetEvent.WaitOne(0);
            }
        }

        public String ServiceAccountName
        {
            get { return _serviceAccountName; }
            // Publishing happens only on a real change and runs on a separate task, so the caller,
            // often the timer thread, does not wait on subscribers.
            private set 
            { 
                if (_serviceAccountName != value)
                {
                    _serviceAccountName = value;
                    Task.Factory.StartNew(() =>
                     {
                         IoC.Get<IEventAggregator>().Publish(new IntegrationServiceStatusChangedMessage());
                     });
                }
            }
        }

        /// <summary>
        /// Only the test instance is probed here; the production instance is first considered by
        /// the timer.
        /// </summary>
        public void InitializeForServices()
        {
            IntPtr mainWinHandle = Process.GetCurrentProcess().MainWindowHandle;

            var cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = cancellationTokenSource.Token;
            Task task = Task.Factory.StartNew(x => 
            {
                try
                {
                    lock (_lockServices)
                    {
                        // Reading this property takes _lockFindInstanceNames inside _lockServices;
                        // UpdateServiceStatus nests the two locks in the same order.
                        string instanceName = TestServiceInstanceName;
                        IntegrationServices.IntegrationService integrationService = new IntegrationServices.IntegrationService(Environment.MachineName, instanceName);
                        if (integrationService.IsAlive())
                        {
                            // Development service runs from windows service
                            _log.Info("Using Integration service instance {0}.", instanceName);

                            // Integration Service is ready for unit testing
                            _manualResetEvent.Set();

                            // Raises the status-changed message as soon as the test instance is
                            // found alive, provided the account differs from the current value.
                            ServiceAccountName = integrationService.ServiceAccountName;
                            return;
                        }
                    }
                }
                catch (Exception e)
                {
                    _log.Error("Unable to initialize Integration Builder services. Details: {0}", e.FlattenMessage());
                }
                finally
                {
                    // Runs on every exit path, including the early return and an exception, so
                    // waiters are released even when no service answered.
                    _manualResetEvent.Set();
                }

            }, cancellationToken, TaskCreationOptions.None);

            // Start the timer 10 seconds since start.  Update every minutes.
            _updateServiceStatusTimer = new Timer(new TimerCallback(UpdateServiceStatus), null, 10000, 60000);
        }

        /// <summary>
        /// Timer callback: it first runs about 10 seconds after InitializeForServices, then once a
        /// minute. Production is preferred over test; with neither alive the account becomes null.
        /// An exception ends the tick without reaching the timer.
        /// </summary>
        private void UpdateServiceStatus(object state)
        {
            // Skips ticks until the startup probe has finished.
            if (!_manualResetEvent.WaitOne(0))
            {
                return; // initializing
            }

            // TryEnter does not wait: a tick that overlaps the startup probe or a slow previous
            // tick is dropped.
            if (Monitor.TryEnter(_lockServices))
            {
                try
                {
                    FindServiceInstances();
                    // Example: production down and test alive selects TestServiceInstanceName;
                    // both alive selects the production name.
                    string instanceName = IsProductionServiceInstanceRunning ? ProductionServiceInstanceName : IsTestProductionServiceInstanceRunning ? TestServiceInstanceName : string.Empty;
                    if (!String.IsNullOrWhiteSpace(instanceName))
                    {
                        IntegrationServices.IntegrationService integrationService = new IntegrationServices.IntegrationService(Environment.MachineName, instanceName);
                        ServiceAccountName = integrationService.ServiceAccountName;
                    }
                    else
                    {
                        ServiceAccountName = null;
                    }
                }
                catch
                {
                }
                finally
                {
                    Monitor.Exit(_lockServices);
                }
            }
        }

        /// <summary>
        /// Blocks the caller for up to 30 seconds and returns either way; the wait result is not
        /// passed on, so check ServicesAreRunning afterwards if it matters.
        /// </summary>
        public static void WaitUntilServicesAreRunning()
        {
            _manualResetEvent.WaitOne(30000);
        }

        /// <summary>
        /// Called when application shutting down.
        /// </summary>
        public void StopServices()
        {
            // Only the timer is stopped; the static event stays set, and a tick already running
            // may still finish.
            if (_updateServiceStatusTimer != null)
            {
                _updateServiceStatusTimer.Dispose();
                _updateServiceStatusTimer = null;
            }
        }

        /// <summary>
        /// Each call probes both instances and refreshes both running flags and cached names, test
        /// first.
        /// </summary>
        public void FindServiceInstances()
        {
            FindTestServiceInstances();
            FindProductionServiceInstances();
        }

        public void FindTestServiceInstances()
        {
            // The test instance name is fixed; only its running flag depends on the probe.
            string instanceName = "Service-Test";
            IsTestProductionServiceInstanceRunning = IsInstanceAlive(instanceName);
            _instanceName_Production_Test = instanceName;
        }

        public void FindProductionServiceInstances()
        {
            // "Service" is the fallback passed to the config lookup.
            string instanceName = AppConfigExtensions.Get<string>("ServiceSettings.DefaultInstanceName", "Service");
            IsProductionServiceInstanceRunning = IsInstanceAlive(instanceName);
            _instanceName_Production = instanceName;
        }


        /// <summary>
        /// Removes integration file *under test* from the user profile and the common data repository folder
        /// </summary>
        public void RemoveIntegrationFileUnderTest()
        {
            try
            {
                var documentModel = IoC.Get<DocumentModel>();

                // Targets the test instance only and identifies the file by the GUID of the
                // document's main integration file; failures are logged, not thrown.
                var integrationService = new IntegrationServices.IntegrationService(Environment.MachineName, TestServiceInstanceName);
                integrationService.RemoveIntegrationFile(documentModel.MainIntegartionFile.GUID);
            }
            catch (Exception ex)
            {
                _log.Error("Unable to remove integration file(s) under test. Service Instance: {0}, Details: {1}", TestServiceInstanceName, ex.FlattenMessage());
            }
        }

        private bool IsInstanceAlive(string instanceName)
        {
            // Builds a new client for this machine on each call, so results are never cached.
            var integrationService = new IntegrationServices.IntegrationService(Environment.MachineName, instanceName);
            return integrationService.IsAlive();
        }
    }
}
