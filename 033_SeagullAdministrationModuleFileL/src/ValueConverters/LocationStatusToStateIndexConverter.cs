#region

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Seagull.Librarian.LocationSetup;
using Seagull.Wpf.ValueConverters;

#endregion

namespace Seagull.Administration.Module.FileLocations.ValueConverters
{
	/// <summary>
	/// Represents a ValueConverter that converts <see cref="LocationStatus"/> values into <see cref="StateIndex"/> values.
	/// </summary>
	[ValueConversion(typeof(LocationStatus), typeof(int))]
	public class LocationStatusToStateIndexConverter : ValueConverterBase
	{
		/// <summary>
		/// Creates a new instance of <see cref="LocationStatusToStateIndexConverter"/>.
		/// </summary>
		public LocationStatusToStateIndexConverter() { }

		/// <summary>
		/// Creates a new instance of <see cref="LocationStatusToStateIndexConverter"/>.
		/// </summary>
		/// <param name="locationExists">The <see cref="StateIndex"/> to return when the source value is <see cref="LocationStatus.Exists"/>.</param>
		/// <param name="locationNotFound">The <see cref="StateIndex"/> to return when the source value is <see cref="LocationStatus.NotFound"/>.</param>
		/// <param name="locationInaccessible">The <see cref="StateIndex"/> to return when the source value is <see cref="LocationStatus.Inaccessible"/>.</param>
		/// <param name="locationUnknown">The <see cref="StateIndex"/> to return when the source value is <see cref="LocationStatus.Unknown"/>.</param>
		public LocationStatusToStateIndexConverter(StateIndex? locationExists, StateIndex? locationNotFound, StateIndex? locationInaccessible, StateIndex? locationUnknown)
		{
			// Any argument may be null, which leaves that status unmapped.
			LocationExists = locationExists;
			LocationNotFound = locationNotFound;
			LocationInaccessible = locationInaccessible;
			LocationUnknown = locationUnknown;
		}

		/// <summary>
		/// Gets or sets the <see cref="StateIndex"/> of <see cref="LocationStatus.Exists"/> used by this converter.
		/// </summary>
		public StateIndex? LocationExists { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="StateIndex"/> of <see cref="LocationStatus.NotFound"/> used by this converter.
		/// </summary>
		public StateIndex? LocationNotFound { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="StateIndex"/> of <see cref="LocationStatus.Inaccessible"/> used by this converter.
		/// </summary>
		public StateIndex? LocationInaccessible { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="StateIndex"/> of <see cref="LocationStatus.Unknown"/> used by this converter.
		/// </summary>
		public StateIndex? LocationUnknown { get; set; }

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Any failure, such as a null or non-LocationStatus value failing the cast, yields
			// DependencyProperty.UnsetValue. The binding then falls back to its FallbackValue or
			// the target's default.
			try
			{
				var status = (LocationStatus)value;
				// A status outside the four handled cases leaves the index null, as does a mapping
				// property left unset.
				StateIndex? index = default(StateIndex?);
				switch (status)
				{
					case LocationStatus.Exists:
						index = LocationExists;
						break;
					case LocationStatus.NotFound:
						index = LocationNotFound;
						break;
					case LocationStatus.Inaccessible:
						index = LocationInaccessible;
						break;
					case LocationStatus.Unknown:
						index = LocationUnknown;
						break;
				}
				// The enum is returned as an int to match the declared ValueConversion target
				// type. A null mapping returns UnsetValue, the same as a failed conversion.
				return (index.HasValue) ? (int)index.Value : DependencyProperty.UnsetValue;
			}
			catch { return DependencyProperty.UnsetValue; }
		}
	}
}
