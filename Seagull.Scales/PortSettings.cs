using System;
using System.IO.Ports;
using System.Xml.Serialization;

namespace Seagull.Scales
{
	/// <summary>
	/// How a scale is connected: a serial port or a TCP/IP address.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(SerialPortSettings))]
	[XmlInclude(typeof(TcpPortSettings))]
	public abstract class PortSettings : ICloneable
	{
		/// <summary>
		/// Gets or sets the port's name: "COM1" for a serial port, "TCP/IP" for a network
		/// connection.
		/// </summary>
		public string PortName { get; set; }

		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}

	/// <summary>
	/// A serial port and its line settings; the defaults are 9600 baud, 8 data bits, no parity,
	/// one stop bit and no handshake.
	/// </summary>
	[Serializable]
	public class SerialPortSettings : PortSettings
	{
		public SerialPortSettings()
		{
			this.PortName = "COM1";
			this.BaudRate = 9600;
			this.DataBits = 8;
			this.Parity = Parity.None;
			this.StopBits = StopBits.One;
			this.Handshake = Handshake.None;
		}

		public int BaudRate { get; set; }

		public int DataBits { get; set; }

		public Parity Parity { get; set; }

		public StopBits StopBits { get; set; }

		public Handshake Handshake { get; set; }
	}

	/// <summary>
	/// A scale reached over TCP/IP.
	/// </summary>
	[Serializable]
	public class TcpPortSettings : PortSettings
	{
		public TcpPortSettings()
		{
			this.PortName = "TCP/IP";
			this.HostNameOrIpAddress = string.Empty;
			this.PortNumber = 10001;
		}

		public string HostNameOrIpAddress { get; set; }

		public int PortNumber { get; set; }
	}
}
