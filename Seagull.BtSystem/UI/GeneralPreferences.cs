using System.Globalization;

namespace Seagull.BtSystem.UI
{
	public static class GeneralPreferences
	{
		private static char? _decimalSeparator;

		/// <summary>
		/// The decimal separator of the user's number format, read once.
		/// </summary>
		public static char DecimalSeparator
		{
			get
			{
				if (_decimalSeparator == null)
				{
					string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
					_decimalSeparator = string.IsNullOrEmpty(separator) ? '.' : separator[0];
				}
				return _decimalSeparator.Value;
			}
		}
	}
}
