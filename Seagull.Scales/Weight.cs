using System;
using System.Globalization;
using System.Resources;
using WeightUnits = Weight.WeightUnits;

namespace Seagull.Scales
{
	/// <summary>
	/// A weight: a value in units.
	/// </summary>
	[Serializable]
	public class Weight
	{
		private static readonly ResourceManager Strings = new ResourceManager("Seagull.Scales.Properties.Resources", typeof(Weight).Assembly);

		public Weight()
		{
		}

		public Weight(double value, WeightUnits units)
		{
			this.Value = value;
			this.Units = units;
		}

		public double Value { get; set; }

		public WeightUnits Units { get; set; }

		/// <summary>
		/// Adds two weights in the units of the first; the second is converted unless either has
		/// no units. For example 1 kg + 500 g is 1.5 kg.
		/// </summary>
		public static Weight operator +(Weight left, Weight right)
		{
			double value = right.Value;
			if (left.Units != right.Units && left.Units != WeightUnits.None && right.Units != WeightUnits.None)
			{
				value = value * GramsPer(right.Units) / GramsPer(left.Units);
			}

			return new Weight(left.Value + value, left.Units);
		}

		/// <summary>
		/// Returns an item for each unit a scale can weigh in (every unit but None).
		/// </summary>
		public static WeightUnitsItem[] EnumerateWeightUnits()
		{
			WeightUnits[] units = { WeightUnits.Pounds, WeightUnits.Ounces, WeightUnits.Kilograms, WeightUnits.Grams };
			return Array.ConvertAll(units, u => new WeightUnitsItem(u, GetLocalizedUnitName(u)));
		}

		/// <summary>
		/// Returns the name of a unit in the current UI language.
		/// </summary>
		public static string GetLocalizedUnitName(WeightUnits units)
		{
			return Strings.GetString("WeightUnits_" + units) ?? units.ToString();
		}

		/// <summary>
		/// The value with two decimals and the unit's symbol, for example "12.50 kg".
		/// </summary>
		public override string ToString()
		{
			string value = this.Value.ToString("F2", CultureInfo.CurrentCulture);
			return this.Units == WeightUnits.None ? value : value + " " + GetSymbol(this.Units);
		}

		/// <summary>
		/// Returns a unit's symbol, such as "kg"; empty for None.
		/// </summary>
		public static string GetSymbol(WeightUnits units)
		{
			switch (units)
			{
				case WeightUnits.Pounds: return "lb";
				case WeightUnits.Ounces: return "oz";
				case WeightUnits.Kilograms: return "kg";
				case WeightUnits.Grams: return "g";
				default: return string.Empty;
			}
		}

		private static double GramsPer(WeightUnits units)
		{
			switch (units)
			{
				case WeightUnits.Pounds: return 453.59237;
				case WeightUnits.Ounces: return 28.349523125;
				case WeightUnits.Kilograms: return 1000;
				default: return 1;
			}
		}
	}

	/// <summary>
	/// A list entry pairing a unit with its display name.
	/// </summary>
	public class WeightUnitsItem
	{
		public WeightUnitsItem(WeightUnits units, string name)
		{
			this.Units = units;
			this.Name = name;
		}

		public WeightUnits Units { get; private set; }

		public string Name { get; private set; }

		public override string ToString()
		{
			return this.Name;
		}
	}
}
