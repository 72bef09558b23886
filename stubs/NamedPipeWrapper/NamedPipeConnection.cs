// Stand-in for NamedPipeWrapper: one connection over a named pipe, written from the callers in 002/049.
using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace NamedPipeWrapper
{
    /// <summary>
    /// Raised when a connection opens or closes.
    /// </summary>
    public delegate void ConnectionEventHandler<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection)
        where TRead : class
        where TWrite : class;

    /// <summary>
    /// Raised for each message read from a connection.
    /// </summary>
    public delegate void ConnectionMessageEventHandler<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection, TRead message)
        where TRead : class
        where TWrite : class;

    /// <summary>
    /// One open pipe. Each message is a 4-byte big-endian length followed by the object serialized
    /// with <see cref="BinaryFormatter"/>; the other end must use the same framing.
    /// </summary>
    public class NamedPipeConnection<TRead, TWrite>
        where TRead : class
        where TWrite : class
    {
        private static int _lastId;
        private readonly PipeStream _stream;
        private readonly object _writeLock = new object();
        private readonly BinaryFormatter _formatter = new BinaryFormatter();

        internal NamedPipeConnection(PipeStream stream)
        {
            Id = Interlocked.Increment(ref _lastId);
            _stream = stream;
        }

        public int Id { get; private set; }

        public bool IsConnected
        {
            get { return _stream.IsConnected; }
        }

        public event ConnectionEventHandler<TRead, TWrite> Disconnected;

        public event ConnectionMessageEventHandler<TRead, TWrite> ReceiveMessage;

        /// <summary>
        /// Writes one message; throws when the pipe is closed.
        /// </summary>
        public void PushMessage(TWrite message)
        {
            byte[] body;
            using (var buffer = new MemoryStream())
            {
                _formatter.Serialize(buffer, message);
                body = buffer.ToArray();
            }

            var header = new[] { (byte)(body.Length >> 24), (byte)(body.Length >> 16), (byte)(body.Length >> 8), (byte)body.Length };
            lock (_writeLock)
            {
                _stream.Write(header, 0, 4);
                _stream.Write(body, 0, body.Length);
                _stream.Flush();
            }
        }

        public void Close()
        {
            _stream.Dispose();
        }

        /// <summary>
        /// Reads messages until the pipe closes, then raises Disconnected once.
        /// </summary>
        internal void ReadLoop()
        {
            try
            {
                while (true)
                {
                    var header = ReadExactly(4);
                    if (header == null)
                    {
                        break;
                    }

                    int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
                    var body = ReadExactly(length);
                    if (body == null)
                    {
                        break;
                    }

                    TRead message;
                    using (var buffer = new MemoryStream(body))
                    {
                        message = (TRead)_formatter.Deserialize(buffer);
                    }

                    var handler = ReceiveMessage;
                    if (handler != null)
                    {
                        handler(this, message);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                _stream.Dispose();
                var handler = Disconnected;
                if (handler != null)
                {
                    handler(this);
                }
            }
        }

        private byte[] ReadExactly(int count)
        {
            var bytes = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(bytes, read, count - read);
                if (n == 0)
                {
                    return null;
                }

                read += n;
            }

            return bytes;
        }
    }
}
