/*
 * Tests the service client against an in-process named-pipe server that stands in for the helper.
 * Each test gets its own pipe: the server records every request the client sends, and keeps the
 * connection so the test can push responses back. A fake helper status supplies the elevation flag
 * and raises a change notification when it is set. Each test builds a client, starts the pipe,
 * waits for the subscription request sent on connecting, then pushes responses and polls until the
 * client reflects them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NamedPipeWrapper;
using Seagull.Framework.OS;
using Seagull.WindowsServices.Common;
using Seagull.WindowsServices.Interfaces;
using Xunit;

namespace Seagull.WindowsServices.Client.Tests
{
    /// <summary>
    /// The client's rules, against a helper end that answers what each test sends, on a pipe of
    /// its own.
    /// </summary>
    public class ClientRulesTests : IDisposable
    {
        private readonly NamedPipeServer<ServiceRequest, ServiceResponse> _server;
        private readonly NamedPipeClient<ServiceResponse, ServiceRequest> _pipe;
        /// <summary>
        /// The server's message handler adds to this list on the pipe's thread, so every access
        /// takes a lock on it.
        /// </summary>
        private readonly List<ServiceRequest> _requests = new List<ServiceRequest>();
        /// <summary>
        /// Starts elevated, so start and stop commands stay allowed until the second test turns
        /// elevation off.
        /// </summary>
        private readonly HelperStatus _helper = new HelperStatus { IsElevated = true };
        /// <summary>
        /// Set by the ClientConnected handler. Send relies on it, so tests call Send only after the
        /// first request has arrived, which shows a client has connected.
        /// </summary>
        private NamedPipeConnection<ServiceRequest, ServiceResponse> _connection;

        public ClientRulesTests()
        {
            // The GUID in "N" form is 32 hex digits without dashes, so no two test instances share
            // a pipe name.
            var pipeName = "ClientRulesTests." + Guid.NewGuid().ToString("N");
            _server = new NamedPipeServer<ServiceRequest, ServiceResponse>(pipeName);
            _server.ClientConnected += c => _connection = c;
            _server.ClientMessage += (c, r) => { lock (_requests) _requests.Add(r); };
            _server.Start();
            // Created but not started. Each test starts it after building its client, so the
            // request sent on connecting is seen.
            _pipe = new NamedPipeClient<ServiceResponse, ServiceRequest>(pipeName);
        }

        public void Dispose()
        {
            _pipe.Stop();
        }

        private List<ServiceRequest> Requests
        {
            // Returns a copy taken under the lock, so callers can enumerate it while more requests
            // keep arriving.
            get { lock (_requests) return _requests.ToList(); }
        }

        private void Send(string serviceName, bool installed, WindowsServiceControllerStatus status, bool hasError = false, string message = "")
        {
            _connection.PushMessage(new ServiceResponse(serviceName, installed, status, hasError, message));
        }

        [Fact]
        public void ClientTakesOnlyItsOwnServicesAnswersAndSendsItsRequests()
        {
            var spooler = new ServiceControlClient("Spooler", _pipe, _helper);
            // The page activates its rows before the pipe connects; the request is dropped and the
            // subscription is sent on connecting.
            var monitor = spooler.MonitorServiceStatus();
            _pipe.Start();
            // This single request is the subscription sent on connecting; it also means
            // _connection has been set.
            Poll.Until(() => Requests.Count == 1);

            // This answer, with an error, is for another service. The asserts that follow check
            // that the client ignores it, since HasServiceError stays false.
            Send("Printer Maestro", true, WindowsServiceControllerStatus.Running, true, "Access is denied.");
            Send("Spooler", false, WindowsServiceControllerStatus.Unavailable);
            Poll.Until(() => spooler.ServiceStatus == WindowsServiceControllerStatus.Unavailable);
            Assert.False(spooler.HasServiceError);
            Assert.False(spooler.IsServiceInstalled);

            Send("Spooler", true, WindowsServiceControllerStatus.Stopped, true, "Access is denied.");
            Poll.Until(() => spooler.HasServiceError);
            Assert.Equal("Access is denied.", spooler.ServiceMessage);

            // Each request clears the last answer's error before it goes out.
            spooler.StartService();
            Assert.False(spooler.HasServiceError);
            Assert.Equal(string.Empty, spooler.ServiceMessage);
            monitor.Cancel();
            spooler.StopService();
            spooler.RestartService();

            // The five requests are: the subscription, the start, the status request sent by
            // cancelling the monitor, the stop and the restart.
            Poll.Until(() => Requests.Count == 5);
            Assert.Equal(new[]
                         {
                             ServiceRequestType.SubscribeToStatusUpdates, ServiceRequestType.StartService,
                             ServiceRequestType.GetServiceStatus, ServiceRequestType.StopService, ServiceRequestType.RestartService
                         },
                         Requests.Select(r => r.RequestType).ToArray());
            Assert.All(Requests, r => Assert.Equal("Spooler", r.ServiceName));
        }

        [Fact]
        public void CommandsFollowTheStatusAndTheHelpersElevation()
        {
            var client = new ServiceControlClient("Spooler", _pipe, _helper);
            _pipe.Start();
            Poll.Until(() => Requests.Count == 1);

            Send("Spooler", true, WindowsServiceControllerStatus.Running);
            Poll.Until(() => client.ServiceStatus == WindowsServiceControllerStatus.Running);
            // While Running, stop and restart are allowed but start is not.
            Assert.Equal(new[] { false, true, true }, new[] { client.CanStartService, client.CanStopService, client.CanRestartService });

            Send("Spooler", true, WindowsServiceControllerStatus.PausePending);
            Poll.Until(() => client.ServiceStatus == WindowsServiceControllerStatus.PausePending);
            Assert.Equal("Pause Pending", client.StatusString);
            // While PausePending, only stop is allowed.
            Assert.Equal(new[] { false, true, false }, new[] { client.CanStartService, client.CanStopService, client.CanRestartService });

            Send("Spooler", true, WindowsServiceControllerStatus.Starting);
            Poll.Until(() => client.ServiceStatus == WindowsServiceControllerStatus.Starting);
            // While Starting, no command is allowed.
            Assert.Equal(new[] { false, false, false }, new[] { client.CanStartService, client.CanStopService, client.CanRestartService });

            Send("Spooler", true, WindowsServiceControllerStatus.Stopped);
            Poll.Until(() => client.ServiceStatus == WindowsServiceControllerStatus.Stopped);
            Assert.True(client.CanStartService);

            // A helper that runs without elevation may not start or stop services.
            var raised = new List<string>();
            client.PropertyChanged += (s, e) => { lock (raised) raised.Add(e.PropertyName); };
            // The setter raises IsElevated synchronously. The asserts below read raised without
            // waiting, so the client must raise all three command notifications within this call.
            _helper.IsElevated = false;
            // The status notifications of the pipe's thread may still come in among these.
            foreach (string name in new[] { "CanStartService", "CanStopService", "CanRestartService" })
                lock (raised) Assert.Contains(name, raised);
            Assert.False(client.CanStartService);
        }

        /// <summary>
        /// Always reports itself started. Only IsElevated changes, and each set raises
        /// PropertyChanged named "IsElevated", even when the value does not change.
        /// </summary>
        private class HelperStatus : IProcessWrapperStatus
        {
            private bool _isElevated;

            public event PropertyChangedEventHandler PropertyChanged;

            public bool IsElevated
            {
                get { return _isElevated; }
                set
                {
                    _isElevated = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsElevated"));
                }
            }

            public bool IsStarted
            {
                get { return true; }
            }
        }
    }
}
