using System.Globalization;
using System.Text.RegularExpressions;
using WeightUnits = Weight.WeightUnits;

namespace Seagull.Scales.Protocol
{
	/// <summary>
	/// Reads a weight out of a scale's reply with a protocol's response pattern.
	/// </summary>
	public static class ScaleResponse
	{
		/// <summary>
		/// Matches the reply text against the pattern and returns the weight of its "weight"
		/// group, in the units of its "units" group or else in defaultUnits; null when the reply
		/// does not match or holds no number. For example the pattern
		/// "(?&lt;weight&gt;[-\d.]+) ?(?&lt;units&gt;kg|lb)&lt;CR&gt;" reads "  12.5 kg&lt;CR&gt;" as 12.5 kg.
		/// </summary>
		public static Weight ParseWeight(string pattern, string reply, WeightUnits defaultUnits)
		{
			Match match = Regex.Match(reply ?? string.Empty, pattern ?? string.Empty);
			double value;
			if (!match.Success || !double.TryParse(match.Groups["weight"].Value.Replace(" ", string.Empty),
				NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				return null;
			}

			WeightUnits units = defaultUnits;
			string symbol = match.Groups["units"].Value.Trim();
			foreach (WeightUnits candidate in new[] { WeightUnits.Pounds, WeightUnits.Ounces, WeightUnits.Kilograms, WeightUnits.Grams })
			{
				if (symbol.Length > 0 && string.Equals(symbol, Weight.GetSymbol(candidate), System.StringComparison.OrdinalIgnoreCase))
				{
					units = candidate;
				}
			}

			return new Weight(value, units);
		}
	}
}
