// Stand-in for NamedPipeWrapper: the client end, written from the callers in 002/049.
using System;
using System.IO.Pipes;
using System.Threading;

namespace NamedPipeWrapper
{
    /// <summary>
    /// Connects to the server pipe of the given name on a background thread, raises Connected,
    /// delivers each message read through ServerMessage and, after the pipe closes, connects again
    /// until <see cref="Stop"/> is called (so Connected is raised again on every reconnect).
    /// </summary>
    public class NamedPipeClient<TRead, TWrite>
        where TRead : class
        where TWrite : class
    {
        private readonly string _pipeName;
        private readonly string _serverName;
        private volatile bool _stopped;
        private NamedPipeConnection<TRead, TWrite> _connection;
        private Thread _worker;

        public NamedPipeClient(string pipeName, string serverName = ".")
        {
            _pipeName = pipeName;
            _serverName = serverName;
        }

        public event ConnectionMessageEventHandler<TRead, TWrite> ServerMessage;

        public event ConnectionEventHandler<TRead, TWrite> Connected;

        public event ConnectionEventHandler<TRead, TWrite> Disconnected;

        /// <summary>
        /// Starts connecting; returns at once.
        /// </summary>
        public void Start()
        {
            _stopped = false;
            _worker = new Thread(Run) { IsBackground = true, Name = "NamedPipeClient " + _pipeName };
            _worker.Start();
        }

        /// <summary>
        /// Sends one message to the server. While not connected the message is dropped; callers
        /// send again on <see cref="Connected"/>.
        /// </summary>
        public void PushMessage(TWrite message)
        {
            var connection = _connection;
            if (connection != null && connection.IsConnected)
            {
                connection.PushMessage(message);
            }
        }

        public void Stop()
        {
            _stopped = true;
            var connection = _connection;
            if (connection != null)
            {
                connection.Close();
            }
        }

        private void Run()
        {
            while (!_stopped)
            {
                var stream = new NamedPipeClientStream(_serverName, _pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
                try
                {
                    // Waits in short steps so Stop is noticed while the server is not up yet.
                    stream.Connect(500);
                }
                catch (TimeoutException)
                {
                    stream.Dispose();
                    continue;
                }
                catch (System.IO.IOException)
                {
                    stream.Dispose();
                    Thread.Sleep(500);
                    continue;
                }

                var connection = new NamedPipeConnection<TRead, TWrite>(stream);
                connection.ReceiveMessage += (c, m) =>
                {
                    var handler = ServerMessage;
                    if (handler != null)
                    {
                        handler(c, m);
                    }
                };
                connection.Disconnected += c =>
                {
                    var handler = Disconnected;
                    if (handler != null)
                    {
                        handler(c);
                    }
                };
                _connection = connection;

                var connected = Connected;
                if (connected != null)
                {
                    try
                    {
                        connected(connection);
                    }
                    catch (System.IO.IOException)
                    {
                        // A server that was being killed can still take the connection and then
                        // reset it, so what the handler sent fails; the read loop ends and connects again.
                    }
                }

                connection.ReadLoop();
                _connection = null;
            }
        }
    }
}
