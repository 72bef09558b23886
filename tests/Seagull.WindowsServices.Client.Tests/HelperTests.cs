using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using NamedPipeWrapper;
using Seagull.Framework.OS;
using Seagull.WindowsServices.Common;
using Seagull.WindowsServices.Interfaces;
using Xunit;

namespace Seagull.WindowsServices.Client.Tests
{
    internal static class Poll
    {
        /// <summary>
        /// Waits up to 15 seconds for the condition, which answers arriving on the pipe make true.
        /// </summary>
        public static void Until(Func<bool> condition)
        {
            var end = DateTime.UtcNow.AddSeconds(15);
            while (!condition() && DateTime.UtcNow < end)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }
    }

    /// <summary>
    /// The client against the helper program, started as the services page starts it. Mono's
    /// ServiceController reads no service at all ("not implemented"), so here the helper answers
    /// every request with the status Failed and that reason.
    /// </summary>
    public class HelperTests : IDisposable
    {
        private const string NotImplemented = "The method or operation is not implemented.";
        private readonly ProcessWrapper _helper;
        private readonly NamedPipeClient<ServiceResponse, ServiceRequest> _pipe;
        private readonly List<ServiceResponse> _answers = new List<ServiceResponse>();
        private int _connects;

        public HelperTests()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Seagull.WindowsServices.Server.exe");
            _helper = new ProcessWrapper(path, string.Empty, Elevation.IsElevated(), true, new JobObject());
            _helper.Start();
            _pipe = new NamedPipeClient<ServiceResponse, ServiceRequest>(Constants.PipeName);
            _pipe.ServerMessage += (c, m) => { lock (_answers) _answers.Add(m); };
            _pipe.Connected += c => Interlocked.Increment(ref _connects);
        }

        private int Answers
        {
            get { lock (_answers) return _answers.Count; }
        }

        public void Dispose()
        {
            _helper.AutoRestart = false;
            _pipe.Stop();
            _helper.Stop();
        }

        [Fact]
        public void ClientMirrorsTheHelpersAnswers()
        {
            var client = new ServiceControlClient("Spooler", _pipe, _helper);
            _pipe.Start();

            // The subscription sent on connecting is answered at once.
            Poll.Until(() => client.HasServiceError);
            Assert.Equal(WindowsServiceControllerStatus.Failed, client.ServiceStatus);
            Assert.Equal(NotImplemented, client.ServiceMessage);
            Assert.True(client.IsServiceInstalled);
            Assert.Equal("Failed", client.StatusString);
            Assert.False(client.CanStartService || client.CanStopService || client.CanRestartService);

            // A command clears the last error at once and is answered with its own.
            int answers = Answers;
            client.StartService();
            Poll.Until(() => client.HasServiceError);
            Assert.Equal(NotImplemented, client.ServiceMessage);
            client.StopService();
            Poll.Until(() => client.HasServiceError);

            // Cancelling the monitor asks for the status once more.
            var monitor = client.MonitorServiceStatus();
            Poll.Until(() => client.HasServiceError);
            monitor.Cancel();
            Poll.Until(() => client.HasServiceError && Answers == answers + 4);
            lock (_answers)
            {
                Assert.All(_answers, a => Assert.Equal("Spooler", a.ServiceName));
            }
        }

        [Fact]
        public void ClientSubscribesAgainWhenThePageRestartsTheHelperElevated()
        {
            var client = new ServiceControlClient("Spooler", _pipe, _helper);
            _pipe.Start();
            Poll.Until(() => client.HasServiceError);
            int answers = Answers;

            // MainViewModel.Elevate's steps.
            _helper.AutoRestart = false;
            _helper.Stop();
            _helper.AutoRestart = true;
            _helper.IsElevated = true;
            _helper.Start();

            // The client may also reach the helper being killed, which resets that connection; and the
            // test counts an answer before the client has taken it.
            Poll.Until(() => _connects >= 2 && Answers > answers && client.HasServiceError);
            Assert.Equal(WindowsServiceControllerStatus.Failed, client.ServiceStatus);
        }

        [Fact]
        public void HelperEndsWhenItsLastClientLeaves()
        {
            _helper.AutoRestart = false;
            var second = new NamedPipeClient<ServiceResponse, ServiceRequest>(Constants.PipeName);
            int secondConnects = 0;
            second.Connected += c => Interlocked.Increment(ref secondConnects);
            _pipe.Start();
            second.Start();
            Poll.Until(() => _connects == 1 && secondConnects == 1);

            _pipe.Stop();
            Thread.Sleep(1500);
            Assert.True(_helper.IsStarted);

            second.Stop();
            Poll.Until(() => !_helper.IsStarted);
        }
    }
}
