using System;
using System.Globalization;
using System.Windows.Data;

namespace Seagull.IntegrationUI.Builder.Main.ValueConverters
{
	/// <summary>
	/// IValueConverter used to apply an offset
	/// </summary>
	public class OffsetConverter : IValueConverter
	{
		/// <summary>
		/// Converter method
		/// </summary>
		/// <param name="value">Value of type int</param>
		/// <param name="targetType">Int</param>
		/// <param name="parameter">int offset</param>
		/// <param name="culture">Ignored</param>
		/// <returns>value + offset</returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The value must be a boxed int and the parameter a numeric string. For example, 5
			// with "1" gives 6.
			try
			{
				return (int)value + int.Parse((string)parameter);
			}
			catch
			{
				// Any failure gives 0, such as a null value, a non-int value, or a missing or
				// non-numeric parameter.
				return 0;
			}
		}

		/// <summary>
		/// Convert back
		/// </summary>
		/// <param name="value">Value of type int</param>
		/// <param name="targetType">type int</param>
		/// <param name="parameter">int Offset</param>
		/// <param name="culture">Ignored</param>
		/// <returns>value - offset</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// This reverses Convert, so 6 with "1" gives 5. Failures give 0, the same as
				// Convert.
				return (int)value - int.Parse((string)parameter);
			}
			catch
			{
				return 0;
			}
		}
	}
}
