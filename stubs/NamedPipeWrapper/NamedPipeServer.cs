// Stand-in for NamedPipeWrapper: the server end, for the service helper that 049's client talks to.
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace NamedPipeWrapper
{
    /// <summary>
    /// Accepts any number of clients on the pipe of the given name; each connection reads on its
    /// own background thread and raises ClientMessage for every message.
    /// </summary>
    public class NamedPipeServer<TRead, TWrite>
        where TRead : class
        where TWrite : class
    {
        private readonly string _pipeName;
        private readonly PipeSecurity _pipeSecurity;

        /// <param name="pipeName">The name clients connect to.</param>
        /// <param name="pipeSecurity">Who may connect; null for the system's default.</param>
        public NamedPipeServer(string pipeName, PipeSecurity pipeSecurity = null)
        {
            _pipeName = pipeName;
            _pipeSecurity = pipeSecurity;
        }

        public event ConnectionEventHandler<TRead, TWrite> ClientConnected;

        public event ConnectionEventHandler<TRead, TWrite> ClientDisconnected;

        public event ConnectionMessageEventHandler<TRead, TWrite> ClientMessage;

        /// <summary>
        /// Starts listening; returns at once.
        /// </summary>
        public void Start()
        {
            new Thread(Listen) { IsBackground = true, Name = "NamedPipeServer " + _pipeName }.Start();
        }

        private void Listen()
        {
            while (true)
            {
                var stream = new NamedPipeServerStream(_pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances,
                    PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 0, 0, _pipeSecurity);
                try
                {
                    stream.WaitForConnection();
                }
                catch (IOException)
                {
                    stream.Dispose();
                    continue;
                }

                var connection = new NamedPipeConnection<TRead, TWrite>(stream);
                connection.ReceiveMessage += (c, m) =>
                {
                    var handler = ClientMessage;
                    if (handler != null)
                    {
                        handler(c, m);
                    }
                };
                connection.Disconnected += c =>
                {
                    var handler = ClientDisconnected;
                    if (handler != null)
                    {
                        handler(c);
                    }
                };

                var connected = ClientConnected;
                if (connected != null)
                {
                    connected(connection);
                }

                new Thread(connection.ReadLoop) { IsBackground = true, Name = "NamedPipeConnection " + connection.Id }.Start();
            }
        }
    }
}
