/*
 * Polls an integration service on a long-running background task. It calls onChange when a hash of
 * the service's file checksums differs from a hash of the client's. Each cycle first waits
 * frameMilliseconds or until cancelled. It then blocks until Enabled is true, builds fresh service
 * clients, fetches the file list and compares the two hashes. Every Monitor call shares one
 * cancellation source. Cancel therefore stops all of them, and because the source is never
 * renewed, a later Monitor call starts a task that does not run.
 */
using Seagull.Framework.Utility;
using Seagull.Services.Integration.Management;
using Seagull.Services.Performance;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Seagull.IntegrationUI.Management.Models
{
    public class IntegrationFileChangeMonitor
    {
        #region Nested Types

        /// <summary>
        /// Intersection hashes only service files whose GUID also appears on the client side. Union
        /// hashes every service file.
        /// </summary>
        public enum MonitorMethod
        {
            Intersection,
            Union
        }

        #endregion

        #region Fields

        private bool _enabled;
        private ManualResetEvent _monitorAllEvent = new ManualResetEvent(false);
        private CancellationTokenSource _cancelTokenSource = new CancellationTokenSource();

        #endregion

        #region Constructors

        public IntegrationFileChangeMonitor()
        {
            
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// True sets the gate event. False resets it only when the monitor was enabled before.
        /// Monitors created while this is still false block at the gate until it becomes true.
        /// </summary>
        public bool Enabled
        {
            set
            {
                if (value)
                {
                    _monitorAllEvent.Set();
                }
                else if (value != _enabled)
                {
                    _monitorAllEvent.Reset();
                }
                _enabled = value;
            }
            get { return _enabled; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns at once when no server is given. The server's file collection and the connection
        /// info are read again on every cycle, not copied at start.
        /// </summary>
        public void Monitor(IntegrationServer serviceServerToWatchIn, IntegrationServiceConnectionInfo serviceConnectionInfo, MonitorMethod monitorMethod, int frameMilliseconds, Action onChange, Action<Exception> onException)
        {
            if (serviceServerToWatchIn == null)
            {
                return;
            }
            CancellationToken cancelToken = _cancelTokenSource.Token;
            Task.Factory.StartNew((x) =>
            {
                IntegrationServer server = serviceServerToWatchIn;
                try
                {
                    WaitHandle[] waitHandles = new WaitHandle[] { cancelToken.WaitHandle };
                    // WaitAny returns 0 when the cancellation handle is signalled, which ends the
                    // loop normally. A timeout returns a nonzero value and starts another cycle.
                    while (WaitHandle.WaitAny(waitHandles, frameMilliseconds) != 0)
                    {
                        cancelToken.ThrowIfCancellationRequested();
                        WaitHandle[] enabledWaitHandles = new WaitHandle[] { cancelToken.WaitHandle, _monitorAllEvent };
                        // Blocks with no timeout until Enabled is true or cancellation is
                        // signalled. If cancellation woke it, the next line throws
                        // OperationCanceledException, and the outer catch hands that to
                        // onException.
                        WaitHandle.WaitAny(enabledWaitHandles);
                        cancelToken.ThrowIfCancellationRequested();
                        try
                        {
                            IntegrationService integrationService = new IntegrationService(serviceConnectionInfo.Address, serviceConnectionInfo.ServicePort, serviceConnectionInfo.ServiceInstanceName);
                            IntegrationPerformanceService integrationPerformanceService = new IntegrationPerformanceService(serviceConnectionInfo.Address, serviceConnectionInfo.ServicePort, serviceConnectionInfo.ServiceInstanceName);
                            IntegrationFileCollection clientIntegrationFileCollection = server.IntegrationFileCollection;
                            if (clientIntegrationFileCollection == null)
                            {
                                // A missing collection on either side skips the comparison, and
                                // the loop goes back to the timed wait.
                                continue;
                            }
                            List<Seagull.Services.Integration.Management.IntegrationFile> integrationFileCollection = integrationService.GetIntegrationFileCollection();
                            if (integrationFileCollection == null)
                            {
                                continue;
                            }
                            string clientIntegrationFileCollectionChecksum = CalculateClientIntegrationFileCollectionChecksum(clientIntegrationFileCollection);
                            string serviceIntegrationFileCollectionChecksum = CalculateServiceIntegrationFileCollectionChecksum(integrationFileCollection, clientIntegrationFileCollection, monitorMethod);
                            // Example: the client holds A(c1) and B(c2), and the service returns
                            // A(c1), B(c2) and C(c3). Intersection hashes "c1c2" on both sides, so
                            // nothing fires. Union hashes "c1c2c3" against "c1c2" and calls
                            // onChange. The checksums are joined in list order, so the same
                            // checksums in a different order also count as a change.
                            if (clientIntegrationFileCollectionChecksum != serviceIntegrationFileCollectionChecksum)
                            {
                                if (onChange != null)
                                {
                                    onChange();
                                }
                            }
                        }
                        catch (EndpointNotFoundException)
                        {
                        }
                        catch (Exception ex)
                        {
                            // EndpointNotFoundException is dropped silently by the catch above.
                            // Any other failure within one cycle goes to onException, and the loop
                            // keeps running.
                            if (onException != null)
                            {
                                onException(ex);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reaching this catch ends the task for good, so no more cycles run for this
                    // Monitor call.
                    if (onException != null)
                    {
                        onException(ex);
                    }
                }
            }, cancelToken, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Cancels the shared source, which wakes every wait in every running monitor loop.
        /// </summary>
        public void Cancel()
        {
            _cancelTokenSource.Cancel();
        }

        /// <summary>
        /// Concatenates the service files' checksums in list order and hashes the string. With
        /// Intersection, files that the client collection lacks by GUID are left out.
        /// </summary>
        private string CalculateServiceIntegrationFileCollectionChecksum(List<Seagull.Services.Integration.Management.IntegrationFile> integrationFileCollection, IntegrationFileCollection clientIntegrationFileCollection, MonitorMethod monitorMethod)
        {
            StringBuilder builder = new StringBuilder();
            foreach (Seagull.Services.Integration.Management.IntegrationFile integrationFile in integrationFileCollection)
            {
                if (monitorMethod == MonitorMethod.Intersection)
                {
                    if (clientIntegrationFileCollection.FirstOrDefault(item => item.GUID == integrationFile.GUID) != null)
                    {
                        builder.Append(integrationFile.Checksum);
                    }
                }
                else
                {
                    builder.Append(integrationFile.Checksum);
                }
            }
            return StringUtility.ComputeHash(builder.ToString());
        }

        /// <summary>
        /// Concatenates every client file's checksum in collection order and hashes it the same
        /// way, so equal input yields equal hashes.
        /// </summary>
        private string CalculateClientIntegrationFileCollectionChecksum(IntegrationFileCollection clientIntegrationFileCollection)
        {
            StringBuilder builder = new StringBuilder();
            foreach (IntegrationFile clientIntegrationFileItem in clientIntegrationFileCollection)
            {
                builder.Append(clientIntegrationFileItem.Checksum);
            }
            return StringUtility.ComputeHash(builder.ToString());
        }
        #endregion
    }
}
