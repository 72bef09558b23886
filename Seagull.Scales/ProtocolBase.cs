using System;
using System.Xml.Serialization;

namespace Seagull.Scales
{
	/// <summary>
	/// What the configuration needs to know of a scale protocol.
	/// </summary>
	public interface IScale
	{
		string Name { get; }

		bool HasStableWeightCommand { get; }

		bool HasImmediateWeightCommand { get; }

		/// <summary>
		/// Returns whether the scale itself can tare: the protocol has a tare command.
		/// </summary>
		bool CanUseScaleTare();
	}

	/// <summary>
	/// A scale protocol: the commands sent to a scale and the patterns its replies are read with.
	/// A response pattern is a regular expression matched against the reply written as by
	/// ScaleStrings (control characters as &lt;CR&gt;, &lt;STX&gt;, ...); its group "weight" holds the
	/// number and an optional group "units" the unit's symbol.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(UserDefinedProtocol))]
	public class ProtocolBase : IScale, ICloneable
	{
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets whether the protocol comes with the product; built-in protocols cannot be
		/// edited or removed.
		/// </summary>
		public bool BuiltIn { get; set; }

		public byte[] StableWeightCommand { get; set; }

		public byte[] ImmediateWeightCommand { get; set; }

		public byte[] TareCommand { get; set; }

		public byte[] ClearTareWeightCommand { get; set; }

		public byte[] GetTareWeightCommand { get; set; }

		public byte[] ZeroCommand { get; set; }

		public string StableWeightResponsePattern { get; set; }

		public string ImmediateWeightResponsePattern { get; set; }

		public string TareResponsePattern { get; set; }

		public string ClearTareWeightResponsePattern { get; set; }

		public string GetTareWeightResponsePattern { get; set; }

		[XmlIgnore]
		public bool HasStableWeightCommand
		{
			get { return HasCommand(this.StableWeightCommand); }
		}

		[XmlIgnore]
		public bool HasImmediateWeightCommand
		{
			get { return HasCommand(this.ImmediateWeightCommand); }
		}

		[XmlIgnore]
		public bool HasTareCommand
		{
			get { return HasCommand(this.TareCommand); }
		}

		[XmlIgnore]
		public bool HasClearTareWeightCommand
		{
			get { return HasCommand(this.ClearTareWeightCommand); }
		}

		[XmlIgnore]
		public bool HasGetTareWeightCommand
		{
			get { return HasCommand(this.GetTareWeightCommand); }
		}

		public bool CanUseScaleTare()
		{
			return this.HasTareCommand;
		}

		/// <summary>
		/// Copies the protocol; commands are replaced, never changed in place, so they are shared.
		/// </summary>
		public virtual object Clone()
		{
			return this.MemberwiseClone();
		}

		public override string ToString()
		{
			return this.Name;
		}

		private static bool HasCommand(byte[] command)
		{
			return command != null && command.Length > 0;
		}
	}

	/// <summary>
	/// A protocol the user defined.
	/// </summary>
	[Serializable]
	public class UserDefinedProtocol : ProtocolBase
	{
	}

	/// <summary>
	/// The protocols known to the product.
	/// </summary>
	public static class ProtocolHelper
	{
		/// <summary>
		/// Gets or sets the protocol offered when none is chosen; whoever loads the built-in
		/// protocols sets it. Null until then.
		/// </summary>
		public static ProtocolBase DefaultProtocol { get; set; }
	}
}
