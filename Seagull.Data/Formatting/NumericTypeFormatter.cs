using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Seagull.Data.Formatting
{
	/// <summary>
	/// How a number is shown.
	/// </summary>
	public enum NumericType
	{
		DecimalType,
		FractionType,
		PercentageType
	}

	/// <summary>
	/// The type and culture of a formatted number.
	/// </summary>
	public class NumericTypeFormatterSettings
	{
		public NumericTypeFormatterSettings()
		{
			this.Culture = CultureInfo.CurrentCulture;
		}

		public NumericType Type { get; set; }

		public CultureInfo Culture { get; set; }
	}

	/// <summary>
	/// Writes numbers as fractions ("1 3/4") and reads them back.
	/// </summary>
	public class NumericTypeFormatter
	{
		/// <summary>
		/// The largest denominator a fraction is written with.
		/// </summary>
		public const int MaximumDenominator = 64;

		private static readonly Regex FractionPattern = new Regex(
			@"^\s*(?<sign>[-+])?\s*(?:(?<whole>\d+)\s+)?(?<numerator>\d+)\s*/\s*(?<denominator>\d+)\s*$");

		public NumericTypeFormatterSettings Settings { get; set; }

		/// <summary>
		/// Writes the value as a whole number and the nearest fraction with a denominator of at
		/// most 64: 1.75 gives "1 3/4", -0.5 gives "-1/2" and 2 gives "2".
		/// </summary>
		public string FormatFraction(decimal value)
		{
			CultureInfo culture = this.Settings != null && this.Settings.Culture != null ? this.Settings.Culture : CultureInfo.CurrentCulture;
			bool negative = value < 0;
			decimal magnitude = Math.Abs(value);
			decimal whole = Math.Floor(magnitude);
			decimal part = magnitude - whole;

			int bestNumerator = 0, bestDenominator = 1;
			decimal bestError = part;
			for (int denominator = 2; denominator <= MaximumDenominator && bestError > 0; denominator++)
			{
				int numerator = (int)Math.Round(part * denominator, MidpointRounding.AwayFromZero);
				decimal error = Math.Abs(part - (decimal)numerator / denominator);
				if (error < bestError)
				{
					bestError = error;
					bestNumerator = numerator;
					bestDenominator = denominator;
				}
			}

			if (bestNumerator == bestDenominator)
			{
				whole++;
				bestNumerator = 0;
			}

			string text;
			if (bestNumerator == 0)
			{
				text = whole.ToString("0", culture);
			}
			else if (whole == 0)
			{
				text = bestNumerator + "/" + bestDenominator;
			}
			else
			{
				text = whole.ToString("0", culture) + " " + bestNumerator + "/" + bestDenominator;
			}

			return negative && (whole != 0 || bestNumerator != 0) ? culture.NumberFormat.NegativeSign + text : text;
		}

		/// <summary>
		/// Reads a fraction ("1 3/4", "3/4") or a plain number and returns it as a decimal number
		/// in the current culture. Empty text gives an empty string; text that is neither gives
		/// "0".
		/// </summary>
		public static string ParseFraction(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				return string.Empty;
			}

			Match match = FractionPattern.Match(text);
			if (match.Success)
			{
				decimal denominator = decimal.Parse(match.Groups["denominator"].Value, CultureInfo.InvariantCulture);
				if (denominator != 0)
				{
					decimal value = decimal.Parse(match.Groups["numerator"].Value, CultureInfo.InvariantCulture) / denominator;
					if (match.Groups["whole"].Success)
					{
						value += decimal.Parse(match.Groups["whole"].Value, CultureInfo.InvariantCulture);
					}

					return (match.Groups["sign"].Value == "-" ? -value : value).ToString(CultureInfo.CurrentCulture);
				}
			}

			decimal number;
			if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number))
			{
				return number.ToString(CultureInfo.CurrentCulture);
			}

			return "0";
		}
	}
}
