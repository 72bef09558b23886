using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Xml.Serialization;

namespace BarTender.Services.Integrations.Integrations
{
	/// <summary>
	/// No property has a DefaultValue attribute, so every setting is always written as an
	/// attribute. Enums are stored by member name.
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "SerialInterfacePort")]
	public class SerialInterfacePort
	{
		#region ... Constructors ...

		/// <summary>
		///   Initializes a new instance of the <see cref="SerialInterfacePort" />
		///    class.
		/// </summary>
		public SerialInterfacePort()
		{
			// The defaults are COM1 at 9600 baud, 8 data bits, no parity, one stop bit and no
			// handshake (8-N-1).
			PortName = "COM1";
			BaudRate = 9600;
			DataBits = 8;
			Parity = System.IO.Ports.Parity.None;
			StopBits = System.IO.Ports.StopBits.One;
			Handshake = System.IO.Ports.Handshake.None;
		}

		#endregion

		#region ... Properties ...

		///<summary>
		///  Gets or sets PortName
		///</summary>
		[XmlAttribute()]
		public string PortName { get; set; }

		/// <summary>
		/// Gets or sets the baud rate for the port
		/// </summary>
		[XmlAttribute()]
		public int BaudRate { get; set; }

		/// <summary>
		/// Gets or sets the data bits for the port
		/// </summary>
		[XmlAttribute()]
		public int DataBits { get; set; }

		/// <summary>
		/// Gets or sets the parity for the port
		/// </summary>
		[XmlAttribute()]
		public System.IO.Ports.Parity Parity { get; set; }

		/// <summary>
		/// Gets or sets the stop for the port
		/// </summary>
		[XmlAttribute()]
		public System.IO.Ports.StopBits StopBits { get; set; }

		/// <summary>
		/// Gets or sets the Handshake for the port
		/// </summary>
		[XmlAttribute()]
		public System.IO.Ports.Handshake Handshake { get; set; }

		#endregion

		/// <summary>
		/// Gets the baud rates a port can be set to, lowest first.
		/// </summary>
		public static List<int> ValidBaudRateList
		{
			get { return new List<int> { 110, 300, 600, 1200, 2400, 4800, 9600, 14400, 19200, 38400, 57600, 115200, 128000, 256000 }; }
		}

		/// <summary>
		/// Gets the numbers of data bits a port can be set to (5 to 8).
		/// </summary>
		public static List<int> ValidDataBitsList
		{
			get { return new List<int> { 5, 6, 7, 8 }; }
		}

		/// <summary>
		/// Opens the port with these settings.
		/// </summary>
		internal SerialPort Open()
		{
			var port = new SerialPort(PortName, BaudRate, Parity, DataBits, StopBits) { Handshake = Handshake };
			port.Open();
			return port;
		}
	}
}
