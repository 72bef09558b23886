using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;

namespace Seagull.Scales.IO
{
	/// <summary>
	/// A connection to a scale over its serial port or TCP/IP, on which commands are sent and
	/// replies read.
	/// </summary>
	public sealed class ScaleConnection : IDisposable
	{
		private SerialPort _serialPort;

		private TcpClient _tcpClient;

		private Stream _stream;

		/// <summary>
		/// Opens the port or connects to the address the settings name.
		/// </summary>
		public ScaleConnection(PortSettings portSettings)
		{
			SerialPortSettings serial = portSettings as SerialPortSettings;
			TcpPortSettings tcp = portSettings as TcpPortSettings;
			if (serial != null)
			{
				_serialPort = new SerialPort(serial.PortName, serial.BaudRate, serial.Parity, serial.DataBits, serial.StopBits) { Handshake = serial.Handshake };
				_serialPort.Open();
				_stream = _serialPort.BaseStream;
			}
			else if (tcp != null)
			{
				_tcpClient = new TcpClient(tcp.HostNameOrIpAddress, tcp.PortNumber);
				_stream = _tcpClient.GetStream();
			}
			else
			{
				throw new ArgumentException("No serial or TCP/IP settings.", "portSettings");
			}
		}

		/// <summary>
		/// Sends a command and returns the reply: the bytes received up to and including a line
		/// end (CR or LF) that follows data, or all received before the timeout. Line ends before
		/// the data, such as the LF left of a previous CR LF, are skipped.
		/// </summary>
		public byte[] Query(byte[] command, int timeoutMilliseconds)
		{
			_stream.Write(command, 0, command.Length);
			_stream.Flush();

			MemoryStream reply = new MemoryStream();
			Stopwatch clock = Stopwatch.StartNew();
			byte[] buffer = new byte[256];
			bool hasData = false;
			while (clock.ElapsedMilliseconds < timeoutMilliseconds)
			{
				this.SetReadTimeout((int)Math.Max(1, timeoutMilliseconds - clock.ElapsedMilliseconds));
				int count;
				try
				{
					count = _stream.Read(buffer, 0, buffer.Length);
				}
				catch (Exception e) when (e is TimeoutException || e is IOException)
				{
					break;
				}

				if (count == 0)
				{
					break;
				}

				for (int i = 0; i < count; i++)
				{
					bool lineEnd = buffer[i] == '\r' || buffer[i] == '\n';
					if (lineEnd && !hasData)
					{
						continue;
					}

					reply.WriteByte(buffer[i]);
					if (lineEnd)
					{
						return reply.ToArray();
					}

					hasData = true;
				}
			}

			return reply.ToArray();
		}

		public void Dispose()
		{
			_stream?.Dispose();
			_serialPort?.Dispose();
			_tcpClient?.Close();
		}

		private void SetReadTimeout(int milliseconds)
		{
			if (_serialPort != null)
			{
				_serialPort.ReadTimeout = milliseconds;
			}
			else
			{
				_tcpClient.ReceiveTimeout = milliseconds;
			}
		}
	}
}
