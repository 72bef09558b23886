/*
 * Tracks two local integration service instances and keeps their liveness flags and service
 * account name current: a test instance with a fixed name, and a production instance whose name
 * comes from app configuration. InitializeForServices starts a background task that probes the
 * test instance and then signals a shared static ManualResetEvent. A timer later re-probes both
 * instances, but each tick does nothing until that event is set. The instance-name getters run the
 * probes lazily under one lock, while probing and reading the account name run under a second
 * lock. The timer only tries to take that second lock and skips the tick if it is busy.
 * Account-name changes are published through the event aggregator, and StopServices disposes the
 * timer.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Seagull.Framework.DateTimeFormatting;
using Seagull.Framework.Extensions;
using Seagull.IntegrationUI.Builder.Main.Models.Core;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Messages;
using Seagull.Services.Integration.Management;
using Seagull.Framework.Logging;
using Seagull.Services.Integration;
using Seagull.Services.Integration.Management.Contract.Exceptions;
using Seagull.IntegrationUI.Builder.Main.Resources;

namespace Seagull.IntegrationUI.Builder.Main
{
    public class BuilderIntegrationServices
    {
        #region Fields

        /// <summary>
        /// Held by the initialization task and by each timer tick. A tick uses TryEnter, so it
        /// skips its work instead of waiting while initialization or an earlier tick still holds
        /// the lock.
        /// </summary>
        private readonly object _lockServices = new object();
        /// <summary>
        /// Serializes the lazy probe inside both name getters, so two concurrent first reads do not
        /// both run FindServiceInstances.
        /// </summary>
        private readonly object _lockFindInstanceNames = new object();

        private static Log _log = new Log();
        /// <summary>
        /// Static, so it is shared by every BuilderIntegrationServices object. It starts unset, and
        /// within this code it is only ever set, never reset, so once initialization finishes it
        /// stays signaled.
        /// </summary>
        private static ManualResetEvent _manualResetEvent = new ManualResetEvent(false);
        private Timer _updateServiceStatusTimer;
        /// <summary>
        /// Empty until a probe runs. A blank value here makes TestServiceInstanceName probe before
        /// returning.
        /// </summary>
        private string _instanceName_Production_Test = String.Empty;
        private string _instanceName_Production = String.Empty;
        private string _serviceAccountName;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Returns the test instance name, probing both instances first if the name is still blank.
        /// FindTestServiceInstances always stores a fixed non-empty name, so this getter triggers
        /// the probe at most once per object.
        /// </summary>
        public string TestServiceInstanceName
        {
            get
            {
                lock (_lockFindInstanceNames)
                {
                    if (String.IsNullOrWhiteSpace(_instanceName_Production_Test))
                    {
                        FindServiceInstances();
                    }

                    var _ = IoC.Get<DocumentModel>();

                    return _instanceName_Production_Test;
                }
            }
        }
        /// <summary>
        /// Same lazy pattern as TestServiceInstanceName, returning the name that
        /// FindProductionServiceInstances stores from configuration.
        /// </summary>
        public string ProductionServiceInstanceName
        {
            get
            {
                lock (_lockFindInstanceNames)
                {
                    if (String.IsNullOrWhiteSpace(_instanceName_Production))
                    {
                        FindServiceInstances();
                    }

                    var _ = IoC.Get<DocumentModel>();

                    return _instanceName_Production;
                }
            }
        }

        public bool IsTestProductionServiceInstanceRunning { get; private set; }

        public bool IsProductionServiceInstanceRunning { get; private set; }

        /// <summary>
        /// Non-blocking check of the shared event. It becomes true once initialization has
        /// finished, whether or not the test instance answered, because the task's finally block
        /// also sets the event.
        /// </summary>
        public static bool ServicesAreRunning
        {
            get { return _manualResetEvent.WaitOne(0); }
        }

        public String ServiceAccountName
        {
            get
            {
                return _serviceAccountName;
            }
            // Publishes only when the value actually changes, so a timer tick that reads the same
            // account sends no message. Publishing runs on a thread-pool task, so subscribers are
            // invoked off the caller's thread.
            private set
            {
                if (_serviceAccountName != value)
                {
                    _serviceAccountName = value;

                    // Notify of account change from another thread
                    Task.Factory.StartNew(() =>
                    {
                        IoC.Get<IEventAggregator>().Publish(new IntegrationServiceStatusChangedMessage());
                    });
                }
            }
        }

        #endregion Properties

        #region Constructors

        public BuilderIntegrationServices()
        {
            IsTestProductionServiceInstanceRunning = false;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns without waiting for the probe. The timer is scheduled to first fire after 10000
        /// ms and then every 60000 ms.
        /// </summary>
        public void InitializeForServices()
        {
            var hWnd = Process.GetCurrentProcess().MainWindowHandle;

            var cts = new CancellationTokenSource();
            var token = cts.Token;

            // Reading TestServiceInstanceName here probes both instances on first use. The task
            // then connects to the test instance; if it answers, the task logs, signals the event
            // and reads the account name. Exceptions are logged, and the finally block sets the
            // event in every case, so waiters are released even when no service is reachable.
            var task = Task.Factory.StartNew(x =>
                {
                    try
                    {
                        lock (_lockServices)
                        {
                            var instanceName = TestServiceInstanceName;
                            var svcManServer = new IntegrationService(Environment.MachineName, instanceName);

                            if (svcManServer.IsAlive())
                            {
                                _log.Info("Using Integration service instance {0}.", instanceName);

                                // Set before the account name is read, so ServicesAreRunning turns
                                // true even if that read throws.
                                _manualResetEvent.Set();
                                
                                ServiceAccountName = svcManServer.ServiceAccountName;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        _log.Error("Unable to initialize Integration Builder services. Details: {0}",
                           exc.FlattenMessage());
                    }
                    finally
                    {
                        _manualResetEvent.Set();
                    }
                }, token);

            // Update every minute
            _updateServiceStatusTimer = new Timer(UpdateServiceStatus, null, 10000, 60000);
        }

        /// <summary>
        /// Timer callback that returns at once until initialization has signaled, and skips the
        /// tick if _lockServices is busy. It re-probes both instances and takes the account name
        /// from production if that instance is alive, otherwise from test if alive, otherwise sets
        /// it to null. For example, production down and test up gives the test instance's account.
        /// </summary>
        private void UpdateServiceStatus(object state)
        {
            if (!_manualResetEvent.WaitOne(0))
                return;

            if (Monitor.TryEnter(_lockServices))
            {
                try
                {
                    FindServiceInstances();

                    var svcInstanceName = IsProductionServiceInstanceRunning ? ProductionServiceInstanceName :
                        IsTestProductionServiceInstanceRunning ? TestServiceInstanceName : String.Empty;

                    if (!String.IsNullOrWhiteSpace(svcInstanceName))
                    {
                        var svcManServer = new IntegrationService(Environment.MachineName, svcInstanceName);
                        ServiceAccountName = svcManServer.ServiceAccountName;
                    }
                    else
                    {
                        ServiceAccountName = null;
                    }
                }
                catch { }
                finally
                {
                    // Released in finally, so a probe that throws cannot leave the lock held and
                    // block later ticks.
                    Monitor.Exit(_lockServices);
                }
            }
        }

        /// <summary>
        /// Blocks the caller for at most 30 seconds. It returns as soon as the event is set, and
        /// returns silently when the timeout passes.
        /// </summary>
        public static void WaitUntilServicesAreRunning()
        {
            _manualResetEvent.WaitOne(TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// Stops only the periodic refresh; the static event, stored names and flags keep their
        /// values. Calling it again does nothing because the field has been nulled.
        /// </summary>
        public void StopServices()
        {
            if (_updateServiceStatusTimer != null)
            {
                _updateServiceStatusTimer.Dispose();
                _updateServiceStatusTimer = null;
            }
        }

        /// <summary>
        /// Probes test first, then production; every call contacts the service for both instances.
        /// </summary>
        public void FindServiceInstances()
        {
            FindTestServiceInstances();

            FindProductionServiceInstances();
        }

        public void FindTestServiceInstances()
        {
            // A fixed name, so the stored test name is non-empty after the first probe even when
            // that instance is down.
            var instanceName = "Service-Test";

            IsTestProductionServiceInstanceRunning = IsInstanceAlive(instanceName);
            _instanceName_Production_Test = instanceName;
        }

        public void FindProductionServiceInstances()
        {
            // Name read from the ServiceSettings.DefaultInstanceName configuration key, with
            // "Service" passed as the default.
            var serviceInstanceName = AppConfigExtensions.Get<string>("ServiceSettings.DefaultInstanceName", "Service");

            IsProductionServiceInstanceRunning = IsInstanceAlive(serviceInstanceName);
            _instanceName_Production = serviceInstanceName;
        }

        /// <summary>
        /// Asks the test instance to remove the current document's main integration file by its
        /// GUID. Failures, including a missing document, are logged together with the test instance
        /// name rather than thrown.
        /// </summary>
        public void RemoveIntegrationFileUnderTest()
        {
            try
            {
                var mainIntegration = IoC.Get<DocumentModel>();

                var integrationSvcMgr = new IntegrationService(Environment.MachineName, TestServiceInstanceName);
                integrationSvcMgr.RemoveIntegrationFile(mainIntegration.MainIntegartionFile.GUID);
            }
            catch (Exception ex)
            {
                _log.Error("Unable to remove integration file(s) under test. Service Instance: {0}, Details: {1}", TestServiceInstanceName, ex.FlattenMessage());
            }
        }

        /// <summary>
        /// Creates a new client on every call. Exceptions from the probe are not caught here and
        /// reach the caller.
        /// </summary>
        private bool IsInstanceAlive(string instanceName)
        {
            var svcManServer = new IntegrationService(Environment.MachineName, instanceName);
            return svcManServer.IsAlive();
        }

        #endregion Methods
    }
}
