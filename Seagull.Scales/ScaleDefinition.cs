using System;
using System.Text.RegularExpressions;
using WeightUnits = Weight.WeightUnits;

namespace Seagull.Scales
{
	/// <summary>
	/// An installed scale: its name, model, protocol and settings, connection and units.
	/// </summary>
	[Serializable]
	public class ScaleDefinition : ICloneable
	{
		/// <summary>
		/// How a scale is connected. Serial and Rs232 name the same connection.
		/// </summary>
		public enum ConnectionType
		{
			Serial = 0,
			Rs232 = Serial,
			TcpIp = 1
		}

		public string ScaleName { get; set; }

		public string Comment { get; set; }

		/// <summary>
		/// Gets or sets the name of the scale's model.
		/// </summary>
		public string ScaleModel { get; set; }

		public string ProtocolName { get; set; }

		public ProtocolSettings ProtocolSettings { get; set; }

		public PortSettings PortSettings { get; set; }

		public WeightUnits WeightUnits { get; set; }

		/// <summary>
		/// Takes the units from the unit symbol the protocol's weight replies contain, if any:
		/// a stable weight pattern ending in "kg" makes the scale weigh in kilograms. Otherwise
		/// the units stay as they are.
		/// </summary>
		public void GuessWeightUnits(IScale protocol)
		{
			ProtocolBase protocolBase = protocol as ProtocolBase;
			if (protocolBase == null)
			{
				return;
			}

			string patterns = protocolBase.StableWeightResponsePattern + " " + protocolBase.ImmediateWeightResponsePattern;
			foreach (WeightUnits units in new[] { WeightUnits.Kilograms, WeightUnits.Pounds, WeightUnits.Ounces, WeightUnits.Grams })
			{
				if (Regex.IsMatch(patterns, @"(?<![A-Za-z])" + Weight.GetSymbol(units) + "(?![A-Za-z])", RegexOptions.IgnoreCase))
				{
					this.WeightUnits = units;
					return;
				}
			}
		}

		public object Clone()
		{
			ScaleDefinition clone = (ScaleDefinition)this.MemberwiseClone();
			clone.ProtocolSettings = (ProtocolSettings)this.ProtocolSettings?.Clone();
			clone.PortSettings = (PortSettings)this.PortSettings?.Clone();
			return clone;
		}

		public override string ToString()
		{
			return this.ScaleName;
		}
	}
}
