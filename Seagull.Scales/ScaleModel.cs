using System;
using System.Collections.Generic;
using System.Linq;

namespace Seagull.Scales
{
	/// <summary>
	/// A scale model: who makes it, the protocols it speaks and the defaults a new scale of the
	/// model starts with.
	/// </summary>
	[Serializable]
	public class ScaleModel : ICloneable
	{
		public ScaleModel()
		{
			this.SupportedProtocols = new List<string>();
			this.DefaultProtocolSettings = new ProtocolSettings();
		}

		public string Name { get; set; }

		public string ManufacturerName { get; set; }

		/// <summary>
		/// Gets or sets whether the model comes with the product; built-in models are not listed
		/// for editing.
		/// </summary>
		public bool BuiltIn { get; set; }

		public string DefaultProtocol { get; set; }

		public List<string> SupportedProtocols { get; set; }

		public ScaleDefinition.ConnectionType DefaultConnectionType { get; set; }

		public ProtocolSettings DefaultProtocolSettings { get; set; }

		public SerialPortSettings DefaultSerialPortSettings { get; set; }

		public TcpPortSettings DefaultTcpIpPortSettings { get; set; }

		public object Clone()
		{
			ScaleModel clone = (ScaleModel)this.MemberwiseClone();
			clone.SupportedProtocols = new List<string>(this.SupportedProtocols);
			clone.DefaultProtocolSettings = (ProtocolSettings)this.DefaultProtocolSettings?.Clone();
			clone.DefaultSerialPortSettings = (SerialPortSettings)this.DefaultSerialPortSettings?.Clone();
			clone.DefaultTcpIpPortSettings = (TcpPortSettings)this.DefaultTcpIpPortSettings?.Clone();
			return clone;
		}

		public override string ToString()
		{
			return this.Name;
		}
	}

	/// <summary>
	/// The scale models and protocols known, by name.
	/// </summary>
	public class ScaleModelsDepot : ICloneable
	{
		public ScaleModelsDepot()
		{
			this.ModelsMap = new Dictionary<string, ScaleModel>();
			this.ScaleProtocolsMap = new Dictionary<string, ProtocolBase>();
		}

		public Dictionary<string, ScaleModel> ModelsMap { get; private set; }

		public Dictionary<string, ProtocolBase> ScaleProtocolsMap { get; private set; }

		/// <summary>
		/// Copies the depot with copies of its models and protocols, so edits to the copy leave
		/// this one as it is.
		/// </summary>
		public object Clone()
		{
			ScaleModelsDepot clone = new ScaleModelsDepot();
			foreach (KeyValuePair<string, ScaleModel> model in this.ModelsMap)
			{
				clone.ModelsMap.Add(model.Key, (ScaleModel)model.Value.Clone());
			}

			foreach (KeyValuePair<string, ProtocolBase> protocol in this.ScaleProtocolsMap)
			{
				clone.ScaleProtocolsMap.Add(protocol.Key, (ProtocolBase)protocol.Value.Clone());
			}

			return clone;
		}
	}
}
