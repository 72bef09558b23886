using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BarTender.Services.Integrations.Integrations
{
    /// <summary>
    /// Cuts the data of a stream (a socket connection or a serial port) into records with a copy of a
    /// stream data event: the data is read in the background and handed to the event, which decides when
    /// a record is complete (a number of characters, a character sequence, an idle time, or the end of
    /// the stream).
    /// </summary>
    internal sealed class StreamRecordReader
    {
        private readonly Stream _stream;
        private readonly StreamDataEvent _dataEvent;
        private volatile bool _connected = true;

        /// <summary>
        /// Starts reading the stream, whose text is in the encoding, for records as the event cuts them.
        /// </summary>
        public StreamRecordReader(Stream stream, StreamDataEvent dataEvent, Encoding encoding)
        {
            _stream = stream;
            _dataEvent = (StreamDataEvent)dataEvent.Clone();
            _dataEvent.Decoder = encoding.GetDecoder();
            _dataEvent.Initialize();
            Task.Factory.StartNew(Read, TaskCreationOptions.LongRunning);
        }

        private void Read()
        {
            var buffer = new byte[4096];
            try
            {
                int count;
                while ((count = _stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    int bytesUsed;
                    _dataEvent.AppendBuffer(buffer, count, false, out bytesUsed);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }

            _connected = false;
            _dataEvent.DataArrivedEvent.Set();
        }

        /// <summary>
        /// Waits for the next complete record; null when the stream has ended without one (an empty
        /// record at the end is none).
        /// </summary>
        /// <param name="token">Stops the wait.</param>
        /// <param name="timeout">How long to wait for data, in milliseconds; 0 or less waits for ever.</param>
        /// <exception cref="TimeoutException">No data came in time.</exception>
        public string ReadRecord(CancellationToken token, int timeout)
        {
            while (true)
            {
                bool connected = _connected;
                if (_dataEvent.ProcessData(connected))
                {
                    string record = _dataEvent.StringRead.ToString();
                    _dataEvent.Reset();
                    if (connected || record.Length > 0)
                    {
                        return record;
                    }
                }

                if (!connected)
                {
                    return null;
                }

                if (WaitHandle.WaitAny(new[] { _dataEvent.DataArrivedEvent, token.WaitHandle }, timeout > 0 ? timeout : Timeout.Infinite) == WaitHandle.WaitTimeout)
                {
                    throw new TimeoutException("No data was received in time.");
                }
                token.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Writes the text, in the encoding, to a stream; nothing for empty text.
        /// </summary>
        public static void Write(Stream stream, string text, Encoding encoding)
        {
            if (!string.IsNullOrEmpty(text))
            {
                byte[] bytes = encoding.GetBytes(text);
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
