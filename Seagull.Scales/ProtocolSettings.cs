using System;
using WeightUnits = Weight.WeightUnits;

namespace Seagull.Scales
{
	/// <summary>
	/// How a stable weight is recognised: the scale's stable weight command, the immediate weight
	/// command read until it settles, or weights watched by the application.
	/// </summary>
	public enum StableWeightMethod
	{
		LiveProtocol,
		ImmediateProtocol,
		Simulated
	}

	/// <summary>
	/// Who tares: the scale, or the application keeping the tare weight.
	/// </summary>
	public enum TareMethod
	{
		ScaleTare,
		Simulated
	}

	/// <summary>
	/// How the application talks to a scale: how often it asks for the weight, how it decides the
	/// weight is stable and how it tares.
	/// </summary>
	[Serializable]
	public class ProtocolSettings : ICloneable
	{
		public ProtocolSettings()
		{
			this.PollingInterval = 250;
			this.StableWeightMethod = StableWeightMethod.LiveProtocol;
			this.StableWeightPeriod = 1000;
			this.MaximumPercentChange = 1.0;
			this.MinimumStableWeight = new Weight(0, WeightUnits.None);
			this.TareMethod = TareMethod.ScaleTare;
		}

		/// <summary>
		/// Gets or sets the milliseconds between weight requests (10 to 10000).
		/// </summary>
		public int PollingInterval { get; set; }

		public StableWeightMethod StableWeightMethod { get; set; }

		/// <summary>
		/// Gets or sets the milliseconds a weight must hold to count as stable (200 to 20000).
		/// </summary>
		public int StableWeightPeriod { get; set; }

		/// <summary>
		/// Gets or sets how much, in percent, a weight may change and still count as holding.
		/// </summary>
		public double MaximumPercentChange { get; set; }

		/// <summary>
		/// Gets or sets the least weight that counts as stable.
		/// </summary>
		public Weight MinimumStableWeight { get; set; }

		public TareMethod TareMethod { get; set; }

		/// <summary>
		/// Throws ArgumentOutOfRangeException for a value out of range, then falls back to
		/// simulated stable weights and taring where the protocol lacks the commands the chosen
		/// methods need.
		/// </summary>
		public void Validate(IScale protocol)
		{
			CheckRange("PollingInterval", this.PollingInterval, 10, 10000);
			CheckRange("StableWeightPeriod", this.StableWeightPeriod, 200, 20000);
			CheckRange("MaximumPercentChange", this.MaximumPercentChange, 0, 100);
			CheckRange("MinimumStableWeight", this.MinimumStableWeight.Value, 0, double.MaxValue);

			if (protocol != null)
			{
				if ((this.StableWeightMethod == StableWeightMethod.LiveProtocol && !protocol.HasStableWeightCommand)
					|| (this.StableWeightMethod == StableWeightMethod.ImmediateProtocol && !protocol.HasImmediateWeightCommand))
				{
					this.StableWeightMethod = StableWeightMethod.Simulated;
				}

				if (this.TareMethod == TareMethod.ScaleTare && !protocol.CanUseScaleTare())
				{
					this.TareMethod = TareMethod.Simulated;
				}
			}
		}

		public object Clone()
		{
			ProtocolSettings clone = (ProtocolSettings)this.MemberwiseClone();
			clone.MinimumStableWeight = new Weight(this.MinimumStableWeight.Value, this.MinimumStableWeight.Units);
			return clone;
		}

		private static void CheckRange(string name, double value, double minimum, double maximum)
		{
			if (double.IsNaN(value) || value < minimum || value > maximum)
			{
				throw new ArgumentOutOfRangeException(name, value, null);
			}
		}
	}
}
