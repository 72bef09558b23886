/*
 * Compares two strings run by run: runs of digits compare by numeric value, and other runs compare
 * through a culture's CompareInfo with case ignored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Seagull.Framework.Utility
{
	/// <summary>
	/// Orders strings the way people read them: runs of digits compare by value, so "Item 2" comes
	/// before "Item 10".
	/// </summary>
	public class NaturalStringComparer : IComparer<string>
	{
		private static readonly NaturalStringComparer _invariantCultureIgnoreCase = new NaturalStringComparer(CultureInfo.InvariantCulture.CompareInfo, CompareOptions.IgnoreCase);

		private readonly CompareInfo _compareInfo;
		private readonly CompareOptions _options;

		/// <summary>
		/// A comparer using the current culture, ignoring case.
		/// </summary>
		public NaturalStringComparer()
			: this(CultureInfo.CurrentCulture.CompareInfo, CompareOptions.IgnoreCase)
		{
		}

		private NaturalStringComparer(CompareInfo compareInfo, CompareOptions options)
		{
			_compareInfo = compareInfo;
			_options = options;
		}

		/// <summary>
		/// A comparer using the invariant culture, ignoring case.
		/// </summary>
		public static NaturalStringComparer InvariantCultureIgnoreCase
		{
			get { return _invariantCultureIgnoreCase; }
		}

		/// <inheritdoc/>
		public int Compare(string x, string y)
		{
			if (x == null || y == null)
			{
				// Null sorts before any string, and two nulls are equal.
				return x == null ? (y == null ? 0 : -1) : 1;
			}
			int i = 0;
			int j = 0;
			while (i < x.Length && j < y.Length)
			{
				if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
				{
					int startX = i;
					int startY = j;
					while (i < x.Length && char.IsDigit(x[i]))
					{
						i++;
					}
					while (j < y.Length && char.IsDigit(y[j]))
					{
						j++;
					}
					// Leading zeros are dropped, and a longer digit string is the larger number,
					// so "007" equals "7" and "10" beats "9" without parsing, even for runs too
					// long for any integer type.
					string digitsX = x.Substring(startX, i - startX).TrimStart('0');
					string digitsY = y.Substring(startY, j - startY).TrimStart('0');
					int result = digitsX.Length != digitsY.Length ? digitsX.Length.CompareTo(digitsY.Length) : string.CompareOrdinal(digitsX, digitsY);
					if (result != 0)
					{
						return result;
					}
				}
				else
				{
					// When only one side starts with a digit, that side's run here is empty, and
					// the empty string sorts lower, so "5x" comes before "x".
					int startX = i;
					int startY = j;
					while (i < x.Length && !char.IsDigit(x[i]))
					{
						i++;
					}
					while (j < y.Length && !char.IsDigit(y[j]))
					{
						j++;
					}
					int result = _compareInfo.Compare(x.Substring(startX, i - startX), y.Substring(startY, j - startY), _options);
					if (result != 0)
					{
						return result;
					}
				}
			}
			// When one string runs out, the one with characters left is greater, so "File2" comes
			// before "File2a"; "01" and "1" end together and compare equal.
			return (x.Length - i).CompareTo(y.Length - j);
		}
	}
}
